/*
 * Exposes player login, leaderboards, achievements and score submission as static methods that
 * forward to native functions linked into the iOS build. Each wrapper checks the runtime platform
 * first, so on other platforms the queries return false and the actions do nothing.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class GameCenterManager
{
    /// <summary>
    /// The "__Internal" library name binds these to symbols statically linked into the app binary,
    /// so they resolve only in the iOS player.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_isAvailable")]
	static extern bool _isAvailable();

    [DllImport("__Internal", EntryPoint = "_login")]
	static extern void _login();

    [DllImport("__Internal", EntryPoint = "_isLoggedIn")]
	static extern bool _isLoggedIn();

    [DllImport("__Internal", EntryPoint = "_showLeaderBoard")]
	static extern void _showLeaderBoard();
    
    [DllImport("__Internal", EntryPoint = "_showAchievements")]
	static extern void _showAchievements();

    [DllImport("__Internal", EntryPoint = "_updateScore")]
    static extern void _updateScore(string key, int score, bool silent);
 
    [DllImport("__Internal", EntryPoint = "_updateAllScores")]
    static extern void _updateAllScores(string[] keys, int[] scores, int count, bool silent);
    
    [DllImport("__Internal", EntryPoint = "_updateAchievement")]
    static extern void _updateAchievement(string key, bool silent);
    
	public static string KTotalScoreKey = "happysquirrel_v1_totalscore";

	public static bool IsAvailable()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			return _isAvailable();
		}
		else 
		{
			return false;
		}
	}
	
	public static void Login()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_login();
		}
	}
	
	public static bool IsLoggedIn()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			return _isLoggedIn();
		}
		else 
		{
			return false;
		}
	}
	
	public static void ShowLeaderBoard()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_showLeaderBoard();
		}
	}

	public static void ShowAchievements()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			_showAchievements();
		}
	}
	
    public static void UpdateScore(string key, int score, bool silent)
    {
        // The log runs before the platform check, so score updates show up in the editor and on
        // other builds even though nothing is sent.
        Debug.Log("GameCenterManager - UpdateScore: " + key + ", " + score);

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_updateScore(key, score, silent);
		}
    }

	/// <summary>
	/// keys and scores are parallel arrays; count tells the native side how many pairs to read, and
	/// it is passed through as given.
	/// </summary>
	public static void UpdateAllScores(string[] keys, int[] scores, int count, bool silent)
	{		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_updateAllScores(keys, scores, count, silent);
		}
	}
    
	public static void UpdateAchievement(string key, bool silent)
	{		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_updateAchievement(key, silent);
		}
	}
}
