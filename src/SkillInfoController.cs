/*
 * Fills a skill detail panel from a CommonSkillData and chooses which action buttons appear for a
 * given ControlStyle. SetInfo stores the skill, writes its labels through localized format
 * strings, and sets the icon in a callback from the sprite handler. Each button handler opens
 * another page and then hides this control by name.
 */
using UnityEngine;
using NetworkFrame;
using UIManager;

public class SkillInfoController : MonoBehaviour
{
    public UILabel LabelTitle;
    public UILabel Labelname;
    public UILabel LabelLv;
    public UILabel Attribute;
    public UILabel Description;
    public UISprite ItemIcon;
    public GameObject BtnStrengthen;
    public GameObject BtnUpgrade;
    public GameObject BtnSwitch;

    public GameObject BtnClose;

    private CommonSkillData mCommonSkill;
    void Start()
    {

    }

    void Update()
    {

    }
    public void SetInfo(CommonSkillData skill, ControlStyle style)
    {
        mCommonSkill = skill;
        // Buttons are set before the null check, so a null skill still updates them but leaves the
        // labels and icon unchanged. A style other than these three leaves every button as it was.
        if (style == ControlStyle.CS_SKILL)
        {
            this.BtnStrengthen.SetActive(true);
            this.BtnSwitch.SetActive(false);
            this.BtnClose.SetActive(true);
        }
        else if (style == ControlStyle.CS_SCAN)
        {

            this.BtnStrengthen.SetActive(false);
            this.BtnSwitch.SetActive(false);
            this.BtnClose.SetActive(false);
        }
        else if (style == ControlStyle.CS_SWITCH)
        {
            this.BtnClose.SetActive(false);
            this.BtnSwitch.SetActive(true);
            this.BtnStrengthen.SetActive(true);
        }
        if (skill == null)
        {
            return;
        }


        this.Labelname.text = string.Format(NLocalizer.get_single().get_info(21006), mCommonSkill.n);
        this.LabelLv.text = string.Format(NLocalizer.get_single().get_info(21004), mCommonSkill.lv);

        string attrStr = string.Empty;

        this.Attribute.text = string.Format(NLocalizer.get_single().get_info(21007), attrStr);
        this.Description.text = string.Format(NLocalizer.get_single().get_info(21005), mCommonSkill.d);

        // The first entry of i is the icon key when that list has entries; otherwise _id is used.
        ResourceLoad.SpriteHandler.Instance.LoadIcon(
            mCommonSkill.i != null && mCommonSkill.i.Count>0?mCommonSkill.i[0]: mCommonSkill._id,
            delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
            {
                // Runs when the sprite handler returns the atlas and sprite. MakePixelPerfect then
                // resizes the widget to the sprite's pixel size.
                this.ItemIcon.atlas = atlas;
                this.ItemIcon.spriteName = sprite.name;
                this.ItemIcon.MakePixelPerfect();
            });
    }

    private void OnStrengthen()
    {
        UIHandler.Instance.ShowPage("EquipStrengthenPage", delegate(GameObject page)
        {

        });
        // The next page is requested before this panel hides itself.
        this.OnClose();
    }

    private void OnUpgrade()
    {
        UIHandler.Instance.ShowPage("EquipStrengthenPage", delegate(GameObject page)
        {

        });
        this.OnClose();
    }

    private void OnSwitch()
    {
        UIHandler.Instance.ShowPage("EquipListPage", delegate(GameObject page)
        {

        });

        this.OnClose();
    }

    private void OnClose()
    {
        // Every handler closes the panel through this single call by its control name.
        UIHandler.Instance.HideControl("SkillInfoControl");
    }
}
