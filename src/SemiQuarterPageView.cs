/*
 * Shows one league round: the titles, team names and worlds, team logos, the VS marker and
 * elapsed-time text. The round's matches go to a GUIViewContainer built from a template match view
 * in Awake. SyncDataToUI fills labels that may be left unassigned only when they are set, while
 * Home and Away are required.
 */
using UnityEngine;

public class SemiQuarterPageView : GUIView<SemiQuarterPageModel>
{
    public UILabel Title;
    public UILabel Home;
    public UILabel Away;
    public UITexture HomeTexture;
    public UITexture AwayTexture;
    public UILabel HomeName;
    public UILabel AwayName;
    public UILabel HomeWorld;
    public UILabel AwayWorld;
    public UILabel PassTimes;
    public UISprite VsSprite;

    public WorldLeagueMatchDetailView TemplateView;

	private GUIViewContainer<WorldLeagueMatchDetailModel> _guiViewContainer = new GUIViewContainer<WorldLeagueMatchDetailModel>();
	
	void Awake() 
	{
		// The container must be initialized with the template before SyncDataToUI assigns its
		// DataList.
		_guiViewContainer.Init(TemplateView);
	}
	
    public override void SyncDataToUI()
    {
        if (Title != null)
        {
            Title.text = _data.Title;
        }
        Home.text = _data.Home;
        Away.text = _data.Away;

        if(HomeName != null)
        {
            HomeName.text = _data.HomeName;
        }
       if(HomeWorld != null)
       {
           HomeWorld.text = _data.HomeWorld;
       }

        if(AwayName != null)
        {
            AwayName.text = _data.AwayName;
        }

        if(AwayWorld != null)
        {
            AwayWorld.text = _data.AwayWorld;
        }

        if(HomeTexture != null)
        {
            // Whether a logo is loaded depends on the home name being non-empty, but the logo id
            // is what gets loaded.
            if(!string.IsNullOrEmpty(_data.HomeName))
            {
                ResourceLoad.TextureHandler.Instance.LoadLogo(_data.HomeLogo.ToString(),delegate(Texture2D texture)
                {
                    // A failed load hides the texture instead of showing a stale or empty image.
                    if(texture == null)
                    {
                        HomeTexture.enabled = false;
                    }
                    else
                    {
                        HomeTexture.mainTexture = texture;
                        HomeTexture.enabled = true;
                    }
                });
            }
            else
            {
                HomeTexture.enabled = false;
            }
        }

        if(AwayTexture != null)
        {
            if(!string.IsNullOrEmpty(_data.AwayName))
            {
                ResourceLoad.TextureHandler.Instance.LoadLogo(_data.AwayLogo.ToString(),(Texture2D texture)=> 
                {
                    if 
                    (texture == null)
                    {
                        AwayTexture.enabled = false;
                    }
                    else
                    {
                        AwayTexture.mainTexture = texture;
                        AwayTexture.enabled = true;
                    }
                });
            }
            else
            {
                AwayTexture.enabled = false;
            }
        }

        // 未找到对手

        if(_data.NoOpponent && VsSprite != null)
        {
            // The VS sprite is only disabled here. Showing a round with an opponent does not
            // enable it again.
            VsSprite.enabled = false;
        }

        if(PassTimes != null)
        {
            PassTimes.text = _data.PassTimes;
        }

        // Setting DataList hands the matches to the container, which fills its views from the
        // template.
        _guiViewContainer.DataList = _data.Matches;
       
        if(_data.ResetListPosition)
        {
            // The panel springs back to y = 0, keeping its x and z, at a spring strength of 22.
            SpringPanel.Begin(_guiViewContainer.DraggablePanel.gameObject,
                    new Vector3(_guiViewContainer.DraggablePanel.transform.localPosition.x,0,_guiViewContainer.DraggablePanel.transform.localPosition.z), 22f);
        }
    }

    /// <summary>
    /// Closes both the league detail control and the player's own league control.
    /// </summary>
    void OnExit()
    {
        UIManager.UIHandler.Instance.HideControl("WorldLeagueDetailControl");
        UIManager.UIHandler.Instance.HideControl("MyWorldLeagueControl");
    }
}
