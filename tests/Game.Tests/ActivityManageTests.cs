using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// NewActivityManage as GameLauncher starts it: the settings name the area and the loopback HTTP
/// side (ActivityHttp in ActivityTests.cs); the check downloads what is newer, and every activity
/// on the list is made with its template and answers from the main player's records.
/// </summary>
[Collection("Config")]
public class ActivityManageTests
{
    [Fact]
    public void TheListedActivitiesExistWithTheirTemplatesAndAnswerTheirQueries()
    {
        MonoBehaviourSingleton<ConfigManager>.CreateInstance();
        using (ActivityHttp http = new ActivityHttp("8"))
        {
            GameInfoManager.LoadClientConfigLocal("{\"fully_aid\":\"8\",\"activity_url\":\"" + http.Url + "\"}");
            string folder = NewActivityVersionManage.persistentReleasePath + "8/Config/Activity";
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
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
            }
        }
    }
}
