/*
 * Drives a scrolling list of chat messages built on pooled cells. Callers only change totalCount
 * through AddItem or Resume. LateUpdate then builds at most one missing cell per frame, lets
 * ItemShowHandler fill it by index, and appends it to the content. While cells are still being
 * built, it keeps the view at the bottom. The count is capped at maxCount by dropping the oldest
 * cell first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using XLua;

[Hotfix]
public class ChatControl : MonoBehaviour
{
    /// <summary>
    /// When reached, AddItem drops index 0 before counting the new message.
    /// </summary>
    public int maxCount = 20;

    /// <summary>
    /// Called with the cell and its index in mActiveCells, so index 0 is the oldest message kept.
    /// </summary>
    public UpdateItemHandler ItemShowHandler;
    public ScrollRect scrollRect;
    public RectTransform loadingContent;

    public LoopViewPool pool;

    /// <summary>
    /// Number of messages wanted; it can run ahead of mActiveCells.Count until LateUpdate catches
    /// up.
    /// </summary>
    public int totalCount;
    /// <summary>
    /// When true, the view is forced to the bottom on every frame while cells are still being
    /// built.
    /// </summary>
    public bool imtoend;

    /// <summary>
    /// Kept in display order, oldest first, which matches sibling order because each new cell goes
    /// last.
    /// </summary>
    List<LoopViewPoolCell> mActiveCells = new List<LoopViewPoolCell>();

    RectTransform cacheContentRectTransform;
    RectTransform cacheScrollRectTransform;

    /// <summary>
    /// The scroll rect's own rectangle; its corners are turned into world points for the
    /// out-of-bounds checks.
    /// </summary>
    Bounds mBounds;

    Vector3 mTopPosition;
    Vector3 mBottomPosition;

    Transform cacheTransform;
    
    /// <summary>
    /// UpdateBounds recomputes the bounds only when this differs from the current sizeDelta.
    /// </summary>
    Vector2 mOldScrollRectSize;
    /// <summary>
    /// AddItem sets it to false; CreateItem sets it to true once no cell is missing, which stops
    /// the auto-scroll.
    /// </summary>
    private bool isFinish;

    void Awake()
    {
        cacheContentRectTransform = scrollRect.content;
        cacheTransform = transform;
        cacheScrollRectTransform = cacheTransform.GetComponent<RectTransform>();
        mOldScrollRectSize = cacheScrollRectTransform.sizeDelta;
    }

    void Start()
    {
        mBounds = new Bounds(cacheScrollRectTransform.rect.center, cacheScrollRectTransform.rect.size);
        mTopPosition = cacheScrollRectTransform.TransformPoint(mBounds.max);
        mBottomPosition = cacheScrollRectTransform.TransformPoint(mBounds.min);
    }

    void LateUpdate()
    {
        // Runs before the empty check, so a resize is still tracked while the list is empty.
        UpdateBounds();
        if (totalCount == 0)
        {
            return;
        }

        if (!isFinish)
        {
            // Scrolls to the bottom if forced, or once every wanted cell exists and the position
            // is not negative.
            if (imtoend || (mActiveCells.Count >= totalCount && verticalNormalizedPosition >= 0))
            {
                ToEnd();
            }
        }

        // Builds one cell per frame, so 5 messages added at once take 5 frames to appear.
        CreateItem();
    }

    void UpdateBounds()
    {
        if (mOldScrollRectSize != cacheScrollRectTransform.sizeDelta)
        {
            mOldScrollRectSize = cacheScrollRectTransform.sizeDelta;
            mBounds.center = cacheScrollRectTransform.rect.center;
            mBounds.size = cacheScrollRectTransform.rect.size;
            mTopPosition = cacheScrollRectTransform.TransformPoint(mBounds.max);
            mBottomPosition = cacheScrollRectTransform.TransformPoint(mBounds.min);
        }
    }


    /// <summary>
    /// Only raises the count; the cell is built later in LateUpdate. When full, the oldest message
    /// goes first, so a 21st message with maxCount 20 still leaves 20.
    /// </summary>
    public void AddItem()
    {
        if (totalCount >= maxCount)
        {
            RemoveItem(0);
        }
        isFinish = false;
        totalCount++;
    }

    void CreateItem()
    {
        // Reaching the count marks the build as finished; nothing more is fetched.
        if (mActiveCells.Count >= totalCount)
        {
            isFinish = true;
            return;
        }

        var cell = pool.FetchItem<LoopViewPoolCell>();
        mActiveCells.Add(cell);
        // The handler fills the cell before it is parented, and the index it gets equals the
        // cell's position in the list.
        ExecuteUpateItemHandler(cell, mActiveCells.Count - 1);
        // Passing false keeps the cell's local layout values instead of its old world position.
        cell.cacheTransform.SetParent(cacheContentRectTransform, false);
        cell.cacheTransform.SetAsLastSibling();
        cell.cacheObejct.SetActive(true);
    }

    void RemoveItem(int index)
    {
        // The count drops even when no cell exists yet, so a later CreateItem builds one fewer.
        totalCount--;
        // A burst of messages can come before the cell is built; then there is none to give back.
        if (index >= mActiveCells.Count)
        {
            return;
        }
        LoopViewPoolCell cell = mActiveCells[index];
        // The cell goes back to the pool before it leaves the list, so it is never lost.
        pool.PutItem<LoopViewPoolCell>(cell.cacheObejct);
        mActiveCells.RemoveAt(index);
    }
    
    public void ToEnd()
    {
        scrollRect.verticalNormalizedPosition = 0;
    }

    /// <summary>
    /// Drops every cell and sets the new count; cells are rebuilt from index 0 at one per frame.
    /// </summary>
    public void Resume(int count)
    {
        Clear();
        totalCount = count;
    }

    public float verticalNormalizedPosition
    {
        get
        {
            return scrollRect.verticalNormalizedPosition;
        }
        set
        {
            scrollRect.verticalNormalizedPosition = value;
        }
    }

    void Clear()
    {
        foreach(var cell in mActiveCells)
        {
            pool.PutItem<LoopViewPoolCell>(cell.cacheObejct);
        }
        mActiveCells.Clear();
        totalCount = 0;
        // In ScrollRect, 0 is the bottom, where the newest message sits.
        scrollRect.verticalNormalizedPosition = 0f;
    }

    void ExecuteUpateItemHandler(LoopViewPoolCell cell, int index)
    {
        if (ItemShowHandler != null)
        {
            ItemShowHandler(cell, index);
        }
    }

    bool BottomCellOutOfBounds(LoopViewPoolCell cell)
    {
       // True when the cell's pivot is below the view's bottom edge in world space.
       if (cell.cacheTransform.position.y < mBottomPosition.y)
        {
            return true;
        }
        return false;
    }

    bool TopCellOutOfBounds(LoopViewPoolCell cell)
    {
        // Moves down by the cell's preferred height from its local position. If the pivot is at
        // the top, this is the cell's lower edge, so the test is true only when the whole cell is
        // above the view.
        Vector3 pos = cell.cacheTransform.localPosition - (Vector3.up * cell.cacheLayoutElement.preferredHeight);
        if (cacheContentRectTransform.TransformPoint(pos).y > mTopPosition.y)
        {
            return true;
        }
        return false;
    }
}
