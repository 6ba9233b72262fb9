// Stand-in for NGUI's UITweener: a behaviour that runs its factor from 0 to 1 over duration
// while enabled, then disables itself. Subclasses apply the factor in OnUpdate.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    float mFactor;
    float mDirection = 1f;

    /// <summary>Puts the tween back at its start for the current direction.</summary>
    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(false);
    }

    public void PlayForward()
    {
        mDirection = 1f;
        enabled = true;
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + mDirection * delta / duration) : (mDirection > 0f ? 1f : 0f);
        bool finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
        Sample(finished);
        if (finished) enabled = false;
    }

    void Sample(bool isFinished) { OnUpdate(mFactor, isFinished); }

    protected virtual void OnUpdate(float factor, bool isFinished) { }
}
