// Namespaces that the parts import but take nothing from.
namespace FenneNia.Domain.ViewModels.Base { }
namespace FenneNia.Domain.Properties { }
namespace FenneNia.Domain.Common.Service { }
namespace FenneNia.Domain.Service.Entity { }
namespace FenneNia.Domain.Models.UserCenter { }
namespace FenneNia.Domain.Entity.Gift { }
namespace FenneNia.Domain.Entity.Fight { }
namespace FenneNia.Domain.Entity.EnumActions { }
namespace FenneNia.Domain.Entity.User { }
namespace FenneNia.Domain.Entity.UserInfo { }
namespace FenneNia.Domain.Entity.MessageRsp { }
namespace FenneNia.Domain.Entity.Queue { }
