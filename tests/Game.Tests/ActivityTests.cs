/*
 * Two tests run NewActivityVersionManage's check and download against an ActivityHttp listener and
 * wait on its events by pumping frames with RunFrames. One test checks which files get saved and
 * which request paths were asked for. The other removes one remote file and checks that the
 * download stops there. ActivityHttp picks a free loopback port, keeps the remote files in a
 * dictionary keyed by path, and serves them from a background thread while recording each
 * request's path and query. Handlers are removed in finally so they don't stay on the shared
 * Instance and fire in later tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The activity list check and download (NewActivityVersionManage) against a loopback HTTP side
/// serving the remote activity files. The app's list (config.bundle/Exported/ployMenu.xml) has
/// 1001-1005 at version 1; the remote one has 1003 and 1005 at version 2 and adds 1006.
/// </summary>
[Collection("Config")]
public class ActivityTests
{
    public ActivityTests()
    {
        // xUnit builds a fresh instance for each fact, so this runs before every test and makes
        // sure the ConfigManager singleton exists when the activity code runs.
        MonoBehaviourSingleton<ConfigManager>.CreateInstance();
    }

    [Fact]
    public void CheckFindsTheNewerActivitiesAndDownloadsAndSavesThem()
    {
        // The aid "7" puts every served file under "/7/", which is the prefix the manager builds
        // from fully_aid.
        using (ActivityHttp http = new ActivityHttp("7"))
        {
            ServiceInfo service = Singleton<ServiceInfo>.Instance;
            service.fully_aid = "7";
            // The request paths asserted below show that the manager asks for activity_url +
            // fully_aid + "/ployMenu.xml?v=" + ActivityVersion.
            service.activity_url = http.Url;
            string folder = PloyMenuLoader.LocalFolder;
            // Files left by an earlier run would otherwise show up in FileNames and break the
            // exact list compared below.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }

            NewActivityVersionManage update = NewActivityVersionManage.Instance;
            // Null means the check has not reported yet; the wait below ends on any answer or on
            // an error.
            bool? needUpdate = null;
            int errors = 0;
            int states = 0;
            ActivityCheckUpdateDelegate onCheck = b => needUpdate = b;
            ActivityUpdateErrorDelegate onError = () => errors++;
            ActivityUpdateStateDelegate onState = () => states++;
            update.CheckUpdateEvent += onCheck;
            update.UpdateErrorEvent += onError;
            update.UpdateStateEvent += onState;
            try
            {
                // This version goes out as the "?v=5" query on every request, as the Contains
                // asserts at the end check.
                update.ActivityVersion = "5";
                update.Init();
                update.CheckUpdate();
                Assert.True(ActivityHttp.RunFrames(() => needUpdate != null || errors > 0));
                Assert.Equal(0, errors);
                // The check is true because the remote list has 1003 and 1005 at version 2 against
                // the app's 1, and adds 1006.
                Assert.True(needUpdate);

                update.StartUpdateActivity();
                // The state event fires once per finished file, so the wait ends when states
                // reaches TotalNumber.
                Assert.True(ActivityHttp.RunFrames(() => states == update.TotalNumber || errors > 0));
                Assert.Equal(0, errors);
                // 1003, 1005 and 1006 make three; 1001, 1002 and 1004 are unchanged at version 1
                // and are not fetched.
                Assert.Equal(3, update.TotalNumber);
                Assert.Equal(3, update.UpdateNumber);
                // This writes the remote list beside the downloaded activity files, which is why
                // ployMenu.xml is in the expected names.
                update.SavePloyMenuFile();

                Assert.Equal(new[] { "1003.xml", "1005.xml", "1006.xml", "ployMenu.xml" }, ActivityHttp.FileNames(folder));
                Assert.Equal(http.Files["/7/ploy/1006.xml"], File.ReadAllText(Path.Combine(folder, "1006.xml")));
                Assert.Equal(http.Files["/7/ployMenu.xml"], File.ReadAllText(Path.Combine(folder, "ployMenu.xml")));
                Assert.Contains("/7/ployMenu.xml?v=5", http.Requests);
                Assert.Contains("/7/ploy/1005.xml?v=5", http.Requests);
            }
            finally
            {
                update.CheckUpdateEvent -= onCheck;
                update.UpdateErrorEvent -= onError;
                update.UpdateStateEvent -= onState;
            }
        }
    }

    [Fact]
    public void AFailedActivityFileStopsTheDownloadAndKeepsTheList()
    {
        using (ActivityHttp http = new ActivityHttp("9"))
        {
            // Without this entry the listener answers 404 for 1005, which is the failure under
            // test.
            http.Files.Remove("/9/ploy/1005.xml");
            ServiceInfo service = Singleton<ServiceInfo>.Instance;
            service.fully_aid = "9";
            service.activity_url = http.Url;
            string folder = PloyMenuLoader.LocalFolder;
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }

            NewActivityVersionManage update = NewActivityVersionManage.Instance;
            bool? needUpdate = null;
            int errors = 0;
            ActivityCheckUpdateDelegate onCheck = b => needUpdate = b;
            ActivityUpdateErrorDelegate onError = () => errors++;
            ActivityUpdateStateDelegate onState = () => { };
            update.CheckUpdateEvent += onCheck;
            update.UpdateErrorEvent += onError;
            update.UpdateStateEvent += onState;
            try
            {
                update.Init();
                update.CheckUpdate();
                Assert.True(ActivityHttp.RunFrames(() => needUpdate != null));
                update.StartUpdateActivity();
                Assert.True(ActivityHttp.RunFrames(() => errors > 0));
                // The condition never holds, so this pumps 0.2 seconds of frames; any extra
                // request or error that came late would then show in the asserts.
                ActivityHttp.RunFrames(() => false, 0.2);

                // 1003 came before the failure; 1006 after it is not asked for.
                Assert.Equal(1, errors);
                Assert.Equal(1, update.UpdateNumber);
                Assert.Equal(new[] { "1003.xml" }, ActivityHttp.FileNames(folder));
                // Files are fetched one at a time in list order (1003, 1005, 1006), so the 404 on
                // 1005 leaves 1006 unrequested.
                Assert.DoesNotContain(http.Requests, r => r.StartsWith("/9/ploy/1006.xml"));
            }
            finally
            {
                update.CheckUpdateEvent -= onCheck;
                update.UpdateErrorEvent -= onError;
                update.UpdateStateEvent -= onState;
            }
        }
    }
}

/// <summary>
/// The remote side of the activity files on a free loopback port: Url + aid + "/ployMenu.xml" and
/// Url + aid + "/ploy/&lt;id&gt;.xml"; anything else is 404.
/// </summary>
public sealed class ActivityHttp : IDisposable
{
    private readonly HttpListener m_listener = new HttpListener();
    /// <summary>
    /// Keys are the absolute path without the query, so "?v=5" doesn't affect the lookup.
    /// </summary>
    public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
    /// <summary>
    /// Each entry is path plus query. The serving thread adds entries under a lock on this list.
    /// </summary>
    public readonly List<string> Requests = new List<string>();
    public readonly string Url;

    public ActivityHttp(string aid)
    {
        // Binding port 0 lets the OS pick a free port. The probe is stopped so HttpListener can
        // bind that port instead.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // HttpListener prefixes must end in "/".
        Url = "http://127.0.0.1:" + port + "/";
        // The u attribute is each activity's listed version: 2 for 1003 and 1005, 1 for the rest.
        // 1006 is absent from the app's list.
        Files["/" + aid + "/ployMenu.xml"] = "<l><i b=\"1001\" u=\"1\" /><i b=\"1002\" u=\"1\" /><i b=\"1003\" u=\"2\" />"
            + "<i b=\"1004\" u=\"1\" /><i b=\"1005\" u=\"2\" /><i b=\"1006\" u=\"1\" /></l>";
        Files["/" + aid + "/ploy/1003.xml"] = Ploy(1003, 7, "Level Rewards");
        Files["/" + aid + "/ploy/1005.xml"] = Ploy(1005, 56, "Boss Hunt");
        Files["/" + aid + "/ploy/1006.xml"] = Ploy(1006, 57, "Lucky Wheel");
        m_listener.Prefixes.Add(Url);
        m_listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private static string Ploy(int id, int style, string name)
    {
        // Every served file reports Version 2 and SubActivity "3,4". That is what
        // ActivityManageTests reads back as SubActivityS.
        return string.Format("<ploy ActivityId=\"{0}\" ModelStyle=\"{1}\" MenuName=\"{2}\" OpenType=\"1\" ShowInActivityList=\"1\" Version=\"2\" SubActivity=\"3,4\" />", id, style, name);
    }

    private void Serve()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                // Dispose stops the listener, which makes GetContext throw; returning here ends
                // the thread.
                context = m_listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            lock (Requests)
            {
                Requests.Add(context.Request.Url.PathAndQuery);
            }
            string body;
            // A missing path gets 404 with the body "not found".
            context.Response.StatusCode = Files.TryGetValue(context.Request.Url.AbsolutePath, out body) ? 200 : 404;
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    /// <summary>
    /// Frames until the condition holds, giving the loopback requests real time; false after the
    /// given seconds.
    /// </summary>
    public static bool RunFrames(Func<bool> condition, double seconds = 10)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // The condition is checked before the first frame, so a condition that already holds
        // returns true without running a frame.
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            // Each pass advances 0.05 seconds of game time and then sleeps 2 ms, so the listener
            // thread and the request callbacks get real time to finish.
            StandIn.Player.Frame(0.05f);
            Thread.Sleep(2);
        }
        return true;
    }

    public static string[] FileNames(string folder)
    {
        string[] names = Directory.GetFiles(folder);
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = Path.GetFileName(names[i]);
        }
        // GetFiles returns no set order. Ordinal sorting makes the array comparable, with digit
        // names such as "1003.xml" before "ployMenu.xml".
        Array.Sort(names, StringComparer.Ordinal);
        return names;
    }

    public void Dispose()
    {
        m_listener.Stop();
        m_listener.Close();
    }
}
