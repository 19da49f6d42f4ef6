using GameCore;
using meltania;
using NetworkFrame;
using ResourceLoad;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UIManager;

public class DraftDetailPageController : Page
{
    public UIPanel ClipPanel;
    public UIGrid Grid;
    public UIScrollBar ScrollBar;
    public UILabel TitleLabel;

    public UISprite DiamondSprite;
    public UILabel PriceLabel;

    public GameObject GiftGo;
    public UISprite GiftQualitySprite;
    public UISprite GiftItemSprite;
    public GameObject GiftActivityGo;
    public UILabel GiftActivityLabel;

    public UILabel LuckLabel;

    List<GameObject> itemList = new List<GameObject>();

    List<int> idList;

    NiuDan mNiuDan;
    int mEndPrice;

    string mTitle;

    Vector4 mClipRange = Vector4.zero;
    Vector3 mPanelLocalPosition = Vector3.zero;

    bool mInitClipPanel = false;

    void Start()
    {
        ScrollBar.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("PLBG", isAnim);
    }

    void Update()
    {
    }

    void OnDestroy()
    {
    }

    public override void PageStart()
    {
        DraftDetailParams prams = Single<UIHelper>.Instance.CurPagePrams as DraftDetailParams;
        if (prams != null)
        {
            mNiuDan = prams.m_data;
            mEndPrice = prams.m_endPrice;
        }

        UpdateLuckInfo();

        UpdateNiuDanGift();

        NetworkArgument argument = new NetworkArgument();
        argument.AddParam("uid", GameInfo.mUserID.ToString());
        argument.AddParam("iid", mNiuDan._id.ToString());
        NetworkHandler.Instance.Request(10114, argument, CardDetailCallback, CardDetailErrorCallback);
    }

    void UpdateNiuDanGift()
    {
        if (mNiuDan == null)
        {
            return;
        }

        if (mNiuDan.gift.valid == 1)
        {
            GiftGo.SetActive(true);

            GiftQualitySprite.spriteName = GameInfo.GetNewEquipQuality(mNiuDan.gift.q);
            SpriteHandler.Instance.LoadIcon(mNiuDan.gift.icon, (UIAtlas atlas, UIAtlas.Sprite sp) =>
            {
                GiftItemSprite.atlas = atlas;
                GiftItemSprite.spriteName = sp.name;
                GiftItemSprite.MakePixelPerfect();
            });

            if (!string.IsNullOrEmpty(mNiuDan.gift.iconTxt))
            {
                GiftActivityGo.SetActive(true);
                GiftActivityLabel.text = mNiuDan.gift.iconTxt;
            }
            else
            {
                GiftActivityGo.SetActive(false);
            }
        }
        else
        {
            GiftGo.SetActive(false);
        }
    }

    private void CardDetailCallback(uint msgId, object msg)
    {
        CardDetailResult result = msg as CardDetailResult;

        idList = result.c;
        mTitle = result.d;

        UpdateDraftDetailItems();

        ClientEventSys.get_single().send_event(ClientEventType.ENTER_DRAFT_DETAIL_PAGE);
    }

