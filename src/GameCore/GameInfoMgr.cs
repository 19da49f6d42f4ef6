/*
 * Loads player data from the server once per session and caches it. Each Check method takes a
 * callback and first looks in LoadedData for its request id. If the id is there, the callback runs
 * at once. If not, the method sends a request for the current user id, copies the reply into the
 * shared stores (PlayerTrainDatar, GameInfo, NewStaticData), records the id and then calls the
 * callback. If a request fails, an error dialog is shown and the id is not recorded, so the next
 * call sends the request again.
 */
using System;
using System.Collections.Generic;
using NetworkFrame;

namespace GameCore
{
    public class GameInfoMgr : Single<GameInfoMgr>
    {
        /// <summary>
        /// Request ids whose data is already in place; the Check methods read and append to this
        /// list, and Reset empties it.
        /// </summary>
        public List<uint> LoadedData = new List<uint>();

        public GameInfoMgr()
        {
        }

        /// <summary>
        /// After this, every Check method sends its request again on its next call.
        /// </summary>
        public void Reset()
        {
            LoadedData.Clear();
        }

        /// <summary>
        /// Shared failure handler. It casts the error to ErrMessage and shows its text in a
        /// confirm-only dialog; the callback is not called.
        /// </summary>
        private void get_train_info_fail_del(uint msgId, object err)
        {
            NetworkFrame.ErrMessage err2 = (NetworkFrame.ErrMessage)err;
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,null, err2.msg);  
        }
        public void CheckPlayerTrain(DataLoaded loadedCallback)
        {
            if (LoadedData.Contains(150000))
            {
                loadedCallback();
                return;
            }
            NetworkFrame.NetworkArgument kParam = new NetworkFrame.NetworkArgument();
            kParam.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(150000u, kParam, delegate(uint msgId, object msg)
            {
                NetworkFrame.MsgTrainInfo msgTrainInfo = (NetworkFrame.MsgTrainInfo)msg;
                PlayerTrainDatar.m_train_list.Clear();
                foreach (NetworkFrame.MsgTrainPlace current in msgTrainInfo.place)
                {
                    // Keeps only entries whose t is positive and below int.MaxValue; zero,
                    // negative values and 2147483647 itself are skipped.
                    if (current.t > 0 && current.t < 2147483647)
                    {
                        PlayerTrainDatar.m_train_list.Add(current.k);
                    }
                }
                // The id is recorded only after the list has been rebuilt, so a reply that throws
                // partway through leaves the request to be sent again.
                LoadedData.Add(msgId);
                loadedCallback();
            }, get_train_info_fail_del);
        }
        public void CheckPlayerStarUp(DataLoaded loadedCallback)
        {
            if (LoadedData.Contains(151000))
            {
                loadedCallback();
                return;
            }
            NetworkFrame.NetworkArgument kParam = new NetworkFrame.NetworkArgument();
            kParam.AddParam("uid", GameInfo.mUserID.ToString());
            kParam.AddParam("type", "1");
            NetworkFrame.NetworkHandler.Instance.Request(151000u, kParam, delegate(uint msgId, object msg)
            {
                NetworkFrame.StarUpdageCardResult starUpdageCardResult = msg as NetworkFrame.StarUpdageCardResult; 
                // Defaults to -1, and stays -1 when the reply has no data or its ucid is 0.
                PlayerTrainDatar.m_starup =-1;
                if(starUpdageCardResult.data != null)
                {
                    if (starUpdageCardResult.data.ucid != 0)
                    {
                        PlayerTrainDatar.m_starup = starUpdageCardResult.data.ucid;
                    }
                    
                }
                LoadedData.Add(msgId);                
                loadedCallback();
            }, get_train_info_fail_del);
        }
        /// <summary>
        /// Sends no request. It sets m_awake to -1 and marks 153102 as loaded.
        /// </summary>
        public void CheckPlayerAwake(DataLoaded loadedCallback)
        {
            if (LoadedData.Contains(153102))
            {
                loadedCallback();
                return;
            }
            PlayerTrainDatar.m_awake = -1;
            LoadedData.Add(153102);
            loadedCallback();
        }
        public void CheckPlayerLeague(DataLoaded loadedCallback)
        {
            if (LoadedData.Contains(158005))
            {
                loadedCallback();
                return;
            }
            NetworkFrame.NetworkArgument kParam = new NetworkFrame.NetworkArgument();
            kParam.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(158005u, kParam, delegate(uint msgId, object msg)
            {
                NetworkFrame.LeagueNewInfo leagueNewInfo = msg as NetworkFrame.LeagueNewInfo; 
                // LeagueType starts from the reply's type, and the group's t is added to it below.
                GameInfo.Bank.LeagueType = leagueNewInfo.data.type;
                PlayerTrainDatar.m_leaplayer_list.Clear();
                PlayerTrainDatar.m_leagear_list.Clear();
                if (leagueNewInfo.data.group != null)
                {
                    // Pads or cuts the list to exactly five slots: with three entries in ca the
                    // result is a, b, c, 0, 0, and any entries past the fifth are dropped.
                    for (int i = 0; i < 5; i++)
                    {
                        if (i < leagueNewInfo.data.group.ca.Count)
                        {
                            PlayerTrainDatar.m_leaplayer_list.Add(leagueNewInfo.data.group.ca[i]);
                        }
                        else
                        {
                            PlayerTrainDatar.m_leaplayer_list.Add(0);
                        }
                    }
                        
                    // Writes each gear id into the slot given by its s field.
                    foreach (NetworkFrame.LeagueGear current in leagueNewInfo.data.group.it)
                    {                       
                            PlayerTrainDatar.m_leagear_list[current.s] = current._id;                   
                    }
                    GameInfo.Bank.e_lea = leagueNewInfo.data.group.e;
                    // For type 2 the group offset is reduced by one: type 2 with t = 3 gives 2 + 3
                    // - 1 = 4, while type 1 with t = 3 gives 1 + 3 = 4.
                    if (leagueNewInfo.data.type == 2)
                    {
                        GameInfo.Bank.LeagueType += leagueNewInfo.data.group.t-1;
                    }
                    else
                    {
                        GameInfo.Bank.LeagueType += leagueNewInfo.data.group.t;
                    }
                    
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        PlayerTrainDatar.m_leaplayer_list.Add(0);
                    }
                }
                LoadedData.Add(msgId);                
                loadedCallback();
            }, delegate(uint msgId, object err)
            {
                NetworkFrame.ErrMessage err2 = err as NetworkFrame.ErrMessage;
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, err2.msg);
            });
        }
        public void CheckNiuDanInfo(DataLoaded loadedCallback)
        {
            UnityEngine.Debug.Log("CheckNiuDanInfo");
            if (LoadedData.Contains(10102))
            {
                loadedCallback();
                return;
            }

            NetworkFrame.NetworkArgument kParam = new NetworkFrame.NetworkArgument();
            kParam.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(10102u, kParam, delegate(uint msgId, object msg)
            {
                NiuDanList list = msg as NetworkFrame.NiuDanList; 
                // The whole list, duplicates included, replaces niudanList, but niudanDic keeps
                // only the first entry for each _id.
                NewStaticData.Instance.niudanList = list.data;
                foreach (NiuDan current in list.data)
                {
                    // niudanDic is not cleared here, so after a Reset, ids already present are
                    // logged and keep their old entries.
                    if (NewStaticData.Instance.niudanDic.ContainsKey(current._id))
                    {
                        UnityEngine.Debug.Log(current._id);
                    }
                    else
                    {   
                        NewStaticData.Instance.niudanDic.Add(current._id, current);
                    }
                    
                }
                LoadedData.Add(msgId);                
                loadedCallback();
            }, delegate(uint msgId, object err)
            {
                NetworkFrame.ErrMessage err2 = err as NetworkFrame.ErrMessage;
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, err2.msg);
            });
        }
        public void CheckCardInfo(DataLoaded loadedCallback)
        {
            if (LoadedData.Contains(10200))
            {
                loadedCallback();
                return;
            }
            // Local cards are cleared before the request is sent, so they stay empty until the
            // reply arrives.
            GameInfo.ClearCard();
            NetworkFrame.NetworkArgument kParam = new NetworkFrame.NetworkArgument();
            kParam.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(10200u, kParam, delegate(uint msgId, object msg)
            {
                NetworkFrame.CardsList cardsList = msg as NetworkFrame.CardsList; 
                GameInfo.UpdateCards(cardsList.data);
                foreach (NetworkFrame.Card current in GameInfo.Cards)
                {
                    // Only cards whose c lies from 0 to 4 inclusive are passed to
                    // UpdateLayoutCard.
                    if (current.c <= 4 && current.c >= 0)
                    {
                        GameInfo.UpdateLayoutCard(current);
                    }
                }
                LoadedData.Add(msgId);                
                loadedCallback();
            }, delegate(uint msgId, object err)
            {
                NetworkFrame.ErrMessage err2 = err as NetworkFrame.ErrMessage;
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, err2.msg);
            });
        }
        public void CheckEquipInfo(DataLoaded loadedCallback)
        {
            if (LoadedData.Contains(10400))
            {
                loadedCallback();
                return;
            }
            GameInfo.ClearEquip();
            NetworkFrame.NetworkArgument kParam = new NetworkFrame.NetworkArgument();
            kParam.AddParam("uid", GameInfo.mUserID.ToString());
            kParam.AddParam("onoff", "0");
            NetworkFrame.NetworkHandler.Instance.Request(10400u, kParam, delegate(uint msgId, object msg)
            {
                NetworkFrame.Equips equips = msg as NetworkFrame.Equips; 
                foreach (NetworkFrame.Equip current in equips.data)
                {
                    // Equipment with a nonzero s is worn first; every item, worn or not, is then
                    // added to the equipment store.
                    if (current.s != 0)
                    {
                        GameInfo.WearEquip(current);
                    }
                    GameInfo.AddEquip(current);
                }
                LoadedData.Add(msgId);                  
                loadedCallback();
            }, delegate(uint msgId, object err)
            {
                NetworkFrame.ErrMessage err2 = (NetworkFrame.ErrMessage)err;
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, err2.msg);
            });
        }
    }
}
