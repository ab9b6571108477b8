using System.Runtime.InteropServices;

// Title, product, version and InternalsVisibleTo are generated from FenneNia.csproj.
[assembly: ComVisible(false)]
