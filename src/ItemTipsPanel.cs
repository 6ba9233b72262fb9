/*
 * Fills a scrollable tips panel for items, equipment, souls, runes or skills, and runs actions
 * that the caller supplies from its buttons. A ShowItemTips overload first stores button names and
 * callbacks. RefreshPanel then hides every optional section, and one of the Init or Show methods
 * fills the panel from config loaders and, for network objects, from live properties and the
 * AddPropRec record. ItemMainID holds the last shown ID, which the resolve and link buttons read
 * later. Each button handler runs the callback at its fixed position, empties the list and closes
 * the panel; the link button opens a list of hyperlink events built from the item's HrefEvent
 * string.
 */
using System;
using System.Collections.Generic;
using XLua;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// Widgets that ItemTipsPanel reads from panelData; each tip text has a matching ContentSizeFitter,
/// which is laid out again after its text changes.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ItemTipsPanelManifest
{
    [UIManifestComment("道具名称")]
    public Text item_name;
    [UIManifestComment("道具图片")]
    public SImage item_icon;
    [UIManifestComment("道具框")]
    public SImage item_frame;
    [UIManifestComment("道具等级")]
    public Text item_level;
    [UIManifestComment("道具类型")]
    public Text item_type;
    [UIManifestComment("道具tips第一段文字")]
    public Text item_tips_1;
    [UIManifestComment("道具tips第二段文字")]
    public Text item_tips_2;
    [UIManifestComment("道具tips第三段文字")]
    public Text item_tips_3;
    [UIManifestComment("道具tips第一段文字")]
    public ContentSizeFitter item_size_1;
    [UIManifestComment("道具tips第二段文字")]
    public ContentSizeFitter item_size_2;
    [UIManifestComment("道具tips第三段文字")]
    public ContentSizeFitter item_size_3;
    [UIManifestComment("获取途径")]
    public TriggerListener hrefEventTrigger;
    //获取途径弹出界面
    public Transform hrefEventPanel;
    /// <summary>
    /// Each child is one hyperlink row: DoHrefEvent fills child i from the i-th event ID, and
    /// OnHrefEventClick maps a clicked child's sibling index back to that ID.
    /// </summary>
    public Transform hrefEventContent;

    public TriggerListener m_btnUse;
    public TriggerListener m_btnResolve;
    public TriggerListener m_btnPuton;
    public TriggerListener m_btnPutoff;
    public TriggerListener m_btnUpgrade;
    public TriggerListener m_btnExit;
    /// <summary>
    /// SetButtonCallBack activates and labels its children in order, so it needs at least as many
    /// children as there are button names, because GetChild throws past the end.
    /// </summary>
    public Transform btns;
    public Transform propName;
    public Transform resolveName;
    public Transform resolveValue;
    public Text resolveNum;
    public Text prop;
    public ContentSizeFitter prop_fitter;
    /// <summary>
    /// Every fill method except ShowSkill ends by calling SortChild on this.
    /// </summary>
    public ScrollViewContent scrollContent;
}

public class ItemTipsPanel : UIBase
{
    [UIComponentManifest(typeof(ItemTipsPanelManifest))]
    public string panelData;

    ItemTipsPanelManifest manifest;
    /// <summary>
    /// Cached in Init because InitEquipTips, GetSoulResolveCoin and InitSoulItem all read soul
    /// configs.
    /// </summary>
    SoulMainCfgLoader m_soulMainCfgLoader;

    //道具ID为了读取对应的数据
    private int ItemMainID;
    /// <summary>
    /// Handlers read fixed positions: 0 is use, 1 resolve, 2 put on, 3 put off and 4 upgrade.
    /// SetButtonCallBack replaces it with the caller's list, and each closing handler empties it.
    /// </summary>
    private List<TipsCallBack> m_callBackList = new List<TipsCallBack>();
    /// <summary>
    /// Event IDs from the current item's HrefEvent, in the same order as the rows of
    /// hrefEventContent.
    /// </summary>
    private List<int> hrefEventList = new List<int>();

