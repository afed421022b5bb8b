using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class: the engine stand-in is static state, so the tests run one at a time.
public class GameTests
{
	/// <summary>
	/// PlayerPrefs, the time scale, the platform, the axis table and the scene loader are all
	/// static, so each is reset before every test; a test left paused would otherwise keep
	/// timeScale at 0, and every later Engine.Frame would advance no time.
	/// </summary>
	public GameTests ()
	{
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Application.platform = RuntimePlatform.Android;
		Input.axes.Clear ();
		Application.loader = Program.Load;
	}

	/// <summary>
	/// Searches every registered object, active or not, unlike GameObject.Find, so hidden dialogs
	/// and deactivated objects can still be checked; First throws when no object has the name.
	/// </summary>
	static GameObject Find (string name) => GameObject.all.First (g => g.name == name);
	static T Get<T> (string name) => Find (name).GetComponent<T> ();
	static float Y (string name) => Find (name).transform.position.y;

	static void Load (string scene)
	{
		// Application.LoadLevel clears GameObject.all before calling the loader, so objects from
		// an earlier scene are never found afterwards.
		Application.LoadLevel (scene);
		Program.Wait (0.1f);
	}

	static void Level (int n)
	{
		// Stores the number under the Level key and loads the scene named Level plus the number,
		// so Level (13) loads the scene Level13.
		PlayerPrefs.SetInt ("Level", n);
		Load ("Level" + n);
	}

	static void Press (float x, float y)
	{
		// The mouse position stays set after this frame, so later frames still see the finger at
		// this point; the steering tests rely on this by moving it between frames.
		Input.mousePosition = new Vector3 (x, y, 0);
		Input.pressed = true;
		Engine.Frame (1 / 30f);
	}

	static void Release ()
	{
		// Does not move the mouse, so the release happens at the last pressed point.
		Input.released = true;
		Engine.Frame (1 / 30f);
	}

	static void Tap (float x, float y)
	{
		Press (x, y);
		Release ();
		Program.Wait (1.2f);
	}

	static void Click (string button)
	{
		// Button.Click does nothing while the button is disabled or its object is inactive in the
		// hierarchy, so clicking a hidden or disabled button is silently ignored.
		Get<Button> (button).Click ();
		Program.Wait (1.2f);
	}

