/*
 * Shows the card in the data slot. With no card, set_card shows the add hint and the empty tip and
 * hides the header; with a card, it shows the level header. get_card returns the stored card.
 */
using UnityEngine;

public class InheritDataer : MonoBehaviour
{
    private NetworkFrame.Card m_card;
    public CardShower m_card_shower;
    public UILabel AddTiper;
    public UISprite AddS;

    public UILabel HeadTiper;
    public GameObject SimpleHeader;
    public UILabel Lv;
    public UILabel Name;
	void Start ()
    {
	}
	
	// Update is called once per frame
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
            HeadTiper.text = NLocalizer.get_single().get_info(53245);
            HeadTiper.enabled = true;
            SimpleHeader.SetActive(false);
        }
        else
        {
            HeadTiper.enabled = false;
            // The level text is formatted with the card's level and a fixed 1, and the name is
            // blanked.
            Lv.text = NLocalizer.get_single().get_format_info(53251, m_card.lv.ToString(), "1");
            Name.text = string.Empty;
            SimpleHeader.SetActive(true);
        }
    }

    public NetworkFrame.Card get_card()
    {
        return m_card;
    }

    public void set_active(bool _a)
    {
        gameObject.SetActive(_a);
    }

    /// <summary>
    /// Resets only the header tip; the stored card and the add hint stay as they are.
    /// </summary>
    public void clear()
    {
        HeadTiper.text = NLocalizer.get_single().get_info(53245);
        HeadTiper.enabled = true;
        SimpleHeader.SetActive(false);
    }   
}
