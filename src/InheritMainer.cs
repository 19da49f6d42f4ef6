/*
 * Shows the main card slot. set_card shows either the add hint or a header with the level and a
 * quality-coloured name. set_ready swaps that header for a preview of the card's current level
 * beside two target levels and two counts.
 */
using UnityEngine;

public class InheritMainer : MonoBehaviour
{
    private NetworkFrame.Card m_card;
    public CardShower m_card_shower;
    public UILabel AddTiper;
    public UISprite AddS;

    public UILabel HeadTiper;
    public GameObject SimpleHeader;
    public UILabel Lv;
    public UILabel Name;
    public UILabel num1;
    public UILabel num2;

    public GameObject AdHeader;
    public UILabel AdLv;
    public UILabel AdLv1;
    public UILabel AdName;
    void Start ()
    {
	}

    void Update ()
    {
    }

    public void set_card(NetworkFrame.Card _card)
    {
        m_card = _card;

        m_card_shower.set_info(_card);
        AddTiper.enabled = m_card == null;
        AddS.enabled = m_card == null;
      

        if (m_card == null)
        {
            HeadTiper.enabled = true;
            HeadTiper.text = NLocalizer.get_single().get_info(53246);

            SimpleHeader.SetActive(false);
            AdHeader.SetActive(false);
        }
        else
        {
            HeadTiper.enabled = false;
            Lv.text = "LV" + m_card.lv.ToString();
            Name.text = Utility.GetQualityColorStr((Utility.QualityColor)m_card.card.q) + m_card.card.n + "[-]";

            SimpleHeader.SetActive(true);
            AdHeader.SetActive(false);
        }
         
    }

    public NetworkFrame.Card get_card()
    {
        return m_card;
    }

    /// <summary>
    /// Reads m_card, so a card must be set first. Both target levels are capped at the card's
    /// maximum, so a target above it shows the cap; _anum goes to num1 and _num goes to num2.
    /// </summary>
    public void set_ready(int _lv, int _alv, int _num, int _anum)
    {
        SimpleHeader.SetActive(false);

        _lv = Mathf.Min(_lv, GameCore.GameInfo.get_card_max_lv(m_card));
        _alv = Mathf.Min(_alv, GameCore.GameInfo.get_card_max_lv(m_card));

        AdName.text = string.Empty;
        AdLv.text = NLocalizer.get_single().get_format_info(53250, m_card.lv.ToString(), _lv.ToString());
        num1.text = _anum.ToString();
        num2.text = _num.ToString();

        AdLv1.text = NLocalizer.get_single().get_format_info(53249, m_card.lv.ToString(), _alv.ToString());
        AdHeader.SetActive(true);

    }
}
