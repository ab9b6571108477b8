// A namespace the IM files import but take nothing from.
namespace FenneNia.IM.ViewModels.Buddy { }
