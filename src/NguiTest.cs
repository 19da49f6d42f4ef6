/*
 * Animation test scene. Start loads animation and effect XML into their banks, then asks AtlasBank
 * to load atlases with load_finish as the callback. load_finish builds an avatar under this
 * transform, registers five named clips and starts Idle. Update maps keys 1 to 5 to those clips
 * and the arrow keys to facings, and advances the avatar by the frame time once it exists.
 */
using UnityEngine;

public class NguiTest : MonoBehaviour
{
	meltania.NaAvatar m_avatar;

	// Use this for initialization
	void Start ()
	{
		meltania.AniBank.get_single().read_xml(meltania.ResourcesLoader.get_single().load_xml("ani"));
        meltania.FxBank.get_single().read_xml(meltania.ResourcesLoader.get_single().load_xml("fx"));
        meltania.AtlasBank.get_single().load_ani(null,load_finish);
	}
	
    void load_finish()
    {
		m_avatar = new meltania.NaAvatar("null",this.transform,1f);
		// The names registered here are the ones Update passes to play.
		m_avatar.push_set("Idle",meltania.AniBank.get_single().get_ani_clip("Idle",false));
		m_avatar.push_set("Defence",meltania.AniBank.get_single().get_ani_clip("Defence",false));
		m_avatar.push_set("Shot",meltania.AniBank.get_single().get_ani_clip("Shot",false));
		m_avatar.push_set("Jump",meltania.AniBank.get_single().get_ani_clip("Jump",false));
		m_avatar.push_set("JumpShot",meltania.AniBank.get_single().get_ani_clip("JumpShot",false));
		m_avatar.play("Idle",true);
		
    }

	// Update is called once per frame
	void Update ()
    {
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			m_avatar.play("Idle",false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			m_avatar.play("Shot",false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			m_avatar.play("Defence",false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			m_avatar.play("Jump",false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha5))
		{
			m_avatar.play("JumpShot",false);
		}

		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			m_avatar.change_face(meltania.AvatarFace.LEFT);
		}
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			m_avatar.change_face(meltania.AvatarFace.RIGHT);
		}
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			m_avatar.change_face(meltania.AvatarFace.UP);
		}
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			m_avatar.change_face(meltania.AvatarFace.DOWN);
		}

		// m_avatar is null until load_finish runs, so advancing is skipped before then.
		if(m_avatar != null)
			m_avatar.update(Time.deltaTime);
	}
}
