/*
 * Shows one SampleModel row. Init instantiates the item prefab under a root and keeps its label,
 * SyncDataToUI writes the model's index into the label, and Visible also toggles the label.
 */
using UnityEngine;
using NetworkFrame;

public class SampleView : GUIView<SampleModel>
{
    /// <summary>
    /// These are static, so CloneImp can instantiate the same prefab under the same root for each
    /// clone after the template's Init stored them.
    /// </summary>
    static GameObject _prefab = null;
    static Transform _root = null;

    public GameObject _go;
    public UILabel _label;

    protected override void CloneImp()
    {
        Init(_prefab, _root);

        ItemTransform = _go.gameObject.transform;
    }

    public void Init(GameObject prefab, Transform root)
    {
        _prefab = prefab;
        _root = root;
        _go = Instantiate(_prefab) as GameObject;
        _label = _go.transform.FindChild("Label").GetComponent<UILabel>();
        _go.transform.parent = _root;
        _go.transform.localScale = Vector3.one;

        ItemTransform = _go.gameObject.transform;
    }

   
    // Write data simultaneously to various parts of the item of the list

    public override void SyncDataToUI()
    {
        _label.text = Data.index.ToString();
    }

    public override bool Visible
    {
        get { return base.Visible; }
        set
        {
            base.Visible = value;
            // Reads _visible after the base setter runs, so the label follows whatever the base
            // stored.
            _label.enabled = _visible;
        }
    }
}
