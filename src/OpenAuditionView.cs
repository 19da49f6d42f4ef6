/*
 * Copies the reward message from the bound model into its label.
 */
using UnityEngine;

public class OpenAuditionView : GUIView<OpenAuditionRewardModel> {

    public UILabel RewardMsg;

	public override void SyncDataToUI()
    {
        RewardMsg.text = _data.RewardMsg;
	}
}
