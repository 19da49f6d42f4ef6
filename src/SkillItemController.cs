/*
 * Fills one team skill entry from static skill data and the player's team skill info, and runs its
 * paid upgrade. SetInfo works out the display id, the current level and the locked state into the
 * shared SkillLevel; Upgrade reads them back. Upgrade chooses between a max-level notice, a
 * not-enough-currency dialog and a confirm dialog; only confirmation sends the request, and the
 * reply raises the level, updates the bank and sends the TeamSkillUpgrade event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ResourceLoad;
using NetworkFrame;
using GameCore;
using UIManager;

public class SkillItemController : MonoBehaviour
{
    public UILabel Skill_LV;
	public UILabel Skill_Lock;
	
	public UISprite Skill_Lock_Icon;
	public UISprite Skill_LV_Bg;
	public UISprite Skill_Lock_Bg;
	
	public UISprite Skill_Icon;
	public UISprite Sprite_LV;
	
    public UILabel Skill_Name;

    public UISprite SelectedLight;

    /// <summary>
    /// Set by SetInfo; Upgrade reads it, so SetInfo must run first.
    /// </summary>
    private SkillLevel mSkillLevel = null;
	
	/// <summary>
	/// Cost per current level, multiplied by the skill's a when charged.
	/// </summary>
	List<int> mCost = null;

	public void SetInfo(SkillLevel skillLevel, TeamSkillInfo info)
	{
		// -1 marks a locked skill; Upgrade then shows the lock dialog.
		skillLevel.cur_lv = -1;
		
        skillLevel._id1 = skillLevel._id;
        // th is a flat list of (from, to) pairs: with th {5, 7, 9, 11} and _id 9, _id1 becomes 11.
        // Later matches win, and a trailing odd element is skipped.
        for (int j = 0; j < info.th.Count - 1; j += 2)
        {
            if (info.th[j] == skillLevel._id)
            {
                skillLevel._id1 = info.th[j + 1];
            }
        }

        mCost = NewStaticData.Instance.TeamSkillCostList.data;

        mSkillLevel = skillLevel;

        SpriteHandler.Instance.LoadIcon(NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id)[0].i[0],
            (atlas, sprite) =>
            {
                Skill_Icon.atlas = atlas as UIAtlas;
                Skill_Icon.spriteName = sprite.name;
                Skill_Icon.MakePixelPerfect();
            });
		
		Skill_Name.text = NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id)[0].n;
		
		// Unlocked once the bank level reaches the skill's required lv.
		if (skillLevel.lv <= GameInfo.Bank.lv)
		{	
			{
                Skill_LV_Bg.enabled = true;
                // my2 lists the player's learned team skills; a miss means the skill is unlocked
                // but not yet learned.
                int cur = info.my2.FindIndex((TeamSkill t) => t.i == skillLevel._id);
                if (cur != -1)
                {
                    skillLevel.cur_lv = info.my2[cur].lv;

                    // The maximum shown is the number of level entries for _id1.
                    Skill_LV.text = skillLevel.cur_lv + " / " + NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id1).Count;
                    Skill_Lock_Icon.enabled = false;
                    Skill_Lock_Bg.enabled = false;
                    Skill_Lock.text = string.Empty;

                    // Clamps to the last entry: lv 4 with 3 entries picks index 2.
                    int index = Math.Min(skillLevel.lv, NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id).Count - 1);

                    Skill_Name.text = NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id)[index].n;
                    Skill_Icon.alpha = 1;
                    Skill_Name.alpha = 1;

                    Sprite_LV.enabled = true;
                    Sprite_LV.spriteName = GameInfo.GetSkillLV(skillLevel.cur_lv);
                }
                else
                {
                    // Unlearned skills are shown and charged as level 1.
                    skillLevel.cur_lv = 1;
                    Skill_LV.text = skillLevel.cur_lv + " / " + NewStaticData.Instance.SkillDataList.GetElement(skillLevel._id1).Count;
                    Skill_Lock_Icon.enabled = false;
                    Skill_Lock_Bg.enabled = false;
                    Skill_Lock.text = string.Empty;
                    Skill_Icon.alpha = 1;
                    Skill_Name.alpha = 1;
                }
            }
		}
		else
		{
            Skill_Icon.alpha = 0.5f;
            Skill_Name.alpha = 0.5f;
            
            Skill_LV_Bg.enabled = false;
			Skill_LV.text = string.Empty;
            Skill_Lock_Bg.enabled = false;
            // The lock text names the bank level needed.
            Skill_Lock.text = string.Format(I18N.Get("aaa_lock_skill_text"), skillLevel.lv);
		}
	}

    public SkillLevel GetInfo()
    {
        return mSkillLevel;
    }

    public void Select()
    {
		EventManager.Instance.SendEvent("TeamSkillSelect", gameObject);
    }

	public void Upgrade()
	{
		if (mSkillLevel.cur_lv >= 0)
		{
            // The maximum level is the entry count for _id1, as in the label's maximum; th can
            // remap the skill.
            if (mSkillLevel.cur_lv >= NewStaticData.Instance.SkillDataList.GetElement(mSkillLevel._id1).Count)
			{
				UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
					NLocalizer.get_single().get_element(9000316).get_info(), NLocalizer.get_single().get_element(11208).get_info());
			}
            else if (GameInfo.Bank.yb < mCost[mSkillLevel.cur_lv] * mSkillLevel.a)
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_BuyCoinCancel,
                    NLocalizer.get_single().get_element(9000033).get_info(),
                    string.Format(NLocalizer.get_single().get_element(11206).get_info(), mCost[mSkillLevel.cur_lv] * mSkillLevel.a));
            }
			else
			{
				UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel,
				NLocalizer.get_single().get_element(9000033).get_info(),
				string.Format(NLocalizer.get_single().get_element(11204).get_info(), mCost[mSkillLevel.cur_lv] * mSkillLevel.a),
				(msg)=>{
					// Only the confirm button sends the request; any other result does nothing.
					if (msg == "confirm")
					{
						NetworkArgument param = new NetworkArgument();
						param.AddParam("uid", GameInfo.mUserID.ToString());
						param.AddParam("jid", mSkillLevel._id.ToString());
						
                        NetworkHandler.Instance.Request(10601, param, (msgId, o) =>
                        {
                            iTween.ShakeScale(this.gameObject, new Vector3(0.1f, 0.1f, 0), 1.2f);
                            iTween.ShakeRotation(this.gameObject, new Vector3(0.05f, 0.05f, 0), 1.2f);
						
                            TeamSkillUpgrade msg1 = o as TeamSkillUpgrade;
						
						    // The local level is raised here rather than read back from the reply.
						    mSkillLevel.cur_lv++;
						
						    GameInfo.SetBankInfo(msg1.i1);
						
                            EventManager.Instance.SendEvent<TeamSkillUpgrade>("TeamSkillUpgrade", msg1);

                            // Waits the 1.2 s of the shake before the sound and the new level
                            // text.
                            Single<TimerMgr>.Instance.Wait(1.2f, () =>
						    {
							    if(SoundMgr.get_single() != null)
							    {
								    SoundMgr.get_single().play_se(SeType.UI_SUC, 0.0f);
							    }
							    Skill_LV.text = mSkillLevel.cur_lv + " / " + NewStaticData.Instance.SkillDataList.GetElement(mSkillLevel._id1).Count;
						    	Sprite_LV.spriteName = GameInfo.GetSkillLV(mSkillLevel.cur_lv);
						    	// Hides the level sprite when the new level maps to no sprite
						    	// name.
						    	Sprite_LV.enabled = Sprite_LV.spriteName == string.Empty ? false : true;
						    }
						    );
						
                        }, UpTeamSkillErrorCallback);
					}
				}
				);
			}
		}
		else
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
			NLocalizer.get_single().get_element(9000316).get_info(), 
			string.Format( NLocalizer.get_single().get_element(11205).get_info(),mSkillLevel.lv));
		}
	}
	
    public void Selected(bool selected)
    {
        SelectedLight.enabled = selected;
    }
	
	void UpTeamSkillErrorCallback(uint msgId, object err)
	{
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
	}
}