    protected override void Init()
    {
        manifest = ReadManifest<ItemTipsPanelManifest>(panelData);

        m_soulMainCfgLoader = ConfigManager.Get<SoulMainCfgLoader>();

        // Each button is bound once here; what it does later depends only on m_callBackList and
        // ItemMainID at the time of the click.
        SetButton(manifest.m_btnUse, EventTriggerType.PointerClick, DoItemUse);
        SetButton(manifest.m_btnResolve, EventTriggerType.PointerClick, DoItemResolve);
        SetButton(manifest.m_btnPuton, EventTriggerType.PointerClick, DoItemPuton);
        SetButton(manifest.m_btnPutoff, EventTriggerType.PointerClick, DoItemPutoff);
        SetButton(manifest.m_btnUpgrade, EventTriggerType.PointerClick, DoItemUpgrade);
        SetButton(manifest.m_btnExit, EventTriggerType.PointerClick, DoCloseThisPanel);
        SetButton(manifest.hrefEventTrigger, EventTriggerType.PointerClick, DoHrefEvent);
    }

    private void InitItemTips(ItemMainCfg itemCfg, int price = 0)
    {
        //图标、背景
        SetPhoto(manifest.item_icon, itemCfg.Photo);
        // Colors of 1 or less share the first frame, so Color 0 gives quality_1 and Color 3 gives
        // quality_3; the name text uses the same clamped value.
        SetPhoto(manifest.item_frame, string.Format("quality_{0}", itemCfg.Color <= 1 ? 1 : itemCfg.Color));

        //道具名称
        SetTextForColor(manifest.item_name, GameItemUtil.GetLanguage(string.Format("name_{0}", itemCfg.ID)), itemCfg.Color<=1 ? 1:itemCfg.Color);

        #region 道具等级&类型
        SetItemBaseTips(itemCfg.ItemBaseTips);
        #endregion

        #region 道具描述&掉落来源
        SetItemDesAndDrop(itemCfg.ItemFunctionTips);
        #endregion

        if (m_callBackList.Count <= 0)
        {
            // The link trigger shows only when no action buttons were given and the config lists
            // link events; otherwise it stays hidden from RefreshPanel.
            SetObjectActive(manifest.hrefEventTrigger.gameObject, !string.IsNullOrEmpty(itemCfg.HrefEvent));
        }

        manifest.scrollContent.SortChild();
    }

    private void SetItemBaseTips(string str)
    {
        // Empty base tips clear both level and type, so no text is left over from an earlier item.
        if (string.IsNullOrEmpty(str))
        {
            SetText(manifest.item_level, string.Empty);
            SetText(manifest.item_type, string.Empty);
            return;
        }
        else
        {
            ItemBaseTips(str);
        }
    }
    private void ItemBaseTips(string str)
    {
        // The comma list gives the type key first and an optional level key second: "a,b" sets
        // type a and level b, while three or more parts set neither.
        string[] data = str.Split(',');
        switch (data.Length)
        {
            case 1:
                SetText(manifest.item_type, GameItemUtil.GetLanguage(data[0]));
                break;
            case 2:
                SetText(manifest.item_type, GameItemUtil.GetLanguage(data[0]));
                SetText(manifest.item_level, GameItemUtil.GetLanguage(data[1]));
                break;
        }
    }

    private void SetItemDesAndDrop(string str)
    {
        // With no function tips, all three tip texts stay hidden from RefreshPanel.
        if (string.IsNullOrEmpty(str))
        {
            return;
        }

        string[] strArray = str.Split(',');
        // Each comma part fills one tip text in order, up to three, and four or more parts show
        // none. SetLayoutVertical runs after each text so that its fitter resizes to the new
        // content.
        switch (strArray.Length)
        {
            case 1:
                SetObjectActive(manifest.item_tips_1.gameObject, true);
                SetText(manifest.item_tips_1, GetLanguage(strArray[0]));
                manifest.item_size_1.SetLayoutVertical();
                break;
            case 2:
                SetObjectActive(manifest.item_tips_1.gameObject, true);
                SetObjectActive(manifest.item_tips_2.gameObject, true);
                SetText(manifest.item_tips_1, GetLanguage(strArray[0]));
                manifest.item_size_1.SetLayoutVertical();
                SetText(manifest.item_tips_2, GetLanguage(strArray[1]));
                manifest.item_size_2.SetLayoutVertical();
                break;
            case 3:
                SetObjectActive(manifest.item_tips_1.gameObject, true);
                SetObjectActive(manifest.item_tips_2.gameObject, true);
                SetObjectActive(manifest.item_tips_3.gameObject, true);
                SetText(manifest.item_tips_1, GetLanguage(strArray[0]));
                manifest.item_size_1.SetLayoutVertical();
                SetText(manifest.item_tips_2, GetLanguage(strArray[1]));
                manifest.item_size_2.SetLayoutVertical();
                SetText(manifest.item_tips_3, GetLanguage(strArray[2]));
                manifest.item_size_3.SetLayoutVertical();
                break;
        }
    }

