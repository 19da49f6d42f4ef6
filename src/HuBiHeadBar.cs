/*
 * Builds a row of three tab buttons from one HeadUnit template and opens one of three equipment
 * pages for the equip passed to set_equip. Awake clones the template, labels each tab and gives
 * each tab's UIButtonKeyMessage its index. switch_yangc then opens the page for an index, unless
 * that index is already current or no equip has been set.
 */
using UnityEngine;
using NetworkFrame;
using System.Collections.Generic;

public class HuBiHeadBar : MonoBehaviour
{
    NetworkFrame.Equip m_equip;

    public GameObject HeadUnit;
    public int current = 0;
    int mc_num = 3;
    List<GameObject> unit_list = new List<GameObject>();

    // Use this for initialization
    private void Awake()
    {
        unit_list.Add(HeadUnit);
	    // Clones are parented beside the template and shifted 258 units per index, so the three
	    // tabs sit at x offsets 0, 258 and 516.
	    for(int i = 1;i < mc_num;i ++)
        {
            GameObject qianghua_headunit = Instantiate(HeadUnit) as GameObject;
            qianghua_headunit.transform.parent = HeadUnit.transform.parent;
            qianghua_headunit.transform.localScale = HeadUnit.transform.localScale;
            qianghua_headunit.transform.localPosition = HeadUnit.transform.localPosition + new Vector3(i * 258 , 0, 0);

            unit_list.Add(qianghua_headunit);
        }

        for (int i = 0; i < mc_num; i ++)
        {
            switch (i)
            {
                case 0:
                    unit_list[i].transform.FindChild("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(3000285);
                    break;
                case 1:
                    unit_list[i].transform.FindChild("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(3000286);
                    break;
                case 2:
                    unit_list[i].transform.FindChild("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(3000287);
                    break;
                default:
                    break;
            }
            // Each tab's key is its index in unit_list, which matches the cases in switch_yangc.
            unit_list[i].GetComponent<UIButtonKeyMessage>().key = i;
        }
        // Only the current tab gets the pressed background and the larger 280 by 46 size. current
        // is read only here, so changing it later does not restyle the tabs.
        unit_list[current].transform.FindChild("Back").GetComponent<UISprite>().spriteName = "button background_ pressed";
        unit_list[current].transform.FindChild("Back").localScale = new Vector3(280, 46, 1);

	}
    public void switch_yangc(int _index)
    {
        // Nothing happens for the current tab or before set_equip has stored an equip.
        if (_index == current)
        {
            return;
        }
        else
        {
            if (m_equip == null)
            {
                return;
            }
            switch (_index)
            { 
                case 0:
                    // Each page receives the stored equip through set_info once ShowPage hands it
                    // over.
                    UIManager.UIHandler.Instance.ShowPage("HubiQiangHuaPage", page =>
                    {
                        page.GetComponent<HubiQiangHuaPageController>().set_info(m_equip, true);
                    }, false);
                    break;
                case 1:
                    UIManager.UIHandler.Instance.ShowPage("HubiWashPage", page =>
                    {
                        page.GetComponent<HubiWashPageController>().set_info(m_equip, true);
                    }, false);
                    break;
                case 2:
                    UIManager.UIHandler.Instance.ShowPage("HubiJinjiePage", page =>
                    {
                        page.GetComponent<HuBiJinJiePageController>().set_info(m_equip, false);
                    }, false);
                    break;
            }
        }
    }

    public void set_equip(Equip _ep)
    {
        m_equip = _ep;
    }
}
