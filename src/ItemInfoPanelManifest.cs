/*
 * Names the widgets of an item info view as public fields, each tagged with a UIManifestComment
 * label, for a panel to fill through ReadManifest as the panels above do; it has no behaviour of
 * its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemInfoPanelManifest
{
    /// <summary>
    /// Every field is only declared here and stays null until a manifest reader assigns it.
    /// </summary>
    [UIManifestComment("物体图片")]
    public SImage itemPhoto;

    [UIManifestComment("物体名称")]
    public Text itemName;

    [UIManifestComment("物品个数")]
    public Text itemNumText;

    [UIManifestComment("个数数额")]
    public Text itemNumValue;

    [UIManifestComment("使用按钮")]
    public Transform useButton;

    [UIManifestComment("卸下按钮")]
    public Transform UnLoadButton;

    [UIManifestComment("批量使用面板")]
    public Transform BatchUsePanel;

    [UIManifestComment("批量丢弃选中")]
    public Slider giveUpSlider;

    [UIManifestComment("丢弃物品图片")]
    public SImage giveUpEquipIcon;

    [UIManifestComment("丢弃物品数量")]
    public Text giveUpEquipNum;

    [UIManifestComment("丢弃物品名称")]
    public Text giveUpEquipName;

    [UIManifestComment("ItemTips1")]
    public Text ItemTips1;

    [UIManifestComment("ItemTips2")]
    public Text ItemTips2;

    [UIManifestComment("ItemTips3")]
    public Text ItemTips3;

    [UIManifestComment("UseText")]
    public Text useText;

    [UIManifestComment("UnloadText")]
    public Text unloadText;

    [UIManifestComment("CancelText")]
    public Text cancelText;

    [UIManifestComment("UseItemText")]
    public Text useItemText;
}
