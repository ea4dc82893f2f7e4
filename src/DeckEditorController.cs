/*
 * Keeps the edited deck's name and joins it to the persistent data path as its file.
 */
using UnityEngine;
using System.IO;

public class DeckEditorController : MonoBehaviour
{
	public static string ActiveDeck { get; set; }
	
	public static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, ActiveDeck); }
	}
}
