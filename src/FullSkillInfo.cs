/*
 * Plain field bag for one skill: a name plus several integer ids and values.
 */
using GameCore;
using Extentions;

class FullSkillInfo
{
	public string			name;
	public int				effect_id;
	public int				card_id;
	public int				logo;
	public int				x;
	public int				s;
	public int				lv;
}
