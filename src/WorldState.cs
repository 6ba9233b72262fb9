using System.Collections.Generic;

[XLua.Hotfix]
public class WorldState : IState
{
    private PreloadPanelCfgLoader m_preloadPanelCfgLoader;

    public void Enter()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        m_preloadPanelCfgLoader = ConfigManager.Get<PreloadPanelCfgLoader>();
    }

    public void Exit()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EntityCreated, OnEntityCreated);
        GameEventManager.UnregisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }

    void OnChangeScene(GameEventTypes eventType, params object[] args)
    {
    }

    private int m_sceneId;

    void OnEnterScene(GameEventTypes eventType, params object[] args)
    {
        // args[0] carries the scene id; a value that cannot be converted becomes 0.
        m_sceneId = GameConvert.IntConvert(args[0], 0);
        // The HUD panels read the main player, so they open once it is there.
        if (EntityManager.MainPlayer != null)
        {
            OpenPreloadPanels(m_sceneId);
        }
        else
        {
            GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, OnEntityCreated);
        }
        // The scene is up: the server may now send the scene's objects, the main player first.
        if (NetworkManager.Connected)
        {
            NetworkManager.SendReady();
        }
    }

    void OnEntityCreated(GameEventTypes eventType, params object[] args)
    {
        // The main player's own event may come after the scene it was made in was left.
        if (EntityManager.MainPlayer == null)
        {
            return;
        }
        GameEventManager.UnregisterEvent(GameEventTypes.EntityCreated, OnEntityCreated);
        OpenPreloadPanels(m_sceneId);
    }

    void OpenPreloadPanels(int sceneId)
    {
        Dictionary<string, PreloadPanelCfg> data = m_preloadPanelCfgLoader.GetData();
        // Opens every configured panel whose scene list contains this scene and is not already
        // open, then raises MainUIReady.
        foreach (KeyValuePair<string, PreloadPanelCfg> pair in data)
        {
            PreloadPanelCfg cfg = pair.Value;
            if (!CanOpenPreLoadPanel(cfg, sceneId))
            {
                continue;
            }
            UILAYER layer = UILAYER.NORMAL;
            // MaxDepth -1 maps to LOW and 1 to HIGH; any other value stays NORMAL.
            if (cfg.MaxDepth == -1)
            {
                layer = UILAYER.LOW;
            }
            else if (cfg.MaxDepth == 0)
            {
                layer = UILAYER.NORMAL;
            }
            else if (cfg.MaxDepth == 1)
            {
                layer = UILAYER.HIGH;
            }
            if (!PanelManager.IsOpen(cfg.Name))
            {
                PanelManager.OpenPanel(cfg.Name, layer);
            }
        }
        // At once: the objects that come with the main player are created after it.
        GameEventManager.RaiseEventSync(GameEventTypes.MainUIReady);
    }

    bool CanOpenPreLoadPanel(PreloadPanelCfg cfg, int enterId)
    {
        // Scence is comma separated, so "1001,1002" matches scene 1002. An entry that cannot be
        // parsed counts as 0.
        string[] scenes = cfg.Scence.Split(',');
        for (int i = 0; i < scenes.Length; i++)
        {
            int sceneId = GameConvert.IntConvert(scenes[i], 0);
            if (sceneId == enterId)
            {
                return true;
            }
        }
        return false;
    }
}
