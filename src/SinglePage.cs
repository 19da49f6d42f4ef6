using UnityEngine;

/// <summary>
/// Page singleton: Instance is the live page of type T, registered when a SinglePage awakes or
/// found in the scene. It is null while no such page exists.
/// </summary>
public class SinglePage<T> : Page where T : Page
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = Object.FindObjectOfType(typeof(T)) as T;
            }
            return mInstance;
        }
    }

    protected virtual void Awake()
    {
        mInstance = this as T;
    }
}
