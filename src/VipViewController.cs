/*
 * Shows the VIP level page: a horizontally scrolling strip of level cards, the player's level, a
 * progress bar toward the next level and a notice. OnEnable renders at once from the cached GetVIP
 * response, and PageStart requests fresh data; both go through GetVipDataCallBack, which stores
 * the data and calls Show. Update builds the cards once from static VIP data. Show and the left
 * and right handlers move the strip with SpringPanel, and waitClick blocks a new move until the
 * previous spring has finished.
 */
using UnityEngine;
using System.Linq;
using GameCore;
using UIManager;
using NetworkFrame;
using ResourceLoad;

public class VipViewController : Page
{
    public GameObject offset;
    public UILabel exp;
    public UILabel curLevel;
    public UILabel notice;
    public UISlider progress;
    public VipViewItemController cloneObj;
    public UIPanel panel;
    public UIGrid grid;
    public UIButton left;
    public UIButton right;
    /// <summary>
    /// Strength passed to every SpringPanel move.
    /// </summary>
    public float springStrength = 8f;
    /// <summary>
    /// Becomes true only when a spring move finishes. OnLeft and OnRight consume it, so clicks made
    /// during a move are ignored.
    /// </summary>
    private bool waitClick = false;
    /// <summary>
    /// Index of the card currently in view. Show sets it to the player's level.
    /// </summary>
    private int curIndex;
    private Vector3 origionPos;

    private NetworkFrame.VipItem data;

    bool begin;
    private string prePageName;

    /// <summary>
    /// Level seen by the last GetVipDataCallBack, starting at 0. A change triggers the top title
    /// refresh.
    /// </summary>
    private int curVip;

    void Awake()
    {

    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("BG21", isAnim: true);

        offset.SetActive(false);
        // The cached response is rendered straight away; the response to PageStart's request later
        // replaces it.
        GetVipDataCallBack((uint)CommonCmd.GetVIP, NetworkFrame.NetworkHandler.Instance.GetCmd((uint)CommonCmd.GetVIP).data);

        prePageName = null;
        // Page parameters are read once and then cleared, so a later page does not inherit
        // prePageName.
        VipParams param = Single<UIHelper>.Instance.CurPagePrams as VipParams;
        if(param != null)
        {
            prePageName = param.m_prePageName;
            Single<UIHelper>.Instance.CurPagePrams = null;
        }

    }

    public override void PageStart()
    {
        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request((uint)CommonCmd.GetVIP, arg, GetVipDataCallBack, GetInfoErrorCallback);
    }

    public void Update()
    {
        // First frame only. Clones the hidden template once per static VIP entry, naming the
        // clones item0, item1 and so on, and lets the grid lay them out. Missing references throw
        // an exception instead of building a partial strip.
        if (!begin)
        {
            begin = true;
            bool completed = exp && curLevel && notice && progress && cloneObj && cloneObj.Completed && panel && grid && left && right;
            if (completed)
            {
                origionPos = Vector3.zero;
                cloneObj.gameObject.SetActive(false);
                int count = -1;
           

                foreach (var item in GameCore.NewStaticData.Instance.VipDataList.Values)
                {
                    var newGo = GameObject.Instantiate(cloneObj.gameObject) as GameObject;
                    newGo.SetActive(true);
                    newGo.transform.name = "item" + ++count;
                    newGo.transform.parent = grid.transform;
                    newGo.transform.localPosition = Vector3.zero;
                    newGo.transform.localRotation = Quaternion.identity;
                    newGo.transform.localScale = Vector3.one;

                    var viewItem = newGo.GetComponent<VipViewItemController>();
                    viewItem.Show(item);
                }
                grid.Reposition();
            }
            else
            {
                throw new System.Exception("the VipViewController has not completed");
            }
        }
    }

