/*
 * Supplies LoopScrollView's x-axis: width as size, x as the dimension, and (value, 0) as the
 * vector. Each frame it adds or drops one row per end. Add, Remove and Resume rebuild through
 * RefillCells.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The horizontal axis of LoopScrollView: cells run left to right, each as wide as its preferred
/// width plus contentSpacing.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.UI.RectMask2D))]
public class LoopHorizontalScrollView : LoopScrollView
{
    protected override float GetSize(RectTransform item)
    {
        return LayoutUtility.GetPreferredWidth(item) + contentSpacing;
    }

    protected override float GetDimension(Vector2 vector)
    {
        return vector.x;
    }

    protected override Vector2 GetVector(float value)
    {
        return new Vector2(value, 0);
    }

    protected override void Awake()
    {
        base.Awake();
        // With sign 1, adding a row at the start shifts content left by the row's width, so the
        // shown rows keep their place.
        directionSign = 1;
    }

    /// <summary>At most one cell is added or removed at each end per call.</summary>
    protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
    {
        bool updated = false;
        // The 1-unit margin adds a row once the view reaches within 1 of the content's end.
        if (viewBounds.max.x > contentBounds.max.x - 1)
        {
            float size = NewItemAtEnd();
            if (size > 0)
            {
                if (threshold < size)
                {
                    // A row 80 wide sets threshold to 88. The content must overhang by more than
                    // 88 before a row is dropped, so one row is not added and removed on alternate
                    // frames.
                    threshold = size * 1.1f;
                }
                updated = true;
            }
        }
        else if (viewBounds.max.x < contentBounds.max.x - threshold)
        {
            updated |= DeleteItemAtEnd() > 0;
        }
        if (viewBounds.min.x < contentBounds.min.x + 1)
        {
            float size = NewItemAtStart();
            if (size > 0)
            {
                if (threshold < size)
                {
                    threshold = size * 1.1f;
                }
                updated = true;
            }
        }
        else if (viewBounds.min.x > contentBounds.min.x + threshold)
        {
            updated |= DeleteItemAtStart() > 0;
        }
        return updated;
    }

    public override void Add(int idx)
    {
        totalCount++;
        // idx is not used; every row from itemTypeStart is rebuilt.
        RefillCells(itemTypeStart);
    }

    public override void Remove(int idx)
    {
        // Out-of-range indexes are ignored.
        if (idx >= totalCount)
            return;
        totalCount--;
        RefillCells(itemTypeStart);
    }

    public override void Change(int idx)
    {
        // Only shown rows are redrawn. Child idx - itemTypeStart is the cell holding row idx.
        if (idx >= itemTypeStart && idx < itemTypeEnd && ItemShowHandler != null)
        {
            ItemShowHandler(GetContentChild(idx - itemTypeStart), idx);
        }
    }

    public override void Resume(int count, int startidx = 0)
    {
        totalCount = count;
        RefillCells(startidx);
    }

    public override void Refresh(int idx)
    {
        // Starts at the first shown row when idx lies before it.
        for (int i = Mathf.Max(idx, itemTypeStart); i < itemTypeEnd; i++)
        {
            Change(i);
        }
    }

    public override void Movement(int idx)
    {
        // Starts the refill so row idx falls at the current cell count. With 5 cells and idx 12 it
        // starts at 8; it never starts below 0.
        RefillCells(Mathf.Max(0, idx + 1 - content.childCount));
    }
}
