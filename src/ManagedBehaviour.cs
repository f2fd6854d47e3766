using UnityEngine;

/// <summary>
/// A behaviour of which the scene holds one: instance is set in Awake, which then calls Init.
/// </summary>
public class ManagedBehaviour<T> : MonoBehaviour where T : ManagedBehaviour<T>
{
    public static T instance;

    void Awake()
    {
        instance = (T)this;
        Init();
    }

    public virtual void Init()
    {
    }
}
