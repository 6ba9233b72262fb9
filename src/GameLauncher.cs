/*
 * Boots the game client. Awake reads a message table from Resources, chooses where to read the
 * game configuration from, creates the first manager singletons behind a loading panel, and starts
 * a coroutine that downloads the configuration. The coroutine saves the configuration to
 * persistent data, reads the protocol type and sync interval from it, and then creates
 * ConfigManager. Update polls ConfigManager.isDone every frame. When it turns true, Update runs
 * the rest of startup once, guarded by launcherFinish. DoNext passes the protocol type and
 * interval to the socket, so it must run after the coroutine has set them.
 */
using LitJson;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public class GameLauncher : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// This file name is looked up under both streaming assets and persistent data, and the
    /// downloaded text is written back under persistent data.
    /// </summary>
    private const string gameConfigure = "gameConfigure.json";
    /// <summary>
    /// Stays Protobuf when the configuration has no protocolType key or the download fails. DoNext
    /// passes it to NetworkManager.InstSocket.
    /// </summary>
    private GameProtocolType ProtocolType = GameProtocolType.Protobuf;
    private Dictionary<string, string> gameConfig = new Dictionary<string, string>();
    private string gameConfigurePath = string.Empty;
    /// <summary>
    /// Stays 0.2 when the configuration has no syncInterval key. A value that does not parse sets
    /// it to 0, because float.TryParse writes 0 on failure.
    /// </summary>
    private float SyncInterval = 0.2f;
    /// <summary>
    /// Flat string table keyed by message id. InitGame reads key "10008" for the loading text, and
    /// a missing key throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, string> m_logConfig;
    /// <summary>
    /// Set in Update before DoNext runs, so later frames skip the startup block.
    /// </summary>
    public bool launcherFinish = false;
    void Awake()
    {
        // The GameUpdaterConfig text asset must exist and hold a flat JSON object of strings. It
        // is loaded before InitGame because InitGame indexes it.
        TextAsset log_text = Resources.Load<TextAsset>("GameUpdaterConfig");
        m_logConfig = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(log_text.text);

        gameConfigurePath = UpdaterUtils.streamingAsset + gameConfigure;
        if (File.Exists(UpdaterUtils.persistentDataPath + gameConfigure))
        {
            gameConfigurePath = "File://" + UpdaterUtils.persistentDataPath + gameConfigure;
        }

        // InitGame runs before the coroutine starts, so the loading panel is already showing while
        // the configuration downloads.
        InitGame();
        StartCoroutine(LoadGameConfigure());
    }

    System.Collections.IEnumerator LoadGameConfigure()
    {
        //WWW不能写作工具类。写在这里
        WWW www = new WWW(gameConfigurePath);
        yield return www;

        try
        {
            if (www.error != null)
            {
                // On a download error the defaults stay and ConfigManager is not created here.
                yield break;
            }

            if (www.isDone)
            {
                gameConfig = JsonMapper.ToObject<Dictionary<string, string>>(www.text);
                string destination = UpdaterUtils.persistentDataPath + gameConfigure;
                // Saving the text makes the next launch take the persistent path chosen in Awake.
                File.WriteAllText(destination, www.text);

                string protocolTypeStr = "Protobuf";
                // When the key is missing, TryGetValue overwrites the initial string with null, so
                // ProtocolType keeps its field default. An unknown name makes Enum.Parse throw,
                // and the catch below then skips ConfigManager creation.
                if (gameConfig.TryGetValue("protocolType", out protocolTypeStr))
                {
                    ProtocolType = (GameProtocolType)System.Enum.Parse(typeof(GameProtocolType), protocolTypeStr);
                }

                string syncIntervalStr = "0.2";
                if (gameConfig.TryGetValue("syncInterval", out syncIntervalStr))
                {
                    float.TryParse(syncIntervalStr, out SyncInterval);
                }

                // Created last, after both settings are read, so the startup that Update triggers
                // sees their final values.
                MonoBehaviourSingleton<ConfigManager>.CreateInstance();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// PanelManager is created before OpenPanel, which depends on it. The panel opens on the HIGH
    /// layer with the config loading type.
    /// </summary>
    void InitGame()
    {
        MonoBehaviourSingleton<PlatformManager>.CreateInstance();
        MonoBehaviourSingleton<LuaManager>.CreateInstance();

        MonoBehaviourSingleton<AssetBundleManager>.CreateInstance();
        MonoBehaviourSingleton<GameEventManager>.CreateInstance();
        MonoBehaviourSingleton<PanelManager>.CreateInstance();

        LoadingPanel loadingPanel = PanelManager.OpenPanel<LoadingPanel>("LoadingPanel", UILAYER.HIGH);
        loadingPanel.useImage = true;
        loadingPanel.LoadingType = LoadingEnum.Config;
        loadingPanel.LoadingMsg = m_logConfig["10008"];
    }

    /// <summary>
    /// Runs once from Update. NetworkManager is created before InstSocket, which builds the socket
    /// with the protocol type and interval loaded from the configuration.
    /// </summary>
    void DoNext()
    {
        MonoBehaviourSingleton<InputManager>.CreateInstance();
        MonoBehaviourSingleton<Purchaser>.CreateInstance();
        MonoBehaviourSingleton<NetworkManager>.CreateInstance();
        NetworkManager.InstSocket(ProtocolType, SyncInterval);

        MonoBehaviourSingleton<QuickVarListManager>.CreateInstance();
        MonoBehaviourSingleton<EntityDefaultPropManager>.CreateInstance();
        MonoBehaviourSingleton<NetObjectManager>.CreateInstance();
        MonoBehaviourSingleton<SceneManager>.CreateInstance();
        MonoBehaviourSingleton<EntityManager>.CreateInstance();
        MonoBehaviourSingleton<EffectManager>.CreateInstance();
        MonoBehaviourSingleton<UIEffectManager>.CreateInstance();

        MonoBehaviourSingleton<TrajectoryManager>.CreateInstance();

        MonoBehaviourSingleton<AudioManager>.CreateInstance();
        MonoBehaviourSingleton<IconManager>.CreateInstance();
        MonoBehaviourSingleton<RuleProtocolProcessor>.CreateInstance();
        MonoBehaviourSingleton<ShakeCameraManager>.CreateInstance();
        MonoBehaviourSingleton<TriggerManager>.CreateInstance();
        MonoBehaviourSingleton<StateControllerManager>.CreateInstance();
        MonoBehaviourSingleton<PathFindingManager>.CreateInstance();

        MonoBehaviourSingleton<DropItemManager>.CreateInstance();
        MonoBehaviourSingleton<ResourceBoxManager>.CreateInstance();
        MonoBehaviourSingleton<SceneDataManager>.CreateInstance();
        MonoBehaviourSingleton<TriggerRaiseManager>.CreateInstance();
        MonoBehaviourSingleton<CutsceneManager>.CreateInstance();

        MonoBehaviourSingleton<BehaviorBufferManager>.CreateInstance();
        MonoBehaviourSingleton<TargetSelectManager>.CreateInstance();
        MonoBehaviourSingleton<GraphicsQualityManager>.CreateInstance();
        MonoBehaviourSingleton<HyperlinkManager>.CreateInstance();
        MonoBehaviourSingleton<CullingManager>.CreateInstance();
        MonoBehaviourSingleton<ChatModuleManager>.CreateInstance();

        MonoBehaviourSingleton<ServerTimeManager>.CreateInstance();
        MonoBehaviourSingleton<GuideManager>.CreateInstance();
        MonoBehaviourSingleton<MissionEventManager>.CreateInstance();
        MonoBehaviourSingleton<ChangeStrongManager>.CreateInstance();
        MonoBehaviourSingleton<ClientModelManager>.CreateInstance();
        MonoBehaviourSingleton<ButtonControllerManager>.CreateInstance();
        MonoBehaviourSingleton<AirWallManager>.CreateInstance();
        MonoBehaviourSingleton<TaskCameraManager>.CreateInstance();
        MonoBehaviourSingleton<VoiceManager>.CreateInstance();
        MonoBehaviourSingleton<NewActivityManage>.CreateInstance();
        MonoBehaviourSingleton<TreasureManager>.CreateInstance();
        MonoBehaviourSingleton<VipInfo>.CreateInstance();
        MonoBehaviourSingleton<InvestManager>.CreateInstance();
        MonoBehaviourSingleton<DisconnectedManager>.CreateInstance();
        MonoBehaviourSingleton<ToxinCircleManager>.CreateInstance();
        MonoBehaviourSingleton<FogManager>.CreateInstance();

        //缩小磁盘缓存容量
        Caching.maximumAvailableDiskSpace = 100000000;

        // 锁帧
        Application.targetFrameRate = 30;

        //启动时候不关闭屏幕
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Requests three times the current temp allocator size. For example, a 4 MB allocator
        // becomes a 12 MB request.
        uint tempSize = Profiler.GetTempAllocatorSize();
        Profiler.SetTempAllocatorRequestedSize(tempSize * 3);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // isDone is polled every frame until it turns true. After that, launcherFinish blocks any
        // repeat.
        if (ConfigManager.isDone && !launcherFinish)
        {
            launcherFinish = true;
            PanelManager.PreservePreloadPanelBundle();
            PlatformManager.StartLauncher();
            DoNext();
        }
    }

    void OnDestroy()
    {
    }
}
