// Namespaces of FenneNia.Infrastructure that the project's files import but use nothing from. A namespace exists
// in a referenced assembly only through a type, so each holds one internal marker type.
namespace FenneNia.Infrastructure.Regions { internal static class NamespaceMarker { } }
namespace FenneNia.Infrastructure.Presentation { internal static class NamespaceMarker { } }
namespace FenneNia.Infrastructure.Models { internal static class NamespaceMarker { } }
namespace FenneNia.Infrastructure.CommonModels { internal static class NamespaceMarker { } }
namespace FenneNia.Infrastructure.Interface { internal static class NamespaceMarker { } }
namespace FenneNia.Infrastructure.TCP { internal static class NamespaceMarker { } }
namespace FenneNia.Infrastructure.WPFHelper { internal static class NamespaceMarker { } }
namespace FenneNia.Infrastructure.Services { internal static class NamespaceMarker { } }
namespace FenneNia.Infrastructure.ResExtManager { internal static class NamespaceMarker { } }
namespace FenneNia.Utils { internal static class NamespaceMarker { } }
