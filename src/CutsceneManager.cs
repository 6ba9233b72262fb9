using UnityEngine;

/// <summary>
/// Plays the story cut-scenes the server asks for, by name. No cut-scene is shipped here, so a
/// cut-scene ends as soon as it starts: CutsceneEnd is raised at once.
/// </summary>
public class CutsceneManager : MonoBehaviourSingleton<CutsceneManager>
{
    public static void Play(string cutsceneName)
    {
        Debug.Log("Cutscene " + cutsceneName);
        GameEventManager.RaiseEvent(GameEventTypes.CutsceneEnd, cutsceneName);
    }
}
