/*
 * Loads the named clip from Resources and plays it at the world origin at the given volume.
 */
using UnityEngine;

public class Sounds
{
	public static void Play(string name, float volume, int delay, bool oneShot)
	{
		AudioSource.PlayClipAtPoint(Resources.Load(name) as AudioClip, Vector3.zero, volume);
	}
}
