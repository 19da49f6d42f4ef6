/*
 * Fills one rank row's labels and sprites from its model when SyncDataToUI runs. It then asks
 * TextureHandler for the logo and shows the logo only if a texture comes back.
 */
using UnityEngine;

using ResourceLoad;

public class PveRankItem : GUIView<UnionPveRankItemModel>
{
    public UILabel IndexLabel;
    public UISprite MetalSprite;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel PointLabel;
    public UILabel DegreeLabel;
    public UITexture LogoTexture;
    public UISprite CornerSprite;

	public UISprite BossSprite;


    public override void SyncDataToUI()
    {
        NameLabel.text = _data.Name;
        LevelLabel.text = _data.Level;
        PointLabel.text = _data.Point;
        DegreeLabel.text = _data.Degree;
        IndexLabel.text = _data.Index;
        MetalSprite.spriteName = _data.MetalSpriteName;
        CornerSprite.spriteName = _data.CornerSpriteName;
        CornerSprite.gameObject.SetActive(_data.IsCornerEnabled);
		BossSprite.enabled = _data.isLeader;
		
        // The logo arrives through a callback. A null texture disables LogoTexture, so a logo
        // shown earlier is not left visible.
        TextureHandler.Instance.LoadLogo(_data.LogoName, delegate(Texture2D texture)
        {
            if (texture == null)
                LogoTexture.enabled = false;
            else
            {
                LogoTexture.enabled = true;
                LogoTexture.mainTexture = texture;
            }
        });
    }
}
