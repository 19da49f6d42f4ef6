/*
 * Draws one face-down card slot for the selection page. The Completed getter checks that all
 * references are set and, when they are, builds the ten star sprites that Init later indexes. Init
 * loads the card art and logo asynchronously and sets the name, position, quality sprites and
 * stars. HideCard and ShowCard toggle the offset object that holds the face, and the ShowFx
 * methods play the UIAnimation effects.
 */
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using ResourceLoad;
using GameCore;
public class SelectCardShower : MonoBehaviour
{
    /// <summary>
    /// Filled by the Completed getter. Init reads entries 0 to 9, so Completed must be read before
    /// Init.
    /// </summary>
    private List<UISprite> m_star_list = new List<UISprite>();

    public GameObject offset;

    public UILabel point;
    public UISprite star;
    public UISprite bottom;
    public UISprite back;
    public UITexture front;
    public UISprite logo;
    public UILabel name1;
    public UILabel pos;
    public UIAtlas base_atlas;
    public UIAnimation inner;
    public UIAnimation outer;
    public UIAnimation conner;
    public UIAnimation conner1;

    public GameObject legendary;
    public GameObject legendary1;
    public GameObject gotted;

    public bool Completed
    {
        get
        {
            // offset and legendary1 are used below but are not part of this check.
            bool completed = star
                           && bottom
                           && back
                           && front
                           && logo
                           && name1
                           && point
                           && pos
                           && base_atlas
                           && inner
                           && outer
                           && conner
                           && conner1
                           && legendary
                           && gotted;

            // Reading the property has side effects. Each read that succeeds adds ten more stars
            // to the list and spawns nine more clones.
            if (completed)
            {
                m_star_list.Add(star);
                star.enabled = false;
                // The template star is moved under bottom's parent and brought 40 units toward the
                // camera. The clones copy that position.
                star.transform.parent = bottom.transform.parent;
                star.transform.localPosition += new Vector3(0f, 0f, -40f);
                //create star
                for (int i = 1; i < 10; i++)
                {
                    var temp = Instantiate(star.gameObject) as GameObject;
                    temp.transform.parent = star.transform.parent;
                    temp.transform.localScale = star.transform.localScale;
                    // The clones are spaced 25 units apart on x, so star i sits 25 * i to the
                    // right of the template.
                    temp.transform.localPosition = star.transform.localPosition + new Vector3(25f * i, 0f, 0f);
                    m_star_list.Add(temp.GetComponent<UISprite>());
                }

                offset.gameObject.SetActive(false);
                gotted.gameObject.SetActive(false);
                legendary.gameObject.SetActive(false);
                legendary1.gameObject.SetActive(false);


            }

            return completed;
        }
    }

    public void ResetInfo()
    {
        // Undoes the position, rotation and scale that the page's reveal tweens leave on this
        // slot.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        offset.gameObject.SetActive(false);
        gotted.gameObject.SetActive(false);
        legendary.gameObject.SetActive(false);
        legendary1.gameObject.SetActive(false);
    }

    public void Init(CommonCardData _card, LayoutPosition _type, int _logo, int _x, int _s, int _lv, bool gotted)
    {
        // The art texture and the logo arrive through callbacks, so they can appear after Init has
        // returned.
        TextureHandler.Instance.LoadCard(_card.i[_x].ToString(), tex_load);
        SpriteHandler.Instance.LoadIcon(_logo.ToString(), logo_load);

        name1.text = _card.n;
        pos.text = GameInfo.GetLayoutName(_type);

        bottom.spriteName = GameInfo.GetCardBottomQuality(_card.q);
        // Quality 5 turns on legendary, and quality 6 or more turns on legendary1. Neither is
        // turned off here; ResetInfo does that.
        if (_card.q == 5)
        {
            legendary.gameObject.SetActive(true);
        }
        else if (_card.q >= 6)
        {
            legendary1.gameObject.SetActive(true);
        }
        back.spriteName = GameInfo.GetCardBackQuality(_card.q, 0);

        // Stars below _s are filled, stars from there up to the card's maximum are shown dark, and
        // the rest are hidden. With _s = 2 and a maximum of 5, that gives 2 filled, 3 dark and 5
        // hidden.
        for (int i = 0; i < 10; i++)
        {
            if (i < _s)
            {
                m_star_list[i].enabled = true;
                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcard_star"));
            }
            else if (i < GameInfo.get_card_max_star(_card, _x))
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

        // Uses the parameter, which hides the field of the same name, to show or hide the gotted
        // marker.
        this.gotted.SetActive(gotted);
    }

    public void HideCard()
    {
        offset.SetActive(false);
    }

    public void ShowCard()
    {
        offset.SetActive(true);
    }

    public void ShowSelected()
    {

    }

    public void ShowFxInner()
    {
        inner.Play();
    }

    public void ShowFxOuter()
    {
        outer.Play();
    }

    public void ShowFxConner()
    {
        conner.Play();
    }

    public void ShowFxConner1()
    {
        conner1.Play();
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
        // The logo is halved in size after MakePixelPerfect.
        logo.transform.localScale *= 0.5f;
    }
}
