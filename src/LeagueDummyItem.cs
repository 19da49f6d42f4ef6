/*
 * Fills one of four fixed league description rows, chosen by `m_index`. Each row formats three
 * localized templates with constants and colours the third label by quality. The first numbers, 4,
 * 16, 64 and 256, match the per-grade group counts used by `LeagueControlPanel`.
 */
using UnityEngine;

public class LeagueDummyItem : MonoBehaviour
{
    public int m_index = 0;

    UILabel m_name = null;
    UILabel m_info1 = null;
    UILabel m_info2 = null;

    void Awake()
    {
        m_name = transform.FindChild("LadderName").GetComponent<UILabel>();
        m_info1 = transform.FindChild("WinNum").GetComponent<UILabel>();
        m_info2 = transform.FindChild("Name").GetComponent<UILabel>();

        // The text is written once here, so if `m_index` is changed after `Awake`, `refresh_info`
        // must be called again.
        refresh_info();
    }


    public void refresh_info()
    {
        // Each case also pairs a letter with a quality colour: S orange, A purple, B blue, C
        // green. An index outside 0 to 3 leaves the labels unchanged.
        switch (m_index)
        {
            case 0:
                m_name.text = string.Format(NLocalizer.get_single().get_info(51047),4);
                m_info1.text = string.Format(NLocalizer.get_single().get_info(51048), 32);
                m_info2.text = string.Format( NLocalizer.get_single().get_info(51049),"S");
                m_info2.color = Utility.GetQualityColor(Utility.QualityColor.QC_Orange);
                break;
            case 1:
                m_name.text = string.Format(NLocalizer.get_single().get_info(51047),16);
                m_info1.text = string.Format(NLocalizer.get_single().get_info(51048), 128);
                m_info2.text = string.Format(NLocalizer.get_single().get_info(51049), "A");
                m_info2.color = Utility.GetQualityColor(Utility.QualityColor.QC_Purple);
                break;
            case 2:
                m_name.text = string.Format(NLocalizer.get_single().get_info(51047), 64);
                m_info1.text = string.Format(NLocalizer.get_single().get_info(51048), 512);
                m_info2.text = string.Format(NLocalizer.get_single().get_info(51049), "B");
                m_info2.color = Utility.GetQualityColor(Utility.QualityColor.QC_Blue);
                break;
            case 3:
                m_name.text = string.Format(NLocalizer.get_single().get_info(51047), 256);
                m_info1.text =  string.Format(NLocalizer.get_single().get_info(51048), 2048);
                m_info2.text = string.Format(NLocalizer.get_single().get_info(51049), "C");
                m_info2.color = Utility.GetQualityColor(Utility.QualityColor.QC_Green);
                break;
        }
    }
}
