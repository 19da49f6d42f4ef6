/*
 * Entry page that lists the star's three cups before one is opened. OnEnable fills each title from
 * the cup list, sets each background sprite from the cup id in dx, and loads three trophy textures
 * asynchronously. OnSelect stores the chosen index in SuperStarData.curTalentView and opens
 * SuperRoadPage. That page's OnEnable may switch to another track if one has more unfinished
 * points.
 */
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;
using UnityEngine;

public class SuperRoadStartPage : Page
{
    public UILabel Tip;
    public List<UILabel> talentTitleList;
    public List<UITexture> talentJBList;
    public List<UISprite> talentJBBackgroundList;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("BG27", isAnim);
        Tip.text = NLocalizer.get_single().get_format_info(9030065, SuperStarData.Instance.SuperStarInfo.data.card.n) as string;

        // The loop runs over talentTitleList.Count and indexes dx and talentJBBackgroundList with
        // the same i. The texture loads below always use exactly three slots.
        for(int i = 0;i < talentTitleList.Count;i++){
            Debug.Log(NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[i].ToString());
            talentTitleList[i].text = NewStaticData.Instance.SuperStarCupList.GetElement_S(NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[i]).tn;
            
            int jb_c = NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[i];
            talentJBBackgroundList[i].spriteName = "statuestorybg0" + jb_c;
            talentJBBackgroundList[i].MakePixelPerfect();
        }

        //下载奖杯图片
        var num1 = NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[0];
        var num2 = NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[1];
        var num3 = NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[2];
        // Each callback writes only its own slot, so the three loads can finish in any order.
        TextureHandler.Instance.LoadJXZLJiangBei("JXZL_jiangbei_0" + num1.ToString(), delegate(Texture2D texture) {
            talentJBList[0].mainTexture = texture;
            talentJBList[0].MakePixelPerfect();
        });
        TextureHandler.Instance.LoadJXZLJiangBei("JXZL_jiangbei_0" + num2.ToString(), delegate(Texture2D texture) {
            talentJBList[1].mainTexture = texture;
            talentJBList[1].MakePixelPerfect();
        });
        TextureHandler.Instance.LoadJXZLJiangBei("JXZL_jiangbei_0" + num3.ToString(), delegate(Texture2D texture) {
            talentJBList[2].mainTexture = texture;
            talentJBList[2].MakePixelPerfect();
        });
    }

    void OnBack()
    {
        UIHandler.Instance.ShowPage("SuperStarPage");
    }
    /// <summary>
    /// This only records the index. The redraw happens when SuperRoadPage is enabled.
    /// </summary>
    void OnSelect(int index)
    {
        SuperStarData.Instance.curTalentView = index;
        //去看一下这个index的天赋内容
        UIManager.UIHandler.Instance.ShowPage("SuperRoadPage");
    }
}
