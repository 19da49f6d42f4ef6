/*
 * Fills one league card. set_info chooses the league name and ring sprite by the card's position,
 * and set_data fills the top name and the win and lose figures from a LeagueMsgData.
 */
using UnityEngine;

public class LeagueAward : MonoBehaviour {
    public UISprite lord;
    public UILabel league_name;
    public UILabel label_name;
    public UILabel win_num;
    public UILabel lose_num;

    public void set_info(int _index)
    {
        league_name.text = "-" + NLocalizer.get_single().get_info(334003 + _index) + "-";
        // Indexes 0 to 3 each move the sprite to y -215 and pick a sprite. Any other index keeps
        // the current sprite and position.
        switch (_index)
        {
            case 0:
                lord.transform.localPosition = new Vector3(lord.transform.localPosition.x, -215, lord.transform.localPosition.z);
                lord.spriteName = "paiming_jiezhii_s";
                break;
            case 1:
                lord.transform.localPosition = new Vector3(lord.transform.localPosition.x, -215, lord.transform.localPosition.z);
                lord.spriteName = "paiming_jiezhii_a";
                break;
            case 2:
                lord.transform.localPosition = new Vector3(lord.transform.localPosition.x, -215, lord.transform.localPosition.z);
                lord.spriteName = "paiming_jiezhii_b";
                break;
            case 3:
                lord.transform.localPosition = new Vector3(lord.transform.localPosition.x, -215, lord.transform.localPosition.z);
                lord.spriteName = "paiming_jiezhii_c";
                break;
        }
        
        lord.MakePixelPerfect();
    }

    public void set_data(NetworkFrame.LeagueMsgData _ld)
    {
        label_name.text = _ld.top[0].n;
        // Each figure is the product of two fields, so values 3 and 50 show as 150. The top, win,
        // lose and inner lists must each hold at least one entry.
        win_num.text = (_ld.win[0].a * _ld.win[0].i[0].a).ToString();
        lose_num.text = (_ld.lose[0].a * _ld.lose[0].i[0].a).ToString();
    }
}
