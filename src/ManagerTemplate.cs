/*
 * Singleton base that seals the instance-creation hook so every manager runs InitManager.
 */
using UnityEngine;

public abstract class ManagerTemplate<T> : MonoBehaviourSingleton<T> where T : MonoBehaviourSingleton<T>
{
    sealed protected override void OnCreateInstance()
    {
        InitManager();
    }

    protected abstract void InitManager();
}
