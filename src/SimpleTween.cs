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

    private float m_time;
    private bool m_playing;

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
        Move();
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
