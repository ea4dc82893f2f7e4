using UnityEngine;
using System;

/// <summary>
/// A short scale bounce: the object grows at once, then shrinks back over the bounce time.
/// </summary>
public class Bounce : MonoBehaviour
{
	[SerializeField]
	private float _time = 0.2f;
	
	private float left = 1.0f;
	
	public static void BounceThis(GameObject target)
	{
		target.AddComponent<Bounce>();
	}
	
	void Update ()
	{
		left = Math.Max(left - Time.deltaTime / _time, 0);
		float scale = 1.0f + 0.2f * left;
		transform.localScale = new Vector3(scale, scale, 1.0f);
		if(left == 0)	Destroy(this);
	}
}
