/*
 * Turns the container into a recycling pool for long scrolling lists: only _maxLineNum lines of
 * views exist. As the panel scrolls, Update moves whole lines of views from one end to the other
 * and rebinds data from the new start line. Start must run after Init, since it reads the clip
 * size and cell size to size the pool. CurrentStartLine, derived from how far the panel has moved
 * since SetInitialPanelPosition, drives both the recycling and the data offset in SyncDataToUI.
 */
using UnityEngine;
using System;
using GameCore;
using UIManager;

public class GUIViewPool<DataType> : GUIViewContainer<DataType>, IProcess {
	protected enum Direction{
		Up = 0,
		Down,
		Left,
		Right,
	}
	
    //	data
    protected Vector2 _clippingSize;
    /// <summary>
    /// Lines of views kept: the visible lines, plus ExceedLineNum spare lines on each side, plus
    /// one. With a 400 high clip, 100 high cells and ExceedLineNum 2, 4 lines show and 9 are kept.
    /// </summary>
    protected int _maxLineNum;
    protected int _numLineCanShow;
    protected int _maxPerLine;

    //  UI for replacement of the first and last ItemTransform
    protected Vector3 _initialPanelPosition;
    protected Vector4 _initialClipRange;
    public int ExceedLineNum = 2;
    public Vector3 FirstItemPos = Vector3.zero;
    /// <summary>
    /// Sprites that ArrangeReplacement places inside the draggable panel at the first and last line
    /// of the whole list.
    /// </summary>
    protected UISprite _firstItemReplacement;
    protected UISprite _lastItemReplacement;
    
    protected int _prevStartLine;
    protected int _maxStartLine;
    
    public void Start() {
        try {
            _clippingSize = new Vector2(Panel.clipRange.z, Panel.clipRange.w);
            if (DirectionConstriant == UIGrid.Arrangement.Vertical) {
                _numLineCanShow = Mathf.FloorToInt(_clippingSize.y / Grid.cellHeight);
            } else {
                _numLineCanShow = Mathf.FloorToInt(_clippingSize.x /Grid.cellWidth);
            }
            _maxLineNum = _numLineCanShow + ExceedLineNum * 2 + 1;
            // A maxPerLine of 0 means no wrapping and counts as one item per line.
            _maxPerLine = Grid.maxPerLine == 0 ? 1 : Grid.maxPerLine;

            _firstItemReplacement = NGUITools.AddChild<UISprite>(DraggablePanel.gameObject);
            _lastItemReplacement = NGUITools.AddChild<UISprite>(DraggablePanel.gameObject);
            _firstItemReplacement.transform.localScale = new Vector3(Grid.cellWidth, Grid.cellHeight);
            _lastItemReplacement.transform.localScale = new Vector3(Grid.cellWidth, Grid.cellHeight);
            _firstItemReplacement.pivot = UIWidget.Pivot.Center;
            _lastItemReplacement.pivot = UIWidget.Pivot.Center;
            SetInitialPanelPosition();
        } catch (Exception ex) {
            Debug.LogError(string.Format("GUIViewContainer init fail: {0}\n{1}", ex.Message, ex.StackTrace));
        }
    }

    public void SetInitialPanelPosition() {
        _initialPanelPosition = Panel.transform.localPosition;
        _initialClipRange = Panel.clipRange;
    }

    protected int NumLines {
        get {
            // Example: 10 items at 3 per line make 4 lines.
            return Mathf.CeilToInt((float)_dataList.Count / _maxPerLine);
        }
    }
    
    /// <summary>
    /// First data line the views should show. Example with 100 high cells and ExceedLineNum 2: a
    /// scroll of 450 gives floor(4.5) - 2 = 2, and scrolls of 200 or less give 0. The result is
    /// clamped to MaxStartLine, and the distance is absolute, so either scroll direction counts.
    /// </summary>
    protected int CurrentStartLine {
        get {
            if (NumLines <= _numLineCanShow) {
                return 0;
            }
            if (DirectionConstriant == UIGrid.Arrangement.Vertical) {
                float util = Mathf.Abs(Panel.transform.localPosition.y - _initialPanelPosition.y);
                if (util > ExceedLineNum * Grid.cellHeight) {
                    int predict = Math.Max(0, Mathf.FloorToInt(util / Grid.cellHeight) - ExceedLineNum);
                    return Math.Min(predict, MaxStartLine);
                }
                return 0;
            } else {
                float util = Mathf.Abs(Panel.transform.localPosition.x - _initialPanelPosition.x);
                if (util > ExceedLineNum * Grid.cellWidth) {
                    int predict = Math.Max(0, Mathf.FloorToInt(util / Grid.cellWidth) - 2);
                    return Math.Min(predict, MaxStartLine);
                }
                return 0;
            }
        }
    }
    
