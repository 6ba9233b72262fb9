/*
 * Animates the points gained after a match on a rank progress slider. RefreshPlayerInfo copies the
 * rank, old points, gain and band top from the DualTouchPanel, draws the old position and starts a
 * sweep. OnUpdate then runs SliderStartChage, RefreshInfoShow and RefreshRankIcon in that order
 * every frame, so the title swap reads the changeValue computed in the same frame. When the sweep
 * leaves the current band, the slider is remapped onto the neighbouring band, the title and second
 * icon switch to that rank once, and the two rank icons crossfade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class GainPointPanel : UIBase
{
    [UIComponentManifest(typeof(GainPointPanelManifest))]
    public string panelData;
    private GainPointPanelManifest manifest;

    private int m_curGainRank;//本局排名
    private int m_pubgPoint;//之前的点数
    private int m_curMaxPoint;//本局上限
    private int m_lastPoint;//上一个规则的位置

    /// <summary>
    /// Points gained this match, negative for a loss; the sweep adds it to m_pubgPoint in
    /// proportion to count.
    /// </summary>
    private int valueChage;
    /// <summary>
    /// Sweep progress from 0 to 1, advanced by half the frame time, so a full sweep lasts about two
    /// seconds; it also drives the icon alphas.
    /// </summary>
    private float count;
    private bool startChange;
    private bool isRankChange;
    private bool isRankIconChange;
    /// <summary>
    /// Band fraction reached in the last swept frame; RefreshInfoShow reads its sign to pick the
    /// neighbouring rank.
    /// </summary>
    private float changeValue;
    /// <summary>
    /// Number of title swaps done in this sweep; a swap is only requested while it is 0, so it
    /// happens at most once.
    /// </summary>
    private int stopChange;

    protected override void Init()
    {
        manifest = ReadManifest<GainPointPanelManifest>(panelData);
    }

    protected override void OnStart()
    {
    }

    public void RefreshPlayerInfo()
    {
        DualTouchPanel panel = PanelManager.GetPanel<DualTouchPanel>("DualTouchPanel");
        
        // Without an open DualTouchPanel the fields keep whatever values they held before.
        if (panel != null)
        {
            valueChage = panel.playerRankPoint;
            m_curGainRank = panel.curGainRank;
            m_pubgPoint = panel.pubgPoint;
            m_curMaxPoint = panel.curMaxPoint;
        }
        // Rank 0 means no rank data, so nothing is drawn and no sweep starts.
        if (m_curGainRank == 0)
        {
            Debug.LogError("Don't have curGainRnak information");
            return;
        }
        // The current band runs from the previous rank's NGPoint up to m_curMaxPoint, with rank 1
        // starting at 0; with a floor of 100, a top of 200 and 150 old points the slider starts at
        // 0.5.
        if(m_curGainRank == 1)
        {
            m_lastPoint = 0;
        }
        else
        {
            m_lastPoint = ConfigManager.Get<GradePointCfgLoader>().GetValue(m_curGainRank - 1).NGPoint;
        }
        
        SetPhoto(manifest.cRank,"rank_"+m_curGainRank);
        SetText(manifest.tRank, GameItemUtil.GetLanguage("pubgrank_" + m_curGainRank));
        SetText(manifest.text, valueChage);
        SetText(manifest.closeText, GameItemUtil.GetLanguage("gpp_return_lobby"));

        manifest.slider.value = (float)(m_pubgPoint - m_lastPoint)/(float)(m_curMaxPoint - m_lastPoint);

        // A reused panel starts the sweep and the title swap over.
        count = 0;
        stopChange = 0;
        startChange = true;

        float sliderValue = (float)(m_pubgPoint  + valueChage - m_lastPoint) / (float)(m_curMaxPoint - m_lastPoint);
       
        // With a gain of 60 that becomes 210, i.e. 1.1, so the icons crossfade. A drop below the
        // bottom never does this when the lower edge is zero.
        if(sliderValue >=1 || (sliderValue <0 && m_lastPoint !=0))
        {
            isRankIconChange = true;
        }
        Debug.LogError("oldPoint:  "+ m_pubgPoint + "  valueChange:  " + valueChage);
    }

    private void SliderStartChage()
    {
        if (startChange == true )
        {
            count += Time.deltaTime / 2f;
            
            // Once past 1 the sweep stops and the crossfade is switched off; the slider keeps the
            // value drawn in the previous frame.
            if (count > 1)
            {
                startChange = false;
                isRankIconChange = false;
                count = 1;
                return;
            }
           
            changeValue = (float)(m_pubgPoint + valueChage * count - m_lastPoint) / (float)(m_curMaxPoint - m_lastPoint);
            

            // Rank 1 has no lower band, so a loss below its floor just pins the slider at empty.
            if (changeValue < 0&& m_curGainRank == 1)
            {

                manifest.slider.value = 0;
                return;
            }
            if (changeValue >= 1)
            {
                // Above the top, the next rank's NGPoint becomes the new top; when no next rank
                // exists the slider stays full.
                GradePoint gradepoint = ConfigManager.Get<GradePointCfgLoader>().GetValue(m_curGainRank + 1);
          
                if (gradepoint == null)
                {
                    manifest.slider.value = 1;
                    return;
                }
                int nextBandTop = gradepoint.NGPoint;

                // Remap into the next band: with a top of 200, a next top of 300 and 250 points
                // reached, the slider shows (250 - 200) / (300 - 200) = 0.5.
                float fValue = (m_pubgPoint + valueChage * count - m_curMaxPoint);
                float fMaxValue = (nextBandTop - m_curMaxPoint);
                float value = fValue / fMaxValue;
                manifest.slider.value = value;
                if(stopChange == 0)
                {
                    isRankChange = true;
                }
                return;
            }
            else if (changeValue < 0)
            {

                // Below the floor, the lower band runs from the NGPoint of rank minus two up to
                // m_lastPoint, and the points are remapped into it the same way.
                int lowerBandFloor = ConfigManager.Get<GradePointCfgLoader>().GetValue(m_curGainRank - 2).NGPoint;

                float fValue = (m_pubgPoint + valueChage * count - lowerBandFloor);
                float fMaxValue = (m_lastPoint - lowerBandFloor);
                float value = fValue / fMaxValue;
                manifest.slider.value = value;
                if (stopChange == 0)
                {
                    isRankChange = true;
                }
                return;
            }
            
            
            manifest.slider.value = changeValue;
        }
    }

    private void RefreshInfoShow()
    {
        // The request is cleared and counted at once, so the swap runs on a single frame; only the
        // second icon and the title change, cRank keeps the old rank.
        if (isRankChange)
        {
            isRankChange = false;
            stopChange++;
            if (changeValue >= 1)
            {
                SetPhoto(manifest.nRank, "rank_" + (m_curGainRank + 1 ));
                SetText(manifest.tRank, GameItemUtil.GetLanguage("pubgrank_" + (m_curGainRank + 1 )));
                return;
            }
            else if (changeValue < 0)
            {
                SetPhoto(manifest.nRank, "rank_" + (m_curGainRank - 1 ));
                SetText(manifest.tRank, GameItemUtil.GetLanguage("pubgrank_" + (m_curGainRank - 1 )));
                return;
            }

        }
    }

    private void RefreshRankIcon()
    {
        if (isRankIconChange)
        {
            // The crossfade follows count over the whole sweep, from its start rather than from
            // the moment the band is crossed, and runs only when cRank has a CanvasGroup.
            CanvasGroup curGroup = manifest.cRank.GetComponent<CanvasGroup>();
            CanvasGroup nexGroup = manifest.nRank.GetComponent<CanvasGroup>();

            if (null != curGroup)
            {
                if (count >= 1)
                {
                    count = 1;
                }
                curGroup.alpha = 1 - count;
                nexGroup.alpha = count;
            }
        }
    }

    public void ClickExit(EventTriggerType type, GameObject go)
    {

        // The quit message goes out before the panel closes.
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLONE_QUIT);
        PanelManager.ClosePanel("GainPointPanel");
    }

    protected override void OnUpdate()
    {
        SliderStartChage();

        RefreshInfoShow();

        RefreshRankIcon();
    }

    protected override void Register()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, new GameEventCallback(ExitScene));
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ExitScene, new GameEventCallback(ExitScene));
    }

    private void ExitScene(GameEventTypes eventType, params object[] args)
    {
        PanelManager.ClosePanel("GainPointPanel");
    }
    
    protected override void Destroy()
    {
    }
}
