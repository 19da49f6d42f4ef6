/*
 * Shows one unlock level as a title plus a fixed set of item slots; slots are filled in order and
 * the rest are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;

public class CommonShopUnlockLineController : MonoBehaviour
{
    public UILabel TitleLabel;
    public List<CommonShopUnlockItemController> UnlockItemControllers;


    public void SetInfo(CommonShopLevelInfo _level_info, List<CommonShopItemInfo> _item_info_list)
    {
        if (_level_info != null)
        {
            // The level's description is a format string with the level value inserted.
            TitleLabel.text = string.Format(_level_info.des, _level_info.v);
        }
        for(int i = 0;i< UnlockItemControllers.Count;i++)
        {
            // Items beyond the number of slots are not shown.
            if(i < _item_info_list.Count)
            {
                UnlockItemControllers[i].gameObject.SetActive(true);
                UnlockItemControllers[i].SetInfo(_item_info_list[i]);
            }
            else
            {
                UnlockItemControllers[i].gameObject.SetActive(false);
            }
        }
    }
}
