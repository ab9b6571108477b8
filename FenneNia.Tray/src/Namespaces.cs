// FenneNia.Tray.Controls is declared as an XAML namespace by the IM views but nothing in it is used. A namespace
// exists in a referenced assembly only through a type, so it holds one internal marker type.
namespace FenneNia.Tray.Controls { internal static class NamespaceMarker { } }
