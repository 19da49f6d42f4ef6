using ResourceLoad;

public class RobotFlag : UnityEngine.MonoBehaviour
{
    public UISprite FlagSprite;
    public UISprite LogoSprite;
	
    /// <summary>
    /// A nonzero id enables the logo sprite and loads that icon into it; 0 just disables the logo
    /// sprite.
    /// </summary>
    public void SetFlagID(int logo)
    {
        if(logo != 0)
        {
            LogoSprite.enabled = true;
            SpriteHandler.Instance.LoadIcon(logo, (_atlas, _sprite) =>
                {
                    LogoSprite.atlas = _atlas;
                    LogoSprite.spriteName = _sprite.name;
                } );
            // Set right after the load request; the callback assigns the loaded sprite's name when
            // it runs.
            LogoSprite.spriteName = logo.ToString();
        }
        else
        {
            LogoSprite.enabled = false;
        }
            
    }
}
