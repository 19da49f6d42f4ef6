/*
 * Displays a full card. Completed, once every required reference is set, builds a row of ten star
 * sprites from the one template star. Init then fills in the card picture, logo icon, name,
 * position, quality frames, legendary markers, sc value and stars. Init indexes ten stars, so
 * Completed must have returned true before Init runs.
 */
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UnityEngine;

public class FlagmentShowCardController : MonoBehaviour {

    public UILabel point;

    public UISprite star;
    public UISprite bottom;
    public UISprite back;
    public UITexture front;
    public UISprite logo;

    public UILabel name1;
    public UILabel pos;

    public GameObject legendary;
    public GameObject legendary1;

    private List<UISprite> m_star_list = new List<UISprite>();

    /// <summary>
    /// Each read that returns true appends the template and nine new clones to the star list, so a
    /// second read adds another ten stars. The template is moved 40 units along negative z, and the
    /// clones sit 25 units apart on x, up to 225 units past it.
    /// </summary>
    public bool Completed
	{
		get
		{
            bool completed = star && bottom && back && front && logo && name1 && point && pos && legendary;

            if (completed)
            {
                m_star_list.Add(star);

                star.enabled = false;
                star.transform.parent = bottom.transform.parent;
                star.transform.localPosition = star.transform.localPosition + new Vector3(0, 0, -40f);

                for (int i = 1; i < 10; i++)
                {
                    GameObject go = Instantiate(star.gameObject) as GameObject;
                    go.transform.parent = star.transform.parent;
                    go.transform.localScale = star.transform.localScale;
                    go.transform.localPosition = star.transform.localPosition + new Vector3(25 * i, 0, 0);
                    m_star_list.Add(go.GetComponent<UISprite>());
                }

                legendary.gameObject.SetActive(false);
                legendary1.gameObject.SetActive(false);
            }

            return completed;
		}
	}

    public void Init(CommonCardData _card, LayoutPosition _type, int _logo, int _x, int _s, int _lv)
    {
        legendary.gameObject.SetActive(false);
        legendary1.gameObject.SetActive(false);

        TextureHandler.Instance.LoadCard(_card.i[_x].ToString(), tex_load);

        SpriteHandler.Instance.LoadIcon(_logo.ToString(),logo_load);
        
        name1.text = _card.n;

        pos.text = GameInfo.GetLayoutName(_type);

        bottom.spriteName = GameInfo.GetCardBottomQuality(_card.q);
        back.spriteName = GameInfo.GetCardBackQuality(_card.q,0);
         
        // Red is tested first, so a red card shows only the first legendary marker; other
        // qualities at or above silver show the second.
        if (_card.q == (int)ItemQuality.Iq_Red)
        {
            legendary.gameObject.SetActive(true);
        }
        else if (_card.q >= (int)ItemQuality.Iq_Silver)
        {
            legendary1.gameObject.SetActive(true);
        }
    
        // The first _s stars are filled, the rest up to the card's maximum are dark, and the
        // remainder are hidden. With _s = 3 and a maximum of 5, stars 0–2 are filled, 3–4 are dark
        // and 5–9 are hidden.
        for (int i = 0; i < 10; ++i)
        {
            if (i < _s)
            {
                m_star_list[i].enabled = true;
                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcard_star"));
            }
            else if (i < GameInfo.get_card_max_star(_card,_x))
            {
                m_star_list[i].enabled = true;
                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcar_starblack"));
            }
            else
            {
                m_star_list[i].enabled = false;
            }
        }
        point.text = _card.sc.ToString();
    }
    
	/// <summary>
	/// The _x, _s and _lv arguments are ignored; the values stored on the network card are passed
	/// instead.
	/// </summary>
	public void Init(NetworkFrame.Card _card,LayoutPosition _type, int _logo, int _x, int _s, int _lv)
	{
		Init (_card.card, _type, _logo, _card.x, _card.s, _card.lv);
	}
    
	void tex_load(Texture2D _tex)
	{
		front.mainTexture = _tex;
	}
	void logo_load(UIAtlas _atals, UIAtlas.Sprite _logo)
	{
		logo.atlas = _atals;
		logo.spriteName = _logo.name;
		logo.MakePixelPerfect();
		// Halves the logo after it has been sized to its sprite's pixel size.
		logo.transform.localScale *= 0.5f;
	}
}
