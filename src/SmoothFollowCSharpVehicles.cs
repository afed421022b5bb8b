/*
 * Places the camera behind the selected target at distance and height, easing its yaw toward the
 * target's on each late frame.
 */
using UnityEngine;

public class SmoothFollowCSharpVehicles : MonoBehaviour
{
	public Transform[] Targets;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float rotationDamping = 3.0f;
	int current;

	void LateUpdate ()
	{
		Transform target = Targets [current];
		float angle = Mathf.LerpAngle (transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		transform.position = target.position - Quaternion.Euler (0, angle, 0) * Vector3.forward * distance + Vector3.up * height;
		transform.LookAt (target);
	}

	public void SwitchCameraTarget (int n)
	{
		// n is one-based, so 1 selects Targets[0].
		current = n - 1;
	}
}
