// Namespaces that the parts import but take nothing from. A namespace exists in a referenced assembly only
// through a type, so each holds one internal marker type.
namespace FenneNia.Domain.ViewModels.Base { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Properties { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Common.Service { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Service.Entity { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Models.UserCenter { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Entity.Gift { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Entity.Fight { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Entity.EnumActions { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Entity.User { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Entity.UserInfo { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Entity.MessageRsp { internal static class NamespaceMarker { } }
namespace FenneNia.Domain.Entity.Queue { internal static class NamespaceMarker { } }
