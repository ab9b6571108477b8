// Namespaces that the client's files import but take nothing from.
namespace FenneNia.Client.Properties { }
