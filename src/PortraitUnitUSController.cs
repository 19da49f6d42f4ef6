/*
 * Fills a portrait card from a Card (SetUnit) or a CardUnit (SetCardUnit), setting the name,
 * localized level text, position icon, optional star and orb sprites, quality name background and
 * portrait. Both methods resolve mPosition first, and GetLayoutPosition returns it. The
 * portraitRequest counter discards portrait loads that a later call has superseded. SetMsgInfo
 * attaches or disables the button key message.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;

public class PortraitUnitUSController : MonoBehaviour {

  public UITexture TexturePortrait;
  public UIButtonKeyMessage btnKeyMsg;
  public UISprite positionSprite;        // icon
  public UISprite starSprite;            // orb
  public UISprite numSprite;             // star num
  public UISprite bgSprite;          // bg

  public UILabel nameLabel;
  public UILabel levelLebel;

  /// <summary>
  /// This holds the position resolved by the most recent SetUnit or SetCardUnit call.
  /// </summary>
  private LayoutPosition mPosition;
  private bool inited = false;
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
  
  /// <summary>
  /// A negative id or a null target disables the key message; otherwise the target and key are
  /// assigned and it is enabled.
  /// </summary>
  public void SetMsgInfo(int id, GameObject target)
  {
    if (id < 0 || target == null) {
      btnKeyMsg.enabled = false;
    } else {
      btnKeyMsg.target = target;
      btnKeyMsg.enabled = true;
      btnKeyMsg.key = id;
    }
  }

  public void SetUnit(Card card, int position = -1)
  {
    if (card == null)
      return;
    
    nameLabel.text = card.card.n;
    // Localized string 35 is used as a format pattern with the card level as its argument.
    levelLebel.text = string.Format(NLocalizer.get_single().get_info(35), card.lv);
    // An explicit position other than -1 wins, then card.c when below 5, then the first entry of
    // card.card.c. For example, card.c 7 with no position uses card.card.c[0].
    if (position != -1)
      mPosition = GameInfo.GetLayoutPosition(position);
    else if (card.c < 5)
      mPosition = GameInfo.GetLayoutPosition(card.c);
    else
      mPosition = GameInfo.GetLayoutPosition(card.card.c[0]);
    
    // Any position not listed falls back to the PG icon.
    switch (mPosition) {
    case LayoutPosition.LayoutPosition_C:
      positionSprite.spriteName = "mainUI_Cards_C";
      break;
    case LayoutPosition.LayoutPosition_PF:
      positionSprite.spriteName = "mainUI_Cards_PF";
      break;
    case LayoutPosition.LayoutPosition_SF:
      positionSprite.spriteName = "mainUI_Cards_SF";
      break;
    case LayoutPosition.LayoutPosition_SG:
      positionSprite.spriteName = "mainUI_Cards_SG";
      break;
    case LayoutPosition.LayoutPosition_PG:
      positionSprite.spriteName = "mainUI_Cards_PG";
      break;
    default:
      positionSprite.spriteName = "mainUI_Cards_PG";
      break;
    }
    positionSprite.MakePixelPerfect();

    // The star and orb sprites are optional, and either is skipped when unassigned. Their names
    // are built from the values, so s 3 gives "portrait_star_3" and x 2 gives
    // "portrait_orb_evolution2".
    if (numSprite != null) {
      numSprite.spriteName = "portrait_star_" + card.s;
      numSprite.MakePixelPerfect();
    }

    if (starSprite != null) {
      starSprite.spriteName = "portrait_orb_evolution" + card.x;
      starSprite.MakePixelPerfect();
    }

    // Quality values 0 to 6 map to colours, and any other value gets the same gray as 0.
    switch (card.card.q) {
    case 0:
      bgSprite.spriteName = "mainUI_name_Gray";
      break;
    case 1:
      bgSprite.spriteName = "mainUI_name_Green";
      break;
    case 2:
      bgSprite.spriteName = "mainUI_name_blue";
      break;
    case 3:
      bgSprite.spriteName = "mainUI_name_Purple";
      break;
    case 4:
      bgSprite.spriteName = "mainUI_name_Orange";
      break;
    case 5:
      bgSprite.spriteName = "mainUI_name_Red";
      break;
    case 6:
      bgSprite.spriteName = "mainUI_name_Golden";
      break;
    default:
      bgSprite.spriteName = "mainUI_name_Gray";
      break;
    }
    // A texture from an older request is dropped when a newer SetUnit or SetCardUnit call has
    // increased the counter.
    int request = ++portraitRequest;
    ResourceLoad.TextureHandler.Instance.LoadPortrait(card.card._id.ToString(), delegate(Texture2D texture) {
      if (request != portraitRequest) return;
      TexturePortrait.mainTexture = texture;
      TexturePortrait.MakePixelPerfect();
    });
  }

  /// <summary>
  /// This works like SetUnit, except that card.c is used directly without the below-5 check when no
  /// position is given.
  /// </summary>
  public void SetCardUnit(CardUnit card, int position = -1)
  {
    if (card == null)
      return;
    
    nameLabel.text = card.card.n;
    levelLebel.text = string.Format(NLocalizer.get_single().get_info(35), card.lv);
    if (position != -1)
      mPosition = GameInfo.GetLayoutPosition(position);
    else 
      mPosition = GameInfo.GetLayoutPosition(card.c);
    
    switch (mPosition) {
    case LayoutPosition.LayoutPosition_C:
      positionSprite.spriteName = "mainUI_Cards_C";
      break;
    case LayoutPosition.LayoutPosition_PF:
      positionSprite.spriteName = "mainUI_Cards_PF";
      break;
    case LayoutPosition.LayoutPosition_SF:
      positionSprite.spriteName = "mainUI_Cards_SF";
      break;
    case LayoutPosition.LayoutPosition_SG:
      positionSprite.spriteName = "mainUI_Cards_SG";
      break;
    case LayoutPosition.LayoutPosition_PG:
      positionSprite.spriteName = "mainUI_Cards_PG";
      break;
    default:
      positionSprite.spriteName = "mainUI_Cards_PG";
      break;
    }
    positionSprite.MakePixelPerfect();
    
    if (numSprite != null) {
      numSprite.spriteName = "portrait_star_" + card.s;
      numSprite.MakePixelPerfect();
    }
    
    if (starSprite != null) {
      starSprite.spriteName = "portrait_orb_evolution" + card.x;
      starSprite.MakePixelPerfect();
    }    

    switch (card.card.q) {
    case 0:
      bgSprite.spriteName = "mainUI_name_Gray";
      break;
    case 1:
      bgSprite.spriteName = "mainUI_name_Green";
      break;
    case 2:
      bgSprite.spriteName = "mainUI_name_blue";
      break;
    case 3:
      bgSprite.spriteName = "mainUI_name_Purple";
      break;
    case 4:
      bgSprite.spriteName = "mainUI_name_Orange";
      break;
    case 5:
      bgSprite.spriteName = "mainUI_name_Red";
      break;
    case 6:
      bgSprite.spriteName = "mainUI_name_Golden";
      break;
    default:
      bgSprite.spriteName = "mainUI_name_Gray";
      break;
    }
    // Both setters share this counter, so a newer call from either one supersedes a pending load.
    int request = ++portraitRequest;
    ResourceLoad.TextureHandler.Instance.LoadPortrait(card.card._id.ToString(), delegate(Texture2D texture) {
      if (request != portraitRequest) return;
      TexturePortrait.mainTexture = texture;
      TexturePortrait.MakePixelPerfect();
    });
  }
}
