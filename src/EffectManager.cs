using UnityEngine;

/// <summary>
/// Plays effects by id. An effect's prefab is asset "{id}" of bundle "effects/{id}.bundle"; the
/// played effect is an EffectObject placed at a point or attached to a transform.
/// </summary>
public class EffectManager : MonoBehaviourSingleton<EffectManager>
{
    public static EffectObject Play(int effectID, Transform parent, EffectRuntimeQuality quality)
    {
        EffectObject effect = Create(effectID, quality);
        if (effect != null && parent != null)
        {
            effect.transform.SetParent(parent, false);
        }
        return effect;
    }

    /// <summary>
    /// Attached to the host's bind point, or to the host itself when bindPoint is null.
    /// </summary>
    public static EffectObject Play(int effectID, BaseEntity host, string bindPoint, EffectRuntimeQuality quality)
    {
        if (host == null)
        {
            return null;
        }
        Transform parent = string.IsNullOrEmpty(bindPoint) ? host.transform : host.FindBindPoint(bindPoint);
        return Play(effectID, parent, quality);
    }

    public static EffectObject Play(int effectID, Vector3 position, Quaternion rotation, EffectRuntimeQuality quality)
    {
        EffectObject effect = Create(effectID, quality);
        if (effect != null)
        {
            effect.transform.position = position;
            effect.transform.rotation = rotation;
        }
        return effect;
    }

    public static EffectObject Play(int effectID, Vector3 position)
    {
        return Play(effectID, position, Quaternion.identity, EffectRuntimeQuality.High);
    }

    /// <summary>
    /// Stops the effect at once and clears the caller's reference.
    /// </summary>
    public static void StopImmediate(ref EffectObject effect)
    {
        if (effect != null)
        {
            effect.StopImmediate();
        }
        effect = null;
    }

    /// <summary>The model's optional parts (EffectQualitySwitcher) show only at High quality.</summary>
    private static EffectObject Create(int effectID, EffectRuntimeQuality quality)
    {
        if (effectID <= 0)
        {
            return null;
        }
        GameObject prefab = AssetBundleManager.LoadAsset<GameObject>(string.Format("effects/{0}.bundle", effectID), effectID.ToString());
        GameObject go = new GameObject(string.Format("effect_{0}", effectID));
        EffectObject effect = go.AddComponent<EffectObject>();
        effect.Load(effectID, prefab);
        if (effect.Model != null)
        {
            foreach (EffectQualitySwitcher switcher in effect.Model.GetComponentsInChildren<EffectQualitySwitcher>(true))
            {
                switcher.SetQuality(quality);
            }
        }
        return effect;
    }
}
