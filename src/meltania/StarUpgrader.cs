/*
 * Drives a card star-upgrade screen. StarUpgrader finds its widgets under a root object, shows the
 * chosen card and its star panel, and checks and deducts the cost of raising the card by one star.
 * StarUpgraderTiper reads the upgrade table row for a quality and target star. It fills the cost
 * slots, success rate, power bonus, yb price, cooldown and skill notice, and sets skill flags on
 * StarUpgradePageController. StarConsumptionItem is one cost slot with an icon and an amount,
 * shown in red when the bank holds too little. The cost checks and deductions read
 * m_tiper.ItemNum, so set_player must have filled the tiper for the current card before can_do or
 * take_cost run.
 */
using System;
using UnityEngine;
using GameCore;

namespace meltania
{
    /// <summary>
    /// Holds the selected card and the widgets of the upgrade screen. Most checks treat a null card
    /// as nothing selected. Costs are looked up in UpdateStareList by the card's quality card.q and
    /// the target star s + 1.
    /// </summary>
    public class StarUpgrader
    {
        /// <summary>
        /// Fixed star cap, separate from the card's own limit from GameInfo.get_card_max_star; a
        /// card counts as maxed when it reaches either one.
        /// </summary>
        const int mc_star_max = 10;
        bool m_active;

        GameObject m_root;
        CardShower m_card_shower;
        /// <summary>
        /// Card currently shown; it becomes null after page_leave.
        /// </summary>
        NetworkFrame.Card m_raw_card;
        PtStarPanel m_star_panel;
        /// <summary>
        /// Preview for the next star; its ItemNum decides whether one or two materials are checked
        /// and deducted.
        /// </summary>
        StarUpgraderTiper m_tiper;

        UILabel m_zhufu_label;
        UILabel m_linghun_label;
        UILabel m_hongbaoshi_label;
        UIButtonSwitch m_up_button;
        UILabel m_up_label;
        int left_time;

        /// <summary>
        /// Resolves every widget by fixed child paths under Offset/Panel2 and Offset/StarRoot, so a
        /// missing child makes the constructor throw NullReferenceException. The upgrade button
        /// stays hidden until a card is set.
        /// </summary>
        public StarUpgrader(GameObject _root)
        {
            m_root = _root;

            m_up_button = m_root.transform.FindChild("Offset/Panel2").FindChild("UpgradeB").GetComponent<UIButtonSwitch>();
            m_up_label = m_up_button.transform.FindChild("Label").GetComponent<UILabel>();

            m_card_shower = m_root.transform.FindChild("Offset/Panel2").FindChild("CardBox").FindChild("CardShower").GetComponent<CardShower>();

            m_star_panel = new PtStarPanel(_root.transform.FindChild("Offset/StarRoot").FindChild("Root").gameObject);

            m_tiper = new StarUpgraderTiper(m_root.transform.FindChild("Offset/Panel2").FindChild("DataBox").gameObject);
            m_zhufu_label = m_root.transform.FindChild("Offset/Panel2").FindChild("Stone1Line").GetComponentInChildren<UILabel>();  // 注福之石
            m_linghun_label = m_root.transform.FindChild("Offset/Panel2").FindChild("Stone2Line").GetComponentInChildren<UILabel>();  // 灵魂之石
            m_hongbaoshi_label = m_root.transform.FindChild("Offset/Panel2").FindChild("Stone3Line").GetComponentInChildren<UILabel>();  // 红包石

            m_up_button.set_active(false);
        }

        /// <summary>
        /// On show it raises ENTER_STAR_UP and refreshes the stone counters; on hide it only stops
        /// update from ticking the star panel.
        /// </summary>
        public void switch_active(bool _active)
        {
            m_active = _active;
            m_root.SetActive(_active);

            if (_active)
            {
                ClientEventSys.get_single().send_event(ClientEventType.ENTER_STAR_UP);
                update_state();
            }
            
        }

