/*
 * Lights the first curStep + 1 sprites in lights and hides the rest; step 2 with five lights shows
 * indices 0 to 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class StepsUnitController : MonoBehaviour
{
    public List<UISprite> lights;
    private int curStep;
    void Start()
    {
        // curStep starts at 0; a SetInfo made before Start is kept.
        UpdateView();
    }

    public void SetInfo(int step)
    {
        curStep = step;
        UpdateView();
    }

    void UpdateView()
    {
        int index = 0;
        foreach (UISprite light in lights)
        {
            // A negative step hides every light.
            if (index <= curStep)
            {
                light.enabled = true;
            }
            else
            {
                light.enabled = false;
            }
            index++;
        }
    }
}
