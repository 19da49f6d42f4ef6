/*
 * Fills a player detail panel with the player's quality-coloured name, star count and level, plus
 * an optional skill icon, name and level. set_info stores the player. Each later OnEnable starts
 * an asynchronous portrait load for that player. The two callbacks assign the loaded texture and
 * atlas sprite when the loads finish.
 */
using GameCore;
using UnityEngine;

public class MatchDetailPlayerShower : MonoBehaviour
{
	private meltania.NPlayer m_player;

	public UISprite m_skill_sprite;

	public UILabel m_skill_name;

	public UILabel m_skill_lv;

	public UILabel m_name;

	public UILabel m_star;

	public UILabel m_lv;

	public UITexture m_pro;

	public UISprite m_mark1;

	public UISprite m_mark2;

	public UISprite m_skill_back;

	public UISprite m_skill_name_back;

	public void set_info(meltania.NPlayer _p, int _skill_id, int _skill_lv)
	{
		this.m_player = _p;
		// The name is wrapped in a colour prefix from the quality value and closed with "[-]",
		// which ends the NGUI colour markup.
		this.m_name.text = Utility.GetQualityColorStr((Utility.QualityColor)_p.get_quality()) + _p.get_name() + "[-]";
		UILabel starLabel = this.m_star;
		int num = _p.get_star();
		starLabel.text = num.ToString();
		UILabel levelLabel = this.m_lv;
		string str = "LV. ";
		int num2 = _p.get_level();
		levelLabel.text = str + num2.ToString();
		// A skill id of zero or less blanks the skill texts and hides both skill backgrounds, but
		// leaves the skill icon sprite as it was.
		if (_skill_id > 0)
		{
			// Only the first entry listed for the skill id is read, and its first i value is
			// passed on as the icon id.
			NetworkFrame.CommonSkillData skillData = NewStaticData.Instance.SkillDataList.GetElement(_skill_id)[0];
			int iconId = skillData.i[0];
			ResourceLoad.SpriteHandler.Instance.LoadIcon(iconId, new ResourceLoad.AtlasLoadedCallBack(this.skill_del));
			this.m_skill_name.text = NewStaticData.Instance.SkillDataList[_skill_id][0].n;
			this.m_skill_lv.text = "Lv. " + _skill_lv;
			this.m_skill_back.enabled = (this.m_skill_name_back.enabled = true);
		}
		else
		{
			this.m_skill_name.text = string.Empty;
			this.m_skill_lv.text = string.Empty;
			this.m_skill_back.enabled = (this.m_skill_name_back.enabled = false);
		}
	}

	private void OnEnable()
	{
		// The portrait loads only when set_info has run before the component is enabled, so
		// calling set_info on an already enabled panel changes no portrait until the next enable.
		if (this.m_player != null)
		{
			int cardId = this.m_player.get_card_id();
			ResourceLoad.TextureHandler.Instance.LoadPortrait(cardId.ToString(), new ResourceLoad.TextureLoadedCallBack(this.tex_load));
		}
	}

	private void tex_load(Texture2D _tex)
	{
		this.m_pro.mainTexture = _tex;
		// A null texture hides the texture widget instead of drawing it empty.
		if (_tex != null)
		{
			this.m_pro.enabled = true;
		}
		else
		{
			this.m_pro.enabled = false;
		}
	}

	private void skill_del(UIAtlas atlas, UIAtlas.Sprite sprite)
	{
		this.m_skill_sprite.atlas = atlas;
		this.m_skill_sprite.spriteName = sprite.name;
	}
}
