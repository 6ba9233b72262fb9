/*
 * Runs the updater's first scene end to end against a local HTTP server and checks the boxes,
 * labels, files and saved versions that each start produces. The constructor points
 * STANDIN_PERSISTENT at a new temp directory and reloads paths and PlayerPrefs, so every test
 * starts with no local config and no saved versions; Dispose puts the previous directory back the
 * same way. Start writes the local clientConfig.json, builds the scene and parks the launcher
 * under an inactive holder, so Started can treat "launcher switched on and updater panels hidden"
 * as the game having started. The server's log lines collect in m_requests, which Requested
 * searches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The updater as the first scene runs it (the host's FirstScene), with the shipped clientConfig.json
/// whose loopback URLs are moved to the stand-in server's HTTP side on a free port (local settings
/// file, as a player's would be). The game itself boots once per process (BootTests): here the
/// launcher object sits under an inactive holder, so "the game starts" is the launcher activated.
/// </summary>
public class UpdaterTests : IDisposable
{
    /// <summary>
    /// Kept so Dispose can restore the variable exactly as it was, null included.
    /// </summary>
    private readonly string m_oldPersistent = Environment.GetEnvironmentVariable("STANDIN_PERSISTENT");
    /// <summary>
    /// Created with 0 and always addressed through its Url, so no test depends on a fixed port.
    /// </summary>
    private readonly StandInServer.HttpSide m_http = new StandInServer.HttpSide(0);
    /// <summary>
    /// Filled from the server's Log callback, which may run on another thread, so every read and
    /// write takes the lock.
    /// </summary>
    private readonly List<string> m_requests = new List<string>();
    /// <summary>
    /// Objects created by the current start; Close destroys them so a second Start in one test
    /// begins from an empty scene.
    /// </summary>
    private readonly List<GameObject> m_scene = new List<GameObject>();
    private GameUpdater m_updater;

    public UpdaterTests()
    {
        Environment.SetEnvironmentVariable("STANDIN_PERSISTENT", Path.Combine(Path.GetTempPath(), "updater-tests-" + Guid.NewGuid().ToString("N")));
        // Paths and prefs are re-read after the variable changes; without these two calls the
        // previous directory's files and saved versions would still be in use.
        Application.StandInResetPaths();
        PlayerPrefs.StandInReload();
        m_http.Log = line => { lock (m_requests) m_requests.Add(line); };
        m_http.Start();
    }

    public void Dispose()
    {
        m_http.Stop();
        Close();
        // A quit click leaves this shared flag set; clearing it keeps the next test from seeing a
        // quit it never asked for.
        Player.QuitRequested = false;
        // Restored before the two reloads below, so they pick the previous directory up again.
        Environment.SetEnvironmentVariable("STANDIN_PERSISTENT", m_oldPersistent);
        Application.StandInResetPaths();
        PlayerPrefs.StandInReload();
    }

    /// <summary>
    /// One start of the app: the local settings file as the last start left it, with the shipped
    /// loopback URLs moved to url and the given settings, then the first scene.
    /// </summary>
    private void Start(string url, params string[] settings)
    {
        Close();
        string path = Path.Combine(Application.persistentDataPath, "clientConfig.json");
        // The copy left by the previous start, or an empty object on the first, so anything the
        // updater wrote last time carries over as it would for a player.
        JsonData local = JsonMapper.ToObject(File.Exists(path) ? File.ReadAllText(path) : "{}");
        JsonData shipped = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "clientConfig.json")));
        foreach (string key in shipped.Keys)
        {
            // Only values beginning with the shipped loopback base are rewritten: one equal to
            // that base plus "/patches" becomes url plus "/patches"; other keys keep their local
            // values.
            if (shipped[key].ToString().StartsWith("http://127.0.0.1:7080"))
            {
                local[key] = shipped[key].ToString().Replace("http://127.0.0.1:7080", url);
            }
        }
        // settings are read as name/value pairs: four entries give pairs (0,1) and (2,3); with
        // three, the last name has no value and is skipped.
        for (int i = 0; i + 1 < settings.Length; i += 2)
        {
            local[settings[i]] = settings[i + 1];
        }
        File.WriteAllText(path, local.ToJson());
        // Cleared before the scene is built, so Requested sees only this start's requests.
        lock (m_requests) m_requests.Clear();

        m_updater = Host.FirstScene.Build();
        GameObject holder = new GameObject("LauncherHolder");
        // An inactive parent keeps the launcher from running while still letting its own
        // activeSelf show when the updater switches it on.
        holder.SetActive(false);
        m_updater.gameLauncher.transform.SetParent(holder.transform, false);
        m_scene.AddRange(new[] { holder, m_updater.gameObject, m_updater.updaterPanels.gameObject });
    }

    private void Close()
    {
        foreach (GameObject go in m_scene)
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
        m_scene.Clear();
    }

    private bool Started
    {
        get { return m_updater.gameLauncher.activeSelf && !m_updater.updaterPanels.gameObject.activeSelf; }
    }

    private GameObject Box
    {
        get { return m_updater.updaterPanels.msgBox; }
    }

    private bool Requested(string path)
    {
        // Only lines that begin with "http 200 " and the path count, so failed requests are
        // ignored; a prefix such as "/patches/" matches any file under it.
        lock (m_requests) return m_requests.Exists(r => r.StartsWith("http 200 " + path));
    }

    [Fact]
    public void ANewerPatchIsConfirmedDownloadedUnpackedAndSaved_TheNextStartFindsNothingNewer()
    {
        Start(m_http.Url);
        // With no saved versions the server has a newer patch, so the first thing shown is the
        // confirm box.
        Assert.True(ActivityHttp.RunFrames(() => Box.activeSelf));
        Assert.Equal("An update of 0M/0 is ready. Download it now?", m_updater.updaterPanels.msgBoxText.text);

        List<string> shown = new List<string>();
        // The progress texts change while the download runs, so they are captured on every frame
        // rather than read once at the end.
        Action record = () => shown.Add(m_updater.updaterPanels.progressLabel.text);
        Player.OnFrame += record;
        try
        {
            Assert.True(Player.Click(m_updater.updaterPanels.okButton.gameObject));
            Assert.True(ActivityHttp.RunFrames(() => Started));
        }
        finally
        {
            // Detached in finally so a failed assertion does not leave it recording during later
            // tests.
            Player.OnFrame -= record;
        }
        Assert.Contains(shown, text => text.StartsWith("Downloading update 0KB/"));
        Assert.Contains("Unpacking 0-1.zip", shown);
        Assert.Equal("Update finished", m_updater.updaterPanels.msgLabel.text);

        string persistent = Application.persistentDataPath;
        Assert.StartsWith("Patch 1", File.ReadAllText(Path.Combine(persistent, "patch_notes.txt")));
        Assert.Empty(Directory.GetFiles(Path.Combine(persistent, "patch_cache")));
        Assert.Contains("Stand-in Server 2", File.ReadAllText(Path.Combine(persistent, "server_list.json")));
        Assert.Equal(new long[] { 1, 1, 1 }, new long[] { GameInfoManager.PatchVersion, GameInfoManager.PackVersion, GameInfoManager.ServerListVersion });

        // The next start reads the saved versions: it fetches only the remote config and starts.
        PlayerPrefs.StandInReload();
        // Same persistent directory and local copy as the first start, so the saved versions of 1
        // are what the updater compares against.
        Start(m_http.Url);
        Assert.True(ActivityHttp.RunFrames(() => Started));
        Assert.False(Box.activeSelf);
        Assert.True(Requested("/clientConfig.json"));
        Assert.False(Requested("/server_list.json"));
        Assert.False(Requested("/patches/"));
        Assert.Equal(1, GameInfoManager.PatchVersion);
    }

    [Fact]
    public void CancelQuits_AndLaterStartsStillOfferTheUpdate()
    {
        // Each start writes the remote config to the local copy before the patch is confirmed.
        for (int i = 0; i < 2; i++)
        {
            // Each round reloads prefs the way a fresh launch would, so a version saved by mistake
            // would show up here.
            PlayerPrefs.StandInReload();
            Start(m_http.Url);
            Assert.True(ActivityHttp.RunFrames(() => Box.activeSelf));
            Assert.True(Player.Click(m_updater.updaterPanels.cancelButton.gameObject));
            Assert.True(Player.QuitRequested);
            // Reset so the next round's check sees only its own cancel click.
            Player.QuitRequested = false;
        }

        PlayerPrefs.StandInReload();
        Start(m_http.Url);
        // Waits for whichever comes first; Started staying false and PatchVersion still 0 show the
        // update is offered again instead of being skipped.
        Assert.True(ActivityHttp.RunFrames(() => Box.activeSelf || Started));
        Assert.False(Started);
        Assert.Equal(0, GameInfoManager.PatchVersion);
    }

    [Fact]
    public void AMissingServerShowsTheErrorBoxWhoseButtonQuits()
    {
        string url = m_http.Url;
        // The URL is taken before stopping, so the config points at an address where nothing
        // answers.
        m_http.Stop();
        Start(url);
        Assert.True(ActivityHttp.RunFrames(() => Box.activeSelf));
        Assert.StartsWith("download remote clientConfig.json failed", m_updater.updaterPanels.msgBoxText.text);
        // This error box offers only OK, and that button quits.
        Assert.False(m_updater.updaterPanels.cancelButton.gameObject.activeSelf);
        Assert.True(Player.Click(m_updater.updaterPanels.okButton.gameObject));
        Assert.True(Player.QuitRequested);
        Assert.False(Started);
    }

    [Fact]
    public void ABadRemoteConfigShowsTheErrorAndKeepsTheLocalCopy()
    {
        // A second server rooted in its own temp directory whose clientConfig.json is not JSON.
        string root = Path.Combine(Path.GetTempPath(), "bad-remote-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root);
        File.WriteAllText(Path.Combine(root, "clientConfig.json"), "<html>not json</html>");
        StandInServer.HttpSide bad = new StandInServer.HttpSide(0, root);
        bad.Start();
        try
        {
            Start(bad.Url);
            Assert.True(ActivityHttp.RunFrames(() => Box.activeSelf));
            Assert.StartsWith("load remote clientConfig.json failed", m_updater.updaterPanels.msgBoxText.text);
        }
        finally
        {
            bad.Stop();
        }
        string local = File.ReadAllText(Path.Combine(Application.persistentDataPath, "clientConfig.json"));
        // After the failed parse the local copy must still be a JSON object, so the next start can
        // read it.
        Assert.True(JsonMapper.ToObject(local).IsObject);
    }

    [Fact]
    public void ASmallClientDownloadsItsSubAssetsOnceTheLauncherHasFinished()
    {
        Start(m_http.Url, "use_update", "false", "small_client", "1");
        Assert.True(ActivityHttp.RunFrames(() => Started));
        string file = Path.Combine(Application.persistentDataPath, "sub_assets.txt");
        // The condition is never true, so this only lets time pass and shows nothing is downloaded
        // while launcherFinish is false.
        ActivityHttp.RunFrames(() => false, 0.2);
        Assert.False(File.Exists(file));

        // Setting launcherFinish is what lets the sub-asset download begin.
        m_updater.gameLauncher.GetComponent<GameLauncher>().launcherFinish = true;
        Assert.True(ActivityHttp.RunFrames(() => GameInfoManager.SubAssetsVersion == 1));
        Assert.StartsWith("Sub assets 1", File.ReadAllText(file));
        Assert.True(Requested("/subassets/1.zip"));
    }
}
