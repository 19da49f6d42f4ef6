/*
 * Groups the per-part animation clips of one avatar action (body, cloth, shoe, an optional head
 * and an optional ball) so they are driven as one unit, and provides an in-game editor for their
 * offsets and ball positions. A set is built either from explicit frame data or from an XML node,
 * and save writes the same XML shape back. build only records the parent transform; real_build
 * creates the GameObjects on the first play, and until then face, position and depth calls are
 * only stored and applied later. In edit mode edit_render draws the IMGUI controls and places the
 * hit rects that edit_update tests against the mouse each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Extentions;
using System.IO;
using System.Xml;
namespace meltania
{
	public class AniSet {
		public const float mc_24_speed = 0.0416f;
		/// <summary>
		/// Per-frame time step given to every clip. Times are a frame count multiplied by this, so
		/// 10 frames take 0.832.
		/// </summary>
		public const float mc_base_speed = 0.0832f;
		public const float mc_fx_speed = 0.1f;
		/// <summary>
		/// Also used by set_depth as the head's depth offset, one step of 5 above the body.
		/// </summary>
		public const int mc_base_frame = 20;

		/// <summary>
		/// Units per second for the Alt/Ctrl nudges in edit_update, scaled by Time.deltaTime.
		/// </summary>
		const float mc_shift_speed = 15f;
		/// <summary>
		/// Units per second for ball offset nudges; get_ball_pos also returns it as the y of the
		/// default offset when the set has no ball.
		/// </summary>
		const float mc_ball_speed = 5f;

		/// <summary>
		/// Becomes true only in real_build. Until then face, position and depth are stored but not
		/// pushed to the clips.
		/// </summary>
		bool m_init = false;
		Transform m_root = null;
		string m_name = null;
		string m_atlas = null;
		bool m_has_ball = false;
		bool m_show_head = true;
		bool m_loop = true;
		int m_bframe = 0;
		int m_frame = 0;
		float m_speed = 0.06f;
		int m_hit_frame = 0;
		int m_depth = 0;
		int m_z = 0;
		Dictionary<AvatarComType, AniClip> m_ani_dic = new Dictionary<AvatarComType, AniClip> ();
		/// <summary>
		/// Per part, per face, per frame offsets. Only the XML constructor assigns it, and clone
		/// passes it on so the copy starts with the same offsets.
		/// </summary>
		Dictionary<AvatarComType, Dictionary<AvatarFace, List<Vector2>>> m_rel_pos_dd = null;
		/// <summary>
		/// Screen rects of the X and Y labels drawn by edit_render, in GUI coordinates with y
		/// measured from the top. Their size stays zero until edit_render's default branch runs, so
		/// no mouse position falls inside them before that.
		/// </summary>
		Rect m_x_rect;
		Rect m_y_rect;
		Rect m_ball_x_rect;
		Rect m_ball_y_rect;
		Rect m_ball_z_rect;
		/// <summary>
		/// Text shown in the ball offset fields. It is kept apart from the float values so partly
		/// typed input survives between GUI frames.
		/// </summary>
		string m_ball_x_str = "0";
		string m_ball_y_str = "0";
		string m_ball_z_str = "0";
		string m_hit_frame_str = "1";
		/// <summary>
		/// Ball offset from m_pos for each face. Only DOWN is edited by hand; fix_ball_pos derives
		/// the other seven from it.
		/// </summary>
		Dictionary<AvatarFace, Vector3> m_ball_pos_dic = null;
		AvatarFace m_current_face = AvatarFace.DOWN;
		Vector3 m_pos = Vector3.zero;
		NBall m_edit_ball = null;
		bool m_e_show_ball = false;

		//base anim use
		public AniSet(string _name, 
		              string _atlas, 
		              bool _ball, 
		              bool _show_head, 
		              int _bframe, 
		              int _frame, 
		              int _hit_frame, 
		              Dictionary<AvatarFace, Vector3> _ball_pos, 
		              Dictionary<AvatarComType, Dictionary<AvatarFace, List<Vector2>>> _rel_pos_dd) {
			m_name = _name;
			m_atlas = _atlas;
			m_has_ball = _ball;
			m_show_head = _show_head;
			m_bframe = _bframe;
			m_frame = _frame;
			m_speed = mc_base_speed;
			m_hit_frame = _hit_frame;

			// With no offsets given, every part that will get a clip receives m_frame zero vectors
			// for each face. The loop runs over enum values from BODY to HEAD and skips BALL and
			// HEAD when they are not used.
			if(_rel_pos_dd == null)
			{
				_rel_pos_dd = new Dictionary<AvatarComType, Dictionary<AvatarFace, List<Vector2>>>();
				for(AvatarComType i = AvatarComType.BODY;i <= AvatarComType.HEAD;i ++)
				{
					if(i == AvatarComType.BALL)
						if(!m_has_ball)
							continue;
					if(i == AvatarComType.HEAD)
						if(!m_show_head)
							continue;
					Dictionary<AvatarFace, List<Vector2>> _f_rel = new Dictionary<AvatarFace, List<Vector2>>();
					for(AvatarFace j = AvatarFace.RIGHT_UP;j >= AvatarFace.LEFT_DOWN;j --)
					{
						List<Vector2> _fr_rel = new List<Vector2>();
						for(int k = 0;k < m_frame;k ++)
						{
							_fr_rel.Add(Vector2.zero);
						}
						_f_rel.Add(j, _fr_rel);
					}
					_rel_pos_dd.Add(i, _f_rel);
				}
			}


			// Each part reads its own block of the atlas, m_frame frames apart in steps of 5. With
			// bframe 0 and frame 8, body starts at 0, cloth at 40, shoe at 80 and head at 120. The
			// ball uses a fixed begin value instead of an offset from m_bframe.
			m_ani_dic.Add (AvatarComType.BODY, new AniClip(AvatarComType.BODY, m_name, m_atlas, m_frame, m_bframe, m_speed, _rel_pos_dd[AvatarComType.BODY]));
			m_ani_dic.Add (AvatarComType.CLOTH, new AniClip(AvatarComType.CLOTH, m_name, m_atlas, m_frame, m_bframe + m_frame * 5, m_speed, _rel_pos_dd[AvatarComType.CLOTH]));
			m_ani_dic.Add (AvatarComType.SHOE, new AniClip(AvatarComType.SHOE, m_name, m_atlas, m_frame, m_bframe + m_frame * 10, m_speed, _rel_pos_dd[AvatarComType.SHOE]));
			if(m_show_head)
			{
				m_ani_dic.Add (AvatarComType.HEAD, new AniClip(AvatarComType.HEAD, m_name, m_atlas, m_frame, m_bframe + m_frame * 15, m_speed, _rel_pos_dd[AvatarComType.HEAD]));
			}
			if (m_has_ball) {
				m_ani_dic.Add (AvatarComType.BALL, new AniClip(AvatarComType.BALL, m_name, m_atlas, m_frame, 99999, m_speed, _rel_pos_dd[AvatarComType.BALL]));
				// A given dictionary is stored by reference, so a set made by clone shares the
				// ball offsets of its source and edits in one show in the other.
				if(_ball_pos == null)
				{
					m_ball_pos_dic = new Dictionary<AvatarFace, Vector3>();
					for(AvatarFace i = AvatarFace.LEFT_DOWN;i <= AvatarFace.DOWN;i++)
					{
						m_ball_pos_dic.Add(i, Vector3.zero);
					}
				}else{
					m_ball_pos_dic = _ball_pos;
				}
			}
			// All clips start with the set's loop flag, which is true until play changes it.
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.set_loop(m_loop);
			}
			// Seeds the hit-frame text field so edit_render shows the current value.
			m_hit_frame_str = m_hit_frame.ToString();
		}

		/// <summary>
		/// Reads the set from the same element layout that save writes. Missing child nodes or
		/// non-numeric text make the int.Parse calls throw. The head is always shown here.
		/// </summary>
		public AniSet(System.Xml.XmlNode _node) {
			m_name = _node.SelectSingleNodeEx("name").InnerText();
			m_atlas = _node.SelectSingleNodeEx("atlas").InnerText();
			m_has_ball = (_node.SelectSingleNodeEx("has_ball").InnerText() == "1");
			m_show_head = true;
			m_bframe = int.Parse(_node.SelectSingleNodeEx("begin_frame").InnerText());
			m_frame = int.Parse(_node.SelectSingleNodeEx("frame").InnerText());
			m_speed = mc_base_speed;
			m_hit_frame = int.Parse(_node.SelectSingleNodeEx("hit_frame").InnerText());
			// Each clip parses its own child node, and its resulting offsets are collected so
			// clone can hand them to the copy.
			m_rel_pos_dd = new Dictionary<AvatarComType, Dictionary<AvatarFace, List<Vector2>>>();
			m_ani_dic.Add (AvatarComType.BODY, new AniClip(AvatarComType.BODY, m_name, m_atlas, m_frame, m_bframe, _node.SelectSingleNodeEx("body"), m_speed));
			m_rel_pos_dd.Add (AvatarComType.BODY, m_ani_dic [AvatarComType.BODY].get_rel_pos_dic ());
			m_ani_dic.Add (AvatarComType.CLOTH, new AniClip(AvatarComType.CLOTH, m_name, m_atlas, m_frame, m_bframe + m_frame * 5, _node.SelectSingleNodeEx("cloth"), m_speed));
			m_rel_pos_dd.Add (AvatarComType.CLOTH, m_ani_dic [AvatarComType.CLOTH].get_rel_pos_dic ());
			m_ani_dic.Add (AvatarComType.SHOE, new AniClip(AvatarComType.SHOE, m_name, m_atlas, m_frame, m_bframe + m_frame * 10, _node.SelectSingleNodeEx("shoe"), m_speed));
			m_rel_pos_dd.Add (AvatarComType.SHOE, m_ani_dic [AvatarComType.SHOE].get_rel_pos_dic ());
			m_ani_dic.Add (AvatarComType.HEAD, new AniClip(AvatarComType.HEAD, m_name, m_atlas, m_frame, m_bframe + m_frame * 15, _node.SelectSingleNodeEx("head"), m_speed));
			m_rel_pos_dd.Add (AvatarComType.HEAD, m_ani_dic [AvatarComType.HEAD].get_rel_pos_dic ());
			if (m_has_ball) {
				m_ball_pos_dic = new Dictionary<AvatarFace, Vector3>();
				m_ani_dic.Add (AvatarComType.BALL, new AniClip(AvatarComType.BALL, m_name, m_atlas, m_frame, 99999, _node.SelectSingleNodeEx("ball"), m_speed));
				m_rel_pos_dd.Add (AvatarComType.BALL, m_ani_dic [AvatarComType.BALL].get_rel_pos_dic ());
				// Exactly eight ball_pos entries are read, and the i-th one becomes the offset of
				// the face whose enum value is i. Each holds "x,y,z" parsed with float.Parse.
				XmlNodeList _ball_node_list = _node.SelectNodesEx("ball_pos");
				for(int i = 0;i < 8;i ++)
				{
					string[] _ball_pos_str = _ball_node_list.ElementAtEx(i).InnerText().Split(',');
					Vector3 _tmp = new Vector3();
					_tmp.x = float.Parse(_ball_pos_str[0]);
					_tmp.y = float.Parse(_ball_pos_str[1]);
					_tmp.z = float.Parse(_ball_pos_str[2]);
					m_ball_pos_dic.Add((AvatarFace)i, _tmp);
				}
			}
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.set_loop(m_loop);
			}
			m_hit_frame_str = m_hit_frame.ToString();
		}

		/// <summary>
		/// Makes a new set with the same frames and offsets but its own clips, letting the caller
		/// choose whether the head is shown. The ball offsets dictionary is shared, not copied.
		/// </summary>
		public AniSet clone(bool _show_head) {
			AniSet _rtn = null;
			_rtn = new AniSet (m_name, m_atlas, m_has_ball, _show_head, m_bframe, m_frame, m_hit_frame, m_ball_pos_dic, m_rel_pos_dd);
			return _rtn;
		}

		/// <summary>
		/// Only records the parent; the objects are created lazily by play through real_build.
		/// </summary>
		public void build(Transform _root) {
			m_root = _root;
		}

		/// <summary>
		/// Creates a child object named after the set under m_root, builds every clip under it,
		/// then reapplies the face, position and depth stored before building.
		/// </summary>
		void real_build() {
			GameObject _body_root = new GameObject (m_name);
			_body_root.transform.position = m_root.position;
			_body_root.transform.parent = m_root.transform;
			_body_root.transform.localScale = new Vector3(1, 1, 1);
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.build(_body_root.transform);
			}
			
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.set_face(m_current_face);
			}
			
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				// The stored world position is converted with NField.world_to_ui before it reaches
				// the clips.
				_kp.Value.set_pos(NField.world_to_ui(m_pos));
			}
			
			if(m_has_ball)
			{
				m_ani_dic[AvatarComType.BALL].set_color(Color.white);
			}
			// m_init must be set before set_depth, because set_depth only forwards depths to the
			// clips once the set is built.
			m_init = true;
			set_depth (m_depth, m_z);
		}

		public void set_face(AvatarFace _face) {
			m_current_face = _face;
			if (m_init) {
				foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
				{
					_kp.Value.set_face(_face);
				}
			}
			// Keeps the ball text fields showing the new face's offset. This needs an entry for
			// the face in m_ball_pos_dic.
			if (m_has_ball) {
				m_ball_x_str = m_ball_pos_dic[_face].x.ToString ();
				m_ball_y_str = m_ball_pos_dic[_face].y.ToString ();
				m_ball_z_str = m_ball_pos_dic[_face].z.ToString ();
			}
		}

		/// <summary>
		/// Editor input for one frame. The ball offsets are always handled; the drag and nudge keys
		/// only act when _is_main is true.
		/// </summary>
		public void edit_update(bool _is_main = true) {
			if (m_has_ball) {
				ball_pos_update();
				fix_ball_pos ();
				refresh_ball_pos ();
			}
			if(_is_main)
			{
				// F with the left button moves the body under the mouse and shifts every other
				// part by the same delta, so their layout relative to the body is kept. The mouse
				// is measured from the screen centre: with the body at (10,0) and the mouse at
				// (30,5), delta is (20,5) and a cloth at (2,3) moves to (22,8).
				if(Input.GetMouseButton(0) && Input.GetKey (KeyCode.F))
				{
					Vector3 _offset = Input.mousePosition;
					_offset -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
					Vector2 _pre_rel = m_ani_dic[AvatarComType.BODY].get_rel_pos();
					m_ani_dic[AvatarComType.BODY].set_rel_pos((Vector2)_offset);
					Vector2 _delta = m_ani_dic[AvatarComType.BODY].get_rel_pos() - _pre_rel;
					m_ani_dic[AvatarComType.CLOTH].set_rel_pos(m_ani_dic[AvatarComType.CLOTH].get_rel_pos() + _delta);
					if(m_ani_dic.ContainsKey(AvatarComType.BALL))
						m_ani_dic[AvatarComType.BALL].set_rel_pos(m_ani_dic[AvatarComType.BALL].get_rel_pos() + _delta);
					m_ani_dic[AvatarComType.SHOE].set_rel_pos(m_ani_dic[AvatarComType.SHOE].get_rel_pos() + _delta);
					if(m_ani_dic.ContainsKey(AvatarComType.HEAD))
						m_ani_dic[AvatarComType.HEAD].set_rel_pos(m_ani_dic[AvatarComType.HEAD].get_rel_pos() + _delta);
				}
				// Z, X, C, V and B each move just one part under the mouse; V and B do nothing
				// when the ball or head clip does not exist.
				if(Input.GetMouseButton(0) && Input.GetKey(KeyCode.Z))
				{
					Vector3 _offset = Input.mousePosition;
					_offset -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
					m_ani_dic[AvatarComType.BODY].set_rel_pos((Vector2)_offset);
				}
				if(Input.GetMouseButton(0) && Input.GetKey(KeyCode.X))
				{
					Vector3 _offset = Input.mousePosition;
					_offset -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
					m_ani_dic[AvatarComType.CLOTH].set_rel_pos((Vector2)_offset);
				}
				if(Input.GetMouseButton(0) && Input.GetKey(KeyCode.C))
				{
					Vector3 _offset = Input.mousePosition;
					_offset -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
					m_ani_dic[AvatarComType.SHOE].set_rel_pos((Vector2)_offset);
				}
				if(Input.GetMouseButton(0) && Input.GetKey(KeyCode.V))
				{
					Vector3 _offset = Input.mousePosition;
					_offset -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
					if(m_ani_dic.ContainsKey(AvatarComType.BALL))
						m_ani_dic[AvatarComType.BALL].set_rel_pos((Vector2)_offset);
				}
				if(Input.GetMouseButton(0) && Input.GetKey(KeyCode.B))
				{
					Vector3 _offset = Input.mousePosition;
					_offset -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
					if(m_ani_dic.ContainsKey(AvatarComType.HEAD))
						m_ani_dic[AvatarComType.HEAD].set_rel_pos((Vector2)_offset);
				}
				
				// Input.mousePosition has y from the bottom while GUI rects have y from the top,
				// so y is flipped before testing the label rects. Holding the left button over X
				// or Y moves all parts by deltaTime times 15, so 0.3 units at 0.02 s.
				if(Input.GetMouseButton(0) && Input.GetKey(KeyCode.LeftAlt))
				{
					Vector3 _m_pos = Input.mousePosition;
					_m_pos.y = Screen.height - _m_pos.y;
					if(m_x_rect.Contains(_m_pos))
					{
						foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
						{
							_kp.Value.shif_pos(new Vector2(Time.deltaTime * mc_shift_speed, 0));
						}
					}else if(m_y_rect.Contains(_m_pos)){
						foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
						{
							_kp.Value.shif_pos(new Vector2(0, Time.deltaTime * mc_shift_speed));
						}
					}
				}
				// The right button moves in the negative direction. Unlike the left-button branch,
				// X and Y are tested separately, so both could apply.
				if(Input.GetMouseButton(1) && Input.GetKey(KeyCode.LeftAlt))
				{
					Vector3 _m_pos = Input.mousePosition;
					_m_pos.y = Screen.height - _m_pos.y;
					if(m_x_rect.Contains(_m_pos))
					{
						foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
						{
							_kp.Value.shif_pos(new Vector2(-Time.deltaTime * mc_shift_speed, 0));
						}
					}
					if(m_y_rect.Contains(_m_pos)){
						foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
						{
							_kp.Value.shif_pos(new Vector2(0, -Time.deltaTime * mc_shift_speed));
						}
					}
				}
				
				// Same as the Alt nudges, except each clip's shif_pos gets true as its second
				// argument.
				if(Input.GetMouseButton(0) && Input.GetKey(KeyCode.LeftControl))
				{
					Vector3 _m_pos = Input.mousePosition;
					_m_pos.y = Screen.height - _m_pos.y;
					if(m_x_rect.Contains(_m_pos))
					{
						foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
						{
							_kp.Value.shif_pos(new Vector2(Time.deltaTime * mc_shift_speed, 0), true);
						}
					}
					if(m_y_rect.Contains(_m_pos)){
						foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
						{
							_kp.Value.shif_pos(new Vector2(0, Time.deltaTime * mc_shift_speed), true);
						}
					}
				}
				if(Input.GetMouseButton(1) && Input.GetKey(KeyCode.LeftControl))
				{
					Vector3 _m_pos = Input.mousePosition;
					_m_pos.y = Screen.height - _m_pos.y;
					if(m_x_rect.Contains(_m_pos))
					{
						foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
						{
							_kp.Value.shif_pos(new Vector2(-Time.deltaTime * mc_shift_speed, 0), true);
						}
					}
					if(m_y_rect.Contains(_m_pos)){
						foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
						{
							_kp.Value.shif_pos(new Vector2(0, -Time.deltaTime * mc_shift_speed), true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Advances every clip by _time; does nothing until the set is built.
		/// </summary>
		public void update(float _time) {
			if (m_init) {
				foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
				{
					_kp.Value.update(_time);
				}
			}
		}

		/// <summary>
		/// Unlike update, this calls the clips whether or not the set is built.
		/// </summary>
		public void force_update()
		{
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.force_update();
			}
		}
		
		/// <summary>
		/// Stores the world position; real_build applies it if the set is not built yet.
		/// </summary>
		public void set_pos(Vector3 _pos)
		{
			m_pos = _pos;
			if (m_init) {
				foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
				{
					_kp.Value.set_pos(NField.world_to_ui(m_pos));
				}
			}
		}

		/// <summary>
		/// The first play builds the objects. The loop flag is stored for loop() and passed on to
		/// each clip together with _reverse and _pi.
		/// </summary>
		public void play(bool _loop = true, bool _reverse = false, int _pi = -1) {
			if(!m_init)
				real_build();
			m_loop = _loop;
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.play(_loop, _reverse, _pi);
			}
		}

		public void switch_active() {
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.switch_active();
			}
		}

		public void switch_active(bool _p) {
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.switch_active(_p);
			}
		}

		public void set_render(bool _render) {
			if (m_init) {
				foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
				{
					_kp.Value.set_render(_render);
				}
			}
		}

		/// <summary>
		/// A hidden head is ignored silently. Any other part without a clip, such as BALL on a set
		/// without a ball, makes the dictionary indexer throw KeyNotFoundException.
		/// </summary>
		public void set_color(AvatarComType _type, Color _c)
		{
			if (_type == AvatarComType.HEAD)
				if (!m_show_head)
					return;
			m_ani_dic [_type].set_color (_c);
		}

		/// <summary>
		/// Depths are stacked from one base: ball +0, cloth +5, shoe +10, body +15, head +20. With
		/// depth 100 that gives 100, 105, 110, 115 and 120. The values are stored so real_build can
		/// apply them later.
		/// </summary>
		public void set_depth(int _depth, int _z) {
			m_depth = _depth;
			m_z = _z;
			if (m_init) {
				if(m_has_ball)
				{
					m_ani_dic[AvatarComType.BALL].set_depth(_depth, _z);
				}
				m_ani_dic[AvatarComType.CLOTH].set_depth(_depth + 5, _z);
				m_ani_dic[AvatarComType.SHOE].set_depth(_depth + 10, _z);
				m_ani_dic[AvatarComType.BODY].set_depth(_depth + 15, _z);
				if(m_show_head)
					m_ani_dic[AvatarComType.HEAD].set_depth(_depth + mc_base_frame, _z);
			}
		}

		public void release() {
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.release();
			}
		}

		/// <summary>
		/// Walks the other set's parts, so every part it has must also exist here or the indexer
		/// throws.
		/// </summary>
		public void copy_rel_pos(AniSet _as)
		{
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in _as.m_ani_dic)
			{
				m_ani_dic[_kp.Key].copy_rel_pos(_kp.Value);
			}
		}	

		/// <summary>
		/// Time from the start to the hit frame, or from the hit frame to the end when reversed.
		/// With hit frame 5 and 12 frames that is 5 × 0.0832 = 0.416, or 7 × 0.0832 = 0.5824
		/// reversed.
		/// </summary>
		public float get_hit_time(bool _revese = false)
		{
			if (_revese)
				return (m_frame - m_hit_frame) * m_speed;
			else
				return m_hit_frame * m_speed;
		}
		
		public int get_hit_frame(bool _revese = false)
		{
			if (_revese)
				return m_frame - m_hit_frame;
			else
				return m_hit_frame;
		}

		/// <summary>
		/// Counts one frame more than m_frame: 12 frames give 13 × 0.0832 = 1.0816.
		/// </summary>
		public float get_total_time()
		{
			return (m_frame + 1) * m_speed;
		}

		/// <summary>
		/// Only the clips' flags change; m_loop, read by loop(), keeps the value set by the last
		/// play.
		/// </summary>
		public void set_loop(bool _loop)
		{
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				m_ani_dic[_kp.Key].set_loop(_loop);
			}
		}

		/// <summary>
		/// Without a ball the offset (0, mc_ball_speed, 0) is returned in place of a table entry.
		/// </summary>
		public Vector3 get_ball_pos()
		{
			if(m_has_ball)
				return m_ball_pos_dic[m_current_face];
			return new Vector3(0, mc_ball_speed, 0);
		}

		/// <summary>
		/// Has no ball check, so callers must only use it on sets that have a ball.
		/// </summary>
		public Vector3 get_ball_pos(AvatarFace _face)
		{
			return m_ball_pos_dic [_face];
		}

		/// <summary>
		/// 修正方向
		/// </summary>
		void fix_ball_pos()
		{
			// Derives the seven other faces by rotating the DOWN offset about the y axis in 45
			// degree steps. For DOWN = (1,2,0), LEFT at 90° becomes (0,2,-1) and UP at 180°
			// becomes (-1,2,0); y never changes. Since edit_update runs this every frame, a value
			// written to any face other than DOWN is replaced on the next call.
			Vector3 _base = m_ball_pos_dic [AvatarFace.DOWN];
			Matrix4x4 _matrix_4_x_4 = new Matrix4x4 ();
			_matrix_4_x_4.SetTRS (Vector3.zero, Quaternion.Euler (0, 45, 0), Vector3.one);
			m_ball_pos_dic [AvatarFace.LEFT_DOWN] = _matrix_4_x_4.MultiplyPoint (_base);
			_matrix_4_x_4.SetTRS (Vector3.zero, Quaternion.Euler (0, 90, 0), Vector3.one);
			m_ball_pos_dic [AvatarFace.LEFT] = _matrix_4_x_4.MultiplyPoint (_base);
			_matrix_4_x_4.SetTRS (Vector3.zero, Quaternion.Euler (0, 135, 0), Vector3.one);
			m_ball_pos_dic [AvatarFace.LEFT_UP] = _matrix_4_x_4.MultiplyPoint (_base);
			_matrix_4_x_4.SetTRS (Vector3.zero, Quaternion.Euler (0, 180, 0), Vector3.one);
			m_ball_pos_dic [AvatarFace.UP] = _matrix_4_x_4.MultiplyPoint (_base);
			_matrix_4_x_4.SetTRS (Vector3.zero, Quaternion.Euler (0, 225, 0), Vector3.one);
			m_ball_pos_dic [AvatarFace.RIGHT_UP] = _matrix_4_x_4.MultiplyPoint (_base);
			_matrix_4_x_4.SetTRS (Vector3.zero, Quaternion.Euler (0, 270, 0), Vector3.one);
			m_ball_pos_dic [AvatarFace.RIGHT] = _matrix_4_x_4.MultiplyPoint (_base);
			_matrix_4_x_4.SetTRS (Vector3.zero, Quaternion.Euler (0, 315, 0), Vector3.one);
			m_ball_pos_dic [AvatarFace.RIGHT_DOWN] = _matrix_4_x_4.MultiplyPoint (_base);
		}

		public bool loop()
		{
			return m_loop;
		}

		public float get_surplus_time()
		{
			// Taken from the body clip alone, as the reference for the whole set.
			return m_ani_dic [AvatarComType.BODY].get_surplus_time ();
		}

		/// <summary>
		/// The ball object moved by refresh_ball_pos and shown or hidden by the Show/Hide button.
		/// It must be set before that button is used.
		/// </summary>
		public void bound_edit_ball(NBall _ball)
		{
			m_edit_ball = _ball;
		}

		public void edit_render(Vector2 _pos) {
			if (m_has_ball) {
				GUI.Label(new Rect(_pos.x, _pos.y, 20, 20), "Hit:");
				// The hit frame is taken only when the text parses and lies in [0, m_frame). With
				// 12 frames, "15" keeps the old value, while text that does not parse sets it to
				// 0.
				string _hit_str = GUI.TextArea(new Rect(_pos.x + 20, _pos.y, 50, 20), m_hit_frame_str);
				m_hit_frame_str = _hit_str;
				int _hit_frame;
				if (int.TryParse(_hit_str, out _hit_frame))
				{
					if (_hit_frame != m_hit_frame)
						if (_hit_frame >= 0 && _hit_frame < m_frame)
							m_hit_frame = _hit_frame;
				} else {
					m_hit_frame = 0;
				}
				_pos.y += 20;
			}
			// Each part gets a 40-pixel band: a label row, then its own controls 20 pixels lower.
			GUI.Label (new Rect (_pos.x, _pos.y, 150, 20), "===BODY===");
			GUI.Label (new Rect(_pos.x, _pos.y + 40, 150, 20), "===CLOTH===");
			GUI.Label (new Rect(_pos.x, _pos.y + 80, 150, 20), "===SHOE===");
			if(m_has_ball)
			{
				GUI.Label (new Rect(_pos.x, _pos.y + 120, 150, 20), "===BALL===");
			}
			GUI.Label (new Rect(_pos.x, _pos.y + 160, 150, 20), "===HEAD===");
			// UP, LEFT and LEFT_UP pass false to each clip's edit_render and get no clone button
			// or X/Y labels; every other face passes true and shows them.
			switch(m_current_face)
			{
			case AvatarFace.UP:
			case AvatarFace.LEFT:
			case AvatarFace.LEFT_UP:
				m_ani_dic[AvatarComType.BODY].edit_render(_pos + new Vector2(0, 20), false);
				m_ani_dic[AvatarComType.CLOTH].edit_render(_pos + new Vector2(0, 60), false);
				m_ani_dic[AvatarComType.SHOE].edit_render(_pos + new Vector2(0, 100), false);
				if (m_has_ball) {
					m_ani_dic [AvatarComType.BALL].edit_render (_pos + new Vector2 (0, 140), false);
				}
				m_ani_dic[AvatarComType.HEAD].edit_render(_pos + new Vector2(0, 180), false);
				break;
			default:
				m_ani_dic[AvatarComType.BODY].edit_render(_pos + new Vector2(0, 20), true);
				m_ani_dic[AvatarComType.CLOTH].edit_render(_pos + new Vector2(0, 60), true);
				m_ani_dic[AvatarComType.SHOE].edit_render(_pos + new Vector2(0, 100), true);
				if (m_has_ball) {
					m_ani_dic [AvatarComType.BALL].edit_render (_pos + new Vector2 (0, 140), true);
				}
				m_ani_dic[AvatarComType.HEAD].edit_render(_pos + new Vector2(0, 180), true);
				if(GUI.Button(new Rect(_pos.x + 100,_pos.y, 60, 20), "clone"))
				{
					foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
					{
						_kp.Value.clone_pos();
					}
				}
				// Places the X and Y labels to the right of the clone button; edit_update tests
				// the mouse against these rects.
				m_y_rect.height = m_y_rect.width = m_x_rect.height = m_x_rect.width = 20;
				m_x_rect.x = _pos.x + 160;
				m_y_rect.x = _pos.x + 180;
				m_y_rect.y = m_x_rect.y = _pos.y;
				GUI.Label(m_x_rect, "X");
				GUI.Label(m_y_rect, "Y");
				break;
			}
			if (m_has_ball) {
				// Ball fields are editable only while facing DOWN, the one face fix_ball_pos does
				// not overwrite.
				ball_pos_render(_pos + new Vector2(0, 200), m_current_face == AvatarFace.DOWN);
			}
		}

		/// <summary>
		/// Draws the X, Y and Z fields 80 pixels apart and records their rects for ball_pos_update.
		/// When editing is allowed, a changed value is written to the current face and the other
		/// faces are derived again.
		/// </summary>
		void ball_pos_render(Vector2 _pos, bool _can_motify)
		{
			m_ball_x_rect.x = _pos.x;
			m_ball_x_rect.y = _pos.y;
			m_ball_y_rect.x = _pos.x + 80;
			m_ball_y_rect.y = _pos.y;
			m_ball_z_rect.x = _pos.x + 160;
			m_ball_z_rect.y = _pos.y;
			GUI.Label (new Rect (_pos.x, _pos.y, 20, 20), "X:");
			float _m_ball_pos;
			if (_can_motify) {
				string _tmp_x_str = GUI.TextArea (new Rect (_pos.x + 20, _pos.y, 50, 20), m_ball_x_str);
				m_ball_x_str = _tmp_x_str;
				if (float.TryParse (_tmp_x_str, out _m_ball_pos)) {
					if (_m_ball_pos != m_ball_pos_dic [m_current_face].x) {
						m_ball_pos_dic [m_current_face] = new Vector3 (_m_ball_pos, m_ball_pos_dic [m_current_face].y, m_ball_pos_dic [m_current_face].z);
						fix_ball_pos ();
					}
				} else {
					// Text that does not parse sets the axis to 0. For Z the same happens, because
					// TryParse leaves its out value at 0 on failure.
					m_ball_pos_dic [m_current_face] = new Vector3 (0, m_ball_pos_dic [m_current_face].y, m_ball_pos_dic [m_current_face].z);
					fix_ball_pos ();
				}
			}else{
				GUI.Label(new Rect(_pos.x + 20, _pos.y, 50, 20), m_ball_x_str);
			}

			GUI.Label (new Rect (_pos.x + 80, _pos.y, 20, 20), "Y:");
			if (_can_motify) {
				string _tmp_y_str = GUI.TextArea (new Rect (_pos.x + 100, _pos.y, 50, 20), m_ball_y_str);
				m_ball_y_str = _tmp_y_str;
				if (float.TryParse (_tmp_y_str, out _m_ball_pos)) {
					if (_m_ball_pos != m_ball_pos_dic [m_current_face].y) {
						m_ball_pos_dic [m_current_face] = new Vector3 (m_ball_pos_dic [m_current_face].x, _m_ball_pos, m_ball_pos_dic [m_current_face].z);
						fix_ball_pos ();
					}
				} else {
					m_ball_pos_dic [m_current_face] = new Vector3 (m_ball_pos_dic [m_current_face].x, 0, m_ball_pos_dic [m_current_face].z);
					fix_ball_pos ();
				}
			}else{
				GUI.Label(new Rect(_pos.x + 100, _pos.y, 50, 20), m_ball_y_str);
			}
			
			GUI.Label (new Rect (_pos.x + 160, _pos.y, 20, 20), "Z:");
			if (_can_motify) {
				string _tmp_z_str = GUI.TextArea (new Rect (_pos.x + 180, _pos.y, 50, 20), m_ball_z_str);
				m_ball_z_str = _tmp_z_str;
				if (float.TryParse (_tmp_z_str, out _m_ball_pos)) {
					if (_m_ball_pos != m_ball_pos_dic [m_current_face].z) {
						m_ball_pos_dic [m_current_face] = new Vector3 (m_ball_pos_dic [m_current_face].x, m_ball_pos_dic [m_current_face].y, _m_ball_pos);
						fix_ball_pos ();
					}
				} else {
					m_ball_pos_dic [m_current_face] = new Vector3 (m_ball_pos_dic [m_current_face].x, m_ball_pos_dic [m_current_face].y, _m_ball_pos);
					fix_ball_pos ();
				}
			}else{
				GUI.Label(new Rect(_pos.x + 180, _pos.y, 50, 20), m_ball_z_str);
			}
			// Toggles the bound edit ball's visibility; the button sits 60 pixels above the
			// fields.
			if (m_e_show_ball) {
				if (GUI.Button (new Rect (_pos.x + 180, _pos.y - 60, 60, 20), "Hide")) {
					m_e_show_ball = !m_e_show_ball;
					m_edit_ball.set_render(false);
				}
			} else {
				if (GUI.Button (new Rect (_pos.x + 180, _pos.y - 60, 60, 20), "Show")) {
					m_e_show_ball = !m_e_show_ball;
					m_edit_ball.set_render(true);
				}
			}
		}

		/// <summary>
		/// Alt with the left button over a field's rect increases that axis by deltaTime times 5,
		/// for example 0.1 at 0.02 s; the right button decreases it. The text is refreshed so the
		/// text area does not read it back as a different value.
		/// </summary>
		void ball_pos_update()
		{
			m_ball_z_rect.height = m_ball_z_rect.width = m_ball_y_rect.height = m_ball_y_rect.width = m_ball_x_rect.height = m_ball_x_rect.width = 20;
			if(Input.GetMouseButton(0) && Input.GetKey(KeyCode.LeftAlt))
			{
				Vector3 _m_pos = Input.mousePosition;
				_m_pos.y = Screen.height - _m_pos.y;
				if(m_ball_x_rect.Contains(_m_pos))
				{
					m_ball_pos_dic[m_current_face] += new Vector3 (Time.deltaTime * mc_ball_speed, 0, 0);
					m_ball_x_str = m_ball_pos_dic [m_current_face].x.ToString();
					fix_ball_pos ();
				}
				if(m_ball_y_rect.Contains(_m_pos))
				{
					m_ball_pos_dic[m_current_face] += new Vector3 (0, Time.deltaTime * mc_ball_speed, 0);
					m_ball_y_str = m_ball_pos_dic [m_current_face].y.ToString();
					fix_ball_pos ();
				}
				if(m_ball_z_rect.Contains(_m_pos))
				{
					m_ball_pos_dic[m_current_face] += new Vector3 (0, 0, Time.deltaTime * mc_ball_speed);
					m_ball_z_str = m_ball_pos_dic [m_current_face].z.ToString();
					fix_ball_pos ();
				}
			}
			if(Input.GetMouseButton(1) && Input.GetKey(KeyCode.LeftAlt))
			{
				Vector3 _m_pos = Input.mousePosition;
				_m_pos.y = Screen.height - _m_pos.y;
				if(m_ball_x_rect.Contains(_m_pos))
				{
					m_ball_pos_dic[m_current_face] += new Vector3 (-Time.deltaTime * mc_ball_speed, 0, 0);
					m_ball_x_str = m_ball_pos_dic [m_current_face].x.ToString();
					fix_ball_pos ();
				}
				if(m_ball_y_rect.Contains(_m_pos))
				{
					m_ball_pos_dic[m_current_face] += new Vector3 (0, -Time.deltaTime * mc_ball_speed, 0);
					m_ball_y_str = m_ball_pos_dic [m_current_face].y.ToString();
					fix_ball_pos ();
				}
				if(m_ball_z_rect.Contains(_m_pos))
				{
					m_ball_pos_dic[m_current_face] += new Vector3 (0, 0, -Time.deltaTime * mc_ball_speed);
					m_ball_z_str = m_ball_pos_dic [m_current_face].z.ToString();
					fix_ball_pos ();
				}
			}
		}

		/// <summary>
		/// Puts the edit ball at the set's world position plus the current face's offset.
		/// </summary>
		void refresh_ball_pos()
		{
			if(m_edit_ball != null)
				m_edit_ball.set_pos(m_pos + m_ball_pos_dic [m_current_face]);
		}

		/// <summary>
		/// Writes the element layout that the XML constructor reads: ball offsets, then one child
		/// element per clip, each filled by the clip's own save.
		/// </summary>
		public void save(StreamWriter _sw) {
			_sw.WriteLine ("  <ani>");
			_sw.WriteLine ("   <name>" + m_name + "</name>");
			_sw.WriteLine ("   <atlas>" + m_atlas + "</atlas>");
			_sw.WriteLine ("   <begin_frame>" + m_bframe + "</begin_frame>");
			_sw.WriteLine ("   <frame>" + m_frame + "</frame>");
			_sw.WriteLine ("   <hit_frame>" + m_hit_frame + "</hit_frame>");
			if (m_has_ball) {
				_sw.WriteLine ("   <has_ball>1</has_ball>");
				foreach(KeyValuePair<AvatarFace, Vector3> _kp in m_ball_pos_dic)
				{
					_sw.WriteLine ("   <ball_pos>" + _kp.Value.x + "," + _kp.Value.y + "," + _kp.Value.z + "</ball_pos>");
				}
			} else {
				_sw.WriteLine ("   <has_ball>0</has_ball>");
			}
			// Tag names follow the part type so the XML constructor can find each clip's node
			// again.
			string _tag = string.Empty;
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				switch(_kp.Key)
				{
				case AvatarComType.BODY:
					_tag = "body";
					break;
				case AvatarComType.CLOTH:
					_tag = "cloth";
					break;
				case AvatarComType.SHOE:
					_tag = "shoe";
					break;
				case AvatarComType.BALL:
					_tag = "ball";
					break;
				case AvatarComType.HEAD:
					_tag = "head";
					break;
				}
				_sw.WriteLine ("   <" + _tag + ">");
				_kp.Value.save(_sw);
				_sw.WriteLine ("   </" + _tag + ">");
			}
			_sw.WriteLine ("  </ani>");
		}

		/// <summary>
		/// Frame queries default to the body clip.
		/// </summary>
		public int get_frame_index(AvatarComType _com_type = AvatarComType.BODY)
		{
			return m_ani_dic [_com_type].get_frame_index ();
		}

		public int get_frame_begin(AvatarComType _com_type = AvatarComType.BODY)
		{
			return m_ani_dic [_com_type].get_frame_begin ();
		}

		public int get_frame_end(AvatarComType _com_type = AvatarComType.BODY)
		{
			return m_ani_dic [_com_type].get_frame_end ();
		}

		public void frame_step(int _index)
		{
			foreach(KeyValuePair<AvatarComType, AniClip> _kp in m_ani_dic)
			{
				_kp.Value.frame_step(_index);
			}
		}

		/// <summary>
		/// Builds a new root on the "GameUI" layer and parents the body, cloth, shoe and, if
		/// present, ball shadows to it; the head has no shadow here. The caller owns the returned
		/// object.
		/// </summary>
		public GameObject get_shadow()
		{
			GameObject _body_root = new GameObject ();
			_body_root.layer = LayerMask.NameToLayer ("GameUI");
			GameObject _obj = m_ani_dic[AvatarComType.BODY].get_shadow ();
			_obj.transform.parent = _body_root.transform;
			_obj = m_ani_dic[AvatarComType.CLOTH].get_shadow ();
			_obj.transform.parent = _body_root.transform;
			_obj = m_ani_dic[AvatarComType.SHOE].get_shadow ();
			_obj.transform.parent = _body_root.transform;
			if (m_has_ball) {
				_obj = m_ani_dic[AvatarComType.BALL].get_shadow ();
				_obj.transform.parent = _body_root.transform;
			}
			return _body_root;
		}
	}
}
