// Stand-in for the NerdGPG plug-in, which signs in to Google Play Games on Android.
using System;
using UnityEngine;

public class NerdGPG
{
	public static bool IsAvailable = true;
	public static NerdGPG Instance = new NerdGPG();
	
	public event Action<bool, string> OnLoggedIn;
	
	private bool signedIn;
	
	public bool isSignedIn()
	{
		return signedIn;
	}
	
	public void signIn(bool success)
	{
		signedIn = success;
		if(OnLoggedIn != null)	OnLoggedIn(success, "");
	}
	
	public void unlockAchievement(string id)
	{
		Debug.Log("Google achievement " + id);
	}
}
