/*
 * Execute picks one label by font type, records the keyframe lists and duration, and applies the
 * first keyframe. Update then advances elapsed time and applies the matching point of every list.
 * At full progress the cell resets and returns to its pool. A cell is idle while m_label is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One floating combat text of BattleDamagePanel. Execute shows the value on the label of its style
/// and moves it through the keyframe positions, scales and alphas (spread evenly over the play time
/// of its curve); at the end the cell goes back to its pool.
/// </summary>
public class BattleItemCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(BattleItemCellManifest))]
    public string panelData;
    /// <summary>Play time in seconds, indexed by AnimationCurveEnum.</summary>
    public float[] curveTimes = { 1f, 1f, 1f, 1.2f, 1.2f };

    private BattleItemCellManifest m_manifest;
    /// <summary>
    /// Null while idle; Update does nothing until Execute sets it.
    /// </summary>
    private Text m_label;
    private List<Vector2> m_scales;
    private List<Vector2> m_positions;
    private List<float> m_alphas;
    private float m_duration;
    private float m_elapsed;

    public override void Init()
    {
        m_manifest = ReadManifest<BattleItemCellManifest>(panelData);
    }

    public override void Reset()
    {
        base.Reset();
        m_label = null;
        foreach (Text text in Labels())
        {
            text.text = string.Empty;
            text.gameObject.SetActive(false);
        }
    }

    public void Execute(AnimationCurveEnum curve, FlyFontTypeEnum type, string value, List<Vector2> scales, List<Vector2> positions, List<float> alphas)
    {
        m_label = LabelOf(type);
        m_label.gameObject.SetActive(true);
        m_label.text = value;
        m_scales = scales;
        m_positions = positions;
        m_alphas = alphas;
        int index = (int)curve;
        // A curve value past the table plays for one second.
        m_duration = index < curveTimes.Length ? curveTimes[index] : 1f;
        m_elapsed = 0f;
        // Applied at once so the first frame already shows the first keyframe.
        Apply(0f);
    }

    private void Update()
    {
        if (m_label == null)
        {
            return;
        }
        m_elapsed += Time.deltaTime;
        // A zero or negative duration finishes on the first Update.
        float progress = m_duration <= 0f ? 1f : Mathf.Clamp01(m_elapsed / m_duration);
        Apply(progress);
        if (progress >= 1f)
        {
            // Reset clears m_label before pooling, so the pooled cell stops updating.
            Reset();
            pool.PutItem(gameObject);
        }
    }

    private void Apply(float progress)
    {
        cacheTransform.localPosition = Lerp(m_positions, progress);
        Vector2 scale = Lerp(m_scales, progress);
        cacheTransform.localScale = new Vector3(scale.x, scale.y, 1f);
        Color color = m_label.color;
        color.a = Lerp(m_alphas, progress);
        m_label.color = color;
    }

    private static Vector2 Lerp(List<Vector2> keys, float progress)
    {
        // Keys are spread evenly. Example: 3 keys at progress 0.75 give at 1.5 and i 1, halfway
        // between keys[1] and keys[2]. Progress 1 gives i 2 and keys[2] itself. Each list needs at
        // least one key.
        float at = progress * (keys.Count - 1);
        int i = Mathf.Min((int)at, keys.Count - 1);
        return i + 1 < keys.Count ? Vector2.Lerp(keys[i], keys[i + 1], at - i) : keys[i];
    }

    private static float Lerp(List<float> keys, float progress)
    {
        float at = progress * (keys.Count - 1);
        int i = Mathf.Min((int)at, keys.Count - 1);
        return i + 1 < keys.Count ? Mathf.Lerp(keys[i], keys[i + 1], at - i) : keys[i];
    }

    private Text LabelOf(FlyFontTypeEnum type)
    {
        switch (type)
        {
            case FlyFontTypeEnum.DAMAGE:
            case FlyFontTypeEnum.MISS:
            case FlyFontTypeEnum.PAR:
                // Damage, miss and PAR texts share the player label.
                return m_manifest.playerlabel;
            case FlyFontTypeEnum.Beauty: return m_manifest.beautylabel;
            case FlyFontTypeEnum.VA: return m_manifest.playerValabel;
            case FlyFontTypeEnum.CIR: return m_manifest.playerCIRlabel;
            case FlyFontTypeEnum.ADDHP: return m_manifest.HPdraglabel;
            case FlyFontTypeEnum.ADDMP: return m_manifest.MPdraglabel;
            case FlyFontTypeEnum.Clone: return m_manifest.Clonelabel;
            // Any other type uses the monster label.
            default: return m_manifest.monsterlabel;
        }
    }

    private IEnumerable<Text> Labels()
    {
        // All eight labels, so Reset hides every style and only the one Execute picks shows.
        return new Text[] { m_manifest.playerlabel, m_manifest.beautylabel, m_manifest.playerValabel, m_manifest.playerCIRlabel,
            m_manifest.monsterlabel, m_manifest.HPdraglabel, m_manifest.MPdraglabel, m_manifest.Clonelabel };
    }
}
