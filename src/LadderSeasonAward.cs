/*
 * Builds one row of the ladder season reward list from the prefab held by the LadderSeasonAwarder
 * singleton, so that page must be in the scene first. The constructor places the row by its index
 * and fills up to four item slots from the reward. Card items are wired to call back into the
 * awarder. It then picks the rank badge, and release destroys the row.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using meltania;

public class LadderSeasonAward
{
    /// <summary>
    /// Vertical step between rows. Row _index sits at y = -32 + _index * -130, so row 2 lands at
    /// -292.
    /// </summary>
    const float mc_indev_height = -130;
    GameObject m_go;
    UISprite m_rank_pic;
    UISprite m_rank_num_pic;
    UILabel m_rank_num_label;
    List<ItemGroupInfoItem> item_list = new List<ItemGroupInfoItem>();

    public LadderSeasonAward(Transform _root, int _index, TianTiReward _reward, string _ladder_str, int _rank)
    {
        m_go = GameObject.Instantiate(LadderSeasonAwarder.get_single().LadderSeasonAwardPref) as GameObject;
        m_go.transform.parent = _root;
        m_go.transform.localPosition = new Vector3(0, -32 + _index * mc_indev_height, 0);
        m_go.transform.localScale = Vector3.one;
        m_rank_pic = m_go.transform.FindChild("RankPic").GetComponent<UISprite>();
        m_rank_num_pic = m_go.transform.FindChild("RankNumPic").GetComponent<UISprite>();
        m_rank_num_label = m_go.transform.FindChild("RankNum").GetComponent<UILabel>();

        m_rank_num_label.text = _ladder_str;
        // Every ItemGroupInfoItem under the prefab becomes a slot, and all are hidden first so
        // slots the reward doesn't use stay invisible.
        foreach (ItemGroupInfoItem i in m_go.GetComponentsInChildren<ItemGroupInfoItem>())
        {
            item_list.Add(i);
        }
        foreach (ItemGroupInfoItem i in item_list)
        {
            i.gameObject.SetActive(false);
        }
        int index = 0;
        if (_reward.i != null)
        {
            foreach (ItemSet j in _reward.i)
            {
                // Only entries with a positive a fill a slot, and at most four are shown; the next
                // qualifying entry after that ends the loop. A null or empty icon list falls back
                // to id 0.
                if (j.a > 0)
                {
                    if (index >= 4)
                    {
                        break;
                    }
                    item_list[index].Show(new ShowElement(j.icon != null && j.icon.Count > 0 ? j.icon[0] : 0, j.n, j.a, j.q));
                    item_list[index].gameObject.SetActive(true);
                    // Card items get an enabled collider and a UIButtonKeyMessage that calls
                    // card_click on the awarder with the first icon value as key. Other items get
                    // their collider turned off so they ignore clicks.
                    if (NewStaticData.Instance.IsCardByID(j.icon != null && j.icon.Count > 0 ? j.icon[0] : 0))
                    {
                        item_list[index].transform.GetComponent<BoxCollider>().enabled = true;
                        UIButtonKeyMessage m_button = item_list[index].transform.GetComponent<UIButtonKeyMessage>();
                        m_button.target = LadderSeasonAwarder.get_single().gameObject;
                        m_button.functionName = "card_click";
                        m_button.key = j.icon[0];
                    }
                    else
                    {
                        item_list[index].transform.GetComponent<BoxCollider>().enabled = false;
                    }
                    ++index;
                }
            }
        }
        // Ranks 1 to 3 show a medal sprite plus a number sprite. Any other rank hides the number
        // sprite, shows the label holding _ladder_str (such as 4-10) and raises the picture from y
        // 29 to 34.
        m_rank_pic.transform.localPosition = new Vector3(-380, 29, 0);
        m_rank_num_pic.enabled = true;
        m_rank_num_label.enabled = false;
        switch (_rank)
        {
            case 1:
                m_rank_pic.spriteName = "paiming_jinpai";
                m_rank_num_pic.spriteName = "paiming_one1";
                break;
            case 2:
                m_rank_pic.spriteName = "paiming_yinpai";
                m_rank_num_pic.spriteName = "paiming_tow2";
                break;
            case 3:
                m_rank_pic.spriteName = "paiming_tongpai";
                m_rank_num_pic.spriteName = "paiming_three3";
                break;
            default:
                m_rank_pic.spriteName = "Ladder_icon_four";
                m_rank_pic.transform.localPosition = new Vector3(-380, 34, 0);
                m_rank_num_pic.enabled = false;
                m_rank_num_label.enabled = true;
                break;
        }
        m_rank_pic.MakePixelPerfect();
    }

    public void release()
    {
        GameObject.Destroy(m_go);
    }
}
