using UnityEngine;

/// <summary>
/// The scene's UI layers. _2DUI is the 2D UI root (the object named "2DUI"), or null when the scene
/// has none.
/// </summary>
public class SceneMgr : Single<SceneMgr>
{
    public class UILayer
    {
        private GameObject mRoot;

        public UILayer(GameObject root)
        {
            mRoot = root;
        }

        public GameObject root
        {
            get { return mRoot; }
        }

        /// <summary>
        /// A copy of the prefab under this layer, shown at once when active is set.
        /// </summary>
        public GameObject AddChild(GameObject prefab, bool active)
        {
            GameObject go = NGUITools.AddChild(mRoot, prefab);
            if (go != null)
            {
                go.SetActive(active);
            }
            return go;
        }
    }

    private UILayer m2DUI;

    public UILayer _2DUI
    {
        get
        {
            if (m2DUI == null || m2DUI.root == null)
            {
                GameObject root = GameObject.Find("2DUI");
                m2DUI = root != null ? new UILayer(root) : null;
            }
            return m2DUI;
        }
    }
}
