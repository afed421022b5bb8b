// The host's part, which Unity does in the game: builds the scenes that LoadLevel names, runs frames and takes commands on stdin.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		// Load is hooked in before the first command is read, so the first load or level command
		// already has a scene builder.
		Application.loader = Load;
		string line;
		// Lines are read until stdin closes, and each is trimmed so that leading spaces cannot
		// leave an empty first word.
		while ((line = Console.ReadLine ()) != null)
			Run (line.Trim ());
	}

	static void Run (string line)
	{
		// The first word picks the action and the rest of the line is its argument; for "click
		// Pause", words[0] is "click" and rest is "Pause". An unknown first word does nothing.
		string[] words = line.Split (' ');
		// For "mouse 10 20", rest is "10 20", which the mouse case ignores in favour of words[1]
		// and words[2].
		string rest = line.Substring (words [0].Length).Trim ();
		// The object is looked up for every command, even where it goes unused; with no match it
		// is null, and among equal names the first in GameObject.all wins.
		GameObject named = GameObject.all.FirstOrDefault (g => g.name == rest);
		switch (words [0]) {
		case "platform":
			// Enum.Parse throws on a name that is not a RuntimePlatform member.
			Application.platform = Enum.Parse<RuntimePlatform> (rest);
			break;
		case "load":
			Application.LoadLevel (rest);
			break;
		case "level":
			// The number is stored under "Level" before "Level" plus the number is loaded, and
			// int.Parse throws on a non-number before any scene is loaded.
			PlayerPrefs.SetInt ("Level", int.Parse (rest));
			Application.LoadLevel ("Level" + rest);
			break;
		case "mouse":
			// Only the position is set and no frame runs, so a later down or up command acts at
			// this point.
			Input.mousePosition = new Vector3 (float.Parse (words [1]), float.Parse (words [2]), 0);
			break;
		case "down":
			Input.pressed = true;
			break;
		case "up":
			Input.released = true;
			break;
		case "key":
			// For "key Horizontal 1", the axis named by the second word gets the value 1.
			Input.axes [words [1]] = float.Parse (words [2]);
			break;
		case "click":
			// A missing object or a missing Button is skipped without output.
			named?.GetComponent<Button> ()?.Click ();
			break;
		case "wait":
			Wait (float.Parse (rest));
			break;
		case "show":
			if (named)
				Show (named);
			break;
		}
		// These commands each run one frame of 1/30 s afterwards, so that a fresh scene, a press,
		// a release or a click is seen by the scripts; platform, mouse, key, show and wait add
		// none.
		if (new[] { "load", "level", "down", "up", "click" }.Contains (words [0]))
			Engine.Frame (1 / 30f);
	}

	public static void Wait (float seconds)
	{
		// The number of frames is seconds times 30, rounded: 1.5 gives 45 frames, and 0.01 gives
		// none.
		for (int i = 0; i < Math.Round (seconds * 30); i++)
			Engine.Frame (1 / 30f);
	}

	static void Show (GameObject g)
	{
		Console.WriteLine (g.name + (g.activeInHierarchy ? " active" : " inactive") + " at " + g.transform.position + " rotation " + g.transform.eulerAngles);
		// Each component other than Transform is printed with the public fields declared on
		// Component subclasses, so fields declared on Component itself or on its bases are left
		// out.
		foreach (Component c in g.components.Where (c => !(c is Transform)))
			Console.WriteLine ("  " + c.GetType ().Name + ": " + string.Join (", ", c.GetType ().GetFields ().Where (f => f.DeclaringType.IsSubclassOf (typeof (Component))).Select (f => f.Name + " " + Text (f.GetValue (c)))));
	}

	/// <summary>
	/// GameObject and Component come before the general UnityEngine.Object case so that they get
	/// their own forms; arrays recurse, so a Transform array of the two vehicles prints "[Car 1,
	/// Bus]".
	/// </summary>
	static string Text (object value) => value switch {
		null => "null",
		GameObject g => g.name + (g.activeSelf ? "" : " (off)"),
		Component c => c.gameObject.name,
		UnityEngine.Object o => o.name,
		Array a => "[" + string.Join (", ", a.Cast<object> ().Select (Text)) + "]",
		_ => value.ToString ()
	};

	public static void Load (string scene)
	{
		// "Level" alone leaves an empty suffix that fails TryParse, so nothing is built; any
		// numbered level builds the same scene.
		if (scene == "Vehicle Selection")
			Selection ();
		else if (scene.StartsWith ("Level") && int.TryParse (scene.Substring (5), out _))
			Level ();
	}

	static GameObject Make (string name, GameObject parent, float x, float y, float z, params Type[] types)
	{
		var g = new GameObject (name, types);
		// The parent is set before localPosition, so x, y and z count from the parent, and a null
		// parent makes the object a root.
		g.transform.SetParent (parent ? parent.transform : null);
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static GameObject Box (string name, GameObject parent, float x, float y, float z, float width, float height, params Type[] types)
	{
		// The added BoxCollider, sized width by height by 1, is what lets the raycasts of Rotation
		// and TouchRace hit the object.
		GameObject g = Make (name, parent, x, y, z, types.Append (typeof (BoxCollider)).ToArray ());
		g.GetComponent<BoxCollider> ().size = new Vector3 (width, height, 1);
		return g;
	}

	static Button UIButton (string name, GameObject parent, Action onClick)
	{
		var button = Make (name, parent, 0, 0, 0, typeof (Button)).GetComponent<Button> ();
		button.onClick = onClick;
		return button;
	}

	static GameObject Hidden (GameObject g)
	{
		g.SetActive (false);
		return g;
	}

	static void Level ()
	{
		// The button lambdas capture gc and are built before the controller exists; they read gc
		// only when clicked, which is after the assignment further down.
		GameController gc = null;
		GameObject hud = Make ("Hud Camera", null, 1000, 0, -10, typeof (Camera), typeof (HudCameraScript));
		// The tag makes this camera, which views the controls 10 units in front of it at x 1000,
		// the one that Camera.main returns for the pedal and steering raycasts.
		hud.tag = "MainCamera";
		GameObject controls = Make ("Vehicle Controls", hud, 0, 0, 10);
		GameObject race = Box ("Race", controls, 5, -3, 0, 1, 2, typeof (SpriteRenderer), typeof (BtnScript), typeof (TouchRace));
		race.tag = "Race";
		GameObject brake = Box ("Brake", controls, 3, -3, 0, 1, 2, typeof (SpriteRenderer), typeof (BtnScript));
		foreach (GameObject pedal in new[] { race, brake }) {
			var btn = pedal.GetComponent<BtnScript> ();
			// The sprites are named after each pedal, so Show tells the normal sprite from the
			// pressed one.
			btn.normalBtnSprite = new Sprite { name = pedal.name + " Normal" };
			btn.pressBtnSprite = new Sprite { name = pedal.name + " Pressed" };
			pedal.GetComponent<SpriteRenderer> ().sprite = btn.normalBtnSprite;
		}
		GameObject steering = Box ("Steering", controls, -4, -3, 0, 3, 3, typeof (Rotation));
		GameObject planeControls = Make ("Plane Controls", hud, 0, 0, 10);
		GameObject dialog = Make ("Objective Dialog", hud, 0, 3, 10);
		GameObject objective = Make ("Objective", dialog, 0, 0, 0, typeof (Text), typeof (Typing));
		GameObject pauseMenu = Hidden (Make ("Pause Menu", hud, 0, 0, 10));
		GameObject help = Hidden (Make ("Help Screen", hud, 0, 0, 10));
		UIButton ("Pause", hud, () => gc.PauseMenu ());
		UIButton ("Help", hud, () => gc.Help ());
		UIButton ("Resume", pauseMenu, () => gc.Resume ());
		UIButton ("Restart", pauseMenu, () => gc.Restart ());
		UIButton ("Main Menu", pauseMenu, () => gc.MainMenu ());
		UIButton ("Okay", help, () => gc.OkayButton ());

		// Both parking spots start inactive; each one is the target of its vehicle's arrow.
		GameObject parking1 = Hidden (Box ("Car 1 Parking", null, 0, -1.5f, 20, 4, 1));
		parking1.tag = "Car 1 Parking";
		GameObject parking2 = Hidden (Box ("Car 2 Parking", null, 10, -1.5f, 30, 4, 1));
		parking2.tag = "car 2 parking";
		Box ("Hurdle", null, 10, 0, 15, 4, 1).tag = "Hardle";
		GameObject vehicles = Make ("Vehicles", null, 0, 0, 0);
		// Index 0 is Car 1 at x 0 and index 1 is the Bus at x 10. The same array goes to
		// TouchRace, Rotation and the outside camera, so a one-based ChangeVehicle or
		// SwitchCameraTarget number picks the same vehicle in each.
		DriveScript[] drives = { Vehicle ("Car 1", vehicles, 0, parking1), Vehicle ("Bus", vehicles, 10, parking2) };
		var touchRace = race.GetComponent<TouchRace> ();
		touchRace.raceButton = race;
		touchRace.brakeButton = brake;
		touchRace.vehicles = drives;
		steering.GetComponent<Rotation> ().vehicles = drives;
		GameObject outside = Make ("Outside Camera", null, 0, 5, -10, typeof (Camera), typeof (SmoothFollowCSharpVehicles));
		outside.GetComponent<SmoothFollowCSharpVehicles> ().Targets = drives.Select (d => d.transform).ToArray ();
		GameObject planeCamera = Make ("Plane Camera", null, 0, 20, 90, typeof (Camera));
		GameObject plane = Make ("Plane", null, 0, 0, 100, typeof (Rigidbody));
		var hudScript = hud.GetComponent<HudCameraScript> ();
		hudScript.objectiveDialog = dialog;
		hudScript.steering = steering;
		hudScript.touchRaceScriptHolder = race;

		// This assignment is what makes the earlier button lambdas work.
		gc = Make ("Game Controller", null, 0, 0, 0, typeof (GameController)).GetComponent<GameController> ();
		gc.vehicleControlls = controls;
		gc.airPlaneControlls = planeControls;
		gc.Plane = plane;
		gc.hudCamera = hud;
		gc.outSideCamera = outside.GetComponent<Camera> ();
		gc.AirLaneCamera = planeCamera.GetComponent<Camera> ();
		gc.objectiveText = objective.GetComponent<Text> ();
		gc.message = new[] { "Park the car, then the bus.", "Fly the plane.", "Park them again." };
		gc.vehicle = vehicles;
		gc.carParkingPoints = new[] { parking1, parking2 };
		gc.pauseMenuAeroPlane = pauseMenu;
		gc.helpScreen = help;
		// Every vehicle gets the controller's GameObject, not the component.
		foreach (DriveScript d in drives)
			d.gameController = gc.gameObject;
	}

	static DriveScript Vehicle (string name, GameObject parent, float x, GameObject parking)
	{
		// Each vehicle is a 2 by 1 box with physics, sound and animation, and has a mass of 1000.
		GameObject v = Box (name, parent, x, 0, 0, 2, 1, typeof (Rigidbody), typeof (AudioSource), typeof (Animation), typeof (DriveScript));
		v.rigidbody.mass = 1000;
		var drive = v.GetComponent<DriveScript> ();
		// The arrow sits 2 units above the vehicle and follows that vehicle's parking spot.
		drive.arrow = Make (name + " Arrow", v, 0, 2, 0, typeof (FollowTarget));
		drive.arrow.GetComponent<FollowTarget> ().Targets = new[] { parking.transform };
		// Ten wheel transforms are made; only the first four, indices 0 to 3, get a WheelCollider.
		drive.wheels = Enumerable.Range (0, 10).Select (i => Make (name + " Wheel " + i, v, 0, 0, 0, i < 4 ? new[] { typeof (WheelCollider) } : new Type[0]).transform).ToArray ();
		// An empty array is given rather than null.
		drive.centralWheels = new Transform[0];
		drive.body = new[] { Make (name + " Body", v, 0, 0, 0) };
		drive.tailLights = Make (name + " Tail Lights", v, 0, 0, 0);
		drive.reverseLights = Make (name + " Reverse Lights", v, 0, 0, 0);
		return drive;
	}

	static void Selection ()
	{
		GameObject hud = Make ("Hud Camera", null, 100, 0, -10, typeof (Camera));
		// Here the main camera at x 0 is a separate object from the HUD camera at x 100.
		Make ("Main Camera", null, 0, 0, -10, typeof (Camera)).tag = "MainCamera";
		GameObject timer = Make ("Free Cash Timer", null, 0, 0, 0, typeof (Timer));
		timer.GetComponent<Timer> ().waitTime = 90;
		var vs = Make ("Vehicle Selection", null, 0, 0, 0, typeof (VehicleSelection)).GetComponent<VehicleSelection> ();
		vs.HudCamera = hud.GetComponent<Camera> ();
		// The method groups bind to this VehicleSelection, so each click calls its handler on vs.
		vs.leftButton = UIButton ("Left", null, vs.LeftButton);
		vs.rightButton = UIButton ("Right", null, vs.RightButton);
		vs.next = UIButton ("Next", null, vs.SelectBUtton);
		vs.back = UIButton ("Back", null, vs.BackButton);
		vs.freeCashButton = Box ("Free Cash", hud, 0, 4, 10, 2, 1, typeof (SpriteRenderer));
		vs.freeCashDialog = Box ("Free Cash Dialog", null, 0, -5, 0, 6, 4);
		vs.freeCashShowAddButton = Box ("Show Ad", vs.freeCashDialog, 0, -1, -1, 2, 1);
		vs.cashDialog = Box ("Cash Dialog", null, 0, -8, 0, 6, 4);
		vs.cashDialogButton = Box ("Cash Okay", vs.cashDialog, 0, -1, -1, 2, 1);
		vs.unlockDialog = Box ("Unlock Dialog", null, 0, -8, 0, 6, 4);
		vs.unlockDialogYesButton = Box ("Yes", vs.unlockDialog, -1.5f, -1, -1, 2, 1);
		vs.unlockDialogNoButton = Box ("No", vs.unlockDialog, 1.5f, -1, -1, 2, 1);
		vs.freeCashTimerText = Make ("Timer Text", null, 0, 0, 0, typeof (TextMesh));
		vs.freeCashTimer = timer;
		vs.totalEarningText = Make ("Earnings", null, 0, 0, 0, typeof (Text)).GetComponent<Text> ();
		vs.lockedImage = Make ("Lock", null, 0, 0, 0);
		// This makes "Vehicle 1" to "Vehicle 4", and only the first stays active.
		vs.List = Enumerable.Range (1, 4).Select (i => Make ("Vehicle " + i, null, 0, 0, 0)).ToArray ();
		vs.List.Skip (1).ToList ().ForEach (v => v.SetActive (false));
		// Prices are set for vehicles 2 to 4 only.
		vs.Vehicle2Price = 500;
		vs.Vehicle3Price = 1000;
		vs.Vehicle4Price = 2000;
	}
}
