/// <summary>
/// Plain pair of an equip type string and a Pos integer.
/// </summary>
public class EquipBox
{
    public string EquipType;
    public int Pos;
}
