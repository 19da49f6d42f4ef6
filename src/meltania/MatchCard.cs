/*
 * Wraps one card GameObject, passing card data to its CardShower child and sliding the object in
 * or out relative to the local position it had when wrapped. Up to two short texts can be shown,
 * in a Top slot and then a Bottom slot, each push also playing an effect. clear lets the slots be
 * reused, starting again from Top.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;

namespace meltania
{
    public class MatchCard
    {
        /// <summary>
        /// Distance in local units that a card sits away from its base position when it fades in or
        /// out.
        /// </summary>
        const float mc_fade_dis = 300;

        GameObject m_go;
        Vector3 m_base_pos;
        NFadeDir m_dir;
        CardShower m_card_shower;
        UILabel m_buffer1;
        UILabel m_buffer2;
        UIFx m_fx;

        public MatchCard(GameObject _go)
        {
            m_go = _go;
            m_card_shower = m_go.transform.FindChild("Card").GetComponent<CardShower>();
            // The base position is captured once here; fade and get_base_pos both use it even
            // after move_to has placed the card elsewhere.
            m_base_pos = m_go.transform.localPosition;
        }

        public void set_info(CommonCardData _card,LayoutPosition _type,int _logo_id, int _x, int _s,int _lv)
        {
            m_card_shower.set_info(_card, _type, _logo_id, _x, _s,_lv);
        }

        public void clear()
        {
            // Only the references are dropped; the slot objects keep their active state and text
            // until the next push overwrites them.
            m_buffer1 = m_buffer2 = null;
        }

        /// <summary>
        /// The effect plays on every call. The text goes into the first empty slot, and once both
        /// slots are filled, further texts are not shown.
        /// </summary>
        public void push_buffer(string _n)
        {
            m_fx = m_go.transform.FindChild("Root").FindChild("Fx").GetComponent<UIFx>();
            m_fx.play(1);
            if (m_buffer1 == null)
            {
                m_buffer1 = m_go.transform.FindChild("Top").FindChild("Label").GetComponent<UILabel>();
                m_buffer1.text = _n;
                m_buffer1.transform.parent.gameObject.SetActive(true);
            }
            else if (m_buffer2 == null)
            {
                m_buffer2 = m_go.transform.FindChild("Bottom").FindChild("Label").GetComponent<UILabel>();
                m_buffer2.text = _n;
                m_buffer2.transform.parent.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The card snaps to its base position first, so the offset is always measured from there.
        /// Fading in moves it from 300 units away in _dir back to base, and fading out moves it to
        /// that offset point. With any other direction value the target stays the zero vector.
        /// </summary>
        public void fade(bool _fade_in, NFadeDir _dir, float _delay_time = 0, float _fade_time = 1)
        {
            m_go.transform.localPosition = m_base_pos;
            m_dir = _dir;
            Vector3 temp_vec3 = new Vector3();
            switch (m_dir)
            {
                case NFadeDir.TOP:
                    temp_vec3 = m_base_pos + new Vector3(0, mc_fade_dis, 0);
                    break;
                case NFadeDir.BOTTOM:
                    temp_vec3 = m_base_pos + new Vector3(0, -mc_fade_dis, 0);
                    break;
                case NFadeDir.LEFT:
                    temp_vec3 = m_base_pos + new Vector3(-mc_fade_dis, 0, 0);
                    break;
                case NFadeDir.RIGHT:
                    temp_vec3 = m_base_pos + new Vector3(mc_fade_dis, 0, 0);
                    break;
            }
            if (_fade_in)
            {
                iTween.MoveFrom(m_go, iTween.Hash("position", temp_vec3, "time", _fade_time, "delay", _delay_time,
                    "islocal", true, "ignoretimescale", false));
            }
            else
            {
                iTween.MoveTo(m_go, iTween.Hash("position", temp_vec3, "time", _fade_time, "delay", _delay_time,
                    "islocal", true, "ignoretimescale", false));
            }
        }

        /// <summary>
        /// Unlike fade, this moves from wherever the card currently is and leaves m_base_pos
        /// unchanged.
        /// </summary>
        public void move_to(Vector3 _tpos, float _delay_time = 0, float _fade_time = 1)
        {
            iTween.MoveTo(m_go, iTween.Hash("position", _tpos, "time", _fade_time, "delay", _delay_time,
                "islocal", true, "ignoretimescale", false));
        }

        public Vector3 get_base_pos()
        {
            return m_base_pos;
        }
    }
}
