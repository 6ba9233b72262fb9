/*
 * Checks the game's visual components inside a running world, one test per component, each
 * building its own objects and destroying them at the end. The constructor forces the boot and
 * s_world lazies, so the first test in the process logs in and enters the world if no earlier
 * collection did, and every later test reuses that world. Time moves only through Player.Frame in
 * steps of Frame, so an assertion after Frames(seconds) sees a component after that much simulated
 * time. Tests run in name order through the BootOrder orderer, and the ones that need server data
 * call Push, which waits until the server log shows the push.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using StandIn;
using UnityEngine;
using static LoginTests;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Visual components (cameras, effects, UI model stage, number reels, small UI pieces) in the world
/// the earlier collections entered (entered here first when run on their own).
/// </summary>
[Collection("Visuals")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class VisualTests
{
    /// <summary>
    /// One simulated frame at 30 frames a second; Frames and the single-frame steps all use this
    /// size.
    /// </summary>
    const float Frame = 1f / 30;

    /// <summary>
    /// Runs at most once per process; its value is whether the main player became ready.
    /// </summary>
    static readonly Lazy<bool> s_world = new Lazy<bool>(() =>
    {
        // Logs in and enters the world only when the state machine is not already in WorldState
        // with a main player.
        if (!(StateControllerManager.CurrentState() is WorldState) || EntityManager.MainPlayer == null)
        {
            new BootTests().Login_TakesTheAccountAndShowsTheEnterGroup();
            LoginTests login = new LoginTests();
            login.A_NewAccount_CreateRole_RefusesAnEmptyName_ThenListsTheRole();
            login.C_ChoosingARole_EntersTheWorldWithThePreloadPanels();
        }
        // Waits for Ready even when the world was already entered, since a player that exists may
        // still be loading.
        return Until(() => EntityManager.MainPlayer != null && EntityManager.MainPlayer.Ready);
    });

    public VisualTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(s_world.Value, "the world was not entered");
    }

    static PlayerEntity Me { get { return EntityManager.MainPlayer; } }

    static void Push(string name)
    {
        // Matching lines are counted first, so an earlier push with the same name cannot satisfy
        // the wait.
        int before = LoginTests.ServerLog().Count(l => l.Contains("GM push " + name));
        Assert.True(CommandConsole.Run("gm push " + name));
        Assert.True(Until(() => LoginTests.ServerLog().Count(l => l.Contains("GM push " + name)) > before), name);
    }

    static void Frames(float seconds)
    {
        // Steps of Frame until the accumulated time reaches seconds: 0.5 gives about 15 frames.
        for (float t = 0; t < seconds; t += Frame)
        {
            Player.Frame(Frame);
        }
    }

    static void Near(Vector3 expected, Vector3 actual, float eps = 1e-3f)
    {
        // Compared by distance, so eps is a radius in world units rather than a per-axis
        // tolerance.
        Assert.True((expected - actual).magnitude < eps, expected + " != " + actual);
    }

    /// <summary>Runs body on a screen of the given size, then puts the 1280x720 screen back.</summary>
    static void OnScreen(int width, int height, Action body)
    {
        // The screen size is set directly; finally puts back 1280x720 even when body throws, so
        // later tests keep the design size.
        Screen.width = width;
        Screen.height = height;
        try { body(); }
        finally { Screen.width = 1280; Screen.height = 720; }
    }

    [Fact]
    public void A_Shake_MovesTheCamerasViewByTheShakeNodeUntilTheClipEnds()
    {
        // The clip is shortened to 0.5 so it ends well inside the 0.7 seconds this test runs.
        AssetBundleManager.LoadAsset<AnimationClip>("animations/shaking/shake_test.bundle", "shake_test").length = 0.5f;
        GameObject camGo = new GameObject("ShakeTestCamera", typeof(Camera));
        camGo.transform.position = new Vector3(1, 2, 3);
        Camera cam = camGo.GetComponent<Camera>();
        Transform node = GameObject.Find("ShakeNode").transform;
        try
        {
            ShakeCameraManager.Play(cam, "shake_test");
            // The shake node is moved by hand to stand for the clip's motion: while the shake
            // plays, the camera's view follows it.
            node.localPosition = new Vector3(0, 0.3f, 0);
            Frames(0.2f);
            // The view sits 0.3 above the camera: that point is the view's origin.
            Near(Vector3.zero, cam.worldToCameraMatrix.MultiplyPoint(new Vector3(1, 2.3f, 3)));
            Frames(0.5f);
            // After 0.7 seconds the clip is over and the view is back at the camera, so the point
            // 0.3 above it shows up 0.3 up in view space.
            Near(new Vector3(0, 0.3f, 0), cam.worldToCameraMatrix.MultiplyPoint(new Vector3(1, 2.3f, 3)));
        }
        finally
        {
            // ShakeNode is a scene object other code uses, so it is zeroed even when an assertion
            // fails.
            node.localPosition = Vector3.zero;
            UnityEngine.Object.Destroy(camGo);
        }
    }

    [Fact]
    public void B_TaskCamera_FacesTheNpcAndHidesThePanels_StopGivesThemBack()
    {
        // The "walker" push puts NPC 30001 in the world; the next line waits until it is spawned.
        Push("walker");
        Assert.True(Until(() => EntityManager.FindEntityByConfigID<NpcEntity>(30001) != null));
        NpcEntity npc = EntityManager.FindEntityByConfigID<NpcEntity>(30001);
        TaskCameraManager.StartPlay(30001);
        try
        {
            // While the task camera plays, the NPC is moved to the TaskNPC layer; after StopPlay
            // it is back on NPC.
            Assert.Equal(LayerMask.NameToLayer("TaskNPC"), npc.gameObject.layer);
            GameObject cam = GameObject.Find("TaskCamera");
            Assert.NotNull(cam);
            Vector3 aim = npc.Position + Vector3.up;
            // The camera stands 8 units from a point one unit above the NPC and looks straight at
            // it.
            Assert.Equal(8f, Vector3.Distance(aim, cam.transform.position), 3);
            Near((aim - cam.transform.position).normalized, cam.transform.forward);
        }
        finally
        {
            // In finally so a failed assertion does not leave the task camera running with the
            // panels hidden.
            TaskCameraManager.StopPlay();
        }
        Assert.Equal(LayerMask.NameToLayer("NPC"), npc.gameObject.layer);
        Assert.Null(GameObject.Find("TaskCamera"));
    }

    [Fact]
    public void C_FieldOfView_WidensOnAScreenNarrowerThanTheDesign()
    {
        OnScreen(1024, 768, () =>
        {
            GameObject go = new GameObject("FovCamera", typeof(Camera));
            go.GetComponent<Camera>().fieldOfView = 60;
            go.AddComponent<CamerafieldOfView>();
            // One frame lets the component apply its scaling to the field of view.
            Player.Frame(Frame);
            // 4:3 against 16:9: 60 + 60 * (1 - 0.75).
            Assert.Equal(75f, go.GetComponent<Camera>().fieldOfView, 3);
            UnityEngine.Object.Destroy(go);
        });
    }

    [Fact]
    public void D_FixedCamController_WalksThePlayerCameraForwardAndKeepsTheCameraOnItsSphere()
    {
        GameObject go = new GameObject("FollowCamera", typeof(Camera));
        FixedCamThirdPersonController follow = go.AddComponent<FixedCamThirdPersonController>();
        follow.SetControlTarget(Me, go.GetComponent<Camera>());
        try
        {
            Player.Frame(Frame);
            Vector3 start = Me.Position;
            // Forward is held for 0.5 seconds, then released, with 0.2 seconds more for the walk
            // to come to a stop.
            InputManager.UpdateAxis(InputManager.verticalAxisName, 1f);
            Frames(0.5f);
            InputManager.UpdateAxis(InputManager.verticalAxisName, 0f);
            Frames(0.2f);
            // yaw 270 puts the camera at -z looking along +z: "forward" walks toward +z.
            Assert.True(Me.Position.z > start.z + 0.5f, start + " -> " + Me.Position);
            Assert.Equal(start.x, Me.Position.x, 1);
            Vector3 offset = go.transform.position - Me.CameraAimPosition;
            // The camera sits above and behind the aim point on -z at 60 degrees: atan2(height,
            // distance back) gives the elevation.
            Assert.Equal(60f, Mathf.Atan2(offset.y, -offset.z) * Mathf.Rad2Deg, 1);
            Assert.Equal(0f, offset.x, 2);
            Near(-offset.normalized, go.transform.forward);
        }
        finally
        {
            // The axis is zeroed and one more frame run even on failure, so the player does not
            // keep walking into later tests.
            InputManager.UpdateAxis(InputManager.verticalAxisName, 0f);
            UnityEngine.Object.Destroy(go);
            Player.Frame(Frame);
        }
    }

    [Fact]
    public void E_WeaponModel_DrawsATrailRibbonBetweenItsBaseAndTip()
    {
        // A weapon shown before (MovementTests) has its trail too: wait for the pushed row.
        int equipRows = Me.NetObject.GetRecordRowNum("equip_info_rec");
        // The "weapon" push adds a row to equip_info_rec; waiting for the count to grow keeps a
        // trail from an earlier weapon from passing the check too soon.
        Push("weapon");
        Assert.True(Until(() => Me.NetObject.GetRecordRowNum("equip_info_rec") > equipRows && Trail() != null
            && Trail().GetComponent<MeshFilter>() != null
            && Trail().GetComponent<MeshFilter>().mesh.vertices.Length > 3));
        Frames(0.2f);
        WeaponTrail trail = Trail();
        Mesh mesh = trail.GetComponent<MeshFilter>().mesh;
        Vector3[] v = mesh.vertices;
        int rows = v.Length / 3;
        // vStep 2: three vertices a row, two quads (12 indices) between rows.
        Assert.Equal(rows * 3, v.Length);
        // With 4 rows: 12 vertices and 3 gaps of 12 indices, 36 in all.
        Assert.Equal((rows - 1) * 12, mesh.triangles.Length);
        for (int i = 0; i < rows; i++)
        {
            // The middle vertex of each row is the midpoint of its two outer ones.
            Near((v[i * 3] + v[i * 3 + 2]) / 2, v[i * 3 + 1]);
        }
        // The newest row runs from the weapon's base to its tip, 1 unit apart.
        Near(trail.baseTransform.position, v[v.Length - 3]);
        Near(trail.tipTransform.position, v[v.Length - 1]);
        Assert.Equal(1f, Vector3.Distance(v[v.Length - 3], v[v.Length - 1]), 3);
        // The base transform belongs to the main player's hierarchy, so the trail follows the
        // player's own weapon.
        Assert.Same(Me.transform, trail.baseTransform.root);
    }

    [Fact]
    public void E_WeaponTrail_KeptAfterItsEmission_SamplesOnWithoutErrors_AndItsMeshGoesWithIt()
    {
        GameObject weapon = new GameObject("TrailWeapon");
        GameObject tip = new GameObject("tip");
        tip.transform.SetParent(weapon.transform, false);
        tip.transform.localPosition = Vector3.up;
        WeaponTrail trail = new GameObject("KeptTrail").AddComponent<WeaponTrail>();
        trail.baseTransform = weapon.transform;
        trail.tipTransform = tip.transform;
        // With auto-destruct off and short emit and destroy times, the 30 frames (one second) run
        // well past both.
        trail.autoDestruct = false;
        trail.emitTime = 0.1f;
        trail.destroyTime = 0.2f;
        // Cleared so only errors logged during these frames count.
        Player.Errors.Clear();
        for (int i = 0; i < 30; i++)
        {
            weapon.transform.position += new Vector3(0.1f, 0, 0);
            Player.Frame(Frame);
        }
        Assert.Empty(Player.Errors);
        Mesh mesh = trail.GetComponent<MeshFilter>().mesh;
        UnityEngine.Object.Destroy(trail.gameObject);
        UnityEngine.Object.Destroy(weapon);
        Frames(2 * Frame);
        // Unity's == reports destroyed objects as null: the mesh is destroyed along with its
        // trail.
        Assert.True(mesh == null);
    }

    static WeaponTrail Trail() { return (WeaponTrail)SceneRegistry.FindObjectsOfType(typeof(WeaponTrail), false).FirstOrDefault(); }

    [Fact]
    public void F_Effect_LowQualityHidesItsOptionalPart_StopFadesItsParticlesOut()
    {
        EffectObject high = EffectManager.Play(10003, new Vector3(0, 0, 40));
        // Same effect id at the same spot, once at default quality and once at Low.
        EffectObject low = EffectManager.Play(10003, new Vector3(0, 0, 40), Quaternion.identity, EffectRuntimeQuality.Low);
        Assert.True(high.Model.transform.Find("glow").gameObject.activeSelf);
        Assert.False(low.Model.transform.Find("glow").gameObject.activeSelf);
        ParticleSystem glow = high.Model.transform.Find("glow").GetComponent<ParticleSystem>();
        Assert.True(glow.isEmitting);
        high.Stop();
        Assert.False(glow.isEmitting);
        low.Stop();
        Player.Frame(Frame);
        // One frame after Stop both effects are gone; Unity's == null reports them destroyed.
        Assert.True(high == null && low == null);
    }

    [Fact]
    public void G_StretchedBillboard_KeepsItsParentsForwardUpAndFacesTheCamera()
    {
        // The scene's main camera if it has one (scene 1 does), else one made here.
        GameObject camGo = Camera.main == null ? new GameObject("BillboardCamera", typeof(Camera)) : null;
        if (camGo != null)
        {
            // The tag is what Camera.main looks for, so the board finds this camera.
            camGo.tag = "MainCamera";
        }
        GameObject parent = new GameObject("Beam");
        // Ten units along -x from the camera, so the camera is at +x from the board.
        parent.transform.position = Camera.main.transform.position - new Vector3(10, 0, 0);
        GameObject board = new GameObject("Board");
        board.transform.SetParent(parent.transform, false);
        board.AddComponent<StrechedBillboard>();
        try
        {
            Frames(2 * Frame);
            // Up is the parent's forward (+z); forward runs from the camera (at +x) through the
            // board, so the quad's visible side (-forward) faces the camera.
            Near(Vector3.forward, board.transform.rotation * Vector3.up);
            Near(-Vector3.right, board.transform.forward);
        }
        finally
        {
            if (camGo != null)
            {
                UnityEngine.Object.Destroy(camGo);
            }
            UnityEngine.Object.Destroy(parent);
        }
    }

    [Fact]
    public void H_UIModelStage_ShrinksOnANarrowScreen_ItsCameraRestoresItsMaskAfterThePasses()
    {
        GameObject stage = AssetBundleManager.LoadAsset<GameObject>("ui/prefab/zhanshi_003.bundle", "zhanshi_003");
        OnScreen(1024, 768, () =>
        {
            GameObject live = UnityEngine.Object.Instantiate(stage);
            Camera cam = live.GetComponentInChildren<Camera>();
            Assert.NotNull(live.GetComponentInChildren<UIModelCamera>());
            // The mask is set before the frame; reading it back afterwards shows the camera
            // restores it after its passes.
            cam.cullingMask = 0x0F;
            Player.Frame(Frame);
            // 1024/768 divided by the 16:9 design ratio is 0.75.
            Near(Vector3.one * 0.75f, live.transform.localScale);
            Near(Vector3.one * 0.75f, live.transform.Find("Light").localScale);
            Assert.Equal(0x0F, cam.cullingMask);
            Assert.Equal(CameraClearFlags.Skybox, cam.clearFlags);
            UnityEngine.Object.Destroy(live);
        });
    }

    static GameObject Reel()
    {
        GameObject reel = new GameObject("Reel");
        // Ten children named "0" to "9": the digits the reel moves.
        for (int i = 0; i < 10; i++)
        {
            new GameObject(i.ToString()).transform.SetParent(reel.transform, false);
        }
        return reel;
    }

    [Fact]
    public void I_NumberReel_SpinsForItsTimeThenStopsOnTheValue()
    {
        GameObject reel = Reel();
        NumberTurnView view = reel.AddComponent<NumberTurnView>();
        bool done = false;
        view.TurnComplete = () => done = true;
        // A 0.5-second spin: not finished after 0.2 seconds, finished after 0.7.
        view.StartNumberTurn(7, 0.5f);
        Frames(0.2f);
        Assert.False(done);
        Frames(0.5f);
        Assert.True(done);
        // 7 at the origin, 8, 9, 0, 1 below it, 2..6 from five steps above down to one.
        int[] order = { 7, 8, 9, 0, 1 };
        for (int i = 0; i < 5; i++)
        {
            // Rows are 37 apart: 7 at 0, 8 at -37, down to 1 at -148.
            Assert.Equal(-37f * i, reel.transform.Find(order[i].ToString()).localPosition.y, 3);
        }
        // 2 sits five steps above the origin at 185 and 6 one step above at 37.
        Assert.Equal(37f * 5, reel.transform.Find("2").localPosition.y, 3);
        Assert.Equal(37f, reel.transform.Find("6").localPosition.y, 3);
        UnityEngine.Object.Destroy(reel);
    }

    [Fact]
    public void J_SmoothReel_StopsWithItsRowsShowingTheDigitsFromTheValue()
    {
        GameObject reel = new GameObject("SmoothReel");
        // AddComponent on an inactive object delays Awake until activation, so the component first
        // runs with the rows built and the 40 spacing set.
        reel.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            GameObject row = new GameObject("row" + i);
            row.transform.SetParent(reel.transform, false);
            GameObject image = new GameObject("Image", typeof(Image));
            image.AddComponent<SImage>();
            image.transform.SetParent(row.transform, false);
        }
        NewNumberTrunView view = reel.AddComponent<NewNumberTrunView>();
        view.IntervalY = 40;
        view.ResetY = 40;
        reel.SetActive(true);
        view.PlayMoveNumber(8);
        Frames(0.5f);
        // isPlayer false means the roll has finished.
        Assert.False(view.isPlayer);
        // Rows sorted top to bottom by height, then read by the sprite each one shows.
        string[] shown = Enumerable.Range(0, 3).Select(i => reel.transform.GetChild(i)).OrderByDescending(t => t.localPosition.y)
            .Select(t => t.Find("Image").GetComponent<SImage>().spriteName).ToArray();
        Assert.Equal(new[] { "zhandouli_8", "zhandouli_9", "zhandouli_0" }, shown);
        // The rows end 40 apart, the top at 0.
        Assert.Equal(new[] { 0f, -40f, -80f }, Enumerable.Range(0, 3).Select(i => reel.transform.GetChild(i).localPosition.y).OrderByDescending(y => y).ToArray());
        UnityEngine.Object.Destroy(reel);
    }

    [Fact]
    public void L_DragAndDrop_ACopyFollowsThePointerAndTheDropReportsBoth()
    {
        GameObject range = new GameObject("Range", typeof(RectTransform));
        GameObject icon = new GameObject("Icon", typeof(RectTransform), typeof(Image));
        icon.GetComponent<Image>().sprite = AssetBundleManager.LoadAsset<Sprite>("ui/texture/item.bundle", "equip_10003");
        icon.transform.SetParent(range.transform, false);
        GameObject copyTemplate = new GameObject("Dragged", typeof(RectTransform), typeof(Image));
        copyTemplate.SetActive(false);
        Dragme drag = icon.AddComponent<Dragme>();
        drag.m_dragedIcon = copyTemplate;
        drag.range = range.GetComponent<RectTransform>();
        GameObject slot = new GameObject("Slot", typeof(RectTransform));
        Dropme drop = slot.AddComponent<Dropme>();
        List<string> ends = new List<string>();
        drag.OnEndDragHandler = (from, to) => ends.Add("drag " + from.name + ">" + to.name);
        drop.OnEndDropHandler = (from, to) => ends.Add("drop " + from.name + ">" + to.name);
        try
        {
            // pointerDrag and pointerEnter give the handlers the dragged icon and the slot under
            // the pointer.
            PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(100, 50), pointerDrag = icon, pointerEnter = slot };
            drag.OnBeginDrag(data);
            // The copy is made under range, not under the icon.
            Transform copy = range.transform.Cast<Transform>().Single(t => t.name.StartsWith("Dragged"));
            Assert.Equal("equip_10003", copy.GetComponent<Image>().sprite.name);
            // The copy ignores raycasts so it does not hide the slot from the drop.
            Assert.False(copy.GetComponent<Image>().raycastTarget);
            data.position = new Vector2(300, 80);
            drag.OnDrag(data);
            Vector3 expected;
            // Same conversion with a null camera, so the copy must sit exactly where the pointer
            // maps onto range.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(drag.range, data.position, null, out expected);
            Near(expected, copy.position);
            drop.OnDrop(data);
            drag.OnEndDrag(data);
            Player.Frame(Frame);
            // The drop handler reports first, the drag's end second.
            Assert.Equal(new[] { "drop Icon>Slot", "drag Icon>Slot" }, ends);
            Assert.True(copy == null);
        }
        finally
        {
            UnityEngine.Object.Destroy(range);
            UnityEngine.Object.Destroy(slot);
            // The template is not under range, so it is destroyed on its own.
            UnityEngine.Object.Destroy(copyTemplate);
        }
    }

    [Fact]
    public void M_Cloud_SlidesUpFadingOutThenHides()
    {
        GameObject cloud = new GameObject("Cloud", typeof(RectTransform), typeof(CanvasGroup));
        SimpleTween tween = cloud.AddComponent<SimpleTween>();
        // A 0.5-second tween, so 0.25 seconds is half way.
        tween.duration = 0.5f;
        MoveYun yun = cloud.AddComponent<MoveYun>();
        yun.m_myPos = cloud.GetComponent<RectTransform>();
        yun.TweenPlay();
        Frames(0.25f);
        // Half way: 200 up and alpha 1 -> 0 at the same pace.
        float alpha = cloud.GetComponent<CanvasGroup>().alpha;
        Assert.InRange(alpha, 0.4f, 0.6f);
        // At alpha a the cloud has risen 200 times (1 - a): at 0.5, 100 units.
        Assert.Equal(200f * (1 - alpha), cloud.transform.localPosition.y, 2);
        Frames(0.3f);
        // After 0.55 seconds the tween is done and the cloud is hidden with alpha at 0.
        Assert.False(cloud.activeSelf);
        Assert.Equal(0f, cloud.GetComponent<CanvasGroup>().alpha, 3);
        UnityEngine.Object.Destroy(cloud);
    }

    [Fact]
    public void N_SkillAreaOutline_DrawsTheBoxInFrontOfTheCasterWidenedByItsCollideRadius()
    {
        DebugShowSkillSphere.ShowSkillSphere(9003, Me);
        // The drawn line lives in a private static field, read here by reflection.
        System.Reflection.FieldInfo field = typeof(DebugShowSkillSphere).GetField("vectorLine", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Vectrosity.VectorLine line = (Vectrosity.VectorLine)field.GetValue(null);
        Assert.NotNull(line);
        float collide = GameConvert.FloatConvert(Me.NetObject.GetPropertyUnsafe("CollideRadius"));
        // A radius of 0 or less is taken as 0.5; with 0.5 the box is 2.5 wide and 3.5 deep.
        collide = collide <= 0 ? 0.5f : collide;
        float width = 2 + collide, depth = 3 + collide;
        Vector3 src = Me.Position + Vector3.up * 0.1f;
        Vector3 right = Me.transform.right, forward = Me.transform.forward;
        // Both directions are flattened to the ground plane, so a tilted player still gets a level
        // box.
        right.y = 0; forward.y = 0;
        right.Normalize(); forward.Normalize();
        Vector3[] p = line.points3;
        // Five points: four corners and a repeat of the first to close the outline.
        Assert.Equal(5, p.Length);
        Near(src - right * width / 2, p[0]);
        Near(src + right * width / 2, p[1]);
        Near(src + right * width / 2 + forward * depth, p[2]);
        Near(src - right * width / 2 + forward * depth, p[3]);
        Near(p[0], p[4]);
        DebugShowSkillSphere.EndSkillSphere();
        // EndSkillSphere clears the field.
        Assert.Null(field.GetValue(null));
    }

    [Fact]
    public void O_FreeCamController_PitchesLevelWithTheTouchAxisAtItsDistance()
    {
        GameObject go = new GameObject("OrbitCamera", typeof(Camera));
        FreeCamThirdPersonController orbit = go.AddComponent<FreeCamThirdPersonController>();
        orbit.SetControlTarget(Me, go.GetComponent<Camera>());
        try
        {
            // (The zoom axis belongs to the HUD's touch area, which sets it from pinches each frame.)
            InputManager.UpdateAxis(InputManager.touchYAxisName, 1f);
            Player.Frame(Frame);
            InputManager.UpdateAxis(InputManager.touchYAxisName, 0f);
            Frames(2.5f);
            // The pitch clamps at 0: the camera sits level, at its distance of 5.
            Vector3 offset = go.transform.position - Me.Position;
            // The camera ends 5 from the player and level with it.
            Assert.Equal(5f, offset.magnitude, 1);
            Assert.Equal(0f, offset.y, 1);
            // It looks at a point 2 units above the player.
            Near((-offset + Vector3.up * 2f).normalized, go.transform.forward, 0.01f);
        }
        finally
        {
            // The axis is zeroed and one more frame run even on failure, so later tests start
            // without touch input.
            InputManager.UpdateAxis(InputManager.touchYAxisName, 0f);
            UnityEngine.Object.Destroy(go);
            Player.Frame(Frame);
        }
    }

    [Fact]
    public void P_Carousel_ScrollsUpAndSendsTheTopSlotToTheBottomEvery120()
    {
        GameObject view = new GameObject("Carousel", typeof(RectTransform));
        GameObject list = new GameObject("List", typeof(RectTransform));
        list.transform.SetParent(view.transform, false);
        for (int i = 0; i < 10; i++)
        {
            GameObject slot = new GameObject("slot" + i, typeof(RectTransform));
            slot.transform.SetParent(list.transform, false);
            slot.transform.localPosition = new Vector3(0, -120 * i, 0);
        }
        CenterOnChild carousel = list.AddComponent<CenterOnChild>();
        carousel.ScrollView = view.GetComponent<RectTransform>();
        List<string> fronts = new List<string>();
        // Records the name of each slot the carousel reports as finished centring.
        carousel.onChildCenterFinished = go => fronts.Add(go.name);
        Player.Frame(Frame);
        for (int i = 0; i < 6; i++)
        {
            // Six steps of 40 aimed at the current first child move the list 240 up.
            carousel.CenterOn(list.transform.GetChild(0), 40);
        }
        // 240 up: two slots passed, each going 1200 below where it was.
        Assert.Equal(240f, list.transform.localPosition.y, 3);
        Assert.Equal(new[] { "slot1", "slot2" }, fronts);
        Assert.Equal(new[] { "slot0", "slot1" }, new[] { list.transform.GetChild(8).name, list.transform.GetChild(9).name });
        // slot1 started at -120 and went 1200 lower: -1320.
        Assert.Equal(-1320f, list.transform.Find("slot1").localPosition.y, 3);
        UnityEngine.Object.Destroy(view);
    }

    [Fact]
    public void Q_HudJoystick_DragUpWalksTheMainPlayer_AndTheMainCameraFollows()
    {
        if (Camera.main == null)
        {
            // An earlier collection left the world in a scene without a camera: back to scene 1.
            Push("leave");
            // After "leave" this waits for a camera, a ready player and the HUD panel.
            Assert.True(Until(() => Camera.main != null && Me != null && Me.Ready && PanelManager.IsOpen("DualTouchPanel")));
        }
        GameObject touch = Player.Find("PanelManager/LOW/DualTouchPanel/touch");
        Camera cam = Camera.main;
        Assert.NotNull(cam.GetComponent<FixedCamThirdPersonController>());
        // Waits in real time so the move requests already in the server log are counted before the
        // drag.
        Thread.Sleep(300);
        int sent = LoginTests.ServerLog().Count(l => l.Contains("CLIENT_CUSTOMMSG_REQUEST_MOVE("));
        Vector3 start = Me.Position;
        Assert.True(Player.Drag(touch, new Vector2(0, 100), 0.7f));
        // Once the drag ends, the vertical axis is back at 0.
        Assert.Equal(0f, InputManager.GetAxis(InputManager.verticalAxisName));
        Frames(0.2f);
        Thread.Sleep(300);
        // Up on the stick is the camera's forward: +z under the fixed camera's yaw 270.
        Assert.True(Me.Position.z > start.z + 0.5f, start + " -> " + Me.Position);
        // The walk sent new move requests to the server.
        Assert.True(LoginTests.ServerLog().Count(l => l.Contains("CLIENT_CUSTOMMSG_REQUEST_MOVE(")) > sent);
        Vector3 offset = cam.transform.position - Me.CameraAimPosition;
        // The camera stays behind on -z and above, with no sideways offset.
        Assert.Equal(0f, offset.x, 2);
        Assert.True(offset.y > 0 && offset.z < 0, offset.ToString());
    }
}
