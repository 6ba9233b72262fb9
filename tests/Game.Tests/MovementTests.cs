/*
 * Moves game entities through GM pushes and direct calls on the main player, then checks their
 * positions, movement modes, layers, effects and animator values frame by frame. The lazily built
 * world is entered once and shared by every case, so cases that move the NPC first put it at a
 * known spot with MoveWalkerTo instead of relying on where the previous case left it. Push waits
 * on the server log by comparing line counts before and after the command. LongestStep records how
 * far an entity moved between polls of Until, and the speed cases bound that distance with
 * multiples of Frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using StandIn;
using UnityEngine;
using static LoginTests;

/// <summary>
/// Entities and how they move, in the world LoginTests entered (entered here first when run on
/// their own), against its stand-in server: server-driven cases are started with `gm push name`
/// (world.json) through the GM console, the way a user starts them.
/// </summary>
[Collection("Movement World")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class MovementTests
{
    /// <summary>
    /// One frame at 30 frames per second, about 0.0333 s. An entity at MoveSpeed 4 covers 4 *
    /// Frame, about 0.133, per frame, which is the upper bound the walk cases use.
    /// </summary>
    const float Frame = 1f / 30;

    /// <summary>
    /// Evaluated once for the whole run, by the first test constructed. It is true only when both
    /// the walker and the main player report Ready.
    /// </summary>
    static readonly Lazy<bool> s_world = new Lazy<bool>(() =>
    {
        // The boot and login steps are replayed only when the game is not already in WorldState
        // with a main player, so this works both after LoginTests and when the class runs on its
        // own.
        if (!(StateControllerManager.CurrentState() is WorldState) || EntityManager.MainPlayer == null)
        {
            new BootTests().Login_TakesTheAccountAndShowsTheEnterGroup();
            LoginTests login = new LoginTests();
            login.A_NewAccount_CreateRole_RefusesAnEmptyName_ThenListsTheRole();
            login.C_ChoosingARole_EntersTheWorldWithThePreloadPanels();
        }
        Push("walker");
        return Until(() => Walker != null && Walker.Ready && Me.Ready);
    });

    /// <summary>
    /// xUnit builds a new instance for each case, so these asserts run before every case. The Lazy
    /// values make only the first case do the work; the rest read the stored result.
    /// </summary>
    public MovementTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(s_world.Value, "the world was not entered");
    }

    /// <summary>The NPC the movement cases move (world.json "walker", MoveSpeed 4).</summary>
    static BaseEntity Walker { get { return EntityManager.GetEntity(2005); } }

    static PlayerEntity Me { get { return EntityManager.MainPlayer; } }

    /// <summary>
    /// Counts matching server log lines rather than testing for one, since lines from earlier
    /// pushes of the same name stay in the log.
    /// </summary>
    static int Logged(string text)
    {
        return LoginTests.ServerLog().Count(l => l.Contains(text));
    }

    /// <summary>Runs `gm push name` and frames until the server has sent the list.</summary>
    static void Push(string name)
    {
        // The count is taken before the command, so an earlier push of the same name cannot
        // satisfy the wait; the wait ends only when a new line appears.
        int before = Logged("GM push " + name);
        Assert.True(CommandConsole.Run("gm push " + name));
        Assert.True(Until(() => Logged("GM push " + name) > before), name);
    }

    /// <summary>The longest distance the entity covers in one frame until the condition holds.</summary>
    static float LongestStep(BaseEntity entity, Func<bool> condition, List<float> steps = null)
    {
        // Starts at zero, so an entity that never moves yields 0. last holds the position seen at
        // the previous poll.
        float longest = 0;
        Vector3 last = entity.Position;
        Assert.True(Until(() =>
        {
            // Distance moved since the previous poll. Zero steps are left out of steps but still
            // count toward the maximum: for positions 0, 0.13, 0.13, 0.26 along one axis, steps
            // becomes [0.13, 0.13] and longest 0.13.
            float step = Vector3.Distance(last, entity.Position);
            if (step > 0 && steps != null)
            {
                steps.Add(step);
            }
            longest = Mathf.Max(longest, step);
            last = entity.Position;
            // The condition is tested after the step is recorded, so the final step onto the
            // target is measured too.
            return condition();
        }));
        return longest;
    }

    static bool Near(Vector3 a, Vector3 b)
    {
        // Distances under 0.02 count as the same place, which absorbs the float error of
        // interpolated movement.
        return Vector3.Distance(a, b) < 0.02f;
    }

    static void MoveWalkerTo(Vector3 position)
    {
        // An x of 20 picks the relocate push, which E_Relocate shows lands at (20, 0, 20). Any
        // other position picks teleport, which G shows lands at (6, 0, 6). The wait then holds
        // until the walker is within Near of the requested spot.
        Push(position.x == 20 ? "relocate" : "teleport");
        Assert.True(Until(() => Near(Walker.Position, position)));
    }

    [Fact]
    public void A_Creation_PlayersAndNpcsComeUpByTypeOnTheirLayers()
    {
        List<BaseEntity> created = new List<BaseEntity>();
        // Registered before the push so the EntityCreated event cannot be missed; args[0] is the
        // created entity.
        GameEventCallback onCreated = (type, args) => created.Add((BaseEntity)args[0]);
        GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, onCreated);
        Push("player2");
        bool announced = Until(() => created.Any(e => e.ID == 1002));
        // Unregistered before the assert, so the handler does not stay registered when the wait
        // fails.
        GameEventManager.UnregisterEvent(GameEventTypes.EntityCreated, onCreated);
        Assert.True(announced);

        BaseEntity second = EntityManager.GetEntity(1002);
        Assert.IsType<PlayerEntity>(second);
        Assert.Equal(LayerMask.NameToLayer("Player"), second.gameObject.layer);
        Assert.Equal(new Vector3(3, 0, 3), second.Position);
        Assert.Equal(MovementMode.Run, second.CurMovementMode);
        Assert.IsType<NpcEntity>(Walker);
        Assert.Equal(LayerMask.NameToLayer("NPC"), Walker.gameObject.layer);
        Assert.Equal(4f, Walker.MoveSpeed);
        // Only the main player carries a MovementObserver; the second player, also a PlayerEntity,
        // has none.
        Assert.NotNull(Me.GetComponent<MovementObserver>());
        Assert.Null(second.GetComponent<MovementObserver>());
    }

    [Fact]
    public void B_Death_TheDeadSinkAfterASecondThenGo()
    {
        GameObject doomed = null;
        Push("death");
        // Out of the registry at once; the body stays, dead, and sinks before it is destroyed.
        Assert.True(Until(() => (doomed = GameObject.Find("30001 - 2003")) != null && EntityManager.GetEntity(2003) == null));
        BaseEntity entity = doomed.GetComponent<BaseEntity>();
        // The found object stays in doomed through the assignment inside the wait. Its entity must
        // be set up before the animator layer is described.
        Assert.True(Until(() => entity.Ready));
        // "Dead" (dead on arrival) or "dead" (died once set up), as the messages fall in frames.
        Assert.Contains("layer0=dead", Player.Describe(doomed).ToLowerInvariant());
        Assert.True(Until(() => entity.AvatarRoot.position.y < -1f));
        // UnityEngine.Object overloads ==, so doomed != null turns false once the object is
        // destroyed. This line checks the body still exists after sinking below -1, and the next
        // line waits for it to go.
        Assert.True(doomed != null);
        Assert.True(Until(() => doomed == null));
    }

    [Fact]
    public void C_BufferRow_PlaysItsEffectAndStunUntilTheRowGoes()
    {
        Push("buff");
        // The buff push adds a child named effect_3002 to the walker and a Stun state to its
        // animator description; the unbuff push must remove the child again.
        Assert.True(Until(() => Walker.transform.Find("effect_3002") != null));
        Assert.Contains("=Stun", Player.Describe(Walker.gameObject));
        Push("unbuff");
        Assert.True(Until(() => Walker.transform.Find("effect_3002") == null));
    }

    [Fact]
    public void C_EquipInfoRow_ShowsTheSlotsWeaponModel()
    {
        // Slot 2 (not the active one) shows the sword's RightWeapon model.
        Push("weapon");
        // GetComponentsInChildren without includeInactive sees only active transforms, so the
        // model has to be shown under the player, not merely loaded.
        Assert.True(Until(() => Me.GetComponentsInChildren<Transform>().Any(t => t.name == "effect_10003")));
    }

    [Fact]
    public void D_ServerMove_WalksTheNpcThereAtItsSpeed()
    {
        // Starts from (6, 0, 6). The target (7, 0, 5) is about 1.414 away, which takes about 11
        // frames at 0.133 per frame. More than 5 recorded steps and a longest step between 0.1 and
        // 4 * Frame + 0.001 therefore show a walk at MoveSpeed rather than a snap.
        MoveWalkerTo(new Vector3(6, 0, 6));
        Push("npcMove");
        List<float> steps = new List<float>();
        float longest = LongestStep(Walker, () => Near(Walker.Position, new Vector3(7, 0, 5)), steps);
        Assert.Equal(MovementMode.Run, Walker.CurMovementMode);
        Assert.True(steps.Count > 5);
        Assert.InRange(longest, 0.1f, 4 * Frame + 0.001f);
    }

    [Fact]
    public void E_Relocate_SnapsAndTurns()
    {
        MoveWalkerTo(new Vector3(6, 0, 6));
        Push("relocate");
        // Waits for the walker to leave its start, then requires it to be at (20, 0, 20) already:
        // the first poll after it moves finds it at the destination, with nothing in between.
        Assert.True(Until(() => !Near(Walker.Position, new Vector3(6, 0, 6))));
        Assert.True(Near(Walker.Position, new Vector3(20, 0, 20)));
        // Facing for an angle of 1.5 radians is about (0.0707, 0, 0.9975). A dot above 0.9998
        // allows roughly 1.15 degrees of error, and the wait lets the turn finish.
        Vector3 facing = new Vector3(Mathf.Cos(1.5f), 0, Mathf.Sin(1.5f));
        Assert.True(Until(() => Vector3.Dot(Walker.transform.forward, facing) > 0.9998f));
    }

    [Fact]
    public void F_ServerMove_FromFarAway_SnapsToTheServerPosition()
    {
        // From (20, 0, 20), the server position (7, 0, 5) is about 19.85 away, far more than the
        // 1.414 of D_ServerMove. The walker must be there at the first poll after it leaves.
        MoveWalkerTo(new Vector3(20, 0, 20));
        Push("npcMove");
        Assert.True(Until(() => !Near(Walker.Position, new Vector3(20, 0, 20))));
        Assert.True(Near(Walker.Position, new Vector3(7, 0, 5)));
    }

    [Fact]
    public void G_EngineRelocateAndMultiMove_SnapThenWalk()
    {
        MoveWalkerTo(new Vector3(20, 0, 20));
        Push("teleport");
        Assert.True(Until(() => !Near(Walker.Position, new Vector3(20, 0, 20))));
        Assert.True(Near(Walker.Position, new Vector3(6, 0, 6)));
        // A compressed MultiMove (opcode 205).
        Push("npcWalk");
        // From (6, 0, 6) to (5, 0, 9) is about 3.16, walked under the same per-frame bound as
        // D_ServerMove.
        float longest = LongestStep(Walker, () => Near(Walker.Position, new Vector3(5, 0, 9)));
        Assert.InRange(longest, 0.1f, 4 * Frame + 0.001f);
    }

    [Fact]
    public void H_HitBack_PushesTheNpcFasterAndFasterThenBackToRunning()
    {
        MoveWalkerTo(new Vector3(6, 0, 6));
        Push("hitback");
        // The knock-back runs in ServerAction mode; steps are recorded from there until the mode
        // returns to Run.
        Assert.True(Until(() => Walker.CurMovementMode == MovementMode.ServerAction));
        List<float> steps = new List<float>();
        LongestStep(Walker, () => Walker.CurMovementMode == MovementMode.Run, steps);
        Assert.True(Near(Walker.Position, new Vector3(5, 0, 9)));
        Assert.True(steps.Count > 5);
        // Count > 5 keeps these indices distinct. The step before the last must be more than three
        // times the second step, so the push speeds up rather than moving evenly.
        Assert.True(steps[steps.Count - 2] > 3 * steps[1]);
    }

    [Fact]
    public void I_Rush_DashesAtRushSpeedThenRunsAgain()
    {
        Vector3 dest = Me.Position + new Vector3(4, 0, 0);
        Me.RushTo(dest);
        // RushTo switches the mode at once, before any frame has run.
        Assert.Equal(MovementMode.Rush, Me.CurMovementMode);
        float longest = LongestStep(Me, () => Me.CurMovementMode == MovementMode.Run);
        Assert.True(Near(Me.Position, dest));
        // A longest step between 9 * Frame (0.3) and 10 * Frame + 0.001 (about 0.334) means a rush
        // speed of 9 to 10 units a second.
        Assert.InRange(longest, 9 * Frame, 10 * Frame + 0.001f);
    }

    [Fact]
    public void J_OwnMovement_IsSentEverySyncInterval()
    {
        // Waiting first lets log lines from earlier cases arrive before the baseline count is
        // taken.
        Thread.Sleep(300);
        int before = Logged("CLIENT_CUSTOMMSG_REQUEST_MOVE(1, ");
        Vector3 dest = Me.Position + new Vector3(10, 0, 0);
        Me.MoveTo(dest);
        // Thirty frames of Frame drive one second of game time directly, without Until.
        for (int i = 0; i < 30; i++)
        {
            Player.Frame(Frame);
        }
        // Gives the last sends of that second time to reach the server log.
        Thread.Sleep(300);
        // gameConfigure.json's syncInterval is 0.2 s: one second of frames sends it 4 or 5 times.
        Assert.InRange(Logged("CLIENT_CUSTOMMSG_REQUEST_MOVE(1, ") - before, 4, 5);
        Me.StopMove();
        Vector3 stopped = Me.Position;
        // One more frame after StopMove, across which the position must not change.
        Player.Frame(Frame);
        // Stopped half way: it stays there.
        Assert.Equal(stopped, Me.Position);
        // Of the 10 units asked for, 4 to 6 must remain, so the player moved but was stopped part
        // way.
        Assert.InRange(Vector3.Distance(stopped, dest), 4, 6);
    }

    [Fact]
    public void K_AutoMove_FollowsThePathAndReportsArrival()
    {
        // Null until the arrival callback runs, so the wait can tell not-yet-called apart from a
        // reported failure.
        bool? arrived = null;
        Vector3 dest = Me.Position + new Vector3(0, 0, 3);
        Me.StartAutoMove(dest, (entity, ok) => arrived = ok);
        Assert.True(Me.IsAutoMoving);
        Assert.True(Until(() => arrived != null));
        Assert.True(arrived.Value);
        // Arrival counts within 0.2 of the destination, a looser bound than Near.
        Assert.InRange(Vector3.Distance(Me.Position, dest), 0, 0.2f);
    }

    [Fact]
    public void L_Visibility_AFarEntityIsHiddenUntilItComesBack()
    {
        MoveWalkerTo(new Vector3(6, 0, 6));
        // At 25 units away along x the walker must become hidden; at 2 units away it must show
        // again, and each change is waited for.
        Me.SetPosition(Walker.Position + new Vector3(25, 0, 0));
        Assert.True(Until(() => !Walker.IsVisible));
        Me.SetPosition(Walker.Position + new Vector3(2, 0, 0));
        Assert.True(Until(() => Walker.IsVisible));
    }

    [Fact]
    public void M_MountAndPet_ThePlayerRidesAndThePetFollows()
    {
        Push("mount");
        // The mount push puts the player in Mount mode, and the mount entity must carry its effect
        // child.
        Assert.True(Until(() => Me.CurMovementMode == MovementMode.Mount));
        BaseEntity mount = Me.GetMountEntity();
        Assert.NotNull(mount.transform.Find("effect_5100001"));
        Push("pet");
        Assert.True(Until(() => Me.GetPetEntity() != null && Me.GetPetEntity().Ready));
        BaseEntity pet = Me.GetPetEntity();
        Assert.Equal(LayerMask.NameToLayer("Pet"), pet.gameObject.layer);

        Vector3 dest = Me.Position + new Vector3(0, 0, 6);
        Me.MoveTo(dest);
        // The pet has to end within 2.05 of the destination once the player reaches it, and the
        // mount has to sit at the destination as well.
        Assert.True(Until(() => Near(Me.Position, dest) && Vector3.Distance(pet.Position, dest) < 2.05f));
        Assert.True(Near(mount.Position, dest));
    }

    [Fact]
    public void N_LowHealth_BuysAPotionThenUsesTheOneInTheBag()
    {
        Push("lowhp");
        // The low-health push must make the client send a buy request, and the potion push a
        // use-item request, each found in the server log with its arguments as the log prints
        // them.
        Assert.True(Until(() => Logged("CLIENT_CUSTOMMSG_SUISHEN_STORE_BUY(2, 5)") > 0));
        Push("potion");
        Assert.True(Until(() => Logged("CLIENT_CUSTOMMSG_USEITEM(2, 4)") > 0));
    }

    [Fact]
    public void O_NpcWithATarget_BlendsItsStepSidewaysToTheTarget()
    {
        MoveWalkerTo(new Vector3(6, 0, 6));
        Push("aim");
        // The target behind on the left (x and z both lower), the walk ahead to the right (7, 5):
        // the target lies 71.6 degrees round from the walk, a mostly sideways, slightly forward step.
        Me.SetPosition(Walker.Position + new Vector3(-1, 0, -2));
        Animator animator = Walker.GetComponentInChildren<Animator>();
        Push("npcMove");
        // Waits until the sideways blend parameter is set, then reads both blend values.
        Assert.True(Until(() => animator.GetFloat(EntityRunMovement.MOVE_TYPE_X_STRING) != 0));
        // Compared to 3 decimal places: X is -71/90, about -0.789, and Y is 1 - 71/90, about
        // 0.211, so the two magnitudes add up to 1.
        Assert.Equal(-71 / 90f, animator.GetFloat(EntityRunMovement.MOVE_TYPE_X_STRING), 3);
        Assert.Equal(1 - 71 / 90f, animator.GetFloat(EntityRunMovement.MOVE_TYPE_Y_STRING), 3);
    }
}
