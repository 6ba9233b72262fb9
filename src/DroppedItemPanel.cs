/*
 * Keeps one label per key in m_labels, copied from the hidden template and reused by later
 * AddLabel calls; RemoveLabel and ClearLabels destroy labels and drop their keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The names shown over dropped items: one label (a copy of the "label" child) per drop key, placed at
/// the drop's world position.
/// </summary>
[XLua.Hotfix]
public class DroppedItemPanel : UIBase
{
    private GameObject m_template;
    private readonly Dictionary<long, GameObject> m_labels = new Dictionary<long, GameObject>();

    protected override void Init()
    {
        m_template = GetTargetGameObject("label");
        SetActive(m_template, false);
    }

    public void AddLabel(long key, Vector3 position, string richName)
    {
        GameObject label;
        // A label destroyed elsewhere compares equal to null in Unity, so a new copy replaces it
        // under the same key.
        if (!m_labels.TryGetValue(key, out label) || label == null)
        {
            label = Instantiate(m_template, cacheTransform, false);
            label.name = "label_" + key;
            m_labels[key] = label;
        }
        label.transform.position = position;
        SetText(label.GetComponent<Text>(), richName);
        // Copies start inactive like the template, so each one must be switched on here.
        label.SetActive(true);
    }

    public void RemoveLabel(long key)
    {
        GameObject label;
        if (m_labels.TryGetValue(key, out label))
        {
            m_labels.Remove(key);
            if (label != null)
            {
                Destroy(label);
            }
        }
    }

    public void ClearLabels()
    {
        foreach (GameObject label in m_labels.Values)
        {
            if (label != null)
            {
                Destroy(label);
            }
        }
        // The dictionary is cleared after the loop because removing entries inside the foreach
        // would break the enumeration.
        m_labels.Clear();
    }
}
