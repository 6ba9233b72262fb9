/*
 * Shows the main player's battle record, split into solo, double and quad modes. OnStart first
 * sets the static labels, then GetPlayerPro copies every counter and the max rank from the
 * player's properties into fields. PlayerBaseInfo then draws the portrait, name and rank, and
 * OnAll shows the totals as the default tab. OnAll, OnSolo, OnDouble and OnQuad each rewrite the
 * same four manifest labels from those cached fields. The survival rate is survivors divided by
 * battles, formatted as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XLua;

[Hotfix]
public class BattleRecordPanel : UIBase
{
    /// <summary>
    /// Serialized manifest data that Init turns into the typed manifest; every manifest label below
    /// depends on Init having run.
    /// </summary>
    [UIComponentManifest(typeof(BattleRecordPanelManifest))]
    public string panelData;
    BattleRecordPanelManifest manifest;

    /// <summary>
    /// Set once in OnStart; all property reads go through this object.
    /// </summary>
    NetObject m_player;
    /// <summary>
    /// Counters are read only once, at start, so the tab handlers show a snapshot and do not
    /// refresh while the panel is open.
    /// </summary>
    int m_soloBattleTimes;
    int m_doubleBattleTimes;
    int m_quadBattleTimes;
    int m_soloKillNumber;
    int m_doubleKillNumber;
    int m_quadKillNumber;
    int m_solo_SurvivorNumber;
    int m_doubleSurvivorNumber;
    int m_quadSurvivorNumber;
    /// <summary>
    /// Never 0 after GetPlayerPro; it builds the "pubgrank_" text key and the "rank_" sprite name.
    /// </summary>
    int m_maxRank;
    /// <summary>
    /// Holds the rate from the last tab shown; each handler overwrites it before using it.
    /// </summary>
    string m_rate;

    [SerializeField]
    RecordText recordText;

    protected override void Init()
    {
        manifest = ReadManifest<BattleRecordPanelManifest>(panelData);
    }

	protected override void OnStart ()
    {
        m_player = NetObjectManager.MainPlayer;
        GetLanguageText();
        // Must run before PlayerBaseInfo, which reads m_maxRank to pick the rank text and icon.
        GetPlayerPro();
        PlayerBaseInfo();
        // Shows the combined tab by default; neither argument is read, so null is passed.
        OnAll(EventTriggerType.PointerClick, null);
	}

    protected override void GetLanguageText()
    {
        SetText(recordText.all, GetLanguageText("brp_all"));
        SetText(recordText.soloText, GetLanguageText("brp_solo"));
        SetText(recordText.doubleText, GetLanguageText("brp_double"));
        SetText(recordText.quadText, GetLanguageText("brp_quad"));
        SetText(recordText.battleTimes, GetLanguageText("Battle_Times"));
        SetText(recordText.killNumber, GetLanguageText("Kill_Number"));
        SetText(recordText.survivorNumber, GetLanguageText("Survive_Times"));
        SetText(recordText.survivorRate, GetLanguageText("Survive_Rate"));
        SetText(recordText.maxRank, GetLanguageText("Max_Rank"));
    }

    void PlayerBaseInfo()
    {
        // Photo
        int photoId = m_player.GetProperty<int>("Portrait", 0);
        FaceCfg face = ConfigManager.Get<FaceCfgLoader>().GetConfig(photoId);
        // If the portrait id has no face config, the icon is left as it was.
        if (face != null)
        {
            SetPhoto(manifest.playerIcon, face.Photo);
        }
            
        // Name
        SetText(manifest.playerName, m_player.GetProperty<string>("Name", null));

        // Grade Text
        SetText(manifest.maxRank, GetLanguageText("pubgrank_" + m_maxRank));

        // Grade Icon
        SetPhoto(manifest.gradeIcon, "rank_" + m_maxRank);
    }

    void GetPlayerPro()
    {
        m_soloBattleTimes = m_player.GetProperty<int>("Solo_BattleTimes", 0);
        m_doubleBattleTimes = m_player.GetProperty<int>("Double_BattleTimes", 0);
        m_quadBattleTimes = m_player.GetProperty<int>("Quad_BattleTimes", 0);
        
        m_soloKillNumber = m_player.GetProperty<int>("Solo_KillNumber", 0);
        m_doubleKillNumber = m_player.GetProperty<int>("Double_KillNumber", 0);
        m_quadKillNumber = m_player.GetProperty<int>("Quad_KillNumber", 0);

        m_solo_SurvivorNumber = m_player.GetProperty<int>("Solo_SurvivorNumber", 0);
        m_doubleSurvivorNumber = m_player.GetProperty<int>("Double_SurvivorNumber", 0);
        m_quadSurvivorNumber = m_player.GetProperty<int>("Quad_SurvivorNumber", 0);

        m_maxRank = m_player.GetProperty<int>("MaxRank", 0);
        
        // A stored rank of 0 is shown as rank 1, so the keys become "pubgrank_1" and "rank_1".
        if (m_maxRank == 0)
        {
            m_maxRank = 1;
        }
    }

    public void OnAll(EventTriggerType type, GameObject go)
    {
        // Totals are plain sums. With solo 10 battles and 3 survivals, double 5 and 2, quad 5 and
        // 0, this gives 20 battles and 5 survivals, so 5/20 = 0.25 shows as "25.00%".
        int battleTimes = m_soloBattleTimes + m_doubleBattleTimes + m_quadBattleTimes;
        int killNumber = m_soloKillNumber + m_doubleKillNumber + m_quadKillNumber;
        int servivorNumber = m_solo_SurvivorNumber + m_doubleSurvivorNumber + m_quadSurvivorNumber;
        SetText(manifest.battleTimes, battleTimes);
        SetText(manifest.killNumber, killNumber);
        SetText(manifest.survivorNumber, servivorNumber);
        // Without this guard a float 0/0 would give NaN, so zero battles is shown as "0.00%"
        // instead.
        if (battleTimes == 0)
        {
            m_rate = "0.00%";
        }
        else
            m_rate = ((float)servivorNumber / (float)battleTimes).ToString("0.00%");

        SetText(manifest.survivorRate, m_rate);
    }

    /// <summary>
    /// Same layout as OnAll but with solo figures only; 2 survivals in 8 battles shows "25.00%".
    /// </summary>
    public void OnSolo(EventTriggerType type, GameObject go)
    {
        SetText(manifest.battleTimes, m_soloBattleTimes);
        SetText(manifest.killNumber, m_soloKillNumber);
        SetText(manifest.survivorNumber, m_solo_SurvivorNumber);
        if (m_soloBattleTimes == 0)
        {
            m_rate = "0.00%";
        }
        else
            m_rate = ((float)m_solo_SurvivorNumber / (float)m_soloBattleTimes).ToString("0.00%");

        SetText(manifest.survivorRate, m_rate);
    }

    /// <summary>
    /// Double-mode counterpart of OnSolo, with the same zero-battle guard.
    /// </summary>
    public void OnDouble(EventTriggerType type, GameObject go)
    {
        SetText(manifest.battleTimes, m_doubleBattleTimes);
        SetText(manifest.killNumber, m_doubleKillNumber);
        SetText(manifest.survivorNumber, m_doubleSurvivorNumber);
        if (m_doubleBattleTimes == 0)
        {
            m_rate = "0.00%";
        }
        else
            m_rate = ((float)m_doubleSurvivorNumber / (float)m_doubleBattleTimes).ToString("0.00%");

        SetText(manifest.survivorRate, m_rate);
    }

    /// <summary>
    /// Quad-mode counterpart of OnSolo, with the same zero-battle guard.
    /// </summary>
    public void OnQuad(EventTriggerType type, GameObject go)
    {
        SetText(manifest.battleTimes, m_quadBattleTimes);
        SetText(manifest.killNumber, m_quadKillNumber);
        SetText(manifest.survivorNumber, m_quadSurvivorNumber);
        if (m_quadBattleTimes == 0)
        {
            m_rate = "0.00%";
        }
        else
            m_rate = ((float)m_quadSurvivorNumber / (float)m_quadBattleTimes).ToString("0.00%");

        SetText(manifest.survivorRate, m_rate);
    }
    

    /// <summary>
    /// The per-frame and event hooks are empty; the panel does nothing after OnStart until a tab
    /// handler is called.
    /// </summary>
    protected override void OnUpdate()
    {
    }

    protected override void Register()
    {
    }

    protected override void UnRegister()
    {
    }

    protected override void Destroy()
    {
    }
}
