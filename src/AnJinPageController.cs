/*
 * Drives the card evolution page. It shows the chosen card and its evolved form, a progress bar of
 * SUPER_LV against the quality's config[11] requirement, and the required materials with whether
 * the player has enough of each. SetInfo fills all of this and computes the can flag, which
 * OnPressAdvanceBtn checks along with the progress before sending request 196001. Sacrifice cards
 * are read from the static selectedTable; SelectCard and OnPressSelectMaterial open PlayerListPage
 * for choosing cards. Callback replaces the old card with the new one in GameInfo, deducts the
 * materials locally and hides the before view. It then plays afterEffect, whose callback
 * AfterAdvance shows the after view. Calling SetInfo with no card resets the page.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using GameCore;
using UIManager;
using ResourceLoad;
using NetworkFrame;

/// <summary>
/// 进化页面
/// </summary>
public class AnJinPageController : Page 
{
    //******** 进化前显示的物体 *************

    public CardShower cardShower;

    public GameObject blackShower;

    /// <summary>
    /// 卡牌显示模块
    /// </summary>
    public UnityEngine.Collider cardShowerCollider;

    /// <summary>
    /// 要显示的石头数量
    /// 1.契灵石
    /// 2.魂之砂
    /// 2.宝石
    /// </summary>
    public List<UILabel> stoneNumList;


    /// <summary>
    /// 本卡的战斗力
    /// </summary>
    public UILabel cardPower;
    /// <summary>
    /// 战斗力的背景
    /// </summary>
    public GameObject cardPowerObject;

    /// <summary>
    /// 进化进度条
    /// </summary>
    public UISlider progressBar;

    /// <summary>
    /// 进化进度的信息
    /// </summary>
    public UILabel progressNum;

    /// <summary>
    /// 进化进度数值改变的显示
    /// </summary>
    public UISprite progressBehind;

    /// <summary>
    /// 进化界面道具的消耗量
    /// </summary>
    public List<UILabel> itemCostList;

    /// <summary>
    /// 进化界面上面放置材料的UI
    /// </summary>
    public List<ItemGroupInfoItemUS> itemList;

    /// <summary>
    /// 进化底部没有材料的时候，露出从来的式样
    /// </summary>
    public List<GameObject> materialTranspList;

    /// <summary>
    /// 进化完成的特效动画
    /// </summary>
    public AnJinEffect afterEffect;

    //************* 进化后显示的物体*********
    /// <summary>
    /// 右侧的卡牌显示模块
    /// </summary>
    public CardShower rightCardShower;

    /// <summary>
    /// 右侧的灰色背景
    /// </summary>
    public GameObject rightBlackShower;

    /// <summary>
    /// 点击查看的按钮
    /// </summary>
    public GameObject rightCardViewBtn;


    //***********************************

    public GameObject beforeRoot;

    public GameObject afterRoot;

    /// <summary>
    /// A null currentCard means no card is chosen; the empty layout in SetInfo and the guards in
    /// the button handlers depend on it.
    /// </summary>
    private NetworkFrame.Card currentCard;
    /// <summary>
    /// 所选的祭品卡索引
    /// </summary>
    public static List<int> selectedTable = new List<int>();  

    /// <summary>
    /// 判断这次进化是否可行
    /// </summary>
    private Boolean can;

    /// <summary>
    /// 进化以后的价值
    /// </summary>
    private int afterPrice;

    /// <summary>
    /// 本地初始化的时候调用
    /// </summary>
    private void Start()
    {
    }


    private void Update()
    {
    }

    private void OnEnable()
    {   
        // The background is switched each time the page becomes enabled.
        UIHandler.Instance.SwitchBG("goldencardsystem_bg", isAnim);
    }

    /// <summary>
    /// 设置本界面的数据信息
    /// </summary>
    public void SetInfo(NetworkFrame.Card card = null)
    {
        // SetInfo always restores the before view and re-enables the card collider that
        // AfterAdvance turns off.
        currentCard = card;
        UpdateStoneNum();
        beforeRoot.SetActive(true);
        afterRoot.SetActive(false);
        cardShowerCollider.enabled = true;
        if (currentCard == null)
        {
            cardShower.gameObject.SetActive(false);
            blackShower.SetActive(true);
            cardPowerObject.SetActive(false);
            progressNum.text = string.Empty;
            progressBar.sliderValue = 0;
            // The bar backing is drawn half transparent (alpha 125/255) in the empty state.
            progressBehind.color = new Color(1f, 1f, 1f, 125f / 255f);
            //蒙层的添加
            for (int i = 0; i < materialTranspList.Count; i++)
            {
                // The loop is bounded by materialTranspList.Count but also indexes itemList, so
                // itemList must be at least as long.
                itemList[i].gameObject.SetActive(false);
                //显示下层 拥有设计的物体
                materialTranspList[i].SetActive(true);
            }
           
            //界面右侧不显示
            rightCardViewBtn.SetActive(false);
            this.rightCardShower.gameObject.SetActive(false);
            this.rightBlackShower.SetActive(true);
        }
        else
        {
            //原始卡牌显示
            cardShower.set_info(currentCard);
            cardShower.gameObject.SetActive(true);
            blackShower.SetActive(false);
            //设置右侧的进化以后的卡牌显示
            NetworkFrame.Card afterCopy = (NetworkFrame.Card)currentCard.Clone();
            // The evolved card data is found through AnjinEvolution[current card id].eid in
            // PlayerDataList and shown on the right.
            afterCopy.card = NewStaticData.Instance.PlayerDataList[NewStaticData.Instance.AnjinEvolution[currentCard.card._id].eid];
            this.rightCardShower.set_info(afterCopy);
            this.rightBlackShower.SetActive(false);
            this.rightCardShower.gameObject.SetActive(true);
            this.rightCardViewBtn.SetActive(true);
            //设置卡牌战力
            this.cardPower.text = currentCard.GetPrice().ToString();
            this.cardPowerObject.SetActive(true);

            

            //进化进度条的设置
            progressNum.text = currentCard.SUPER_LV.ToString() + "/" + NewStaticData.Instance.SystemQualityList[currentCard.card.q].config[11].ToString();
            progressBehind.color = new Color(255, 255, 255, 255);
            // Progress is SUPER_LV over the quality's config[11]. For example, level 3 of 5 shows
            // "3/5" and fills the bar to 0.6.
            progressBar.sliderValue = (float)currentCard.SUPER_LV / (float)NewStaticData.Instance.SystemQualityList[currentCard.card.q].config[11];

            //四种道具消耗的数目
            int index = 0;
            bool allEnough = true;
            // Each material entry takes the next slot in order. An entry whose id is 0 hides its
            // slot but still uses it, so later materials keep their positions.
            foreach (var item in NewStaticData.Instance.AnjinEvolution[currentCard.card._id].m)
            {
                if (item.i == 0)
                {
                    itemList[index].gameObject.SetActive(false);
                }
                else
                {
                    string itemName = string.Empty;
                    int quality = 0;
                    // The name and quality come from the item table or the card table. An id found
                    // in neither gives an empty name and quality 0.
                    if (NewStaticData.Instance.IsItemByID(item.i))
                    {
                        var itemD = NewStaticData.Instance.ItemDataList.GetElement(item.i);
                        itemName = itemD.n;
                        quality = itemD.q;
                    }
                    else if (NewStaticData.Instance.IsCardByID(item.i))
                    {
                        var itemD = NewStaticData.Instance.PlayerDataList.GetElement(item.i);
                        itemName = itemD.n;
                        quality = itemD.q;
                    }
                    ShowElement ele = new ShowElement(item.i, itemName, item.a, quality);

                    itemList[index].Show(ele);
                    int needMount = item.a;
                    int nowMount = 0;
                    // can is reset for each material. Item ids outside the three stone cases, and
                    // ids that are neither items nor cards, count as enough.
                    can = true;

                    //设置是否可以进化
                    if (NewStaticData.Instance.IsItemByID(item.i))
                    {
                        // can holds the result for the current material; allEnough gathers all of
                        // them and is stored into can after the loop.
                        switch ((BankAttType)item.i)
                        {
                            case BankAttType.Zhufu_Stone:
                                can = GameInfo.Bank.Zhufu_Stone >= needMount;
                                break;
                            case BankAttType.Soel_Stone:
                                can = GameInfo.Bank.Soal_Stone >= needMount;
                                break;
                            case BankAttType.HongBaoShi_Stone:
                                can = GameInfo.Bank.HongBaoShi_Stone >= needMount;
                                break;
                        }
                    }
                    else if (NewStaticData.Instance.IsCardByID(item.i))
                    {
                        // A card material compares the number of selected sacrifices with the
                        // amount needed. For example, 2 selected of 3 needed is not enough and
                        // shows "2/3".
                        can = selectedTable.Count >= needMount;
                    }
                    allEnough &= can;
                    // Item costs show "x N", coloured red when short. Card costs show
                    // selected/needed instead.
                    if (!NewStaticData.Instance.IsCardByID(item.i))
                    {
                        if (can)
                        {
                            itemCostList[index].text = "x " + item.a;
                        }
                        else
                        {
                            itemCostList[index].text = Utility.RedColor("x " + item.a);
                        }
                    }
                    else
                    {
                        itemCostList[index].text = selectedTable.Count + "/" + item.a;
                    }
                    itemList[index].gameObject.SetActive(true);

                }
                index++;
                // The loop stops once every slot is used; any further material entries are not
                // shown or checked.
                if (index == itemList.Count)
                {
                    break;
                }
            }
            // can is true only when every checked material is sufficient. With no card, can keeps
            // its earlier value, but OnPressAdvanceBtn rejects a missing card before reading it.
            can = allEnough;
            //后续需要显示透明背景的循环
            for (int i = index; i < itemList.Count; i++)
            {
                // Slots after the last used index are hidden so their placeholder backgrounds show
                // through.
                itemList[i].gameObject.SetActive(false);
                //显示下层 拥有设计的物体
                materialTranspList[i].SetActive(true);
            }


        }
    }

    /// <summary>
    /// 选取卡片的事件
    /// </summary>
    public void SelectCard()
    {
        // Index 0 is passed when no card is chosen; otherwise the card's own id is passed with
        // selection style PS_SELECT and mode 11.
        int index = 0;        
        if (currentCard != null)
        {
            //除却自己本身
            index = currentCard._id;
        }

        UIHandler.Instance.ShowPage("PlayerListPage",
             delegate(GameObject page)
             {
                 //用来选择选择祭品卡牌的时候，传递信息过去
                 page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SELECT, 11, index, 0, false);
             }
             );
    }

    /// <summary>
    /// 进化所需要的消耗的信息
    /// </summary>
    public void OnPressHelpBtn()
    {
        // This is a confirm-only dialog with localized title 9030106 and body 9030116.
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9030106),
                NLocalizer.get_single().get_info(9030116), (UIManager.DialogCallback)null, false, true, (int[])null, true);
    }

    /// <summary>
    /// 点击查看事件
    /// </summary>
    public void OnPressViewBtn()
    {
        // Viewing requires a card; otherwise pop-up 9030108 is shown.
        if (currentCard != null)
        {
        UIHandler.Instance.ShowControl("CardInfoControl",
            delegate(GameObject control)
            {
                control.GetComponent<CardInfoController>().SetInfo(currentCard, UIManager.ControlStyle.CS_SCAN, 0, true);
            }
            );
        }
        else
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030108));
        }
    }

    /// <summary>
    /// 点击进化按钮
    /// </summary>
    public void OnPressAdvanceBtn()
    {
        // The checks run in order (card chosen, progress full, materials enough), and each failure
        // shows its own message and stops.
        if (currentCard == null)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030108));
            return;
        }
        // SUPER_LV must reach config[11] for the card's quality. For example, level 4 of 5 is
        // rejected with 9030109.
        if (currentCard.SUPER_LV < NewStaticData.Instance.SystemQualityList[currentCard.card.q].config[11])
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030109));
            return;
        }
        if (!can)
        {
            UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030110));
            return;
        }
      

        //发送进化信息
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("ucid", currentCard._id.ToString());
        string ucids = string.Empty;
        //简单卡和普通卡会消耗契灵石，精英卡不会消耗契灵石
        if (NewStaticData.Instance.AnjinEvolution[currentCard.card._id].m[3].a == 0)
        {
            // When the fourth material's amount is 0, "0" is sent in place of sacrifice ids.
            ucids = "0";
        }
        else
        {
            // The selected ids are joined with "-". For example, [12, 40, 7] becomes "12-40-7",
            // because count++ is 0 only for the first id, which gets no dash.
            int count = 0;
            foreach (var item in selectedTable)
            {
                if ( count++ != 0)
                {
                    ucids += "-" + item;
                }
                else
                {
                    ucids += item;
                }
            }
        }
        
        arg.AddParam("ucids", ucids);
        // Only a success callback is registered for this request.
        NetworkHandler.Instance.Request(196001, arg, new NetworkCallback(this.Callback));
    }

    /// <summary>
    /// 网络请求回调函数
    /// </summary>
    /// <param name="msgId"></param>
    /// <param name="msg"></param>
    private void Callback(uint msgId, object msg)
    {
        // The response is cast to AnjinKaResult, and its data is the evolved card. Its price is
        // saved for AfterAdvance.
        AnjinKaResult result = msg as AnjinKaResult;
        NetworkFrame.Card newCard = result.data;
        afterPrice = newCard.GetPrice();
        //首先，移除原来卡牌
        GameInfo.RemoveCard(currentCard._id);
        //刷新数据
        newCard.refresh();
        GameInfo.AddCard(newCard);

        //更新最新的卡牌显示
        GameInfo.UpdateLayoutCard(newCard);


        // currentCard still refers to the old card here, so its evolution entry gives the same
        // material list that was charged.
        foreach (var item in NewStaticData.Instance.AnjinEvolution[currentCard.card._id].m)
        {
            int needMount = item.a;

            //扣除本身道具消耗
            if (NewStaticData.Instance.IsItemByID(item.i))
            {
                switch ((BankAttType)item.i)
                {
                    case BankAttType.Zhufu_Stone:
                        GameInfo.Bank.Zhufu_Stone -= needMount;
                        break;
                    case BankAttType.Soel_Stone:
                        GameInfo.Bank.Soal_Stone -= needMount;
                        break;
                    case BankAttType.HongBaoShi_Stone:
                        GameInfo.Bank.HongBaoShi_Stone -= needMount;
                        break;
                }
            }
            else if (NewStaticData.Instance.IsCardByID(item.i))
            {
                //是卡，在卡库中删除祭品
                foreach (var bItem in selectedTable)
                {
                    // Every selected sacrifice is removed from the card store, and the table is
                    // then cleared so it cannot be spent twice.
                    GameInfo.RemoveCard(bItem);
                }
                //清除selected的记录
                selectedTable.Clear();

            }
        }
        //更新相关的房钱数据
        GameInfo.InvokeBankInfoUpdate();
        //更改显示
        UpdateStoneNum();
        // After the clear above, this list is non-empty only when the material list had no card
        // entry.
        foreach (var item in selectedTable)
        {
            GameInfo.RemoveCard(item);
        }
        
        //****************更新数据结束，现在开始播放特效***********************************
        beforeRoot.SetActive(false);
        //特效播放完成后会执行AfterAdvance();
        afterEffect.Play(newCard, delegate { AfterAdvance(); });

    }

    /// <summary>
    /// 特效播放成功之后会调用这个函数来显示绕转图标。
    /// </summary>
    private void AfterAdvance()
    {
        // The evolved card's price, saved in Callback, replaces the old card's value once the
        // effect has finished.
        cardPower.text = afterPrice.ToString();
        
        // The collider stays off until SetInfo runs again, so the card shower cannot be tapped
        // while the result is shown.
        afterRoot.SetActive(true);
        //赋值关闭触摸专注 cardViewObject
        cardShowerCollider.enabled = false;
    }

    /// <summary>
    /// 退出界面的数据清空
    /// </summary>
    private void OnPressQuitBtn()
    {
        // Quitting resets the page to the empty state by calling SetInfo with no card.
        SetInfo();
    }

    /// <summary>
    /// 更新石头的数量
    /// </summary>
    private void UpdateStoneNum()
    {
     
        //更新显示
        stoneNumList[0].text = GameInfo.Bank.Zhufu_Stone.ToString();
        // The labels follow the order Zhufu, Soal, HongBaoShi, matching the order of stoneNumList.
        stoneNumList[1].text = GameInfo.Bank.Soal_Stone.ToString();
        stoneNumList[2].text = GameInfo.Bank.HongBaoShi_Stone.ToString();
        
    }

    /// <summary>
    /// 点击材料按钮的时候触发
    /// </summary>
    void OnPressSelectMaterial()
    {
        // This uses currentCard without a null check, so a card is expected to be chosen. It
        // passes mode 12, the card's id, and the item id of the fourth material (m[3].i).
        UIHandler.Instance.ShowPage("PlayerListPage",
             delegate(GameObject page)
             {
                 //用来选择选择祭品卡牌的时候，传递信息过去
                 page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SELECT, 12, 
                     currentCard._id, NewStaticData.Instance.AnjinEvolution[currentCard.card._id].m[3].i, false);
             }
             );
      
    }
}
