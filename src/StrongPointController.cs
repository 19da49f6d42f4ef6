/*
 * Drives one stronghold marker on the union PvP map. SetInfo binds the point's static data:
 * quality colours, award icon and name. Given null, SetInfo hides the marker instead.
 * SetDivideInfo then applies who holds the point, the star count, the own-union highlight and,
 * with three or more stars, a timed holding-time tip. SetInfo must run with non-null data before
 * SetDivideInfo on a robot-held point and before Open, because both read mData. The tip timer is
 * registered with TimerMgr under a key built from the point id, and SetInfo removes the key for
 * the id bound last, so re-binding a marker stops its old tip.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;
using ResourceLoad;
using System;

public class StrongPointController : MonoBehaviour {
    public UISprite AwardIcon;
    public UISprite Awards;

    public FlagControl unionFlag;
    public UISprite light;
    public UILabel point_name;
    public UILabel union_name;

    public UISprite point_light;

    private UnionPointsData mData;
    private UnionPVPArenaPoint mDivideInfo;
    private STATE mState;
    private int mID;

    public UISprite name_bg;
    public UISprite flag_bg;

    public UILabel Tip;

    public UISprite NormalFrameSprite;
    public UISprite MyFrameSprite;

    public GameObject MyPointGo;

    public UISprite QualitySprite;

    public UISprite CitySprite;

    public GameObject EddyVfxGo;
    public UISprite EddySprite;

    public GameObject RingVfxGo;
    public UISprite RingSprite;

    public System.Collections.Generic.List<UISprite> StarList;

    public GameObject StarEmpty;
    public enum STATE
    {
        ROBOTE,
        EMPTY,
        UNION,
    }

    public void SetInfo(UnionPointsData data, int id)
    {
        // mID still holds the previously bound id here, so this cancels the tip timer that
        // SetDivideInfo registered for that earlier point.
        Single<TimerMgr>.Instance.Remove("union_pvp_time_point_" + mID);

        Tip.text = string.Empty;

        // Stored even when null. Open and the robot branch of SetDivideInfo read mData fields, so
        // both need an earlier SetInfo with non-null data.
        mData = data;
        if (data == null)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            return;
        }
        else
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }

        SetQualitySprites(data.q);

        // Only the first areaIcon entry is used, so areaIcon needs at least one element. An item
        // id fills the icon later in the LoadIcon callback, while any other id disables it at
        // once.
        if (NewStaticData.Instance.IsItemByID(data.areaIcon[0]))
        {
            SpriteHandler.Instance.LoadIcon(NewStaticData.Instance.GetIconID(data.areaIcon[0]), (atlas, sprite) =>
            {

                AwardIcon.enabled = true;
                AwardIcon.atlas = atlas;
                AwardIcon.spriteName = sprite.name;
                AwardIcon.Make3DPixelPerfect();
            }
         );
        }
        else
        {
            AwardIcon.enabled = false;
        }

        point_name.text = data.areaName;

        // Assigned last, so the timer removal at the top of the next call still sees this id.
        mID = id;
    }


    /// <summary>
    /// Maps quality to one colour set for all four sprites: 4 gives orange, 3 gives purple, and
    /// every other value, such as 0 or 5, falls back to blue.
    /// </summary>
    public void SetQualitySprites(int q)
    {
        if (q == 4)
        {
            QualitySprite.spriteName = "clubcraft_nameBG_orange";
            CitySprite.spriteName = "clubcraft_cityorange";
            EddySprite.spriteName = "ourcity_orange";
            RingSprite.spriteName = "exposurering_orange";
        }
        else if (q == 3)
        {
            QualitySprite.spriteName = "clubcraft_nameBG_purple";
            CitySprite.spriteName = "clubcraft_citypurple";
            EddySprite.spriteName = "ourcity_purple";
            RingSprite.spriteName = "exposurering_purple";
        }
        else
        {
            QualitySprite.spriteName = "clubcraft_nameBG_blue";
            CitySprite.spriteName = "clubcraft_cityblue";
            EddySprite.spriteName = "ourcity_blue";
            RingSprite.spriteName = "exposurering_blue";
        }
    }

    /// <summary>
    /// Scans EventList in order and returns the t of the first entry whose _id matches, or -1 when
    /// none does.
    /// </summary>
    public int GetActiveTypeById(int id)
    {
        int type = -1;

        foreach(var inner in NewStaticData.Instance.EventList)
        {
            if(inner._id == id)
            {
                type = inner.t;
                break;
            }
        }
        return type;
    }

    public void SetDivideInfo(STATE state, UnionPVPArenaPoint divideInfo, int id, int count, bool hasMyPoint)
    {
        mState = state;
        mDivideInfo = divideInfo;

        // The empty-star backdrop shows whenever at least one star is earned.
        StarEmpty.SetActive(count != 0);

        // With three or more stars, the tip shows how long the point has been held: from
        // divideInfo.t until now, or until endTime once that has passed. Casting TotalHours keeps
        // spans over a day intact, so 26 h 5 m 30 s shows 26 hours rather than the 2 that ts.Hours
        // would give.
        if(count >= 3)
        {
            Single<TimerMgr>.Instance.Wait(1.0f, () => {

                TimeSpan ts;
                if (MonoTimer.CurServerTime < MonoTimer.ServerTimeToClientTimeBySecond(divideInfo.endTime))
                {
                    ts = MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(divideInfo.t);
                }
                else
                {
                    ts = MonoTimer.ServerTimeToClientTimeBySecond(divideInfo.endTime) - MonoTimer.ServerTimeToClientTimeBySecond(divideInfo.t);
                }

                Tip.text = NLocalizer.get_single().get_format_info(20000025, string.Format("{0}:{1}:{2}"
                                                                        , Utility.FormatIndex2((int)ts.TotalHours)
                                                                        , Utility.FormatIndex2(ts.Minutes)
                                                                        , Utility.FormatIndex2(ts.Seconds)));
            }
        , true, "union_pvp_time_point_" + id);
        }

        // Enables the first count stars and hides the rest, so count 2 with five stars shows
        // indices 0 and 1. A count above StarList.Count simply enables every star.
        for(int i = 0 ; i < StarList.Count; ++i)
        {
            StarList[i].enabled = false;
            if(i< count)
            {
                StarList[i].enabled = true;
            }
        }


        // Resets the own-union highlight first, so a reused marker does not keep the frame and
        // effects from an earlier binding.
        MyFrameSprite.enabled = false;
        NormalFrameSprite.enabled = true;
        EddyVfxGo.SetActive(false);
        RingVfxGo.SetActive(false);


        if (state == STATE.UNION)
        {
            union_name.text = divideInfo.unName;

            // Only a point held by the player's own union gets the light, the own frame and both
            // effect objects.
            if (divideInfo.unId == UnionInfo.union_info._id)
            {
                point_light.enabled = true;
                MyFrameSprite.enabled = true;
                NormalFrameSprite.enabled = false;
                EddyVfxGo.SetActive(true);
                RingVfxGo.SetActive(true);
            }
            else
            {
                point_light.enabled = false;
            }

            // unIcon is text parsed with int.Parse, which throws FormatException on non-numeric
            // input.
            unionFlag.SetFlag(int.Parse(divideInfo.unIcon));
            name_bg.enabled = true;
            flag_bg.enabled = true;
        }
        else if (state == STATE.EMPTY)
        {
            point_light.enabled = false;
            unionFlag.SetFlag(0);
            name_bg.enabled = false;
            flag_bg.enabled = false;
            union_name.text = string.Empty;
        }
        else
        {
            point_light.enabled = false;
            // A robot holder takes its flag and name from the PVPRobots entry keyed by the point's
            // static _id, which comes from the last SetInfo.
            unionFlag.SetFlag(NewStaticData.Instance.PVPRobots.GetElement(mData._id).i);
            union_name.text = NewStaticData.Instance.PVPRobots.GetElement(mData._id).n;
            name_bg.enabled = true;
            flag_bg.enabled = true;
        }

        MyPointGo.SetActive(hasMyPoint);

        mID = id;
    }

    public void Open()
    {
        // Passes the point id and quality through static UnionInfo fields to the sub page shown
        // next.
        UnionInfo.curUnionPvpPoint = mID;
        UnionInfo.curUnionPvpQuality = mData.q;
        UIManager.UIHandler.Instance.ShowPageWithUiHelper("UnionPVPPage", "UnionPvpSubPage", false, null);
    }
}