    private string GetLanguage(string str)
    {
        return GameItemUtil.GetLanguage(str);
    }

    private void RefreshPanel()
    {
        // The panel is reused between items, so every optional section is reset before a new fill.
        // The button row is set from the current callback count, so the callbacks must be stored
        // before this runs.
        SetText(manifest.item_level, string.Empty);
        SetText(manifest.item_type, string.Empty);
        TransformUtil.SetChildActive(manifest.btns, m_callBackList.Count);
        SetObjectActive(manifest.propName.gameObject, false);
        SetObjectActive(manifest.prop.gameObject, false);
        SetObjectActive(manifest.resolveName.gameObject, false);
        SetObjectActive(manifest.resolveValue.gameObject, false);
        SetObjectActive(manifest.item_tips_1.gameObject, false);
        SetObjectActive(manifest.item_tips_2.gameObject, false);
        SetObjectActive(manifest.item_tips_3.gameObject, false);

        SetObjectActive(manifest.hrefEventPanel.gameObject, false);
        SetObjectActive(manifest.hrefEventTrigger.gameObject, false);
    }

    private void InitEquipTips(NetObject netObject)
    {
        // Without a soul config nothing is filled, and the panel stays cleared.
        SoulMainCfg mCfg = m_soulMainCfgLoader.GetConfig(netObject.ConfigID);
        if (mCfg == null)
        {
            return;
        }
        //图标、背景
        SetPhoto(manifest.item_icon, mCfg.Photo);
        SetPhoto(manifest.item_frame, string.Format("quality_{0}", mCfg.Color));

        int level = netObject.GetProperty<int>("Level", 0);
        //等级
        SetText(manifest.item_type, GameItemUtil.GetLanguage(mCfg.ItemBaseTips));
        SetTextForColor(manifest.item_name, GameItemUtil.GetLanguage(string.Format("name_{0}", mCfg.ID)), mCfg.Color);
        // The level number comes from the object's Level property and is inserted into the soul_1
        // text.
        SetText(manifest.item_level, GameItemUtil.GetLanguageThenFormat("soul_1", level.ToString()));

        // The resolve value is shown only when MSType is a power of two: 4 shows it and 6 does
        // not.
        bool haveResolveFunc = Mathf.IsPowerOfTwo(mCfg.MSType);
        if (haveResolveFunc)
        {
            SetObjectActive(manifest.resolveName.gameObject, true);
            SetObjectActive(manifest.resolveValue.gameObject, true);
            int resolveCoin = GetSoulResolveCoin(netObject);
            SetText(manifest.resolveNum, resolveCoin.ToString());
        }
        SetObjectActive(manifest.item_tips_1.gameObject, true);
        SetText(manifest.item_tips_1, GameItemUtil.GetLanguage(mCfg.ItemFunctionTips));
        manifest.item_size_1.SetLayoutVertical();
    }

    private void InitEquipDetail(NetObject netObject)
    {
        // AddPropRec rows hold a property name in column 0 and its value in column 1; with no rows
        // the property section stays hidden.
        int rowCount = netObject.GetRecordRowNum("AddPropRec");

        if (rowCount <= 0)
        {
            return;
        }

        RolePropCfgLoader loader = ConfigManager.Get<RolePropCfgLoader>();
        string str = string.Empty;
        for (int i = 0; i < rowCount; i++)
        {
            string propName = netObject.GetRecordValue("AddPropRec", i, 0).ToString();

            int unitType = loader.GetConfig(propName);
            float values = GameConvert.FloatConvert(netObject.GetRecordValue("AddPropRec", i, 1));

            string propValue = null;
            //如果单位类型是百分比的话
            if (unitType == (int)RolePropUnitType.PROP_UNIT_TYPE_ALPHA)
            {
                // Percent units are multiplied by 100 and shown with two decimals, so 0.125 shows
                // 12.50%; other units are truncated, so 15.7 shows 15.
                propValue = (values * 100).ToString("0.00") + "%";
            }
            else
            {
                propValue = ((int)values).ToString();
            }
            // The first row starts the text and each later row is added after a newline, giving
            // one line per property.
            if (string.IsNullOrEmpty(str))
            {
                str = GameItemUtil.GetLanguage(propName) + "+" + propValue;
            }
            else
            {
                str = string.Format("{0}\n{1}", str, GameItemUtil.GetLanguage(propName) + "+" + propValue);
            }
        }
        SetObjectActive(manifest.propName.gameObject, true);
        SetObjectActive(manifest.prop.gameObject, true);
        SetText(manifest.prop, str);
        manifest.prop_fitter.SetLayoutVertical();
    }

