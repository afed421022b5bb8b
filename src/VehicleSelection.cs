/*
 * Runs the vehicle selection screen: one entry of List shows at a time, ownership comes from
 * VehicleN preferences, and TotalEarning is spent to unlock. Update routes mouse releases through
 * two raycasts, HudCamera for the free-cash button and the main camera for dialog buttons, then
 * refreshes arrows, lock state, earnings text and the free-cash timer each frame. Dialogs slide in
 * and out on y with iTween, and selecting an unlocked vehicle saves it and loads level selection.
 */
using UnityEngine;
using UnityEngine.UI;
public class VehicleSelection : MonoBehaviour
{
	public Camera HudCamera;
	public Button leftButton;
	public Button rightButton;
	public Button next;
	public Button back;
	public GameObject freeCashButton;
	public GameObject freeCashDialog;
	public GameObject freeCashShowAddButton;
	public GameObject freeCashTimerText;
	public GameObject freeCashTimer;
	public Timer freeCashTimerScript;
	public Text totalEarningText;
	public GameObject lockedImage;
	public GameObject cashDialog;
	public GameObject cashDialogButton;
	public GameObject unlockDialog;
	public GameObject unlockDialogYesButton;
	public GameObject unlockDialogNoButton;
	/// <summary>
	/// Rebuilt every frame by setLocks, so any other write only holds until the next Update.
	/// </summary>
	bool isLocked = false;
	public GameObject[] List;
	public int Vehicle2Price;
	public int Vehicle3Price;
	public int Vehicle4Price;
	public int  selectedVehicle;
	RaycastHit hit;
	Ray myRay;
	RaycastHit hit2;
	Ray myRay2;
	void Start ()
	{
		freeCashTimerScript = freeCashTimer.GetComponent<Timer> ();
		isLocked = false;
		totalEarningText.text = " $ " + PlayerPrefs.GetInt ("TotalEarning") + "";
		freeCashTimerText.transform.GetComponent<TextMesh> ().text = " " + freeCashTimerScript.remaningTime + " Remaning To Watch Add";
		// Vehicle1 is marked owned on every start, so the first entry is never locked.
		PlayerPrefs.SetInt ("Vehicle1", 1);
	}
	
	void Update ()
	{
	
		myRay = HudCamera.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (myRay, out hit) && Input.GetMouseButtonUp (0)) {
			buttonFunctions (hit);
		}

