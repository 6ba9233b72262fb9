/*
 * Lets the user drag the RectTransform move with the pointer while its anchored position stays
 * within limits derived from range. Start computes the limits once from both sizes. OnBeginDrag
 * records where the pointer first hits the plane of move, along with move's position, and fires
 * OnMoveMapHander. Each OnDrag applies the pointer delta to the position and then clamps or
 * restores each axis according to m_moveType.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拖拉地图
/// </summary>
public class MoveMap : MonoBehaviour,IDragHandler,IBeginDragHandler {

    /// <summary>
    /// This is the world point under the pointer when the drag began.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 pos;
    /// <summary>
    /// This is the world position of move when the drag began.
    /// </summary>
    private Vector3 movePosition;
    public RectTransform range;
    public RectTransform move;
    public MoveType m_moveType = MoveType.Both;
    private float m_moveWidth;
    private float m_moveHeight;
    private float m_rangewidth;
    private float m_rangeheight;
    private float m_clampX;
    private float m_clampY;
    public EndDragDelegate OnMoveMapHander=null;
    /// <summary>
    /// The sizes are read only once here, so later size changes do not alter the limits.
    /// </summary>
    void Start()
    {
        m_moveWidth = move.sizeDelta.x * 0.5f;
        m_moveHeight = move.sizeDelta.y * 0.5f;
        m_rangewidth = range.sizeDelta.x * 0.5f;
        m_rangeheight = range.sizeDelta.y * 0.5f;
        // The limit on each axis is half the range size minus half the move size. For example, a
        // range 1000 wide with move 600 wide holds anchored x within -200 to 200.
        m_clampX = m_rangewidth - m_moveWidth;
        m_clampY = m_rangeheight - m_moveHeight;
    }
    void Update()
    {
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector3 startVec;
        // The screen point is projected onto the plane of move using the camera that received the
        // pointer.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(move, eventData.position, eventData.enterEventCamera, out startVec);
        startPosition = startVec;//给物体赋值初始坐标（鼠标坐标）   
        movePosition = move.position;
        if (OnMoveMapHander != null)
        {
            // The handler receives the dragged object and the object under the pointer.
            OnMoveMapHander(eventData.pointerDrag, eventData.pointerEnter);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 vec;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(move, eventData.position, eventData.enterEventCamera, out vec);
        pos = vec;
        // The anchored position is captured before the move, so a locked axis can be restored to
        // it.
        Vector2 fixedAnchored = move.anchoredPosition;
        // Applying the total pointer delta since the drag began to the starting position avoids
        // drift that would build up from adding deltas frame by frame.
        move.position = movePosition + pos - startPosition;
        //限制范围
        float x = 0;
        float y = 0;
        if (m_moveType == MoveType.Both)
        {
            x = Mathf.Clamp(move.anchoredPosition.x, -m_clampX, m_clampX);
            y = Mathf.Clamp(move.anchoredPosition.y, -m_clampY, m_clampY);
        }
        else if (m_moveType == MoveType.OnlyHorizontal)
        {
            x = Mathf.Clamp(move.anchoredPosition.x, -m_clampX, m_clampX); ;
            // Horizontal-only mode clamps x and puts y back to its value before the drag step.
            y = fixedAnchored.y;
        }
        else
        {
            // Every mode other than Both and OnlyHorizontal locks x and clamps only y.
            x = fixedAnchored.x;
            y = Mathf.Clamp(move.anchoredPosition.y, -m_clampY, m_clampY);
        }
        move.anchoredPosition = new Vector2(x,y);
    }

    public enum MoveType
    {
        /// <summary>
        /// 左右上下
        /// </summary>
        Both,
        /// <summary>
        /// 左右
        /// </summary>
        OnlyHorizontal,
        /// <summary>
        /// 上下
        /// </summary>
        OnlyVertical
    }
}
