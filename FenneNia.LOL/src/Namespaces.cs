// Namespaces the LOL files import but take nothing from.
namespace FenneNia.LOL.Models.Const { }
namespace FenneNia.LOL.Faces { }
namespace FenneNia.LOL.Service { }
