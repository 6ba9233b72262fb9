/*
 * Runs the startup update flow before the game launcher is shown. It loads the bundled
 * clientConfig.json and a saved copy if there is one. When updates are on, it fetches the remote
 * config, a newer server list and Patches.xml, then queues patch zips in HttpRequestManager and
 * ZipManager. The coroutines only record a state and message through SetState, and Update reads
 * that state each frame to drive the panels, progress, unpacking, version saving and launch.
 * PathFormatter resolves a format specifier either as the current tick count or as a key into a
 * dictionary argument.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;

public class GameUpdater : MonoBehaviour
{
    /// <summary>
    /// Activated by StartGame; Update polls its GameLauncher component's launcherFinish flag.
    /// </summary>
    public GameObject       gameLauncher;
    private GameLauncher    gameLauncherScript;

    public UpdaterPanels    updaterPanels;

    /// <summary>
    /// Parsed Patches.xml; its packversion is saved as PackVersion once unpacking ends.
    /// </summary>
    private RequestInfo     m_requestInfo;
    /// <summary>
    /// Message that goes with m_state; Update shows it when it handles that state.
    /// </summary>
    private string          m_log;
    /// <summary>
    /// UI text keyed by codes such as "10000", read from the GameUpdaterConfig resource; a missing
    /// key throws when indexed.
    /// </summary>
    private Dictionary<string, string>  m_logConfig;
    private bool            m_configDebugMode;
    private string          m_buglyappid = string.Empty;
    private LogSeverity     m_logSeverity = LogSeverity.LogError;
    /// <summary>
    /// Written only through SetState; Update reads it every frame and resets most states to None
    /// after handling them.
    /// </summary>
    private UpdaterState    m_state;

    /// <summary>
    /// Set only when updates are on and the remote config parses; the UnPackEnded step reads it,
    /// and that step is reached only through LoadPatchesXml, after this field is set.
    /// </summary>
    private ClientConfig        m_remoteConfig;

    public static bool isSmallClient { get; private set; }

    /// <summary>
    /// Template with domain, platform code and bulletin version placeholders; GameLauncher
    /// overwrites it with the filled-in address.
    /// </summary>
    public static string bulletinUrl = "{0}/GameConfig/HorseWar_cn_cn/bulletin/{1}.xml?v={2}";

    /// <summary>
    /// Runs before Start, so the message table and singleton managers exist before any coroutine
    /// uses them; clearing both queues makes the update start empty.
    /// </summary>
    void Awake()
    {
        gameLauncherScript = gameLauncher.GetComponent<GameLauncher>();
        TextAsset textAsset = Resources.Load<TextAsset>("GameUpdaterConfig");
        m_logConfig = JsonMapper.ToObject<Dictionary<string, string>>(textAsset.text);

        GameInfoManager.Init();

        MonoBehaviourSingleton<GameEventManager>.CreateInstance();
        MonoBehaviourSingleton<PlatformManager>.CreateInstance();
        MonoBehaviourSingleton<HttpRequestManager>.CreateInstance();
        MonoBehaviourSingleton<ZipManager>.CreateInstance();
        MonoBehaviourSingleton<DownLoadManager>.CreateInstance();

        HttpRequestManager.Clear();
        ZipManager.Clear();
    }

    /// <summary>
    /// All options are configured before InitWithAppId, then the exception handler is enabled;
    /// reports are sent for LogError and above, and the app is not quit on a report.
    /// </summary>
    void InitBugly()
    {
        m_buglyappid = "YOUR_BUGLY_APP_ID";
        BuglyAgent.ConfigDebugMode(m_configDebugMode);
        BuglyAgent.ConfigDefault(null, null, null, 0);
        BuglyAgent.ConfigAutoReportLogLevel(m_logSeverity);
        BuglyAgent.ConfigAutoQuitApplication(false);
        BuglyAgent.RegisterLogCallback(null);
        BuglyAgent.InitWithAppId(m_buglyappid);
        BuglyAgent.EnableExceptionHandler();
    }

    // Use this for initialization
    void Start()
    {
        // Calls HideSplash on the current Android activity through JNI, so this needs the Android
        // player and an activity that defines that method.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  
        jo.Call("HideSplash");
        InitBugly();
        StartCoroutine(LoadLocalFiles());
    }

    /// <summary>
    /// Loads the configs in order, then either launches directly, downloads a newer server list, or
    /// hands off to LoadPatchesXml; any failure sets Error and stops the coroutine.
    /// </summary>
    IEnumerator LoadLocalFiles()
    {
        // Update shows this message on the next frame.
        this.SetState(UpdaterState.LocalChecking, m_logConfig["10000"]);
        string pathLocalConfig = UpdaterUtils.streamingAsset + "clientConfig.json";
        WWW www = new WWW (pathLocalConfig);

        yield return www;

        if (www.error != null || !www.isDone)
        {
            this.SetState(UpdaterState.Error, www.error);
            yield break;
        }

        // The bundled config is loaded first; the saved copy below goes through the same call
        // afterwards.
        if (!GameInfoManager.LoadClientConfigLocal(www.text))
        {
            this.SetState(UpdaterState.Error, "load app clientConfig.json failed");
            yield break;
        }
            
        Debug.LogFormat("load app config: {0}", pathLocalConfig);

        // The remote config text is written to this path further down, so the next start reads it
        // here.
        string pathClientConfig = GameInfoManager.GetAttibute("client_config_local");
        Debug.LogFormat("load local config: {0}", pathClientConfig);
        if (!string.IsNullOrEmpty(pathClientConfig) && File.Exists(pathClientConfig))
        {
            www = new WWW("file://" + pathClientConfig);
            yield return www;

            if (www.error != null || !www.isDone)
            {
                string msg = string.Format("download local clientConfig.json failed\nfile:{0}\nerror:{1}", pathClientConfig, www.error);
                this.SetState(UpdaterState.Error, msg);
                yield break;
            }

            if (!GameInfoManager.LoadClientConfigLocal(www.text))
            {
                string msg = string.Format("load local clientConfig.json failed file:{0}", pathClientConfig);
                this.SetState(UpdaterState.Error, msg);
                yield break;
            }

            Debug.LogFormat("load local config success: {0}", pathLocalConfig);
        }

        // Read after both loads, so the saved copy's value is what counts.
        GameUpdater.isSmallClient = GameInfoManager.IsSmallClient;

        // With use_update off, every remote step is skipped and the flow goes straight to
        // GameLauncher.
        bool useUpdate = GameInfoManager.GetAttibuteBool("use_update");

        Debug.LogFormat("use update:{0}", useUpdate);
        if (useUpdate)
        {
            this.SetState(UpdaterState.RemoteChecking, m_logConfig["10001"]);

            string clientConfigUrl = GameInfoManager.GetAttibute("client_config_url");
            Debug.LogFormat("download remote clientConfig.json file:{0}", clientConfigUrl);
            Debug.LogFormat("local patch version:{0}", GameInfoManager.PatchVersion);
            www = new WWW(clientConfigUrl);

            yield return www;

            if (www.error != null || !www.isDone)
            {
                string msg = string.Format("download remote clientConfig.json failed\nfile:{0}\nerror:{1}", clientConfigUrl, www.error);
                this.SetState(UpdaterState.Error, msg);
                yield break;
            }

            // A null return means the remote text did not parse.
            this.m_remoteConfig = GameInfoManager.LoadClientConfigRemote(www.text);
            if (this.m_remoteConfig == null)
            {
                string msg = string.Format("load remote clientConfig.json failed file:{0}", clientConfigUrl);
                this.SetState(UpdaterState.Error, msg);
                yield break;
            }
            File.WriteAllText(pathClientConfig, www.text);
            Debug.LogFormat("local patch version:{0}", GameInfoManager.PatchVersion);

            Debug.LogFormat("server_list version local:{0} remote:{1}", GameInfoManager.ServerListVersion, this.m_remoteConfig.server_list_version);
            // Strictly newer only: remote 5 against local 4 downloads, equal versions skip. The
            // new version is saved right after the download, so a later patch failure does not
            // fetch the list again.
            if (this.m_remoteConfig.server_list_version > GameInfoManager.ServerListVersion)
            {
                this.SetState(UpdaterState.LoadServerList, m_logConfig["10002"]);

                string remoteServerList = GameInfoManager.GetAttibute("server_list_url");
                string localServerList = GameInfoManager.GetAttibute("server_list_local");
                www = new WWW(remoteServerList);
                Debug.LogFormat("download server_list {0}", remoteServerList);
                yield return www;

                if (www.error != null || !www.isDone)
                {
                    string msg = string.Format("download server_list failed\nfile:{0}\nerror:{1}", remoteServerList, www.error);
                    this.SetState(UpdaterState.Error, msg);
                    yield break;
                }

                File.WriteAllText(localServerList, www.text);
                Debug.LogFormat("download server list success :{0}", localServerList);
                GameInfoManager.ServerListVersion = this.m_remoteConfig.server_list_version;
                GameInfoManager.SaveClientConfig();
            }

            Debug.LogFormat("patch_version local:{0} remote:{1}", GameInfoManager.PatchVersion, this.m_remoteConfig.patch_version);
            // When a patch is needed this coroutine ends here; GameLauncher is then started by
            // Update once unpacking reaches UnPackEnded.
            if (this.m_remoteConfig.patch_version > GameInfoManager.PatchVersion)
            {
                StartCoroutine(LoadPatchesXml(this.m_remoteConfig));
                yield break;
            }
        }

        // Reached when updates are off or no patch is newer.
        yield return StartCoroutine(this.GameLauncher());
    }

    /// <summary>
    /// Reads Patches.xml, queues the zip files that are needed and sets ResReady, DownEnded or
    /// UnPackEnded for Update to act on.
    /// </summary>
    IEnumerator LoadPatchesXml(ClientConfig remoteConfig)
    {
        string resUrl = GameInfoManager.GetAttibute("patch_url");
        string resLocal = GameInfoManager.GetAttibute("patch_cache");

        this.SetState(UpdaterState.LoadPatches, m_logConfig["10003"]);

        // The tick count makes every request URL unique, so a cached copy is not returned.
        string remotePatches = string.Format("{0}/Patches.xml?{1}", resUrl, System.DateTime.Now.Ticks);
        WWW www = new WWW(remotePatches);
        Debug.LogFormat("download patches.xml {0}", remotePatches);
        yield return www;

        try
        {
            // Empty text is treated as a failed download.
            if (www.error != null || !www.isDone || string.IsNullOrEmpty(www.text))
            {
                string msg = string.Format("download patches.xml failed\nfile:{0}\nerror:{1}", remotePatches, www.error);
                this.SetState(UpdaterState.Error, msg);
                yield break;
            }

            m_requestInfo = UpdaterUtils.ParseRequestInfo(www.text);

            int packversion = GameInfoManager.GetAttibuteInt("pack_version");
            Debug.LogFormat("packversion local:{0} remote:{1}", packversion, m_requestInfo.packversion);

            // A remote pack version that is not newer skips download and unpacking, and goes
            // straight to saving versions and launching.
            if (m_requestInfo.packversion <= packversion)
            {
                this.SetState(UpdaterState.UnPackEnded, string.Empty);
                yield break;
            }

            // A local version of 0 fetches one full archive, "0-7.zip" for remote 7; otherwise
            // each step is fetched, so local 4 and remote 7 give "5.zip", "6.zip" and "7.zip".
            if (packversion == 0)
            {
                string name = string.Format("{0}-{1}.zip", 0, m_requestInfo.packversion);
                RequestFileInfo fileInfo = m_requestInfo.filelist.Find((p) => { return p.name == name; });

                // Each file is queued for download and unzip in the same order.
                ZipManager.Enqueue(fileInfo);
                HttpRequestManager.EnqueueRequest(fileInfo, resUrl, resLocal);
                Debug.LogFormat("load pack EnqueueRequest {0} {1} {2}", fileInfo.name, fileInfo.crc, fileInfo.size);
            }
            else
            {
                for (int i = packversion + 1; i <= m_requestInfo.packversion; ++i)
                {
                    string name = string.Format("{0}.zip", i);
                    RequestFileInfo fileInfo = m_requestInfo.filelist.Find((p) => { return p.name == name; });

                    ZipManager.Enqueue(fileInfo);
                    HttpRequestManager.EnqueueRequest(fileInfo, resUrl, resLocal);
                    Debug.LogFormat("load pack EnqueueRequest {0} {1} {2}", fileInfo.name, fileInfo.crc, fileInfo.size);
                }
            }

            // Read after enqueuing; loadedSize can already be above zero. A total of zero skips
            // the prompt and goes straight to unpacking.
            long totalSize = HttpRequestManager.totalSize;
            Debug.LogFormat("load pack EnqueueRequest beginsize:{0} totalsize:{1}", HttpRequestManager.loadedSize, totalSize);
            if ( totalSize > 0)
            {
                // Bytes to megabytes rounded to two places: 5242880 gives 5, shown as "loaded
                // M/5".
                double total = System.Math.Round((double)totalSize / 1048576.0, 2);
                double loaded = System.Math.Round((double)HttpRequestManager.loadedSize / 1048576.0, 2);

                string msg = string.Format(m_logConfig["10004"], loaded + "M/" + total);
                this.SetState(UpdaterState.ResReady, msg);
            }
            else
            {
                this.SetState(UpdaterState.DownEnded, string.Empty);
            }
        }
        catch (Exception e)
        {
            SetState(UpdaterState.Error, e.Message);
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Latch so the launcher check below acts only once.
    /// </summary>
    bool IsStartDownLoadSubAssets = false;

    /// <summary>
    /// Polls the state each frame and performs the step for it.
    /// </summary>
    void Update()
    {
        // Once the launcher reports it has finished, small clients start the sub-asset download a
        // single time.
        if (!IsStartDownLoadSubAssets && gameLauncherScript.launcherFinish)
        {
            if(GameInfoManager.IsSmallClient)
            {
                DownLoadManager.DownLoadSubAssets();
            }

            IsStartDownLoadSubAssets = true;
        }

        // Message-only states are shown once, then reset to None.
        if (m_state == UpdaterState.LocalChecking || m_state == UpdaterState.RemoteChecking || m_state == UpdaterState.LoadServerList || m_state == UpdaterState.LoadPatches)
        {
            updaterPanels.ShowMsgLabel(this.m_log);
            this.SetState(UpdaterState.None, string.Empty);
            return;
        }

        if (m_state == UpdaterState.ResReady)
        {
            // Accepting starts the download and cancelling quits the application.
            updaterPanels.ShowMsgBox(this.m_log, new MsgCallBack(this.ExecuteDownLoad), new MsgCallBack(this.CancelDownLoad));
            this.SetState(UpdaterState.None, string.Empty);
            return;
        }

        if (m_state == UpdaterState.DownLoading)
        {
            // An error is checked before progress, so it wins over both progress and completion.
            if (HttpRequestManager.isError)
            {
                this.SetState(UpdaterState.Error, HttpRequestManager.errorMessage);
            }
            else if (!HttpRequestManager.isDone)
            {
                // 2621440 of 5242880 bytes gives 0.5; the text shows kilobytes through integer
                // division by 1024.
                float percent = (float)HttpRequestManager.loadedSize / HttpRequestManager.totalSize;
                string msg = string.Format(m_logConfig["10005"], HttpRequestManager.loadedSize/1024,HttpRequestManager.totalSize/1024);
                updaterPanels.ShowProgress(percent, msg);
            }
            else if (HttpRequestManager.isDone)
            {
                updaterPanels.ShowProgress(1f, string.Empty);
                this.SetState(UpdaterState.DownEnded, string.Empty);
            }
            return;
        }

        if (m_state == UpdaterState.DownEnded)
        {
            // The state changes before the coroutine starts, so unpacking is started only once.
            this.SetState(UpdaterState.UnPacking, string.Empty);
            StartCoroutine(StartUnPack());
            return;
        }

        if (m_state == UpdaterState.UnPacking)
        {
            // Same order as the download: error first, then progress, then completion.
            if (ZipManager.isError)
            {
                this.SetState(UpdaterState.Error, ZipManager.message);
            }
            else if (!ZipManager.isDone)
            {
                float percent = (float)ZipManager.loadedSize / ZipManager.totalSize;
                string msg = string.Format(m_logConfig["10006"], ZipManager.message);
                updaterPanels.ShowProgress(percent, msg);
            }
            else if (ZipManager.isDone)
            {
                updaterPanels.ShowMsgLabel(m_logConfig["10007"]);
                this.SetState(UpdaterState.UnPackEnded, string.Empty);
            }

            return;
        }

        if (m_state == UpdaterState.UnPackEnded)
        {
            // Reset first so this block runs once; all three versions are saved together only
            // after unpacking has finished.
            this.SetState(UpdaterState.None, string.Empty);
            GameInfoManager.PatchVersion = m_remoteConfig.patch_version;
            GameInfoManager.PackVersion = m_requestInfo.packversion;
            GameInfoManager.ServerListVersion = m_remoteConfig.server_list_version;
            GameInfoManager.SaveClientConfig();
            StartCoroutine(this.GameLauncher());
            string localUpdateDir = GameInfoManager.GetAttibute("client_config_local");
            if (Directory.Exists(localUpdateDir))
            {
                Directory.Delete(localUpdateDir, true);
            }
            return;
        }
        if (m_state == UpdaterState.Error)
        {
            // Any error ends in a box whose callback quits the application.
            updaterPanels.ShowErrorBox(this.m_log, new MsgCallBack(ErrorCallback));
            this.SetState(UpdaterState.None, string.Empty); 
        }
    }

    /// <summary>
    /// Waits one frame, then unzips from patch_cache into patch_local.
    /// </summary>
    IEnumerator StartUnPack()
    {
        yield return null;

        string patchCache = GameInfoManager.GetAttibute("patch_cache");
        string patchLocal = GameInfoManager.GetAttibute("patch_local");
        ZipManager.StartUnZips(patchCache, patchLocal, true);
    }

    #region MessageBox

    void ErrorCallback()
    {
        Application.Quit();
    }

    void CancelDownLoad()
    {
        Application.Quit();
    }

    void ExecuteDownLoad()
    {
        // Switching to DownLoading first makes Update start polling the download progress.
        this.SetState(UpdaterState.DownLoading, string.Empty);
        HttpRequestManager.StartRequest();
    }

    #endregion

    /// <summary>
    /// Makes sure a local server list exists, copying the bundled server_list.json when it is
    /// missing, then calls StartGame; after a copy, StartGame runs only when the bundled text is
    /// not empty.
    /// </summary>
    IEnumerator GameLauncher()
    {
        // Both routes, with or without a patch, come here, so the bulletin address is filled in once.
        GameUpdater.bulletinUrl = string.Format(GameUpdater.bulletinUrl, GameInfoManager.GetAttibute("domain_dyn_conf"), GameInfoManager.GetAttibute("pf_code"), GameInfoManager.GetAttibute("version_bulletin"));
        Debug.LogFormat("bulletinUrl:{0}", GameUpdater.bulletinUrl);
        string serverlistPath = GameInfoManager.GetAttibute("server_list_local");
        if (!File.Exists(serverlistPath))
        {
            string localPath = UpdaterUtils.streamingAsset + "server_list.json";
            WWW www = new WWW (localPath);

            yield return www;

            try
            {
                if (www.error != null)
                {
                    this.SetState(UpdaterState.Error, www.error);
                    yield break;
                }

                if (www.isDone && !string.IsNullOrEmpty(www.text))
                {
                    File.WriteAllText(serverlistPath, www.text);
                    StartGame();
                }
            }
            catch (Exception e)
            {
                this.SetState(UpdaterState.Error, e.Message);
                Debug.LogException(e);
            }
        }
        else
        {
            StartGame();
        }
    }

    /// <summary>
    /// Sets state and message together; the message defaults to empty.
    /// </summary>
    void SetState(UpdaterState state, string msg = "")
    {
        this.m_state  = state;
        this.m_log = msg;
    }

    /// <summary>
    /// Empties both queues, hides the updater panels and shows the launcher, whose finish flag
    /// Update later polls.
    /// </summary>
    void StartGame()
    {
        HttpRequestManager.Clear();
        ZipManager.Clear();
        updaterPanels.gameObject.SetActive(false);
        gameLauncher.SetActive(true);
    }

    void OnDestroy()
    {

    }
}

/// <summary>
/// Lets string.Format read values from a dictionary argument by format specifier, as in
/// "{0:patch_url}" with a dictionary, which gives dict["patch_url"].
/// </summary>
public class PathFormatter : IFormatProvider, ICustomFormatter
{
    #region IFormatProvider Members

    /// <summary>
    /// Returns itself only for ICustomFormatter, so string.Format passes each item to Format below.
    /// </summary>
    public object GetFormat(Type formatType)
    {
        if (formatType == typeof(ICustomFormatter))
        {
            return this;
        }
        return null;
    }

    #endregion

    #region ICustomFormatter Members

    /// <summary>
    /// Checks in order: the "ticks" specifier returns the current tick count whatever the argument
    /// is; a null argument gives empty; any argument that is not a dictionary gives its ToString
    /// and the specifier is ignored; for a dictionary, the specifier is the key.
    /// </summary>
    public string Format(string fmt, object arg, IFormatProvider formatProvider)
    {
        if("ticks" == fmt)
        {
            return System.DateTime.Now.Ticks.ToString();
        }

        if (arg == null)
        {
            return string.Empty;
        }

        var dict = arg as Dictionary<string, string>;

        if(dict == null)
        {
            return arg.ToString();
        }

        // A dictionary with no specifier, or with a key it lacks, gives an empty string.
        if (string.IsNullOrEmpty(fmt))
        {
            return string.Empty;
        }

        string path = string.Empty;
        if (!dict.TryGetValue(fmt, out path))
        {
            return string.Empty;
        }

        return path;

    }

    #endregion
}
