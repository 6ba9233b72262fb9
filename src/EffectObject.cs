using System;
using UnityEngine;

/// <summary>
/// One played effect (particles, or a model such as a weapon or wing): a GameObject holding the
/// effect's model. It loops unless every particle system in the model is a one-shot; a one-shot
/// effect removes itself once its longest system has run.
/// </summary>
public class EffectObject : MonoBehaviour
{
    public int EffectID { get; private set; }
    public GameObject Model { get; private set; }
    public bool IsLoaded { get { return Model != null; } }
    public bool IsLoop { get; private set; }

    private float timeLeft;

    public void Load(int effectID, GameObject prefab)
    {
        EffectID = effectID;
        IsLoop = true;
        if (prefab == null)
        {
            return;
        }

        Model = Instantiate(prefab);
        Model.transform.SetParent(transform, false);

        ParticleSystem[] systems = Model.GetComponentsInChildren<ParticleSystem>(true);
        if (systems.Length == 0)
        {
            return;
        }
        IsLoop = false;
        for (int i = 0; i < systems.Length; i++)
        {
            IsLoop |= systems[i].loop;
            timeLeft = Mathf.Max(timeLeft, systems[i].duration);
        }
    }

    void Update()
    {
        if (IsLoop)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            Stop();
        }
    }

    /// <summary>
    /// Ends the effect: particles stop emitting, fade-outs (EffectFadeOut) begin, and the effect
    /// goes at the end of the frame.
    /// </summary>
    public void Stop()
    {
        if (Model != null)
        {
            foreach (EffectFadeOut fade in Model.GetComponentsInChildren<EffectFadeOut>(true))
            {
                fade.BeginFadeOut();
            }
            ParticleSystem[] systems = Model.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < systems.Length; i++)
            {
                systems[i].Stop();
            }
        }
        Destroy(gameObject);
    }

    public void StopImmediate()
    {
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// applyFunc returns false to stop early.
    /// </summary>
    public void ApplyOnRenderers(Func<Renderer, bool> applyFunc)
    {
        if (Model == null)
        {
            return;
        }
        Renderer[] renderers = Model.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (!applyFunc(renderers[i]))
            {
                break;
            }
        }
    }
}
