// Stand-in for UnityEngine.SceneManagement.SceneManager (engine stand-in): a scene is the placeholder
// StreamingAssets/scenes/<name>.scene.json, whose children are the scene's root objects; a scene without
// one loads empty. A single-mode load first destroys every object not kept with DontDestroyOnLoad.
using System;
using System.IO;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                SceneRegistry.UnloadAllScenes();
                SceneRegistry.ActiveSceneName = sceneName;
            }
            string file = Path.Combine(Application.streamingAssetsPath, "scenes", sceneName + ".scene.json");
            if (!File.Exists(file)) return;
            GameObject scene = PrefabJson.Load(file);
            foreach (Transform child in scene.transform)
            {
                GameObject root = Object.Instantiate(child.gameObject);
                root.name = child.gameObject.name;
                if (mode == LoadSceneMode.Additive) SceneRegistry.MoveToScene(root, sceneName);
            }
        }

        /// <summary>Loads on the next frame; the operation is done once the scene's objects exist.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Action load = null;
            load = () =>
            {
                Player.OnFrame -= load;
                LoadScene(sceneName, mode);
                op.StandInComplete();
            };
            Player.OnFrame += load;
            return op;
        }
    }
}
