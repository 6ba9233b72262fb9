using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The updater's screen in the first scene: a status line, a progress bar, and one message box
/// used for questions (OK and Cancel) and errors (OK only). The fields are set in the scene.
/// </summary>
public class UpdaterPanels : MonoBehaviour
{
    public Text msgLabel;
    public Slider progressBar;
    public Text progressLabel;
    public GameObject msgBox;
    public Text msgBoxText;
    public Button okButton;
    public Button cancelButton;

    public void ShowMsgLabel(string msg)
    {
        Show(msgLabel, msg);
    }

    public void ShowProgress(float percent, string msg)
    {
        progressBar.gameObject.SetActive(true);
        progressBar.value = percent;
        Show(progressLabel, msg);
    }

    /// <summary>
    /// Sets the text; a new status is also logged, so a console run shows the steps.
    /// </summary>
    private void Show(Text label, string msg)
    {
        if (!string.IsNullOrEmpty(msg) && label.text != msg)
        {
            Debug.Log(msg);
        }
        label.text = msg;
    }

    public void ShowMsgBox(string msg, MsgCallBack ok, MsgCallBack cancel)
    {
        OpenBox(msg, ok);
        cancelButton.gameObject.SetActive(true);
        cancelButton.onClick.RemoveAllListeners();
        cancelButton.onClick.AddListener(() => { msgBox.SetActive(false); cancel(); });
    }

    public void ShowErrorBox(string msg, MsgCallBack ok)
    {
        OpenBox(msg, ok);
        cancelButton.gameObject.SetActive(false);
    }

    private void OpenBox(string msg, MsgCallBack ok)
    {
        msgBox.SetActive(true);
        Show(msgBoxText, msg);
        okButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(() => { msgBox.SetActive(false); ok(); });
    }
}
