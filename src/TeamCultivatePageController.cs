/*
 * Team development hub page: OnEnable passes id to the mask, and SwitchPage opens one of four
 * sub-pages chosen by index.
 */
using UnityEngine;
using NetworkFrame;
using UIManager;
using GameCore;

public class TeamCultivatePageController : MonoBehaviour {

    public MaskerController mask;

    public int id;

    void OnEnable()
    {
        mask.SetInfo(id);
    }

    /// <summary>
    /// Indexes 0 to 3 open the coach training, talent, team skill and synthesis pages; any other
    /// value does nothing.
    /// </summary>
    void SwitchPage(int index)
    {
        switch (index)
        {
            case 0:
                UIHandler.Instance.ShowPage("CoachTrainPage", false);
                break;
            case 1:
                UIHandler.Instance.ShowPage("TalentPage", false);
                break;
            case 2:
                UIHandler.Instance.ShowPage("TeamSkillPage", false);
                break;
            case 3:
                UIHandler.Instance.ShowPage("SynthesisPage", false);
                break;
        }
    }
}
