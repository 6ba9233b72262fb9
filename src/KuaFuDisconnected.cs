/*
 * Handler with Priority 100 whose Check always returns false, so the manager's search passes over
 * it; Entry and Leave only call the base.
 */
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class KuaFuDisconnected : IDisconnected
{
    public override void Init()
    {
        base.Init();

        Priority = 100;
    }

    public override bool Check()
    {
        return false;
    }

    public override void Entry()
    {
        base.Entry();
    }

    public override void Leave()
    {
        base.Leave();
    }

}
