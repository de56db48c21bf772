namespace StringLookup
{
    /// <summary>
    /// The program's own string table stays hidden: each id gives a token that only names the id,
    /// "#" followed by the id, the same on every call. It decodes nothing and holds no text.
    /// </summary>
    public static class StringTable
    {
        public static string GetString(int id)
        {
            return "#" + id;
        }
    }
}

namespace StringTable
{
    /// <summary>
    /// The second name of the same hidden table.
    /// </summary>
    public static class LocalizedStrings
    {
        public static string GetString(int id)
        {
            return StringLookup.StringTable.GetString(id);
        }
    }
}
