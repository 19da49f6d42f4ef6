/*
 * Sends a typed code to the server under the mgm parameter. An empty code shows a localized prompt
 * and sends no request, and a failure shows the server's message. On success it shows the granted
 * items, adds them to the local inventory, and has the benefits page reset its grid.
 */
using UnityEngine;
using NetworkFrame;
using UIManager;

public class MgmInputer : MonoBehaviour {

    public UILabel Title;
    public UILabel Info;
    public UILabel Label_Btn;
    public GameObject Btn;
    public GameObject BtnInput;

    private int type;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void Awake()
    {
        
    }

    void OnDestroy()
    {
        
    }

    void CodeInput(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,null, NLocalizer.get_single().get_info(53030));
            return;
        }
        NetworkFrame.NetworkArgument datas = new NetworkFrame.NetworkArgument();
        datas.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        datas.AddParam("mgm", code);

        // The reply goes to CodeReceiveSuccess or CodeReceiveFailed.
        NetworkFrame.NetworkHandler.Instance.Request(161002U, datas, CodeReceiveSuccess, CodeReceiveFailed);
    }


    void CodeReceiveSuccess(uint msgId, object msg)
    {
        NetworkFrame.MsgMgmAwardResult _mmi = (NetworkFrame.MsgMgmAwardResult)msg;

        // The display list is built here, before AddItems below changes the local inventory.
        System.Collections.Generic.List<NetworkFrame.AttElement> _i1 = GameCore.GameInfo.GetAddedBankInfo(_mmi.i1);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
        {
            ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
            controller.Init().SetItems(_i1,
                                       _mmi.i2,
                                       _mmi.cards,
                                       null, 
                                       null);
            obj.transform.localPosition = Vector3.forward * -100;
        });
        GameCore.GameInfo.AddItems(_mmi.i1, _mmi.i2, _mmi.cards);

        // The benefits page stays open; only its grid is reset.
        BenefitsPageController.get_single().close_mgm();
    }

    void CodeReceiveFailed(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }

}