        /// <summary>
        /// Selects a card, or clears the selection with null, and refreshes the display. Example: a
        /// card at star 3 whose own limit is 5 previews star 4, and at star 5 with limit 5 the tip
        /// is hidden. At star 10 or above neither branch runs and the tip keeps its previous state.
        /// </summary>
        public void set_player(NetworkFrame.Card _card)
        {
            m_raw_card = _card;

            // 更新卡牌显示
            m_card_shower.set_info(_card);

            // 更新Tip
            if (_card != null)
            {
                m_star_panel.set_star(_card.s);

                if (_card.s < mc_star_max)
                {
                    if (_card.s < GameInfo.get_card_max_star(_card))
                    {
                        m_tiper.set_info(_card.card.q, _card.s + 1);
                    }
                    else
                    {
                        m_tiper.switch_active(false);
                        
                    }
                }

                // The button is shown for any non-null card, including maxed ones; can_do later
                // refuses those with a dialog.
                m_up_button.set_active(true);
            }
            else
            {
                m_star_panel.set_star(0);
                m_tiper.switch_active(false);
                m_up_button.set_active(false);
            }

            update_state();
        }

        /// <summary>
        /// Copies the three stone balances from GameInfo.Bank into their labels; the yb balance is
        /// not shown here.
        /// </summary>
        public void update_state()
        {
            m_zhufu_label.text = GameInfo.Bank.Zhufu_Stone.ToString();
            m_linghun_label.text = GameInfo.Bank.Soal_Stone.ToString();
            m_hongbaoshi_label.text = GameInfo.Bank.HongBaoShi_Stone.ToString();
        }

        public NetworkFrame.Card get_raw_card()
        {
            return m_raw_card;
        }

        /// <summary>
        /// Per-frame tick, passed to the star panel only while the screen is active.
        /// </summary>
        public void update()
        {
            if (m_active)
            {
                m_star_panel.update();
            }
        }

        /// <summary>
        /// Deducts the next-star cost from the local bank: cost[0]/cost[1] as the first item id and
        /// amount, then cost[6]/cost[7] when the tiper showed two items, then the yb price.
        /// Afterwards InvokeBankInfoUpdate notifies listeners. It needs a non-null card and checks
        /// no balances, so it belongs after a successful can_do.
        /// </summary>
        public void take_cost()
        {
            // 根据星等数获取消耗的需求
            if (m_tiper.ItemNum ==1)
            { 
                // 耗材
                take_cost_ex(
                    NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[0],
                    NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[1]
                    );
            }
            else
            {
                // 耗材1
                take_cost_ex(
                    NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[0],
                    NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[1]
                    );

                // 耗材2
                take_cost_ex(
                    NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[6],
                    NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[7]
                    );

            }

            // The yb price is taken in both branches and is kept apart from the material cost
            // list.
            GameInfo.Bank.yb -= NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].yb;

            // 投递资源消耗
            GameInfo.InvokeBankInfoUpdate();
        }

        /// <summary>
        /// Subtracts num from the balance that matches itemId; an id outside the three stone types
        /// changes nothing.
        /// </summary>
        void take_cost_ex(int itemId, int num)
        {
            switch ((BankAttType)itemId)
            {
                case BankAttType.Zhufu_Stone:
                    GameInfo.Bank.Zhufu_Stone -= num;
                    break;
                case BankAttType.Soel_Stone:
                    GameInfo.Bank.Soal_Stone -= num;
                    break;
                case BankAttType.HongBaoShi_Stone:
                    GameInfo.Bank.HongBaoShi_Stone -= num;
                    break;
            }
        }

