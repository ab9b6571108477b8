// FenneNia.Config.XmlConfig is imported by the client's files but nothing in it is used. A namespace exists in a
// referenced assembly only through a type, so it holds one internal marker type.
namespace FenneNia.Config.XmlConfig { internal static class NamespaceMarker { } }
