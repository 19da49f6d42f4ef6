/*
 * Static entry points for authentication and achievements; both bodies are empty.
 */
using GameCore;
using UnityEngine;

public class SocialPlatform
{
	public static void Authenticate()
	{
	}
	
	public static void ReportAchievement(string achId, double progress)
	{
	}
}
