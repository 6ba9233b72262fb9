using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A timed tween: Play starts it, and after duration seconds it stops and fires onFinish. Meanwhile
/// target (if set) moves in its parent from `from` to `to` (a scrolling banner, a sliding window).
/// With scale keys set, the object's scale runs through them along scaleCurve (linear without
/// one); a looping tween starts again instead of finishing, and playOnEnable starts it when shown.
/// Offset keys (SetTweenPosition) move the object from where it was, the same way; Reset stops and
/// puts it back.
/// </summary>
public class SimpleTween : MonoBehaviour
{
    public float duration = 1f;
    public UnityEvent onFinish = new UnityEvent();
    public Transform target;
    public Vector3 from;
    public Vector3 to;
    public List<Vector2> scale = new List<Vector2>();
    public AnimationCurve scaleCurve;
    public bool loop;
    public bool playOnEnable;

    private float m_time;
    private bool m_playing;
    private List<Vector2> m_offsets;
    private List<float> m_alphas;
    private Vector3 m_basePosition;

    public bool isPlaying { get { return m_playing; } }

    public List<Vector2> Scale { get { return scale; } }

    /// <summary>Replaces the scale keys (and the curve, if one is given) and applies the first key.</summary>
    public void SetTweenScale(List<Vector2> scales, AnimationCurve curve = null)
    {
        scale = new List<Vector2>(scales);
        if (curve != null)
        {
            scaleCurve = curve;
        }
        m_time = 0;
        ApplyScale(0);
    }

    /// <summary>Replaces the offset keys (x, y from where the object is now) and applies the first.</summary>
    public void SetTweenPosition(List<Vector2> offsets)
    {
        if (m_offsets == null)
        {
            m_basePosition = transform.localPosition;
        }
        m_offsets = new List<Vector2>(offsets);
        m_time = 0;
        ApplyOffset(0);
    }

    /// <summary>Replaces the alpha keys (a CanvasGroup's, else the Graphic's) and applies the first.</summary>
    public void SetTweenAlpha(List<float> alphas)
    {
        m_alphas = new List<float>(alphas);
        m_time = 0;
        ApplyAlpha(0);
    }

    /// <summary>Stops and drops the keys: the object is back at scale 1 and its first place.</summary>
    public void Reset()
    {
        m_playing = false;
        if (m_offsets != null)
        {
            transform.localPosition = m_basePosition;
        }
        if (scale != null && scale.Count > 0)
        {
            transform.localScale = Vector3.one;
        }
        scale = new List<Vector2>();
        m_offsets = null;
    }

    void OnEnable()
    {
        if (playOnEnable)
        {
            Play();
        }
    }

    public void Play()
    {
        m_time = 0;
        m_playing = true;
        Move();
    }

    void Update()
    {
        if (!m_playing)
        {
            return;
        }
        m_time += Time.deltaTime;
        if (loop && m_time >= duration)
        {
            m_time -= duration;
        }
        Move();
        if (!loop && m_time >= duration)
        {
            m_playing = false;
            onFinish.Invoke();
        }
    }

    void Move()
    {
        float t = duration > 0 ? Mathf.Clamp01(m_time / duration) : 1f;
        if (target != null)
        {
            target.localPosition = Vector3.Lerp(from, to, t);
        }
        ApplyScale(t);
        ApplyOffset(t);
        ApplyAlpha(t);
    }

    private void ApplyAlpha(float t)
    {
        if (m_alphas == null || m_alphas.Count == 0)
        {
            return;
        }
        float pos = t * (m_alphas.Count - 1);
        int i = Mathf.Min((int)pos, m_alphas.Count - 1);
        float a = i + 1 < m_alphas.Count ? Mathf.Lerp(m_alphas[i], m_alphas[i + 1], pos - i) : m_alphas[i];
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = a;
            return;
        }
        UnityEngine.UI.Graphic graphic = GetComponent<UnityEngine.UI.Graphic>();
        if (graphic != null)
        {
            Color c = graphic.color;
            c.a = a;
            graphic.color = c;
        }
    }

    private void ApplyOffset(float t)
    {
        if (m_offsets == null || m_offsets.Count == 0)
        {
            return;
        }
        float pos = t * (m_offsets.Count - 1);
        int i = Mathf.Min((int)pos, m_offsets.Count - 1);
        Vector2 o = i + 1 < m_offsets.Count ? Vector2.Lerp(m_offsets[i], m_offsets[i + 1], pos - i) : m_offsets[i];
        transform.localPosition = m_basePosition + new Vector3(o.x, o.y, 0f);
    }

    private void ApplyScale(float t)
    {
        if (scale == null || scale.Count == 0)
        {
            return;
        }
        float c = scaleCurve != null && scaleCurve.length > 0 ? scaleCurve.Evaluate(t) : t;
        float pos = Mathf.Clamp01(c) * (scale.Count - 1);
        int i = Mathf.Min((int)pos, scale.Count - 1);
        Vector2 s = i + 1 < scale.Count ? Vector2.Lerp(scale[i], scale[i + 1], pos - i) : scale[i];
        transform.localScale = new Vector3(s.x, s.y, 1f);
    }
}
