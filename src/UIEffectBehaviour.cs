using UnityEngine;

/// <summary>
/// A UI effect attached to a widget: Get finds or adds the one playing that effect on the widget,
/// Play shows the effect (EffectManager) under it, in front of or behind it.
/// </summary>
public class UIEffectBehaviour : MonoBehaviour
{
    public int effectId;
    public SortTypeEnum sortType;
    private EffectObject m_effect;

    public static UIEffectBehaviour Get(Transform parent, int effectId, SortTypeEnum sortType)
    {
        UIEffectBehaviour behaviour = null;
        foreach (UIEffectBehaviour b in parent.GetComponents<UIEffectBehaviour>())
        {
            if (b.effectId == effectId)
            {
                behaviour = b;
            }
        }
        if (behaviour == null)
        {
            behaviour = parent.gameObject.AddComponent<UIEffectBehaviour>();
            behaviour.effectId = effectId;
        }
        behaviour.sortType = sortType;
        return behaviour;
    }

    /// <param name="restart">stop the effect already playing and start it again</param>
    public void Play(bool restart)
    {
        if (m_effect != null && !restart)
        {
            return;
        }
        EffectManager.StopImmediate(ref m_effect);
        m_effect = EffectManager.Play(effectId, transform, EffectRuntimeQuality.High);
    }
}
