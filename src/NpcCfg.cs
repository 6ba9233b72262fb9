/// <summary>
/// npc_cfg.xml row: an NPC's model and kind. Public fields, read by name as the NPC's default
/// properties.
/// </summary>
public class NpcCfg
{
    public int ID;
    public string Name;
    public string ModelName;
    public string Controller;
    /// <summary>5 loads a skeleton model, 6 is a gatherable.</summary>
    public int NpcType;
    /// <summary>"Door", "Window", "funcnpc", "AttackNpc", ...</summary>
    public string Script;
    /// <summary>Skin put on when the NPC is ready; empty for none.</summary>
    public string BornBody = string.Empty;
    /// <summary>0: never picked as the main player's auto target.</summary>
    public int isTarget;
    /// <summary>Non-zero for a boss.</summary>
    public int BossType;
    /// <summary>ID of the default "combo_skill_rec" record (combo_skill_rec.xml); 0 for none.</summary>
    public int REC_combo_skill_rec;
}
