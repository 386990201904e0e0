// Stand-in for the game engine (UnityEngine, 4.x API), not the engine: only the members that the scripts
// in src/ call, with the engine's life cycle, messages, coroutines and level loading. Nothing is drawn,
// heard or simulated: physics values are kept as plain values, and the host (example/) says what lies
// under the pointer and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { R }
	public enum ForceMode { Force, Impulse }
	public enum PhysicMaterialCombine { Average, Minimum, Maximum }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Magnitude (Vector3 a) => (float)Math.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z);
		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit { public Collider collider; }
	public struct JointSpring { public float spring, targetPosition; }

	public static class Mathf
	{
		public static float Clamp (float value, float min, float max) => Math.Max(min, Math.Min(max, value));
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine(message);
		public static void LogError (object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>
	/// The host sets these; in Unity, Screen.width and Screen.height are read-only properties that
	/// report the real screen.
	/// </summary>
	public static class Screen { public static int width = 1920, height = 1080; }

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary and are lost when the process ends, unlike Unity's
		/// PlayerPrefs, which keep them on disk.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T> (string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		public static float GetFloat (string key, float defaultValue = 0) => Get(key, defaultValue);
		public static int GetInt (string key, int defaultValue = 0) => Get(key, defaultValue);
		public static string GetString (string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetFloat (string key, float value) => values[key] = value;
		public static void SetInt (string key, int value) => values[key] = value;
		public static void SetString (string key, string value) => values[key] = value;
		public static void DeleteAll () => values.Clear();
	}

	public static class AudioListener { public static float volume = 1; }

	/// <summary>The pointer and keys; the host presses them and names the object under the pointer.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static GameObject pointed;
		static GameObject pressed;
		static bool down, up, held;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool GetKeyDown (KeyCode key) => keys.Contains(key);
		/// <summary>
		/// The button index is ignored here, unlike Unity, which reports each mouse button
		/// separately.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => down;
		public static void PressKey (KeyCode key) => keys.Add(key);
		public static void SetMouseButton (bool isDown) { down = isDown && !held; up = held && !isDown; held = isDown; }
		internal static Collider Picked => pointed != null && pointed.activeInHierarchy ? pointed.GetComponents<Collider>().FirstOrDefault(c => c.enabled) : null;

		/// <summary>
		/// Only OnMouseDrag and OnMouseUpAsButton are sent here; Unity also sends OnMouseDown,
		/// OnMouseUp, OnMouseEnter, OnMouseOver and OnMouseExit.
		/// </summary>
		internal static void SendMouseEvents ()
		{
			if (down) pressed = Picked?.gameObject;
			if (pressed == null) return;
			if (held) pressed.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			if (up && Picked?.gameObject == pressed) pressed.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
			if (up) pressed = null;
		}

		internal static void EndFrame () { keys.Clear(); down = up = false; }
	}

	public static class Physics
	{
		/// <summary>
		/// The ray and distance are ignored: the hit is whatever enabled collider the host marks as
		/// pointed, whereas Unity's raycast tests the scene's colliders along the ray.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { collider = Input.Picked };
			return hit.collider != null;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		float wake;
		int frame;
		internal bool Due => Time.time >= wake && frame != Time.frameCount;

		internal bool Step ()
		{
			frame = Time.frameCount;
			if (!body.MoveNext()) return false;
			wake = Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0);
			return true;
		}
	}

	public static class Application
	{
		/// <summary>Each level's builder, registered by the host; LoadLevel builds it again.</summary>
		public static readonly List<Action> levels = new List<Action>();
		public static int loadedLevel { get; private set; }
		internal static bool loading;
		internal static readonly List<Routine> routines = new List<Routine>();
		static int pending = -1;

		public static void LoadLevel (int level) => pending = level;

		static GameObject[] Roots () => GameObject.all.Where(g => g.transform.parent == null).ToArray();

		/// <summary>Destroys every object, kept ones too, as the game ends.</summary>
		public static void Quit ()
		{
			foreach (var g in Roots()) Object.Destroy(g);
		}

		/// <summary>One frame of Time.fixedDeltaTime: mouse events, Start, Update, coroutines, then a level load.</summary>
		public static void Frame ()
		{
			Time.frameCount++;
			// Every frame advances time by exactly fixedDeltaTime times timeScale, unlike Unity,
			// where deltaTime measures the real time the frame took.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.SendMouseEvents();
			var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (var b in behaviours.Where(b => !b.started && b.IsRunning))
			{
				b.started = true;
				b.Invoke("Start", null);
			}
			foreach (var b in behaviours.Where(b => b.IsRunning)) b.Invoke("Update", null);
			foreach (var r in routines.ToArray().Where(r => routines.Contains(r)))
			{
				if (!r.owner.IsRunning || (r.Due && !r.Step())) routines.Remove(r);
			}
			Input.EndFrame();
			if (pending < 0) return;
			foreach (var g in Roots().Where(g => !g.kept)) Object.Destroy(g);
			loadedLevel = pending;
			pending = -1;
			loading = true;
			levels[loadedLevel]();
			loading = false;
			foreach (var g in Roots()) GameObject.Wake(g);
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in the engine, a destroyed object equals null.
		public static bool operator == (Object a, Object b) => IsAlive(a) ? ReferenceEquals(a, b) : !IsAlive(b);
		public static bool operator != (Object a, Object b) => !(a == b);
		static bool IsAlive (Object o) => !(o is null) && !o.destroyed;
		public override bool Equals (object o) => base.Equals(o);
		public override int GetHashCode () => base.GetHashCode();

		public static T[] FindObjectsOfType<T> () where T : Component => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

		public static void DontDestroyOnLoad (Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

		/// <summary>Destroys a game object with its children, or one component; OnDestroy is called.</summary>
		public static void Destroy (Object target)
		{
			// Destruction happens at once here, unlike Unity, which delays it until after the
			// current frame's update loop.
			if (!IsAlive(target)) return;
			target.destroyed = true;
			if (target is GameObject g)
			{
				foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (var c in g.components.ToArray()) Destroy(c);
				g.transform.parent = null;
				GameObject.all.Remove(g);
			}
			else if (target is Component c)
			{
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour b && b.awake) b.Invoke("OnDestroy", null);
			}
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public HingeJoint hingeJoint => GetComponent<HingeJoint>();
		public Collider collider => GetComponent<Collider>();

		public static GameObject Find (string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this, name = name };
			components.Add(c);
			if (!Application.loading) Wake(this);
			return c;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T> () where T : Component => components.OfType<T>().ToArray();
		public bool CompareTag (string tag) => this.tag == tag;

		public void SetActive (bool value)
		{
			// No OnEnable or OnDisable is sent here, unlike Unity, which sends them when a script
			// becomes active or inactive.
			activeSelf = value;
			if (value) Wake(this);
		}

		/// <summary>Awake for each script that has just become active in the hierarchy.</summary>
		internal static void Wake (GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var b in g.GetComponents<MonoBehaviour>().Where(b => !b.awake))
			{
				b.awake = true;
				if (!g.destroyed) b.Invoke("Awake", null);
			}
			foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject);
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!GetComponents<MonoBehaviour>().Select(b => b.Invoke(methodName, value)).ToArray().Contains(true) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage (string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void BroadcastMessage (string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, options);
			foreach (var child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, options);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
		public T[] GetComponents<T> () where T : Component => gameObject.GetComponents<T>();
		public bool CompareTag (string tag) => gameObject.CompareTag(tag);
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
		public void BroadcastMessage (string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, options);
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;
		internal bool IsRunning => !destroyed && gameObject.activeInHierarchy;

		/// <summary>Calls the named method, private ones too, with the value where it takes one.</summary>
		internal bool Invoke (string methodName, object value)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return m != null;
		}

		public void StartCoroutine (IEnumerator routine)
		{
			var r = new Routine { owner = this, body = routine };
			if (r.Step()) Application.routines.Add(r);
		}

		public void StopAllCoroutines () => Application.routines.RemoveAll(r => r.owner == this);
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition, eulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Positions just add up the chain of local offsets, ignoring the rotation and scale
			// that Unity's parent transforms apply.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void Rotate (float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
		public IEnumerator GetEnumerator () => children.ToArray().GetEnumerator();
	}

	/// <summary>Orthographic; the aspect is the screen's.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => GameObject.all.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint (Vector3 p) => transform.position + new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize);

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			var d = p - transform.position;
			// The z of the result is 0 here; Unity returns the point's distance from the camera in
			// z.
			return new Vector3((d.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (d.y / orthographicSize + 1) / 2 * Screen.height);
		}

		public Ray ScreenPointToRay (Vector3 p) => new Ray { origin = ScreenToWorldPoint(p), direction = new Vector3(0, 0, 1) };
	}

	public class Material : Object { }
	public class Mesh : Object { }
	public class Texture2D : Object { }
	public class AudioClip : Object { }
	public class AnimationClip : Object { }
	public class PhysicMaterial : Object
	{
		public float staticFriction = 1, dynamicFriction = 1;
		public PhysicMaterialCombine frictionCombine;
	}

	public class Collision { }
	public class Renderer : Component { public Material material; }
	public class MeshFilter : Component { public Mesh mesh; }
	public class TextMesh : Component { public string text = ""; }
	public class HingeJoint : Component { public JointSpring spring; }
	public class FixedJoint : Component { }
	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material;
	}
	public class BoxCollider : Collider { }

	/// <summary>Forces are summed in addedForce; nothing moves.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 addedForce;
		/// <summary>
		/// The mode is ignored and the vector is summed as given, whereas Unity turns it by the
		/// body's rotation and applies it according to the mode.
		/// </summary>
		public void AddRelativeForce (float x, float y, float z, ForceMode mode = ForceMode.Force) => addedForce += new Vector3(x, y, z);
	}

	public class Animator : Component
	{
		public string trigger;
		public void SetTrigger (string name) => trigger = name;
	}

	public class Animation : Component
	{
		public AnimationClip clip;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true once set, here and in AudioSource, unlike Unity, where it turns
		/// false when the clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;
		public void Play () => isPlaying = true;
	}
}
