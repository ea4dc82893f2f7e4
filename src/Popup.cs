using UnityEngine;
using System;
using System.Collections;

public class Popup : MonoBehaviour
{
	public GameObject Container;
	
	/// <summary>
	/// Shows the text and two buttons, then waits for a release: on a button it runs that button's
	/// action, elsewhere cancel, and with no cancel it keeps waiting. Then it hides and calls onHide.
	/// </summary>
	public IEnumerator ShowPopup(Action onHide, string text, int frame1, string label1, Action action1, int frame2, string label2, Action action2, Action cancel)
	{
		Container.SetActive(true);
		Container.transform.FindChild("Text").GetComponent<TextMesh>().text = text;
		GameObject button1 = SetButton("Button1", frame1, label1);
		GameObject button2 = SetButton("Button2", frame2, label2);
		
		Action action = null;
		while(action == null)
		{
			yield return null;
			if(Input.GetMouseButtonUp(0))
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				action = cancel;
				if(Physics.Raycast(ray, out hit, 100.0f))
				{
					if(hit.collider.gameObject == button1)	action = action1;
					if(hit.collider.gameObject == button2)	action = action2;
				}
			}
		}
		action();
		
		Container.SetActive(false);
		onHide();
	}
	
	private GameObject SetButton(string name, int frame, string label)
	{
		Transform button = Container.transform.FindChild(name);
		button.GetComponent<StaticSprite>().CurrentFrame = frame;
		button.GetComponent<TextMesh>().text = label;
		return button.gameObject;
	}
}
