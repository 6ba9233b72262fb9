// The Unity player's part (host example): the first scene as Unity would load it.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the first scene: GameUpdater with its UpdaterPanels (status line, progress bar,
    /// message box) and the inactive GameLauncher it activates. Objects are filled in while
    /// inactive, so Awake sees the fields set, as after Unity's scene load.
    /// </summary>
    public static class FirstScene
    {
        public static GameUpdater Build()
        {
            GameObject launcher = new GameObject("GameLauncher");
            launcher.SetActive(false);
            launcher.AddComponent<GameLauncher>();

            GameObject canvas = new GameObject("UpdaterPanels");
            canvas.SetActive(false);
            UpdaterPanels panels = canvas.AddComponent<UpdaterPanels>();
            panels.msgLabel = Child(canvas, "MsgLabel").AddComponent<Text>();
            panels.progressBar = Child(canvas, "Progress").AddComponent<Slider>();
            panels.progressBar.gameObject.SetActive(false);
            panels.progressLabel = Child(panels.progressBar.gameObject, "Label").AddComponent<Text>();
            panels.msgBox = Child(canvas, "MsgBox");
            panels.msgBox.SetActive(false);
            panels.msgBoxText = Child(panels.msgBox, "Text").AddComponent<Text>();
            panels.okButton = Child(panels.msgBox, "Ok").AddComponent<Button>();
            panels.cancelButton = Child(panels.msgBox, "Cancel").AddComponent<Button>();

            GameObject updaterObject = new GameObject("GameUpdater");
            updaterObject.SetActive(false);
            GameUpdater updater = updaterObject.AddComponent<GameUpdater>();
            updater.gameLauncher = launcher;
            updater.updaterPanels = panels;

            canvas.SetActive(true);
            updaterObject.SetActive(true);
            return updater;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
