using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// Keeps at most one TriggerListener below it selected: setting selectedTrigger deselects the old
/// one and selects the new one (null deselects all).
/// </summary>
public class TriggerListenerGroup : MonoBehaviour
{
    private TriggerListener m_selected;

    public TriggerListener selectedTrigger
    {
        get { return m_selected; }
        set
        {
            if (m_selected != null && m_selected != value)
            {
                m_selected.DoDeselect();
            }
            m_selected = value;
            if (m_selected != null)
            {
                m_selected.DoSelect();
            }
        }
    }
}
