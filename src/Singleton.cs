using UnityEngine;

/// <summary>
/// One live instance per type: Instance is set in Awake and cleared in OnDestroy.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    static public T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        Instance = null;
    }
}
