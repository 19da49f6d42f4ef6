/*
 * Sets up a demo scrolling list. On the first Update, the row template and SampleViewPool are
 * created from a loaded prefab, 30 SampleModel rows numbered 0 to 29 are built, and the pool is
 * reset and given that list. The pool is registered with ProcessManager when created and removed
 * on destroy.
 */
using UnityEngine;
using GameCore;

public class SampleViewPageController : Page
{
	public Transform Grid;
	public UIScrollBar ScrollBar;

	bool init = false;
	SampleView _templateView;
	SampleViewPool _guiViewPool;

	void Start()
	{
		ScrollBar.gameObject.SetActive(true);
	}

	void Update()
	{
		// init makes InitViewList run only once, on the first Update after Start has shown the
		// scroll bar.
		if (init == false)
		{
			InitViewList();
			init = true;
		}
	}

	void OnDestroy()
	{
		Single<ProcessManager>.Instance.Remove(_guiViewPool);
	}

	void mclick(int index)
	{
	}

	void InitViewList()
	{
		if (_templateView == null)
		{
			// Only the first call loads the prefab. The template view lives on a new child of
			// Grid, and the pool is wired to the Grid parent's draggable panel and to the UIGrid.
			ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/SampleViewItem", (prefab) =>
			{
                GameObject go = new GameObject("SampleView");
                go.transform.parent = this.Grid.transform;
                _templateView = go.AddComponent<SampleView>();
                _templateView.Init(prefab as GameObject, this.Grid);

				_guiViewPool = new SampleViewPool();
				_guiViewPool.DraggablePanel = this.Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
				_guiViewPool.Grid = this.Grid.gameObject.GetComponent<UIGrid>();
				_guiViewPool.FirstItemPos = new Vector3(-245, 0, 0);
				_guiViewPool.ExceedLineNum = 4;                
				_guiViewPool.Init(_templateView);
				Single<ProcessManager>.Instance.Add(_guiViewPool);
			});
		}

        System.Collections.Generic.List<SampleModel> dataList = new System.Collections.Generic.List<SampleModel>();
        for (int i = 0; i < 30; ++i)
        {
            SampleModel model = new SampleModel();
            model.SetInfo(i);
            dataList.Add(model);
        }
        
		// The pool is reset before it receives the 30 rows.
		_guiViewPool.PanelInit();
		_guiViewPool.DataList = dataList;
	}
}
