// A namespace the club's files import but take nothing from.
namespace FenneNia.Club.Jsons { }
