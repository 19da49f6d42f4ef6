/*
 * Fills a portrait tile from either a Card or a meltania.NPlayer, setting the level, name, star,
 * layout label, quality background, wake frame, star sprites and wake animations. The portrait
 * texture loads asynchronously, and the portraitRequest counter makes sure only the most recent
 * request's texture is applied. SetMsgInfo attaches or disables the button key message.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;

public class PortraitUnitController : MonoBehaviour {
  public UILabel LabelLV;

  public UILabel LabelLayout;

  public UILabel LabelName;

  public UILabel LabelStar;

  public UITexture TexturePortrait;

  public UISprite QualityBg;

  public UISprite WakeLight;

  public UISprite WakeFire;

  public UISprite WakeFrame;

  public UISprite WakeStar;
  
  public UIButtonKeyMessage btnKeyMsg;

  /// <summary>
  /// This is set only by SetUnit(Card); the NPlayer overload leaves the previous value for
  /// GetLayoutPosition.
  /// </summary>
  private LayoutPosition mPosition;
  private bool inited = false;
  /// <summary>
  /// This counter is increased on every portrait load, and each load's callback compares against
  /// it.
  /// </summary>
  private int portraitRequest;

  void Awake() {
    inited = true;
  }

  void Start() { }
	
	// Update is called once per frame
	void Update () { }

  public LayoutPosition GetLayoutPosition()
  {
    return mPosition;
  }

  public void SetMsgInfo(int id, GameObject target)
  {
    // A negative id or a null target disables the key message; otherwise the target and key are
    // assigned and it is enabled.
    if (id < 0 || target == null) {
      btnKeyMsg.enabled = false;
    } else {
      btnKeyMsg.target = target;
      btnKeyMsg.enabled = true;
      btnKeyMsg.key = id;
    }
  }

  public void SetUnit(Card card)
  {
    if (card == null)
      return;

    LabelLV.text = "Lv. " + card.lv;
    LabelName.text = card.card.n.ToString();
    LabelStar.text = card.s.ToString();
    // A card.c from 0 to 4 names the layout directly; any other value uses the first entry of
    // card.card.c for the label. mPosition below still reads card.c itself.
    if (card.c >= 0 && card.c <= 4)
      LabelLayout.text = GameInfo.GetLayoutName(card.c);
    else
      LabelLayout.text = GameInfo.GetLayoutName(card.card.c[0]);
    mPosition = GameInfo.GetLayoutPosition(card.c);
    // Quality values 0 to 5 map to class01 through class06, and any other value, negative ones
    // included, gets class07.
    switch (card.card.q) {
    case 0:
      QualityBg.spriteName = "Avatar class01";
      break;
    case 1:
      QualityBg.spriteName = "Avatar class02";
      break;
    case 2:
      QualityBg.spriteName = "Avatar class03";
      break;
    case 3:
      QualityBg.spriteName = "Avatar class04";
      break;
    case 4:
      QualityBg.spriteName = "Avatar class05";
      break;
    case 5:
      QualityBg.spriteName = "Avatar class06";
      break;
    default:
      QualityBg.spriteName = "Avatar class07";
      break;
    }
    QualityBg.MakePixelPerfect();
    // Wake level 1 uses metal01 and star01 with both animations off. Level 2 adds the blue light
    // animation, and level 3 adds the yellow light and the fire. Any other level, such as 0, uses
    // the base frame with both animations off. Each animation is configured with SetInfo before
    // being set active.
    switch (card.x) {
    case 1:
      WakeFrame.spriteName = "metal control01";
      WakeStar.spriteName = "star01";
      WakeFire.GetComponent<SpriteAnim>().Active = false;
      WakeLight.GetComponent<SpriteAnim>().Active = false;
      break;
    case 2:
      WakeFrame.spriteName = "metal control02";
      WakeStar.spriteName = "star02";
      WakeLight.GetComponent<SpriteAnim>().SetInfo("WakeBlueEffectAtlas", "WakeBlue", 1, 12, true, 6, 4);
      WakeLight.GetComponent<SpriteAnim>().Active = true;
      WakeFire.GetComponent<SpriteAnim>().Active = false;
      break;
    case 3:
      WakeLight.GetComponent<SpriteAnim>().SetInfo("WakeEffectAtlas", "WakeYellow", 1, 12, true, 6, 4);
      WakeFire.GetComponent<SpriteAnim>().SetInfo("WakeEffectAtlas", "xjxj", 1, 12);
      WakeFrame.spriteName = "metal control02";
      WakeStar.spriteName = "star02";
      WakeLight.GetComponent<SpriteAnim>().Active = true;
      WakeFire.GetComponent<SpriteAnim>().Active = true;
      break;
    default:
      WakeFrame.spriteName = "metal control00";
      WakeStar.spriteName = "star00";
      WakeLight.GetComponent<SpriteAnim>().Active = false;
      WakeFire.GetComponent<SpriteAnim>().Active = false;
      break;
    }
    // If SetUnit runs again before an earlier portrait arrives, the earlier callback sees a newer
    // counter and drops its texture, so an old portrait cannot replace the current one.
    int request = ++portraitRequest;
    ResourceLoad.TextureHandler.Instance.LoadPortrait(card.card._id.ToString(), delegate(Texture2D texture) {
      if (request != portraitRequest) return;
      TexturePortrait.mainTexture = texture;
      TexturePortrait.MakePixelPerfect();
    });
  }
  /// <summary>
  /// This applies the same quality and wake mapping using the NPlayer getters. It does not set
  /// mPosition and does not call MakePixelPerfect on the quality background or the portrait.
  /// </summary>
  public void SetUnit(meltania.NPlayer _p) {
    if (!inited) {
      inited = true;
    }
    LabelLV.text = "Lv. " + _p.get_level();
    LabelName.text = _p.get_name().ToString();
    LabelStar.text = _p.get_star().ToString();
    LabelLayout.text = GameInfo.GetLayoutName(_p.get_layout());
    switch (_p.get_quality()) {
    case 0:
      QualityBg.spriteName = "Avatar class01";
      break;
    case 1:
      QualityBg.spriteName = "Avatar class02";
      break;
    case 2:
      QualityBg.spriteName = "Avatar class03";
      break;
    case 3:
      QualityBg.spriteName = "Avatar class04";
      break;
    case 4:
      QualityBg.spriteName = "Avatar class05";
      break;
    case 5:
      QualityBg.spriteName = "Avatar class06";
      break;
    default:
      QualityBg.spriteName = "Avatar class07";
      break;
    }

    // Wake levels map exactly as in the Card overload above.
    switch (_p.get_awake()) {
    case 1:
      WakeFrame.spriteName = "metal control01";
      WakeStar.spriteName = "star01";
      (WakeFire.GetComponent<SpriteAnim>() as SpriteAnim).Active = false;
      (WakeLight.GetComponent<SpriteAnim>() as SpriteAnim).Active = false;
      break;
    case 2:
      WakeFrame.spriteName = "metal control02";
      WakeStar.spriteName = "star02";
      (WakeLight.GetComponent<SpriteAnim>() as SpriteAnim).SetInfo("WakeBlueEffectAtlas", "WakeBlue", 1, 12, true, 6, 4);
      (WakeLight.GetComponent<SpriteAnim>() as SpriteAnim).Active = true;
      (WakeFire.GetComponent<SpriteAnim>() as SpriteAnim).Active = false;
      break;
    case 3:
      (WakeLight.GetComponent<SpriteAnim>() as SpriteAnim).SetInfo("WakeEffectAtlas", "WakeYellow", 1, 12, true, 6, 4);
      (WakeFire.GetComponent<SpriteAnim>() as SpriteAnim).SetInfo("WakeEffectAtlas", "xjxj", 1, 12);
      WakeFrame.spriteName = "metal control02";
      WakeStar.spriteName = "star02";
      (WakeLight.GetComponent<SpriteAnim>() as SpriteAnim).Active = true;
      (WakeFire.GetComponent<SpriteAnim>() as SpriteAnim).Active = true;
      break;
    default:
      WakeFrame.spriteName = "metal control00";
      WakeStar.spriteName = "star00";
      (WakeLight.GetComponent<SpriteAnim>() as SpriteAnim).Active = false;
      (WakeFire.GetComponent<SpriteAnim>() as SpriteAnim).Active = false;
      break;
    }
    // The same counter guard discards portraits from superseded requests.
    int request = ++portraitRequest;
    ResourceLoad.TextureHandler.Instance.LoadPortrait(_p.get_card_id().ToString(), delegate(Texture2D texture) {
      if (request != portraitRequest) return;
      TexturePortrait.mainTexture = texture;
    });
  }
}
