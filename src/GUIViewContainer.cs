/*
 * Binds a list of data items to views cloned from one template view. Init must come first: the
 * template becomes view 0, and the Panel, DraggablePanel and Grid getters find their components
 * from it lazily and cache them. Every data change resyncs. Views grow by cloning but are only
 * hidden, never destroyed, when the data shrinks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UIManager;

public class GUIViewContainer<DataType>
{
	protected GUIView<DataType> _templateView;

	protected UIPanel _panel;
	protected UIDraggablePanel _draggablePanel;
	protected UIGrid _grid;

    protected List<GUIView<DataType>> _viewList = new List<GUIView<DataType>>();
    protected List<DataType> _dataList = new List<DataType>();

    public List<DataType> DataList {
        get {
            return _dataList;
        }
        set {
            if(value == null) {
                return;
            }
            // The list is kept by reference, so edits made directly on it show only after the next
            // sync.
            _dataList = value;
            SyncDataToUI();
        }
    }

    public void AddData(DataType data) {
        _dataList.Add(data);
        SyncDataToUI();
    }
    
    /// <summary>
    /// Removes only the first equal item.
    /// </summary>
    public void Remove(DataType data) {
        _dataList.Remove(data);
        SyncDataToUI();
    }

	public virtual void Init(GUIView<DataType> guiView) {
		_templateView = guiView;
        _viewList.Add(guiView);
    }
    
    public virtual void SyncDataToUI() {
	    for (int i = 0; i < _dataList.Count; i++) {
            if (i >= _viewList.Count) {
                // Clones are parented under the template's parent, which holds the grid, so
                // Grid.Reposition below lays them out too.
                _viewList.Add(_templateView.Clone());
            }
            _viewList[i].Data = _dataList[i];
            _viewList[i].Visible = true;
        }
        // 多余clone的用于显示的View隐藏掉
        for (int i = _dataList.Count; i < _viewList.Count; i++) {
            _viewList[i].Visible = false;
        }
        // 重新调整
        if (Grid != null) {
            Grid.Reposition();    
        }
    }

	
    protected UIPanel Panel {
		get {
			if (_panel != null) {
				return _panel;
			}
			if (_templateView != null) {
				_panel = DraggablePanel.gameObject.GetComponent<UIPanel>();
			}
			return _panel;
		}
		set {
			_panel = value;
		}
	}
	
	public UIDraggablePanel DraggablePanel {
		get {
			if (_draggablePanel != null) {
				return _draggablePanel;
			}
			if (_templateView != null) {
				_draggablePanel = ((GUIView<DataType>) _templateView).gameObject.GetComponent<UIDragPanelContents>().draggablePanel;
			}
			return _draggablePanel;
		}
		set {
			_draggablePanel = value;
		}
	}

	
	public UIGrid Grid {
		get {
			if (_grid != null) {
				return _grid;
			}
			if (_templateView != null) {
				_grid = _templateView.gameObject.transform.parent.GetComponent<UIGrid>();
			}
			return _grid;
		}
		set {
			_grid = value;
		}
	}

	/// <summary>
	/// Needs a grid to be found, so Init must have run or Grid must have been set.
	/// </summary>
	public void UpdateGridCellSize(float cellWidth, float cellHeight) {
		Grid.cellWidth = cellWidth;
		Grid.cellHeight = cellHeight;
	}
}
