/*
 * Shows one skill slot. SetInfo first leaves only the empty background visible. For a non-null
 * skill it loads the icon named by the skill's first icon id, and once an atlas arrives it swaps
 * the background for the icon and writes the level if a Level label is set. A null skill, or a
 * load that returns no atlas, leaves just the background.
 */
using UnityEngine;
using UIManager;
using NetworkFrame;
using ResourceLoad;

public class SkillUnitController : MonoBehaviour {

    public UISprite SkillBg;
    public UISprite SkillQuality;
    public UISprite SkillIcon;
    public UILabel  Level;
	// Use this for initialization
	void Start () {
  
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable()
    {

    }

    public void DragEnable(bool isDrag)
    {
        // Turns dragging on or off through the UIDragPanelContents component on the same object.
        GetComponent<UIDragPanelContents>().enabled = isDrag;
    }

    public void SetInfo(NetworkFrame.CommonSkillData skill)
    {
        SkillIcon.enabled = false;
        SkillQuality.enabled = false;
        SkillBg.enabled = true;
        if (skill != null)
        {
            SpriteHandler.Instance.LoadIcon(skill.i[0].ToString(), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
            {
                if (atlas != null)
                {
                    SkillIcon.enabled = true;
                    SkillQuality.enabled = false;
                    SkillIcon.atlas = atlas;
                    SkillIcon.spriteName = sprite.name;
                    SkillIcon.MakePixelPerfect();
                    SkillBg.enabled = false;

                    if (Level != null)
                    {
                        Level.text = "Lv." + skill.lv;
                    }


                }
            });
        }
    }
}
