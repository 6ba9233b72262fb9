/*
 * Shows the defeat result screen: the main player's portrait and name, then either solo stats or a
 * team list. Init caches UI parts by path and the main player, and OnStart fills the labels and
 * portrait. The opener then calls InitPanel, which picks the solo view when team_rec has no rows
 * and the team view otherwise. DoClick opens GainPointPanel and closes this panel, and an
 * ExitScene event also closes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class FightLostPanel : UIBase
{
    /// <summary>
    /// Holds the static labels that GetLanguageText fills with localized text.
    /// </summary>
    [SerializeField]
    TextInfo textInfo;
    private Text killPeopleNum;
    private Text rankNum;
    private Text teamRankNum;
    private Text playerCoin;
    private Text playerTeamCoin;
    private GameObject onePlayerGo;
    private GameObject teamPlayerGo;
    private NetObject mPlayer;
    private SImage playerPhoto;
    private Text playerName;
    /// <summary>
    /// Four fixed team slots, looked up by path as player1 to player4.
    /// </summary>
    private Transform[] PlayerTranS = new Transform[4];
    protected override void Init()
    {
        killPeopleNum = GetTargetComponent<Text>("oneplayer/player/Text");
        rankNum = GetTargetComponent<Text>("oneplayer/message/Text");
        teamRankNum = GetTargetComponent<Text>("teamplayer/message/Text");
        playerCoin = GetTargetComponent<Text>("oneplayer/coin/Text");
        playerTeamCoin = GetTargetComponent<Text>("teamplayer/coin/Text");
        onePlayerGo = GetTargetGameObject("oneplayer");
        teamPlayerGo = GetTargetGameObject("teamplayer");
        playerPhoto = GetTargetComponent<SImage>("Image");
        playerName = GetTargetComponent<Text>("playname");
        for (int i = 0; i < PlayerTranS.Length; i++)
        {
            // Adds 1 because the child names start at player1.
            PlayerTranS[i] = GetTargetComponent<Transform>("teamplayer/player" + (i + 1));
        }
        // Captured once here; InitPanel and SetTeamPlayer read it, so InitPanel must not run
        // before Init.
        mPlayer = NetObjectManager.MainPlayer;
    }
    protected override void OnStart()
    {
        GetLanguageText();
        int photoID = mPlayer.GetProperty<int>("Portrait", 0);
        string namer = mPlayer.GetProperty<string>("Name", null);
        FaceCfg fCfg = ConfigManager.Get<FaceCfgLoader>().GetConfig(photoID);
        // If no face config is found, the portrait is left unchanged.
        if (fCfg != null)
        {
            SetPhoto(playerPhoto, fCfg.Photo);
        }
        SetText(playerName, namer);
    }

    protected override void GetLanguageText()
    {
        SetText(textInfo.oneText, GetLanguageText("flp_text_01"));
        SetText(textInfo.oneMes, GetLanguageText("flp_rank"));
        SetText(textInfo.oneCoin, GetLanguageText("flp_gold"));
        SetText(textInfo.onePlayer, GetLanguageText("flp_one_kill"));
        SetText(textInfo.oneText2, GetLanguageText("flp_text_02"));
        SetText(textInfo.teamText, GetLanguageText("flp_text_01"));
        SetText(textInfo.teamMes, GetLanguageText("flp_rank"));
        SetText(textInfo.teamCoin, GetLanguageText("flp_gold"));
        // All four team rows use the same kill label key.
        SetText(textInfo.teamPlayer, GetLanguageText("flp_team_kill"));
        SetText(textInfo.teamPlayer2, GetLanguageText("flp_team_kill"));
        SetText(textInfo.teamPlayer3, GetLanguageText("flp_team_kill"));
        SetText(textInfo.teamPlayer4, GetLanguageText("flp_team_kill"));
        SetText(textInfo.teamText2, GetLanguageText("flp_text_02"));
        SetText(textInfo.closeText, GetLanguageText("exit_BG"));
    }
    public void InitPanel(int killNum, int ranNum, int changeValue)
    {
        int teamNum = mPlayer.GetRecordRowNum("team_rec");
        // The two views are toggled together, so only one is visible: an empty team_rec selects
        // the solo view.
        SetActive(onePlayerGo, teamNum == 0);
        SetActive(teamPlayerGo, teamNum > 0);
        if (teamNum == 0)
        {
            // The kill and rank texts are assigned directly; the coin change goes through SetText.
            killPeopleNum.text = killNum.ToString();
            rankNum.text = ranNum.ToString();
            SetText(playerCoin, changeValue);
        }
        else
        {
            SetTeamPlayer();
            teamRankNum.text = ranNum.ToString();
            SetText(playerTeamCoin, changeValue);
        }
    }
    private void SetTeamPlayer()
    {
        int teamNum = mPlayer.GetRecordRowNum("team_rec");
        // The loop always covers four slots: with a team of 2, slots 0 and 1 are filled and 2 and
        // 3 hidden, and any rows past four are not shown.
        for (int i = 0; i < 4; i++)
        {
            bool isHave = i < teamNum;
            SetActive(PlayerTranS[i].gameObject, isHave);
            if (isHave)
            {
                // Each slot needs children named "name" and "Text".
                Text nameText = PlayerTranS[i].FindChild("name").GetComponent<Text>();
                Text KillText = PlayerTranS[i].FindChild("Text").GetComponent<Text>();
                // Reads columns from the team_rec row using the TEAM_REC column indices.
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
        // Closes the panel when the scene is left, so the result does not stay open.
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, ExitScene);
    }
    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ExitScene, ExitScene);
    }
    private void ExitScene(GameEventTypes eventType, params object[] args)
    {
        PanelManager.ClosePanel("FightLostPanel");
    }
    protected override void Destroy()
    {

    }

    public void DoClick(EventTriggerType type, GameObject go)
    {
        // Opens GainPointPanel before closing this one, and refreshes it only if it opened.
        GainPointPanel got = PanelManager.OpenPanel<GainPointPanel>("GainPointPanel", UILAYER.NORMAL);
        if (got != null)
        {
            got.RefreshPlayerInfo();
        }
        PanelManager.ClosePanel("FightLostPanel");
    }
}
