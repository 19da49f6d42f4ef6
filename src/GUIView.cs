/*
 * Base for a component bound to one data item. Setting Data stores a non-null value and calls the
 * subclass's SyncDataToUI, and Visible toggles the GameObject. Clone makes a sibling copy with the
 * same scale, position and layer, then lets the copy run CloneImp.
 */
using UnityEngine;

public abstract class GUIView<DataType> : MonoBehaviour {
    protected Transform _itemTransform;

    public Transform ItemTransform {
        get {
            return _itemTransform != null ? _itemTransform : transform;
        }
        set {
            _itemTransform = value;
        }
    }

    protected DataType _data;

    public virtual DataType Data {
        get {
            return _data;
        }
        set {
            // For a value-type DataType this comparison is always false, so only reference types
            // are filtered out.
            if(value == null) {
                return;
            }
            _data = value;
            SyncDataToUI();
        }
    }
    
    public abstract void SyncDataToUI();
    
    protected bool _visible;
    public virtual bool Visible {
        get {
            return _visible;
        }
        set {
            _visible = value;
            SetVisible(_visible);
        }
    }
    
    protected void SetVisible(bool visible)  {
        gameObject.SetActive(visible);
    }

    protected virtual void CloneImp() {}

    public GUIView<DataType> Clone() {
        GameObject copy = Instantiate(gameObject) as GameObject;
        Transform copyT = copy.transform;
        copyT.parent = transform.parent;
        copyT.localScale = transform.localScale;
        copyT.localPosition = transform.localPosition;
        copy.layer = gameObject.layer;
        
        GUIView<DataType> view = (copy.GetComponent(typeof (GUIView<DataType>))) as GUIView<DataType>;
        view.CloneImp();
        
        return view;
    }
}
