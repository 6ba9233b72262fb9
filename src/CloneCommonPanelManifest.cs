/*
 * Holds references only and has no behaviour: every field is a reference type, so one that the
 * panel data does not bind stays null.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The controls of the dungeon (clone) HUD, bound from CloneCommonPanel's panelData.
/// </summary>
public class CloneCommonPanelManifest
{
    [UIManifestComment("按钮组")]
    public Transform btnsGo;

    [UIManifestComment("退出按钮")]
    public TriggerListener exitBtn;

    [UIManifestComment("目标完成进度")]
    public Transform levelCounter;

    [UIManifestComment("通关结束倒计时")]
    public Transform sceneFinishCounter;

    [UIManifestComment("开始倒计时")]
    public Text beginTimeText;

    [UIManifestComment("副本标题")]
    public Text cloneTitle;

    [UIManifestComment("副本描述")]
    public Text cloneText;

    [UIManifestComment("副本信息Go")]
    public Transform cloneTextGo;

    [UIManifestComment("经验加成按钮")]
    public Transform expUpGo;

    [UIManifestComment("鼓舞按钮")]
    public Transform inspireGo;

    /// <summary>
    /// These two tweens belong to the inspire and experience buttons declared just above, listed in
    /// reverse order.
    /// </summary>
    [UIManifestComment("鼓舞按钮动画")]
    public SimpleTween m_inspireTween;

    [UIManifestComment("经验加成按钮动画")]
    public SimpleTween m_expTween;

    [UIManifestComment("技能图标")]
    public Transform cloneImage;

    [UIManifestComment("飞行中的技能图标")]
    public Transform dynamicImage;
}