    public void InitTips(NetObject netobj, ITEM_CLASSIFY type)
    {
        // Set before the type check, so the resolve and link buttons use this ID even when nothing
        // is shown.
        ItemMainID = netobj.ConfigID;
        // Types other than ITEM and SOUL change nothing except ItemMainID.
        switch (type)
        {
            case ITEM_CLASSIFY.ITEM:
                ItemMainCfg itemcfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(netobj.ConfigID);
                EquipMainCfg equipcfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(netobj.ConfigID);
                if (itemcfg == null && equipcfg != null)
                {
                    // Equipment has no item row: its own name, icon, quality and tip texts.
                    itemcfg = new ItemMainCfg { ID = equipcfg.ID, Color = equipcfg.Color, Photo = equipcfg.Photo, ItemBaseTips = equipcfg.ItemBaseTips, ItemFunctionTips = equipcfg.ItemFunctionTips };
                }
                // When neither an item config nor an equipment config exists, the method returns
                // before RefreshPanel and the panel keeps its previous contents.
                if (itemcfg == null)
                    return;
                RefreshPanel();
                InitItemTips(itemcfg);
                break;
            case ITEM_CLASSIFY.SOUL:
                RefreshPanel();
                InitSoulTips(netobj);
                break;
        }

    }

    private void InitSoulTips(NetObject netobj)
    {
        // The header and resolve value come first, then the AddPropRec lines, and then the content
        // is sorted.
        InitEquipTips(netobj);
        InitEquipDetail(netobj);

        manifest.scrollContent.SortChild();
    }

    private int GetSoulResolveCoin(NetObject soul)
    {
        // Adds the config's DecomposeValue to the object's UpgradeCoin, so 200 and 50 give 250;
        // without a config the result is 0.
        int resolveCoin = 0;
        SoulMainCfg scfg = m_soulMainCfgLoader.GetConfig(soul.ConfigID);
        if (scfg != null)
        {
            resolveCoin += scfg.DecomposeValue;
            resolveCoin += soul.GetProperty<int>("UpgradeCoin", 0);
        }
        return resolveCoin;
    }

    /// <summary>
    /// Shows a soul from its config alone, with no live object, so the level and resolve value are
    /// fixed texts.
    /// </summary>
    public void InitSoulItem(int id)
    {
        ItemMainID = id;
        RefreshPanel();

        SoulMainCfg cfg = m_soulMainCfgLoader.GetConfig(id);
        if (cfg == null)
        {
            return;
        }

        //图标、背景
        SetPhoto(manifest.item_icon, cfg.Photo);
        SetPhoto(manifest.item_frame, string.Format("quality_{0}", cfg.Color));

        //等级
        SetText(manifest.item_type, GameItemUtil.GetLanguage(cfg.ItemBaseTips));
        SetTextForColor(manifest.item_name, GameItemUtil.GetLanguage(string.Format("name_{0}", cfg.ID)), cfg.Color);
        SetText(manifest.item_level, string.Format("LV.1"));

        bool haveResolveFunc = Mathf.IsPowerOfTwo(cfg.MSType);
        if (haveResolveFunc)
        {
            SetObjectActive(manifest.resolveName.gameObject, true);
            SetObjectActive(manifest.resolveValue.gameObject, true);
            SetText(manifest.resolveNum, "1000");
        }
        SetObjectActive(manifest.item_tips_1.gameObject, true);
        SetText(manifest.item_tips_1, GameItemUtil.GetLanguage(cfg.ItemFunctionTips));
        manifest.item_size_1.SetLayoutVertical();

        //详细属性
        string propStr = GameItemUtil.GetPropertyFullFormat(cfg.AddProp0, "{0}+{1}");
        // AddProp0 is always formatted; the second property line appears only when AddProp1 is
        // above zero.
        if (cfg.AddProp1 > 0)
        {
            propStr = string.Format("{0}\n{1}", propStr, GameItemUtil.GetPropertyFullFormat(cfg.AddProp1, "{0}+{1}"));
        }
        SetObjectActive(manifest.propName.gameObject, true);
        SetObjectActive(manifest.prop.gameObject, true);
        SetTextForColor(manifest.prop, propStr, cfg.Color);
        manifest.prop_fitter.SetLayoutVertical();

        manifest.scrollContent.SortChild();
    }