    private void CardDetailErrorCallback(uint msgId, object err)
    {
        ErrMessage errMessage = err as ErrMessage;

        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, errMessage.msg);
    }

    private void UpdateDraftDetailItems()
    {
        TitleLabel.text = mTitle;

        if (mNiuDan.en_nt == 1)
        {
            DiamondSprite.enabled = false;
            PriceLabel.text = "$" + mNiuDan.en_c.ToString();
        }
        else
        {
            DiamondSprite.enabled = true;
            PriceLabel.text = mEndPrice.ToString();
        }

        Single<TimerMgr>.Instance.Wait(0.1f, delegate()
            {
                ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/DraftDetailItem", delegate(UnityEngine.Object prefab)
                {
                    int retUsedCount = 0;

                    for (int i = 0; i < idList.Count; i++)
                    {
                        if (retUsedCount >= itemList.Count)
                        {
                            GameObject go = ResourceHandler.Instance.Instantiate(prefab, Grid.gameObject.transform) as GameObject;
                            go.transform.localPosition = new Vector3(0, 0, 0);
                            itemList.Add(go);
                        }

                        itemList[retUsedCount].GetComponent<DraftDetailController>().SetInfo(idList[retUsedCount]);
                        itemList[retUsedCount].SetActive(true);

                        retUsedCount++;
                    }
                    for (int i = retUsedCount; i < itemList.Count; i++)
                    {
                        itemList[i].SetActive(false);
                    }

                    Grid.Reposition();

                    if (!mInitClipPanel)
                    {
                        mClipRange = new Vector4(ClipPanel.clipRange.x, ClipPanel.clipRange.y, ClipPanel.clipRange.z, ClipPanel.clipRange.w);
                        mPanelLocalPosition = new Vector3(ClipPanel.transform.localPosition.x, ClipPanel.transform.localPosition.y, ClipPanel.transform.localPosition.z);
                        mInitClipPanel = true;
                    }
                    else
                    {
                        ClipPanel.clipRange = new Vector4(mClipRange.x, mClipRange.y, mClipRange.z, mClipRange.w);
                        ClipPanel.transform.localPosition = new Vector3(mPanelLocalPosition.x, mPanelLocalPosition.y, mPanelLocalPosition.z);
                    }
                });
            });
    }

    void OnPressDraftBtn()
    {
        //新手引导抽卡
        if (NaGuider.get_single().guide_legend_open())
        {
            NetworkArgument argument = new NetworkArgument();
            argument.AddParam("uid", GameInfo.mUserID.ToString());
            argument.AddParam("iid", mNiuDan._id.ToString());
            argument.AddParam("count", mNiuDan.count.ToString());
            argument.AddParam("price", mNiuDan.JB.ToString());

            int band = 0;
            foreach (Card var in GameInfo.Cards)
            {
                if (var.card.q >= (int)eCardQuality.LEGEND)
                {
                    band = (int)var.card._id;
                }
            }
            argument.AddParam("lid", band.ToString());

            NetworkHandler.Instance.Request(10111, argument, PickCallback, PickErrorCallback);

            Single<TalkingDataMgr>.Instance.ItemOnPurchase("Draft_" + mNiuDan._id.ToString(), mNiuDan.count, mNiuDan.JB);

            return;
        }
         
        if (this.mNiuDan.en_nt == 1)
        {
            string uid = GameInfo.mUserID.ToString();
            string timeStamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            string str = uid + "|" + mNiuDan._id.ToString() + "|" + timeStamp + "|1|" + "SIGN_SECRET_PLACEHOLDER";
            byte[] data = Encoding.UTF8.GetBytes(str);
            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] sha1Data = sha.ComputeHash(data);
            string mySign = BitConverter.ToString(sha1Data).Replace("-", string.Empty);

            NetworkArgument argument = new NetworkArgument();
            argument.AddParam("uid", uid);
            argument.AddParam("iid", mNiuDan._id.ToString());
            argument.AddParam("timeStamp", timeStamp);
            argument.AddParam("sign", mySign);
            
            NetworkHandler.Instance.Request(13905, argument, PayDraftInitCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            if (!CheckPayEnough())
            {               
                UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, string.Empty, (int)TiShengType.TS_GoldDiamondNoEnoughTop, false);
                return;
            }

            NetworkArgument argument = new NetworkArgument();
            argument.AddParam("uid", GameInfo.mUserID.ToString());
            argument.AddParam("iid", mNiuDan._id.ToString());
            argument.AddParam("count", mNiuDan.count.ToString());
            argument.AddParam("price", mNiuDan.JB.ToString());

            NetworkHandler.Instance.Request(10111, argument, PickCallback, PickErrorCallback);

            Single<TalkingDataMgr>.Instance.ItemOnPurchase("Draft_" + mNiuDan._id.ToString(), mNiuDan.count, mNiuDan.JB);
       }
    }

    public void OnPressGiftDetailBtn()
    {
        List<AttElement> _alist = new List<AttElement>();
        foreach (var var in mNiuDan.gift.i1)
        {
            AttElement attElement = new AttElement();
            attElement.notCheckDirty = true;
            attElement.i = var.i;
            attElement.a = mNiuDan.gift.a * var.a;
            _alist.Add(attElement);
        }

        List<Equip> _elist = new List<Equip>();
        foreach (var var in mNiuDan.gift.i2)
        {
            Equip _equip = new Equip();
            _equip.i = var.i;
            _equip.num = mNiuDan.gift.a * var.a;
            _elist.Add(_equip);
        }

        List<Card> _clist = new List<Card>();
        foreach (var var in mNiuDan.gift.cards)
        {
            Card card = new Card();
            card.i = var.i;
            card.num = mNiuDan.gift.a * var.a;
            _clist.Add(card);
        }

        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
        {
            ItemGroupInfoController gController = obj.GetComponent<ItemGroupInfoController>();
            gController.Init().SetItems(_alist, _elist, _clist, mNiuDan.gift.msg, NLocalizer.get_single().get_info(9010088)); ;
        });
    }

    void UpdateLuckInfo()
    {
        LuckLabel.text = string.Format(NLocalizer.get_single().get_info(9010046), GameInfo.Bank.rp, NewStaticData.Instance.SystemConfig.data.niudan_rp);
    }

    void OnRp()
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, (int)eUIType.RP_INTRO_DIALOG_CONTROL, 1045, false);
    }

    private void PickCallback(uint msgId, object msg)
    {
        Kamcord.StartRecording();

        PickResult result = msg as PickResult;

        GameInfo.SetBank(result.user);

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("draftId", mNiuDan._id);
        Single<TalkingDataMgr>.Instance.EventOnEvent("DraftCard", dictionary);

        UIHandler.Instance.ShowPage("ShowCardsPage", delegate(GameObject page)
        {
            page.GetComponent<ShowCardsController>().SetInfoNew(result.cards, result.rpi, this.mNiuDan._id);
        }, false);

        UIHandler.Instance.HideControl("MenuBarControl");
    }

    private void PickErrorCallback(uint msgId, object err)
    {
        ErrMessage errMessage = err as ErrMessage;

        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, errMessage.msg);
    }

    bool CheckPayEnough()
    {
        if (NewStaticData.Instance.niudanDic[mNiuDan._id].fp > 0 && NewStaticData.Instance.niudanDic[mNiuDan._id].fp <= GameInfo.Bank.fp)
        {
            return true;
        }
        else if (NewStaticData.Instance.niudanDic[mNiuDan._id].JB <= GameInfo.Bank.jb)
        {
            return true;
        }
        return false;
    }

    #region SDK充值扭蛋
    private void PayDraftInitCallBack(uint msgId, object msg)
    {
        WaitFlower.get_single().begin_lock();
        this.data_init = (msg as PayItemInit);
        Debug.LogWarning("PlaySHOPItemInitCallBack begin, transactionId: " + this.data_init.result.transactionId + ", iab: " + this.data_init.result.iabProduct);
        KNPlatformHandler.rechargeIab(this.data_init.result.transactionId, this.data_init.result.iabProduct, new onDirectRechargeComplete(this.OnRechargeComplete));
        Debug.LogWarning("PlaySHOPItemInitCallBack finish");
    }

    private void OnRechargeComplete(KNPlatformError error, string orderSerial)
    {
        if (error == null)
        {
            Debug.Log("unity RechargeComplete callback success!!!" + orderSerial + "  " + this.data_init.result.transactionId);
            string deviceId = string.Empty;
#if UNITY_ANDROID
            deviceId = "16";
#else
		deviceId = string.Empty;
#endif
            this.transaction_id = orderSerial;
            string uid = GameInfo.mUserID.ToString();
            string timeStamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            string str = uid + "|" + orderSerial + "|" + deviceId + "|" + timeStamp + "|1|" + "SIGN_SECRET_PLACEHOLDER";
            byte[] data = Encoding.UTF8.GetBytes(str);
            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] sha1Data = sha.ComputeHash(data);
            string mySign = BitConverter.ToString(sha1Data).Replace("-", string.Empty);

            NetworkArgument argument = new NetworkArgument();
            argument.AddParam("uid", GameInfo.mUserID.ToString());
            argument.AddParam("transactionId", orderSerial);
            argument.AddParam("deviceId", deviceId);
            argument.AddParam("timeStamp", timeStamp);
            argument.AddParam("sign", mySign);

            NetworkHandler.Instance.Request(13906, argument, PayDraftCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            Debug.Log("unity RechargeComplete callback error!!!  " + error.Description);
        }
        WaitFlower.get_single().end_lock();
    }

    private void PayDraftCallBack(uint msgId, object msg)
    {
        NetworkArgument argument = new NetworkArgument();
        argument.AddParam("uid", GameInfo.mUserID.ToString());
        argument.AddParam("transactionId", transaction_id);
        argument.AddParam("iid", mNiuDan._id.ToString());
        argument.AddParam("count", mNiuDan.count.ToString());
        argument.AddParam("price", mNiuDan.JB.ToString());

        NetworkHandler.Instance.Request(10111, argument, PickCallback, PickErrorCallback);
    }

    private string transaction_id;
    private PayItemInit data_init;
    #endregion
}