    public int MaxStartLine {
        get {
            // Example: 20 lines with 9 kept gives 11.
            return Math.Max(0, NumLines - _maxLineNum);
        }
    }
    
    /// <summary>
    /// Axis along which lines stack and the panel scrolls. A horizontal arrangement that wraps
    /// after maxPerLine items stacks its rows vertically, and one that never wraps scrolls
    /// horizontally; the vertical arrangement mirrors this. Errors such as a missing grid are
    /// logged and give Horizontal.
    /// </summary>
    public UIGrid.Arrangement DirectionConstriant {
        get {
            try {
                if (Grid.arrangement == UIGrid.Arrangement.Horizontal) {
                    if (Grid.maxPerLine != 0) {
                        return UIGrid.Arrangement.Vertical;
                    }
                    return UIGrid.Arrangement.Horizontal;
                } else {
                    if (Grid.maxPerLine != 0) {
                        return UIGrid.Arrangement.Horizontal;
                    }
                    return UIGrid.Arrangement.Vertical;
                }

            } catch (Exception ex) {
                Debug.LogError(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                return UIGrid.Arrangement.Horizontal;
            }
        }
    }

    public void Update() {
        try {
	    	// For each line crossed, the leading line's views move _maxLineNum cells to the far
	    	// end and are then rotated in _viewList, so list order keeps matching screen order.
	    	// Example with 3 per line and 9 lines kept: one line forward moves views 0 to 2 down 9
	    	// cells and appends them.
	    	if (_prevStartLine != CurrentStartLine) {
                int numLineToMove = Mathf.FloorToInt(Mathf.Abs(CurrentStartLine - _prevStartLine));
	    		for(int i = 0; i < numLineToMove; i ++) {
	    			for (int perLineIndex = 0; perLineIndex < _maxPerLine; perLineIndex++) {
                        switch (DirectionConstriant) {
                            case UIGrid.Arrangement.Vertical:
                                if (CurrentStartLine - _prevStartLine > 0) {
                                    MoveTo(Direction.Down, perLineIndex);
                                } else {
                                    MoveTo(Direction.Up, perLineIndex);
                                }
                                break;
                            case UIGrid.Arrangement.Horizontal:
                                if (CurrentStartLine - _prevStartLine > 0) {
                                    MoveTo(Direction.Right, perLineIndex);
                                } else {
                                    MoveTo(Direction.Left, perLineIndex);
                                }
                                break;
                        }
	    			}
	    			
	    			for(int perLineIndex = 0; perLineIndex < _maxPerLine; perLineIndex ++) {
	    				if (CurrentStartLine - _prevStartLine > 0) {
	    					GUIView<DataType> viewTobeTransfered = _viewList[0];
		    				_viewList.RemoveAt(0);
		    				_viewList.Add(viewTobeTransfered);
		    			} else {
		    				GUIView<DataType> viewTobeTransfered = _viewList[_viewList.Count - 1];
		    				_viewList.RemoveAt(_viewList.Count - 1);
		    				_viewList.Insert(0, viewTobeTransfered);
		    			}
	    			}
	    		}
	    		
	    		// Recording the line before SyncDataToUI stops this from repeating next frame. The
	    		// sync then rebinds every view to data from the new start line.
	    		_prevStartLine = CurrentStartLine;
	    		
	    		SyncDataToUI();
	    	}
        } catch (Exception ex) {
            Debug.LogError(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
        }
    }
    
    /// <summary>
    /// Shifts one view by _maxLineNum + offset cells. Down and Right take the view at position
    /// lineNum from the front of the list; Up and Left take the one at that position from the back.
    /// </summary>
    protected void MoveTo(Direction direction, int lineNum, int offset) {
        switch (direction)
        {
            case Direction.Down:
                Transform t1 = _viewList[lineNum].ItemTransform;
                Vector3 pos1 = t1.localPosition;
                t1.localPosition = new Vector3(pos1.x, pos1.y - ((float)_maxLineNum + offset) * Grid.cellHeight, pos1.z);
                break;
            case Direction.Up:
                Transform t2 = _viewList[_viewList.Count - lineNum - 1].ItemTransform;
                Vector3 pos2 = t2.localPosition;
                t2.localPosition = new Vector3(pos2.x, pos2.y + ((float)_maxLineNum + offset) * Grid.cellHeight, pos2.z);
                break;
            case Direction.Right:
                Transform t3 = _viewList[lineNum].ItemTransform;
                Vector3 pos3 = t3.localPosition;
                t3.localPosition = new Vector3(pos3.x + ((float)_maxLineNum + offset) * Grid.cellWidth, pos3.y, pos3.z);
                break;
            case Direction.Left:
                Transform t4 = _viewList[_viewList.Count - lineNum - 1].ItemTransform;
                Vector3 pos4 = t4.localPosition;
                t4.localPosition = new Vector3(pos4.x - ((float)_maxLineNum + offset) * Grid.cellWidth, pos4.y, pos4.z);
                break;
            default:
                break;
        }
    }
   
    //		move the first line to the end
    protected void MoveTo(Direction direction, int lineNum) {
        MoveTo(direction, lineNum, 0);
    }
    
    public override void SyncDataToUI() {
        for (int i = 0; i < _maxLineNum * _maxPerLine; i++) {
            if (i >= _viewList.Count) {
                _viewList.Add(_templateView.Clone());
				// Each new clone triggers a relayout of all views from the origin.
				Reposition();//重新调整需要clone的UI面板的位置
            }
			
			if (_dataList.Count > CurrentStartLine * _maxPerLine + i) {
				_viewList[i].Data = _dataList[CurrentStartLine * _maxPerLine + i];
                _viewList[i].Visible = true;
            } else {
                _viewList[i].Visible = false;
            }
        }
        ArrangeReplacement();
    }
    
    protected void ArrangeReplacement() {
        // Example with vertical scrolling, 100 high cells and 4 lines: the last marker sits 300
        // below FirstItemPos. With one item or none, both markers are hidden.
        if (_dataList.Count > 1) {
            _firstItemReplacement.transform.localPosition = FirstItemPos;
            if (DirectionConstriant == UIGrid.Arrangement.Horizontal) {
                _lastItemReplacement.transform.localPosition = _firstItemReplacement.transform.localPosition + Vector3.right * Grid.cellWidth * Mathf.Max(0, NumLines - 1);
            } else {
                _lastItemReplacement.transform.localPosition = _firstItemReplacement.transform.localPosition + Vector3.down * Grid.cellHeight * Mathf.Max(0, NumLines - 1);
            }
            _firstItemReplacement.gameObject.SetActive(true);
            _lastItemReplacement.gameObject.SetActive(true);
        } else {
            _firstItemReplacement.gameObject.SetActive(false);
            _lastItemReplacement.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Returns the panel to where SetInitialPanelPosition found it, stops its spring motion and
    /// relays the views from the origin, so CurrentStartLine reads 0 again. Data is not rebound
    /// here.
    /// </summary>
    public void PanelInit() {
        Panel.transform.localPosition = _initialPanelPosition;
        Panel.clipRange = _initialClipRange;
        DraggablePanel.DisableSpring();
        _prevStartLine = 0;
        Reposition();
	}

    /// <summary>
    /// Lays views out in list order across each line, then line by line along the scroll axis,
    /// keeping each view's z. Example with vertical scrolling and 3 per line: view 4 goes to
    /// (cellWidth, -cellHeight).
    /// </summary>
    private void Reposition() {
        int x = 0;
        int y = 0;
        for (int i = 0, imax = _viewList.Count; i < imax; ++i) {
            Transform t = _viewList[i].ItemTransform;
            float depth = t.localPosition.z;
            t.localPosition = DirectionConstriant == UIGrid.Arrangement.Vertical ? new Vector3(Grid.cellWidth * x, -Grid.cellHeight * y, depth) : new Vector3(Grid.cellWidth * y, -Grid.cellHeight * x, depth);
            if (++x >= _maxPerLine && _maxPerLine > 0) {
                x = 0;
                ++y;
            }
        }
    } 
    
    public void End() {
        
    }

    /// <summary>
    /// Always reports the process as unfinished.
    /// </summary>
    public bool IsFinished() {
        return false;
    }
}