    public void InitRuneItem(int id)
    {
        // This method does not call RefreshPanel, so sections shown by an earlier fill stay
        // visible; only the icon, frame, name, type and first tip text change.
        ItemMainID = id;

        RuneMainCfg cfg = ConfigManager.Get<RuneMainCfgLoader>().GetConfig(id);
        if (cfg != null)
        {
            SetPhoto(manifest.item_icon, cfg.Photo);
            SetPhoto(manifest.item_frame, string.Format("quality_{0}", cfg.Color));

            SetText(manifest.item_type, string.Empty);
            SetTextForColor(manifest.item_name, GameItemUtil.GetLanguage(string.Format("name_{0}", cfg.ID)), cfg.Color);

            SetText(manifest.item_tips_1, string.Empty);
            manifest.scrollContent.SortChild();
        }
    }

    public void ShowItemTips(NetObject netobj, ITEM_CLASSIFY type, List<string> nameList, List<TipsCallBack> callbackList)
    {
        ItemMainID = netobj.ConfigID;
        // Callbacks are stored before InitTips, so RefreshPanel sizes the button row from the new
        // list.
        SetButtonCallBack(nameList, callbackList);
        InitTips(netobj, type);
    }

    private void SetButtonCallBack(List<string> nameList, List<TipsCallBack> callbackList)
    {
        // When the counts differ, this logs and returns, keeping the previous callbacks and
        // buttons.
        if (nameList.Count != callbackList.Count)
        {
            Debug.Log("number wrong");
            return;
        }
        for (int i = 0; i < nameList.Count; i++)
        {
            SetObjectActive(manifest.btns.GetChild(i).gameObject, true);
            SetText(manifest.btns.GetChild(i).Find("Text"), nameList[i]);
        }
        // The caller's list object is kept, not copied, so Clear in the handlers also empties it
        // for the caller.
        m_callBackList = callbackList;
    }

    public void ShowItemTips(int ID, ITEM_CLASSIFY type, List<string> nameList, List<TipsCallBack> callbackList)
    {
        ItemMainID = ID;
        //基本上ID不变，根据type来判断ID是配置s的ID哪一个
        SetButtonCallBack(nameList, callbackList);
        // InitTips reads only the config ID for items, so a new NetObject that carries just that
        // ID is enough.
        if (type == ITEM_CLASSIFY.ITEM)
        {
            NetObject netobj = new NetObject();
            netobj.SetConfigID(ID);
            RefreshPanel();
            InitTips(netobj, type);
        }
        else if (type == ITEM_CLASSIFY.SOUL)
        {
            // SOUL uses the config-only path, which calls RefreshPanel itself; every other type is
            // shown as a skill.
            InitSoulItem(ID);
        }
        else
        {
            RefreshPanel();
            ShowSkill(ID);
        }
    }

    public void ShowSkill(int skillId)
    {
        ItemMainID = skillId;
        SkillMainCfg cfg = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillId);
        if (cfg == null)
        {
            return;
        }
        SetText(manifest.item_name, GameItemUtil.GetLanguage(string.Format("skill_name_{0}", cfg.ID)));
        // A cooldown of zero or less leaves the level text empty; a cooldown of 5 shows CD:5.
        if (cfg.CoolDownTime <= 0)
        {
            SetText(manifest.item_level, string.Empty);
        }
        else
        {
            SetText(manifest.item_level, string.Format("CD:{0}", cfg.CoolDownTime));
        }

        SetPhoto(manifest.item_icon, cfg.SkillIcon);
        SetPhoto(manifest.item_frame, "quality_frame");

