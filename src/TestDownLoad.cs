/*
 * Download test. OnGUI buttons clear the cache, request one asset bundle through DownLoader, or
 * free the loaded instance and bundle, and a label shows progress for the current URL. Update
 * polls DownLoader each frame. Once the URL is loaded and nothing is instantiated, it fetches the
 * unit, instantiates the bundle's main asset and releases the unit.
 */
using UnityEngine;
using StreamLoad;

public class TestDownLoad : MonoBehaviour {
	private Object mInst;
	private AssetBundle mAssetBundle;
	private string mUrl = string.Empty;
	void OnGUI()
	{
		GUILayout.BeginHorizontal();

		if(GUILayout.Button("clean"))
		{
			Caching.CleanCache();
		}
		if(GUILayout.Button("BasketballCourt"))
		{
            mUrl = "ios/Prefabs/GamePages/MainPage.unity3d";
			DownLoader.Instance.Request(mUrl,ResourceType.RT_ASSETBUNDLE,LOAD_PRIORITY.LOAD_PRIORITY_0,ThreadPriority.Normal);
		}

		if (GUILayout.Button("Unload Resource"))
        {
            Destroy(mInst);
            Resources.UnloadUnusedAssets();
            if (mAssetBundle != null)
            {
                mAssetBundle.Unload(false);
                mAssetBundle = null;
            }
            System.GC.Collect();
        }
        // Progress is truncated to a whole percent: 0.456 shows 45%.
        int progress = (int)(DownLoader.Instance.GetProgress(mUrl) * 100);
        GUI.Label(new Rect(0, 100, 100, 40), progress + "%");
        GUILayout.EndHorizontal();
	}

	// Update is called once per frame
	void Update ()
	{
		if(DownLoader.Instance.Loaded(mUrl))
		{
			// A null mInst is the guard against instantiating again each frame; unit.ReleaseRes
			// runs on both the success and the error path.
			if(mInst == null)
			{
				DownLoadUnit unit = DownLoader.Instance.Fetch(mUrl);
                if(unit.GetWWW().error == null)
                {
				    mAssetBundle = DownLoadResultFetcher.Instance.FetchAssetBundle(unit);
                    Object mainSourse = mAssetBundle.mainAsset as Object;
                    mInst = Instantiate(mainSourse);
                }
				else
				{
					Debug.LogError(unit.GetWWW().error);
				}
				unit.ReleaseRes();
			}			
		}
	}
}
