/*
 * Shows one card relationship as a title, a list of member players and a description, coloring
 * each member yellow when the player has that card and grey when not. SetInfo decides this for
 * each member and turns the whole entry yellow only if every member qualifies. OnOpen, OnClose and
 * OnDisable drive the detail and close tweens but do nothing for an empty slot.
 */
using UnityEngine;
using GameCore;
using System;
using NetworkFrame;

public class RelationUnitController : MonoBehaviour
{
    public TweenRotation close;
    public TweenScale detail;
    public UISprite TitleBg;
    public UILabel RelationName;
    public UILabel RelationPlayers;
    public UILabel Des;
    public UISprite frontBg;

    public CommonCardRelationship m_data;

    void Start()
    {
    }

    void Update()
    {
    }
    /// <summary>
    /// Starts true, so the tweens stay idle until SetInfo receives a relationship.
    /// </summary>
    private bool isEmpty = true;

    public void OnOpen()
    {
        if (isEmpty)
            return;
        detail.Play(true);
        close.Play(true);
    }

    public void OnClose()
    {
        if (isEmpty)
            return;
        detail.Play(false);
        close.Play(false);
    }

    public void OnDisable()
    {
        if (isEmpty)
            return;
        detail.ResetOriginal();
        close.ResetOriginal();
    }
    public void SetInfo(CommonCardRelationship relationShip,int index,int state=0)
    {
        // A null relationship shows only the grey placeholder name; m_data and the other labels
        // keep whatever they held before.
        if (relationShip == null)
        {
            RelationName.text = Utility.GreyColor(NLocalizer.get_single().get_info(27009));
            TitleBg.spriteName = "Player-attributes_tit_backgroundno01";
            isEmpty = true;
            return;
        }
        else
        {
            m_data = relationShip;
            isEmpty = false;
        }

        RelationPlayers.text = String.Empty;
        bool is_true = true;
        // Ids of 0 or less are skipped. With state above 0, membership is checked against the card
        // ids in PlayerTrainDatar.m_leaplayer_list, otherwise against GameInfo.HasLayoutCard. For
        // group {101, 0, 205} where only 101 qualifies, 101 is yellow, 205 grey, and the title
        // turns grey.
        foreach (int pla_id in relationShip.group)
        {
            if (pla_id > 0)
            {
                if (state > 0)
                {
                    bool flag = false;
                    foreach (var card in PlayerTrainDatar.m_leaplayer_list)
                    {
                        if (GameInfo.GetCard(card) != null && GameInfo.GetCard(card).card._id == pla_id)
                        {
                            flag = true;
                        }
                    }

                    if (!flag)
                    {
                        is_true = false;
                        // Each name is followed by two spaces, including the last one.
                        RelationPlayers.text = RelationPlayers.text + Utility.GreyColor(NewStaticData.Instance.PlayerDataList.GetElement(pla_id).n) + "  ";
                    }

                    else
                    {
                        RelationPlayers.text = RelationPlayers.text + Utility.YellowColor(NewStaticData.Instance.PlayerDataList.GetElement(pla_id).n) + "  ";
                    }

                }
                else
                {
                    if (!GameInfo.HasLayoutCard(pla_id))
                    {
                        is_true = false;
                        RelationPlayers.text = RelationPlayers.text + Utility.GreyColor(NewStaticData.Instance.PlayerDataList.GetElement(pla_id).n) + "  ";
                    }

                    else
                    {
                        RelationPlayers.text = RelationPlayers.text + Utility.YellowColor(NewStaticData.Instance.PlayerDataList.GetElement(pla_id).n) + "  ";
                    }
                }

            }
        }
        if (is_true == true)
        {
            TitleBg.spriteName = "Player-attributes_tit_background001";
            RelationName.text = Utility.YellowColor(relationShip.n);
            // Only the first entry of e supplies the description, so e needs at least one entry.
            Des.text = Utility.YellowColor(relationShip.e[0].n);
        }
        else
        {
            TitleBg.spriteName = "Player-attributes_tit_backgroundno01";
            RelationName.text = Utility.GreyColor(relationShip.n);
            Des.text = Utility.GreyColor(relationShip.e[0].n);
        }
    }

}
