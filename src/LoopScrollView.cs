using UnityEngine;

/// <summary>
/// A scroll list that shows only the rows in view: rows itemTypeStart..itemTypeEnd-1 of totalCount
/// are cells from prefabPool under content, bound through ItemShowHandler. Each LateUpdate the
/// subclass's UpdateItems adds or removes one row per end from the view and content bounds along the
/// scroll axis. Nothing is drawn, so the view holds every row.
/// </summary>
public abstract class LoopScrollView : MonoBehaviour
{
    public RectTransform content;
    public LoopViewPool prefabPool;
    public UpdateItemHandler ItemShowHandler;
    [HideInInspector]
    public int totalCount;
    public float contentSpacing;
    /// <summary>Cells per row (grid lists); 1 for a plain list.</summary>
    public int contentConstraintCount = 1;
    public bool horizontal;
    /// <summary>Whether the player may scroll it up and down (the guide locks it).</summary>
    public bool vertical = true;

    /// <summary>-1 when rows run downward (vertical), 1 when they run rightward.</summary>
    protected int directionSign = 0;
    protected float threshold = 0;
    protected int itemTypeStart = 0;
    protected int itemTypeEnd = 0;
    protected Bounds m_ViewBounds;
    protected Bounds m_ContentBounds;
    protected Vector3[] worldCorners = new Vector3[4];

    protected abstract float GetSize(RectTransform item);
    protected abstract float GetDimension(Vector2 vector);
    protected abstract Vector2 GetVector(float value);
    protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

    public abstract void Add(int idx);
    public abstract void Remove(int idx);
    public abstract void Change(int idx);
    public abstract void Resume(int count, int startidx = 0);
    public abstract void Refresh(int idx);
    public abstract void Movement(int idx);

    protected virtual void Awake()
    {
        if (contentConstraintCount < 1)
        {
            contentConstraintCount = 1;
        }
    }

    /// <summary>Nothing is drawn, so every row counts as in view.</summary>
    private const float ViewSize = 1e6f;

    /// <summary>Index of the row shown by item (a cell under content), or -1.</summary>
    public int GetIndex(RectTransform item)
    {
        if (item == null || content == null || item.parent != content)
        {
            return -1;
        }
        return itemTypeStart + item.GetSiblingIndex();
    }

    /// <summary>The cell showing row index, or null when it is not shown.</summary>
    public RectTransform GetRect(int index)
    {
        if (index < itemTypeStart || index >= itemTypeEnd || index - itemTypeStart >= content.childCount)
        {
            return null;
        }
        return content.GetChild(index - itemTypeStart) as RectTransform;
    }

    public void StopMovement()
    {
    }

    protected LoopViewPoolCell GetContentChild(int index)
    {
        return content.GetChild(index).GetComponent<LoopViewPoolCell>();
    }

    protected LoopViewPoolCell InstantiateNextItem(int itemIdx)
    {
        LoopViewPoolCell cell = prefabPool.FetchItem<LoopViewPoolCell>();
        if (cell == null)
        {
            return null;
        }
        cell.cacheTransform.SetParent(content, false);
        cell.cacheObejct.SetActive(true);
        if (ItemShowHandler != null)
        {
            ItemShowHandler(cell, itemIdx);
        }
        return cell;
    }

    /// <summary>Adds the next row at the end; returns its size (0 when none is left).</summary>
    protected float NewItemAtEnd()
    {
        if (totalCount >= 0 && itemTypeEnd >= totalCount)
        {
            return 0;
        }
        float size = 0;
        for (int i = 0; i < contentConstraintCount && itemTypeEnd < totalCount; i++)
        {
            LoopViewPoolCell cell = InstantiateNextItem(itemTypeEnd);
            if (cell == null)
            {
                return 0;
            }
            itemTypeEnd++;
            size = Mathf.Max(size, GetSize(cell.cacheRectTransform));
        }
        UpdateBounds();
        return size;
    }

