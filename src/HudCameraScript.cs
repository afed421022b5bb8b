/*
 * Holds the HUD's links to the objective dialog, the steering wheel and the pedals, and counts
 * lives down from three.
 */
using UnityEngine;

public class HudCameraScript : MonoBehaviour
{
	public GameObject objectiveDialog;
	public GameObject steering;
	public GameObject touchRaceScriptHolder;
	public bool endPosition;
	public int lives = 3;

	public void consumeLife ()
	{
		lives--;
	}
}
