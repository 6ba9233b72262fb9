using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The entity-side helpers the program drives every frame (timers, projectiles, fields of view)
/// and the tables the entities read, through StandIn.Player frames and ConfigManager.
/// </summary>
[Collection("Config")]
public class EntitiesTests
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so the ConfigManager singleton is created again
    /// before every test.
    /// </summary>
    public EntitiesTests()
    {
        MonoBehaviourSingleton<ConfigManager>.CreateInstance();
    }

    private static void Frames(int count, float dt = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            StandIn.Player.Frame(dt);
        }
    }

    [Fact]
    public void TimerTicksItsCountThenFinishesAndGoes()
    {
        List<object> ticks = new List<object>();
        int finished = 0;
        ObjectTimer timer = ObjectTimer.CreateTimer("EntitiesTestTimer");
        // A 0.25 s interval with 3 repeats: the tick callback receives the trailing "host"
        // argument as args[0], and the finish callback bumps the counter.
        timer.Run(0.25f, 3, args => finished++, args => ticks.Add(args[0]), false, "host");

        // After 0.2 s the first 0.25 s tick is not yet due, so no tick has been recorded.
        Frames(2);
        Assert.Empty(ticks);
        // Eight frames give 0.8 s in all, past the ticks at 0.25, 0.5 and 0.75 s; the timer then
        // finishes once and its named GameObject no longer exists.
        Frames(6);
        Assert.Equal(new object[] { "host", "host", "host" }, ticks);
        Assert.Equal(1, finished);
        Assert.Null(GameObject.Find("EntitiesTestTimer"));
    }

    [Fact]
    public void DestroyedTimerNeverFinishes()
    {
        int finished = 0;
        ObjectTimer timer = ObjectTimer.CreateTimer("EntitiesTestStopped");
        timer.Run(0.1f, 1, args => finished++, null);
        // Destroying the timer before its first 0.1 s interval means the three frames that follow
        // never reach the finish callback.
        timer.Destroy();
        Frames(3);
        Assert.Equal(0, finished);
    }

    [Fact]
    public void ProjectileFliesToItsPointAndArrivesOnce()
    {
        int arrived = 0;
        // The target (3,0,4) lies 5 units from the origin, so the path length is 5.
        TrajectoryObject bullet = TrajectoryManager.Play(7, Vector3.zero, new Vector3(3, 0, 4), () => arrived++);
        Frames(2);
        Assert.Equal(0, arrived);
        // After 0.2 s the bullet is 2 units along the line and the arrival callback has not run
        // yet.
        Assert.Equal(2f, bullet.Position.magnitude, 3);
        // Ten more frames carry it to the end: it sits exactly on the target and arrival has fired
        // only once, not once per frame.
        Frames(10);
        Assert.Equal(1, arrived);
        Assert.Equal(new Vector3(3, 0, 4), bullet.Position);
        // Stops the bullet so it does not run on into the frames of later tests.
        bullet.Stop();
    }

    [Fact]
    public void FieldOfViewStopsAtWhatARayHits()
    {
        GameObject eye = new GameObject("EntitiesTestEye");
        FieldOfView view = eye.AddComponent<FieldOfView>();
        view.viewAngle = 90;
        view.viewRadius = 10;
        GameObject wall = new GameObject("EntitiesTestWall");
        wall.transform.position = new Vector3(0, 0, 6);
        // The sphere's centre is at z = 6 with radius 1, so a ray straight ahead from the origin
        // hits it at z = 5.
        wall.AddComponent<SphereCollider>().radius = 1;

        view.StartFieldOfView(false);

        // The eye, then 91 points from -45 to +45 degrees; straight ahead the wall cuts the ray.
        Assert.Equal(92, view.viewPoints.Count);
        // Index 46 is the middle ray (index 0 is the eye, 1..91 cover -45..+45 degrees), which the
        // wall cuts short at 5.
        Assert.Equal(5f, view.viewPoints[46].z, 3);
        // Index 1 is the -45 degree edge ray, which misses the wall and runs the full radius of
        // 10.
        Assert.Equal(10f, view.viewPoints[1].magnitude, 3);

        eye.transform.position = new Vector3(100, 0, 0);
        // One frame is enough for the view to rebuild from the moved eye, so point 0 follows the
        // transform.
        Frames(1);
        Assert.Equal(new Vector3(100, 0, 0), view.viewPoints[0]);
        Object.Destroy(eye);
        Object.Destroy(wall);
    }

    [Fact]
    public void EntityTablesLoad()
    {
        Assert.Equal("Door", ConfigManager.Get<NpcCfgLoader>().GetConfig(30002).Script);
        List<List<object>> combo = ConfigManager.Get<ComboSkillRecLoader>().GetConfig("1");
        Assert.Equal(1002, combo[1][1]);
        // A key with no row gives null rather than throwing; likewise an unknown skill id below
        // gives an empty action list.
        Assert.Null(ConfigManager.Get<ComboSkillRecLoader>().GetConfig("0"));
        Assert.Equal(new[] { "player/attack_1", "player/attack_2" }, ConfigManager.Get<SkillActionCfgLoader>().GetActionList(1001));
        Assert.Empty(ConfigManager.Get<SkillActionCfgLoader>().GetActionList(9));
        Assert.Equal("1000", ConfigManager.Get<ClientSystemCfgLoader>().GetSystemConfig("robot_cfg", "dead_show_time"));
        Assert.Equal(5, ConfigManager.Get<BackShopCfgLoader>().GetStoreID(10001).Number);
    }
}
