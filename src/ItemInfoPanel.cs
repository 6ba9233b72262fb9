/*
 * Shows one inventory item from a network object: its icon, name, owned amount and tip texts, a
 * use button for medicines and a batch discard panel. InitItemInfo must run after Init, because it
 * fills the manifest widgets and registers NetObjectPropChangeCallback on the object, which
 * UnRegister removes again. The discard slider sets giveUpNum, GiveUpItem sends that count to the
 * server, and any Amount change resets the slider. ItemSkillCellManifest and ItenSkillCell form a
 * separate pooled list cell that holds a medicine count and a picture.
 */
using XLua;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// curNetObj is shared by every click handler, so each of them expects InitItemInfo to have run
/// first.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ItemInfoPanel : UIBase
{

    [UIComponentManifest(typeof(ItemInfoPanelManifest))]
    public string panelData;

    ItemInfoPanelManifest manifest;
    public NetObject curNetObj;
    /// <summary>
    /// Number of items chosen for discarding; GiveUpItem sends it only when it is above zero.
    /// </summary>
    int giveUpNum = 0;

    protected override void Init()
    {
        manifest = ReadManifest<ItemInfoPanelManifest>(panelData);
        SetText(manifest.useText, GameItemUtil.GetLanguage("UseItem"));
        SetText(manifest.unloadText, GameItemUtil.GetLanguage("Discard"));
    }

    public void InitItemInfo(NetObject netObj)
    {
        curNetObj = netObj;

        //使用按钮控制  药品  感叹号
        int itemType = curNetObj.GetProperty<int>("Type", 0);
        // Only the two medicine types keep the use button active; any other type hides it.
        SetActive(manifest.useButton.gameObject, itemType == (int)ITEM_TYPE.ITEM_TYPE_Medicine_HP || itemType == (int)ITEM_TYPE.ITEM_TYPE_Medicine_MP);

        //物品图片
        string photoName = curNetObj.GetProperty<string>("Photo", null);
        SetPhoto(manifest.itemPhoto, photoName);
        SetText(manifest.itemName, GameItemUtil.GetLanguage("item_name_" + curNetObj.ConfigID));

        //拥有数
        int amount = curNetObj.GetProperty<int>("Amount", 0);
        //文本
        SetText(manifest.itemNumText, GameItemUtil.GetLanguage("OwnItem"));
        SetText(manifest.itemNumValue, amount);

        ItemMainCfg itemCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(curNetObj.ConfigID);
        if (itemCfg != null)
        {
            // A config with Discard equal to 0 hides the discard button; nothing here shows it
            // again, and an item with no config leaves the button as it was.
            if (itemCfg.Discard == 0)
            {
                SetActive(manifest.UnLoadButton.gameObject, false);
            }
        }

        //注册物品属性改变回调
        curNetObj.RegisterPropertyChange(NetObjectPropChangeCallback);

        //物品描述txt
        SetText(manifest.ItemTips1, GameItemUtil.GetLanguage("item_tips1_" + curNetObj.ConfigID));
        SetText(manifest.ItemTips2, GameItemUtil.GetLanguage("item_tips2_" + curNetObj.ConfigID));
        SetText(manifest.ItemTips3, GameItemUtil.GetLanguage("BG_rule_" + curNetObj.ConfigID));
    }

    private void NetObjectPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "Amount":
                int val = GameConvert.IntConvert(newVal);
                //显示批量放弃道具进度
                if (manifest.BatchUsePanel.gameObject.activeSelf)
                {
                    // While the batch panel is open, a changed amount resets the choice to zero,
                    // so choosing 3 of 10 and then using two items shows 0/8.
                    giveUpNum = 0;
                    manifest.giveUpSlider.value = 0f;
                    SetText(manifest.giveUpEquipNum, giveUpNum + "/" + val);
                }
                //文本
                SetText(manifest.itemNumValue, val);
                break;
            default:
                break;
        }
    }

    public void ClickUseItem(EventTriggerType type, GameObject go)
    {
        PubgItemSkillCfg skillCfg = ConfigManager.Get<PubgItemSkillCfgLoader>().GetValue(curNetObj.ConfigID);
        if (skillCfg != null)
        {
            // Dead is read as a byte and converted; any value above zero blocks the request, and
            // so does a current skill that cannot be interrupted.
            int dead = GameConvert.IntConvert(NetObjectManager.MainPlayer.GetProperty<byte>("Dead", 0));//死了就不发了
            if (dead <= 0 && EntityManager.MainPlayer.CanBreakCurrentSkill())
            {
                Vector3 pos = EntityManager.MainPlayer.Position;
                // The server receives the item's skill ID together with the player's facing and
                // position at the moment of the click.
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillCfg.SkillID, EntityManager.MainPlayer.Orient, pos.x, pos.y, pos.z);
            }
        }
    }

    public void GiveUpItem(EventTriggerType type, GameObject go)
    {
        if (giveUpNum > 0)
        {
            // Deletes giveUpNum items from the bag region at the object's view index; the panel is
            // left open.
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_DELETEITEM, (int)REGION_LINE_TYPE.REGION_LINE_BAG, NetObjectUtil.GetViewObjectIndex(curNetObj), giveUpNum);
        }
    }

    public void ClickGiveUpButton(EventTriggerType type, GameObject go)
    {
        // The listener is added only when the panel opens from hidden, so repeated clicks do not
        // stack it; ClickCancelGiveUp removes it again.
        if (!manifest.BatchUsePanel.gameObject.activeSelf)
        {
            SetActive(manifest.BatchUsePanel.gameObject, true);

            string photoName = curNetObj.GetProperty<string>("Photo", null);
            string equipName = curNetObj.GetProperty<string>("Name", null);
            SetPhoto(manifest.giveUpEquipIcon, photoName);
            SetText(manifest.giveUpEquipName, equipName);
            RefreshBatchUsePanel();
        }
    }
    public void ClickCancelGiveUp(EventTriggerType type, GameObject go)
    {
        manifest.giveUpSlider.onValueChanged.RemoveListener(giveUpValueChanged);

        SetActive(manifest.BatchUsePanel.gameObject, false);
        giveUpNum = 0;
    }

    public void ClickExit(EventTriggerType type, GameObject go)
    {
        PanelManager.DestroyPanel("ItemInfoPanel");
    }

    private void RefreshBatchUsePanel()
    {
        int amount = curNetObj.GetProperty<int>("Amount", 0);
        // Opening always starts at zero of the current amount, for example 0/12.
        giveUpNum = 0;
        manifest.giveUpSlider.value = 0f;
        SetText(manifest.giveUpEquipNum, giveUpNum + "/" + amount);
        //滑动条变化
        manifest.giveUpSlider.onValueChanged.AddListener(giveUpValueChanged);
    }
    private void giveUpValueChanged(float value)
    {
        int amount = curNetObj.GetProperty<int>("Amount", 0);
        // The slider fraction is scaled by the live amount and truncated: 12 items at 0.3 give
        // 3.6, which is shown as 3/12.
        giveUpNum = (int)(amount * value);
        SetText(manifest.giveUpEquipNum, giveUpNum + "/" + amount);
    }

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
        // This removes every slider listener, not only giveUpValueChanged; the property callback
        // is dropped only when InitItemInfo has set an object.
        manifest.giveUpSlider.onValueChanged.RemoveAllListeners();
        if (curNetObj != null)
            curNetObj.UnregisterPropertyChange(NetObjectPropChangeCallback);
    }

    protected override void Destroy()
    {
    }
}

/// <summary>
/// Widget list that ItenSkillCell reads from panelData: a count text and a picture.
/// </summary>
public class ItemSkillCellManifest
{
    [UIManifestComment("物品数量")]
    public Text medicineNum;
    [UIManifestComment("物品图片")]
    public SImage medicinePhoto;
}
public class ItenSkillCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ItemSkillCellManifest))]
    public string panelData;
    private ItemSkillCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<ItemSkillCellManifest>(panelData);
    }

    public ItemSkillCellManifest cellmanifest
    {
        get {

            return m_manifest;
        }
    }

    public override void Reset()
    {
        // Clears the picture and the count after the base reset, so a recycled cell shows nothing
        // from its previous entry.
        base.Reset();
        m_manifest.medicinePhoto.SetSpriteName("");
        m_manifest.medicineNum.text = "";
    }
}
