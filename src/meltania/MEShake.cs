/*
 * Starts a single iTween position shake of 0.03 on x and y on the field root in begin, lasting
 * m_end_time; update only advances the base timer.
 */
using UnityEngine;

namespace meltania
{
	public class MeShake:MatchEffect
	{
		
		public MeShake( float _time ):base(_time)
		{
		}
	
		public 	override void begin()
		{
			iTween.ShakePosition( MatchMain.get_single().field_root, new Vector3(0.03f,0.03f,0f), m_end_time );
		}
	
		public 	override void end()
		{
			
		}
	
		public 	override void update( float _time )
		{
			base.update(_time);
		}

	}
}
