using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the game's scenes: the login scene, and a world scene by its SceneList id (the scene
/// named like its config key, "scene_{id}"). Destroys the scene's panels and raises ExitScene (the
/// scene left: its objects go) and ChangeScene before the load, EnterScene with the scene id once
/// the scene is loaded; a new change stops a load still running.
/// </summary>
public class SceneManager : MonoBehaviourSingleton<SceneManager>
{
    private const string LoginSceneName = "Login";

    public static void ChangeLoginScene()
    {
        Load(LoginSceneName, 0);
    }

    public static void ChangeScene(int sceneCfgId)
    {
        Load(string.Format("scene_{0}", sceneCfgId), sceneCfgId);
    }

    private static void Load(string sceneName, int sceneId)
    {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.LoadScene(sceneName, sceneId));
    }

    private IEnumerator LoadScene(string sceneName, int sceneId)
    {
        PanelManager.DestroyScenePanels();
        GameEventManager.RaiseEventSync(GameEventTypes.ExitScene, sceneId);
        GameEventManager.RaiseEventSync(GameEventTypes.ChangeScene, sceneId);
        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        GameEventManager.RaiseEventSync(GameEventTypes.EnterScene, sceneId);
    }
}
