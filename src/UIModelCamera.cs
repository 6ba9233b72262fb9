/*
 * Draws a camera's view in three manual passes each frame so the player layers can use a
 * replacement shader. The camera is disabled in Awake so that Unity does not also render it
 * automatically. Update draws the scene without the Player and Effect layers, then Player and
 * Weapon with the shader without clearing, then Effect. It then restores the mask and clear flags.
 */
using UnityEngine;

public class UIModelCamera : MonoBehaviour
{
    private Camera cam;
    private Shader playerShader;
    public Vector3 defaultPosition { get; private set; }

    private void Awake()
    {
        cam = GetComponent<Camera>();
        cam.enabled = false;
        // Looks up the replacement shader by its fixed name.
        playerShader = Shader.Find("Hidden/Demo03/ModelShow");
    }

    private void Update()
    {
        int mask = cam.cullingMask;
        CameraClearFlags clearFlag = cam.clearFlags;

        int playerMask = 1 << LayerMask.NameToLayer("Player");
        int weaponMask = 1 << LayerMask.NameToLayer("Weapon");
        int effectMask = 1 << LayerMask.NameToLayer("Effect");

        cam.cullingMask = mask & (~(playerMask | effectMask));
        cam.Render();

        // Clearing is turned off so that the later passes draw over the first pass's image.
        cam.clearFlags = CameraClearFlags.Nothing;
        cam.cullingMask = playerMask | weaponMask;
        cam.RenderWithShader(playerShader, string.Empty);

        cam.cullingMask = effectMask;
        cam.Render();

        // Restoring the mask and clear flags leaves the camera's settings unchanged between
        // frames.
        cam.cullingMask = mask;
        cam.clearFlags = clearFlag;
    }

    /// <summary>
    /// 初始化摄像机位置
    /// </summary>
    public void InitDefaultPositon()
    {
        defaultPosition = transform.localPosition;
    }

    /// <summary>
    /// 设置镜头远近
    /// </summary>
    /// <param name="value"></param>
    public void SetPlanes(float value)
    {
        if (cam != null)
        {
            cam.farClipPlane = value;
        }
    }

    public void SetCameraField(float value)
    {
        if ( cam != null )
        {
            cam.fieldOfView = value;
        }
    }
}
