/*
 * Reveals a message in a Text a few letters per frame through a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Typing : MonoBehaviour
{
	public void Typer (string message, int letters)
	{
		StartCoroutine (Type (message, letters));
	}

	IEnumerator Type (string message, int letters)
	{
		Text text = GetComponent<Text> ();
		// "Hello" with a step of 2 shows "", "He" and "Hell" on successive frames, then the whole
		// word.
		for (int i = 0; i < message.Length; i += letters) {
			text.text = message.Substring (0, i);
			yield return null;
		}
		text.text = message;
	}
}
