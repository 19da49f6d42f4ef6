using UnityEngine;

/// <summary>
/// MonoBehaviour singleton. Awake registers the component; before that Instance looks for a live
/// one in the scene. It is null while none exists (callers such as ActiveTaskMgr test for that),
/// so an object that must always be there belongs in the scene.
/// </summary>
public class MonoSingle<T> : MonoBehaviour where T : MonoBehaviour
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
