/*
 * Provides a debug console: a scrolling log, a text area, and a button that runs the typed text
 * through LuaEngine. The backquote key toggles it.
 */
using UnityEngine;

public class LuaConsole : MonoBehaviour
{
    private string mInputScript = string.Empty;
    private string mOutputScript = string.Empty;
    public bool Enable { get { return mEnable; } set { mEnable = value; } }
    private bool mEnable = true;
    private Vector2 scrollViewVector = Vector2.zero;  
    void OnGUI()
    {
        if (!mEnable)
        {
            return;
        }
        scrollViewVector = GUILayout.BeginScrollView(scrollViewVector, GUILayout.Width(600), GUILayout.Height(200));
        GUILayout.Label(mOutputScript);
        GUILayout.EndScrollView();
        mInputScript = GUI.TextArea(new Rect(0, 200, 600, 200), mInputScript);
        if (GUI.Button(new Rect(0, 400, 600, 50), "DoString"))
        {
            LuaEngine.Instance.Interpret(mInputScript);
            // The log records the submitted script itself, not any result of running it.
            mOutputScript = mOutputScript + mInputScript + "\n";
            mInputScript = string.Empty;
        }
    }

    void Update()
    {
        // GetKeyUp fires once per release, so each press flips the console once.
        if (Input.GetKeyUp(KeyCode.BackQuote))
        {
            mEnable = !mEnable;
        }
    }
}
