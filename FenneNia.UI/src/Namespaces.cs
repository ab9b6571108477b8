// Namespaces of FenneNia.UI that the project's files import (C# using, XAML xmlns) but use nothing from. A
// namespace exists in a referenced assembly only through a type, so each holds one internal marker type.
namespace FenneNia.UI { internal static class NamespaceMarker { } }
namespace FenneNia.UI.Common.YtWindow { internal static class NamespaceMarker { } }
namespace FenneNia.UI.Component { internal static class NamespaceMarker { } }
namespace FenneNia.UI.Events { internal static class NamespaceMarker { } }
namespace FenneNia.UI.ViewModel { internal static class NamespaceMarker { } }
