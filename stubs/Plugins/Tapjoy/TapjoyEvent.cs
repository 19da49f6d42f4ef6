// Stand-in for the Tapjoy plug-in's placement event and its action request: every event is sent without content.
using UnityEngine;

public class TapjoyEvent
{
    private string mName;
    private ITapjoyEvent mCallback;
    private bool mPreload = false;

    public TapjoyEvent(string name, ITapjoyEvent callback)
    {
        mName = name;
        mCallback = callback;
    }

    public string GetName()
    {
        return mName;
    }

    public void EnablePreload(bool preload)
    {
        mPreload = preload;
    }

    // Answers SendEventSucceeded(this, false) on a later frame: there is no content.
    public void Send()
    {
        Debug.Log("Tapjoy stand-in: send event " + mName + (mPreload ? " (preload)" : string.Empty));
        SdkCallbackRunner.Post(delegate()
        {
            if (mCallback != null)
            {
                mCallback.SendEventSucceeded(this, false);
            }
        });
    }

    public bool IsContentReady()
    {
        return false;
    }

    public void Show()
    {
        Debug.Log("Tapjoy stand-in: show event " + mName + " (no content)");
    }
}

public class TapjoyEventRequest
{
    public int type;
    public string identifier;
    public int quantity;

    public void EventRequestCompleted()
    {
        Debug.Log("Tapjoy stand-in: event request completed " + identifier);
    }
}
