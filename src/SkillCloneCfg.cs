/// <summary>
/// A row of skill_clone_cfg: the skill item an instance (clone) event hands out, per profession.
/// ProfItems is "prof:itemID;prof:itemID", e.g. "1:2001;2:2002".
/// </summary>
public class SkillCloneCfg
{
    public int ID;
    public string ProfItems;

    /// <summary>
    /// The item for the profession, 0 when the profession is not listed.
    /// </summary>
    public int GetItemByProf(int prof)
    {
        if (string.IsNullOrEmpty(ProfItems))
        {
            return 0;
        }
        string[] pairs = ProfItems.Split(';');
        for (int i = 0; i < pairs.Length; i++)
        {
            string[] pair = pairs[i].Split(':');
            if (pair.Length == 2 && GameConvert.IntConvert(pair[0], 0) == prof)
            {
                return GameConvert.IntConvert(pair[1], 0);
            }
        }
        return 0;
    }
}
