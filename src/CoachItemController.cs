/*
 * Shows a coach item's level on its label as "Lv." followed by the given level number.
 */
using UnityEngine;
using GameCore;
public class CoachItemController : MonoBehaviour
{
    public UILabel Label_lv;

    void Start()
    {
        
    }
        
    void Update()
    {
        
    }

    public void SetInfo(NetworkFrame.CoachData coachData, int lv ,int ex)
    {
        Label_lv.text = "Lv." + lv.ToString();
    }
}