    private void GetInfoErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    public void Show()
    {
        if(data == null)
        {
            return;
        }
        offset.SetActive(true);

        // data.data[0] is the level, or 0 if the list is empty. nextVip is capped at the last
        // index, so at the top level it equals vip.
        int vip = data.data.Count >= 1 ? data.data[0] : 0;
        int nextVip = Mathf.Min(vip + 1, GameCore.NewStaticData.Instance.VipDataList.Count - 1);

        var cur = GameCore.MyExtensions.GetElement(GameCore.NewStaticData.Instance.VipDataList, vip);
        var next = GameCore.MyExtensions.GetElement(GameCore.NewStaticData.Instance.VipDataList, nextVip);

        curLevel.text = string.Format(NLocalizer.get_single().get_info(9000051), vip);

        if (nextVip == vip)
        {
            progress.sliderValue = 1;
            exp.text = "-/-";
            NLocalizer.get_single().get_element(9000403).SetText(notice);
        }
        else
        {
            // Progress runs from the current level's pay_amount to the next level's, measured with
            // data.data[2]. With amounts 100 and 300 and 160 paid, dif is 60 and all is 200, so
            // the slider shows 0.3 and exp shows 600/2000. The notice gets (300 - 160) * 10 = 1400
            // and the next level.
            float dif = (data.data.Count >= 3 ? data.data[2] : 0) - cur.pay_amount;
            float all = next.pay_amount - cur.pay_amount;
            progress.sliderValue = dif / all;
            exp.text = (dif * 10) + "/" + (all * 10);
            NLocalizer.get_single().get_element(686).SetText(notice, (next.pay_amount - (data.data.Count >= 3 ? data.data[2] : 0)) * 10, nextVip);
        }

        curIndex = vip;
        // Moves the panel left by one cell per level and shifts the clip range the same distance
        // the other way, so the visible window stays put while card curIndex is in view. For
        // example, index 3 with cell width 200 puts the panel at x -600 and the clip x at 600.
        Vector3 movePos = (float)curIndex * Vector3.left * grid.cellWidth;
        panel.gameObject.transform.localPosition = origionPos + movePos;
        Vector4 clipRange = panel.clipRange;
        clipRange.x = -movePos.x;
        panel.clipRange = clipRange;
        // The left button moves to higher levels, so it hides on the last card; the right button
        // hides on card 0.
        left.gameObject.SetActive(curIndex < GameCore.NewStaticData.Instance.VipDataList.Count - 1);
        right.gameObject.SetActive(curIndex > 0);

        // Springing to the position just set only serves to fire onFinished, which re-enables
        // clicks.
        SpringPanel.Begin(panel.gameObject, panel.gameObject.transform.localPosition, springStrength).onFinished = delegate
        {
            waitClick = true;
        };
    }

    public void OnCharge()
    {
        UIManager.UIHandler.Instance.HideControl("VipPage");
        UIManager.UIHandler.Instance.ShowPage("RechargeViewPage", false);
    }

    /// <summary>
    /// Moves one card toward higher levels, measured from the panel's current position. A click
    /// that arrives while a spring is still running is dropped by the waitClick check.
    /// </summary>
    public void OnLeft()
    {
        if (waitClick)
        {
            waitClick = false;
        }
        else
        {
            return;
        }
        this.right.gameObject.SetActive(true);
        curIndex++;
        Vector3 movePos = Vector3.left * grid.cellWidth;
        SpringPanel.Begin(panel.gameObject, panel.gameObject.transform.localPosition + movePos, springStrength).onFinished = delegate
        {
            waitClick = true;
        };
        left.gameObject.SetActive(curIndex < GameCore.NewStaticData.Instance.VipDataList.Count - 1);
    }

    /// <summary>
    /// Mirror of OnLeft: moves one card toward lower levels and hides the right button on card 0.
    /// </summary>
    public void OnRight()
    {
        if (waitClick)
        {
            waitClick = false;
        }
        else
        {
            return;
        }
        this.left.gameObject.SetActive(true);
        curIndex--;
        Vector3 movePos = Vector3.right * grid.cellWidth;
        SpringPanel.Begin(panel.gameObject, panel.gameObject.transform.localPosition + movePos, springStrength).onFinished = delegate
        {
            waitClick = true;
        };
        right.gameObject.SetActive(curIndex > 0);
    }

    /// <summary>
    /// Only gift-pack keys open the popup. The pack is looked up first, and the show callback fills
    /// the popup with its items, title and description.
    /// </summary>
    public void OnDetailInfo(int key)
    {
        StaticDataType type = NewStaticData.Instance.GetType(key);
        if (GameInfo.isItemPack(type))
        {
            var giftGroup = GameCore.MyExtensions.GetElement(GameCore.NewStaticData.Instance.GiftPackList, key);
            UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
            {
                   ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
                   controller.Init().SetItems(giftGroup.items, 1, null, null);
                   controller.Title = NLocalizer.get_single().get_info(9000342);
                   controller.Description = giftGroup.d;
            });
        }
    }

    void GetVipDataCallBack(uint msgId, object msg)
    {
        data = msg as VipItem;
        if (data.tjShow != 1)
        {
            base.transform.Find("Offset/Head/TapJoy").gameObject.SetActive(false);
        }
        else
        {
            base.transform.Find("Offset/Head/TapJoy").gameObject.SetActive(false);
        }

        // A level different from the last one seen asks the top title bar to refresh. A first
        // response at level 0 does not, because curVip starts at 0.
        int vip = data.data.Count >= 1 ? data.data[0] : 0;
        if (vip != curVip)
        {
            if (TopTitleController.Instance != null)
            {
                TopTitleController.Instance.ViewSpecilaItem();
            }
            curVip = vip;
        }
        Show();
    }

    void OnClose()
    {
        UIManager.UIHandler.Instance.HideControl("VipPage");
        // Returns to the page named in the opening parameters, if there was one.
        if (!string.IsNullOrEmpty(prePageName))
        {
            UIManager.UIHandler.Instance.ShowControl(prePageName);
        }
    }
}
