/*
 * Shows a union flag from a packed four-digit id. The flag sprite name comes from the
 * StringAttribute of UnionFlagType, the logo icon is 40000 + the logo digit, and the two tints
 * come from ColorAttribute values on the colour enums.
 */
using UnityEngine;
using ResourceLoad;

public class UnionFlag : MonoBehaviour
{
    public UISprite FlagSprite;
    public UISprite LogoSprite;

    public void SetFlagID(int flagId)
    {
        // The id is split one digit at a time: 3124 gives logo 3, logo colour 1, flag 2 and flag
        // colour 4.
        int logo = Mathf.FloorToInt(flagId / 1000.0f);
        flagId = flagId % 1000;
        int logoColor = Mathf.FloorToInt(flagId / 100.0f);
        flagId = flagId % 100;
        int flag = Mathf.FloorToInt(flagId / 10.0f);
        flagId = flagId % 10;
        int flagColor = flagId;

        try
        {
            FlagSprite.spriteName = ((UnionFlagType)flag).GetAttribute<StringAttribute>().Value;
            SpriteHandler.Instance.LoadIcon(40000 + logo, (_atlas, _sprite) =>
                                                      {
                LogoSprite.atlas = _atlas;
                LogoSprite.spriteName = _sprite.name;
            });
            FlagSprite.color = ((UnionFlagColorType)flagColor).GetAttribute<ColorAttribute>().Color;
            LogoSprite.color = ((UnionLogoColorType)logoColor).GetAttribute<ColorAttribute>().Color;
        }
        catch
        {
            // If any step in the try block throws, the flag falls back to sprite "flag-2", icon
            // 40006 and white tints for both sprites.
            FlagSprite.spriteName = "flag-2";
            SpriteHandler.Instance.LoadIcon(40000 + 6, (_atlas, _sprite) =>
                                                      {
                LogoSprite.atlas = _atlas;
                LogoSprite.spriteName = _sprite.name;
            });
            FlagSprite.color = Color.white;
            LogoSprite.color = Color.white;
        }
    }
}
