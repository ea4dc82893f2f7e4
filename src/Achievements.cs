/*
 * Pushes finished achievements to Steam or Google Play Games, depending on the build platform. A
 * fixed key list, read against the profile, decides what counts as done. On start it reports every
 * key whose profile value is at least 100. On Android without a signed-in player, it waits for the
 * sign-in event instead. The static Unlock marks one key complete and reruns the whole pass
 * through the instance stored in Awake.
 */
using UnityEngine;

public class Achievements : MonoBehaviour
{
	private string[] achievements = new string[] {"CompleteGame", "FiveDamage", "TenDamage", "SixCombo", "NineCombo", "WinEightTurns", "WinFiveTurns"};
    
    /// <summary>
    /// Parallel to achievements by index: achievements[i] is reported as googleAchivements[i], so a
    /// new key needs an ID at the same position or the Android loop indexes past the end.
    /// </summary>
    private string[] googleAchivements = new string[] {"GOOGLE_ACHIEVEMENT_ID_1", "GOOGLE_ACHIEVEMENT_ID_2", "GOOGLE_ACHIEVEMENT_ID_3", "GOOGLE_ACHIEVEMENT_ID_4", "GOOGLE_ACHIEVEMENT_ID_5", "GOOGLE_ACHIEVEMENT_ID_6", "GOOGLE_ACHIEVEMENT_ID_7"};
    
	/// <summary>
	/// Assigned in Awake and used by the static Unlock; it stays null until some instance has
	/// woken.
	/// </summary>
	private static Achievements instance = null;
    
    public static bool IsInitialized { get; private set; }
	
	private void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	private void Start ()
	{
        if(Variables.Platform == Variables.BuildPlatform.Steam)
        {
    		unlock();
        }
        else if(Variables.Platform == Variables.BuildPlatform.Android)
        {
            if(NerdGPG.IsAvailable == true)
            {
                if(NerdGPG.Instance.isSignedIn() == true)
                {
                    unlock();
                }
                else
                {
                    // Defers the report until a later sign-in; GoogleSignedIn ignores a failed
                    // attempt.
                    NerdGPG.Instance.OnLoggedIn += GoogleSignedIn;
                }
            }
        }
		
	}
    
    private void GoogleSignedIn(bool success, string data)
    {
        if(success == true)
        {
            unlock();
        }
    }
	
	private void unlock()
	{
        if(Variables.Platform == Variables.BuildPlatform.Steam)
        {
            if(Steamworks.SteamInterface == null)
    		{
                Debug.LogError("SteamInterface startup failed!");
    			return;
    		}
    		
    		foreach(string key in achievements)
    		{
    			// Profile keys carry an "Achievements" prefix, e.g. "AchievementsSixCombo"; 100 or
    			// more counts as earned.
    			if(Profile.Variables["Achievements" + key] >= 100)
    			{
    				if(Steamworks.SteamInterface.Stats.SetAchievement(key) == false)
    				{
    					Debug.LogError("Could not set achievement " + key);
    					// Stops at the first refusal, so later keys and the StoreStats call are
    					// skipped for this pass.
    					return;
    				}
    			}
    		}
    		// Commits every SetAchievement made in the loop in one call.
    		Steamworks.SteamInterface.Stats.StoreStats();
        }
        else if(Variables.Platform == Variables.BuildPlatform.Android)
    	{
            // Checked again here because the static Unlock can reach this path without any sign-in
            // event.
            if(NerdGPG.IsAvailable == false || NerdGPG.Instance.isSignedIn() == false)	return;
            
            for(int i = 0; i < achievements.Length; i++)
            {
                if(Profile.Variables["Achievements" + achievements[i]] >= 100)
                {
                    NerdGPG.Instance.unlockAchievement(googleAchivements[i]);
                }
            }
        }
		
	}
	
	/// <summary>
	/// Searches the key list linearly; an unknown key is only logged and the profile is left
	/// unchanged. A known key is stored as 100, and then every earned achievement is sent again,
	/// not just this one.
	/// </summary>
	public static void Unlock(string key)
	{
        foreach(string achievement in instance.achievements)
		{
			if(achievement == key)
			{
				Profile.Variables["Achievements" + key] = 100;
                instance.unlock();
				return;
			}
		}
		
		Debug.LogError("Could not find achievement: " + key);
	}
}