    /// <summary>Adds the row before the first shown one; the content moves so shown rows stay put.</summary>
    protected float NewItemAtStart()
    {
        if (itemTypeStart <= 0)
        {
            return 0;
        }
        float size = 0;
        for (int i = 0; i < contentConstraintCount && itemTypeStart > 0; i++)
        {
            itemTypeStart--;
            LoopViewPoolCell cell = InstantiateNextItem(itemTypeStart);
            if (cell == null)
            {
                itemTypeStart++;
                return 0;
            }
            cell.cacheTransform.SetAsFirstSibling();
            size = Mathf.Max(size, GetSize(cell.cacheRectTransform));
        }
        content.anchoredPosition -= GetVector(size) * directionSign;
        UpdateBounds();
        return size;
    }

    protected float DeleteItemAtEnd()
    {
        if (itemTypeEnd <= itemTypeStart || content.childCount == 0)
        {
            return 0;
        }
        float size = 0;
        for (int i = 0; i < contentConstraintCount && content.childCount > 0; i++)
        {
            LoopViewPoolCell cell = GetContentChild(content.childCount - 1);
            size = Mathf.Max(size, GetSize(cell.cacheRectTransform));
            prefabPool.PutItem(cell.cacheObejct);
            itemTypeEnd--;
            if (itemTypeEnd % contentConstraintCount == 0)
            {
                break;
            }
        }
        UpdateBounds();
        return size;
    }

    protected float DeleteItemAtStart()
    {
        if (itemTypeEnd <= itemTypeStart || content.childCount == 0)
        {
            return 0;
        }
        float size = 0;
        for (int i = 0; i < contentConstraintCount && content.childCount > 0; i++)
        {
            LoopViewPoolCell cell = GetContentChild(0);
            size = Mathf.Max(size, GetSize(cell.cacheRectTransform));
            prefabPool.PutItem(cell.cacheObejct);
            itemTypeStart++;
        }
        content.anchoredPosition += GetVector(size) * directionSign;
        UpdateBounds();
        return size;
    }

    /// <summary>
    /// Returns every cell to the pool and shows rows from startIdx on, as many as fill the view.
    /// </summary>
    protected void RefillCells(int startIdx = 0)
    {
        StopMovement();
        while (content.childCount > 0)
        {
            LoopViewPoolCell cell = GetContentChild(content.childCount - 1);
            if (cell == null)
            {
                break;
            }
            prefabPool.PutItem(cell.cacheObejct);
        }
        itemTypeStart = Mathf.Max(0, Mathf.Min(startIdx, totalCount));
        itemTypeStart -= itemTypeStart % contentConstraintCount;
        itemTypeEnd = itemTypeStart;
        content.anchoredPosition = Vector2.zero;
        threshold = 0;
        float filled = 0;
        float view = ViewSize;
        while (itemTypeEnd < totalCount && filled < view)
        {
            int before = itemTypeEnd;
            filled += NewItemAtEnd();
            if (itemTypeEnd == before)
            {
                break;
            }
        }
        UpdateBounds();
    }

    /// <summary>View and content extents along the scroll axis, in the view's space.</summary>
    private void UpdateBounds()
    {
        if (content == null)
        {
            return;
        }
        float contentSize = 0;
        for (int i = 0; i < content.childCount; i += contentConstraintCount)
        {
            LoopViewPoolCell cell = GetContentChild(i);
            if (cell != null)
            {
                contentSize += GetSize(cell.cacheRectTransform);
            }
        }
        float pos = GetDimension(content.anchoredPosition);
        float view = ViewSize;
        float cMin, cMax, vMin, vMax;
        if (directionSign < 0)
        {
            cMax = pos; cMin = pos - contentSize; vMax = 0; vMin = -view;
        }
        else
        {
            cMin = pos; cMax = pos + contentSize; vMin = 0; vMax = view;
        }
        m_ContentBounds = new Bounds(GetVector((cMin + cMax) / 2), GetVector(cMax - cMin));
        m_ViewBounds = new Bounds(GetVector((vMin + vMax) / 2), GetVector(vMax - vMin));
    }

    protected virtual void LateUpdate()
    {
        if (content == null || prefabPool == null || totalCount <= 0)
        {
            return;
        }
        UpdateBounds();
        UpdateItems(m_ViewBounds, m_ContentBounds);
    }
}
