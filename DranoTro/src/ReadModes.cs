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

    /// <summary>
    /// Part types the DSN readers give: a component and a line under the names the drawing reads,
    /// the others under their own.
    /// </summary>
    public static class SchPartTypeEnum
    {
        public const string ProtelSchComponent = "SchComponent";
        public const string ProtelSchLineGfx = "Line";
        public const string ProtelSchPowerObject = "ProtelSchPowerObject";
        public const string ProtelSchPort = "ProtelSchPort";
        public const string ProtelSchText = "ProtelSchText";
        public const string ProtelSchNetLabel = "ProtelSchNetLabel";
    }
}
