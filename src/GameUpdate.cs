using UnityEngine;

public class GameUpdate : MonoBehaviour
{
	/// <summary>
	/// The deck that the match is played with.
	/// </summary>
	public static string PlayerDeck { get; set; }
}
