/*
 * Declares a row holder with one ItemGroupInfoItem and a sign-in view that keeps an array of them;
 * its two handlers have empty bodies.
 */
using UnityEngine;
using ResourceLoad;
using GameCore;
using UIManager;
using NetworkFrame;

public class ActiveMonthSigninItemController : MonoBehaviour
{
    public ItemGroupInfoItem item;
}
public class ActiveMonthSigninViewController : MonoBehaviour
{
    public ActiveMonthSigninItemController[] clones;
    private void OnNotice()
    {
    }
    private void OnExist()
    {
    }

}
