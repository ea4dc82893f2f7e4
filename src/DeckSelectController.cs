/*
 * Lets the player choose a saved deck before a match. Slots are drawn from "Deck_N" files the same
 * way the deck manager draws them. Releasing over a filled slot copies that deck's second file
 * line into GameUpdate.PlayerDeck, removes the music player, fades out and loads "Match". An empty
 * slot only shows an error notification. File access goes through the shared
 * DeckEditorController.ActiveDeck, which leaves that static pointing at the last slot read.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class DeckSelectController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _deck;
	[SerializeField]
	private Notification _notification;
	
	
	
	public static string LocationScene { get; set; }
	
	public static readonly string filename = "Deck_";
	
	private StaticSprite[] deckSprites;
	private StaticSprite[] deckIcons;
	private bool pause;
	
	private Vector3 localIconPosition;
	
	// Use this for initialization
	void Start ()
	{	
		pause = true;
		Camera.main.GetComponent<CameraFader>().FadeIn(() => {pause = false;});
		
		deckSprites = new StaticSprite[_deck.Length];
		deckIcons = new StaticSprite[_deck.Length];
		for(int i = 0; i < _deck.Length; i++)
		{
			deckSprites[i] = _deck[i].transform.FindChild("Deck").GetComponent<StaticSprite>();
			deckIcons[i] = deckSprites[i].transform.FindChild("Icon").GetComponent<StaticSprite>();
		}
		
		// Needs at least one slot; all icons are reset to the first icon's position.
		localIconPosition = deckIcons[0].transform.localPosition;
		
		Refresh();
	}
	
	/// <summary>
	/// Frame 0 marks a filled slot and frame 1 an empty one; a file's first line must parse as an
	/// integer icon frame.
	/// </summary>
	private void Refresh()
	{
		for(int i = 0; i < _deck.Length; i++)
		{
			DeckEditorController.ActiveDeck = filename + (i + 1);
			if(File.Exists(DeckEditorController.FilePath)) // Contains a deck
			{
				deckIcons[i].gameObject.SetActive(true);
				deckSprites[i].CurrentFrame = 0;
				deckIcons[i].CurrentFrame = int.Parse(File.ReadAllLines(DeckEditorController.FilePath)[0]);
			}
			else // Empty slot
			{
				deckIcons[i].gameObject.SetActive(false);
				deckSprites[i].CurrentFrame = 1;
			}
			
			deckIcons[i].transform.localPosition = localIconPosition;
			deckSprites[i].transform.localPosition = Vector3.zero;
			deckSprites[i].collider.enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(pause == true)	return;
		
		if(ScreenTutorial.IsActive == true)	return;
		
		// Selection happens on release; this screen has no dragging.
		if(Input.GetMouseButtonUp(0))
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 100.0f))
			{
				if(hit.collider.name == "Deck")
				{
					Bounce.BounceThis(hit.collider.gameObject);
					
					// Slot index comes from the parent's name, e.g. "Deck_2" gives 1.
					int currentDeck = int.Parse(hit.collider.transform.parent.gameObject.name.Substring(5, 1)) - 1;
					if(deckSprites[currentDeck].CurrentFrame == 0)
					{
						Sounds.Play("Misc_Menu_Forward", 1.0f, 0, true);
						DeckEditorController.ActiveDeck = filename + (currentDeck + 1);
						GameUpdate.PlayerDeck = File.ReadAllLines(DeckEditorController.FilePath)[1];
						StartCoroutine(Transfer("Match"));
					}
					else
					{
						Sounds.Play("Misc_Unaccepted_Action", 1.0f, 0, true);
						_notification.Popup("Error_EmptyDeck");
					}
				}
			}
		}
	}
	
	public IEnumerator Transfer(string location)
	{
		// The music player is destroyed before the fade starts, and MusicPlayer.Instance must
		// exist at that point.
		Destroy(MusicPlayer.Instance.gameObject);
		pause = true;
		bool isFading = true;
		Camera.main.GetComponent<CameraFader>().FadeOut(() => {isFading = false;});
		while(isFading == true)
		{
			yield return null;
		}
		Services.LoadLevel(location);
	}
}
