using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A timed tween: Play starts it, and after duration seconds it stops and fires onFinish. Meanwhile
/// target (if set) moves in its parent from `from` to `to` (a scrolling banner, a sliding window).
/// </summary>
public class SimpleTween : MonoBehaviour
{
    public float duration = 1f;
    public UnityEvent onFinish = new UnityEvent();
    public Transform target;
    public Vector3 from;
    public Vector3 to;
    /// <summary>Key scales played across the tween, eased by scaleCurve; none leaves the scale alone.</summary>
    public List<Vector2> Scale = new List<Vector2>();
    public AnimationCurve scaleCurve;

    private float m_time;
    private bool m_playing;

    public bool isPlaying { get { return m_playing; } }

    public void Play()
    {
        m_time = 0;
        m_playing = true;
        Move();
    }

    public void SetTweenScale(List<Vector2> scale, AnimationCurve curve)
    {
        Scale = new List<Vector2>(scale);
        scaleCurve = curve;
    }

    void Update()
    {
        if (!m_playing)
        {
            return;
        }
        m_time += Time.deltaTime;
        Move();
        if (Scale.Count > 0)
        {
            float progress = Mathf.Clamp01(m_time / duration);
            float at = (scaleCurve != null ? scaleCurve.Evaluate(progress) : progress) * (Scale.Count - 1);
            int i = Mathf.Clamp((int)at, 0, Scale.Count - 1);
            Vector2 scale = i + 1 < Scale.Count ? Vector2.Lerp(Scale[i], Scale[i + 1], at - i) : Scale[i];
            transform.localScale = new Vector3(scale.x, scale.y, 1f);
        }
        if (m_time >= duration)
        {
            m_playing = false;
            onFinish.Invoke();
        }
    }

    void Move()
    {
        if (target != null)
        {
            target.localPosition = Vector3.Lerp(from, to, duration > 0 ? m_time / duration : 1f);
        }
    }
}
