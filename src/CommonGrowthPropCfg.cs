/// <summary>
/// Model and property row for a growth item, one row per unique ID.
/// </summary>
public class CommonGrowthPropCfg
{
    public int ID;
    public string Name;
    public string Script;
    public string ModelName;
    public string Controller;
    public float MoveSpeed;
    public string Prop;
    public int AttackID;
    public int REC_combo_skill_rec;
}
