/*
 * Displays one reward in the pick screen. Init resolves an item ID either to a full card view, for
 * cards and card fragments with a quality frame and star row, or to an item icon. ResetInfo,
 * ShowCard and the effect methods switch between face-down and revealed states. The page
 * controller reads Completed per card in Awake, calls Init when dealing, ResetInfo before
 * shuffling and ShowCard during a reveal. The itemId stored by the item Init tells ShowCard which
 * face to show.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;

public class ChapterSelectCardShower :MonoBehaviour{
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
    List<UISprite> m_star_list = new List<UISprite>();
    public UIAnimation inner;
    public UIAnimation outer;
    public UIAnimation conner;
    public UIAnimation conner1;
    public GameObject legendary;
    public GameObject legendary1;
    public GameObject gotted;

    public UISprite itemBack;
    public UISprite BG;
    public UISprite fragment;
    public GameObject numRoot;
    public UILabel num;
    public GameObject itemOffset;
    public GameObject backRoot;
    public GameObject tipRoot;
    public UILabel diamondTip;
    public UILabel vipTip;

    /// <summary>
    /// Set by the page controller once this card has been picked; unpicked cards later receive the
    /// remaining items.
    /// </summary>
    public bool isClicked;


    int itemId;

    void OnEnable() {
        outer.ResetAnimation();
    }

    /// <summary>
    /// A true result also builds the star row: the original star plus nine clones under bottom's
    /// parent, 40 units back on z and 25 apart on x (star 3 sits at x+75). It also hides the card
    /// view, the obtained marker and both legendary frames. Each passing read appends to
    /// m_star_list and shifts the star again, while Init uses only entries 0 to 9.
    /// </summary>
    public bool Completed {
        get {
            bool completed = star && bottom && back && front && logo && name1 && point && pos && base_atlas && inner && outer && conner && conner1 && legendary && gotted;
            if (completed) {
                m_star_list.Add(star);
                star.enabled = false;
                star.transform.parent = bottom.transform.parent;
                star.transform.localPosition += new Vector3(0, 0, -40);
                for (int i = 1; i < 10; ++i) {
                    GameObject go = Instantiate(star.gameObject) as GameObject;
                    go.transform.parent = star.transform.parent;
                    go.transform.localScale = star.transform.localScale;
                    go.transform.localPosition = star.transform.localPosition + new Vector3(25 * i, 0, 0);
                    m_star_list.Add(go.GetComponent<UISprite>());
                }

                offset.gameObject.SetActive(false);
                gotted.gameObject.SetActive(false);
                this.legendary.gameObject.SetActive(false);
                this.legendary1.gameObject.SetActive(false);
            }
            return completed;
        }
    }

    /// <summary>
    /// Puts the card face down at its local origin with identity rotation and unit scale, undoing
    /// ShowCard's position and scale tweens, and clears every face element.
    /// </summary>
    public void ResetInfo() {
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.identity;
        this.transform.localScale = Vector3.one;
        offset.gameObject.SetActive(false);
        backRoot.SetActive(true);
        BG.enabled = false;
        numRoot.SetActive(false);
        itemBack.enabled = false;
        fragment.enabled = false;
        gotted.gameObject.SetActive(false);

        this.legendary.gameObject.SetActive(false);
        this.legendary1.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the full card view: _x selects which entry of _card.i names the texture and which star
    /// cap applies, and _s is the lit star count. Art arrives through the tex_load and logo_load
    /// callbacks. Quality 5 shows legendary and 6 or more legendary1; lower qualities leave both as
    /// ResetInfo or Completed set them.
    /// </summary>
    public void Init(NetworkFrame.CommonCardData _card, GameCore.LayoutPosition _type, int _logo, int _x, int _s, int _lv,bool gotted) {
        ResourceLoad.TextureHandler.Instance.LoadCard(_card.i[_x].ToString(), tex_load);
        ResourceLoad.SpriteHandler.Instance.LoadIcon(_logo.ToString(), logo_load);
        name1.text = _card.n;
        pos.text = GameInfo.GetLayoutName(_type);
        bottom.spriteName = GameInfo.GetCardBottomQuality(_card.q);
        if (_card.q == 5) {
            this.legendary.gameObject.SetActive(true);
        }
        else if (_card.q >= 6) {
            this.legendary1.gameObject.SetActive(true);
        }
        back.spriteName = GameInfo.GetCardBackQuality(_card.q, 0);
        // Example: _s of 2 with a cap of 6 lights stars 0 and 1, shows 2 to 5 dark and hides 6 to
        // 9.
        for (int i = 0; i < 10; ++i) {
            if (i < _s) {
                m_star_list[i].enabled = true;
                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcard_star"));
            }
            else if (i < GameInfo.get_card_max_star(_card, _x)) {
                m_star_list[i].enabled = true;
                m_star_list[i].SetAtlasSprite(m_star_list[i].atlas.GetSprite("newcar_starblack"));
            }
            else {
                m_star_list[i].enabled = false;
            }
        }
        point.text = _card.sc.ToString();
        this.gotted.SetActive(gotted);

    }

    /// <summary>
    /// Shows item.a as the count, turns the face up, then picks a view. A card ID gets the card
    /// view, and a type-1 fragment gets the view of the card named by its pid plus the fragment
    /// overlay. Anything else gets an icon named "&lt;n&gt;_resize" scaled 0.8 for equipment or
    /// 0.55 otherwise. Card views are dealt with zero lit stars, so the row shows only dark stars
    /// up to the cap.
    /// </summary>
    public void Init(NetworkFrame.SelectItem item, int _logo,bool gotted) {
        this.itemId = item.i;
        int count = item.a;
        num.text = count.ToString();

        numRoot.SetActive(true);
        BG.enabled = true;
        backRoot.SetActive(false);
        vipTip.text = NLocalizer.get_single().get_format_info(9030122, NewStaticData.Instance.SystemConfig.data.free_reward_vip_lv.ToString());

        if (NewStaticData.Instance.IsCardByID(itemId)) {
            NetworkFrame.CommonCardData card = NewStaticData.Instance.PlayerDataList.GetElement<int, NetworkFrame.CommonCardData>(itemId);
            this.Init(card, (GameCore.LayoutPosition)card.c[0], _logo, 0, 0, 0, gotted);
            offset.SetActive(true);
            itemBack.enabled = false;
            fragment.enabled = false;

            this.itemOffset.transform.localScale = Vector3.one;
        }
        else if (NewStaticData.Instance.IsItemByID(itemId) && GameInfo.GetFlagmentType(itemId) == 1) {
            NetworkFrame.CommonCardData card = NewStaticData.Instance.PlayerDataList.GetElement<int, NetworkFrame.CommonCardData>(NewStaticData.Instance.MeltaniaCardCrumbList.GetElement<int, NetworkFrame.MeltaniaCardCrumbData>(itemId).pid);
            this.Init(card, (GameCore.LayoutPosition)card.c[0], _logo, 0, 0, 0, gotted);
            offset.SetActive(true);
            itemBack.enabled = false;
            fragment.enabled = true;

            this.itemOffset.transform.localScale = Vector3.one;
        }
        else {
            // n stays 0 when the ID is neither equipment nor a type-0 item; type-0 items with no i
            // entries or IDs 30001 to 30099 use their own ID, others use i[0].
            int _resize = 0;
            if (NewStaticData.Instance.IsEquipByID(itemId)) {
                
                _resize = NewStaticData.Instance.EquipDataList.GetElement<int, NetworkFrame.CommonEquipData>(itemId).i[0];
            }
            else if (NewStaticData.Instance.IsItemByID(itemId) && GameInfo.GetFlagmentType(itemId) == 0) {
                NetworkFrame.CommonItemData item1 = NewStaticData.Instance.ItemDataList.GetElement<int, NetworkFrame.CommonItemData>(itemId);
                if (item1.i.Count == 0 || (item1._id>=30001&&item1._id<=30099)) {
                    _resize = item1._id;
                }
                else {
                    _resize = item1.i[0];
                }
            }

            itemBack.spriteName = _resize + "_resize";
            itemBack.MakePixelPerfect();
            itemBack.enabled = true;
            fragment.enabled = (GameInfo.GetFlagmentType(itemId) == 0 ? false : true);
            offset.SetActive(false);
            this.gotted.SetActive(gotted);

            if (NewStaticData.Instance.IsEquipByID(itemId)) {
                this.itemOffset.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            }
            else
            this.itemOffset.transform.localScale = new Vector3(0.55f, 0.55f, 1.0f);
        }
    }

    public void HideCard() {
    }

    /// <summary>
    /// Turns the face up again after ResetInfo without reloading art, choosing the view from the
    /// itemId kept by the last item Init; the icon branch leaves fragment as Init set it.
    /// </summary>
    public void ShowCard() {
        numRoot.SetActive(true);
        BG.enabled = true;
        backRoot.SetActive(false);
        if (NewStaticData.Instance.IsCardByID(itemId)) {
            itemBack.enabled = false;
            fragment.enabled = false;
            offset.SetActive(true);
        }
        else if (NewStaticData.Instance.IsItemByID(itemId) && GameInfo.GetFlagmentType(itemId) == 1) {
            itemBack.enabled = false;
            fragment.enabled = true;
            offset.SetActive(true);
        }
        else {
            offset.SetActive(false);
            itemBack.enabled = true;
        }
    }

    public void ShowSelected() {
    }

    public void ShowFxInner() {
        inner.Play();
    }
    public void ShowFxOuter() {
        outer.Play();
    }
    public void ShowFxConner() {
        conner.Play();
    }

    public void ShowFxConner1() {
        conner1.Play();
    }
    /// <summary>
    /// Callback for LoadCard in Init; puts the loaded card art on the front texture.
    /// </summary>
    void tex_load(Texture2D _tex) {
        front.mainTexture = _tex;
    }

    /// <summary>
    /// Halves the scale that MakePixelPerfect just set, so the logo shows at half its native size.
    /// </summary>
    void logo_load(UIAtlas _atals, UIAtlas.Sprite _logo) {
        logo.atlas = _atals;
        logo.spriteName = _logo.name;
        logo.MakePixelPerfect();
        logo.transform.localScale *= 0.5f;
    }
}
