/*
 * Handles a disconnect during the version-check state: Entry releases itself from the manager and
 * then quits the application, and Leave does nothing.
 */
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class VersionDisconnected : IDisconnected
{
    public override void Init()
    {
        base.Init();

        Priority = 0;
    }

    public override bool Check()
    {
        IState s = StateControllerManager.CurrentState();
        if (s is CheckVersionState)
        {
            CheckVersionState cs = s as CheckVersionState;
            return cs != null;
        }
        return false;
    }

    public override void Entry()
    {
        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
        MonoBehaviourSingleton<DisconnectedManager>.Instance.Quit();
    }

    public override void Leave()
    {

    }
}
