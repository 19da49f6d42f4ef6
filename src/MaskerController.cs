using UnityEngine;
using GameCore;

/// <summary>
/// Lock cover of a feature page: shown while the team lacks the right (feature id) the page needs,
/// with a label naming the level that unlocks it.
/// </summary>
public class MaskerController : MonoBehaviour
{
    public GameObject Masker;
    public UILabel Label;

    public void SetInfo(int _id)
    {
        bool open = !GameCore.NewStaticData.Instance.FeatureList.ContainsKey(_id) || RightsMgr.HasRight(_id);
        if (Label != null && !open)
        {
            Label.text = string.Format(NLocalizer.get_single().get_info(30006), RightsMgr.GetRight(_id).lv);
        }
        GameObject cover = Masker != null ? Masker : gameObject;
        cover.SetActive(!open);
    }
}
