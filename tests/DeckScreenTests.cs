/*
 * Plays taps and drags on the deck screens through Program and checks the line Show returns and
 * the deck files left behind. Each test gets its own temporary data folder holding decks in slots
 * 1 and 4, and the constructor resets the static tutorial flag and player deck that would
 * otherwise carry over. Run reloads the scene on each call, so a test can chain runs on the same
 * files. Parallel runs are turned off, as the tests share Program's and the engine's static state.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DeckScreenTests
{
	private readonly string data = Directory.CreateTempSubdirectory().FullName;
	
	public DeckScreenTests()
	{
		ScreenTutorial.IsActive = false;
		GameUpdate.PlayerDeck = null;
		WriteDeck(1, "3\nFire");
		WriteDeck(4, "5\nWater");
	}
	
	private void WriteDeck(int slot, string text)
	{
		// Adds a trailing newline, which ReadDeck's expected strings include.
		File.WriteAllText(Path.Combine(data, "Deck_" + slot), text + "\n");
	}
	
	private string ReadDeck(int slot)
	{
		string path = Path.Combine(data, "Deck_" + slot);
		return File.Exists(path) ? File.ReadAllText(path) : null;
	}
	
	/// <summary>
	/// Loads the scene, lets the fade-in end, then takes the lines; returns what the last one shows.
	/// </summary>
	private string Run(string scene, params string[] lines)
	{
		Program.Load(new string[] {scene, data});
		// One second is 50 frames, past the 0.5 s fade, after which taps are taken.
		Program.Step("wait 1");
		return Steps(lines);
	}
	
	private string Steps(params string[] lines)
	{
		string shown = null;
		foreach(string line in lines)
		{
			shown = Program.Step(line);
		}
		return shown;
	}
	
	/// <summary>
	/// Filled slots show frame 0 with their file's first line as icon frame; empty ones show frame
	/// 1 with no icon.
	/// </summary>
	private const string Slots = "; Deck_1 0 icon 3; Deck_2 1; Deck_3 1; Deck_4 0 icon 5";
	
	[Fact]
	public void ManagerShowsFilledAndEmptySlots()
	{
		Assert.Equal("Deck Manager" + Slots, Run("Deck Manager", "wait 1"));
	}
	
	[Fact]
	public void TapOnEmptySlotOpensEditorOnItsName()
	{
		Assert.Equal("Deck Editor; ActiveDeck Deck_2; PlayerDeck ", Run("Deck Manager", "down Deck_2", "up", "wait 1"));
	}
	
	[Fact]
	public void QuickTapOnFilledSlotOpensEditorOnThatDeck()
	{
		Assert.Equal("Deck Editor; ActiveDeck Deck_4; PlayerDeck ", Run("Deck Manager", "down Deck_4", "up", "wait 1"));
	}
	
	[Fact]
	public void DragOntoEmptySlotMovesOrCopies()
	{
		Assert.Equal("Deck Manager" + Slots + "; popup DeckManager_PopupCopy, 10 DeckManager_Move, 10 DeckManager_Copy",
			Run("Deck Manager", "down Deck_1", "move Deck_2", "up"));
		// Button1 moves: slot 1's file is gone and slot 2 holds its text.
		Assert.Equal("Deck Manager; Deck_1 1; Deck_2 0 icon 3; Deck_3 1; Deck_4 0 icon 5", Run("Deck Manager", "down Deck_1", "move Deck_2", "up", "down Button1", "up"));
		Assert.Null(ReadDeck(1));
		Assert.Equal("3\nFire\n", ReadDeck(2));
		
		// Button2 copies, leaving the deck in both slots.
		Assert.Equal("Deck Manager; Deck_1 1; Deck_2 0 icon 3; Deck_3 0 icon 3; Deck_4 0 icon 5", Run("Deck Manager", "down Deck_2", "move Deck_3", "up", "down Button2", "up"));
		Assert.Equal("3\nFire\n", ReadDeck(2));
		Assert.Equal("3\nFire\n", ReadDeck(3));
		
		// A tap on the background cancels, and nothing changes.
		Assert.Equal("Deck Manager; Deck_1 1; Deck_2 0 icon 3; Deck_3 0 icon 3; Deck_4 0 icon 5", Run("Deck Manager", "down Deck_3", "move Deck_1", "up", "down Background", "up"));
		Assert.Equal("3\nFire\n", ReadDeck(3));
	}
	
	[Fact]
	public void DragOntoFilledSlotAsksBeforeOverwriting()
	{
		string asking = "Deck Manager" + Slots + "; popup DeckManager_PopupOverwrite, 4 DeckManager_Yes, 7 DeckManager_No";
		// Here the background tap leaves the overwrite question up.
		Assert.Equal(asking, Run("Deck Manager", "down Deck_4", "move Deck_1", "up", "down Background", "up"));
		Assert.Equal("Deck Manager" + Slots, Run("Deck Manager", "down Deck_4", "move Deck_1", "up", "down Button2", "up"));
		Assert.Equal("3\nFire\n", ReadDeck(1));
		
		Assert.Equal("Deck Manager; Deck_1 0 icon 5; Deck_2 1; Deck_3 1; Deck_4 1", Run("Deck Manager", "down Deck_4", "move Deck_1", "up", "down Button1", "up"));
		Assert.Equal("5\nWater\n", ReadDeck(1));
		Assert.Null(ReadDeck(4));
	}
	
	[Fact]
	public void DeckDroppedOffTheSlotsGoesBack()
	{
		// The camera sits at x 0, between slots whose colliders end at x -0.5 and 0.5, so the drop
		// hits no slot.
		Assert.Equal("Deck Manager" + Slots, Run("Deck Manager", "down Deck_1", "move Camera", "up"));
		Assert.Equal("Deck Manager" + Slots, Run("Deck Manager", "down Deck_1", "move Map", "up"));
		Assert.Equal("3\nFire\n", ReadDeck(1));
	}
	
	[Fact]
	public void MapButtonGoesToMap()
	{
		Assert.StartsWith("Map;", Run("Deck Manager", "down Map", "up", "wait 1"));
	}
	
	[Fact]
	public void SelectShowsTheSlots()
	{
		Assert.Equal("Deck Select" + Slots, Run("Deck Select", "wait 1"));
	}
	
	[Fact]
	public void TapOnFilledSlotStartsMatchWithItsDeck()
	{
		Run("Deck Select", "down Deck_4", "up");
		// The music object is expected gone right after the tap, before the new level loads.
		Assert.Null(GameObject.Find("Music"));
		Assert.Equal("Match; ActiveDeck Deck_4; PlayerDeck Water", Program.Step("wait 1"));
	}
	
	[Fact]
	public void TapOnEmptySlotInSelectShowsError()
	{
		Assert.Equal("Deck Select" + Slots + "; notification Error_EmptyDeck", Run("Deck Select", "down Deck_3", "up", "wait 1"));
	}
	
	[Fact]
	public void NoInputBeforeFadeInNorDuringTutorial()
	{
		Program.Load(new string[] {"Deck Manager", data});
		// These taps fall inside the fade-in and are expected to do nothing.
		Steps("down Deck_2", "up", "wait 1");
		ScreenTutorial.IsActive = true;
		Assert.Equal("Deck Manager" + Slots, Steps("down Deck_2", "up", "wait 1"));
		ScreenTutorial.IsActive = false;
		Assert.StartsWith("Deck Editor;", Steps("down Deck_2", "up", "wait 1"));
	}
}
