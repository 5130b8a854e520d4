// Stand-in for the Unity engine, which can't be had here: the scene's objects, a player loop that
// sends the scripts their messages, plain physics, a pinhole camera, touch input, PlayerPrefs and
// the Android bridge. As the renderer's stand-in it writes a line to standard output for each
// change that a player would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class GameObject {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		private bool active = true, drawn = true;
		public string name;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag (string tag) => this.tag == tag;

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity, which sends them
		/// to the object's scripts.
		/// </summary>
		public void SetActive (bool value) => active = value;

		// Shown or hidden as the frame ends, with where it is when it can be aimed at.
		internal void Draw () {
			if (drawn == active) return;
			drawn = active;
			bool seen = GetComponent<Collider> () != null || GetComponent<MeshRenderer> () != null;
			PlayerLoop.Show (name + (!active ? " hidden" : seen ? " shown at " + transform.position : " shown"));
		}

		public Component AddComponent (Type type) {
			var part = (Component)Activator.CreateInstance (type);
			part.gameObject = this;
			components.Add (part);
			return part;
		}
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		public Component GetComponent (Type type) => components.FirstOrDefault (type.IsInstanceOfType);
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () where T : class =>
			GetComponent<T> () ?? all.Where (g => g.transform.parent == transform).Select (g => g.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		public static GameObject FindGameObjectWithTag (string tag) => all.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		// Sets a value that the player sees, with a line when it changes.
		protected void Set<T> (ref T field, T value, string what) {
			if (!Equals (field, value)) PlayerLoop.Show (gameObject.name + " " + what + ": " + value);
			field = value;
		}
	}

	public class Behaviour : Component {
		private bool on = true;
		public bool enabled { get => on; set => Set (ref on, value, "enabled"); }
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) PlayerLoop.routines.Add ((this, routine));
		}
		/// <summary>
		/// The clone gets only a Transform, unlike Unity, which copies the original's components
		/// and children.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var clone = new GameObject (original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			PlayerLoop.Show (clone.name + " shown at " + position);
			return clone;
		}
		/// <summary>
		/// Hides and drops the object at once, unlike Unity, which destroys it only after the
		/// current frame's updates.
		/// </summary>
		public static void Destroy (GameObject target) {
			target.SetActive (false);
			target.Draw ();
			GameObject.all.Remove (target);
		}
	}

	// Position follows the parent's; rotation and scale are the object's own.
	public class Transform : Component {
		/// <summary>
		/// A plain field: setting it keeps localPosition, so the world position shifts, unlike
		/// Unity's parent property, which keeps the world position.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
	}

	// Runs one frame of 0.02 s a call, sending the scripts' messages by name as Unity does.
	public static class PlayerLoop {
		public static bool quit;
		internal static List<(MonoBehaviour script, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)> ();
		private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();

		public static void Reset () {
			GameObject.all.Clear ();
			routines.Clear ();
			started.Clear ();
			quit = false;
		}

		internal static void Show (string line) => Console.WriteLine (line);
		internal static void Send (Component target, string message, params object[] args) =>
			target.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);
		private static bool Live (MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;

		public static void Frame () {
			if (quit) return;
			var scripts = GameObject.all.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			// No Awake or OnEnable is ever sent, unlike Unity; a new script's Start comes in the
			// same frame as its first Update.
			foreach (var s in scripts) if (Live (s) && started.Add (s)) Send (s, "Start");
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it as often as its
			// fixed timestep needs, possibly zero or several times in one frame.
			foreach (var s in scripts) if (Live (s) && started.Contains (s)) Send (s, "FixedUpdate");
			Physics.Step ();
			foreach (var s in scripts) if (Live (s) && started.Contains (s)) Send (s, "Update");
			foreach (var r in routines.ToList ()) {
				if (!Live (r.script)) routines.Remove (r);
				else if (r.routine.Current is WaitForSeconds wait && (wait.left -= Time.deltaTime) > 0.001f) continue;
				else if (!r.routine.MoveNext ()) routines.Remove (r);
			}
			Render ();
		}

		public static void Render () {
			foreach (var g in GameObject.all.ToList ()) g.Draw ();
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)Math.Sqrt (Dot (this, this));
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float k) => new Vector3 (a.x * k, a.y * k, a.z * k);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 MoveTowards (Vector3 from, Vector3 to, float step) {
			float gap = (to - from).magnitude;
			return gap <= step ? to : from + (to - from) * (step / gap);
		}
		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	// Held as Euler angles in degrees, turned in Unity's order: z, then x, then y.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion ();

		public static Quaternion LookRotation (Vector3 forward) => new Quaternion {
			eulerAngles = new Vector3 (Degrees (-Math.Asin (forward.y / forward.magnitude)), Degrees (Math.Atan2 (forward.x, forward.z)), 0)
		};
		private static float Degrees (double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
		private static double Radians (float degrees) => degrees * Math.PI / 180;

		private static Vector3 AboutX (Vector3 v, double a) => new Vector3 (v.x, (float)(v.y * Math.Cos (a) - v.z * Math.Sin (a)), (float)(v.y * Math.Sin (a) + v.z * Math.Cos (a)));
		private static Vector3 AboutY (Vector3 v, double a) => new Vector3 ((float)(v.x * Math.Cos (a) + v.z * Math.Sin (a)), v.y, (float)(v.z * Math.Cos (a) - v.x * Math.Sin (a)));
		private static Vector3 AboutZ (Vector3 v, double a) => new Vector3 ((float)(v.x * Math.Cos (a) - v.y * Math.Sin (a)), (float)(v.x * Math.Sin (a) + v.y * Math.Cos (a)), v.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) =>
			AboutY (AboutX (AboutZ (v, Radians (q.eulerAngles.z)), Radians (q.eulerAngles.x)), Radians (q.eulerAngles.y));
		internal Vector3 Undo (Vector3 v) =>
			AboutZ (AboutX (AboutY (v, -Radians (eulerAngles.y)), -Radians (eulerAngles.x)), -Radians (eulerAngles.z));
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString () => $"RGBA({r}, {g}, {b}, {a})";
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs (f);
	}

	public static class Random {
		private static System.Random source = new System.Random ();
		public static void InitState (int seed) => source = new System.Random (seed);
		// Both ends included.
		public static float Range (float min, float max) => min + (max - min) * source.Next () / (float)(int.MaxValue - 1);
		// The maximum excluded.
		public static int Range (int min, int max) => source.Next (min, max);
	}

	public static class Time {
		/// <summary>
		/// A fixed step, unlike Unity, where it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
	}

	public class WaitForSeconds {
		internal float left;
		public WaitForSeconds (float seconds) { left = seconds; }
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// The start sets the touches and the keys pressed for each frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static List<string> keys = new List<string> ();
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches [index];
		public static bool GetButtonDown (string button) => keys.Contains (button);
		public static bool GetKey (KeyCode key) => keys.Contains (key.ToString ());
	}

	public class Collider : Component { }

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;

		// An impulse on a body of mass 1, turned from the body's axes into the world's.
		public void AddRelativeForce (float x, float y, float z, ForceMode mode) {
			// The mode argument is ignored and the mass is taken as 1; Unity's Impulse divides by
			// the body's real mass.
			velocity = velocity + transform.rotation * new Vector3 (x, y, z);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction * (1 / direction.magnitude);
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		private static List<SphereCollider> Colliders () =>
			GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<SphereCollider> ()).ToList ();

		// The nearest active collider in front of the ray.
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit ();
			float nearest = float.MaxValue;
			foreach (var c in Colliders ()) {
				Vector3 toCentre = c.transform.position - ray.origin;
				float along = Vector3.Dot (toCentre, ray.direction);
				float inside = c.radius * c.radius - (Vector3.Dot (toCentre, toCentre) - along * along);
				float distance = along - (float)Math.Sqrt (inside);
				if (inside >= 0 && distance >= 0 && distance < nearest) {
					nearest = distance;
					hit.transform = c.transform;
				}
			}
			return hit.transform != null;
		}

		// Moves the bodies that aren't kinematic and tells each of them which colliders it has come to overlap.
		internal static void Step () {
			var now = new HashSet<(Collider, Collider)> ();
			foreach (var body in GameObject.all.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Rigidbody> ()).Where (b => b != null).ToList ()) {
				if (body.isKinematic) {
					body.velocity = new Vector3 ();
					continue;
				}
				if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
				var own = body.GetComponent<SphereCollider> ();
				foreach (var other in Colliders ()) {
					if (other == own || (other.transform.position - own.transform.position).magnitude >= own.radius + other.radius) continue;
					if (now.Add ((own, other)) && !touching.Contains ((own, other)))
						foreach (var script in body.gameObject.components.OfType<MonoBehaviour> ().ToList ()) PlayerLoop.Send (script, "OnTriggerEnter", other);
				}
			}
			touching = now;
		}
	}

	// A pinhole camera on its transform: a 1080x1920 portrait screen and a 60 degree vertical field.
	public class Camera : Behaviour {
		private const float focal = 960 / 0.57735027f;

		public static Camera main => GameObject.all.Where (g => g.activeInHierarchy && g.CompareTag ("MainCamera"))
			.Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null);

		public Ray ScreenPointToRay (Vector2 point) =>
			new Ray (transform.position, transform.rotation * new Vector3 ((point.x - 540) / focal, (point.y - 960) / focal, 1));

		public Vector3 WorldToScreenPoint (Vector3 point) {
			Vector3 seen = transform.rotation.Undo (point - transform.position);
			return new Vector3 (540 + focal * seen.x / seen.z, 960 + focal * seen.y / seen.z, seen.z);
		}
	}

	// Kept in a file that the start names, written on each Set.
	public static class PlayerPrefs {
		private static Dictionary<string, string> values = new Dictionary<string, string> ();
		private static string file;

		public static void Load (string path) {
			file = path;
			values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('\t', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
		}
		public static string GetString (string key) => values.TryGetValue (key, out string value) ? value : "";
		public static int GetInt (string key) => int.TryParse (GetString (key), out int value) ? value : 0;
		public static void SetInt (string key, int value) => SetString (key, value.ToString ());
		public static void SetString (string key, string value) {
			values [key] = value;
			File.WriteAllLines (file, values.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public static class Application {
		public static void Quit () {
			PlayerLoop.quit = true;
			PlayerLoop.Show ("quit");
		}
		public static void OpenURL (string url) => PlayerLoop.Show ("opened " + url);
	}

	// The Android bridge: an object records the calls made on it, and the activity shows the intents it starts.
	public class AndroidJavaObject {
		private List<string> calls = new List<string> ();
		public AndroidJavaObject (string className) { }

		public T Call<T> (string method, params object[] args) {
			calls.Add (method + "(" + string.Join (", ", args) + ")");
			// Returns this object whatever T is, unlike Unity's bridge, which calls the Java
			// method and returns its result.
			return (T)(object)this;
		}
		public void Call (string method, params object[] args) {
			if (method == "startActivity") PlayerLoop.Show ("intent started: " + args [0]);
		}
		public override string ToString () => string.Join (" ", calls);
	}

	public class AndroidJavaClass : AndroidJavaObject {
		private static Dictionary<string, string> statics = new Dictionary<string, string> {
			["ACTION_SEND"] = "android.intent.action.SEND",
			["EXTRA_SUBJECT"] = "android.intent.extra.SUBJECT",
			["EXTRA_TEXT"] = "android.intent.extra.TEXT"
		};
		public AndroidJavaClass (string className) : base (className) { }
		public T GetStatic<T> (string field) =>
			(T)(field == "currentActivity" ? new AndroidJavaObject ("com.unity3d.player.UnityPlayerActivity") : (object)statics [field]);
	}

	public class Animator : Behaviour {
		private Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) {
			if (bools.GetValueOrDefault (name) != value) PlayerLoop.Show (gameObject.name + " " + name + ": " + value);
			bools [name] = value;
		}
	}

	public class Animation : Behaviour { }

	public class AudioSource : Behaviour {
		/// <summary>
		/// Plays no sound, unlike Unity.
		/// </summary>
		public void Play () { }
	}

	public class Texture {
		public string name;
	}

	public class Material {
		public Texture mainTexture;
	}

	public class MeshRenderer : Component {
		public Material material = new Material ();
	}

	// A blank placeholder named after its slot.
	public class Sprite {
		public string name;
		public Texture texture;
		public Sprite (string name) {
			this.name = name;
			texture = new Texture { name = name };
		}
		public override string ToString () => name;
	}

	/// <summary>
	/// A plain class held by Image, unlike Unity, where RectTransform is a Transform component on
	/// the object.
	/// </summary>
	public class RectTransform {
		public Vector2 sizeDelta;
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		private string shown;
		private Color tint;
		public string text { get => shown; set => Set (ref shown, value, "text"); }
		public Color color { get => tint; set => Set (ref tint, value, "color"); }
	}

	public class Image : Behaviour {
		private Sprite shown;
		public Color color;
		public bool raycastTarget = true;
		public RectTransform rectTransform = new RectTransform ();
		public Sprite sprite { get => shown; set => Set (ref shown, value, "sprite"); }
	}

	public class Button : Behaviour {
		private bool on = true;
		public bool interactable { get => on; set => Set (ref on, value, "interactable"); }
		public Image image => GetComponent<Image> ();
	}
}
