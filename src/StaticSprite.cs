using UnityEngine;

public class StaticSprite : MonoBehaviour
{
	/// <summary>
	/// The frame of the sprite sheet that is shown.
	/// </summary>
	public int CurrentFrame { get; set; }
}
