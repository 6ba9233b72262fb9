/*
 * Shakes a camera by animating a hidden child node and copying its local position and rotation
 * into the camera's view matrix. Play records the clip and target camera, and starts an asset
 * bundle load when the node's Animation lacks that clip. LateUpdate adds finished clips, starts a
 * pending clip once it exists, and while it plays rebuilds worldToCameraMatrix each frame,
 * resetting it when the animation ends. Stop and switching cameras both reset the camera matrix.
 * All state is static and InitManager must run first, since Play and Stop use shakeNodeAnim.
 */
using System.Collections.Generic;

using UnityEngine;

public class ShakeCameraManager : ManagerTemplate<ShakeCameraManager>
{
    //准备重播剪辑
    static bool needReplay = false;
    /// <summary>
    /// Only the latest request is kept; LateUpdate plays it once the clip is on the node.
    /// </summary>
    static string needReplayClip = null;

    static GameObject shakeNode;
    static Transform shakeNodeTrans;
    static Animation shakeNodeAnim;

    /// <summary>
    /// True while this manager is overriding the target camera's view matrix.
    /// </summary>
    static bool playing = false;
    static Camera targetCamera;

    /// <summary>
    /// Names with a load under way, so a second Play of a loading clip starts no second load.
    /// </summary>
    private static List<string> loadingClipNames = new List<string>(8);
    private static List<AMLoadAssetOperation> asyncLoadOps = new List<AMLoadAssetOperation>(8);

    protected override void InitManager()
    {
        shakeNode = new GameObject("ShakeNode");
        shakeNodeTrans = shakeNode.transform;
        shakeNodeTrans.SetParent(this.transform);
        // Puts the node at the identity pose, so animation offsets are measured from no shake.
        TransformUtil.ResetPRS(shakeNodeTrans);
        shakeNodeAnim = shakeNode.AddComponent<Animation>();
    }

    public static void Play(string clipName)
    {
        Camera mainCamera = Camera.main;
        if (mainCamera != null)
        {
            Play(mainCamera, clipName);
        }
    }
    public static void Stop()
    {
        shakeNodeAnim.Stop();
        playing = false;
        needReplay = false;
        needReplayClip = null;
        if (targetCamera != null)
        {
            targetCamera.ResetWorldToCameraMatrix();
        }
    }

    public static void Play(Camera camera, string clipName)
    {
        if (string.IsNullOrEmpty(clipName))
        {
            return;
        }

        if (shakeNodeAnim.GetClip(clipName) == null)
        {
            if (loadingClipNames.IndexOf(clipName) == -1)
            {
                LoadClip(clipName);
            }
        }

        needReplay = true;
        needReplayClip = clipName;
        // The previous camera is reset first so it is not left with a shaken matrix.
        if (targetCamera != null)
        {
            targetCamera.ResetWorldToCameraMatrix();
        }
        targetCamera = camera;
    }

    static void LoadClip(string clipName)
    {
        // The bundle path uses the lowercased name, while the asset is looked up with the name as
        // given.
        string clipPath = string.Format("animations/shaking/{0}.bundle", clipName.ToLower());
        AMLoadAssetOperation clipload = AssetBundleManager.LoadAssetAsync(clipPath, clipName, typeof(AnimationClip));
        asyncLoadOps.Add(clipload);
        loadingClipNames.Add(clipName);
    }

    static void CheckLoading()
    {
        if (asyncLoadOps.Count> 0)
        {
            int i = 0;
            // i only advances past unfinished operations, because RemoveAt moves the next one into
            // slot i.
            while (i < asyncLoadOps.Count)
            {
                AMLoadAssetOperation ao = asyncLoadOps[i];
                if (ao.IsDone())
                {
                    // When the heavy-job budget is used up, the rest wait for a later LateUpdate.
                    if (!GraphicsQualityManager.CanDoHeavyJob())
                        return;

                    AnimationClip clip = ao.GetAsset<AnimationClip>();
                    if (clip != null)
                    {
                        // Stored under the clip's own name, which Play and LateUpdate use for
                        // lookup.
                        shakeNodeAnim.AddClip(clip, clip.name);
                        loadingClipNames.Remove(clip.name);
                    }

                    // Each finished operation counts as one heavy job, whether or not it produced
                    // a clip.
                    GraphicsQualityManager.IncHeavyJobCount();
                    ao.UnloadAssetBundle();
                    ao = null;
                    asyncLoadOps.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }

    void LateUpdate()
    {
        CheckLoading();

        if (needReplay && shakeNodeAnim.GetClip(needReplayClip) != null)
        {
            // Stopping first makes a repeated request restart the clip from its beginning.
            shakeNodeAnim.Stop();
            shakeNodeAnim.Play(needReplayClip, PlayMode.StopAll);
            playing = true;
            needReplay = false;
            needReplayClip = null;
        }

        if (targetCamera == null)
        {
            return;
        }




        if (playing)
        {
            if (shakeNodeAnim.isPlaying)
            {
                // The z scale of -1 turns the transform's +z forward into camera space, which
                // looks down -z; inverting camera-to-world times the node offset gives the view
                // matrix.
                Matrix4x4 m1 = Matrix4x4.TRS(shakeNodeTrans.localPosition, shakeNodeTrans.localRotation, new Vector3(1, 1, -1));
                Matrix4x4 m2 = targetCamera.transform.localToWorldMatrix * m1;
                targetCamera.worldToCameraMatrix = m2.inverse;
            }
            else
            {
                // When the clip ends the camera goes back to the view matrix derived from its
                // transform.
                targetCamera.ResetWorldToCameraMatrix();
                playing = false;
            }
        }
    }

}
