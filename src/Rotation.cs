/*
 * Turns the steering wheel by a horizontal mouse drag and hands the angle to the selected vehicle
 * as its steer.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	public DriveScript[] vehicles;
	int current;
	bool isDragging;
	float startX;
	RaycastHit hit;

	void Update ()
	{
		// A drag starts only when the press ray from Camera.main hits this object.
		if (Input.GetMouseButtonDown (0) && Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit) && hit.collider.gameObject == gameObject) {
			isDragging = true;
			startX = Input.mousePosition.x;
		}
		if (!isDragging)
			return;
		DriveScript vehicle = vehicles [current];
		float limit = vehicle.maxSteer * vehicle.divider;
		isDragging = !Input.GetMouseButtonUp (0);
		// With maxSteer 30 and divider 3 the limit is 90 pixels, so a drag of 120 clamps to 90 and
		// gives a steer of 30. On release, the wheel and the steer return to 0.
		float angle = isDragging ? Mathf.Clamp (Input.mousePosition.x - startX, -limit, limit) : 0;
		transform.localRotation = Quaternion.Euler (0, 0, -angle);
		vehicle.steer = angle / vehicle.divider;
	}

	public void ChangeVehicle (int n)
	{
		// n is one-based, so 1 selects vehicles[0].
		current = n - 1;
	}
}
