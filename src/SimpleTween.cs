using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A timed tween: Play starts it, and after duration seconds it stops and fires onFinish.
/// </summary>
public class SimpleTween : MonoBehaviour
{
    public float duration = 1f;
    public UnityEvent onFinish = new UnityEvent();

    private float m_time;
    private bool m_playing;

    public bool isPlaying { get { return m_playing; } }

    public void Play()
    {
        m_time = 0;
        m_playing = true;
    }

    void Update()
    {
        if (!m_playing)
        {
            return;
        }
        m_time += Time.deltaTime;
        if (m_time >= duration)
        {
            m_playing = false;
            onFinish.Invoke();
        }
    }
}
