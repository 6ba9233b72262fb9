/*
 * Plays a footstep sound by audio id at this object's transform and keeps the handle so FootStop
 * can cut it short.
 */
using UnityEngine;
public class MoveFootStep : MonoBehaviour
{
    private Transform cacheTransform;
    AudioObject audioObject;

    private void Awake()
    {
        cacheTransform = transform;
    }

    public void Footstep(int audioid)
    {
        // Id 0 is logged and ignored.
        if (audioid == 0) {
            Debug.Log("audioid == 0");
            return;
        }

        if (null == cacheTransform)
        {
            cacheTransform = transform;
            if(null == cacheTransform)
                return;
        }
        // Only the latest handle is kept, so FootStop stops only the most recent sound.
        audioObject = AudioManager.PlayAudio(audioid, cacheTransform);
    }

    public void FootStop()
    {
        if (audioObject != null)
        {
            audioObject.StopImmediate();
            audioObject = null;
        }
    }
}
