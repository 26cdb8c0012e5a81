/// <summary>
/// Board layer numbers; Top starts at 1, the rest count up, and PlaceBoundTop is fixed at 99.
/// </summary>
public enum LCLayers { Top = 1, Bottom, SilkTop, SilkBot, PastTop, PastBot, SoldTop, SoldBot, Ratline, Outline, Multi, PlaceBoundTop = 99 }

/// <summary>
/// Copper layers by their LCLayers names.
/// </summary>
public static class LCPCBLayers
{
    public const string GTL = "Top";
    public const string GBL = "Bottom";
}

/// <summary>
/// Pad kinds named in a pad record's net field.
/// </summary>
public static class LCPadType
{
    public const string LCED_TEST_POINT_ROUND = "LCED_TEST_POINT_ROUND";
    public const string LCED_TEST_POINT_RECT = "LCED_TEST_POINT_RECT";
    public const string LCED_TEST_POINT1 = "LCED_TEST_POINT1";
    public const string LCED_TEST_POINT = "LCED_TEST_POINT";
}

public static class LCShapeType
{
    public const string POUR = "POUR";
}

public static class LCPourChipType
{
    public const string ONPAD = "ONPAD";
}
