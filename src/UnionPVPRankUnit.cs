/*
 * Wraps one ranking-row prefab instance as a plain object rather than a component. The constructor
 * clones the prefab under the given root and looks up its labels and sprites by child name.
 * update_info writes one RankItem into those widgets, picks medal art by position and places the
 * row at a fixed vertical step, while set_render only toggles visibility. Each instance owns the
 * GameObject it created.
 */
using UnityEngine;
using System;
using NetworkFrame;

using ResourceLoad;

public class UnionPVPRankUnit
{
    /// <summary>
    /// Row height in local units, the same 95 that update_info uses to step rows.
    /// </summary>
    public const int mc_unit_height = 95;
    public UILabel union_name_label;
    public UILabel union_level_label;
    public UILabel boss_name_label;
    public UILabel zl_label;
    public UILabel num_label;

    public int m_index = 0;
    public string m_uion_id;

    public UnionFlag m_flag;
    public UISprite m_board;
    public UILabel m_order_label;

    public UISprite m_corner;

    RankItem m_raw_unit;
    Transform m_root;
    GameObject m_go;
    public UnionPVPRankUnit(GameObject _pref, Transform _root)
    {
        m_root = _root;

        // Each lookup below needs a child with exactly that name: for a missing child FindChild
        // returns null, and the chained gameObject access then throws.
        m_go = UnityEngine.Object.Instantiate(_pref) as GameObject;
        m_go.transform.parent = m_root;
        m_go.transform.localScale = Vector3.one;
        union_name_label = m_go.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
        union_level_label = m_go.transform.FindChild("Level").gameObject.GetComponent<UILabel>();
        boss_name_label = m_go.transform.FindChild("BossLabel").gameObject.GetComponent<UILabel>();
        zl_label = m_go.transform.FindChild("ZlValue").gameObject.GetComponent<UILabel>();
        zl_title = m_go.transform.FindChild("ZlTitle").gameObject.GetComponent<UILabel>();
        num_label = m_go.transform.FindChild("num").gameObject.GetComponent<UILabel>();
        m_flag = m_go.transform.FindChild("UnionFlagUnit").gameObject.GetComponent<UnionFlag>();

        m_board = m_go.transform.FindChild("Board").gameObject.GetComponent<UISprite>();
        m_order_label = m_go.transform.FindChild("Order").gameObject.GetComponent<UILabel>();

        m_corner = m_go.transform.FindChild("Corner").gameObject.GetComponent<UISprite>();
        // Placeholder order until update_info sets the real one.
        m_order_label.text = "1";

    }

    public UILabel zl_title;
    public void update_info( RankItem _ri , int _index , GameObject _root )
    {
        m_raw_unit = _ri;


        union_name_label.text = m_raw_unit.unName;
        boss_name_label.text = m_raw_unit.ln;
        zl_label.text = m_raw_unit.point.ToString();

        zl_title.text =NLocalizer.get_single().get_info( 20000047 );

        num_label.text = string.Empty;

        m_uion_id = m_raw_unit.unid;
        union_level_label.text = "Lv." + m_raw_unit.lv.ToString();

        m_index = _index;

        // rank_order is zero-based, so a value of 0 is shown as 1.
        m_order_label.text = (_ri.rank_order + 1).ToString();

        // Medal art follows the list position, not rank_order. Indices 0 to 2 get gold, silver and
        // bronze with a corner badge, and every later row gets the plain badge with the corner
        // hidden.
        switch (_index)
        {
            case 0:
                {
                    m_board.spriteName = "Ladder_icon_badge_gold";
                    m_corner.spriteName = "Guild-Ranking01";
                    m_corner.enabled = true;
                }
                break ;
            
            case 1:
                {
                    m_board.spriteName = "Ladder_icon_badge_silver";
                    m_corner.spriteName = "Guild-Ranking02";
                    m_corner.enabled = true;
                }
                break;
            case 2:
                {
                    m_board.spriteName = "Ladder_icon_badge_bronze";
                    m_corner.spriteName = "Guild-Ranking03";
                    m_corner.enabled = true;
                }
                break;
            default:
                {
                    m_board.spriteName = "Ladder_icon_four";
                    m_corner.enabled = false;
                }
                break;
        
        }

        // Stacks rows downward by index, so index 3 sits at y = -285.
        m_go.transform.localPosition = new Vector3(0, (_index) * -95, 0);
        // unIcon must be numeric text, or int.Parse throws.
        m_flag.SetFlagID(int.Parse(_ri.unIcon));
        m_go.SetActive(true);
    }


    public void set_render( bool _render )
    {
        m_go.SetActive(_render);
    }
}