		myRay2 = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (myRay2, out hit2) && Input.GetMouseButtonUp (0)) {
			dialogButtonFunctions (hit2);
		}
		// Hiding the arrows at the ends is what keeps selectedVehicle within 0 to List.Length - 1,
		// since LeftButton and RightButton don't clamp it.
		setLeftRightButtons (selectedVehicle, 0, List.Length - 1);
		setLocks ();
		totalEarningText.text = " $ " + PlayerPrefs.GetInt ("TotalEarning") + "";
		freeCashFunction ();
	}
	
	void freeCashFunction ()
	{
		if (!freeCashTimerScript.triger) {
			freeCashButton.GetComponent<BoxCollider> ().enabled = false;
			freeCashButton.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.3f);
			// The cast applies before the division: 125 s gives 2 and shows minutes, while 45 s
			// gives 0 and falls through to the seconds text.
			if ((int)freeCashTimerScript.remaningTime / 60 != 0) {
				freeCashTimerText.transform.GetComponent<TextMesh> ().text = " " + (int)freeCashTimerScript.remaningTime / 60 + " Min Remaning";
			} else {
				freeCashTimerText.transform.GetComponent<TextMesh> ().text = "Remaning " + (int)freeCashTimerScript.remaningTime + " Sec";
			}
			
		} else {
			freeCashButton.GetComponent<BoxCollider> ().enabled = true;
			freeCashButton.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
			freeCashTimerText.transform.GetComponent<TextMesh> ().text = " ";
		}

	}
	
	void buttonFunctions (RaycastHit mhit)
	{
		if (mhit.collider.gameObject == freeCashButton) {
			iTween.MoveTo (freeCashDialog, iTween.Hash ("y", -1f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1.0f));
		} 
	}

	public void LeftButton ()
	{
		// Hides every entry, then shows only the new index.
		selectedVehicle--;
		setAllGameObjectFalse (List);
		setGameObjectActive (List, selectedVehicle);

	}

	public void RightButton ()
	{
		selectedVehicle++;
		setAllGameObjectFalse (List);
		setGameObjectActive (List, selectedVehicle);
	}
	
	void dialogButtonFunctions (RaycastHit mhit)
	{
		if (mhit.collider.gameObject == cashDialogButton) {
			iTween.MoveTo (cashDialog, iTween.Hash ("y", -8f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1.0f));
			
		}
		
		if (mhit.collider.gameObject == unlockDialogYesButton) {
			unlockFunction ();
			iTween.MoveTo (unlockDialog, iTween.Hash ("y", -8f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1.0f));
			
		}
		
		if (mhit.collider.gameObject == unlockDialogNoButton) {
			iTween.MoveTo (unlockDialog, iTween.Hash ("y", -8f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1.0f));
		}
		
		if (mhit.collider.gameObject == freeCashDialog) {
			iTween.MoveTo (freeCashDialog, iTween.Hash ("y", -5f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1.0f));
		} 
		
		if (mhit.collider.gameObject == freeCashShowAddButton) {
			
			iTween.MoveTo (freeCashDialog, iTween.Hash ("y", -5f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1.0f));
			// Clearing triger makes freeCashFunction grey out and disable the free-cash button
			// until triger is true again.
			freeCashTimerScript.triger = false;
		 
		}
		// Any main-camera hit re-enables the navigation that showDialogs disabled, whichever
		// object was hit.
		next.enabled = true;
		back.enabled = true;
		leftButton.enabled = true;
		rightButton.enabled = true;
	}

	void setLeftRightButtons (int number, int min, int max)
	{
		if (number != min && number != max) {
			rightButton.gameObject.SetActive (true);
			leftButton.gameObject.SetActive (true);
		}
		if (number == min) {
			leftButton.gameObject.SetActive (false);
			rightButton.gameObject.SetActive (true);
		}
		if (number == max) {
			rightButton.gameObject.SetActive (false);
			leftButton.gameObject.SetActive (true);
		}
	}

	public void SelectBUtton ()
	{
		if (isLocked) {
			showDialogs ();
		} else {
			// The saved value is 1-based: index 0 is stored as 1.
			PlayerPrefs.SetInt ("Vehicle", selectedVehicle + 1);
			Debug.Log ("Vehicle = " + PlayerPrefs.GetInt ("Vehicle"));
			Application.LoadLevel ("Level Selection");
		}
	}

	public void BackButton ()
	{
		Application.LoadLevel ("Main Menu");
	}
	
	void showDialogs ()
	{
		// The unlock dialog opens only for an unowned, affordable vehicle; every other case,
		// including an index with no price, opens the cash dialog.
		if (selectedVehicle == 1 && PlayerPrefs.GetInt ("TotalEarning") >= Vehicle2Price && PlayerPrefs.GetInt ("Vehicle2") == 0) {
			iTween.MoveTo (unlockDialog, iTween.Hash ("y", -1f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1.0f));
		} else if (selectedVehicle == 2 && PlayerPrefs.GetInt ("TotalEarning") >= Vehicle3Price && PlayerPrefs.GetInt ("Vehicle3") == 0) {
			iTween.MoveTo (unlockDialog, iTween.Hash ("y", -1f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1.0f));
		} else if (selectedVehicle == 3 && PlayerPrefs.GetInt ("TotalEarning") >= Vehicle4Price && PlayerPrefs.GetInt ("Vehicle4") == 0) {
			iTween.MoveTo (unlockDialog, iTween.Hash ("y", -1f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1.0f));
		} else {
			iTween.MoveTo (cashDialog, iTween.Hash ("y", -1f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1.0f));
		}
		// Navigation stays off while a dialog is up; the next main-camera click turns it back on.
		back.enabled = false;
		next.enabled = false;
		leftButton.enabled = false;
		rightButton.enabled = false;

	}

	void unlockFunction ()
	{
		// Funds are checked again before the price is taken: with 5000 earned and a price of 3000,
		// 2000 remains and VehicleN becomes 1. setLocks overwrites the isLocked set here on the
		// next frame, then finding the vehicle owned.
		if (selectedVehicle == 1 && PlayerPrefs.GetInt ("TotalEarning") >= Vehicle2Price) {
			PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") - Vehicle2Price);
			PlayerPrefs.SetInt ("Vehicle2", 1);
			isLocked = true;
		}

		if (selectedVehicle == 2 && PlayerPrefs.GetInt ("TotalEarning") >= Vehicle3Price) {
			PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") - Vehicle3Price);
			PlayerPrefs.SetInt ("Vehicle3", 1);
			isLocked = true;
		}
		
		if (selectedVehicle == 3 && PlayerPrefs.GetInt ("TotalEarning") >= Vehicle4Price) {
			PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") - Vehicle4Price);
			PlayerPrefs.SetInt ("Vehicle4", 1);
			isLocked = true;
		}
	}
	
	void setLocks ()
	{
		// Starts unlocked each frame and locks only when the selected index's preference is 0 or
		// missing; indices past 3 are never locked.
		lockedImage.SetActive (false);
		isLocked = false;
		if (selectedVehicle == 0 && PlayerPrefs.GetInt ("Vehicle1") == 0) {
			lockedImage.SetActive (true);
			isLocked = true;
		}
		if (selectedVehicle == 1 && PlayerPrefs.GetInt ("Vehicle2") == 0) {
			lockedImage.SetActive (true);
			isLocked = true;
		}
		if (selectedVehicle == 2 && PlayerPrefs.GetInt ("Vehicle3") == 0) {
			lockedImage.SetActive (true);
			isLocked = true;
		}
		if (selectedVehicle == 3 && PlayerPrefs.GetInt ("Vehicle4") == 0) {
			lockedImage.SetActive (true);
			isLocked = true;
		}
	}


	void setAllGameObjectFalse (GameObject[] mlist)
	{
		for (int i = 0; i<mlist.Length; i++) {
			mlist [i].SetActive (false);
		}
	}
	
	void setGameObjectActive (GameObject[] mlist, int n)
	{
		// n must be a valid index into mlist.
		mlist [n].SetActive (true);
	}
}
