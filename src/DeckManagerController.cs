/*
 * Runs the deck management screen, where each slot shows whether its save file "Deck_N" exists.
 * Pressing an empty slot opens the deck editor on it. A quick tap on a filled slot also opens the
 * editor; dragging it onto another slot opens a popup to move, copy or overwrite. Every file
 * access first sets the shared static DeckEditorController.ActiveDeck, which chooses the file
 * FilePath names. pause blocks input during fades and popups, and OnHidePopup lifts it and redraws
 * the slots from disk.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class DeckManagerController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _deck;
	
	[SerializeField]
	private float _tapTime = 0.16f;
	[SerializeField]
	private float _tapDistance = 0.2f;
	
	[SerializeField]
	private GameObject _mapButton;
	
	[SerializeField]
	private Popup _popup;
	
	
	/// <summary>
	/// Slot index i (0-based) maps to file name "Deck_" + (i + 1), e.g. slot 0 is "Deck_1".
	/// </summary>
	public static readonly string filename = "Deck_";
	
	private StaticSprite[] deckSprites;
	private StaticSprite[] deckIcons;
	private GameObject dragObject;
	private bool pause;
	private float dragStart;
	/// <summary>
	/// Captured after the first snap to the cursor, so the tap test measures movement from the
	/// pressed position, not from the slot's rest position.
	/// </summary>
	private Vector3 dragStartPos;
	
	private Command command;
	
	
	/// <summary>
	/// Scene the map button returns to; null or empty falls back to "Map".
	/// </summary>
	public static string ReturnScene { private get; set; }
	private Vector3 localIconPosition;
	
	// Use this for initialization
	void Start ()
	{	
		// Input stays blocked until the fade-in callback clears pause.
		pause = true;
		Camera.main.GetComponent<CameraFader>().FadeIn(() => {pause = false;});
		
		_popup.Container.SetActive(false);
		
		deckSprites = new StaticSprite[_deck.Length];
		deckIcons = new StaticSprite[_deck.Length];
		for(int i = 0; i < _deck.Length; i++)
		{
			deckSprites[i] = _deck[i].transform.FindChild("Deck").GetComponent<StaticSprite>();
			deckIcons[i] = deckSprites[i].transform.FindChild("Icon").GetComponent<StaticSprite>();
		}
		
		// Needs at least one slot; every icon is reset to the first icon's rest position.
		localIconPosition = deckIcons[0].transform.localPosition;
		
		Refresh();
	}
	
	/// <summary>
	/// Rebuilds each slot from disk: frame 0 marks a filled slot and frame 1 an empty one. It also
	/// undoes any drag by restoring positions and colliders, and it leaves ActiveDeck pointing at
	/// the last slot.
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
				// The first line of a deck file must be an integer, the icon's frame, or int.Parse
				// throws.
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
	
	/// <summary>
	/// Uses the cursor ray's origin as the world x and y, keeps the object's world z, then forces
	/// local z to -1.
	/// </summary>
	private void SnapDragDeck()
	{
		Vector3 startWorldPos = dragObject.transform.position;
		Vector3 gridPos = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
		Vector3 newWorldPos = new Vector3(gridPos.x, gridPos.y, startWorldPos.z);
		dragObject.transform.position = newWorldPos;
		dragObject.transform.localPosition = new Vector3(dragObject.transform.localPosition.x, dragObject.transform.localPosition.y, -1.0f);
	}
	
	/// <summary>
	/// Reads the whole source into memory before deleting it, so the bytes still exist for the
	/// write into the target slot.
	/// </summary>
	private void Move()
	{
		DeckEditorController.ActiveDeck = filename + (command.Deck1 + 1);
		byte[] bytes = File.ReadAllBytes(DeckEditorController.FilePath);
		File.Delete(DeckEditorController.FilePath);
		DeckEditorController.ActiveDeck = filename + (command.Deck2 + 1);
		File.WriteAllBytes(DeckEditorController.FilePath, bytes);
	}
	
	/// <summary>
	/// Same as Move but leaves the source file in place.
	/// </summary>
	private void Copy()
	{
		DeckEditorController.ActiveDeck = filename + (command.Deck1 + 1);
		byte[] bytes = File.ReadAllBytes(DeckEditorController.FilePath);
		DeckEditorController.ActiveDeck = filename + (command.Deck2 + 1);
		File.WriteAllBytes(DeckEditorController.FilePath, bytes);
	}
	
	/// <summary>
	/// Used when the target slot is filled: the source is removed and the target's old file is
	/// deleted before the source bytes are written there.
	/// </summary>
	private void Overwrite()
	{
		DeckEditorController.ActiveDeck = filename + (command.Deck1 + 1);
		byte[] bytes = File.ReadAllBytes(DeckEditorController.FilePath);
		File.Delete(DeckEditorController.FilePath);
		DeckEditorController.ActiveDeck = filename + (command.Deck2 + 1);
		if(File.Exists(DeckEditorController.FilePath))	File.Delete(DeckEditorController.FilePath);
		File.WriteAllBytes(DeckEditorController.FilePath, bytes);
	}
	
	/// <summary>
	/// Holds the 0-based source and target slots for the popup callbacks; it is set just before the
	/// popup opens.
	/// </summary>
	private class Command
	{
		public int Deck1;
		public int Deck2;

		public Command(int deck1, int deck2)
		{
			Deck1 = deck1;
			Deck2 = deck2;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(pause == true)	return;
		
		if(ScreenTutorial.IsActive == true)	return;
		
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 100.0f))
			{
				if(hit.collider.name == "Deck")
				{
					// Slot index comes from the sixth character of the parent's name, e.g.
					// "Deck_3" gives 3 - 1 = 2, so only single-digit slot names parse.
					int currentDeck = int.Parse(hit.collider.transform.parent.gameObject.name.Substring(5, 1)) - 1;
					// Frame 1 means empty, so pressing an empty slot opens the editor at once; a
					// filled slot starts a drag instead.
					if(deckSprites[currentDeck].CurrentFrame == 1)
					{
						DeckEditorController.ActiveDeck = filename + (currentDeck + 1);
						StartCoroutine(Transfer("Deck Editor"));
					}
					else
					{
						dragObject = deckSprites[currentDeck].gameObject;
						// Disabled so the release raycast can hit the slot underneath rather than
						// the dragged deck.
						dragObject.collider.enabled = false;
						dragStart = Time.realtimeSinceStartup;
						
						SnapDragDeck();
						
						dragStartPos = dragObject.transform.localPosition;
					}
				}
				// A separate check, not an else branch of the deck test.
				if(hit.collider.gameObject == _mapButton)
				{
					Sounds.Play("Misc_Menu_Back", 1.0f, 0, true);
					Bounce.BounceThis(_mapButton);
					if(!string.IsNullOrEmpty(ReturnScene))	StartCoroutine(Transfer(ReturnScene));
					else	StartCoroutine(Transfer("Map"));
					return;
				}
			}
		}
		else if (Input.GetMouseButton(0))
		{
			if(dragObject != null)
			{
				SnapDragDeck();
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			if(dragObject != null)
			{
				// A tap is a release within 0.16 s that moved less than 0.2 local units. For
				// example, a release after 0.1 s with 0.05 units of movement opens the editor
				// instead of dropping.
				if((Time.realtimeSinceStartup - dragStart) < _tapTime &&
					(dragStartPos - dragObject.transform.localPosition).magnitude < _tapDistance)
				{
					dragObject.transform.localPosition = Vector3.zero;
					
					Sounds.Play("Misc_Menu_Forward", 1.0f, 0, true);
					
					Bounce.BounceThis(dragObject);
					
					int currentDeck = int.Parse(dragObject.transform.parent.gameObject.name.Substring(5, 1)) - 1;
					
					DeckEditorController.ActiveDeck = filename + (currentDeck + 1);
					StartCoroutine(Transfer("Deck Editor"));
				}
				else
				{
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(ray, out hit, 100.0f))
					{
						Sounds.Play("Misc_Menu_Forward", 1.0f, 0, true);
						if(hit.collider.name == "Deck")
						{
							int deck1 = int.Parse(dragObject.transform.parent.gameObject.name.Substring(5, 1)) - 1;
							int deck2 = int.Parse(hit.collider.transform.parent.gameObject.name.Substring(5, 1)) - 1;
							// Source and target are kept for whichever action the popup calls.
							command = new Command(deck1, deck2);
							
							// Empty target: the popup offers move or copy; a filled target asks
							// whether to overwrite.
							if(deckSprites[deck2].CurrentFrame == 1)
							{
								// Hidden and paused until OnHidePopup, so no other input reaches
								// the screen while the popup is up.
								_mapButton.SetActive(false);
								pause = true;
								
								StartCoroutine(_popup.ShowPopup(OnHidePopup, "DeckManager_PopupCopy", 10, "DeckManager_Move", Move, 10, "DeckManager_Copy", Copy, () =>{}));
							}
							else
							{
								_mapButton.SetActive(false);
								pause = true;
								
								StartCoroutine(_popup.ShowPopup(OnHidePopup, "DeckManager_PopupOverwrite", 4, "DeckManager_Yes", Overwrite, 7, "DeckManager_No", () => {}, null));
							}
						}
						else
						{
							// Dropped on something that is not a deck: the deck returns to its
							// slot.
							Sounds.Play("Misc_Menu_Back", 1.0f, 0, true);
							dragObject.collider.enabled = true;
							dragObject.transform.localPosition = Vector3.zero;
						}
					}
					else
					{
						dragObject.collider.enabled = true;
						dragObject.transform.localPosition = Vector3.zero;
					}
				}
				
				// Cleared on every release; in the popup case the deck stays where it was dropped
				// until Refresh resets it.
				dragObject = null;
			}
		}
	}
	
	/// <summary>
	/// Callback given to ShowPopup; it runs after the chosen action, so Refresh shows the new file
	/// layout.
	/// </summary>
	public void OnHidePopup()
	{
		_mapButton.SetActive(true);
		pause = false;
		
		Refresh();
	}
	
	/// <summary>
	/// Pauses input, waits one frame at a time until the fade-out callback clears isFading, then
	/// loads the scene.
	/// </summary>
	public IEnumerator Transfer(string location)
	{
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
