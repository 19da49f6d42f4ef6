/*
 * Fills the result view from a bracket. The eight starting teams are extended with the winners of
 * each played round, and the latest winner and the runner-up get name and level labels. Reward
 * slots are filled from GameInfo's magic_str pairs, and a clipped progress bar grows with the
 * level reached. Completed lets GoldCupPageController refuse to start when a reference is
 * unassigned.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
 
public class GoldCupResultViewController : Page
{
    public UILabel level1;
    public UILabel name1;
    public UILabel level2;
    public UILabel name2;
    public List<GameObject> reward;
    public GameObject goBack;
    public GameObject selectCard;
    public UIPanel progress;

    public bool Completed
    {
        get
        {
            return level1 && name1 && level2 && name2 && goBack && selectCard && progress;
        }
    }

    public void Show(MatchDataList data, int level)
    {
        if (this.gameObject.activeSelf == false)
        {
            this.gameObject.SetActive(true);
        }
        UIManager.UIHandler.Instance.SwitchBG("Bg20",isAnim);
        List<int> data1 = data.data.m.s;
        List<TeamChance> c1 = data.data.m.m;
        List<TeamChance> c = new List<TeamChance>();
        // c holds the eight starting teams at 0..7. Scores 2j and 2j+1 belong to teams c[2j] and
        // c[2j+1], and each round's winners are appended: first 8..11, then 12..13, then 14.
        for (int j = 0; j < 8; j++)
        {
            c.Add(c1[j]);
        }

        if (data1[7] != 0 || data1[6] != 0)
        {
            for (int j = 0; j < 4; j++)
            {
                int a = j * 2;
                // Ties go to the second team of the pair; for example, scores 2 and 2 pick c[a +
                // 1].
                TeamChance t = data1[a] > data1[a + 1] ? c[a] : c[a + 1];
                c.Add(t);
            }
        }

        if (data1[11] != 0 || data1[10] != 0)
        {
            for (int j = 0; j < 2; j++)
            {
                int a = 8 + j * 2;
                TeamChance t = data1[a] > data1[a + 1] ? c[a] : c[a + 1];
                c.Add(t);
            }
        }

        if (data1[13] != 0 || data1[12] != 0)
        {
            for (int j = 0; j < 1; j++)
            {
                int a = 12 + j * 2;
                TeamChance t = data1[a] > data1[a + 1] ? c[a] : c[a + 1];
                c.Add(t);
            } 
        }
        
        // The last entry is the latest winner, shown as first. Second is the final loser once the
        // final is played, otherwise the team appended just before the winner.
        TeamChance first = c[c.Count - 1];
        TeamChance second = c.Count == 15 ? (data1[12] > data1[13] ? c[13] : c[12]) : c[c.Count - 2]; 
 
        level1.text = "Lv." + GameInfo.get_level_frome_exp(first.ex);
        name1.text = first.n;

        level2.text = "Lv." + GameInfo.get_level_frome_exp(second.ex);
        name2.text = second.n;

        for (int i = 0; i < reward.Count; i++)
        {
            reward[i].SetActive(false);
        }
        int k = 0;
        // Reads magic_str as id, amount pairs; stopping at Count - 1 keeps i + 1 in range. k fills
        // the reward slots in order, skipping ids that UnionMgr says not to show, until the slots
        // run out.
        for (int i = 0; i < GameInfo.mRewardInfo.magic_str.Count - 1; i+=2)
        {
            if (k >= reward.Count)
            {
                break;
            }

            if (Single<UnionMgr>.Instance.NeedShowIconInResult(NewStaticData.Instance.GetIconID(GameInfo.mRewardInfo.magic_str[i])))
            {
                reward[k].SetActive(true);
                reward[k].transform.Find("Text").GetComponent<UILabel>().text = "x " + GameInfo.mRewardInfo.magic_str[i + 1].ToString();
                reward[k].transform.Find("Item").GetComponent<UISprite>().spriteName = NewStaticData.Instance.GetIconID(GameInfo.mRewardInfo.magic_str[i]).ToString();
                reward[k].transform.Find("Item").GetComponent<UISprite>().MakePixelPerfect();
                ++k;
            }
        }
        Vector4 r = progress.clipRange;
        // The clip height is 500 split into thirds: level 0 gives about 166.7, level 1 about 333.3
        // and level 2 the full 500.
        r.w = 500f * (level + 1) / 3f;
        progress.clipRange = r;

        // Level 2 offers card selection in place of the go-back button.
        goBack.SetActive(level != 2);
        selectCard.SetActive(level == 2);
    }
    void OnEnable()
    {
        UIManager.UIHandler.Instance.HideControl("TopTitleControl");
    }
    void OnDisable()
    {
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
    }
}
