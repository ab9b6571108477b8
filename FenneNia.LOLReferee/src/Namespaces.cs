// A namespace the referee files import but take nothing from.
namespace FenneNia.LOLReferee.Enums { }
