/*
 * Forwards level loads unchanged to Application.LoadLevel.
 */
using UnityEngine;

public class Services
{
	public static void LoadLevel(string name)
	{
		Application.LoadLevel(name);
	}
}
