/*
 * Keeps one instance of each game state and switches between them. InitManager fills the table and
 * selects the version state without entering it. Start enters it, and that state's Enter moves on
 * to login at once. Connection events are also answered here: success sends the stored account and
 * password as a login request, and failure removes the loading panel and shows a system message.
 */
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix]
public class StateControllerManager : ManagerTemplate<StateControllerManager>
{
    private static Dictionary<StateEnum, IState> m_stateDic = new Dictionary<StateEnum, IState>();
    private static IState m_activeState;

    protected override void InitManager()
    {
        m_stateDic.Add(StateEnum.VERSION, new CheckVersionState());
        m_stateDic.Add(StateEnum.LOGIN, new LoginState());
        m_stateDic.Add(StateEnum.WORLD, new WorldState());

        GameEventManager.RegisterEvent(GameEventTypes.ConnectedToServer, OnConnected);
        GameEventManager.RegisterEvent(GameEventTypes.ConnectServerFailed, OnConnectFailed);
        m_activeState = m_stateDic[StateEnum.VERSION];

    }

    void Start()
    {
        m_activeState.Enter();
    }

    protected override void OnDestroy()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ConnectedToServer, OnConnected);
        GameEventManager.UnregisterEvent(GameEventTypes.ConnectServerFailed, OnConnectFailed);
        m_stateDic.Clear();
        m_stateDic = null;
    }

    /// <summary>
    /// Exit on the old state runs before Enter on the new one, so its handlers are unregistered
    /// first. Asking for the current state exits and re-enters it, and a state missing from the
    /// table throws KeyNotFoundException.
    /// </summary>
    public static IState ChangeState(StateEnum se)
    {
        if (m_activeState != null)
        {
            m_activeState.Exit();
        }
        m_activeState = m_stateDic[se];
        m_activeState.Enter();
        return m_activeState;
    }

    public static IState CurrentState()
    {
        return m_activeState;
    }

    void OnConnected(GameEventTypes eventType, params object[] args)
    {
        NetworkManager.SendDefaultLoginRequest(User.account, User.password);
    }

    void OnConnectFailed(GameEventTypes eventType,params object[] args)
    {
        PanelManager.DestroyPanel("LoadingPanel");
        GameItemUtil.ShowSystemMessageByLanguage("system_91000021");
    }

    private void ShowMsg(string msg)
    {
        PanelManager.DestroyPanel("LoadingPanel");
        PanelManager.OpenPanel<MessagePanel>("MessagePanel", UILAYER.NORMAL, msg);
    }

}