        /// <summary>
        /// Returns true when something is lacking, not when the cost fits. It checks yb first, then
        /// each material in the same order as take_cost, and stops at the first shortfall after
        /// showing its dialog. Example: yb is enough, but cost[0..1] asks for 20 of a stone the
        /// bank holds 15 of, so the stone dialog shows and the method returns true.
        /// </summary>
        bool cost_fit()
        {
            // 检查资源是否足够
            if (GameInfo.Bank.yb < NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].yb)
            {
                // Too little yb: shows a coin-purchase dialog.
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_BuyCoinCancel, null, NLocalizer.get_single().get_info(614));
                return true;
            }
            bool result = false;
            if (m_tiper.ItemNum == 1)
            { 
                result = cost_fit_ex(
                        NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[0],
                        NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[1]
                    );
                if (result)
                {
                    return true;
                }
            }
            else
            {
                result = cost_fit_ex(
                        NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[0],
                        NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[1]
                    );
                if (result)
                {
                    return true;
                }
                result = cost_fit_ex(
                        NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[6],
                        NewStaticData.Instance.UpdateStareList.data[m_raw_card.card.q][m_raw_card.s + 1].cost[7]
                    );
                if (result)
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Same convention as cost_fit: true means the bank holds less than num of itemId and a
        /// matching dialog was shown. Unknown ids count as enough.
        /// </summary>
        bool cost_fit_ex(int itemId, int num)
        {
            switch ((BankAttType)itemId)
            {
                case BankAttType.Zhufu_Stone:
                    if (GameInfo.Bank.Zhufu_Stone < num)
                    {
                        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_BuyGemStoneCancel, NLocalizer.get_single().get_info(9000031), NLocalizer.get_single().get_info(616));    // 祝福之石.  祝福之石不足，是否前往兑换？
                        return true;
                    }
                    break;
                case BankAttType.Soel_Stone:
                    if (GameInfo.Bank.Soal_Stone < num)
                    {
                        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(617));
                        return true;
                    }
                    break;
                case BankAttType.HongBaoShi_Stone:
                    if (GameInfo.Bank.HongBaoShi_Stone < num)
                    {
                        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9000458));
                        return true;
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// Refreshes the stone counters, then lets the star panel play its effect for the given
        /// level value.
        /// </summary>
        public void flash(int _level_value)
        {
            update_state();
            m_star_panel.flash(_level_value);
        }

        /// <summary>
        /// Handles a tap on cost slot index (0–2, the StarUpgraderTiper slots) by showing where
        /// that material comes from. It does nothing with no card or at max star. In two-material
        /// mode the visible slots are 1 and 2.
        /// </summary>
        public void data_click(int index)
        {
            if (m_raw_card != null)
            {
                if (m_raw_card.s == GameInfo.get_card_max_star(m_raw_card) || m_raw_card.s >= mc_star_max)
                {
                    return;
                }

                // A slot's ItemId is whatever SetInfo last stored there; a slot never filled holds
                // 0.
                int itemId = m_tiper.ConsumptionItems[index].ItemId;
                switch ((BankAttType)itemId)
                {
                    case BankAttType.Zhufu_Stone:
                        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_BuyGemStoneCancel, null, NLocalizer.get_single().get_info(53062));   // 消耗祝福之石.  升级星阶消耗一定数量的祝福之石，是否前往兑换？
                        break;
                    case BankAttType.Soel_Stone:
                        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(53063));      // 消耗灵魂之石.  升级星阶消耗一定数量的灵魂之石，通过每天的培养关和精英关可以获得灵魂之石。
                        break;
                    case BankAttType.HongBaoShi_Stone:
                        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9000459)); //"烟花锦数量不足，请从允许获得的玩法中获取。"
                        break;
                }
                
            }
        }

        /// <summary>
        /// Asks only the star panel; unlike can_do it checks neither the card nor the cost.
        /// </summary>
        public bool can_change()
        {
            if (m_star_panel.can_do())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same test as isReachMaxRank without the null guard, so a card must be set.
        /// </summary>
        public bool lv_max()
        {
            return (m_raw_card.s ==  GameInfo.get_card_max_star(m_raw_card)) ||  !(m_raw_card.s < mc_star_max);
        }
        public int get_lv()
        {
            return m_raw_card.s;
        }


        /// <summary>
        /// True when the card has reached its own star limit or the fixed cap of 10; false with no
        /// card.
        /// </summary>
        public bool isReachMaxRank()
        {
            if( m_raw_card == null )
            {
                return false;
            }

            if (m_raw_card.s == GameInfo.get_card_max_star(m_raw_card) || m_raw_card.s >= mc_star_max)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Delegates to GameInfo.CanEvolve; false with no card.
        /// </summary>
        public bool canEvolve()
        {
            if( m_raw_card == null )
            {
                return false;
            }

            return GameInfo.CanEvolve(m_raw_card);
        }

        // 检查是否符合升级条件（TIP的问题）
        public bool can_do()
        {
            if( m_raw_card == null )
            {
                return false;
            }

            // Checks run in this order: card present, not maxed (with a dialog), all costs covered
            // (cost_fit shows its own dialog), then the star panel must be ready.
            if (m_raw_card.s == GameInfo.get_card_max_star(m_raw_card) || m_raw_card.s >= mc_star_max)
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000030), NLocalizer.get_single().get_info(163));   // 无法继续突破.  该卡牌等级已经达到使用限制.
                return false;
            }

            // cost_fit returns true on a shortfall, so true here means refuse.
            if (cost_fit())
            {
                return false;
            }

            if (m_star_panel.can_do())
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Clearing the card hides the tip and the button and sets the star panel to zero.
        /// </summary>
        public void page_leave()
        {
            set_player(null);
        }
        public void stop()
        {
            m_star_panel.stop();
        }
        /// <summary>
        /// These three return values cached by the last StarUpgraderTiper.set_info: the success
        /// rate, and security[1] and security[2] of the row, given out as guide cost and guide
        /// level.
        /// </summary>
        public int get_rate()
        {
            return m_tiper.get_rate();
        }
        public int get_guide_cost()
        {
            return m_tiper.get_guide_cost();
        }
        public int get_guide_level()
        {
            return m_tiper.get_guide_level();
        }
    }

    /// <summary>
    /// One cost slot: a front icon, two backgrounds and an amount label.
    /// </summary>
    public class StarConsumptionItem
    {
        UISprite m_front;
        UISprite m_back;
        UISprite m_backEx;
        UILabel  m_num;
        int m_itemId;

        /// <summary>
        /// index is appended to the child names, so Init(root, 1) looks for Front1, Back1, BackEx1
        /// and Num1.
        /// </summary>
        public void Init(GameObject _root, int index)
        {
            m_front = _root.transform.FindChild("Front" + index.ToString()).GetComponent<UISprite>();
            m_back = _root.transform.FindChild("Back" + index.ToString()).GetComponent<UISprite>();
            m_backEx = _root.transform.FindChild("BackEx" + index.ToString()).GetComponent<UISprite>();
            m_num = _root.transform.FindChild("Num" + index.ToString()).GetComponent<UILabel>();
        }

        public void SetActive(bool b)
        {
            m_front.gameObject.SetActive(b);
            m_back.gameObject.SetActive(b);
            m_backEx.gameObject.SetActive(b);
            m_num.gameObject.SetActive(b);
        }

        public int ItemId
        {
            get { return m_itemId; }
        }

        /// <summary>
        /// Loads the item icon through a callback and stores itemId for data_click. It builds the
        /// label as a localized prefix, the item name, " x " and the amount. Example: 20 required
        /// with 15 held wraps the text in the [ff0000]...[-] color markup, turning it red. Ids
        /// other than the three stones count as enough.
        /// </summary>
        public void SetInfo(int itemId, int num)
        {
            ResourceLoad.SpriteHandler.Instance.LoadIcon(itemId.ToString(), spirit_load_del);
            m_num.text = num.ToString();
            m_itemId = itemId;

            bool isEnough = true;
            switch ((BankAttType)itemId)
            { 
                case BankAttType.Zhufu_Stone:
                    isEnough = GameInfo.Bank.Zhufu_Stone >= num;
                    break;
                case BankAttType.Soel_Stone:
                    isEnough = GameInfo.Bank.Soal_Stone >= num;
                    break;
                case BankAttType.HongBaoShi_Stone:
                    isEnough = GameInfo.Bank.HongBaoShi_Stone >= num;
                    break;
            }

            // At this point m_num.text still holds the bare amount, so it serves as the count
            // part.
            string NumInfo = NLocalizer.get_single().get_info(9000010)
                    + NewStaticData.Instance.GetName(itemId)
                    + " x " + m_num.text;
            m_num.text = NumInfo;

            if (!isEnough)
            {
                m_num.text = "[ff0000]" + m_num.text + "[-]";
            }
        }

        /// <summary>
        /// Icon-load callback: applies the atlas and sprite to the front image and resizes it to
        /// the sprite's pixel size.
        /// </summary>
        void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
        {
            m_front.atlas = _atlas;
            m_front.spriteName = _us.name;
            m_front.MakePixelPerfect();
        }
    }
    

    /// <summary>
    /// Preview of the next-star upgrade: cost slots, success rate, power bonus, yb price, cooldown
    /// and skill notice.
    /// </summary>
    public class StarUpgraderTiper
    {
        /// <summary>
        /// Slot 0 is used alone in one-material mode; slots 1 and 2 are used together in
        /// two-material mode.
        /// </summary>
        StarConsumptionItem[] m_consumptionItems;
        UILabel m_rate;                         // 升星概率  
        UILabel m_add1;                         // 卡牌战力加成
        UILabel m_add2;                         // 星级开启/提升 

        GameObject m_tip_back;
        UILabel m_cost_value;
        UILabel m_cost_Num;
        UISprite m_money_back;
        /// <summary>
        /// Cached by the last set_info for get_rate, get_guide_cost and get_guide_level.
        /// </summary>
        int m_rate_num;
        int m_security;
        int m_security_level;

        UISprite m_tip2_back;
        /// <summary>
        /// 1 or 2, set by set_info; StarUpgrader reads it to choose which cost pairs to check and
        /// deduct.
        /// </summary>
        int m_itemNum = 1;
        /// <summary>
        /// Builds the slots with name suffixes 1–3, and the tip starts hidden.
        /// </summary>
        public StarUpgraderTiper(GameObject _root)
        {
            m_consumptionItems = new StarConsumptionItem[3];
            for (int i = 0; i < 3; i++)
            { 
                m_consumptionItems[i] = new StarConsumptionItem();
                m_consumptionItems[i].Init(_root, i + 1);
            }
            
            m_rate = _root.transform.FindChild("Rate").GetComponent<UILabel>();
            m_add1 = _root.transform.FindChild("Add1").GetComponent<UILabel>();
            m_add2 = _root.transform.FindChild("Add2").GetComponent<UILabel>();

            m_tip_back = _root.transform.FindChild("TipBack").gameObject;
            m_cost_value = _root.transform.FindChild("CostNum").GetComponent<UILabel>();
            m_cost_Num = _root.transform.FindChild("CostTime").GetComponent<UILabel>();

            m_money_back = _root.transform.FindChild("MoneyBack").GetComponent<UISprite>();

            m_tip2_back = _root.transform.FindChild("Tip2Back/TipBack").GetComponent<UISprite>();

            switch_active(false);
        }

        /// <summary>
        /// Fills the preview from UpdateStareList row [_grade][_star_level], where _star_level is
        /// the target star. The cost list holds item id/amount pairs at positions 0/1 and, for a
        /// second item, 6/7.
        /// </summary>
        public void set_info(int _grade, int _star_level)
        {
            switch_active(true);

            // 消耗物资

            if (NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].cost.Count < 8 || NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].cost[7] <= 0)
            {
                // A list shorter than 8 entries, or a second amount of zero or less, means a
                // single material.
                m_itemNum = 1;

                m_consumptionItems[0].SetActive(true);
                m_consumptionItems[1].SetActive(false);
                m_consumptionItems[2].SetActive(false);

                m_consumptionItems[0].SetInfo(
                                    NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].cost[0],
                                    NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].cost[1]
                                );
                
            }
            else
            {
                // Two materials: the single slot is hidden, and slots 1 and 2 take cost[0..1] and
                // cost[6..7].
                m_itemNum = 2;

                m_consumptionItems[0].SetActive(false);
                m_consumptionItems[1].SetActive(true);
                m_consumptionItems[2].SetActive(true);

                m_consumptionItems[1].SetInfo(
                                    NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].cost[0],
                                    NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].cost[1]
                                );

                m_consumptionItems[2].SetInfo(
                                    NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].cost[6],
                                    NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].cost[7]
                                    );
            }

            // coldt is in minutes and is shown as HH:MM:SS with days folded into the hours.
            // Example: 90 gives 01:30:00, and 1500 (one day and one hour) gives 25:00:00.
            TimeSpan ct = TimeSpan.FromMinutes(NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].coldt);
            string hour = (ct.Hours + ct.Days * 24).ToString();
            if (ct.Hours + ct.Days * 24 < 10)
            {
                hour = "0" + hour;
            }
            string min = ct.Minutes.ToString();
            if (ct.Minutes < 10)
            {
                min = "0" + min;
            }
            string sec = ct.Seconds.ToString();
            if (ct.Seconds < 10)
            {
                sec = "0" + sec;
            }


            m_cost_Num.text = hour + ":" + min + ":" + sec;
            m_rate_num = NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].rate;
            m_security =  NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].security[1];
            m_security_level = NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].security[2];
            

            m_rate.text = String.Format(NLocalizer.get_single().get_element(226).get_info(), m_rate_num);

            // The bonus line goes from the previous star's aplus to this star's; at target star 0
            // there is no previous row, so 0 is used.
            if (_star_level == 0)
            {
                m_add1.text = String.Format(
                        NLocalizer.get_single().get_info(229),
                        0,
                        NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].aplus
                    );

            }
            else
            {
               
                m_add1.text = String.Format(
                        NLocalizer.get_single().get_info(229),
                        NewStaticData.Instance.UpdateStareList.data[_grade][_star_level - 1].aplus,
                        NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].aplus
                    );
            }


            m_cost_value.text = "x " + NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].yb;

            // Also passes the new bonus text to the page controller as a percentage.
            StarUpgradePageController.get_single().att_str = String.Format(NLocalizer.get_single().get_info(50058),NewStaticData.Instance.UpdateStareList.data[_grade][_star_level].aplus) + "%";

            // config[5], [7] and [9] are star levels that open a skill; config[6], [8] and [10]
            // are the step between later skill upgrades after each of those levels.
            int add2 = NewStaticData.Instance.SystemQualityList[_grade].config[5];
            int add3 = NewStaticData.Instance.SystemQualityList[_grade].config[7];
            int add4 = NewStaticData.Instance.SystemQualityList[_grade].config[9];
            int skile_up = NewStaticData.Instance.SystemQualityList[_grade].config[6];
            int skile_up2 = NewStaticData.Instance.SystemQualityList[_grade].config[8];
            int skile_up3 = NewStaticData.Instance.SystemQualityList[_grade].config[10];
            // The first matching branch wins, and the openings are tested before the upgrades.
            // Example: add2 = 3 and skile_up = 2 give an opening at star 3 and upgrade notices at
            // 5, 7 and 9. The third upgrade rule applies only from grade 4. A zero step reached by
            // its branch throws DivideByZeroException. Only the last branch clears both controller
            // flags; the others set one flag and leave the other as it was.
            if (_star_level == add2)
            {
                StarUpgradePageController.get_single().skill_open = true;
                m_add2.text = NLocalizer.get_single().get_info(51037);    // 开启技能
                m_tip2_back.enabled = true;
            }
            else if (_star_level == add3)
            {
                StarUpgradePageController.get_single().skill_open = true;
                m_add2.text = NLocalizer.get_single().get_info(51037);    // 开启技能
                m_tip2_back.enabled = true;
            }
            else if (_star_level == add4)
            {
                StarUpgradePageController.get_single().skill_open = true;
                m_add2.text = NLocalizer.get_single().get_info(51037);    // 开启技能
                m_tip2_back.enabled = true;
            }
            else if (_star_level > add2 && (_star_level - add2) % skile_up == 0)
            {
                StarUpgradePageController.get_single().skill_up = true;
                m_add2.text = String.Format(NLocalizer.get_single().get_info(51038));
                m_tip2_back.enabled = true;
            }
            else if (_star_level > add3 && (_star_level - add3) % skile_up2 == 0)
            {
                StarUpgradePageController.get_single().skill_up = true;
                m_add2.text = String.Format(NLocalizer.get_single().get_info(51038));
                m_tip2_back.enabled = true;
            }
            else if (_star_level > add4 && _grade >= 4 && (_star_level - add4) % skile_up3 == 0)
            {
                StarUpgradePageController.get_single().skill_up = true;
                m_add2.text = String.Format(NLocalizer.get_single().get_info(51038));
                m_tip2_back.enabled = true;
            }
            else
            {
                StarUpgradePageController.get_single().skill_open = false;
                StarUpgradePageController.get_single().skill_up = false;
                m_add2.text = string.Empty;
                m_tip2_back.enabled = false;
            }
        }

        /// <summary>
        /// Toggles the tip widgets, but hides all three cost slots even when activating. This is
        /// why set_info calls it first and then shows the slots it uses.
        /// </summary>
        public void switch_active(bool _active)
        {
            m_tip2_back.enabled = m_rate.enabled = m_add1.enabled = m_add2.enabled = m_cost_value.enabled = m_money_back.enabled = _active;

            for (int i = 0; i < 3; i++)
            {
                m_consumptionItems[i].SetActive(false);
            }

            m_tip_back.SetActive(_active);
        }

        public int get_rate()
        {
            return m_rate_num;
        }
        public int get_guide_cost()
        {
            return m_security;
        }
        public int get_guide_level()
        {
            return m_security_level;
        }


        /// <summary>
        /// Exposed so data_click can read the ItemId of a tapped slot.
        /// </summary>
        public StarConsumptionItem[] ConsumptionItems
        { 
            get { return m_consumptionItems; }
        }

        public int ItemNum
        {
            get { return m_itemNum; }
        }
    }
}
