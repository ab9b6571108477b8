/// <summary>
/// Holds a static string-to-int map that stays null until assigned.
/// </summary>
internal class StringLookupCache
{
    internal static System.Collections.Generic.Dictionary<string, int> Lookup;
}
