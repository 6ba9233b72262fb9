/*
 * Displays tutorial guides described by GuideShowArgs entries: a hand, selection frame, arrow,
 * dialogue or model indicator is placed over a UI object found by path and shown. ShowGuide only
 * queues entries; OnUpdate retries InitGuideShow each frame for entries whose guideId equals the
 * player's GuideID until all succeed, then sends the trigger message. It also keeps path-based
 * indicators on their moving targets, shows the skip button with a highlight after 0.3 s and locks
 * the target's scroll view after 0.5 s. Clicking the widget named by the finish condition sends
 * the completion message, and any GuideID change or closing of the guided panel runs
 * GuideComplete, which restores scrolling, resets state and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class GuidePanelManifest
{
    [UIManifestComment("hand")]
    public Transform m_hand;
    [UIManifestComment("selected")]
    public RectTransform m_selected;
    [UIManifestComment("arrow")]
    public Transform m_arrow;
    [UIManifestComment("dialogue")]
    public Transform m_dialogue;
    [UIManifestComment("model")]
    public UIModel m_model;
    [UIManifestComment("skip_button")]
    public TriggerListener m_skip_button;
    [UIManifestComment("guideBg")]
    public RectTransform m_guideBg;
}

/// <summary>
/// One indicator following one target; OnUpdate re-places the indicator's parent at the target's
/// position plus these offsets every frame.
/// </summary>
public class CheckPosition
{
    public Transform m_guideObject;
    public Transform m_targetObject;
    public float m_offsetRight;
    public float m_offsetUp;
}

public class GuidePanel : UIBase
{
    [UIComponentManifest(typeof(GuidePanelManifest))]
    public string panelData;
    private GuidePanelManifest m_manifest;

    private bool is_need_check = false; //是否检查界面节点
    private bool is_need_show_skip = false; //是否需要检测显示skip按钮与背景
    /// <summary>
    /// Seconds since the guide asked for a skip button; the button and highlight appear from 0.3 s
    /// on.
    /// </summary>
    private float show_guide_time = 0f; //计时显示大蓝按钮的时间
    /// <summary>
    /// Seconds counted after every entry has been shown; scrolling is locked at 0.5 s.
    /// </summary>
    private float show_guide_time_1 = 0f; //计时设置滑动的时间

    /// <summary>
    /// Set once the lock has been attempted, so it is tried only once per guide even when no scroll
    /// view is found.
    /// </summary>
    private bool is_have_set_slide = false; //是否已经设置了左滑

    /// <summary>
    /// ShowGuide appends and only GuideComplete clears, so entries of other guide IDs stay here and
    /// are skipped by the GuideID filter.
    /// </summary>
    private List<GuideShowArgs> curGuideShowList = new List<GuideShowArgs>();//当前一个导引的展示情况
    /// <summary>
    /// First path segment of the last processed target, such as "ShopPanel" for
    /// "ShopPanel/List/Item"; the guide ends when a panel of this name is no longer open.
    /// </summary>
    private string curGuidePanelName = string.Empty; //设置当前界面显示Panel名字

    /// <summary>
    /// True when that panel name begins with "City".
    /// </summary>
    public bool is_have_city_guide
    {
        get
        {
            return this.curGuidePanelName.StartsWith("City");
        }
    }

    /// <summary>
    /// Filled by type 2 targets in ParseGuideObjType and emptied only in GuideComplete.
    /// </summary>
    private List<CheckPosition> m_checkList = new List<CheckPosition>(); //需要实时检测的集中需要指向对象 

    /// <summary>
    /// Target path of the first matching entry, kept for the whole guide; SetSlide starts its
    /// search from it.
    /// </summary>
    private string curGuideObjArgs = string.Empty;
    /// <summary>
    /// Scroll axes saved when locking and written back on restore.
    /// </summary>
    private bool is_old_vertical = true;
    private bool is_old_horizontal = true;

    protected override void Init()
    {
        m_manifest = ReadManifest<GuidePanelManifest>(panelData);
        // Skipping only sends a message; the panel closes later through a GuideID change or the
        // guided panel closing.
        SetButton(m_manifest.m_skip_button, EventTriggerType.PointerClick, SendSkipGuide) ;
    }

    protected override void OnStart()
    {
        // Only the flags and timers are reset here; the entry and tracking lists keep their
        // contents.
        is_need_show_skip = false;
        is_have_set_slide = false;
        show_guide_time = 0;
        show_guide_time_1 = 0;
    }

    //发送跳过导引协议
    public void SendSkipGuide(EventTriggerType type, GameObject go)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_SKIP_GUIDE);
    }

    //显示导引
    public void ShowGuide(List<GuideShowArgs> list)
    {
        // Nothing is shown here; OnUpdate shows the entries, so a target that appears later can
        // still be found on a later frame.
        is_need_check = true;
        for (int i = 0; i < list.Count; i++)
        {
            curGuideShowList.Add(list[i]);
        }
        
    }
    //初始化导引展示
    private bool InitGuideShow(GuideShowArgs curGuideShowArgs)
    {
        int showType = curGuideShowArgs.showType;
        int guideObjType = curGuideShowArgs.guideObjType;
        string guideObjArgs = curGuideShowArgs.guideObjArgs;
        float offsetRight = curGuideShowArgs.offsetRight;
        float offsetUp = curGuideShowArgs.offsetUp;

        float width = curGuideShowArgs.width;
        float height = curGuideShowArgs.height;

        int isRotate = curGuideShowArgs.isRotate;
        int isNeedTween = curGuideShowArgs.isNeedTween;

        int isNeedSkip = curGuideShowArgs.isNeedSkip;
        string content = curGuideShowArgs.content;
        // Split always returns at least one element, so the panel name is updated even when the
        // target check below fails; an empty path yields an empty name.
        string[] strArray = guideObjArgs.Split('/');
        if (strArray.Length > 0)
        {
            curGuidePanelName = strArray[0];
        }
        if (!CheckGuideObject(guideObjType, guideObjArgs))
        {
            return false;
        }
        // Once requested, the skip button stays pending until GuideComplete clears the flag.
        if (isNeedSkip > 0 && !is_need_show_skip)
        {
            is_need_show_skip = true;
        }
        switch (showType)
        {
            case (int)ShowTypeEnum.ShowTypeHand:
                HandGuide(guideObjType, guideObjArgs, offsetRight, offsetUp);
                m_manifest.m_hand.gameObject.SetActive(true);
                break;
            case (int)ShowTypeEnum.ShowTypeSelected:
                // The frame is sized to width by height and, when a tween is requested, pulses
                // between 1.02 and 1 scale; otherwise its tween is reset.
                m_manifest.m_selected.sizeDelta = new Vector2(width, height);
                SelectedGuide(guideObjType, guideObjArgs, offsetRight, offsetUp);
                m_manifest.m_selected.gameObject.SetActive(true);
                List<Vector2> selectedScaleList = new List<Vector2>();
                selectedScaleList.Add(new Vector2(1.02f, 1.02f));
                selectedScaleList.Add(new Vector2(1f,1f));
                SimpleTween selectedTween =m_manifest.m_selected.GetComponent<SimpleTween>();
                if (isNeedTween>0)
                {
                    selectedTween.SetTweenScale(selectedScaleList);
                    selectedTween.Play();
                }
                else
                {
                    selectedTween.Reset();
                }
                break;
            case (int)ShowTypeEnum.ShowTypeArrow:
                ArrowGuide(guideObjType, guideObjArgs, offsetRight, offsetUp);
                m_manifest.m_arrow.gameObject.SetActive(true);
                // The arrow moves 30 units out along the direction chosen by isRotate and back,
                // and is turned by 90 degrees times isRotate; isRotate 1 gives (0, 30) and 90
                // degrees, while values outside 0 to 3 leave only the two zero points.
                List<Vector2> positionList = new List<Vector2>();
                positionList.Add(new Vector2(0, 0));
                if (isRotate == 0)
                {
                    positionList.Add(new Vector2(30, 0));
                }
                else if (isRotate == 1)
                {
                    positionList.Add(new Vector2(0, 30));
                }
                else if (isRotate == 2)
                {
                    positionList.Add(new Vector2(-30, 0));
                }
                else if (isRotate == 3)
                {
                    positionList.Add(new Vector2(0, -30));
                }
                positionList.Add(new Vector2(0, 0));
                SimpleTween arrowTween = m_manifest.m_arrow.GetComponent<SimpleTween>();
                if (isNeedTween > 0)
                {
                    arrowTween.SetTweenPosition(positionList);
                    arrowTween.Play();
                }
                else
                {
                    arrowTween.Reset();
                }
                m_manifest.m_arrow.localRotation = Quaternion.Euler(0, 0, 90 * isRotate);
                break;
            case (int)ShowTypeEnum.ShowTypeDialogue:
                RectTransform dialogueBg = m_manifest.m_dialogue.FindChild("dialogue_bg").GetComponent<RectTransform>();
                RectTransform dialogueText = m_manifest.m_dialogue.FindChild("dialogue_Text").GetComponent<RectTransform>();
                // The background is 70 wider and 15 taller than the text, so a 200 by 50 text gets
                // a 270 by 65 background; only the background is rotated, the text stays upright.
                dialogueBg.sizeDelta = new Vector2(width + 70, height + 15);
                dialogueText.sizeDelta = new Vector2(width, height);
                DiaLogueGuide(guideObjType, guideObjArgs, offsetRight, offsetUp);
                SetText(dialogueText, GameItemUtil.GetLanguage(content));
                m_manifest.m_dialogue.gameObject.SetActive(true);
                List<Vector2> dialgueList = new List<Vector2>();
                dialgueList.Add(new Vector2(0, 0));
                if (isRotate == 0)
                {
                    dialgueList.Add(new Vector2(30, 0));
                }
                else if (isRotate == 1)
                {
                    dialgueList.Add(new Vector2(0, 30));
                }
                else if (isRotate == 2)
                {
                    dialgueList.Add(new Vector2(-30, 0));
                }
                else if (isRotate == 3)
                {
                    dialgueList.Add(new Vector2(0, -30));
                }
                dialgueList.Add(new Vector2(0, 0));
                SimpleTween diaogueTween = m_manifest.m_dialogue.GetComponent<SimpleTween>();
                if (isNeedTween > 0)
                {
                    diaogueTween.SetTweenPosition(dialgueList);
                    diaogueTween.Play();
                }
                else
                {
                    diaogueTween.Reset();
                }
                dialogueBg.localRotation = Quaternion.Euler(0, 0, 90 * isRotate);
                break;
            case (int)ShowTypeEnum.ShowTypeModel:
                ModelGuide(guideObjType, guideObjArgs, offsetRight, offsetUp);
                m_manifest.m_model.gameObject.SetActive(true);
                // The model indicator shows a fresh NetObject built from a fixed config ID.
                NetObject netData = new NetObject();
                netData.SetConfigID(1001);
                m_manifest.m_model.ChangeNetObjModel(netData);
                break;
        }
        // True as soon as the target check passes, whatever the showType, including values that
        // show nothing.
        return true;
    }

  
     //设置左滑右滑
    private GameObject slideObject;
    /// <summary>
    /// True while the scroll view is locked.
    /// </summary>
    private bool is_set_slide = false;
    private void SetSlide(bool is_slide)
    {
        // A second lock is skipped so the saved axes are not overwritten with the false values set
        // by the first.
        if (is_set_slide && !is_slide)
        {
            return;
        }
        
        

        // Restoring reuses the remembered object even if the target has since become inactive;
        // locking searches by path and needs an active object.
        GameObject go = is_slide && null != slideObject ? slideObject : GameObject.Find(curGuideObjArgs);
        if (null == go || (!is_slide && !go.activeSelf))
        {
            return;
        }       

        LoopVerticalScrollView verticalScrollView = go.GetComponent<LoopVerticalScrollView>();
        ScrollRect scrollRect = go.GetComponent<ScrollRect>();
        // Walks up the parents until one carries either scroll component; reaching the root
        // without one leaves scrolling untouched.
        while (null == verticalScrollView && null == scrollRect)
        {
            Transform parentTra = go.transform.parent;
            if (null == parentTra)
            {
                return;
            }
            go = parentTra.gameObject;
            verticalScrollView = go.GetComponent<LoopVerticalScrollView>();
            scrollRect = go.GetComponent<ScrollRect>();
        }
        slideObject = go;

        if (is_slide)
        {
            if (null != verticalScrollView)
            {
                verticalScrollView.horizontal = is_old_horizontal;
                verticalScrollView.vertical = is_old_vertical;
            }
            if (null != scrollRect)
            {
                scrollRect.horizontal = is_old_horizontal;
                scrollRect.vertical = is_old_vertical;
            }
            is_set_slide = false;
        }
        else
        {
            // When both components are present, the ScrollRect axes overwrite the saved ones, so
            // both are later restored to the ScrollRect values.
            if (null != verticalScrollView)
            {
                is_old_horizontal = verticalScrollView.horizontal;
                is_old_vertical = verticalScrollView.vertical;

                verticalScrollView.horizontal = false;
                verticalScrollView.vertical = false;
            }
            if (null != scrollRect)
            {
                is_old_horizontal = scrollRect.horizontal;
                is_old_vertical = scrollRect.vertical;

                scrollRect.horizontal = false;
                scrollRect.vertical = false;
            }
            is_set_slide = true;
        }       
    }

    //文字指引
    private void DiaLogueGuide(int guide_obj_type, string guide_obj_args, float offset_right, float offset_up)
    {
        ParseGuideObjType(guide_obj_type,guide_obj_args,m_manifest.m_dialogue.gameObject, offset_right, offset_up);
    }
    //框指引
    private void SelectedGuide(int guide_obj_type, string guide_obj_args, float offset_right, float offset_up)
    {
        ParseGuideObjType(guide_obj_type, guide_obj_args, m_manifest.m_selected.gameObject, offset_right, offset_up);
    }
    //手指引
    private void HandGuide(int guide_obj_type, string guide_obj_args, float offset_right, float offset_up)
    {
        ParseGuideObjType(guide_obj_type, guide_obj_args, m_manifest.m_hand.gameObject, offset_right, offset_up);
    }
    //箭头指引
    private void ArrowGuide(int guide_obj_type, string guide_obj_args, float offset_right, float offset_up)
    {
        ParseGuideObjType(guide_obj_type, guide_obj_args, m_manifest.m_arrow.gameObject, offset_right, offset_up);
    }
    //模型指引
    private void ModelGuide(int guide_obj_type, string guide_obj_args, float offset_right, float offset_up)
    {
        ParseGuideObjType(guide_obj_type, guide_obj_args, m_manifest.m_model.gameObject, offset_right, offset_up);
    }
    
    /// <summary>
    /// Only types 2 and 3 move anything, and both move the indicator's parent rather than the
    /// indicator itself.
    /// </summary>
    private void ParseGuideObjType(int guide_obj_type, string guide_obj_args, GameObject go, float offset_right, float offset_up)
    {        
        switch (guide_obj_type)
        {
            case 0: //Item guide
                break;
            case 1: //UI Widget Guide
                break;
            case 2: //UI Guide Transform
                // The target's world position is converted into this panel's local space; a target
                // at (100, -40) with offsets 20 and 10 puts the parent at (120, -30).
                Transform tra = GameObject.Find(guide_obj_args).transform;
                Vector3 pos = cacheTransform.InverseTransformPoint(tra.position);              
                go.transform.parent.localPosition = new Vector3(pos.x + offset_right, pos.y + offset_up, pos.z);

                // Every call with type 2 appends another tracking entry for the indicator.
                CheckPosition checkPosition = new CheckPosition();
                checkPosition.m_guideObject = go.transform;
                checkPosition.m_targetObject = tra;
                checkPosition.m_offsetRight = offset_right;
                checkPosition.m_offsetUp = offset_up;
             
                m_checkList.Add(checkPosition);
                break;
            case 3: //ui center
                go.transform.parent.localPosition = Vector3.zero;
                break;
            case 4:
                break;
            default:
                //Scene Guide 默认
                break;
        }
    }

    //检验显示的东西是否存在
    bool CheckGuideObject(int guide_obj_type, string guide_obj_args)
    {
        // An empty path fails for every type; type 2 needs an active object found by path, types
        // 0, 1, 3, 4, 5 and 8 pass, and any other type fails and keeps the check running.
        if (string.IsNullOrEmpty(guide_obj_args))
            return false;
        switch (guide_obj_type)
        {
            case 0: //item guide
                return true;
            case 1: //UI widget guide
                return true;
            case 2: //Ui Guide
                GameObject go = GameObject.Find(guide_obj_args);
                if (null != go && go.activeSelf)
                {
                    return true;
                }
                break;
            case 3: //UI Center
                return true;
            case 4:
                return true;
            case 5:
            case 8:
                return true;
        }
        return false;
    }
    

    /// <summary>
    /// Not time-based: the same name is ignored until GuideComplete clears it, and while it is
    /// empty an empty name is ignored too.
    /// </summary>
    private string lastClickWidgetName = string.Empty; //上一次触发的点击事件名称
    //点击按钮的事件回调
    void OnClickWidgetEvent(GameEventTypes eventType, params object[] args)
    {
        string widgetName = GameConvert.StringConvert(args[0]);       
        if (lastClickWidgetName.Equals(widgetName))//防止短时间快速触发
        {
            return;
        }
        int guideId = EntityManager.MainPlayer.NetObject.GetProperty<int>("GuideID");
        ConditionCfg curCondition = ConfigManager.Get<GuideFinishCoditionLoader>().GetConditionCfgByKey(guideId);
        if(curCondition == null)
        {
            return;
        }
        // Contains does a substring test, so a widget name that is part of the condition name
        // matches, such as "BuyButton" for "ShopPanel/BuyButton".
        if(!curCondition.ClickWidgetName.Contains(widgetName))
        {//如果当前的点击事件不和当前的完成条件的名字相符合
            return;
        }
        if (!PanelManager.IsOpen("GuidePanel"))
        {//导引界面未打开时不执行任何操作
            return;
        }
        // The name is recorded only after every check has passed, so rejected clicks never block a
        // later valid one.
        lastClickWidgetName = widgetName;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_COMPLETE_GUIDE);      
    }

    //属性改变事件回调
    void OnPropertyChange(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            // Any change of GuideID ends the current guide, whatever the new value is.
            case "GuideID":
                GuideComplete();
                break;
        }
    }
    //关闭导引界面并设置默认值
    void GuideComplete()
    {
        curGuideShowList.Clear();
        m_checkList.Clear();

        m_manifest.m_arrow.gameObject.SetActive(false);
        m_manifest.m_dialogue.gameObject.SetActive(false);
        m_manifest.m_hand.gameObject.SetActive(false);
        m_manifest.m_selected.gameObject.SetActive(false);
        m_manifest.m_model.gameObject.SetActive(false);
        m_manifest.m_skip_button.gameObject.SetActive(false);
        m_manifest.m_guideBg.gameObject.SetActive(false);

        is_need_show_skip = false;
        is_have_set_slide = false;
        show_guide_time = 0;
        show_guide_time_1 = 0;
        this.lastClickWidgetName = string.Empty;

        // Scrolling is restored before closing. The locked object is restored directly.
        if (null != slideObject)
        {
            SetSlide(true);
        }
        // The next guide locks the scroll view under its own target.
        curGuideObjArgs = string.Empty;
        slideObject = null;

        PanelManager.ClosePanel("GuidePanel");
    }

    protected override void OnUpdate()
    {
        //计时到一定时间显示大蓝框
        if (is_need_show_skip)
        {
            show_guide_time += Time.deltaTime;
            // Retried every frame until the condition widget exists with a RectTransform; the
            // timer keeps growing meanwhile.
            if (show_guide_time >= 0.3)
            {
                int guideId = EntityManager.MainPlayer.NetObject.GetProperty<int>("GuideID");
                ConditionCfg curCondition = ConfigManager.Get<GuideFinishCoditionLoader>().GetConditionCfgByKey(guideId);
                if (curCondition != null)
                {
                    GameObject widgetObject = GameObject.Find(curCondition.ClickWidgetName);
                    RectTransform rectTra = null != widgetObject ? widgetObject.GetComponent<RectTransform>() : null;
                    if (null != rectTra)
                    {
                        m_manifest.m_skip_button.gameObject.SetActive(true);
                        m_manifest.m_guideBg.gameObject.SetActive(true);
                        m_manifest.m_guideBg.GetComponent<UIGuideRect>().PlayGuide(rectTra);
                        is_need_show_skip = false;
                    }
                }

            }
        }

        //每帧检测更新需要实时更新的指引元素 
        for (int i = 0; i < m_checkList.Count; i++)
        {
            CheckPosition curCheckPos = m_checkList[i];
            Vector3 targetPos = cacheTransform.InverseTransformPoint(curCheckPos.m_targetObject.position);
            // The indicator is zeroed inside its parent so the offsets are applied through the
            // parent alone.
            curCheckPos.m_guideObject.localPosition = Vector3.zero;
            curCheckPos.m_guideObject.parent.localPosition = new Vector3(targetPos.x + curCheckPos.m_offsetRight, targetPos.y + curCheckPos.m_offsetUp, targetPos.z);
        }


        //主动获取后端数据检测当前界面显示       
        if (is_need_check)//检查节点
        {
            // If no entry matches the current GuideID, the flag stays true and the trigger is sent
            // at once.
            bool allShown = true;
            int curGuideID = EntityManager.MainPlayer.NetObject.GetProperty<int>("GuideID");
            for (int i = 0; i < curGuideShowList.Count; i++)
            {
                GuideShowArgs curGuideShow = curGuideShowList[i];
                if (curGuideID != curGuideShow.guideId)
                {//筛选出创建的节点
                    continue;
                }
                // One failure keeps is_need_check set, so all matching entries are initialised
                // again next frame.
                if (!InitGuideShow(curGuideShow))
                {
                    allShown = false;
                }
                //记录相关状态
                if (string.IsNullOrEmpty(curGuideObjArgs))
                {
                    curGuideObjArgs = curGuideShow.guideObjArgs;
                }
            }
            if (allShown)
            {//开始触发指引效果
                //触发指引节点创建时的指引，如音效的播放等
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_TRIGGER_GUIDE);
                is_need_check = false;
            }
        }
        else
        {
            //导引所在界面关闭时结束导引
            if (!PanelManager.IsOpen(curGuidePanelName))
            {
                GuideComplete();
            }

            if (!is_have_set_slide)
            {                
                show_guide_time_1 += Time.deltaTime;
                // Locking waits 0.5 s and needs a target path to search from.
                if (show_guide_time_1 >= 0.5 && !string.IsNullOrEmpty(curGuideObjArgs))
                {
                    SetSlide(false);
                    is_have_set_slide = true;
                }
            }
        }

    }

    protected override void Register()
    {
        // Both subscriptions are taken on Register and removed on UnRegister, against the same
        // main player object.
        GameEventManager.RegisterEvent(GameEventTypes.ClickWidget, OnClickWidgetEvent);
        EntityManager.MainPlayer.NetObject.RegisterPropertyChange(OnPropertyChange);
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ClickWidget, OnClickWidgetEvent);
        EntityManager.MainPlayer.NetObject.UnregisterPropertyChange(OnPropertyChange);
    }

}