        SetObjectActive(manifest.item_tips_1.gameObject, true);
        //解决锚点问题
        string str = GameItemUtil.GetLanguage("skill_description_" + cfg.ID);
        // Language texts hold a literal backslash-n, which is turned into a real line break here.
        str = str.Replace("\\n", "\n");
        SetText(manifest.item_tips_1, str);
        manifest.item_size_1.SetLayoutVertical();
    }

    #region 按钮事件
    private void DoItemUse(EventTriggerType type, GameObject go)
    {
        // Without callbacks the click does nothing and the panel stays open.
        if (m_callBackList.Count <= 0)
            return;
        if (m_callBackList[0] != null)
        {
            m_callBackList[0].Invoke();
        }
        m_callBackList.Clear();
        PanelManager.ClosePanel("ItemTipsPanel");
    }

    private void DoItemResolve(EventTriggerType type, GameObject go)
    {
        // If there is no callback at index 1, the item's UseHrefEvent, when set, is opened as a
        // hyperlink ID instead; the panel closes either way.
        if ((m_callBackList.Count > 1) && (m_callBackList[1] != null))
        {
            m_callBackList[1].Invoke();
        }
        else
        {
            ItemMainCfg mCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(ItemMainID);
            if (mCfg != null && !string.IsNullOrEmpty(mCfg.UseHrefEvent))
            {
                HyperlinkManager.BeginHyperlink(GameConvert.IntConvert(mCfg.UseHrefEvent));
            }
        }

        m_callBackList.Clear();
        PanelManager.ClosePanel("ItemTipsPanel");
    }

    private void DoItemPuton(EventTriggerType type, GameObject go)
    {
        // Put on needs at least three callbacks; with fewer, the panel stays open.
        if (m_callBackList.Count <= 2)
            return;
        if (m_callBackList[2] != null)
        {
            m_callBackList[2].Invoke();
        }
        m_callBackList.Clear();
        PanelManager.ClosePanel("ItemTipsPanel");
    }

    private void DoItemPutoff(EventTriggerType type, GameObject go)
    {
        // Put off needs at least four callbacks; with fewer, the panel stays open.
        if (m_callBackList.Count <= 3)
            return;
        if (m_callBackList[3] != null)
        {
            m_callBackList[3].Invoke();
        }
        m_callBackList.Clear();
        PanelManager.ClosePanel("ItemTipsPanel");
    }

    private void DoItemUpgrade(EventTriggerType type, GameObject go)
    {
        // Upgrade needs at least five callbacks; with fewer, the panel stays open.
        if (m_callBackList.Count <= 4)
            return;
        if (m_callBackList[4] != null)
        {
            m_callBackList[4].Invoke();
        }
        m_callBackList.Clear();
        PanelManager.ClosePanel("ItemTipsPanel");
    }
    #endregion

    protected override void OnStart()
    {

    }

    protected override void OnUpdate()
    {
    }

    protected override void Register()
    {

    }

    protected override void UnRegister()
    {
    }

    public void DoCloseThisPanel(EventTriggerType type, GameObject go)
    {
        // Closing drops the callbacks, so none of them runs for a later item.
        m_callBackList.Clear();
        PanelManager.ClosePanel("ItemTipsPanel");
    }

    private void DoHrefEvent(EventTriggerType type, GameObject go)
    {
        //根据道具ID设置href界面
        ItemMainCfg mCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(ItemMainID);
        // The link list comes from the item config for ItemMainID, so an ID with no item config
        // shows nothing.
        if (mCfg == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(mCfg.HrefEvent))
        {
            return;
        }

        hrefEventList.Clear();
        // Each comma part becomes one event ID, so "3,7" fills rows 0 and 1 with events 3 and 7.
        string[] eventIds = mCfg.HrefEvent.Split(',');
        for (int i = 0; i < eventIds.Length; i++)
        {
            int templetID = GameConvert.IntConvert(eventIds[i]);
            hrefEventList.Add(templetID);
            // hrefEventContent needs a child for every listed event, because OnItemShow reads
            // child i directly.
            OnItemShow(i);
        }
        TransformUtil.SetChildActive(manifest.hrefEventContent, 0, hrefEventList.Count);
        SetObjectActive(manifest.hrefEventPanel.gameObject, true);
    }

    private void OnItemShow(int index)
    {
        HyperlinkEventCfg hecCfg =
            ConfigManager.Get<HyperlinkEventCfgLoader>().GetValue(hrefEventList[index]);
        // An event with no config leaves its row as it was.
        if (hecCfg == null)
        {
            return;
        }
        Transform itemTrans = manifest.hrefEventContent.GetChild(index);

        SetPhoto(itemTrans, "icon", hecCfg.PhotoIcon);
        SetText(itemTrans, "photo_text", GameItemUtil.GetLanguage(hecCfg.PhotoDescribe));
        SetText(itemTrans, "avenue_text", GameItemUtil.GetLanguage(hecCfg.AvenueDescribe));
    }

    public void OnHrefEventClick(EventTriggerType type, GameObject go)
    {
        // The clicked row's sibling index is its position in hrefEventList, so the rows must keep
        // their order.
        int index = go.transform.GetSiblingIndex();
        HyperlinkManager.BeginHyperlink(hrefEventList[index]);
        m_callBackList.Clear();
        PanelManager.ClosePanel("ItemTipsPanel");
    }

    protected override void Destroy()
    {
    }
}
