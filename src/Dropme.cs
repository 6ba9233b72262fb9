/*
 * Passes the dragged object and the object under the pointer to OnEndDropHandler, if set, when
 * something is dropped on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 此脚本加到需要放置拖拽对象的脚本上
/// </summary>
public class Dropme : MonoBehaviour, IDropHandler
{
    public EndDragDelegate OnEndDropHandler;//拖拽结束的回调

    #region IDropHandler implementation

    public void OnDrop(PointerEventData eventData)
    {
        if (OnEndDropHandler != null)
        {
            OnEndDropHandler(eventData.pointerDrag, eventData.pointerEnter);
        }
    }

    #endregion
}
