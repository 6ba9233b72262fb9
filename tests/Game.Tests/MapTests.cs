using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static LoginTests;

/// <summary>
/// The maps in the world the login steps reached (scene 1: world -100..100 on a 1000-unit map, so
/// one world unit is five map units): the whole map opened by GM "openui", the minimap the world
/// preloads, and what the stand-in server pushes. Steps run in name order on one world.
/// </summary>
[Collection("Map")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class MapTests
{
    const string Whole = "PanelManager/NORMAL/MapWholePanel/";
    const string Nav = "PanelManager/NORMAL/MapNavigationUIPanel/";

    public MapTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null && PanelManager.IsOpen("MapNavigationUIPanel")), "not in the world");
    }

    static GameObject Find(string path)
    {
        GameObject go = Player.Find(path);
        Assert.NotNull(go);
        return go;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Player.Frame(1f / 30);
        }
    }

    static void Push(string name)
    {
        string gm = "GM(\"push " + name + "\")";
        Assert.True(CommandConsole.Run("gm push " + name));
        // The server logs the GM line, then what it sends; a few frames more let the client take it in.
        Assert.True(LoginTests.Until(() => LoginTests.ServerLog().SkipWhile(l => !l.Contains(gm)).Skip(1).Any(l => l.Contains("-> "))), name);
        Frames(5);
    }

    static Vector2 At(string path)
    {
        Vector3 p = Find(path).transform.localPosition;
        return new Vector2((float)System.Math.Round(p.x), (float)System.Math.Round(p.y));
    }

    static void OpenWholeMap()
    {
        PanelManager.ClosePanel("MapWholePanel");
        Assert.True(CommandConsole.Run("openui MapWholePanel"));
        Frames(2);
        Assert.True(PanelManager.IsOpen("MapWholePanel"));
    }

    [Fact]
    public void A_WholeMap_PlacesTheCircles_TheSelfMarker_AndTheTeam()
    {
        OpenWholeMap();
        // world.json: next circle (20, -10) r30, current circle (0, 0) r60.
        string screen = Player.Describe(Find(Whole.TrimEnd('/')), true);
        Assert.Contains("CirclePoint @(100,-50)", screen);
        Assert.Equal(150f, Find(Whole + "map/CirclePoint").GetComponent<DrawCircle>().mapRadius, 2);
        Assert.Equal(65, Find(Whole + "map/CirclePoint").GetComponent<LineRenderer>().positionCount);
        Assert.Equal(300f, Find(Whole + "map/ShrunkOnRing").GetComponent<DrawCircle>().mapRadius, 2);
        // Solo: only the own marker, at the player's point; the spawn tip and the reveal are offered.
        Assert.True(Find(Whole + "map/parent/team_player_1").activeSelf);
        Assert.False(Find(Whole + "map/parent/team_player_2").activeSelf);
        Assert.Equal(Vector2.zero, At(Whole + "map/parent/team_player_1"));
        Assert.True(Find(Whole + "tipStartPoint").activeSelf);
        Assert.Equal("500", Find(Whole + "enemyInfo/cost").GetComponent<Text>().text);
        Assert.Equal("1000", Find(Whole + "enemyInfo/self").GetComponent<Text>().text);

        // A team: markers in RGuid order at their team_rec positions, and the team list.
        Push("mapTeam");
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetRecordRowNum("team_rec") == 2));
        OpenWholeMap();
        Assert.Equal(Vector2.zero, At(Whole + "map/parent/team_player_1"));
        Assert.Equal(new Vector2(150, -100), At(Whole + "map/parent/team_player_2"));
        Assert.False(Find(Whole + "map/parent/team_player_3").activeSelf);
        Assert.Contains("name [Text \"Mate\"]", Player.Describe(Find(Whole + "team/content")));
        // A member who is not the leader may not choose the spawn.
        Assert.False(Find(Whole + "tipStartPoint").activeSelf);
        Push("mapSolo");
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetRecordRowNum("team_rec") == 0));
        OpenWholeMap();
        Assert.True(Find(Whole + "tipStartPoint").activeSelf);
    }

    [Fact]
    public void B_SpawnChoice_SendsCloneSetBorn_AndTheRevealShowsEnemySpawns()
    {
        OpenWholeMap();
        Click(Whole + "tipStartPoint");
        Assert.True(Received("CLIENT_CUSTOMMSG_CLONE_SET_BORN(0, 0, 0)"));
        // The map is not dragged: a click on map_pic lands on its middle, world (0, 0).
        Click(Whole + "map/map_pic");
        Assert.True(Received("CLIENT_CUSTOMMSG_CLONE_SET_BORN(1, 0, 0)"));

        Push("mapBorn");
        Assert.True(LoginTests.Until(() => At(Whole + "map/startPoint") == new Vector2(-100, 200)));
        Assert.True(Find(Whole + "map/startPoint").activeSelf);
        NetObjectManager.MainPlayer.SetProperty("UseSelectBorn", 0);
        Assert.True(LoginTests.Until(() => !Find(Whole + "map/startPoint").activeSelf));
        NetObjectManager.MainPlayer.SetProperty("UseSelectBorn", 1);
        Assert.True(LoginTests.Until(() => Find(Whole + "map/startPoint").activeSelf));

        // Short of the reveal's price (rule 49): a message, and nothing is asked of the server.
        Push("mapPoor");
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetProperty<int>("SilverCoin") == 100));
        OpenWholeMap();
        Click(Whole + "enemyInfo");
        GameObject tips = Find("PanelManager/HIGH/SystemMessagePanel");
        Assert.Contains(GameItemUtil.GetLanguage("public_39"), Player.Describe(tips));
        Assert.False(Find(Whole + "enemyInfo/open").activeSelf);
        Push("mapRich");
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetProperty<int>("SilverCoin") == 1000));
        OpenWholeMap();
        Assert.DoesNotContain(LoginTests.ServerLog(), l => l.Contains("LOOK_BORN"));

        Click(Whole + "enemyInfo");
        Assert.True(Received("CLIENT_CUSTOMMSG_LOOK_BORN"));
        Assert.True(Find(Whole + "enemyInfo/open").activeSelf);
        Push("mapEnemy");
        Transform points = Find(Whole + "map/EnemyPoints").transform;
        Assert.True(LoginTests.Until(() => points.childCount == 3));
        Assert.Equal(new Vector2(150, 150), At(Whole + "map/EnemyPoints/EnemyPoint(Clone)"));
        // The newest marker pulses, the one before it is back to its own scale.
        SimpleTween first = points.GetChild(1).GetChild(0).GetComponent<SimpleTween>();
        SimpleTween newest = points.GetChild(2).GetChild(0).GetComponent<SimpleTween>();
        Assert.Equal(new Vector2(1.5f, 1.5f), newest.Scale[0]);
        Assert.Equal(Vector2.one, first.Scale[0]);
    }

    [Fact]
    public void C_Minimap_FollowsThePlayer_AndTheWholeMapDrags()
    {
        Assert.Equal(Vector2.zero, At(Nav + "mask/map"));
        Push("mapMove");
        Assert.True(LoginTests.Until(() => At(Nav + "mask/map") == new Vector2(-100, -100)));
        Assert.Equal("20,20", Find(Nav + "pos").GetComponent<Text>().text);

        // Dragging the whole map: 150 right and 30 up, held to 100 either way by the panel's edge.
        OpenWholeMap();
        MoveMap drag = Find(Whole + "map").GetComponent<MoveMap>();
        PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(640, 360) };
        drag.OnBeginDrag(data);
        data.position = new Vector2(790, 390);
        drag.OnDrag(data);
        Assert.Equal(new Vector2(100, 30), At(Whole + "map"));

        // The minimap opens the whole map.
        Click(Nav + "mask");
        Assert.True(PanelManager.IsOpen("MapWholePanel"));
    }

    [Fact]
    public void D_MapFog_FollowsTheCurrentCircle()
    {
        OpenWholeMap();
        MapFogControl fog = Find(Whole + "map/fog").GetComponent<MapFogControl>();
        Assert.Equal(Vector2.zero, At(Whole + "map/fog"));
        // Radius 300 on a 2000-high fog picture: 0.15 of the texture.
        Assert.Equal(0.15f, fog.MapFogImage.radius, 3);
        Push("mapCircle");
        Assert.True(LoginTests.Until(() => At(Whole + "map/fog") == new Vector2(50, 50)));
        Frames(2);
        Assert.Equal(0.1f, fog.MapFogImage.radius, 3);
        Assert.Equal(new Vector2(50, 50), At(Whole + "map/ShrunkOnRing"));
    }

    [Fact]
    public void E_ClosedWholeMap_NoLongerTakesSpawnReports()
    {
        OpenWholeMap();
        PanelManager.ClosePanel("MapWholePanel");
        bool arrived = false;
        CustomMessageCallback onBorn = (type, args) => arrived = true;
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REF_BRON, onBorn);
        Push("mapEnemyOne");
        Assert.True(LoginTests.Until(() => arrived));
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REF_BRON, onBorn);
        Assert.Equal(3, Find(Whole + "map/EnemyPoints").transform.childCount);
    }

    [Fact]
    public void F_ACallbackThatUnregistersItselfLeavesTheNextOneCalled()
    {
        CustomMessageCallback first = null;
        first = (type, args) => NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REF_BRON, first);
        bool second = false;
        CustomMessageCallback after = (type, args) => second = true;
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REF_BRON, first);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REF_BRON, after);
        Push("mapEnemyOne");
        Assert.True(LoginTests.Until(() => second));
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REF_BRON, after);
    }
}
