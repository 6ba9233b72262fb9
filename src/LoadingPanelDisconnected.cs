/*
 * Handles a disconnect while the LoadingPanel is found, ahead of the priority-0 handlers. Entry
 * only waits for EnterScene, then registers the reconnect events and shows the reconnect prompt
 * from the base class. The inherited Update still applies, including the 120-second limit.
 */
using UnityEngine;
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class LoadingPanelDisconnected : NormalWorldStateDisconnected
{
    public override void Init()
    {
        base.Init();

        Priority = 100;
    }

    public override bool Check()
    {
        LoadingPanel loadingPanel = PanelManager.GetPanel<LoadingPanel>("LoadingPanel");
        if (loadingPanel != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void Entry()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }

    public override void Leave()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);

        UnRegisterEvent();
    }

    void OnEnterScene(GameEventTypes eventType, params object[] args)
    {
        RegisterEvent();

        DoEntry();
    }
}
