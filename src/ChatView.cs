/*
 * Shows a chat log in a ScrollRect with only the rows near the view instantiated, recycling row
 * objects through a pool as the user scrolls, and keeps at most maxCount items. Rows hang downward
 * from the content's top: each cell's anchored y is zero or negative, and its preferred layout
 * height sets where the next one goes. LateUpdate first runs Init, which while loading adds one
 * row per frame behind a loading indicator; once every item is loaded, it adds or recycles at most
 * one row at each edge per frame. AddItem appends new messages, and ToEnd rebuilds the visible
 * rows from the bottom.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 循环显示聊天数据  向上滚动
/// 聊天类型 必须要高度固定
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ChatView : MonoBehaviour
{

    /// <summary>
    /// Called with a cell and its item index each time a row is bound; the cell's LayoutElement
    /// preferredHeight is read right after, so row spacing follows whatever height the handler
    /// leaves there.
    /// </summary>
    public UpdateItemHandler ItemShowHandler;
    public ScrollRect scrollRect;
    public RectTransform loadingContent;
    public LoopViewPool pool;
    /// <summary>
    /// Cap on items kept: once totalCount reaches it, AddItem drops the oldest row's height and
    /// recycles the top cell instead of growing the count.
    /// </summary>
    public int maxCount = 30;
    public int totalCount;

    /// <summary>true 滚动条跳到底部. </summary>
    public bool imtoend;
    /// <summary>The m world corners.</summary> 
    private Vector3[] mWorldCorners;
    /// <summary>当前显示的数据列表</summary>
    private List<LoopViewPoolCell> mActiveCells = new List<LoopViewPoolCell>();
    /// <summary>
    /// Preferred heights of loaded items in order; AddItem at the cap removes entry 0 to learn how
    /// far to shift the remaining rows up.
    /// </summary>
    private List<float> mAllCellHeight = new List<float>();
    /// <summary>The first cell.</summary>
    private LoopViewPoolCell firstCell;
    /// <summary>The last cell.</summary>
    private LoopViewPoolCell lastCell;

    /// <summary>当前列表第一项的索引.</summary>
    private int firstIndex;
    /// <summary>当前列表最后一项的索引 .</summary>
    private int lastIndex;
    /// <summary>The maxindex.</summary>
    private int maxindex;

    private Vector3 mTopPosition;
    private Vector3 mBottomPosition;
    private Bounds mBounds;
    /// <summary>The cache content RectTransform.</summary>
    private RectTransform cacheContentRectTransform;
    private RectTransform cacheScrollRectTransform;
    private Transform cacheTransform;
    /// <summary>为了在加载过程中锁定不被操作.</summary>
    private bool active;
    private Vector2 mOldScrollRectSize;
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
    /// <summary>
    /// Bounds are refreshed first so the edge tests use the current view size. Each edge handles at
    /// most one cell per frame, removing a cell that left the view or else adding one where a gap
    /// opened, so fast scrolling fills in over several frames.
    /// </summary>
    void LateUpdate()
    {

        UpdateBounds();
        if (totalCount == 0)
        {
            return;
        }
        Init();
        if (!active)
            return;

        //first
        if (isFirstOutOfBounds())
        {
            // The top cell's bottom edge is above the view, so it returns to the pool and
            // firstIndex moves to the next item.
            pool.PutItem(firstCell.cacheObejct); firstIndex++;
            mActiveCells.RemoveAt(0);
            firstCell = mActiveCells[0];
        }
        else if (isFirstInOfBounds())
        {
            // A gap opened above the top cell: firstIndex is decremented before the handler so it
            // receives the previous item's index, and SetFirstCell places the cell above the old
            // first.
            var item = pool.FetchItem<LoopViewPoolCell>();
            firstIndex--;
            mActiveCells.Insert(0, item);
            item.cacheObejct.SetActive(true);
            item.cacheTransform.SetParent(cacheContentRectTransform, false);
            item.cacheTransform.SetAsFirstSibling();
            ExecuteUpateItemHandler(item, firstIndex);
            SetFirstCell(item);
            item.cacheObejct.name = firstIndex.ToString();

        }
        //last
        if (isLastOutOfBounds())
        {
            pool.PutItem(lastCell.cacheObejct); lastIndex--;
            mActiveCells.Remove(lastCell);
            lastCell = mActiveCells[mActiveCells.Count - 1];
        }
        else if (isLastInOfBounds())
        {
            var item = pool.FetchItem<LoopViewPoolCell>();
            mActiveCells.Add(item);
            item.cacheObejct.SetActive(true);
            item.cacheTransform.SetParent(cacheContentRectTransform, false);
            item.cacheTransform.SetAsLastSibling();
            ExecuteUpateItemHandler(item, lastIndex);
            SetLastCell(item);
            item.cacheObejct.name = lastIndex.ToString();
            // Incremented after binding because the new cell takes index lastIndex, keeping
            // lastIndex one past the last shown item.
            lastIndex++;
        }
    }

    private void ExecuteUpateItemHandler(LoopViewPoolCell cell, int index)
    {

        if (ItemShowHandler != null)
        {
            ItemShowHandler(cell, index);
        }
    }

    /// <summary>
    /// Adds the item.
    /// </summary>
    public void AddItem()
    {
        // While loading and under the cap, only the count grows; Init's per-frame loading picks
        // the item up because maxindex now trails totalCount.
        if (!active && totalCount < maxCount)
        {
            totalCount++;
            return;
        }
        active = false;
        var item = pool.FetchItem<LoopViewPoolCell>();
        item.cacheTransform.SetParent(cacheContentRectTransform, false);
        item.cacheTransform.SetAsLastSibling();
        item.cacheObejct.SetActive(true);
        float height = cacheContentRectTransform.sizeDelta.y;

        // At the cap the count stays the same: the new row is bound to the last index, the oldest
        // height leaves mAllCellHeight, and the content changes by new minus old height, e.g. 600
        // + 40 - 50 = 590.
        if (totalCount >= maxCount)
        {
            ExecuteUpateItemHandler(item, totalCount - 1);
            var newheight = item.cacheLayoutElement.preferredHeight;
            float oldheight = mAllCellHeight[0];
            mAllCellHeight.RemoveAt(0);
            height = height + newheight - oldheight;
            cacheContentRectTransform.sizeDelta = new Vector2(cacheContentRectTransform.sizeDelta.x, height);

            foreach (var cell in mActiveCells)
            {
                // Every visible row moves up by the dropped row's height, matching the space that
                // row took at the top of the content.
                cell.cacheRectTransform.anchoredPosition += Vector2.up * oldheight;
            }

            mAllCellHeight.Add(newheight);
            // Anchored y of preferredHeight minus content height sets the row flush with the
            // content bottom: with height 590 and a 40-high row, its top is at -550 and its bottom
            // at -590.
            item.cacheRectTransform.anchoredPosition = new Vector2(0, item.cacheLayoutElement.preferredHeight - height);

            // If the new row lands below the view, it is swapped for a fresh pooled cell bound to
            // lastIndex - 1 and placed under the current last cell by SetLastCell; otherwise the
            // new row itself becomes the last cell.
            if (BottomCellOutOfBounds(item))
            {
                pool.PutItem(item.cacheObejct);
                item = pool.FetchItem<LoopViewPoolCell>();

                mActiveCells.Add(item);
                item.cacheObejct.SetActive(true);
                item.cacheTransform.SetParent(cacheContentRectTransform, false);
                item.cacheTransform.SetAsLastSibling();

                ExecuteUpateItemHandler(item, lastIndex - 1);
                SetLastCell(item);
                item.cacheObejct.name = (lastIndex - 1).ToString();

            }
            else
            {
                mActiveCells.Add(item);
                lastCell = item;
                item.cacheObejct.name = (lastIndex - 1).ToString();

            }
            // The top cell is recycled in both cases while firstIndex stays put.
            pool.PutItem(firstCell.cacheObejct);
            mActiveCells.RemoveAt(0);
            firstCell = mActiveCells[0];
        }
        else
        {
            totalCount++; maxindex++;
            ExecuteUpateItemHandler(item, totalCount - 1);
            var newheight = item.cacheLayoutElement.preferredHeight;
            height += newheight;
            cacheContentRectTransform.sizeDelta = new Vector2(cacheContentRectTransform.sizeDelta.x, height);
            mAllCellHeight.Add(newheight);
            // Same bottom placement as the capped branch: with old content 300 and a 50-high row,
            // height becomes 350 and the row's anchored y is -300.
            item.cacheRectTransform.anchoredPosition = new Vector2(0, item.cacheLayoutElement.preferredHeight - height);

            // A row that lands below the view is not kept; lastIndex stays behind totalCount,
            // which hideCount reports as unseen items.
            if (BottomCellOutOfBounds(item))
            {
                pool.PutItem(item.cacheObejct);
            }
            else
            {
                mActiveCells.Add(item);
                if (firstCell == null)
                {
                    firstCell = item;
                }
                lastCell = item;
                item.cacheObejct.name = lastIndex.ToString();
                lastIndex = totalCount;
            }
            if (isFirstOutOfBounds())
            {
                pool.PutItem(firstCell.cacheObejct);
                mActiveCells.RemoveAt(0);
                firstCell = mActiveCells[0];
                firstIndex++;
            }
        }
        //刷新结束之后  到底部
        if (imtoend)
        {
            ToEnd();

        }
        else
        {
            // Without imtoend the view follows new messages only when the last item was already
            // shown.
            if (lastIndex == totalCount)
            {
                ToEnd();

            }

        }
        active = true;

    }

    /// <summary>
    /// 激活显示对象.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    private void SetActiveContent(bool active)
    {
        if (cacheContentRectTransform.gameObject.activeSelf == active)
            return;
        cacheContentRectTransform.gameObject.SetActive(active);
    }
    /// <summary>
    /// 设置加载状态对象
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    private void SetActiveLoading(bool active)
    {
        if (loadingContent == null)
            return;
        if (loadingContent.gameObject.activeSelf == active)
            return;
        loadingContent.gameObject.SetActive(active);
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    void Init()
    {
        // Loading counts as done once maxindex matches a nonzero totalCount; only then is the
        // content shown and active set. Otherwise one more item is loaded per call with the
        // content hidden.
        if (maxindex == totalCount && totalCount > 0)
        {
            SetActiveContent(true);
            SetActiveLoading(false);
            active = true;
            return;
        }
        else
        {
            SetActiveContent(false);
            SetActiveLoading(true);

            if (isFirstOutOfBounds())
            {
                pool.PutItem(firstCell.cacheObejct);
                firstIndex++;
                mActiveCells.RemoveAt(0);
                firstCell = mActiveCells[0];
            }

            var item = pool.FetchItem<LoopViewPoolCell>();
            mActiveCells.Add(item);
            item.cacheObejct.SetActive(true);
            item.cacheTransform.SetParent(cacheContentRectTransform, false);
            item.cacheTransform.SetAsLastSibling();
            ExecuteUpateItemHandler(item, lastIndex);
            if (lastIndex == 0)
            {
                firstCell = item;
            }
            SetLastCell(item);
            if (lastCell != null)
                cacheContentRectTransform.sizeDelta += Vector2.up * lastCell.cacheLayoutElement.preferredHeight;
            item.cacheObejct.name = lastIndex.ToString();
            // The scroll is pinned to the bottom during loading, so the check above recycles top
            // cells as new rows arrive below.
            scrollRect.verticalNormalizedPosition = 0;
            mAllCellHeight.Add(item.cacheLayoutElement.preferredHeight);
            lastIndex++;
            // maxindex counts loaded items; e.g. after Resume(3), three frames load indices 0 to
            // 2, and the fourth finds maxindex equal to totalCount.
            maxindex = lastIndex;
        }
    }

    /// <summary>
    /// Tos the end.
    /// </summary>
    public void ToEnd()
    {
        // When the last item is already shown, only the scroll position snaps to the bottom.
        // Otherwise all cells are recycled and rows are rebuilt upward from the last item.
        if (lastIndex >= totalCount)
        {
            scrollRect.verticalNormalizedPosition = 0;
            return;
        }
        active = false;
        foreach (var cell in mActiveCells)
        {
            pool.PutItem(cell.cacheObejct);
        }
        mActiveCells.Clear();
        scrollRect.verticalNormalizedPosition = 0;
        lastCell = firstCell = null;
        lastIndex = totalCount;
        float height = 0;
        float contentheight = cacheContentRectTransform.sizeDelta.y;

        for (int i = lastIndex - 1; i >= 0; i--)
        {
            var item = pool.FetchItem<LoopViewPoolCell>();
            item.cacheObejct.name = i.ToString();
            item.cacheObejct.SetActive(true);
            item.cacheTransform.SetParent(cacheContentRectTransform, false);
            item.cacheTransform.SetAsFirstSibling();
            ExecuteUpateItemHandler(item, i);
            height += item.cacheLayoutElement.preferredHeight;
            // Rows stack up from the content bottom: with content 500 and 40-high rows, the last
            // item gets y -460 and the one above it -420.
            item.cacheRectTransform.anchoredPosition = new Vector2(0, height - contentheight);

            mActiveCells.Insert(0, item);
            firstIndex = i;
            lastCell = mActiveCells[mActiveCells.Count - 1];
            firstCell = mActiveCells[0];
            // The loop stops once the newest top cell sits fully above the view, so the visible
            // rows plus that one are built.
            if (isFirstOutOfBounds())
            {
                break;
            }

        }
        active = true;
    }

    /// <summary>
    /// Resume this instance.
    /// </summary>
    public void Resume(int count)
    {
        // active is set false after Clear, so the following frames reload count items one at a
        // time through Init.
        Clear();
        totalCount = count;
        active = false;
    }
    public void Clear()
    {
        active = false;
        foreach (var cell in mActiveCells)
        {
            pool.PutItem(cell.cacheObejct);
        }
        mActiveCells.Clear();
        mAllCellHeight.Clear();
        firstIndex = lastIndex = 0;
        firstCell = lastCell = null;
        maxindex = 0;
        totalCount = 0;
        cacheContentRectTransform.sizeDelta = new Vector2(cacheContentRectTransform.sizeDelta.x, 0);
        scrollRect.verticalNormalizedPosition = 0;
        SetActiveLoading(false);
        SetActiveContent(true);
        active = true;

    }

    public int hideCount
    {
        get
        {

            // Items after the last shown one: e.g. totalCount 20 with lastIndex 15 gives 5.
            return totalCount - lastIndex;
        }
    }
    private void UpdateBounds()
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

    bool isLastOutOfBounds()
    {
        if (lastCell == null)
        {
            return false;
        }
        if (lastIndex == 0)
            return false;
        return BottomCellOutOfBounds(lastCell);
    }
    bool BottomCellOutOfBounds(LoopViewPoolCell cell)
    {

        // Uses the cell's position as its top edge: the cell counts as below the view only once
        // that edge drops under the view's bottom.
        if (cell.cacheTransform.position.y < mBottomPosition.y)
        {
            return true;
        }
        return false;
    }
    bool isLastInOfBounds()
    {
        if (lastCell == null)
            return false;
        if (lastIndex == totalCount)
            return false;
        // Bottom edge of the last cell, its local position minus its height; if that edge is above
        // the view's bottom there is room for the next item.
        Vector3 vector = lastCell.cacheTransform.localPosition - Vector3.up * (lastCell.cacheLayoutElement.preferredHeight);
        vector = cacheContentRectTransform.TransformPoint(vector);
        if (vector.y > mBottomPosition.y)
        {
            return true;
        }
        return false;
    }

    bool isFirstOutOfBounds()
    {
        if (firstCell == null)
        {
            return false;
        }
        if (mActiveCells.Count <= 1)
            return false;
        return TopCellOutOfBounds(firstCell);
    }
    bool TopCellOutOfBounds(LoopViewPoolCell cell)
    {
        // True once the cell's bottom edge has risen above the view's top, so the whole cell is
        // hidden.
        Vector3 vector = cell.cacheTransform.localPosition - Vector3.up * (cell.cacheLayoutElement.preferredHeight);
        vector = cacheContentRectTransform.TransformPoint(vector);
        if (vector.y > mTopPosition.y)
        {

            return true;
        }
        return false;
    }

    bool isFirstInOfBounds()
    {
        if (firstCell == null)
        {
            return false;
        }
        if (firstIndex == 0)
            return false;

        // A top edge below the view's top leaves a gap that the previous item fills; firstIndex 0
        // means nothing comes before.
        if (firstCell.cacheTransform.position.y < mTopPosition.y)
        {
            return true;
        }
        return false;
    }

    void SetLastCell(LoopViewPoolCell cell)
    {
        if (lastCell == null)
        {
            lastCell = cell;
            lastCell.cacheRectTransform.anchoredPosition = Vector2.zero;
            return;
        }

        // The new last cell goes directly below the old one, e.g. -120 - 40 = -160; the first cell
        // placed starts at y 0.
        Vector2 value = lastCell.cacheRectTransform.anchoredPosition + Vector2.down * lastCell.cacheLayoutElement.preferredHeight;
        lastCell = cell;
        lastCell.cacheRectTransform.anchoredPosition = value;
    }

    void SetFirstCell(LoopViewPoolCell cell)
    {
        if (firstCell == null)
        {
            firstCell = cell;
            firstCell.cacheRectTransform.anchoredPosition = Vector2.zero;
            return;
        }
        Vector2 value = firstCell.cacheRectTransform.anchoredPosition + Vector2.up * cell.cacheLayoutElement.preferredHeight;
        firstCell = cell;
        firstCell.cacheRectTransform.anchoredPosition = value;

    }
}
