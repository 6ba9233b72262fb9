/*
 * Lets the user drag a copy of this object's sprite within a given RectTransform and reports where
 * it was released. OnBeginDrag clones m_dragedIcon under range, OnDrag moves it with the pointer,
 * and OnEndDrag passes the dragged and hovered objects to OnEndDragHandler before destroying the
 * clone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dragme : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public GameObject m_dragedIcon;//需要拖拽的对象
    private GameObject m_dragGo = null;//克隆的对象
    private bool m_isHaveImageSprite = true; //是否图片上有拖拽图片 没有就不拖动

    public RectTransform range;//活动范围
    public EndDragDelegate OnEndDragHandler;//拖拽结束的回调
    private bool m_allowDrag = true;

    public bool allowDrag
    {
        get { return m_allowDrag; }
        set { m_allowDrag = value; }
    }

    void Start()
    {
    }

    #region  拖拽接口实现方法
    //实现拖拽开始接口  
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!allowDrag) return;

        // Needs an Image on this same object; a missing sprite clears m_isHaveImageSprite so
        // OnDrag and OnEndDrag skip this drag.
        Sprite sprite = GetComponent<Image>().sprite;
        if (sprite == null)
        {
            m_isHaveImageSprite = false;
            return;
        }
        m_isHaveImageSprite = true;

        m_dragGo = Instantiate(m_dragedIcon);
        m_dragGo.transform.SetParent(range.transform, false);
        m_dragGo.SetActive(true);
        RectTransform rectTransform = m_dragGo.GetComponent<RectTransform>();
        Image dragImage = m_dragGo.GetComponent<Image>();
        dragImage.sprite = sprite;
        // With raycasts off the clone is not hit by the pointer, so pointerEnter at the end names
        // the object beneath it.
        dragImage.raycastTarget = false;
        rectTransform.pivot.Set(0, 0);
        Vector3 globalMousePos;
        // Projects the screen point onto range's plane so the clone follows the pointer in world
        // space.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(range, eventData.position, eventData.enterEventCamera, out globalMousePos);
        m_dragGo.transform.position = globalMousePos;


    }

    //实现接口  
    public void OnDrag(PointerEventData eventData)
    {
        if (m_isHaveImageSprite && allowDrag)
        {
            Vector3 globalMousePos;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(range, eventData.position, eventData.enterEventCamera, out globalMousePos);
            m_dragGo.transform.position = globalMousePos;
        }
    }

    //实现结束接口  
    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_dragGo != null && m_isHaveImageSprite)
        {
            if (OnEndDragHandler != null)
            {
                OnEndDragHandler(eventData.pointerDrag, eventData.pointerEnter);
            }
            Destroy(m_dragGo.gameObject);
        }
    }
    #endregion
}
