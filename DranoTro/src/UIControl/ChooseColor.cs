/*
 * Holds one JSON object as a constant string, nested in two static classes, mapping each record
 * key to an ordered array of attribute names. The name at index n belongs to field n of a record
 * under that key, so adding, removing or reordering a name shifts every later field.
 */
namespace DranoTro.UIControl
{
    public static class ChooseColor
    {
        /// <summary>
        /// In "P" every odd index is an empty name, so those pieces get no name. "PG" and "PL"
        /// repeat one list, as do "A" and "PI", so editing one of a pair leaves the other as it
        /// was.
        /// </summary>
        public static class comCmd
        {
            /// <summary>
            /// Attribute names of each LCEDA symbol record, by the record's leading key, in the
            /// order of its '~' fields (a pin record's fields are its '^' pieces).
            /// </summary>
            public const string changeModelJson = @"{
""R"": [""type"", ""topLeftX"", ""topLeftY"", ""rx"", ""ry"", ""width"", ""height"", ""strokeColor"", ""strokeWidth"", ""strokeStyle"", ""fillColor"", ""id"", ""locked""],
""E"": [""type"", ""centerX"", ""centerY"", ""radiusX"", ""radiusY"", ""strokeColor"", ""width"", ""strokeStyle"", ""fillColor"", ""id"", ""locked""],
""P"": [""setting"", """", ""point"", """", ""path"", """", ""name"", """", ""dot""],
""PG"": [""type"", ""polygon"", ""strokeColor"", ""strokeWidth"", ""strokeStyle"", ""fillColor"", ""id"", ""locked""],
""PL"": [""type"", ""polygon"", ""strokeColor"", ""strokeWidth"", ""strokeStyle"", ""fillColor"", ""id"", ""locked""],
""L"": [""type"", ""topLeftX"", ""topLeftY"", ""endX"", ""endY"", ""strokeColor"", ""strokeWidth"", ""strokeStyle"", ""id"", ""locked""],
""A"": [""type"", ""path"", ""helperDots"", ""strokeColor"", ""strokeWidth"", ""strokeStyle"", ""fillColor"", ""id"", ""locked""],
""PT"": [""type"", ""path"", ""strokeColor"", ""strokeWidth"", ""strokeStyle"", ""fillColor"", ""id"", ""locked""],
""PI"": [""type"", ""path"", ""helperDots"", ""strokeColor"", ""strokeWidth"", ""strokeStyle"", ""fillColor"", ""id"", ""locked""]
}";
        }
    }
}
