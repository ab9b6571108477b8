// A namespace the parts import but take nothing from; it exists in this assembly only through a type.
namespace FenneNia.NetCore.Helper { internal static class NamespaceMarker { } }
