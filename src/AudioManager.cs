using UnityEngine;

/// <summary>
/// Plays the sounds of the audio table at a transform. There is no audio output here: a sound is
/// an AudioObject that plays until it is stopped. The music and sound volumes (0 when the channel is
/// off) start from the settings saved by SystemSettingPanel.
/// </summary>
public class AudioManager : MonoBehaviourSingleton<AudioManager>
{
    public static float MusicVolume { get; private set; }
    public static float AudioVolume { get; private set; }

    protected override void OnCreateInstance()
    {
        SetMusicVolume(PlayerPrefs.GetInt("MusicOn", 1) > 0 ? PlayerPrefs.GetFloat("MusicVolume", 1) : 0);
        SetAudioVolume(PlayerPrefs.GetInt("AudioOn", 1) > 0 ? PlayerPrefs.GetFloat("AudioVolume", 1) : 0);
    }

    public static void SetMusicVolume(float value)
    {
        MusicVolume = value;
    }

    public static void SetAudioVolume(float value)
    {
        AudioVolume = value;
    }

    public static AudioObject PlayAudio(int audioId, Transform parent)
    {
        return new AudioObject(audioId, parent);
    }
}
