/*
 * Shows one skill slot. SetInfo fills the name, description and icon from static skill data:
 * learned skills appear in yellow at full alpha, and unlearned or skipped ones appear in grey at
 * level 1 with alpha 0.3. OnOpen and OnClose play the detail scale and close rotation tweens
 * forward or back, and OnDisable resets them; all three return early while the slot is empty,
 * which is the initial state and the state after a null skill.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;

public class PlayerSkillUnitController : MonoBehaviour {

  public TweenRotation close;

  public TweenScale detail;

  public UISprite TitleBg;

  public UILabel SkillName;

  public UISprite SkillIcon;

  public UILabel Des;
  public UISprite frontBg;

  private bool isEmpty = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public void OnOpen()
  {
    if (isEmpty) {
      return;
    }

    detail.Play(true);
    close.Play(true);
  }

  public void OnClose()
  {
    if (isEmpty) {
      return;
    }

    detail.Play(false);
    close.Play(false);
  }

  public void OnDisable()
  {
    if (isEmpty) {
      return;
    }

    detail.ResetOriginal();
    close.ResetOriginal();
  }

  public void SetInfo(Skill skill, int index, bool openHubiSkill, bool isSkip = false)
  {
    if (skill == null) {
      SkillName.text = Utility.GreyColor(NLocalizer.get_single().get_info(27009));
      TitleBg.spriteName = "Player-attributes_tit_backgroundno01";
      isEmpty = true;
      return;
    }
    isEmpty = false;
    // The openHubiSkill flag raises both the shown level and the data row index by one.
    int _equip = openHubiSkill ? 1 : 0;

    // For a learned skill the data row is lv - 1 + _equip; for example, lv 2 with openHubiSkill
    // shows LV. 3 and reads row 2.
    if (skill.lv > 0 && !isSkip) {
      TitleBg.spriteName = "Player-attributes_tit_background001";
      
      // Each slot index reads config entry index*2+5 (slot 0 reads entry 5, slot 1 reads entry 7);
      // a positive value is appended in parentheses using localized format 53259.
      int _nextAwake = GameCore.NewStaticData.Instance.SystemQualityList[4].config[index*2+5];

      Debug.Log(">>>>>>>>>>>skill.lv:" + skill.lv);
      Debug.Log(">>>>>>>>>>>NewStaticData.Instance.SkillDataList.GetElement(skill.i):" + NewStaticData.Instance.SkillDataList.GetElement(skill.i).Count);

      if (_nextAwake > 0) {
        SkillName.text = Utility.YellowColor("LV. " + (skill.lv + _equip) + "  " + NewStaticData.Instance.SkillDataList.GetElement(skill.i)[skill.lv - 1 +_equip].n + " (" + NLocalizer.get_single().get_format_info(53259,_nextAwake) + ")");
      } else {
        SkillName.text = Utility.YellowColor("LV. " + (skill.lv + _equip) + "  " + NewStaticData.Instance.SkillDataList.GetElement(skill.i)[skill.lv - 1 +_equip].n);
      }
      Des.text = Utility.YellowColor(NewStaticData.Instance.SkillDataList.GetElement(skill.i)[skill.lv - 1 + _equip].d);
      SkillIcon.alpha = 1.0f;
    } else {
      // In this branch the skill is unlearned or isSkip is set, so row 0 is always shown as LV. 1
      // in grey.
      TitleBg.spriteName = "Player-attributes_tit_backgroundno01";
      
      int _nextAwake = GameCore.NewStaticData.Instance.SystemQualityList[4].config[index*2+5];
      
      if (_nextAwake > 0) {
        SkillName.text = Utility.GreyColor("LV. 1  " + NewStaticData.Instance.SkillDataList.GetElement(skill.i)[0].n + " (" + NLocalizer.get_single().get_format_info(53259,_nextAwake) + ")");
      } else {
        SkillName.text = Utility.GreyColor("LV. 1  " + NewStaticData.Instance.SkillDataList.GetElement(skill.i)[0].n);
      }

      Des.text = Utility.GreyColor(NewStaticData.Instance.SkillDataList.GetElement(skill.i)[0].d);

      SkillIcon.alpha = 0.3f;
    }

    int _i;
    // The icon id is the first entry of row 0's i list when that list is non-empty; otherwise it
    // falls back to skill.i itself.
    if (NewStaticData.Instance.SkillDataList.GetElement(skill.i)[0].i != null && NewStaticData.Instance.SkillDataList.GetElement(skill.i)[0].i.Count > 0) {
       _i = NewStaticData.Instance.SkillDataList.GetElement(skill.i)[0].i[0];
    } else {
      _i = skill.i;
    }

    // The icon loads asynchronously, and the callback applies whichever atlas and sprite arrive.
    ResourceLoad.SpriteHandler.Instance.LoadIcon(_i, delegate(UIAtlas atlas,UIAtlas.Sprite sprite) {
      SkillIcon.atlas = atlas;
      SkillIcon.spriteName = sprite.name;
      SkillIcon.MakePixelPerfect();
    });
  }
}
