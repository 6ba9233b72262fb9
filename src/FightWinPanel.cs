/*
 * Shows the victory result screen: portrait, name, and either solo kill and coin totals or a
 * four-slot team list. Init reads the manifest and caches the team objects and the main player.
 * OnStart fills the localized labels and portrait. The opener then calls InitPanel, which picks
 * the view based on whether team_rec has rows. DoClick opens GainPointPanel and closes this panel,
 * and an ExitScene event also closes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UI references that FightWinPanel's Init fills from panelData.
/// </summary>
public class FightWinPanelManifest
{
    [UIManifestComment("自己杀人个数")]
    public Text OnePlayerkillNumtext;

    [UIManifestComment("PlayerPhoto")]
    public SImage playerPhoto;

    [UIManifestComment("PlayerName")]
    public Text playerName;

    [UIManifestComment("PlayerCoin")]
    public Text playerCoin;
}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class FightWinPanel : UIBase
{
    /// <summary>
    /// Serialized manifest data that Init parses into manifest.
    /// </summary>
    [UIComponentManifest(typeof(FightWinPanelManifest))]
    public string panelData;
    private FightWinPanelManifest manifest;
    private NetObject mPlayer;
    /// <summary>
    /// The team coin text is looked up by path, unlike the solo fields, which come from the
    /// manifest.
    /// </summary>
    private Text playerTeamCoin;
    private GameObject onePlayerGo;
    private GameObject teamPlayerGo;
    [SerializeField]
    TextInfo textInfo;
    /// <summary>
    /// Team slots player1 to player4 under teamplayer.
    /// </summary>
    private Transform[] PlayerTranS = new Transform[4];
    protected override void Init()
    {
        manifest = this.ReadManifest<FightWinPanelManifest>(panelData);
        mPlayer = NetObjectManager.MainPlayer;
        onePlayerGo = GetTargetGameObject("oneplayer");
        teamPlayerGo = GetTargetGameObject("teamplayer");
        playerTeamCoin = GetTargetComponent<Text>("teamplayer/coin/Text");
        for (int i = 0; i < PlayerTranS.Length; i++)
        {
            // Adds 1 because the slot names start at player1.
            PlayerTranS[i] = GetTargetComponent<Transform>("teamplayer/player" + (i + 1));
        }
    }
    protected override void OnStart()
    {
        GetLanguageText();
        int photoID = mPlayer.GetProperty<int>("Portrait", 0);
        string namer = mPlayer.GetProperty<string>("Name", null);
        FaceCfg fCfg = ConfigManager.Get<FaceCfgLoader>().GetConfig(photoID);
        // If no face config matches the portrait ID, the photo is left as is.
        if (fCfg != null)
        {
            SetPhoto(manifest.playerPhoto, fCfg.Photo);
        }
        SetText(manifest.playerName, namer);
    }

    protected override void GetLanguageText()
    {
        SetText(textInfo.oneText, GetLanguageText("fwp_text_01"));
        SetText(textInfo.oneMes, GetLanguageText("fwp_rank"));
        SetText(textInfo.oneCoin, GetLanguageText("fwp_gold"));
        SetText(textInfo.onePlayer, GetLanguageText("fwp_one_kill"));
        SetText(textInfo.oneText2, GetLanguageText("fwp_text_02"));
        SetText(textInfo.teamText, GetLanguageText("fwp_text_01"));
        SetText(textInfo.teamMes, GetLanguageText("fwp_rank"));
        SetText(textInfo.teamCoin, GetLanguageText("fwp_gold"));
        // All four team rows use the same kill label key.
        SetText(textInfo.teamPlayer, GetLanguageText("fwp_team_kill"));
        SetText(textInfo.teamPlayer2, GetLanguageText("fwp_team_kill"));
        SetText(textInfo.teamPlayer3, GetLanguageText("fwp_team_kill"));
        SetText(textInfo.teamPlayer4, GetLanguageText("fwp_team_kill"));
        SetText(textInfo.teamText2, GetLanguageText("fwp_text_02"));
        SetText(textInfo.closeText, GetLanguageText("exit_BG"));
    }
    /// <summary>
    /// Needs mPlayer and the cached objects from Init. Unlike the lost panel's InitPanel, it takes
    /// no rank.
    /// </summary>
    public void InitPanel(int killnum, int changeValue)
    {
        int teamNum = mPlayer.GetRecordRowNum("team_rec");
        // Exactly one of the two views ends up active, chosen by whether team_rec has any rows.
        SetActive(onePlayerGo, teamNum == 0);
        SetActive(teamPlayerGo, teamNum > 0);
        if (teamNum == 0)
        {
            SetText(manifest.OnePlayerkillNumtext, killnum);
            SetText(manifest.playerCoin, changeValue);
        }
        else
        {
            SetTeamPlayer();
            SetText(playerTeamCoin, changeValue);
        }
    }
    private void SetTeamPlayer()
    {
        int teamNum = mPlayer.GetRecordRowNum("team_rec");
        // Always covers four slots and hides those beyond the team size; rows past four are never
        // displayed.
        for (int i = 0; i < 4; i++)
        {
            bool isHave = i < teamNum;
            SetActive(PlayerTranS[i].gameObject, isHave);
            if (isHave)
            {
                // Each slot needs children named "name" and "Text".
                Text nameText = PlayerTranS[i].FindChild("name").GetComponent<Text>();
                Text KillText = PlayerTranS[i].FindChild("Text").GetComponent<Text>();
                string name = GameConvert.StringConvert(mPlayer.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_NAME));
                int killNum = GameConvert.IntConvert(mPlayer.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_KILLNUM));
                SetText(nameText, name);
                SetText(KillText, killNum);
            }
        }
    }
    protected override void OnUpdate()
    {

    }
    protected override void Register()
    {
        // Closes the panel when the scene is left.
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, ExitScene);
    }
    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ExitScene, ExitScene);
    }
    private void ExitScene(GameEventTypes eventType, params object[] args)
    {
        PanelManager.ClosePanel("FightWinPanel");
    }
    protected override void Destroy()
    {

    }

    public void DoClick(EventTriggerType type, GameObject go)
    {
        // Opens GainPointPanel first and refreshes it only if the open returned a panel, then
        // closes this one.
        GainPointPanel got = PanelManager.OpenPanel<GainPointPanel>("GainPointPanel", UILAYER.NORMAL);
        if (got != null)
        {
            got.RefreshPlayerInfo();
        }
        PanelManager.ClosePanel("FightWinPanel");
    }
}
