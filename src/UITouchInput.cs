/*
 * Turns pointer events on an Image into InputManager input. One pointer held longer than 0.1 s
 * acts as a movement joystick, while a shorter press becomes a click on release. Two pointers
 * drive the zoom axis from the change in their distance each frame. At most two pointer records
 * are kept.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UITouchInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerClickHandler, IDragHandler
{
    public int MaxTouchCount = 2;

    private Rect m_Rect;
    private float m_PreviousTouchDis = 0;
    private List<PointerEventData> m_pointerDownEventDatas = new List<PointerEventData>();
    private bool m_isjoystick;

    void Start()
    {
        // Pinch distances are divided by the smaller side of this rect.
        m_Rect = GetComponent<Image>().rectTransform.rect;
    }

    void Update()
    {
        PinchZoomEntry();
    }

  

    # region IPointerDownHandler,IPointerUpHandler,IPointerClickHandler,  IDragHandler

    public void OnPointerDown(PointerEventData eventdata)
    {
        InputManager.Pressed(InputManager.touchScreenName);
        InputManager.lastScreenTouchPosition = eventdata.position;
        // A third press drops the oldest record, so the list never holds more than two.
        if (m_pointerDownEventDatas.Count >= 2)
            m_pointerDownEventDatas.RemoveAt(0);
        m_pointerDownEventDatas.Add(eventdata);
        // Restarts the hold timer only for the first pointer; a second press stops it, so holds
        // are judged for one finger only.
        StopCoroutine("DoPointerDown");
        if (m_pointerDownEventDatas.Count == 1)
            StartCoroutine("DoPointerDown");
    }
    IEnumerator DoPointerDown()
    {
        yield return new WaitForSeconds(0.1f);
        if (m_pointerDownEventDatas.Count == 1)
        {
            // Marks the press as a hold, which suppresses the click on release.
            m_isjoystick = true;
        }
    }

    public void OnPointerUp(PointerEventData eventdata)
    {
        // A record is removed only when a pointer with this id was recorded.
        int i = m_pointerDownEventDatas.FindIndex(p => p.pointerId == eventdata.pointerId);
        if (i != -1)
        {
            m_pointerDownEventDatas.Remove(eventdata);

        }
        // Only when the last pointer lifts is the touch released, movement zeroed and, for a short
        // press, a click raised.
        if (m_pointerDownEventDatas.Count == 0)
        {
            InputManager.Released(InputManager.touchScreenName);
            InputManager.UpdateAxis(InputManager.horizontalAxisName, 0f);
            InputManager.UpdateAxis(InputManager.verticalAxisName, 0f);
            if (!m_isjoystick)
            {
                InputManager.Pressed(InputManager.clickButtonName);
            }
            m_isjoystick = false;
        }
    }

    public void OnDrag(PointerEventData eventdata)
    {
        // With two pointers down, dragging leaves movement alone so the pinch can drive zoom.
        if (m_pointerDownEventDatas.Count == 1)
        {
            // One finger dragged from where it pressed is the movement joystick.
            Vector2 dir = (eventdata.position - eventdata.pressPosition).normalized;
            InputManager.UpdateAxis(InputManager.horizontalAxisName, dir.x);
            InputManager.UpdateAxis(InputManager.verticalAxisName, dir.y);
        }
    }

    # endregion

    # region input method

    private void KeyboardEntry()
    {
        if (PanelManager.IsOpen("ChatPanel") || PanelManager.IsOpen("FriendChatPanel") || PanelManager.IsOpen("FriendIncreasePanel"))
            return;

        if (Input.GetKey(KeyCode.W))
            InputManager.UpdateAxis(InputManager.verticalAxisName, 1f);
        else if (Input.GetKeyUp(KeyCode.W))
            InputManager.UpdateAxis(InputManager.verticalAxisName, 0f);

        if (Input.GetKey(KeyCode.S))
            InputManager.UpdateAxis(InputManager.verticalAxisName, -1f);
        else if (Input.GetKeyUp(KeyCode.S))
            InputManager.UpdateAxis(InputManager.verticalAxisName, 0f);

        if (Input.GetKey(KeyCode.A))
            InputManager.UpdateAxis(InputManager.horizontalAxisName, -1f);
        else if (Input.GetKeyUp(KeyCode.A))
            InputManager.UpdateAxis(InputManager.horizontalAxisName, 0f);

        if (Input.GetKey(KeyCode.D))
            InputManager.UpdateAxis(InputManager.horizontalAxisName, 1f);
        else if (Input.GetKeyUp(KeyCode.D))
            InputManager.UpdateAxis(InputManager.horizontalAxisName, 0f);
    }

    /// <summary>
    /// Runs every frame from Update.
    /// </summary>
    private void PinchZoomEntry()
    {
        if (m_pointerDownEventDatas.Count == 2)
        {
            // Positions come from Input.touches by finger id; an id with no matching touch, such
            // as a mouse pointer, gives (0,0).
            Vector2 pointerDown1 = GetTouchPositionById(m_pointerDownEventDatas[0].pointerId);
            Vector2 pointerDown2 = GetTouchPositionById(m_pointerDownEventDatas[1].pointerId);

            float currentTouchDis = Mathf.Sqrt(((pointerDown2.x - pointerDown1.x) * (pointerDown2.x - pointerDown1.x)) + ((pointerDown2.y - pointerDown1.y) * (pointerDown2.y - pointerDown1.y)));
            // The first frame of a pinch only records the distance and reports a delta of 0.
            if (m_PreviousTouchDis == 0)
                m_PreviousTouchDis = currentTouchDis;
            // Example: distance goes from 300 to 330 px on a 1920x1080 rect, so 30 / 1080 ≈ 0.028.
            float deltaAxis = (currentTouchDis - m_PreviousTouchDis) / Mathf.Min(m_Rect.width, m_Rect.height);
            InputManager.UpdateAxis(InputManager.zoomAxisName, deltaAxis);
            m_PreviousTouchDis = currentTouchDis;
        }
        else
        {
            InputManager.UpdateAxis(InputManager.zoomAxisName, 0f);
            // Zeroing here makes the next pinch start fresh instead of jumping from an old
            // distance.
            m_PreviousTouchDis = 0;
        }
    }

    private Vector2 GetTouchDeltaPositionById(int id)
    {
        Touch[] touches = Input.touches;
        foreach (Touch touch in touches)
        {
            if (touch.fingerId == id)
                return touch.deltaPosition;
        }
        return Vector2.zero;
    }

    private Vector2 GetTouchPositionById(int id)
    {
        Touch[] touches = Input.touches;
        foreach (Touch touch in touches)
        {
            if (touch.fingerId == id)
                return touch.position;
        }
        return Vector2.zero;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Releases the click button that OnPointerUp pressed for a short tap.
        InputManager.Released(InputManager.clickButtonName);
    }
    #endregion
}
