using UnityEngine;

/// <summary>
/// Plays the sounds of the audio table at a transform. There is no audio output here: a sound is
/// an AudioObject that plays until it is stopped.
/// </summary>
public class AudioManager : MonoBehaviourSingleton<AudioManager>
{
    public static AudioObject PlayAudio(int audioId, Transform parent)
    {
        return new AudioObject(audioId, parent);
    }
}
