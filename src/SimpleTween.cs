using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A timed tween: Play starts it, and after duration seconds it stops and fires onFinish. Meanwhile
/// target (if set) moves in its parent from `from` to `to` (a scrolling banner, a sliding window).
/// With scale keys set, the object's scale runs through them along scaleCurve (linear without
/// one); a looping tween starts again instead of finishing, and playOnEnable starts it when shown.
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
