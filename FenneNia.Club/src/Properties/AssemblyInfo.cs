using System.Runtime.CompilerServices;

// The tests call the internal PlayerClubService (Directory.Build.props turns off the generated
// assembly attributes, so an <InternalsVisibleTo> item alone would not reach the assembly).
[assembly: InternalsVisibleTo("FenneNia.Tests")]
