/*
 * Publishes the most recently awoken MusicPlayer as the static Instance.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public static MusicPlayer Instance { get; private set; }
	
	void Awake ()
	{
		Instance = this;
	}
}
