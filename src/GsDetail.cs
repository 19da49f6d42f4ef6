/*
 * Screen component with empty lifecycle hooks; its back handler returns the UI to the match result
 * page.
 */
using UnityEngine;

public class GsDetail : MonoBehaviour
{
    public void enter()
    {
        

    }

    public void leave()
    {


    }

    public void Update()
    {
        
    }

    public void render()
    {
    }

    void detail_switch_b()
    {

    }

    void detail_back_b()
    {
        UIManager.UIHandler.Instance.ShowPage("MatchResultPage");
    }
}
