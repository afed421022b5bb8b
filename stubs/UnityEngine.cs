// Stand-in for the Unity engine, which is not on these machines: only the members that the game calls,
// a frame loop (Engine.Frame), axis-aligned box raycasts and a plain wheel step. No rendering, no physics engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Only a null reference gives false here; Unity's operator also gives false for an object
		/// that has been destroyed.
		/// </summary>
		public static implicit operator bool (Object o) => !ReferenceEquals (o, null);
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new ();
		public string tag = "Untagged";
		public List<Component> components = new ();
		public Transform transform;
		bool active = true;
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			all.Add (this);
			transform = (Transform)AddComponent (typeof (Transform));
			foreach (Type t in types)
				AddComponent (t);
		}
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => active = value;
		public Component AddComponent (Type t)
		{
			var c = (Component)Activator.CreateInstance (t);
			c.gameObject = this;
			components.Add (c);
			return c;
		}
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();
		public static GameObject Find (string name) => all.FirstOrDefault (g => g.activeInHierarchy && g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => all.FirstOrDefault (g => g.activeInHierarchy && g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();
		public AudioSource audio => GetComponent<AudioSource> ();
		public Animation animation => GetComponent<Animation> ();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<(string name, IEnumerator routine)> routines = new ();
		public void StartCoroutine (string method) => StartCoroutine ((IEnumerator)Send (method), method);
		public void StartCoroutine (IEnumerator routine, string name = null)
		{
			if (routine.MoveNext ())
				routines.Add ((name, routine));
		}
		public void StopCoroutine (string method) => routines.RemoveAll (r => r.name == method);
		internal object Send (string message, params object[] args) => GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
	}

	public class Transform : Component
	{
		public Transform parent;
		List<Transform> children = new ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 position {
			// The parent's rotation and scale are ignored, so a child keeps a plain offset from
			// its parent; Unity applies both.
			get => parent ? parent.position + localPosition : localPosition;
			set => localPosition = parent ? value - parent.position : value;
		}
		public Vector3 eulerAngles => localRotation.eulerAngles;
		public int childCount => children.Count;
		public Transform GetChild (int i) => children [i];
		public void SetParent (Transform p)
		{
			Vector3 world = position;
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
			position = world;
		}
		public void Rotate (float x, float y, float z) => localRotation = localRotation * Quaternion.Euler (x, y, z);
		public void Rotate (Vector3 angles) => Rotate (angles.x, angles.y, angles.z);
		/// <summary>
		/// Uses only this transform's own local rotation, unlike Unity, which also applies every
		/// parent's rotation.
		/// </summary>
		public Vector3 TransformDirection (Vector3 v) => localRotation * v;
		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			localRotation = Quaternion.Euler (-MathF.Atan2 (d.y, MathF.Sqrt (d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new (0, 1, 0);
		public static Vector3 forward => new (0, 0, 1);
		public float this [int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float f) => new (a.x * f, a.y * f, a.z * f);
		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		Quaternion (N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
		N.Quaternion n => new (x, y, z, w);
		public static Quaternion identity => new (N.Quaternion.Identity);
		public static Quaternion Euler (float x, float y, float z) => new (N.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => new (N.Quaternion.Slerp (a.n, b.n, Math.Clamp (t, 0, 1)));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new (a.n * b.n);
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			N.Vector3 r = N.Vector3.Transform (new N.Vector3 (v.x, v.y, v.z), q.n);
			return new Vector3 (r.X, r.Y, r.Z);
		}
		static float Degrees (float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
		public Vector3 eulerAngles => new (Degrees (MathF.Asin (Math.Clamp (2 * (w * x - y * z), -1, 1))), Degrees (MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Degrees (MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
	}

	public record struct Color (float r, float g, float b, float a)
	{
		public static Color red => new (1, 0, 0, 1);
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
		public static float LerpAngle (float a, float b, float t)
		{
			float delta = ((b - a) % 360 + 360) % 360;
			return a + (delta > 180 ? delta - 360 : delta) * Math.Clamp (t, 0, 1);
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool pressed, released;
		public static Dictionary<string, float> axes = new ();
		/// <summary>
		/// The button argument is ignored, so every button reads the same flag, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => pressed;
		public static bool GetMouseButtonUp (int button) => released;
		public static float GetAxis (string name) => axes.GetValueOrDefault (name);
		/// <summary>
		/// Reads the axis table rather than the keyboard, so a key counts as held while an axis of
		/// that name is non-zero.
		/// </summary>
		public static bool GetKey (string name) => GetAxis (name) != 0;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hit) => Raycast (ray.origin, ray.direction, out hit, float.PositiveInfinity);
		/// <summary>
		/// Only enabled BoxColliders are tested, as axis-aligned boxes that ignore their rotation,
		/// which Unity's box colliders follow; a ray starting inside a box misses it, as in Unity.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit ();
			foreach (BoxCollider box in Engine.Boxes ()) {
				Vector3 p = box.transform.position, half = box.size * 0.5f;
				float near = 0, far = distance;
				bool inside = true;
				for (int i = 0; i < 3; i++) {
					float a = (p [i] - half [i] - origin [i]) / direction [i], b = (p [i] + half [i] - origin [i]) / direction [i];
					near = Math.Max (near, Math.Min (a, b));
					far = Math.Min (far, Math.Max (a, b));
					inside &= Math.Abs (origin [i] - p [i]) <= half [i];
				}
				if (!inside && near <= far && (!hit.collider || near < hit.distance))
					hit = new RaycastHit { collider = box, point = origin + direction * near, distance = near };
			}
			return hit.collider;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.all.Where (g => g.activeInHierarchy && g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c);
		/// <summary>
		/// The screen point is added to the camera position as a world offset and the ray runs
		/// straight along the camera's forward axis, with no projection, unlike Unity.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 point) => new (transform.position + new Vector3 (point.x, point.y, 0), transform.TransformDirection (Vector3.forward));
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { public Vector3 size = new (1, 1, 1); }
	public class WheelCollider : Collider { public float steerAngle, brakeTorque, motorTorque, rpm; }
	public class Collision { public GameObject gameObject; }
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 centerOfMass;
		public float mass = 1;
		internal HashSet<BoxCollider> touching = new ();
	}
	public class AudioSource : Behaviour { public float volume = 1, pitch = 1; }
	public class AnimationState { public float speed = 1; }
	public class Animation : Behaviour
	{
		public string playing;
		AnimationState state = new ();
		public void Play (string clip) => playing = clip;
		/// <summary>
		/// Stops whatever is playing, whatever clip name is given, unlike Unity, which stops only
		/// the named clip.
		/// </summary>
		public void Stop (string clip) => playing = null;
		/// <summary>
		/// Every clip name, even one never added, gets the same shared state; Unity keeps one state
		/// per clip and gives null for an unknown one.
		/// </summary>
		public AnimationState this [string clip] => state;
	}
	public class Sprite : Object { }
	public class SpriteRenderer : Component { public Sprite sprite; public Color color = new (1, 1, 1, 1); }
	public class TextMesh : Component { public string text; }
	public class HideInInspector : Attribute { }
	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds (float seconds) => until = Time.time + seconds;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	public static class Handheld { public static void Vibrate () => Debug.Log ("Vibrate"); }

	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName;
		public static Action<string> loader;
		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
			Debug.Log ("Loaded " + name);
			GameObject.all.Clear ();
			loader?.Invoke (name);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new ();
		public static int GetInt (string key) => values.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => values [key] = value;
		public static void DeleteAll () => values.Clear ();
	}

	public static class Engine
	{
		static IEnumerable<T> Live<T> () => GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToList ();
		internal static IEnumerable<BoxCollider> Boxes () => Live<BoxCollider> ().Where (b => b.enabled);
		static IEnumerable<MonoBehaviour> Scripts () => Live<MonoBehaviour> ().Where (b => b.enabled);

		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Scripts ().Where (b => !b.started)) {
				b.started = true;
				b.Send ("Start");
			}
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour b in Scripts ().Where (b => b.started))
					b.Send (message);
			foreach (MonoBehaviour b in Scripts ())
				foreach (var r in b.routines.ToList ())
					if (!(r.routine.Current is WaitForSeconds w && Time.time < w.until) && !r.routine.MoveNext ())
						b.routines.Remove (r);
			foreach (Rigidbody body in Live<Rigidbody> ().Where (r => !r.isKinematic))
				WheelStep (body);
			Input.pressed = Input.released = false;
		}

		static void WheelStep (Rigidbody body)
		{
			Transform t = body.transform;
			var wheels = Enumerable.Range (0, t.childCount).Select (i => t.GetChild (i).GetComponent<WheelCollider> ()).Where (w => w).ToList ();
			foreach (WheelCollider w in wheels) {
				w.rpm += w.motorTorque * Time.deltaTime;
				float brake = w.brakeTorque * Time.deltaTime;
				w.rpm = w.rpm > 0 ? Math.Max (0, w.rpm - brake) : Math.Min (0, w.rpm + brake);
			}
			if (wheels.Count > 0)
				t.position = t.position + t.TransformDirection (Vector3.forward) * (wheels.Average (w => w.rpm) / 30 * Time.deltaTime);
			BoxCollider box = body.GetComponent<BoxCollider> ();
			foreach (BoxCollider other in box ? Boxes ().Where (o => o.gameObject != body.gameObject) : new BoxCollider[0]) {
				Vector3 d = other.transform.position - t.position, reach = (box.size + other.size) * 0.5f;
				if (Math.Abs (d.x) >= reach.x || Math.Abs (d.y) >= reach.y || Math.Abs (d.z) >= reach.z)
					body.touching.Remove (other);
				else if (body.touching.Add (other))
					foreach (MonoBehaviour s in body.gameObject.components.OfType<MonoBehaviour> ())
						s.Send ("OnCollisionEnter", new Collision { gameObject = other.gameObject });
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text; }
	public class Button : Behaviour
	{
		public Action onClick;
		public void Click ()
		{
			if (enabled && gameObject.activeInHierarchy)
				onClick ();
		}
	}
}
