/*
 * Handles a disconnect in the world state by showing a prompt to reconnect or return to login,
 * then following the result through connection and scene events. A failed connect shows the prompt
 * again. A successful connect starts a 3-second countdown: a scene change before it ends releases
 * the handler, and expiry sends the player to login. Separately, more than 120 seconds after the
 * recorded disconnect time sends the player to login.
 */
using UnityEngine;
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class NormalWorldStateDisconnected : IDisconnected
{
    private static float MaxCountDownTime = 3f;
    /// <summary>
    /// Set only by OnConnected and counted in Update.
    /// </summary>
    private bool startCountDown = false;
    private float countDownTime = 0;
    public override void Init()
    {
        base.Init();

        Priority = 0;
        ResetCountDown();
    }

    void ResetCountDown()
    {
        startCountDown = false;
        countDownTime = 0;
    }

    public override bool Check()
    {
        IState state = StateControllerManager.CurrentState();
        if (state is WorldState)
        {
            WorldState worldState = state as WorldState;
            return worldState != null;
        }

        return false;
    }

    public override void Entry()
    {
        base.Entry();

        RegisterEvent();

        DoEntry();

        ResetCountDown();
    }

    public override void Leave()
    {
        base.Leave();

        // Closes both reconnect panels so neither stays open after the handler is released.
        PanelManager.ClosePanel("CommonMessagePanel");
        PanelManager.ClosePanel("ConnectionwWaitPanel");

        UnRegisterEvent();
        ResetCountDown();
    }


    void OnConnected(GameEventTypes eventType, params object[] args)
    {
        // Resets before starting, so each successful connect counts from 0.
        ResetCountDown();
        startCountDown = true;
    }

    void OnConnectFailed(GameEventTypes eventType, params object[] args)
    {
        DoEntry();
    }

    void OnChangeScene(GameEventTypes eventType, params object[] args)
    {
        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
    }

    public override void Update()
    {
        base.Update();

        if (startCountDown)
        {
            countDownTime += Time.deltaTime;
            // Time accumulates frame by frame; after more than 3 seconds without a scene change,
            // the player is sent to login.
            if (countDownTime > MaxCountDownTime)
            {
                ChangeToLogin();
            }
        }

        // Measured from DisconnectedManager.DisconnectedTime, so time spent before and during
        // reconnect attempts counts toward the 120 seconds.
        if (Time.time - MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectedTime > 120)
        {
            ChangeToLogin();
        }
    }

    void ChangeToLogin()
    {
        VoiceManager.Logout();
        StateControllerManager.ChangeState(StateEnum.LOGIN);

        // Releasing calls Leave, which closes the panels, unregisters the events and resets the
        // countdown.
        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
    }



    /// <summary>
    /// Protected so LoadingPanelDisconnected can register these after its own EnterScene event.
    /// </summary>
    protected void RegisterEvent()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ConnectedToServer, OnConnected);
        GameEventManager.RegisterEvent(GameEventTypes.ConnectServerFailed, OnConnectFailed);
        GameEventManager.RegisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
    }

    protected void UnRegisterEvent()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ConnectedToServer, OnConnected);
        GameEventManager.UnregisterEvent(GameEventTypes.ConnectServerFailed, OnConnectFailed);
        GameEventManager.UnregisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
    }

    /// <summary>
    /// Closes any wait panel and opens the prompt. The first callback reconnects to the saved
    /// address and shows the wait panel; the second logs out to the login state and releases the
    /// handler.
    /// </summary>
    protected void DoEntry()
    {
        //关闭重连界面
        PanelManager.ClosePanel("ConnectionwWaitPanel");

        //弹重连页面
        ///弹框提示是否继续重连
        CommonMessagePanel messagePanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel", UILAYER.HIGH);
        messagePanel.Init(delegate
        {
            MonoBehaviourSingleton<DisconnectedManager>.Instance.ReConnect();
            //重连界面
            PanelManager.OpenPanel<ConnectionwWaitPanel>("ConnectionwWaitPanel", UILAYER.HIGH);
        },
       () =>
       {
           VoiceManager.Logout();
           StateControllerManager.ChangeState(StateEnum.LOGIN);

           MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
       },
       MonoBehaviourSingleton<DisconnectedManager>.Instance.GetLanguage("system_91000091"));
    }
}
