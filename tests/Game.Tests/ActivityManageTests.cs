using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// NewActivityManage as GameLauncher starts it, from the start: the shipped settings (fully_aid 1,
/// activity_url) with the loopback address moved to the stand-in server's HTTP side on a free port,
/// which serves the remote list (stubs/GameServer/www/activity/1): 1003 and 1005 at version 2 and a
/// new 1006. The check downloads what is newer, and every activity on the list is made with its
/// template and answers from the main player's records.
/// </summary>
[Collection("Config")]
public class ActivityManageTests
{
    [Fact]
    public void TheListedActivitiesExistWithTheirTemplatesAndAnswerTheirQueries()
    {
        MonoBehaviourSingleton<ConfigManager>.CreateInstance();
        StandInServer.HttpSide http = new StandInServer.HttpSide(0);
        http.Log = line => { };
        http.Start();
        string oldPersistent = Environment.GetEnvironmentVariable("STANDIN_PERSISTENT");
        Environment.SetEnvironmentVariable("STANDIN_PERSISTENT", Path.Combine(Path.GetTempPath(), "activity-tests-" + Guid.NewGuid().ToString("N")));
        Application.StandInResetPaths();
        string shipped = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "clientConfig.json"));
        GameInfoManager.LoadClientConfigLocal(shipped.Replace("http://127.0.0.1:7080", http.Url));
        string folder = NewActivityVersionManage.persistentReleasePath + "1/Config/Activity";
        NetObject player = new NetObject(90001L);
        DateTime start = new DateTime(2026, 12, 1);
        player.AddRecordRow("NewActivityRec", 0, new object[] { 1004, 2, start.ToOADate(), start.AddDays(30).ToOADate(), start.AddDays(31).ToOADate(), 1 });
        player.AddRecordRow("NewActOpened", 0, new object[] { 1004, 1, 0, "3;5", 1 });
        NetObjectManager.AddSceneObject(player);
        NetObjectManager.SetMainPlayerID(player.ID);
        try
        {
            // A launcher run earlier in this process made one already: start over.
            if (MonoBehaviourSingleton<NewActivityManage>.Instance != null)
            {
                NewActivityVersionManage.Instance.Reset();
                UnityEngine.Object.DestroyImmediate(MonoBehaviourSingleton<NewActivityManage>.Instance.gameObject);
            }
            List<int> added = new List<int>();
            MonoBehaviourSingleton<NewActivityManage>.CreateInstance();
            NewActivityManage manage = MonoBehaviourSingleton<NewActivityManage>.Instance;
            manage.ActivityUpdateEvent += (type, activity, id) => added.Add(id);
            Assert.True(ActivityHttp.RunFrames(() => added.Count == 6));

            Assert.Equal(new[] { "1003.xml", "1005.xml", "1006.xml", "ployMenu.xml" }, ActivityHttp.FileNames(folder));
            int[] ids = { 1001, 1002, 1003, 1004, 1005, 1006 };
            int[] templates = { 0, 1, 7, 53, 56, 57 };
            for (int i = 0; i < ids.Length; i++)
            {
                INewActvity activity = manage.GetActivity(ids[i]);
                Assert.Equal("activity_template_" + templates[i], activity.GetType().Name);
                Assert.Equal((NewActivityType)templates[i], activity.MainType);
                Assert.Equal(ids[i], activity.SubActivityID);
            }

            INewActvity login = manage.GetActivity(1004);
            Assert.Equal("3;5", login.GetDataStr());
            Assert.Equal(new object[] { "3;5" }, login.GetData());
            Assert.Equal((NewActivityStatus)1, login.Status);
            INewActvity.ActivityOpenInfo open = INewActvity.GetOpenInfo(1004);
            Assert.Equal(start, open.startTime);
            Assert.Equal(start.AddDays(30), open.endTime);
            Assert.Equal(start.AddDays(31), open.GetAwardTime);
            Assert.Equal(2, open.OpenType);
            Assert.Null(INewActvity.GetOpenInfo(1001));
            Assert.Equal(string.Empty, manage.GetActivity(1001).GetDataStr());

            // Downloaded settings for the newer ones, the app's copy for the others.
            Assert.Equal("Lucky Wheel", manage.GetActivitySettings(1006).MenuName);
            Assert.Equal("2", manage.GetActivitySettings(1003).Version);
            Assert.Equal("1", manage.GetActivitySettings(1001).Version);
            Assert.Equal(new List<int> { 3, 4 }, manage.GetActivitySettings(1006).SubActivityS);
            Assert.Equal((NewSubActivityType)3, manage.GetActivity(1006).SubType);
        }
        finally
        {
            NetObjectManager.RemoveSceneObject(player);
            NetObjectManager.SetMainPlayerID(0);
            http.Stop();
            Environment.SetEnvironmentVariable("STANDIN_PERSISTENT", oldPersistent);
            Application.StandInResetPaths();
        }
    }
}
