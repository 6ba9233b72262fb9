/// <summary>
/// What a server relocate carries (one byte): a position (three floats) and/or an orientation
/// (one float), in that order.
/// </summary>
[System.Flags]
public enum RelocateFlags : byte
{
    None = 0,
    Pos = 1,
    Ori = 2,
}
