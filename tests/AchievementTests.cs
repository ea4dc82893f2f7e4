/*
 * Drives the Deck Select scene through Program on each platform and compares what the achievement
 * code prints. The constructor sends console output to a buffer, leaves two profile values,
 * SixCombo at 100 and TenDamage at 99, and sets fresh Steam and Google objects so no test sees
 * another's state. The asserts expect only SixCombo to be reported.
 */
using System.IO;
using System;
using Xunit;

public class AchievementTests
{
	private readonly string data = Directory.CreateTempSubdirectory().FullName;
	private readonly StringWriter output = new StringWriter();
	
	public AchievementTests()
	{
		// Debug.Log writes to the console, so this buffer collects every achievement line.
		Console.SetOut(output);
		Profile.Variables.Clear();
		Profile.Variables["AchievementsSixCombo"] = 100;
		Profile.Variables["AchievementsTenDamage"] = 99;
		Steamworks.SteamInterface = new SteamInterface();
		NerdGPG.Instance = new NerdGPG();
	}
	
	private string Printed()
	{
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}
	
	/// <summary>
	/// Loads a scene on the platform and runs its start; returns what that printed.
	/// </summary>
	private string Start(string platform)
	{
		Program.Load(new string[] {"Deck Select", data, platform});
		// Drops the load message so only the start's output is returned.
		Printed();
		// Five frames at 0.02 s, so every new behaviour's Start runs.
		Program.Step("wait 0.1");
		return Printed();
	}
	
	[Fact]
	public void SteamStartReportsEarnedThenStores()
	{
		Assert.Equal("Steam achievement SixCombo\nSteam stats stored\n", Start("Steam"));
		Steamworks.SteamInterface = null;
		Assert.Equal("Error: SteamInterface startup failed!\n", Start("Steam"));
	}
	
	[Fact]
	public void UnlockReportsTheKeyWithThoseEarnedBefore()
	{
		Start("Steam");
		Program.Step("unlock CompleteGame");
		Assert.Equal("Steam achievement CompleteGame\nSteam achievement SixCombo\nSteam stats stored\n", Printed());
		Assert.Equal(100, Profile.Variables["AchievementsCompleteGame"]);
		Program.Step("unlock Nothing");
		Assert.Equal("Error: Could not find achievement: Nothing\n", Printed());
		// The two set keys plus CompleteGame: the unknown name adds none.
		Assert.Equal(3, Profile.Variables.Count);
	}
	
	[Fact]
	public void AndroidReportsGoogleIdsOnceSignedIn()
	{
		NerdGPG.Instance.signIn(true);
		Assert.Equal("Google achievement GOOGLE_ACHIEVEMENT_ID_4\n", Start("Android"));
		
		NerdGPG.Instance = new NerdGPG();
		Assert.Equal("", Start("Android"));
		NerdGPG.Instance.signIn(false);
		Assert.Equal("", Printed());
		Program.Step("signin");
		Assert.Equal("Google achievement GOOGLE_ACHIEVEMENT_ID_4\n", Printed());
	}
}
