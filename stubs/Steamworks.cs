// Stand-in for the Steamworks plug-in, which needs the Steam client: it prints each achievement set
// and each store.
using UnityEngine;

public static class Steamworks
{
	/// <summary>
	/// Null stands for a failed Steam start-up.
	/// </summary>
	public static SteamInterface SteamInterface = new SteamInterface();
}

public class SteamInterface
{
	public SteamStats Stats = new SteamStats();
}

public class SteamStats
{
	public bool SetAchievement(string key)
	{
		Debug.Log("Steam achievement " + key);
		return true;
	}
	
	public void StoreStats()
	{
		Debug.Log("Steam stats stored");
	}
}
