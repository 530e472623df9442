// Stand-in for the program's hidden string table, which is not part of this project and is not
// rebuilt here: every key gives a placeholder made of its own digits, so the same key always
// gives the same text. Nothing is decoded.
internal static class ResourceKeyLookup
{
    internal static string aez(int key)
    {
        return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    internal static string GetString(int key)
    {
        return aez(key);
    }
}
