using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A timed tween: Play starts it, and after duration seconds it stops and fires onFinish. Meanwhile
/// target (if set) moves in its parent from `from` to `to` (a scrolling banner, a sliding window).
/// With keys set (SetTweenScale, SetTweenPosition: the guide's pulse and bounce) it instead runs
/// through them once per duration, over and over, until Reset.
/// </summary>
public class SimpleTween : MonoBehaviour
{
    public float duration = 1f;
    public UnityEvent onFinish = new UnityEvent();
    public Transform target;
    public Vector3 from;
    public Vector3 to;

    private float m_time;
    private bool m_playing;
    private List<Vector2> m_scales;
    private List<Vector2> m_offsets;
    private Vector3 m_basePosition;

    public bool isPlaying { get { return m_playing; } }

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
        if (m_scales != null || m_offsets != null)
        {
            m_time = duration > 0 ? m_time % duration : 0f;
        }
        Move();
        if (m_time >= duration && m_scales == null && m_offsets == null)
        {
            m_playing = false;
            onFinish.Invoke();
        }
    }

    /// <summary>Scale keys (x, y) for this object, played in order.</summary>
    public void SetTweenScale(List<Vector2> scales)
    {
        m_scales = scales;
    }

    /// <summary>Offsets (x, y) from where this object is now, played in order.</summary>
    public void SetTweenPosition(List<Vector2> offsets)
    {
        if (m_offsets == null)
        {
            m_basePosition = transform.localPosition;
        }
        m_offsets = offsets;
    }

    /// <summary>Stops, drops the keys and puts the object back at its scale 1 and first place.</summary>
    public void Reset()
    {
        m_playing = false;
        if (m_offsets != null)
        {
            transform.localPosition = m_basePosition;
        }
        if (m_scales != null)
        {
            transform.localScale = Vector3.one;
        }
        m_scales = null;
        m_offsets = null;
    }

    static Vector2 Key(List<Vector2> keys, float t)
    {
        float at = t * (keys.Count - 1);
        int i = Mathf.Min((int)at, keys.Count - 2);
        return i < 0 ? keys[0] : Vector2.Lerp(keys[i], keys[i + 1], at - i);
    }

    void Move()
    {
        float t = duration > 0 ? m_time / duration : 1f;
        if (m_scales != null && m_scales.Count > 0)
        {
            Vector2 scale = Key(m_scales, t);
            transform.localScale = new Vector3(scale.x, scale.y, 1f);
        }
        if (m_offsets != null && m_offsets.Count > 0)
        {
            Vector2 offset = Key(m_offsets, t);
            transform.localPosition = m_basePosition + new Vector3(offset.x, offset.y, 0f);
        }
        if (target != null)
        {
            target.localPosition = Vector3.Lerp(from, to, duration > 0 ? m_time / duration : 1f);
        }
    }
}
