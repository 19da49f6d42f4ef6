/*
 * Fills one card slot with either an empty state or the card's score, level, stars, portrait,
 * quality frame and awake badge.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;
using ResourceLoad;

public class NewPortraitUnitController : MonoBehaviour {

    public UILabel Score;
    public UILabel Level;
    public UILabel star;
    public GameObject UsingMode;
    public GameObject EmptyMode;
    public UITexture portrait;
    public UISprite Quality;
    public UISprite Awake;
    public UIButtonKeyMessage btnMsg;
    private int portraitRequest;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
    
    public void SetInfo(Card card) {
        SetInfo(card, null);
    }

    public void SetInfo(Card card, GameObject target) {
        // A null target keeps the button's current target.
        if (target != null) {
            btnMsg.target = target;
        }
        // Each call takes a new request number. The portrait callback applies its texture only if
        // no later call has happened, so a slow load for an earlier card, or for a slot since
        // cleared to empty, cannot overwrite it.
        int request = ++portraitRequest;
        if (card == null) {
            UsingMode.SetActive(false);
            EmptyMode.SetActive(true);
        } else {
            UsingMode.SetActive(true);
            EmptyMode.SetActive(false);
            Score.text = NLocalizer.get_single().get_info(53273) + card.card.sc.ToString();
            Level.text = "Lv" + card.lv.ToString();
            star.text = card.s.ToString();
            TextureHandler.Instance.LoadPortrait(card.card._id.ToString(), tex =>
            {
                if (request != portraitRequest) return;
                portrait.enabled = true;
                portrait.mainTexture = tex;
                portrait.MakePixelPerfect();
            });
            Quality.spriteName = GameInfo.GetAvatarQuality(card.card.q);
            // The awake badge is hidden when no sprite name is found for card.x.
            if (string.IsNullOrEmpty(GameInfo.GetAwakeSprite(card.x))) {
                Awake.enabled = false;
            } else {
                Awake.spriteName = GameInfo.GetAwakeSprite(card.x);
                Awake.enabled = true;
            }

        }
    }
}
