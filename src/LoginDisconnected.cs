/*
 * Handles a disconnect during the login state. Entry logs out of voice, switches to the login
 * state and releases itself at once, so it gets no Update and the next disconnect starts a fresh
 * search.
 */
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class LoginDisconnected : IDisconnected
{
    public override void Init()
    {
        base.Init();

        Priority = 0;
    }

    public override bool Check()
    {
        IState s = StateControllerManager.CurrentState();
        if (s is LoginState)
        {
            return (s as LoginState) != null;
        }
        else
        {
            return false;
        }
    }

    public override void Entry()
    {
        VoiceManager.Logout();
        StateControllerManager.ChangeState(StateEnum.LOGIN);

        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
    }

    public override void Leave()
    {

    }
}
