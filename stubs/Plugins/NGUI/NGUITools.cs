// Stand-in for the NGUI 2 UI library: NGUITools, helpers for activation, children, colliders and messages.
using System.Text;
using UnityEngine;

public static class NGUITools
{
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>
    /// Activates or deactivates the object. When activating an object whose children are all inactive, the
    /// children are activated too (recursively, by the same rule), as NGUI does for scenes made before nested states.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        int count = t.childCount;
        for (int i = 0; i < count; ++i)
        {
            if (t.GetChild(i).gameObject.activeSelf) return;
        }
        for (int i = 0; i < count; ++i)
        {
            Activate(t.GetChild(i));
        }
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            if (state) Activate(t.GetChild(i));
            else t.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>A new empty child of parent, with the parent's layer and a reset local transform.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>A copy of prefab (Object.Instantiate) placed under parent, with the parent's layer and a reset local transform.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        Attach(parent, go);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = GetName<T>();
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static string GetName<T>() where T : Component
    {
        string s = typeof(T).ToString();
        if (s.StartsWith("UnityEngine.")) s = s.Substring(12);
        else if (s.StartsWith("UI")) s = s.Substring(2);
        return s;
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    /// <summary>Adds (or resizes) a trigger BoxCollider that covers the object's widgets.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null)
        {
            Collider col = go.GetComponent<Collider>();
            if (col != null) Object.Destroy(col);
            box = go.AddComponent<BoxCollider>();
        }
        box.isTrigger = true;
        UpdateWidgetCollider(box);
        return box;
    }

    public static void UpdateWidgetCollider(GameObject go)
    {
        if (go == null) return;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null) UpdateWidgetCollider(box);
    }

    static void UpdateWidgetCollider(BoxCollider box)
    {
        Transform t = box.transform;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
    }

    /// <summary>The first T on the object or one of its parents.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        Transform t = go.transform;
        while (t != null)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
            t = t.parent;
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? FindInParents<T>(trans.gameObject) : null;
    }

    /// <summary>Destroys the object (end of frame), detaching a GameObject from its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    /// <summary>Sends the message to every object in the scene.</summary>
    public static void Broadcast(string funcName)
    {
        Broadcast(funcName, null);
    }

    public static void Broadcast(string funcName, object param)
    {
        Object[] objs = Object.FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < objs.Length; ++i)
        {
            GameObject go = objs[i] as GameObject;
            if (go != null) go.SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>The object's path from its root, e.g. "UI Root/Panel/Button".</summary>
    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return "";
        StringBuilder sb = new StringBuilder(obj.name);
        Transform t = obj.transform.parent;
        while (t != null)
        {
            sb.Insert(0, t.name + "/");
            t = t.parent;
        }
        return sb.ToString();
    }
}
