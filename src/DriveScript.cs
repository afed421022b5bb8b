/*
 * Drives a wheel-collider vehicle from accelerator, steer and brake, or from keyboard axes in the
 * Windows editor, and mirrors the physics onto visual wheels, lights, engine pitch and an
 * animation. Each frame a downward raycast looks for tagged parking markers; reaching "Car 1
 * Parking" calls OnrayCastHit, which freezes this vehicle and asks GameController to switch to the
 * next one. Start caches the HUD, touch-race and controller components that Update and
 * OnrayCastHit use.
 */
using UnityEngine;
using System.Collections;
public class DriveScript : MonoBehaviour
{
	/// <summary>
	/// wheels needs at least ten entries: 0 and 1 are steered colliders, 2 and 3 driven colliders,
	/// 4 to 7 spun meshes, 8 and 9 steered meshes.
	/// </summary>
	public Transform[] wheels;
	public Transform[] centralWheels;
	public GameObject[] body;
	int index;
	public GameObject arrow;
	public float power;
	public float brake;
	public float steer;
	public  float busSpeed;
	public	bool raceOn;
	public float accelerator;
	public Vector3 centerOfMass;
	RaycastHit hit;
	Ray myRay;
	public GameObject tailLights;
	public GameObject reverseLights;
	GameObject hudCameraObj;
	HudCameraScript hudScript;
	RuntimePlatform platform;
	GameObject gameplay;
	GameObject raceButton;
	TouchRace touchRaceObj;
	public GameObject gameController;
	GameController gameControllerObj;
	public float enginePower = 100f;
	public float engineStart = 1f;
	public float maxSteer = 15f;
	public float divider = 10f;
	float topSpeed = 150f;
	float reverseSpeed = -150f;
	void Start ()
	{
		GetComponent<Animation> ().enabled = false;
		animation.Stop ("Take 001");
		raceButton = GameObject.FindGameObjectWithTag ("Race");
		touchRaceObj = raceButton.GetComponent<TouchRace> ();
		platform = Application.platform;
		hudCameraObj = GameObject.Find ("Hud Camera");
		hudScript = hudCameraObj.GetComponent<HudCameraScript> ();
		gameObject.GetComponent<AudioSource> ().volume = 0;
		gameControllerObj = gameController.GetComponent<GameController> ();
		StartCoroutine ("waitfun");
	}
	
