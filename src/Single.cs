using System;
using UnityEngine;

/// <summary>
/// Lazy singleton: Instance is made on first use. For a MonoBehaviour T the live component in the
/// scene is used, or one is added to a new GameObject named after the type.
/// </summary>
public class Single<T> where T : class, new()
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
            {
                UnityEngine.Object obj = mInstance as UnityEngine.Object;
                if (obj == null)
                {
                    obj = UnityEngine.Object.FindObjectOfType(typeof(T));
                    if (obj == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        obj = go.AddComponent(typeof(T));
                    }
                    mInstance = obj as T;
                }
                return mInstance;
            }

            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}
