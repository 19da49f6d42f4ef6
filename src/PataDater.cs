/*
 * Gives the award level group count as top floor divided by twenty, truncated.
 */
using UnityEngine;

public class PataDater
{
	public PataDater ()
	{

	}
	
	
	public static int LevelCollNum
	{
		get { return GameCore.NewStaticData.Instance.PvePataConfig.data.top_floor / 20;}
	}
   
}