	[Fact]
	public void BrowsingShowsEachVehicleWithItsLockAndTheEarnings ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 700);
		Load ("Vehicle Selection");
		Assert.Equal (" $ 700", Get<Text> ("Earnings").text);
		Assert.False (Find ("Left").activeSelf);
		Assert.False (Find ("Lock").activeSelf);
		Click ("Right");
		Assert.True (Find ("Vehicle 2").activeSelf);
		Assert.True (Find ("Lock").activeSelf);
		Assert.True (Find ("Left").activeSelf);
		Click ("Right");
		Click ("Right");
		Assert.False (Find ("Right").activeSelf);
	}

	[Fact]
	public void NextChoosesAnUnlockedVehicleAndBackGoesToTheMenu ()
	{
		Load ("Vehicle Selection");
		Click ("Next");
		Assert.Equal (1, PlayerPrefs.GetInt ("Vehicle"));
		Assert.Equal ("Level Selection", Application.loadedLevelName);
		Load ("Vehicle Selection");
		Click ("Back");
		Assert.Equal ("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void EarningsThatCoverThePriceUnlockTheVehicle ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 600);
		Load ("Vehicle Selection");
		Click ("Right");
		Click ("Next");
		// The dialog sits at -1 when shown and -8 when hidden, compared to two decimals; 600
		// earned and 100 left after buying means the second vehicle costs 500, and the first tap
		// at (1.5, -2) closes the dialog without buying while the one at (-1.5, -2) buys.
		Assert.Equal (-1, Y ("Unlock Dialog"), 2);
		Assert.False (Get<Button> ("Next").enabled);
		Tap (1.5f, -2);
		Assert.Equal (-8, Y ("Unlock Dialog"), 2);
		Assert.Equal (600, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.True (Get<Button> ("Next").enabled);
		Click ("Next");
		Tap (-1.5f, -2);
		Assert.Equal (100, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Vehicle2"));
		Assert.False (Find ("Lock").activeSelf);
	}

	[Fact]
	public void EarningsShortOfThePriceRaiseTheCashDialog ()
	{
		// 499 is one short of the 500 price found in the unlock test, so the cash dialog opens
		// instead of the unlock dialog.
		PlayerPrefs.SetInt ("TotalEarning", 499);
		Load ("Vehicle Selection");
		Click ("Right");
		Click ("Next");
		Assert.Equal (-1, Y ("Cash Dialog"), 2);
		Click ("Back");
		Assert.Equal ("Vehicle Selection", Application.loadedLevelName);
		Tap (20, 20);
		Assert.False (Get<Button> ("Back").enabled);
		Tap (0, -2);
		Assert.Equal (-8, Y ("Cash Dialog"), 2);
		Assert.True (Get<Button> ("Back").enabled);
		Assert.Equal (499, PlayerPrefs.GetInt ("TotalEarning"));
	}

	[Fact]
	public void FreeCashOpensOnlyOnceTheTimerFires ()
	{
		Load ("Vehicle Selection");
		Assert.Equal (" 1 Min Remaning", Get<TextMesh> ("Timer Text").text);
		Tap (0, 4);
		// Before the timer fires, a tap on Free Cash leaves its dialog at -5; after 40 + 49 = 89
		// seconds the collider is enabled and the same tap raises it to -1.
		Assert.Equal (-5, Y ("Free Cash Dialog"), 2);
		Program.Wait (40);
		Assert.Equal ("Remaning 48 Sec", Get<TextMesh> ("Timer Text").text);
		Assert.False (Get<BoxCollider> ("Free Cash").enabled);
		Program.Wait (49);
		Assert.True (Get<BoxCollider> ("Free Cash").enabled);
		Tap (0, 4);
		Assert.Equal (-1, Y ("Free Cash Dialog"), 2);
		Tap (0, -2);
		Assert.Equal (-5, Y ("Free Cash Dialog"), 2);
		Assert.False (Get<Timer> ("Free Cash Timer").triger);
		Assert.False (Get<BoxCollider> ("Free Cash").enabled);
	}

	[Theory]
	[InlineData (1, "Park the car, then the bus.", false)]
	[InlineData (2, "Fly the plane.", true)]
	[InlineData (3, "Park them again.", false)]
	[InlineData (13, "Fly the plane.", true)]
	public void TheLevelPicksTheMission (int level, string message, bool plane)
	{
		Level (level);
		Assert.NotEqual (message, Get<Text> ("Objective").text);
		// The objective text differs right after loading and matches only after one more second.
		Program.Wait (1);
		Assert.Equal (message, Get<Text> ("Objective").text);
		Assert.Equal (plane, Find ("Plane Camera").activeSelf);
		Assert.Equal (plane, Find ("Plane Controls").activeSelf);
		Assert.Equal (!plane, Find ("Outside Camera").activeSelf);
		Assert.Equal (!plane, Find ("Vehicle Controls").activeSelf);
		Assert.Equal (plane, Get<Rigidbody> ("Car 1").isKinematic);
		Assert.Equal (!plane, Get<Rigidbody> ("Plane").isKinematic);
	}

	[Fact]
	public void MenusPauseHelpRestartAndLeave ()
	{
		Level (1);
		Click ("Pause");
		// A time scale of 0 makes every Engine.Frame advance no time, so Resume has to put it back
		// to 1.
		Assert.Equal (0, Time.timeScale);
		Assert.True (Find ("Pause Menu").activeSelf);
		Assert.False (Find ("Objective Dialog").activeSelf);
		Click ("Resume");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Find ("Pause Menu").activeSelf);
		Click ("Help");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Find ("Help Screen").activeSelf);
		Click ("Okay");
		Assert.False (Find ("Help Screen").activeSelf);
		Click ("Pause");
		Click ("Restart");
		Assert.Equal ("Level1", Application.loadedLevelName);
		Click ("Pause");
		Click ("Main Menu");
		Assert.Equal ("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheRacePedalDrivesTheCarUnderTopSpeed ()
	{
		Level (1);
		Press (5, -3);
		Program.Wait (1);
		var car = Get<DriveScript> ("Car 1");
		Assert.True (car.raceOn);
		Assert.Equal (100, Get<WheelCollider> ("Car 1 Wheel 2").motorTorque);
		Assert.True (Find ("Car 1").transform.position.z > 0.5f);
		Assert.True (car.audio.pitch > 1.2f);
		Assert.Equal (0, car.audio.volume);
		Assert.True (car.animation.enabled);
		Program.Wait (3);
		Assert.Equal (1, car.audio.volume);
		Assert.Equal (0, Get<WheelCollider> ("Car 1 Wheel 2").motorTorque);
		// Once the speed is in this range the motor torque is back at 0, so top speed cuts the
		// drive.
		Assert.InRange (car.busSpeed, 150, 157);
	}

	[Fact]
	public void TheBrakePedalLightsTheTailThenTheReverseLights ()
	{
		Level (1);
		Press (5, -3);
		Program.Wait (1);
		Release ();
		Press (3, -3);
		Program.Wait (0.1f);
		Assert.Equal (-1, Get<DriveScript> ("Car 1").accelerator);
		Assert.True (Find ("Car 1 Tail Lights").activeSelf);
		Assert.False (Find ("Car 1 Reverse Lights").activeSelf);
		Program.Wait (2);
		Assert.False (Find ("Car 1 Tail Lights").activeSelf);
		Assert.True (Find ("Car 1 Reverse Lights").activeSelf);
		Assert.InRange (Get<DriveScript> ("Car 1").busSpeed, -157, -100);
	}

	[Fact]
	public void TheSteeringWheelSteersTheFrontWheelsWithinMaxSteer ()
	{
		Level (1);
		// The press at x = -4 grabs the steering wheel; moving to 96 is 100 units right and gives
		// a steer of 10, moving to -400 is 396 left and stops at -15, and releasing returns it to
		// 0.
		Press (-4, -3);
		Input.mousePosition = new Vector3 (96, -3, 0);
		Program.Wait (0.1f);
		Assert.Equal (10, Get<WheelCollider> ("Car 1 Wheel 0").steerAngle);
		Input.mousePosition = new Vector3 (-400, -3, 0);
		Program.Wait (0.1f);
		Assert.Equal (-15, Get<WheelCollider> ("Car 1 Wheel 1").steerAngle);
		Release ();
		Program.Wait (0.1f);
		Assert.Equal (0, Get<WheelCollider> ("Car 1 Wheel 1").steerAngle);
	}

	[Fact]
	public void TheKeyboardDrivesAndBrakesInTheEditor ()
	{
		Application.platform = RuntimePlatform.WindowsEditor;
		Level (3);
		Input.axes ["Vertical"] = 1;
		Program.Wait (1);
		Assert.Equal (100, Get<WheelCollider> ("Car 1 Wheel 3").motorTorque);
		Input.axes ["space"] = 1;
		Program.Wait (0.5f);
		Assert.Equal (50, Get<WheelCollider> ("Car 1 Wheel 3").brakeTorque);
		Assert.Equal (0, Get<WheelCollider> ("Car 1 Wheel 3").motorTorque);
	}

	[Fact]
	public void TheCarParksThenTheBusEndsTheLevel ()
	{
		Level (1);
		Press (5, -3);
		Program.Wait (10);
		Assert.True (Get<Rigidbody> ("Car 1").isKinematic);
		Assert.False (Find ("Car 1 Arrow").activeSelf);
		Assert.False (Get<Rigidbody> ("Bus").isKinematic);
		Assert.True (Find ("Car 2 Parking").activeSelf);
		Press (-4, -3);
		Input.mousePosition = new Vector3 (96, -3, 0);
		Program.Wait (0.1f);
		Assert.Equal (10, Get<DriveScript> ("Bus").steer);
		Release ();
		Press (5, -3);
		Program.Wait (14);
		Assert.Equal (10, Find ("Outside Camera").transform.position.x, 2);
		Assert.True (Get<DriveScript> ("Bus").raceOn);
		Assert.False (Find ("Car 2 Parking").activeSelf);
		Assert.True (Get<HudCameraScript> ("Hud Camera").endPosition);
	}

	[Fact]
	public void HittingAHurdleCostsOneLife ()
	{
		Level (1);
		// Moving the hurdle to z = 3 puts it ahead of the car, so driving for 4 seconds must hit
		// it and leave 2 lives.
		Find ("Hurdle").transform.position = new Vector3 (0, 0, 3);
		Press (5, -3);
		Program.Wait (4);
		Assert.Equal (2, Get<HudCameraScript> ("Hud Camera").lives);
	}

	[Fact]
	public void APedalShowsItsPressedSpriteWhileHeld ()
	{
		Level (1);
		Press (3, -3);
		Assert.Equal ("Brake Pressed", Get<SpriteRenderer> ("Brake").sprite.name);
		Assert.Equal ("Race Normal", Get<SpriteRenderer> ("Race").sprite.name);
		Release ();
		Assert.Equal ("Brake Normal", Get<SpriteRenderer> ("Brake").sprite.name);
	}

	[Fact]
	public void TheCameraFollowsTheCarAndTheArrowPointsToItsParking ()
	{
		Level (1);
		Press (5, -3);
		Program.Wait (2);
		Vector3 car = Find ("Car 1").transform.position, camera = Find ("Outside Camera").transform.position;
		Assert.InRange (car.z - camera.z, 10, 10.2f);
		Assert.Equal (5, camera.y, 2);
		// 26.57 is atan(5 / 10) in degrees, the pitch LookAt gives a camera 5 above and 10 behind
		// its target; the arrow pitch is built the same way from a rise of 3.5 over the distance
		// left to z = 20.
		Assert.Equal (26.57f, Find ("Outside Camera").transform.eulerAngles.x, 1);
		float pitch = Mathf.Rad2Deg * System.MathF.Atan2 (3.5f, 20 - car.z);
		Assert.Equal (pitch, Find ("Car 1 Arrow").transform.eulerAngles.x, 1);
	}
}
