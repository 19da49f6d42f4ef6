/*
 * Represents one pre-placed stage on the PVE map. In Awake it derives StageIcon from its
 * placeholder texture's name and looks up the matching stage id in the static robot data. On
 * enable it loads that icon's logo. SyncDataToUI applies the model's click key, collider, dimming,
 * highlight and arrow.
 */
using UnityEngine;
using ResourceLoad;
using System.Linq;
public class UnionPveStageItemView : GUIView<UnionPveStageItemModel>
{
    public int StageId;
    public int StageIcon;
    public UITexture LogoSprite;
    public UISprite HighlightSprite;
    public BoxCollider Collider;
    public GameObject ArrowObject;

    void Awake()
    {
        Collider = LogoSprite.GetComponent<BoxCollider>();

        // If several robots share the icon, the first in enumeration order wins; with no match,
        // StageId keeps its serialized value.
        int.TryParse(LogoSprite.mainTexture.name, out StageIcon);

        var stages = from element in GameCore.NewStaticData.Instance.PVERobots
                     where element.Value.i == StageIcon
                     select element;
        if (stages.Count() > 0)
        {
            StageId = stages.ElementAt(0).Value._id;
        }
    }

    void OnEnable()
    {
        TextureHandler.Instance.LoadLogo(StageIcon.ToString(), (Texture2D texture) =>
         {
             // A missing texture disables the sprite instead of leaving the placeholder image
             // visible.
             if (texture == null)
             {
                 LogoSprite.enabled = false;
             }
             else
             {
                 LogoSprite.enabled = true;
                 LogoSprite.mainTexture = texture;
             }
         });
    }

    public override void SyncDataToUI()
    {
        try
        {
            UIButtonKeyMessage buttonMessage = LogoSprite.GetComponent<UIButtonKeyMessage>();
            if (buttonMessage != null)
            {
                buttonMessage.key = _data.StageId;
            }

            Collider.enabled = _data.IsColliderEnabled;

            if (!_data.IsDarked)
            {
                LogoSprite.color = Color.white;
            }
            else
            {
                // Darkened stages are tinted grey at 45/255 per channel instead of white.
                LogoSprite.color = new Color(45f / 255f, 45f / 255f, 45f / 255f);
            }

            HighlightSprite.gameObject.SetActive(_data.IsHighlight);
            ArrowObject.SetActive(_data.IsPointed);
        }
        catch (System.Exception ex)
        {
            // Any failure during sync is logged with its stack trace and not rethrown.
            Debug.Log(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
        }


    }

}
