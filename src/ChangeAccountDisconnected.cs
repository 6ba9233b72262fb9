using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class ChangeAccountDisconnected : IDisconnected
{
    public override void Init()
    {
        base.Init();

        Priority = 100;
    }

    /// <summary>
    /// Matches the disconnect the player asked for to change account (SystemSettingPanel).
    /// </summary>
    public override bool Check()
    {
        return MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectType == DisconnectedType.DisconnectedTypeChangeAccount;
    }

    /// <summary>
    /// Back to login without a reconnect prompt; the type is cleared so a later drop is handled
    /// as a normal disconnect.
    /// </summary>
    public override void Entry()
    {
        MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectType = DisconnectedType.DisconnectedTypeNone;
        VoiceManager.Logout();
        StateControllerManager.ChangeState(StateEnum.LOGIN);

        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
    }
}
