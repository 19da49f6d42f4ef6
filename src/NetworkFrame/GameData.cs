/*
 * Defines the player's card model and the response types that carry cards. Card keeps per-card
 * progress values and derives attribute lists from static card data in two parallel pipelines:
 * refresh for the normal lineup and refreshlea for the league lineup. Each pipeline builds a base
 * value from attribute, growth, level, the aplus percent and the multiplier am. It then applies
 * slot percent bonuses, relationship bonuses, slot flat bonuses and potential points, and finally
 * the skill effect from sa or sax. The results sit in private cached lists that both pipelines
 * share; getters return those caches, some recomputing on every call and some only on first use,
 * and the price methods sum them. The remaining types are mostly NetMsg subclasses holding
 * star-up, awaken, switch, detail, draw and card-list payloads.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using GameCore;
using UnityEngine;


namespace NetworkFrame
{
    /// <summary>
    /// Marked [Serializable] so that Clone can deep-copy it with BinaryFormatter, including every
    /// cached attribute list.
    /// </summary>
    [Serializable]
    public class Card : ICloneable
    {
        public const int max_star = 10;

        /// <summary>
        /// Used as the second index into UpdateStareList.data[card.q] by refresh and refreshlea, so
        /// it must be a valid index for the card's quality or those methods throw.
        /// </summary>
        public int s { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        public int lv { get; set; }

        /// <summary>
        /// 修行
        /// </summary>
        public int x { get; set; }

        /// <summary>
        /// 潜力
        /// </summary>
        public int ql { get; set; }

        /// <summary>
        /// 潜力加成
        /// </summary>
        public int qla { get; set; }

        /// <summary>
        /// Lineup slot of the card: Has_hubi_eff only checks Bank.e when it is below 5, and
        /// get_all_att() and get_all_att_lea(type) pass it as the position.
        /// </summary>
        public int c { get; set; }

        /// <summary>
        /// 能量
        /// </summary>
        public int ex { get; set; }

        /// <summary>
        /// 卡的技能
        /// </summary>
        public List<Skill> j_ss { get; set; }

        /// <summary>
        /// Backing list for h_ss, kept separate so that the setter can fold entry 30 into the first
        /// nine entries on assignment.
        /// </summary>
        private List<int> h_ss_c;
        /// <summary>
        /// 卡的额外维度加成
        /// </summary>
        public List<int> h_ss
        {
            get
            {
                return h_ss_c;
            }
            // Stores the assigned list itself, not a copy, so the caller's list is changed too.
            // Folding runs only when the list has exactly 31 entries and entry 30 is positive. For
            // example, entry 30 = 3 adds 3 to each of entries 0..8 and then sets entry 30 to 0. A
            // second assignment of the same list therefore changes nothing more.
            set
            {
                h_ss_c = value;

                //如果潜力在第30位

                if (h_ss_c != null && h_ss_c.Count == 31 && h_ss_c[30] > 0)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        h_ss_c[i] += h_ss_c[30];
                    }
                    h_ss_c[30] = 0;
                }
            }
        }

        /// <summary>
        /// 卡的粉丝数
        /// </summary>
        public double fs { get; set; }

        /// <summary>
        /// 总的粉丝数
        /// </summary>
        public int fs_all { get; set; }

        /// <summary>
        /// 卡位置
        /// </summary>
        public int d { get; set; }

        /// <summary>
        /// 卡所装备的道具
        /// </summary>
        public List<int> tf { get; set; }

        /// <summary>
        /// 卡的排序优先级
        /// </summary>
        public int sort_value;

        /// <summary>
        /// 使用第几次技能
        /// </summary>
        public int ss { get; set; }

        public int ss_c { get; set; }

        /// <summary>
        /// Returns the last superFans index whose fans threshold fs has reached, capped at
        /// config[11] of the card's quality entry. For thresholds [0, 100, 500] and fs = 250, the
        /// loop stops at i = 2 and gives 1; with a cap of 0 it would give 0. If fs is below the
        /// first threshold, the result is -1, unless the cap is lower.
        /// </summary>
        public int SUPER_LV
        {
            get
            {
				int i = 0;
				for (; i < GameCore.NewStaticData.Instance.superFans.Count; i++)
                {

					if (fs < GameCore.NewStaticData.Instance.superFans [i].fans) {

						int t = i - 1 >= GameCore.NewStaticData.Instance.SystemQualityList [card.q].config [11] ? GameCore.NewStaticData.Instance.SystemQualityList [card.q].config [11] : i - 1;
						return t;
					}
                }

				// Reached when fs meets every threshold: i equals the list count, so the last
				// index is returned, still capped by config[11].
				int r = i - 1 >= GameCore.NewStaticData.Instance.SystemQualityList [card.q].config [11] ? GameCore.NewStaticData.Instance.SystemQualityList [card.q].config [11] : i - 1;
				return r;
            }
        }

        /// <summary>
        /// Not backed by a field: every read looks up the static card data by i in PlayerDataList,
        /// and the setter only copies value._id into i.
        /// </summary>
        public CommonCardData card
        {
            get
            {
                // Id 30017 is resolved to the entry for 10002; every other id is looked up as it
                // is.
                if (i == 30017)
                {
                    return GameCore.NewStaticData.Instance.PlayerDataList.GetElement(10002);
                }
                return GameCore.NewStaticData.Instance.PlayerDataList.GetElement(i);
            }
            set
            {
                i = value._id;
            }
        }

        /// <summary>
        /// Deep copy by serializing this object into memory and reading it back. Every object
        /// reachable through its fields, such as the Skill and AttEffect values, must be
        /// serializable, otherwise Serialize throws.
        /// </summary>
        public object Clone()
        {
            MemoryStream memStream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(memStream, this);
            memStream.Seek(0, SeekOrigin.Begin);
            object newObject = formatter.Deserialize(memStream);
            memStream.Close();
            return newObject;
        }
        /// <summary>
        /// True only when the slot c is below 5 and Bank.e[c].a1 holds an element whose i is 48 and
        /// whose ex list contains this card's static id. It decides whether refresh applies sax
        /// rather than sa.
        /// </summary>
        public bool Has_hubi_eff
        {
            get
            {
                if (c < 5)
                {
                    foreach (AttRatioElement m in GameCore.GameInfo.Bank.e[c].a1)
                    {
                        if (m.i == 48 && m.ex != null && m.ex.Contains(card._id))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// League counterpart of Has_hubi_eff, which refreshlea uses to choose between sax and sa.
        /// It only looks at the first five entries of the league player list.
        /// </summary>
        public bool Has_league_hubi_eff
        {
            get
            {
                for (int i = 0; i < 5 && i < PlayerTrainDatar.m_leaplayer_list.Count; i++)
                {
                    // The league slot index i both matches the card and selects the e_lea entry;
                    // slots without a player or without an e_lea entry are skipped.
                    if (PlayerTrainDatar.m_leaplayer_list[i] == _id && GameCore.GameInfo.Bank.e_lea != null && GameCore.GameInfo.Bank.e_lea.Count > i)
                    {
                        foreach (AttRatioElement m in GameCore.GameInfo.Bank.e_lea[i].a1)
                        {
                            if (m.i == 48 && m.ex != null && m.ex.Contains(card._id))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 卡牌id
        /// </summary>
        public int _id { get; set; }
        /// <summary>
        /// 卡的id
        /// </summary>
        public int i { get; set; }
        /// <summary>
        /// 卡的Multiple
        /// </summary>
        public double am { get; set; }
        /// <summary>
        /// 卡的技能
        /// </summary>
        public List<Skill> j { get; set; }
        /// <summary>
        /// 卡的额外维度加成
        /// </summary>
        public List<int> h { get; set; }
        /// <summary>
        /// 预备身体
        /// </summary>
        public int en_a { get; set; }
        /// <summary>
        /// 预备天赋
        /// </summary>
        public int ca { get; set; }

        /// <summary>
        /// Skill effects applied last by both pipelines: sax when the matching hubi check passes,
        /// otherwise sa. Each carries a2 percent entries and a1 flat entries.
        /// </summary>
        public AttEffect sa { get; set; }
        public AttEffect sax { get; set; }

        /// <summary>
        /// Cache of the rounded base values, shared by refresh and refreshlea; both write the same
        /// base numbers into it.
        /// </summary>
        List<int> raw_show_att;

        List<double> raw_show_att_double;

        /// <summary>
        /// all_show_att holds the values after lineup bonuses and potential; all_show_att_new holds
        /// those values after the skill effect as well.
        /// </summary>
        List<double> all_show_att;
        List<double> all_show_att_new;

        /// <summary>
        /// League copies of the two lists above, written only by refreshlea.
        /// </summary>
        List<double> all_show_att_lea;
        List<double> all_show_att_new_lea;



        public int num = 1; //用于卡的数量

        /// <summary>
        /// Recomputes all four normal-lineup lists for slot pos. Lineup bonuses apply only when pos
        /// is 0..4, so -1 yields base values plus potential and skill effects. The order matters:
        /// percent bonuses come before flat bonuses, so flat additions are never scaled.
        /// </summary>
        public void refresh(int pos)
        {
            if (raw_show_att == null)
            {
                raw_show_att = new List<int>();
            }
            if (all_show_att == null)
            {
                all_show_att = new List<double>();
            }
            if (raw_show_att_double == null)
            {
                raw_show_att_double = new List<double>();
            }
            if (all_show_att_new == null)
            {
                all_show_att_new = new List<double>();
            }
            // Each cache is cleared and zero-filled whenever its length differs from the card's
            // attribute count, so the index loops below never go out of range.
            if (raw_show_att.Count != card.att.Count)
            {
                raw_show_att.Clear();
                for (int i = 0; i < card.att.Count; i++)
                {
                    raw_show_att.Add(0);
                }
            }

            if (all_show_att_new.Count != card.att.Count)
            {
                all_show_att_new.Clear();
                for (int i = 0; i < card.att.Count; i++)
                {
                    all_show_att_new.Add(0);
                }
            }
            if (all_show_att.Count != card.att.Count)
            {
                all_show_att.Clear();
                for (int i = 0; i < card.att.Count; i++)
                {
                    all_show_att.Add(0);
                }
            }
            if (raw_show_att_double.Count != card.att.Count)
            {
                raw_show_att_double.Clear();
                for (int i = 0; i < card.att.Count; i++)
                {
                    raw_show_att_double.Add(0);
                }
            }

            //技能增京
            float rat = (float)GameCore.NewStaticData.Instance.UpdateStareList.data[card.q][s].aplus * 0.01f;
            // Base value = (att + (lv - 1) × b) × (1 + aplus%) × am. For att 100, lv 5, b 10,
            // aplus 20 and am 1, this gives (100 + 40) × 1.2 = 168.
            for (int i = 0; i < (int)raw_show_att.Count; i++)
            {
                raw_show_att_double[i] = ((card.att[i] + (lv - 1) * card.b[i]) * (1f + rat)) * am;//红色：原始属性+（等级-1）×成长性+升阶增加值+技能增加值
                // Only this integer copy is rounded; all later steps work on the unrounded double.
                raw_show_att[i] = Utility.RoundToInt(raw_show_att_double[i]);
                all_show_att[i] = raw_show_att_double[i];
            }

            // Slots outside 0..4 skip every lineup-based bonus: slot percent, relationships and
            // slot flat.
            if (pos >= 0 && pos <= 4)
            {
                // Slot percent bonuses: an element index below 9 scales one attribute by (1 + a%),
                // and index 30 scales all of the first nine. Other indexes are ignored, here and
                // in every similar loop below.
                if (GameCore.GameInfo.Bank.e != null && GameCore.GameInfo.Bank.e.Count > pos)
                {
                    foreach (AttRatioElement m in GameCore.GameInfo.Bank.e[pos].a2)
                    {
                        int i = m.i;
                        if (i < 9)
                        {
                            all_show_att[i] = all_show_att[i] * (1f + (double)m.a * 0.01f);
                        }
                        if (i == 30)
                        {
                            for (int j = 0; j < 9; j++)
                            {
                                all_show_att[j] = all_show_att[j] * (1f + (double)m.a * 0.01f);
                            }
                        }
                    }
                }


                // A relationship counts for this card only when its first group member equals the
                // card's i. Every positive id in the group must pass HasLayoutCard; ids of zero or
                // less are skipped, and one failure drops the whole relationship.
                foreach (CommonCardRelationship c in GameCore.NewStaticData.Instance.CardRelationshipList)
                {
                    if (c.group[0] == i)
                    {
                        bool can = true;
                        foreach (int g in c.group)
                        {
                            if (g > 0)
                            {
                                if (!GameCore.GameInfo.HasLayoutCard(g))
                                {
                                    can = false;
                                    break;
                                }
                            }
                        }
                        if (can)
                        {
                            foreach (Eff e in c.e)
                            {
                                int i = e.e;
                                if (i < 9)
                                {
                                    // a[1] selects the mode: 0 adds a[0] as a flat amount, and 1
                                    // scales by (1 + a[0]%). Any other mode value is ignored.
                                    if (e.a[1] == 0)
                                    {
                                        all_show_att[i] = all_show_att[i] + e.a[0];
                                    }
                                    else if (e.a[1] == 1)
                                    {
                                        all_show_att[i] = all_show_att[i] * (e.a[0] * 0.01f + 1);
                                    }
                                }
                                if (i == 30)
                                {
                                    for (int j = 0; j < 9; j++)
                                    {
                                        if (e.a[1] == 0)
                                        {
                                            all_show_att[j] = all_show_att[j] + e.a[0];
                                        }
                                        else if (e.a[1] == 1)
                                        {
                                            all_show_att[j] = all_show_att[j] * (e.a[0] * 0.01f + 1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                // Slot flat bonuses come after the percent and relationship steps, so they are
                // added unscaled.
                if (GameCore.GameInfo.Bank.e != null && GameCore.GameInfo.Bank.e.Count > pos)
                {

                    foreach (AttRatioElement m in GameCore.GameInfo.Bank.e[pos].a1)
                    {
                        int i = m.i;
                        if (i < 9)
                        {
                            all_show_att[i] = all_show_att[i] + m.a;
                        }
                        if (i == 30)
                        {
                            for (int j = 0; j < 9; j++)
                            {
                                all_show_att[j] = all_show_att[j] + m.a;
                            }
                        }
                    }
                }
            }

            //潜力增加的属性
            for (int i = 0; i < (int)raw_show_att.Count; i++)
            {
                if (i < 9)
                {
                    // Potential points are added to the first nine attributes only, so h must have
                    // at least nine entries whenever the card has nine or more attributes.
                    all_show_att[i] = all_show_att[i] + h[i];
                }
                // Seeds the skill-effect list with the current totals, so attributes that no skill
                // entry touches keep these values.
                all_show_att_new[i] = all_show_att[i];
            }
            // The hubi check decides which effect set applies; only one of sax or sa is used,
            // never both.
            if (Has_hubi_eff)
            {
                if (sax != null)
                {
                    if (sax.a2 != null)
                    {
                        foreach (AttRatioElement m in sax.a2)
                        {
                            int i = m.i;
                            if (i < 9)
                            {
                                // Each percent entry recomputes from all_show_att instead of the
                                // running value, so two entries for the same attribute do not
                                // stack. The later entry replaces the earlier one.
                                all_show_att_new[i] = all_show_att[i] * (1f + (double)m.a * 0.01f);
                            }
                            if (i == 30)
                            {
                                for (int j = 0; j < 9; j++)
                                {
                                    all_show_att_new[j] = all_show_att[j] * (1f + (double)m.a * 0.01f);
                                }
                            }
                        }
                    }
                    if (sax.a1 != null)
                    {
                        foreach (AttRatioElement m in sax.a1)
                        {
                            int i = m.i;
                            if (i < 9)
                            {
                                // Flat skill additions run after all percent entries and do
                                // accumulate onto all_show_att_new.
                                all_show_att_new[i] = all_show_att_new[i] + m.a;
                            }
                            if (i == 30)
                            {
                                for (int j = 0; j < 9; j++)
                                {
                                    all_show_att_new[j] = all_show_att_new[j] + m.a;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (sa != null)
                {
                    if (sa.a2 != null)
                    {
                        foreach (AttRatioElement m in sa.a2)
                        {
                            int i = m.i;
                            if (i < 9)
                            {
                                all_show_att_new[i] = all_show_att[i] * (1f + (double)m.a * 0.01f);
                            }
                            if (i == 30)
                            {
                                for (int j = 0; j < 9; j++)
                                {
                                    all_show_att_new[j] = all_show_att[j] * (1f + (double)m.a * 0.01f);
                                }
                            }
                        }
                    }
                    if (sa.a1 != null)
                    {
                        foreach (AttRatioElement m in sa.a1)
                        {
                            int i = m.i;
                            if (i < 9)
                            {
                                all_show_att_new[i] = all_show_att_new[i] + m.a;
                            }
                            if (i == 30)
                            {
                                for (int j = 0; j < 9; j++)
                                {
                                    all_show_att_new[j] = all_show_att_new[j] + m.a;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// League version of refresh, writing all_show_att_lea and all_show_att_new_lea. The pos
        /// argument is replaced by the card's own league slot, and a type of 1 or 2 adds daily and
        /// weekly league multipliers at the end.
        /// </summary>
        public void refreshlea(int pos, int type)
        {
            if (raw_show_att == null)
            {
                raw_show_att = new List<int>();
            }
            if (all_show_att_lea == null)
            {
                all_show_att_lea = new List<double>();
            }
            if (raw_show_att_double == null)
            {
                raw_show_att_double = new List<double>();
            }
            if (all_show_att_new_lea == null)
            {
                all_show_att_new_lea = new List<double>();
            }
            if (raw_show_att.Count != card.att.Count)
            {
                raw_show_att.Clear();
                for (int i = 0; i < card.att.Count; i++)
                {
                    raw_show_att.Add(0);
                }
            }

            if (all_show_att_new_lea.Count != card.att.Count)
            {
                all_show_att_new_lea.Clear();
                for (int i = 0; i < card.att.Count; i++)
                {
                    all_show_att_new_lea.Add(0);
                }
            }
            if (all_show_att_lea.Count != card.att.Count)
            {
                all_show_att_lea.Clear();
                for (int i = 0; i < card.att.Count; i++)
                {
                    all_show_att_lea.Add(0);
                }
            }
            if (raw_show_att_double.Count != card.att.Count)
            {
                raw_show_att_double.Clear();
                for (int i = 0; i < card.att.Count; i++)
                {
                    raw_show_att_double.Add(0);
                }
            }

            //技能增京
            float rat = (float)GameCore.NewStaticData.Instance.UpdateStareList.data[card.q][s].aplus * 0.01f;
            for (int i = 0; i < (int)raw_show_att.Count; i++)
            {
                raw_show_att_double[i] = ((card.att[i] + (lv - 1) * card.b[i]) * (1f + rat)) * am;//红色：原始属性+（等级-1）×成长性+升阶增加值+技能增加值
                raw_show_att[i] = Utility.RoundToInt(raw_show_att_double[i]);
                all_show_att_lea[i] = raw_show_att_double[i];
            }

            // The slot becomes the last index in the league list that holds this card's _id, or -1
            // if it is absent, whatever the caller passed.
            pos = -1;
            for (int i = 0; i < PlayerTrainDatar.m_leaplayer_list.Count; i++)
            {
                if (PlayerTrainDatar.m_leaplayer_list[i] == _id)
                {
                    pos = i;
                }
            }

            if (pos >= 0 && pos <= 4)
            {
                if (GameCore.GameInfo.Bank.e_lea != null && GameCore.GameInfo.Bank.e_lea.Count > pos)
                {
                    foreach (AttRatioElement m in GameCore.GameInfo.Bank.e_lea[pos].a2)
                    {
                        int i = m.i;
                        if (i < 9)
                        {
                            all_show_att_lea[i] = all_show_att_lea[i] * (1f + (double)m.a * 0.01f);
                        }
                        if (i == 30)
                        {
                            for (int j = 0; j < 9; j++)
                            {
                                all_show_att_lea[j] = all_show_att_lea[j] * (1f + (double)m.a * 0.01f);
                            }
                        }
                    }
                }


                // Same relationship rule as refresh, except that members are checked against the
                // cards placed in the league list instead of HasLayoutCard.
                foreach (CommonCardRelationship c in GameCore.NewStaticData.Instance.CardRelationshipList)
                {
                    if (c.group[0] == i)
                    {
                        bool can = true;
                        foreach (int g in c.group)
                        {
                            if (g > 0)
                            {
                                bool ok = false;
                                //有在五个位置之一
                                foreach (int q in PlayerTrainDatar.m_leaplayer_list)
                                {
                                    // Slots whose id has no card in GameInfo are skipped, and only
                                    // a matching static card _id satisfies the member.
                                    if (GameCore.GameInfo.GetCard(q) != null)
                                    {
                                        if (GameCore.GameInfo.GetCard(q).card._id == g)
                                        {
                                            ok = true;
                                        }
                                    }
                                }
                                if (!ok)
                                {
                                    can = false;
                                    break;
                                }
                            }
                        }
                        if (can)
                        {
                            foreach (Eff e in c.e)
                            {
                                int i = e.e;
                                if (i < 9)
                                {
                                    if (e.a[1] == 0)
                                    {
                                        all_show_att_lea[i] = all_show_att_lea[i] + e.a[0];
                                    }
                                    else if (e.a[1] == 1)
                                    {
                                        all_show_att_lea[i] = all_show_att_lea[i] * (e.a[0] * 0.01f + 1);
                                    }
                                }
                                if (i == 30)
                                {
                                    for (int j = 0; j < 9; j++)
                                    {
                                        if (e.a[1] == 0)
                                        {
                                            all_show_att_lea[j] = all_show_att_lea[j] + e.a[0];
                                        }
                                        else if (e.a[1] == 1)
                                        {
                                            all_show_att_lea[j] = all_show_att_lea[j] * (e.a[0] * 0.01f + 1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                if (GameCore.GameInfo.Bank.e_lea != null && GameCore.GameInfo.Bank.e_lea.Count > pos)
                {

                    foreach (AttRatioElement m in GameCore.GameInfo.Bank.e_lea[pos].a1)
                    {
                        int i = m.i;
                        if (i < 9)
                        {
                            all_show_att_lea[i] = all_show_att_lea[i] + m.a;
                        }
                        if (i == 30)
                        {
                            for (int j = 0; j < 9; j++)
                            {
                                all_show_att_lea[j] = all_show_att_lea[j] + m.a;
                            }
                        }
                    }
                }
            }



            //潜力增加的属性
            for (int i = 0; i < (int)raw_show_att.Count; i++)
            {
                if (i < 9)
                {
                    all_show_att_lea[i] = all_show_att_lea[i] + h[i];
                }
                all_show_att_new_lea[i] = all_show_att_lea[i];
            }

            // Chooses sax over sa by the league hubi check instead of the normal-lineup one.
            if (Has_league_hubi_eff)
            {
                if (sax != null)
                {
                    if (sax.a2 != null)
                    {
                        foreach (AttRatioElement m in sax.a2)
                        {
                            int i = m.i;
                            if (i < 9)
                            {
                                all_show_att_new_lea[i] = all_show_att_lea[i] * (1f + (double)m.a * 0.01f);
                            }
                            if (i == 30)
                            {
                                for (int j = 0; j < 9; j++)
                                {
                                    all_show_att_new_lea[j] = all_show_att_lea[j] * (1f + (double)m.a * 0.01f);
                                }
                            }
                        }
                    }
                    if (sax.a1 != null)
                    {
                        foreach (AttRatioElement m in sax.a1)
                        {
                            int i = m.i;
                            if (i < 9)
                            {
                                all_show_att_new_lea[i] = all_show_att_new_lea[i] + m.a;
                            }
                            if (i == 30)
                            {
                                for (int j = 0; j < 9; j++)
                                {
                                    all_show_att_new_lea[j] = all_show_att_new_lea[j] + m.a;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (sa != null)
                {
                    if (sa.a2 != null)
                    {
                        foreach (AttRatioElement m in sa.a2)
                        {
                            int i = m.i;
                            if (i < 9)
                            {
                                all_show_att_new_lea[i] = all_show_att_lea[i] * (1f + (double)m.a * 0.01f);
                            }
                            if (i == 30)
                            {
                                for (int j = 0; j < 9; j++)
                                {
                                    all_show_att_new_lea[j] = all_show_att_lea[j] * (1f + (double)m.a * 0.01f);
                                }
                            }
                        }
                    }
                    if (sa.a1 != null)
                    {
                        foreach (AttRatioElement m in sa.a1)
                        {
                            int i = m.i;
                            if (i < 9)
                            {
                                all_show_att_new_lea[i] = all_show_att_new_lea[i] + m.a;
                            }
                            if (i == 30)
                            {
                                for (int j = 0; j < 9; j++)
                                {
                                    all_show_att_new_lea[j] = all_show_att_new_lea[j] + m.a;
                                }
                            }
                        }
                    }
                }
            }




            // 特训赛 buff

            if (type == 1)
            {
                // With type 1, the daily and weekly buffs are checked against the _a lists. Both
                // can apply and they compound: with a value of 100, dbr 10 and wbr 20, the result
                // is 100 × 1.1 × 1.2 = 132.
                if (PlayerTrainDatar.m_daily_player_a.Contains(card._id))
                {
                    for (int j = 0; j < 9; j++)
                    {
                        all_show_att_new_lea[j] = all_show_att_new_lea[j] * (1f + GameCore.NewStaticData.Instance.NewLeagueConfig.dbr * 0.01f);
                    }
                }
                if (PlayerTrainDatar.m_weekly_player_a.Contains(card._id))
                {
                    for (int j = 0; j < 9; j++)
                    {
                        all_show_att_new_lea[j] = all_show_att_new_lea[j] * (1f + GameCore.NewStaticData.Instance.NewLeagueConfig.wbr * 0.01f);
                    }
                }
            }
            else if (type == 2)
            {
                // With type 2 the _s lists are checked instead. Any other type adds no buff, and
                // the buffs touch only the first nine attributes.
                if (PlayerTrainDatar.m_daily_player_s.Contains(card._id))
                {
                    for (int j = 0; j < 9; j++)
                    {
                        all_show_att_new_lea[j] = all_show_att_new_lea[j] * (1f + GameCore.NewStaticData.Instance.NewLeagueConfig.dbr * 0.01f);
                    }
                }
                if (PlayerTrainDatar.m_weekly_player_s.Contains(card._id))
                {
                    for (int j = 0; j < 9; j++)
                    {
                        all_show_att_new_lea[j] = all_show_att_new_lea[j] * (1f + GameCore.NewStaticData.Instance.NewLeagueConfig.wbr * 0.01f);
                    }
                }
            }
        }

        /// <summary>
        /// 取得卡的展示属性（顺序同API）（相应位置）
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public List<Double> get_show_att_double(int pos)
        {
            // Lazy cache: refresh runs only while the list is still null, so later calls return
            // the values from the most recent refresh, regardless of pos.
            if (raw_show_att_double == null)
            {
                raw_show_att_double = new List<Double>();
                refresh(pos);
            }

            return raw_show_att_double;

        }

        /// <summary>
        /// 取得卡的展示属性（顺序同API）（相应位置）
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public List<int> get_show_att(int pos)
        {
            // Same lazy rule as get_show_att_double; both return lists filled by the same refresh.
            if (raw_show_att == null)
            {
                raw_show_att = new List<int>();
                refresh(pos);
            }

            return raw_show_att;

        }

        /// <summary>
        /// 卡的战斗属性（顺序同API）（相应位置，竞技场用）
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public List<double> get_all_att_new(int pos)
        {
            // Computed only on first use; after that it returns whatever the last refresh or
            // get_all_att call left in place.
            if (all_show_att_new == null)
            {
                all_show_att_new = new List<double>();
                refresh(pos);
            }
            return all_show_att_new;
        }

        /// <summary>
        /// 卡的战斗属性（顺序同API）（相应位置，特训赛用）
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public List<double> get_all_att_new_lea(int pos, int type)
        {
            // Computed only on first use; get_all_att_lea refreshes it as a side effect.
            if (all_show_att_new_lea == null)
            {
                all_show_att_new_lea = new List<double>();
                refreshlea(pos, type);
            }
            return all_show_att_new_lea;
        }


        /// <summary>
        /// 卡的战斗属性（顺序同API）（相应位置）
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public List<double> get_all_att(int pos)
        {
            // Unlike the lazy getters, this call always reruns refresh, which also updates the raw
            // lists and all_show_att_new.
            all_show_att = new List<double>();
            refresh(pos);
            return all_show_att;
        }

        /// <summary>
        /// 卡的实际属性（顺序同API）（相应位置 不能作为和服务器的參考值 只是用来展示属性数值变化）
        /// </summary>
        /// <returns></returns>
        public List<double> get_all_att()
        {
            // Uses the card's own slot c as the position.
            return get_all_att(c);
        }
        public List<double> get_all_att_lea(int pos, int type)
        {
            // Always reruns refreshlea, so the league list and all_show_att_new_lea are both
            // rebuilt.
            all_show_att_lea = new List<double>();
            refreshlea(pos, type);
            return all_show_att_lea;
        }
        public List<double> get_all_att_lea(int type)
        {
            // Passes c, but refreshlea replaces it with the card's league slot anyway.
            return get_all_att_lea(c, type);
        }

        /// <summary>
        /// 卡牌的价格总值
        /// </summary>
        /// <returns></returns>
        public int GetPrice()
        {
            // Floor of the sum of all_show_att_new. For totals 10.4 and 20.3, the sum is 30.7 and
            // the result is 30.
            double totalprice = 0;
            // This call reruns refresh at slot c, which is what makes the cached list read on the
            // next line current.
            List<double> ds1 = get_all_att();
            List<double> ds0 = get_all_att_new();
            for (int i = 0; i < ds0.Count; i++)
            {
                totalprice = totalprice + ds0[i];
            }
            return (int)Mathf.FloorToInt((float)totalprice);
        }

        // 特训赛 价格计算
        public int GetLeaPrice(int type)
        {
            // League price: the first call rebuilds both league lists for the given type, and the
            // second returns the refreshed skill-effect list, whose sum is floored.
            double totalprice = 0;
            List<double> ds1 = get_all_att_lea(type);
            List<double> ds0 = get_all_att_new_lea(type);
            for (int i = 0; i < ds0.Count; i++)
            {
                totalprice = totalprice + ds0[i];
            }
            return (int)Mathf.FloorToInt((float)totalprice);
        }

        public int GetSelfPrice()
        {
            // Sums the unrounded base values from the last refresh, without lineup, potential or
            // skill bonuses, and floors the result.
            double totalprice = 0;
            List<double> ds1 = get_show_att_double();
            for (int i = 0; i < ds1.Count; i++)
            {
                totalprice = totalprice + ds1[i];
            }
            return (int)Mathf.FloorToInt((float)totalprice);
        }


        public List<double> get_show_att_double()
        {
            // Slot -1 means that, if this triggers the first refresh, no lineup bonuses are
            // applied.
            return get_show_att_double(-1);
        }

        /// <summary>
        /// 取得卡的展示属性（顺序同API）（相应位置）
        /// </summary>
        /// <returns></returns>
        public List<int> get_show_att()
        {
            return get_show_att(-1);
        }

        /// <summary>
        /// 卡的战斗属性（顺序同API）
        /// </summary>
        /// <returns></returns>
        public List<double> get_all_att_new()
        {
            return get_all_att_new(-1);
        }

        // 卡的特训赛战斗属性（顺序同API）
        public List<double> get_all_att_new_lea(int type)
        {
            return get_all_att_new_lea(-1, type);
        }

        /// <summary>
        /// Equivalent to refresh(-1): base values, potential and skill effects, with no slot
        /// bonuses.
        /// </summary>
        public void refresh()
        {
            refresh(-1);
        }

    }

    /// <summary>
    /// Serializable like Card, so the fields inherited from Card plus ucid and begint survive
    /// Clone.
    /// </summary>
    [Serializable]
    public class StarUpdageCardData : Card
    {
        /// <summary>
        /// 主力卡牌id
        /// </summary>
        public int ucid { get; set; }

        /// <summary>
        /// 升阶开始
        /// </summary>
        public int begint { get; set; }

    }
		    
    /// <summary>
    /// 升阶结果
    /// </summary>
    public class StarUpdageCardResult : NetMsg
    {
	    	    
        /// <summary>
        /// Star-up payload, typed as the Card subclass so that it carries ucid and begint.
        /// </summary>
        public StarUpdageCardData data { get; set; }

    }

    /// <summary>
    /// 升阶结果
    /// </summary>
    public class AwakeCardResult : NetMsg
    {

        /// <summary>
        /// Carries a plain Card, unlike the star-up result.
        /// </summary>
        public Card data { get; set; }

    }

    public class AnjinKaResult : NetMsg
    {

        public Card data { get; set; }

    }
    
    
    /// <summary>
    /// 切换卡
    /// </summary>
    public class CardSwitchData : NetMsg
    {
	    	    
        public string msg { get; set; }
		/// <summary>
		/// Effect list returned with a card switch, of the same AttEffect type as Card.sa and
		/// Card.sax.
		/// </summary>
		public List<AttEffect> e { get; set; }

    }

    /// <summary>
    /// 卡牌详细资料 邀请用
    /// </summary>
    public class CardDetailResult : NetMsg
    {
	    	    
        public string d { get; set; }
		public List<int> c { get; set; }

    }
    
    /// <summary>
    /// 抽卡结果
    /// </summary>
    public class PickResult : NetMsg
    {

		public UserInfoBank user { get; set; }
        /// <summary>
        /// Cards obtained by the draw, with the updated user data alongside.
        /// </summary>
        public List<Card> cards { get; set; }
        public int rpi { get; set; }

    }

    /// <summary>
    /// 最后一抽 只专用于主线
    /// </summary>
    public class PickLastResult : NetMsg
    {

		public UserInfoBank user { get; set; }
		/// <summary>
		/// Same shape as PickResult, plus sw and iid.
		/// </summary>
		public List<Card> cards { get; set; }

		public int rpi { get; set; }
		public int sw { get; set; }
		public int iid { get; set; }
    }
		
	/// <summary>
	/// 选择卡确定 
	/// </summary>
	public class DraftCardConfirmResult: NetMsg
	{
		public string tid { get; set; }
		public UserInfoBank user { get; set; }
		public DraftGift gift { get; set; }
		
	}
	
	/// <summary>
	/// 选择卡礼物
	/// </summary>
	public class DraftGift
	{
		public int valid { get; set; }
		public string msg { get; set; }
		
		/// <summary>
		/// Public fields rather than properties, unlike most types here; i1, i2 and cards form the
		/// item, equipment and card reward set.
		/// </summary>
		public List<AttElement> i1;
		public List<Equip> i2;
		public List<Card> cards;
	}

    /// <summary>
    /// 卡组数据
    /// </summary>
    public class CardsList : NetMsg
    {

        /// <summary>
        /// Card list with its type and the skills to show.
        /// </summary>
        public List<Card> data { get; set; }
        public int type { get; set; }


        public List<skillEle> skill { get; set; }

    }

	/// <summary>
	/// 需展示技能
	/// </summary>
    public class skillEle
    {
        public int i { get; set; }

        public int lv { get; set; }

    }

	/// <summary>
	/// 已查看过的招募卡列表
	/// </summary>
    public class CardViewedList : NetMsg
    {

        public List<int> data { get; set; }

    }

	/// <summary>
	/// 卡牌信息详情
	/// </summary>
    public class CardStateDetail : NetMsg
    {

        public List<string> data { get; set; }
        public int sk { get; set; }
        public List<AttEffect> e { get; set; }

    }

}
