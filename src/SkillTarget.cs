using UnityEngine;

/// <summary>
/// The skill an entity is casting: its config, the flow step reached, the speed scale of that
/// step, and when the cast may be broken (once its total time has run out).
/// </summary>
public struct SkillTarget
{
    public bool isVaild;
    public int skillConfigId;
    public SkillMainCfg skillMain;
    public int currentFlow;
    public float skillScale;
    private float breakTime;

    /// <param name="totalTime">length of the cast in milliseconds, as the server sends it</param>
    public void StartSkill(int id, int totalTime)
    {
        skillConfigId = id;
        skillMain = ConfigManager.Get<SkillMainCfgLoader>().GetValue(id);
        isVaild = skillMain != null;
        currentFlow = 0;
        skillScale = 1f;
        breakTime = Time.time + totalTime / 1000f;
    }

    public void NextSkillFlow(float scale)
    {
        currentFlow++;
        skillScale = scale;
    }

    public bool CanBreak()
    {
        return !isVaild || Time.time >= breakTime;
    }

    public void Clear()
    {
        this = default(SkillTarget);
    }
}
