/// <summary>
/// Board layer numbers; Top starts at 1, the rest count up, and PlaceBoundTop is fixed at 99.
/// </summary>
public enum LCLayers { Top = 1, Bottom, SilkTop, SilkBot, PastTop, PastBot, SoldTop, SoldBot, Ratline, Outline, Multi, PlaceBoundTop = 99 }
