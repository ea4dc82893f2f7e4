/*
 * Load runs first: it calls Application.LoadLevel, which empties the object list, before building
 * the camera, four deck slots and the scene's own objects, giving controllers their private fields
 * by reflection. Step turns a command into mouse state, a direct call or frames to run, then
 * returns Show's line. Show reads the static slots, popup and notification, or only static deck
 * values once the game loads another level.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Plays the Unity player's part: builds the named scene in code, as a scene file would, and feeds
/// it the mouse input read from standard input, one frame per line, printing what the screen shows.
/// </summary>
public static class Program
{
	private static string scene;
	private static GameObject[] slots;
	private static GameObject popup;
	private static GameObject notification;
	
	public static void Main(string[] args)
	{
		Load(args);
		string line;
		while((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Step(line));
		}
	}
	
	public static void Load(string[] args)
	{
		scene = args[0];
		Application.persistentDataPath = args[1];
		// With no third argument Platform keeps its earlier value, as nothing here resets it; an
		// unknown name throws.
		if(args.Length > 2)	Variables.Platform = (Variables.BuildPlatform)Enum.Parse(typeof(Variables.BuildPlatform), args[2]);
		Application.LoadLevel(scene);
		
		new GameObject("Achievements").AddComponent<Achievements>();
		
		GameObject camera = Make("Camera", null, 0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFader>();
		slots = new GameObject[4];
		for(int i = 0; i < slots.Length; i++)
		{
			// Slots sit at x = -3, -1, 1, 3, two units apart, so their one-unit colliders never
			// overlap.
			slots[i] = Make("Deck_" + (i + 1), null, i * 2 - 3, 0, 0);
			GameObject deck = Make("Deck", slots[i], 0, 0, 0);
			deck.AddComponent<StaticSprite>();
			deck.AddComponent<Collider>().size = new Vector3(1, 1, 0);
			Make("Icon", deck, 0, 0, -0.1f).AddComponent<StaticSprite>();
		}
		
		// Reset because these statics outlive a Load; Show would otherwise read objects of an
		// earlier scene.
		popup = null;
		notification = null;
		if(scene == "Deck Manager")
		{
			DeckManagerController controller = new GameObject("DeckManager").AddComponent<DeckManagerController>();
			GameObject map = Make("Map", null, 0, -3, 0);
			map.AddComponent<Collider>().size = new Vector3(1, 1, 0);
			Popup popupBehaviour = new GameObject("Popup").AddComponent<Popup>();
			popup = popupBehaviour.Container = Make("Container", null, 0, 0, -2);
			Make("Text", popup, 0, 2, 0).AddComponent<TextMesh>();
			// At world z -2 the background is nearer the camera at z -10 than the slots at z 0, so
			// while the popup shows, taps off its buttons land here.
			Make("Background", popup, 0, 0, 0).AddComponent<Collider>().size = new Vector3(100, 100, 0);
			for(int i = 1; i <= 2; i++)
			{
				// Buttons sit at x -1.5 and 1.5, world z -3, in front of the background.
				GameObject button = Make("Button" + i, popup, i * 3 - 4.5f, -1, -1);
				button.AddComponent<StaticSprite>();
				button.AddComponent<TextMesh>();
				button.AddComponent<Collider>().size = new Vector3(2, 1, 0);
			}
			Set(controller, "_deck", slots);
			Set(controller, "_mapButton", map);
			Set(controller, "_popup", popupBehaviour);
		}
		else if(scene == "Deck Select")
		{
			DeckSelectController controller = new GameObject("DeckSelect").AddComponent<DeckSelectController>();
			Notification notificationBehaviour = new GameObject("Notification").AddComponent<Notification>();
			notification = Make("Text", notificationBehaviour.gameObject, 0, 2, -2);
			Set(notificationBehaviour, "_text", notification.AddComponent<TextMesh>());
			new GameObject("Music").AddComponent<MusicPlayer>();
			Set(controller, "_deck", slots);
			Set(controller, "_notification", notificationBehaviour);
		}
	}
	
	public static string Step(string line)
	{
		string[] words = line.Split(new char[] {' '}, 2);
		int frames = 1;
		// For move, pressed was already true last frame, so only the position changes and no new
		// press is seen.
		if(words[0] == "down" || words[0] == "move")
		{
			Input.mousePosition = GameObject.Find(words[1]).transform.position;
			Input.pressed = true;
		}
		else if(words[0] == "up")
		{
			Input.pressed = false;
		}
		else if(words[0] == "signin")
		{
			NerdGPG.Instance.signIn(true);
			frames = 0;
		}
		else if(words[0] == "unlock")
		{
			Achievements.Unlock(words[1]);
			frames = 0;
		}
		else if(words[0] == "wait")
		{
			// Seconds over the fixed frame time, rounded up: wait 1 runs 1 / 0.02 = 50 frames.
			frames = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
		}
		for(int i = 0; i < frames; i++)
		{
			Application.RunFrame();
		}
		return Show();
	}
	
	private static string Show()
	{
		// Loading another level clears the object list, so FindChild on the slots would return
		// null; hence only static values are shown.
		if(Application.loadedLevelName != scene)
		{
			// A null PlayerDeck concatenates as empty, giving a line ending in "PlayerDeck ".
			return Application.loadedLevelName + "; ActiveDeck " + DeckEditorController.ActiveDeck + "; PlayerDeck " + GameUpdate.PlayerDeck;
		}
		string shown = scene;
		foreach(GameObject slot in slots)
		{
			Transform deck = slot.transform.FindChild("Deck");
			Transform icon = deck.FindChild("Icon");
			shown += "; " + slot.name + " " + deck.GetComponent<StaticSprite>().CurrentFrame;
			if(icon.gameObject.activeSelf)	shown += " icon " + icon.GetComponent<StaticSprite>().CurrentFrame;
		}
		if(popup != null && popup.activeSelf)
		{
			shown += "; popup " + popup.transform.FindChild("Text").GetComponent<TextMesh>().text;
			for(int i = 1; i <= 2; i++)
			{
				Transform button = popup.transform.FindChild("Button" + i);
				shown += ", " + button.GetComponent<StaticSprite>().CurrentFrame + " " + button.GetComponent<TextMesh>().text;
			}
		}
		if(notification != null && notification.activeSelf)
		{
			shown += "; notification " + notification.GetComponent<TextMesh>().text;
		}
		return shown;
	}
	
	private static GameObject Make(string name, GameObject parent, float x, float y, float z)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent == null ? null : parent.transform;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}
	
	// Sets a [SerializeField] field, as Unity's scene loader does.
	private static void Set(object target, string field, object value)
	{
		// Sees only non-public instance fields of the target's own type; a wrong name makes
		// SetValue throw on null.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
