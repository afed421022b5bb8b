/*
 * Sets up a level scene from the saved "Level" preference: every vehicle child starts kinematic
 * and silent, then one setup enables either the car controls, outside camera and first vehicle, or
 * the plane controls and camera. Pausing, help and scene loads work through Time.timeScale, and
 * changeVehicle passes control from the first car to the second when DriveScript reaches its
 * parking marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public GameObject vehicleControlls;
	public GameObject airPlaneControlls;
	public GameObject Plane;
	public GameObject hudCamera;
	public Camera outSideCamera;
	public Camera AirLaneCamera;
	int levelPreference;
	public Text objectiveText;
	public string[] message;
	public string[] listen;
	public GameObject vehicle;
	public GameObject[] carParkingPoints;
	HudCameraScript hudScript;
	public GameObject pauseMenuAeroPlane;
	public GameObject helpScreen;
	void Start ()
	{

		for (int i = 0; i <vehicle.transform.childCount; i++) {
			vehicle.transform.GetChild (i).GetComponent<Rigidbody> ().isKinematic = true;
			vehicle.transform.GetChild (i).GetComponent<AudioSource> ().enabled = false;
		}
		vehicleControlls.SetActive (false);
		airPlaneControlls.SetActive (false);
		outSideCamera.gameObject.SetActive (false);
		AirLaneCamera.gameObject.SetActive (false); 
		levelPreference = PlayerPrefs.GetInt ("Level");
		// Levels up to 12 cycle by remainder: level 4 gives 1 (Level1Fun), level 5 gives 2
		// (Level2Fun), level 6 gives 0 (Level3Fun); anything above 12 uses the plane setup.
		if (levelPreference <= 12) {
						levelPreference = levelPreference % 3;
						CheckLevel (levelPreference);
				} else {
			CheckLevel(2);
				}

		// Cached after level setup; the level functions don't use hudScript, but PauseMenu and
		// changeVehicle do.
		hudScript = hudCamera.GetComponent<HudCameraScript> ();


	}
	
	void Update ()
	{
	
	}

	public void PauseMenu()
	{
		// timeScale 0 freezes physics and scaled time until Resume or OkayButton sets it back to
		// 1.
		Time.timeScale = 0;
		hudScript.objectiveDialog.SetActive (false);
		pauseMenuAeroPlane.SetActive (true);
	}
	public void Help()
	{
		Time.timeScale = 0;
		helpScreen.SetActive (true);
	}
	public void Resume()
	{
		pauseMenuAeroPlane.SetActive (false);
		Time.timeScale = 1;
	}
	public void OkayButton()
	{
		helpScreen.SetActive (false);
		Time.timeScale = 1;
	}
	public void Restart()
	{
		// timeScale is global and survives scene loads, so it is reset before loading.
		Time.timeScale = 1;
		Application.LoadLevel ("Level" + PlayerPrefs.GetInt ("Level"));
	}
	public void MainMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel ("Main Menu");
	}
	void CheckLevel (int levelPreference)
	{

		switch (levelPreference) {
						case 1:
								Level1Fun ();
								break;
						case 2:
								Level2Fun ();
								break;
						case 0:
			Level3Fun();
								break;
		}
	}

	void Level1Fun ()
	{

		objectiveText.GetComponent <Typing> ().Typer (message [0], 2);
		outSideCamera.gameObject.SetActive (true);
		carParkingPoints [0].SetActive (true);
		Plane.GetComponent<Rigidbody> ().isKinematic = true;
		vehicleControlls.SetActive (true);
		
		vehicle.transform.GetChild (0).GetComponent<Rigidbody> ().isKinematic = false;
		vehicle.transform.GetChild (0).GetComponent<AudioSource> ().enabled = true;
	}

	void Level2Fun ()
	{ 
		Debug.Log ("level2");
		objectiveText.GetComponent <Typing> ().Typer (message [1], 2);
		AirLaneCamera.gameObject.SetActive (true);
		outSideCamera.gameObject.SetActive (false);
		airPlaneControlls.SetActive (true);
		Plane.GetComponent<Rigidbody> ().isKinematic = false;

	}

	void Level3Fun ()
	{
		objectiveText.GetComponent <Typing> ().Typer (message [2], 2);
		outSideCamera.gameObject.SetActive (true);
		carParkingPoints [0].SetActive (true);
		Plane.GetComponent<Rigidbody> ().isKinematic = true;
		vehicleControlls.SetActive (true);
		
		vehicle.transform.GetChild (0).GetComponent<Rigidbody> ().isKinematic = false;
		vehicle.transform.GetChild (0).GetComponent<AudioSource> ().enabled = true;

	}



	/// <summary>
	/// Only id 1 is handled: child 1 gets physics and audio, the steering, touch and camera scripts
	/// switch to vehicle 2, and parking point 1 appears as its goal.
	/// </summary>
	public void changeVehicle (int id)
	{
		if (id == 1) {
						vehicle.transform.GetChild (1).GetComponent<Rigidbody> ().isKinematic = false;
						vehicle.transform.GetChild (1).GetComponent<AudioSource> ().enabled = true;
			
						hudScript.steering.GetComponent<Rotation> ().ChangeVehicle (2);
						hudScript.touchRaceScriptHolder.GetComponent<TouchRace> ().ChangeVehicle (2);
			outSideCamera.GetComponent<SmoothFollowCSharpVehicles>().SwitchCameraTarget(2);
						carParkingPoints [id].SetActive (true);
				}
	}


}
