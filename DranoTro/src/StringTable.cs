using System.Globalization;

namespace DranoTro
{
    /// <summary>
    /// The library's hidden strings, looked up by id. Their text is not part of this source: a
    /// lookup gives back the id itself.
    /// </summary>
    internal static class StringTable
    {
        public static string Get(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The same hidden strings under their other name.
    /// </summary>
    internal static class g
    {
        public static string cn(int id)
        {
            return StringTable.Get(id);
        }
    }
}
