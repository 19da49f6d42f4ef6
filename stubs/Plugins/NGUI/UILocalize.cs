// Stand-in for the NGUI 2 UI library: UILocalize, names the localisation key of its label (the label keeps its text).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;
}
