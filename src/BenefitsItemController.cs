/*
 * Controls one row of the benefits list, set up by SetInfo from a promotion-code entry. Entries
 * with fn below 100 show a text input whose submit sends the typed code; others show a button that
 * sends a stored account ID as the code. Both paths use the same request with fn as thetype. On
 * success the reward is shown, added to the local inventory, the VIP value is updated when
 * present, and the benefits page closes.
 */
using UnityEngine;
using NetworkFrame;
using UIManager;
using GameCore;

public class BenefitsItemController : MonoBehaviour {
    public UILabel Title;
    public UILabel Info;
    public UILabel Label_Btn;
    public GameObject Btn;
    public GameObject BtnInput;

    /// <summary>
    /// Holds the current entry's fn. It chooses between the input and the button and is sent as
    /// thetype.
    /// </summary>
    private int type;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void Awake()
    {
        // Pairs with the removal in OnDestroy, so the submit handler is dropped with this object.
        BtnInput.GetComponent<UIInput>().onSubmit += CodeInput;
    }

    void OnDestroy()
    {
        BtnInput.GetComponent<UIInput>().onSubmit -= CodeInput;
    }

    /**礼品兑换码*/
    void CodeInput(string code)
    {
        // An empty submit shows a localized prompt and sends no request.
        if (string.IsNullOrEmpty(code))
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,null, NLocalizer.get_single().get_info(53030));
            return;
        }
        NetworkFrame.NetworkArgument datas = new NetworkFrame.NetworkArgument();
        datas.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        datas.AddParam("thetype", type.ToString());
        datas.AddParam("code", code);
        NetworkFrame.NetworkHandler.Instance.Request(11100U, datas, CodeReceiveSuccess, CodeReceiveFailed);
    }

    public void SetInfo(NetworkFrame.PromotionCodeData codedata )
    {
        Title.text = codedata.title;
        Info.text = codedata.d;
        Label_Btn.text = codedata.btn;
        type = codedata.fn;
        // The threshold is 100. For example, fn 5 shows the input, while fn 120 shows the button
        // and clears text left in the input, since rows are reused when the page refills.
        if(type < 100)
        {
            Btn.SetActive(false);
            BtnInput.SetActive(true);
        }
        else
        {
            Btn.SetActive(true);
            BtnInput.SetActive(false);
            BtnInput.GetComponent<UIInput>().text = string.Empty;
        }
    }
    /// <summary>
    /// The button path sends the same request as CodeInput, but the code is the stored account ID,
    /// not typed text.
    /// </summary>
    void OnReceive()
    {
        NetworkFrame.NetworkArgument datas = new NetworkFrame.NetworkArgument();
        datas.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        datas.AddParam("thetype", type.ToString());
        datas.AddParam("code", Mobage.MobageInfo.mMobabgeID );
      
        NetworkFrame.NetworkHandler.Instance.Request(11100U, datas, ReceiveSuccess, ReceiveFailed);

    }
    void CodeReceiveSuccess(uint msgId, object msg)
    {
        // The as cast gives null for an unexpected reply type.
        NetworkFrame.RewardData reward = msg as NetworkFrame.RewardData;
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
        {
            ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
            controller.Init().SetItems(GameCore.GameInfo.GetAddedBankInfo(reward.i1),
                                        reward.i2,
                                        reward.cards,
                                        null, 
                                        null).Description = NLocalizer.get_single().get_info(53021);
        });
        // Adds the reward to the local copy so counts change without another request.
        GameCore.GameInfo.AddItems(reward.i1, reward.i2, reward.cards);

        // The first vip entry becomes the bank's VIP value, and the whole list goes to
        // ActiveTaskMgr.
        if (reward.vip != null && reward.vip.Count >= 1) {
            GameCore.GameInfo.Bank.vip = reward.vip[0];
            ActiveTaskMgr.Instance.RechargeChanged(reward.vip);
        }

        // Cleared before the page closes so the reused row starts empty.
        BtnInput.GetComponent<UIInput>().text = string.Empty;
        BenefitsPageController.get_single().OnClose();
    }
    
    void CodeReceiveFailed(uint msgId, object err)
    {
        // Shows the server's message and leaves the typed code in the input for correction, unlike
        // ReceiveFailed, which clears it.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,null, ( err as ErrMessage ).msg );
    }

    void ReceiveSuccess(uint msgId, object msg)
    {
        NetworkFrame.RewardData reward = msg as NetworkFrame.RewardData;
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
        {
            ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
            controller.Init().SetItems(GameCore.GameInfo.GetAddedBankInfo(reward.i1),
                                        reward.i2,
                                        reward.cards,
                                        null, 
                                        null).Description = NLocalizer.get_single().get_info(53021);
        });
        GameCore.GameInfo.AddItems(reward.i1, reward.i2, reward.cards);
        BtnInput.GetComponent<UIInput>().text = string.Empty;

        if (reward.vip != null && reward.vip.Count >= 1)
        {
            GameCore.GameInfo.Bank.vip = reward.vip[0];
            ActiveTaskMgr.Instance.RechargeChanged(reward.vip);
        }

        BenefitsPageController.get_single().OnClose();
    }

    void ReceiveFailed(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
        BtnInput.GetComponent<UIInput>().text = string.Empty;
    }


}
