/*
 * Shows a text for _showTime seconds of real time; every Update hides it once that time is
 * reached.
 */
using UnityEngine;

public class Notification : MonoBehaviour
{
	[SerializeField]
	private TextMesh _text;
	[SerializeField]
	private float _showTime = 2.0f;
	
	/// <summary>
	/// Zero until Popup, so the text hides on the first frame.
	/// </summary>
	private float hideTime;
	
	public void Popup(string text)
	{
		_text.text = text;
		_text.gameObject.SetActive(true);
		hideTime = Time.realtimeSinceStartup + _showTime;
	}
	
	void Update ()
	{
		if(Time.realtimeSinceStartup >= hideTime)	_text.gameObject.SetActive(false);
	}
}
