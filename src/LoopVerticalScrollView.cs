/*
 * A vertical list that keeps only a window of pooled row cells alive while scrolling over
 * totalCount data items, specialising the shared LoopScrollView logic to the y axis. The base
 * class calls UpdateItems with the current view and content bounds, and that method grows or trims
 * the window at either end. itemTypeStart and itemTypeEnd bound the data indices currently backed
 * by content children, and each child i shows data index itemTypeStart + i. Add, Remove, Change
 * and Refresh keep that mapping in step with data edits. Movement rebinds the window around a
 * target index, and the OffsetPos coroutine then shifts the content one frame later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[UnityEngine.RequireComponent(typeof(UnityEngine.UI.RectMask2D))]
public class LoopVerticalScrollView : LoopScrollView
{
    /// <summary>
    /// The size of a row is its preferred layout height plus the spacing, so spacing is counted
    /// once for each item.
    /// </summary>
    protected override float GetSize(RectTransform item)
    {
        return LayoutUtility.GetPreferredHeight(item) + contentSpacing;
    }

    protected override float GetDimension(Vector2 vector)
    {
        return vector.y;
    }

    protected override Vector2 GetVector(float value)
    {
        return new Vector2(0, value);
    }

    /// <summary>
    /// base.Awake runs first, and the sign is then set to -1 for the vertical direction so that it
    /// is not overwritten by the base class.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        directionSign = -1;
    }

    /// <summary>
    /// The bounds are compared with a 1-unit tolerance. Growing at one end and shrinking at the
    /// same end are exclusive within a call, so at most one cell changes at each end per call. The
    /// method returns true if any cell was added or removed.
    /// </summary>
    protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
    {
        bool updated = false;

        // 增加底部item 
        if (viewBounds.min.y < contentBounds.min.y + 1)
        {
            // The view reaches below the content, so a row is appended. A positive size means a
            // cell was actually created.
            float size = NewItemAtEnd();
            if (size > 0)
            {
                // The threshold grows to 1.1 times the largest added row, so a row that was just
                // added cannot be deleted straight away. For example, a 100-unit row raises it to
                // 110, and the bottom row is then deleted only once the content extends more than
                // 110 below the view.
                if (threshold < size)
                {
                    threshold = size * 1.1f;
                }
                updated = true;
            }
        }
        //删除底部item
        else if (viewBounds.min.y > contentBounds.min.y + threshold)
        {
            // The content hangs more than the threshold below the view, so the bottom row is
            // dropped.
            float size = DeleteItemAtEnd();
            if (size > 0)
            {
                updated = true;
            }
        }

        // 增加头部item
        if (viewBounds.max.y > contentBounds.max.y - 1)
        {
            // The same rules apply at the top: add when the view reaches above the content, and
            // delete when more than the threshold of content lies above the view.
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
        //删除头部item
        else if (viewBounds.max.y < contentBounds.max.y - threshold)
        {
            float size = DeleteItemAtStart();
            if (size > 0)
            {
                updated = true;
            }
        }

        return updated;
    }

    //增加一个item
    public override void Add(int idx)
    {
        // totalCount grows even when the index lies outside the shown window, and in that case no
        // cell changes.
        if (Application.isPlaying)
        {
            totalCount++;
            if (idx < itemTypeStart)
                idx = itemTypeStart;
            if (idx >= itemTypeStart && idx < itemTypeEnd)
            {
                // localIdxEnd is read before itemTypeEnd is incremented. It is zero when the old
                // end falls on a constraint boundary.
                int localIdx = idx - itemTypeStart;
                int localIdxEnd = itemTypeEnd % contentConstraintCount;
                
                itemTypeEnd++;

                LoopViewPoolCell poolCell = InstantiateNextItem(idx);
                // The new cell is placed at the sibling position matching its data index, so later
                // children keep showing consecutive indices.
                poolCell.cacheRectTransform.SetSiblingIndex(localIdx);

                // To avoid the last one to be unaligned
                if (m_ViewBounds.min.y > m_ContentBounds.min.y + 1 && localIdxEnd == 0)
                {
                    // This runs only when content already extends below the view. The last child
                    // goes back to the pool and the end index is lowered, so the window keeps its
                    // previous child count.
                    LoopViewPoolCell lastPoolCell = GetContentChild(content.childCount - 1);
                    prefabPool.PutItem(lastPoolCell.cacheObejct);
                    itemTypeEnd--;
                }
            }
        }
    }

    //移除一个item
    public override void Remove(int idx)
    {
        // Indices at or past totalCount are ignored.
        if (idx >= totalCount)
            return;
        if (Application.isPlaying)
        {
            totalCount--;
            if (idx < itemTypeStart)
                idx = itemTypeStart;
            if (idx >= itemTypeStart && idx < itemTypeEnd)
            {
                int localIdx = idx - itemTypeStart;

                // The cell at the local position is returned to the pool, and later children move
                // up one slot in the mapping.
                LoopViewPoolCell lastPoolCell = GetContentChild(localIdx);
                prefabPool.PutItem(lastPoolCell.cacheObejct);
                itemTypeEnd--;                
                // The bounds are those from the last update. If the view already reached below the
                // content, a row is appended to fill the gap.
                if (m_ViewBounds.min.y < m_ContentBounds.min.y + 1)
                {
                    NewItemAtEnd();
                }
            }
        }
    }

    //改变item
    public override void Change(int idx)
    {
        if (idx >= totalCount)
            return;
        // Only a shown index is rebound. It uses the same handler with the same data index and
        // does not touch the layout.
        if (Application.isPlaying && idx >= itemTypeStart && idx < itemTypeEnd)
        {
            int localIdx = idx - itemTypeStart;
            if (ItemShowHandler != null)
            {
                LoopViewPoolCell poolCell = GetContentChild(localIdx);
                ItemShowHandler(poolCell, idx);
            }
        }
    }

    /// <summary>
    /// totalCount is replaced outright, and the cells are rebuilt from startidx by the base class.
    /// </summary>
    public override void Resume(int count, int startidx = 0)
    {
        totalCount = count;
        RefillCells(startidx);
    }

    //更新
    public override void Refresh(int idx)
    {
        // An index below the window is clamped to its start, so every shown cell from there onward
        // is refreshed.
        if (idx >= totalCount)
            return;
        if (idx < itemTypeStart)
            idx = itemTypeStart;
        if (idx >= itemTypeStart && idx < itemTypeEnd)
        {
            int localIdx = idx - itemTypeStart;

            // Data indices are handed out consecutively from idx. For example, with itemTypeStart
            // 5 and idx 7, child 2 gets 7, child 3 gets 8, and so on to the last child.
            for (int i = localIdx; i < content.childCount; i++)
            {
                if (ItemShowHandler != null)
                {
                    LoopViewPoolCell poolCell = GetContentChild(i);
                    ItemShowHandler(poolCell, idx);
                }
                idx++;
            }
        }
    }

    /// <summary>
    /// The same children are reused with new data indices, and their count does not change. For
    /// example, with 6 children and idx 20, the window becomes 15 to 20, while idx 3 gives 0 to 5.
    /// </summary>
    public override void Movement(int idx)
    {

        if (Application.isPlaying)
        {
            StopMovement();
            int count = content.childCount;
            // idx becomes the last shown row unless it lies within the first window, and the
            // window keeps its current child count.
            itemTypeEnd = Mathf.Max(idx + 1, count);
            itemTypeStart = itemTypeEnd - count;
            // Layout is forced so that the rebinding below works on current canvas geometry.
            Canvas.ForceUpdateCanvases();
            for (int i = 0; i < count; i++)
            {
                if (ItemShowHandler != null)
                {
                    LoopViewPoolCell poolCell = GetContentChild(i);
                    ItemShowHandler(poolCell, itemTypeStart + i);
                }
            }
            // Positioning waits for the coroutine so that layout can apply the new cell contents
            // first.
            StartCoroutine(OffsetPos());
        }
    }

    IEnumerator OffsetPos()
    {
        // This waits one frame before reading child positions.
        yield return null;
        int count = content.childCount;
        Vector3 bottomconer = worldCorners[0];
        // The last child must carry a LayoutElement, because its preferred height is read below.
        Transform endtrans = content.GetChild(count - 1);

        LayoutElement element = endtrans.GetComponent<LayoutElement>();
        Vector3 offsetElement = Vector3.up * element.preferredHeight * 0.5f;

        // The last child's position is lowered by half its preferred height in content-local space
        // and compared with the first stored corner in the same space.
        Vector3 cp = content.transform.InverseTransformPoint(endtrans.position) - offsetElement;
        Vector3 cc = content.transform.InverseTransformPoint(bottomconer);
        Vector3 localOffset = cp - cc;

        // The content is shifted only when this test passes. The shift is by the difference
        // between the two points, with x kept only for horizontal scrolling and z always dropped.
        if (cp.y - offsetElement.y < cc.y)
        {
            if (!horizontal)
            {
                localOffset.x = 0;
            }
            localOffset.z = 0;            
            content.localPosition = content.transform.localPosition - localOffset;
            
        }
    }
}
