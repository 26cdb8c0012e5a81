using System;

namespace DranoTro
{
    /// <summary>
    /// How wide the counts of a page record are: two bytes, or four when Wide.
    /// </summary>
    [Flags]
    public enum LengthMode
    {
        Aligned = 0,
        Wide = 1
    }

    /// <summary>
    /// The two layouts of a library stream's header.
    /// </summary>
    public enum LibraryLayout
    {
        Extended,
        Compact
    }
}