	void Update ()
	{
		
		// Slerps the body toward a small offset on its local x, one way while power is positive
		// and the other while negative; index is never assigned in this class, so body[0] is the
		// one moved.
		if (power > 0) {
			Quaternion finalRotation = Quaternion.Euler (body [index].transform.localRotation.x - 2.5f, body [index].transform.localRotation.y, body [index].transform.localRotation.z);
			body [index].transform.localRotation = Quaternion.Slerp (body [index].transform.localRotation, finalRotation, Time.deltaTime * 4);
		} else if (power < 0) {
			Quaternion finalRotation = Quaternion.Euler (body [index].transform.localRotation.x + 2.5f, body [index].transform.localRotation.y, body [index].transform.localRotation.z);
			body [index].transform.localRotation = Quaternion.Slerp (body [index].transform.localRotation, finalRotation, Time.deltaTime * 4);
		} else if (power == 0) {
			Quaternion finalRotation = Quaternion.Euler (body [index].transform.localRotation.x, body [index].transform.localRotation.y, body [index].transform.localRotation.z);
			body [index].transform.localRotation = Quaternion.Slerp (body [index].transform.localRotation, finalRotation, Time.deltaTime * 4);	
		}
		

		rigidbody.centerOfMass = centerOfMass;
		Vector3 up = transform.TransformDirection (Vector3.up);
		// Casts up to 300 units along the vehicle's own down axis, so a marker is found while the
		// vehicle is over it.
		if (Physics.Raycast (transform.position, -up, out hit, 300)) {
			Debug.DrawLine (transform.position, hit.point, Color.red);
			
			if (hit.collider.gameObject.tag == "Car 1 Parking") {
				
				OnrayCastHit (1);
			}
			if (hit.collider.gameObject.tag == "car 2 parking") {
				hit.collider.gameObject.SetActive (false);
				hudScript.endPosition = true;
			}
		}



		// Off the editor path, zeroing engineStart keeps power at 0; in the Windows editor the
		// keyboard axes replace both power and steer.
		power = accelerator * enginePower * engineStart;
		if (platform == RuntimePlatform.WindowsEditor) {
			power = Input.GetAxis ("Vertical") * enginePower;
			steer = Input.GetAxis ("Horizontal") * maxSteer;
			if (Input.GetKey ("space")) {
				applyBreak ();
			} else {
				releaseBreak ();
				
			}
		}

		GetCollider (0).steerAngle = steer;
		GetCollider (1).steerAngle = steer;
		
		
		getWheel (8).transform.localRotation = Quaternion.Euler (0, steer, 0);
		getWheel (9).transform.localRotation = Quaternion.Euler (0, steer, 0);
		
		// Braking zeroes motor torque on the driven colliders 2 and 3; otherwise both get the full
		// power value.
		if (brake > 0) {
			GetCollider (0).brakeTorque = brake;
			GetCollider (1).brakeTorque = brake;
			GetCollider (2).brakeTorque = brake;
			GetCollider (3).brakeTorque = brake;
			GetCollider (2).motorTorque = 0;
			GetCollider (3).motorTorque = 0;
		} else {
			GetCollider (0).brakeTorque = 0;
			GetCollider (1).brakeTorque = 0;
			GetCollider (2).brakeTorque = 0f;
			GetCollider (3).brakeTorque = 0f;
			GetCollider (2).motorTorque = power;
			GetCollider (3).motorTorque = power;
		}
		// busSpeed is still last frame's rpm here, as it is read from collider 2 further down.
		// Past 150 or below -150 rpm the motor is cut and brake torque takes the current brake
		// value, which is 0 unless applyBreak ran, so the vehicle then coasts.
		if (busSpeed > topSpeed) {
			GetCollider (0).brakeTorque = brake;
			GetCollider (1).brakeTorque = brake;
			GetCollider (2).brakeTorque = brake;
			GetCollider (3).brakeTorque = brake;
			GetCollider (2).motorTorque = 0;
			GetCollider (3).motorTorque = 0;
		}
		if (reverseSpeed > busSpeed) {
			GetCollider (0).brakeTorque = brake;
			GetCollider (1).brakeTorque = brake;
			GetCollider (2).brakeTorque = brake;
			GetCollider (3).brakeTorque = brake;
			GetCollider (2).motorTorque = 0;
			GetCollider (3).motorTorque = 0;
		}
		// With accelerator at exactly -1, tail lights show while rpm is positive and reverse
		// lights once it is negative.
		if (accelerator == -1f && busSpeed > 0) {
			tailLights.SetActive (true);
		} else {
			tailLights.SetActive (false);
		}
		if (accelerator == -1f && busSpeed < 0) {
			reverseLights.SetActive (true);
		} else {
			reverseLights.SetActive (false);
		}
		busSpeed = GetCollider (2).rpm;
		// rpm times 6 gives degrees per second (360 / 60): at 100 rpm and a 0.02 s frame each
		// wheel turns 12 degrees.
		getWheel (4).transform.Rotate (GetCollider (2).rpm * 6 * Time.deltaTime, 0, 0);
		getWheel (5).transform.Rotate (GetCollider (2).rpm * 6 * Time.deltaTime, 0, 0);
		getWheel (6).transform.Rotate (GetCollider (2).rpm * 6 * Time.deltaTime, 0, 0);
		getWheel (7).transform.Rotate (GetCollider (2).rpm * 6 * Time.deltaTime, 0, 0);
		if (centralWheels.Length > 0) {
			for (int i = 0; i <centralWheels.Length; i++) {
				centralWheels [i].Rotate (GetCollider (2).rpm * 6 * Time.deltaTime, 0, 0);
			}
		}
		// Pitch moves 0.01 per frame, not per second, up to just above 2 while raceOn and back
		// toward 1 when not.
		if (audio.pitch <= 2 && raceOn) {
			
			audio.pitch += 0.01f;
		}
		if (audio.pitch > 1 && !raceOn) {
			audio.pitch -= 0.01f;
		}
		if (busSpeed > 20) {
			GetComponent<Animation> ().enabled = true;
			animation.Play ("Take 001");
			animation ["Take 001"].speed = 10f;
		}
		// At busSpeed -25 this check disables the animation and the next re-enables it in the same
		// frame, so reversing also plays it.
		if (busSpeed < 2) {
			GetComponent<Animation> ().enabled = false;
		}
		if (busSpeed < -20) {
			GetComponent<Animation> ().enabled = true;
			animation.Play ("Take 001");
			animation ["Take 001"].speed = 10f;
		}
		
	}

	IEnumerator waitfun ()
	{
		yield return new WaitForSeconds (2f);
		gameObject.GetComponent<AudioSource> ().volume = 1;
		StopCoroutine ("waitfun");
	}
	public void applyBreak ()
	{
		// Brake torque scales with mass: a 2000 kg body gets 100.
		brake = rigidbody.mass * 0.05f;
		tailLights.SetActive (true);
		animation.Stop ("Take 001");
	}
	/// <summary>
	/// Hides the marker in hit, which must still hold this frame's raycast, stops the vehicle with
	/// brake and a kinematic body, zeroes its inputs and touch flags, then hands control on through
	/// changeVehicle(1).
	/// </summary>
	public void OnrayCastHit (int id)
	{
		hit.collider.gameObject.SetActive (false);
		gameObject.GetComponent<Rigidbody> ().isKinematic = false;
		transform.GetChild (0).gameObject.SetActive (false);
		gameObject.GetComponent<AudioSource> ().enabled = false;
		
		raceOn = false;
		applyBreak ();
		rigidbody.isKinematic = true;
		busSpeed = 0;
		accelerator = 0;
		engineStart = 0;
		arrow.SetActive (false);
		touchRaceObj.isRacePressed = false;
		touchRaceObj.isbrakePressed = false;
		gameControllerObj.changeVehicle (1);
	}
	public void releaseBreak ()
	{
		brake = 0;
		tailLights.SetActive (false);
	}
	void OnCollisionEnter (Collision collision)
	{
		// Each collision with a "Hardle"-tagged object calls consumeLife on the HUD and vibrates
		// the device.
		if (collision.gameObject.tag == "Hardle") {
			hudScript.consumeLife ();
			Handheld.Vibrate ();
		}
	}
	void OnTriggerEnter (Collider other)
	{
		
	}
	
	
	void OnTriggerExit (Collider other)
	{
		
	}

	
	GameObject getWheel (int n)
	{
		return wheels [n].gameObject;
		
	}

	WheelCollider GetCollider (int n)
	{
		return wheels [n].GetComponent<WheelCollider> ();
		
	}
}
