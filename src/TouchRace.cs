/*
 * Turns presses on the race and brake buttons into the selected vehicle's accelerator.
 */
using UnityEngine;

public class TouchRace : MonoBehaviour
{
	public GameObject raceButton;
	public GameObject brakeButton;
	public DriveScript[] vehicles;
	public bool isRacePressed;
	public bool isbrakePressed;
	int current;
	RaycastHit hit;

	void Update ()
	{
		if (Input.GetMouseButtonDown (0) && Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) {
			// The flags are ORed, so a press elsewhere keeps an earlier flag, and any release
			// clears both.
			isRacePressed |= hit.collider.gameObject == raceButton;
			isbrakePressed |= hit.collider.gameObject == brakeButton;
		}
		if (Input.GetMouseButtonUp (0)) {
			isRacePressed = false;
			isbrakePressed = false;
		}
		vehicles [current].raceOn = isRacePressed;
		// Race wins over brake: race gives 1, brake alone gives -1, and no press gives 0.
		vehicles [current].accelerator = isRacePressed ? 1 : isbrakePressed ? -1 : 0;
	}

	public void ChangeVehicle (int n)
	{
		// n is one-based, so 1 selects vehicles[0].
		current = n - 1;
	}
}
