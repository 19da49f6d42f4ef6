/*
 * Shows one collection-reward row: a progress bar, a claim button that appears once progress is
 * full, and a click key identifying the reward.
 */
using UnityEngine;

public class CardCollectBalanceItemController : MonoBehaviour
{

    public UISlider progress;

    public UIButton acceptReward;

    public UIButtonKeyMessage keyMessage;



    public bool Completed
    {
        get
        {
            return progress && acceptReward && keyMessage;
        }
    }


    public void Show(int current, int total, int id)
    {
        // Uses float division: 3 of 5 gives 0.6. A total of 0 yields an infinite or NaN value
        // rather than an exception.
        progress.sliderValue = (float)current / total;

        // The claim button appears once current reaches total, including when current is past
        // total.
        acceptReward.gameObject.SetActive((current >= total));

        keyMessage.key = id;

    }
}
