/*
 * Shows one card cell in the collection grid: the illustration sprite is loaded asynchronously by
 * name, and the quality text, click key and grey "not owned" overlay are set right away.
 */
using UnityEngine;

public class CardCollectItemController : MonoBehaviour 
{

    public UISprite illustration;
    public UILabel quality;

    public UIDragPanelContents content;
    public UIButtonKeyMessage keyMeseage;

    public UISprite gray;

    public bool Completed
    {
        get
        {
            return illustration && quality && content && keyMeseage && gray;
        }
    }

    public void Show(string spriteName, string qualityText, bool actived, int id)
    {
        // The sprite is applied in the callback, after Show has returned.
        ResourceLoad.SpriteHandler.Instance.LoadIcon(spriteName, delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
        {
            illustration.atlas = atlas;
            illustration.SetAtlasSprite(sprite);
            illustration.MakePixelPerfect();
        });


        quality.text = qualityText;
        keyMeseage.key = id;
        // The grey overlay covers cards the player has not collected.
        gray.gameObject.SetActive(!actived);
	}
}
