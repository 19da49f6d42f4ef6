using UnityEngine;

/// <summary>
/// Hint badge on a top-bar button (tasks, achievements). The top bar holds it only as a link; the
/// badge keeps the look its prefab gives it.
/// </summary>
public class BtnInfoController : MonoBehaviour
{
}
