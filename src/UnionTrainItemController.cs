/*
 * Displays one union training skill cell and reports its next upgrade. SetInfo and UpdateInfo
 * store the skill, selection and level, then call Refresh. Refresh caps the level at the union's
 * training limit, shows the level, progress fill and effect text, and passes the next level's
 * effect text and cost to UnionTrainPageController.
 */
using GameCore;
using System;
using System.Linq;
using UnityEngine;

public class UnionTrainItemController : MonoBehaviour
{
    #region UI数据
    public UILabel LevelLabel;
    public UILabel NameLabel;
    public UILabel TipsLabel;
    public UISprite SelectSprite;
    public UISprite BackSprite;
    public UISprite IconSprite;
    public UIFilledSprite LevelNormalSprite;
    public UIFilledSprite LevelMaxSprite;
    public UIButtonKeyMessage BtnKeyMsg;

    #endregion

    #region public
    #endregion

    #region private
    private NetworkFrame.StaticUnionSkillInfo mSkillInfo;
    private int mLevel;
    private bool mSelected;
    #endregion

    #region function
    public NetworkFrame.StaticUnionSkillInfo SkillInfo { get { return mSkillInfo; } }
    public int Level { get { return mLevel; } set { mLevel = value; } }

    void Awake()
    {

    }
    void Update() { }
    void Start()
    {

    }
    void OnEnable()
    {

    }
    void OnDisable()
    {

    }

    public void SetInfo(NetworkFrame.StaticUnionSkillInfo info, GameObject go, int index, bool select, int level)
    {
        mSkillInfo = info;
        BtnKeyMsg.target = go;
        BtnKeyMsg.key = index;
        mSelected = select;
        mLevel = level;

        Refresh();
    }

    /// <summary>
    /// A negative level, the default, keeps the stored level and changes only the selection.
    /// </summary>
    public void UpdateInfo(bool select, int level = -1)
    {
        mSelected = select;
        if (level >= 0)
        {
            mLevel = level;
        }
        Refresh();
    }

    public void Refresh()
    {
        // The shown level and maximum are both capped by xunlian_lv of the union's level; for
        // example, level 7, qh 10 and a cap of 5 show 5/5 with a full bar.
        int level = Mathf.Min(mLevel, NewStaticData.Instance.UnionLevel.data[UnionInfo.get_level()].xunlian_lv);
        int maxLevel = Mathf.Min(mSkillInfo.qh, NewStaticData.Instance.UnionLevel.data[UnionInfo.get_level()].xunlian_lv);

        float value = level * 1f / maxLevel;

        string tips = string.Empty;
        foreach (NetworkFrame.StaticUnionSkillEffectInfo effect in mSkillInfo.e)
        {
            if (effect.a[0] > 0)
            {
                if (level > 0)
                {
                    // Effect value is the base plus i for each level above the first; for example,
                    // base 10, step 2 and level 3 give 14. Level 0 shows 0, and effects with a
                    // non-positive base are skipped.
                    tips += string.Format(effect.n, effect.a[0] + effect.i * (level - 1));
                }
                else
                {
                    tips += string.Format(effect.n, 0);
                }
            }
        }

        SelectSprite.enabled = mSelected;
        BackSprite.enabled = !mSelected;
        NameLabel.text = mSkillInfo.n;
        LevelLabel.text = string.Format(NLocalizer.get_single().get_info(9010097), level, maxLevel);
        TipsLabel.text = tips;
        IconSprite.spriteName = mSkillInfo.i[0].ToString();

        if (value < 1f)
        {
            LevelNormalSprite.enabled = true;
            LevelNormalSprite.fillAmount = value;
            LevelMaxSprite.enabled = false;
        }
        else
        {
            LevelNormalSprite.enabled = false;
            LevelMaxSprite.enabled = true;
        }

        // Compared with the skill's own qh rather than the capped maximum, so a skill held down by
        // the union cap is not reported as maxed.
        bool isLevelMax = level == mSkillInfo.qh;

        string nextTip = String.Empty;
        var nextLevel = Mathf.Min(level + 1, mSkillInfo.qh);
        // Next cost is the base cost plus ex for each level above the first; for example, base
        // 100, ex 20 and next level 4 give 160. At qh, the cost and effect of level qh are
        // repeated.
        var nextCost = mSkillInfo.cost[0].a + (nextLevel - 1) * mSkillInfo.ex;
        foreach (NetworkFrame.StaticUnionSkillEffectInfo effect in mSkillInfo.e)
        {
            if (effect.a[0] > 0)
            {
                if (nextLevel > 0)
                {
                    nextTip += string.Format(effect.n, effect.a[0] + effect.i * (nextLevel - 1));
                }
                else
                {
                    nextTip += string.Format(effect.n, 0);
                }
            }
        }

        UnionTrainPageController.get_single().UpdateUpgradeInfo(isLevelMax, mSkillInfo.n, nextTip, nextCost);
    }

    #endregion
}
