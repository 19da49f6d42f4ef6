/*
 * Opens BenefitsPage for id 0 and InventionPage for id 1; other ids are ignored.
 */
using GameCore;
using UIManager;
using UnityEngine;



public class MgmPage : MonoBehaviour
{
    public MgmPage() { }

    public void SwitchView(int id) 
    {
        switch (id) {
            case 0:
                UIHandler.Instance.ShowPage("BenefitsPage", false);
                break;
            case 1:
                UIHandler.Instance.ShowPage("InventionPage", false);
                break;
            default:
                break;
        }
    }

}
