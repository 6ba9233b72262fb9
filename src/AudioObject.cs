using UnityEngine;

/// <summary>
/// One sound started by AudioManager.PlayAudio, until StopImmediate.
/// </summary>
public class AudioObject
{
    private int m_audioId;
    private Transform m_parent;
    private bool m_playing;

    public AudioObject(int audioId, Transform parent)
    {
        m_audioId = audioId;
        m_parent = parent;
        m_playing = true;
    }

    public void StopImmediate()
    {
        m_playing = false;
    }
}
