/// <summary>
/// A point or orientation read from an LS tagged value; only the parts the tag carried are set,
/// the others stay null.
/// </summary>
public class DranenorPoint
{
    public float? x;
    public float? y;
    public float? z;
    public float? o;
}
