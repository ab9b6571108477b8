// A namespace the Hearthstone files import but take nothing from.
namespace FenneNia.Hearthstone.Enum { }
