/*
 * Holds the faction banquet panel's bindings to scene objects. It has buttons for starting and
 * leaving the question round and for drinking, a selectable answer group, view roots that the
 * panel shows or hides, and Text fields for times, counts, experience and the question. It has no
 * logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FactionBanquetPanelManifest
{
    [UIManifestComment("开启问答")]
    public TriggerListener questionBtn;
    [UIManifestComment("喝酒")]
    public TriggerListener drinkBtn;
    [UIManifestComment("退出问答")]
    public TriggerListener questionExitBtn;
    /// <summary>
    /// Per its label, each child of Answers is expected to carry a TriggerListener and a Text.
    /// </summary>
    [UIManifestComment("四个答案(子节点带TriggerListener和Text)")]
    public Transform Answers;
    [UIManifestComment("答案选择组")]
    public TriggerListenerGroup listenerGroup;
    public Transform questionGo;
    public Transform statueView;
    public Transform finishView;
    public Transform rightGo;
    public Transform wrongGo;
    public Transform selectGo;
    public Text restTime;
    public Text restTime2;
    public Text playerCountText;
    public Text expAddText;
    public Text expAddText2;
    public Text CloseTimeText;
    public Text totalTime;
    public Text index;
    public Text question;
    public Text questionSechdule;
    public Text drinkCountText;
    public Text expText;
}
