/*
 * A pooled chat row with no parts of its own; LayoutRebuild makes its layout recompute at once.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class ChatContentCell : LoopViewPoolCell
{
    public override void Init()
    {
    }

    public override void Reset()
    {
        base.Reset();
    }

    public void LayoutRebuild()
    {
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(cacheRectTransform);
    }
}
