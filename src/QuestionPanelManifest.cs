/*
 * Fields hold the answer area and the two answer triggers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class QuestionPanelManifest
{
    [UIManifestComment("答案区域")]
    public Transform Answers;
    [UIManifestComment("答案A")]
    public TriggerListener left;
    [UIManifestComment("答案B")]
    public TriggerListener right;
}
