// Stand-in for the Unity engine (UnityEngine), which can't run here: only the members that src/
// calls, doing their work plainly, and Engine, the host's side of it (scenes, frames, input).
// Nothing is drawn; sounds, links and Quit print a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2(-a.x, -a.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public void Set (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Color {
		public float r, g, b, a;
		public static Color green { get { return new Color { g = 1, a = 1 }; } }
	}

	public struct LayerMask { }

	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }

	public class ExecuteInEditMode : Attribute { }

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static int Clamp (int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
		public static float Clamp (float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static float Repeat (float t, float length) { return t - (float)Math.Floor(t / length) * length; }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
	}

	public static class Random {
		// Seeded, so that a run repeats.
		static readonly System.Random random = new System.Random(0);
		public static int Range (int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// Never returns max, since NextDouble is below 1. Unity's float Random.Range can return
		/// max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time {
		// One frame is 1/50 s, the fixed step too.
		public static float timeScale = 1;
		public static float deltaTime { get { return 0.02f * timeScale; } }
		internal static double time;
	}

	public enum KeyCode { Escape, W, S, F1, F2, F3, F4 }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		// Set by the host: keys held, keys down this frame only, touches.
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static bool GetKey (KeyCode key) { return held.Contains(key) || down.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches[index]; }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Prefs live in a key=value text file beside the build, not in Unity's per-platform store.
		/// </summary>
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				return values ??= File.Exists(file)
					? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
					: new Dictionary<string, string>();
			}
		}

		public static int GetInt (string key, int defaultValue) { return Values.ContainsKey(key) ? int.Parse(Values[key]) : defaultValue; }
		public static string GetString (string key, string defaultValue) { return Values.ContainsKey(key) ? Values[key] : defaultValue; }
		public static void SetInt (string key, int value) { Values[key] = value.ToString(); }
		public static void SetString (string key, string value) { Values[key] = value; }
		public static void DeleteAll () { Values.Clear(); Save(); }
		public static void Save () { File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value)); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool runInBackground;
		public static string loadedLevelName;
		public static int levelCount { get { return Engine.scenes.Count; } }

		public static void LoadLevel (string name) { LoadLevel(Engine.scenes.FindIndex(scene => scene.Key == name)); }

		public static void LoadLevel (int index) {
			if (index < 0 || index >= levelCount) Debug.LogError("Scene " + index + " couldn't be loaded");
			else Engine.next = index;
		}

		public static void OpenURL (string url) { Console.WriteLine("OpenURL " + url); }

		public static void Quit () {
			Console.WriteLine("Quit");
			Engine.quit = true;
		}
	}

	public static class Screen {
		/// <summary>
		/// These are plain writable fields so the host can set them. In Unity, width and height are
		/// read-only properties.
		/// </summary>
		public static int width = 1280, height = 720, sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing here. Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	public static class Resources {
		// Reads src/Resources, copied beside the build; a text file of any extension is a TextAsset.
		public static Object Load (string path) {
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Removes the object at once and sends OnDestroy immediately. Unity defers the actual
		/// destruction until after the current Update loop.
		/// </summary>
		public static void Destroy (Object obj) {
			var component = obj as Component;
			if (component != null) {
				component.gameObject.components.Remove(component);
				Engine.Gone(component);
				return;
			}
			var go = (GameObject)obj;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			else Engine.roots.Remove(go);
			foreach (var part in Engine.Tree(go, false).SelectMany(g => g.components).ToList()) Engine.Gone(part);
		}

		public static void DontDestroyOnLoad (Object target) { ((target as Component)?.gameObject ?? (GameObject)target).keep = true; }

		public static T FindObjectOfType<T> () where T : Object { return Engine.Live().OfType<T>().FirstOrDefault(); }

		// Copies the object with its children and components; references inside the copy point at the copy.
		public static T Instantiate<T> (T original) where T : Object {
			// MemberwiseClone copies every field, private ones included, while Unity's Instantiate
			// copies only serialized fields. Only Object fields, Object arrays and Transform lists
			// are remapped into the copy.
			var map = new Dictionary<Object, Object>();
			var root = Copy((original as Component)?.gameObject ?? original as GameObject, map);
			root.name += "(Clone)";
			foreach (var copy in map.Values) {
				for (var type = copy.GetType(); type != null; type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						var value = field.GetValue(copy);
						if (value is Object item && map.ContainsKey(item)) field.SetValue(copy, map[item]);
						else if (value is Object[] array) {
							var items = (Object[])array.Clone();
							for (int i = 0; i < items.Length; i++) if (items[i] != null && map.ContainsKey(items[i])) items[i] = map[items[i]];
							field.SetValue(copy, items);
						}
						else if (value is List<Transform> list) field.SetValue(copy, list.Select(item => (Transform)map[item]).ToList());
					}
				(copy as Component)?.Copied();
			}
			root.transform.parent = null;
			Engine.roots.Add(root);
			Engine.Wake(root);
			return (T)map[original];
		}

		static GameObject Copy (GameObject go, Dictionary<Object, Object> map) {
			var copy = (GameObject)go.MemberwiseClone();
			map[go] = copy;
			copy.components = go.components.Select(component => {
				var part = (Component)component.MemberwiseClone();
				part.awoken = part.started = false;
				return (Component)(map[component] = part);
			}).ToList();
			foreach (var child in go.transform.children) Copy(child.gameObject, map);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool keep;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.roots.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		// Active here and in every parent, and in the scene (a prefab is not).
		internal bool Active {
			get { return activeSelf && (transform.parent != null ? transform.parent.gameObject.Active : Engine.roots.Contains(this)); }
		}

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive (bool value) {
			if (activeSelf == value) return;
			activeSelf = value;
			if (value) Engine.Wake(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			if (transform != null) Engine.Wake(new List<Component> { component });
			return component;
		}

		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Scene().FirstOrDefault(go => go.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		/// <summary>
		/// Searches inactive children too. Unity's GetComponentInChildren() skips inactive objects
		/// unless includeInactive is true.
		/// </summary>
		public T GetComponentInChildren<T> () { return Engine.Tree(gameObject, false).SelectMany(go => go.components).OfType<T>().FirstOrDefault(); }
		internal virtual void Copied () { }
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition, eulerAngles, localScale = Vector3.one;
		public Transform parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			// Parents only offset the position: their rotation and scale are ignored, unlike
			// Unity's world position.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform newParent, bool worldPositionStays) {
			var world = position;
			if (parent != null) parent.children.Remove(this); else Engine.roots.Remove(gameObject);
			parent = newParent;
			if (parent != null) parent.children.Add(this); else Engine.roots.Add(gameObject);
			if (worldPositionStays) position = world;
		}

		// Moves in local space: the offset is turned by the rotation about y.
		public void Translate (Vector3 translation) {
			double angle = eulerAngles.y * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
			position += new Vector3((float)(translation.x * cos + translation.z * sin), translation.y, (float)(translation.z * cos - translation.x * sin));
		}

		public IEnumerator GetEnumerator () { return children.GetEnumerator(); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (value && awoken && gameObject.Active) Engine.Send(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) { Engine.Step(this, routine); }
	}

	public class Camera : Behaviour {
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
	}

	public class Material {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public Material sharedMaterial = new Material();
	}

	public class Collider : Component {
		public float radius = 0.5f;
	}

	public class Rigidbody : Component { }

	public class Animator : Behaviour {
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetInteger (string name, int value) { integers[name] = value; }
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class TextAsset : Object {
		public string text;
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) { Console.WriteLine("PlayOneShot " + clip.name); }
	}

	// Walks its object straight to the destination at its speed, stopping within stoppingDistance.
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, stoppingDistance;
		Vector3? destination;

		public bool SetDestination (Vector3 target) {
			destination = target;
			// Always returns true. Unity's SetDestination returns false when the request fails.
			return true;
		}

		void Update () {
			if (destination == null) return;
			var way = destination.Value - transform.position;
			float left = way.magnitude, step = speed * Time.deltaTime;
			if (left > stoppingDistance) transform.position += way * Math.Min(1, step / left);
		}
	}

	// The host's side: scenes, frames, and the messages that Unity sends to scripts.
	public static class Engine {
		public static readonly List<GameObject> roots = new List<GameObject>();
		public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		public static bool quit;
		internal static int next = -1;
		static bool building;
		static int frame;
		static readonly List<(MonoBehaviour owner, IEnumerator routine, double resume, int frame)> routines = new List<(MonoBehaviour, IEnumerator, double, int)>();
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void AddScene (string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		// A prefab is kept out of the scene: it gets no messages and is found by no search.
		public static void Prefab (GameObject go) { roots.Remove(go); }

		public static void Reset () {
			roots.Clear();
			scenes.Clear();
			routines.Clear();
			Input.held.Clear();
			Input.down.Clear();
			Input.touches.Clear();
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.axes.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Screen.width = 1280;
			Screen.height = 720;
			Time.timeScale = 1;
			quit = false;
			next = -1;
		}

		public static IEnumerable<GameObject> Tree (GameObject go, bool activeOnly) {
			if (activeOnly && !go.activeSelf) return Enumerable.Empty<GameObject>();
			return new[] { go }.Concat(go.transform.children.SelectMany(child => Tree(child.gameObject, activeOnly)));
		}

		// The active objects of the scene, parents first.
		public static IEnumerable<GameObject> Scene () { return roots.ToList().SelectMany(go => Tree(go, true)); }

		// Components that get messages: on active objects and, for behaviours, enabled.
		internal static IEnumerable<Component> Live () {
			return Scene().SelectMany(go => go.components).Where(Enabled);
		}

		static bool Present (Component c) { return c.gameObject.Active && c.gameObject.components.Contains(c); }

		static bool Enabled (Component c) { return !(c is Behaviour) || ((Behaviour)c).enabled; }

		static bool Alive (Component c) { return Present(c) && Enabled(c); }

		internal static void Send (Component c, string message, params object[] args) {
			var key = (c.GetType(), message);
			if (!methods.ContainsKey(key)) methods[key] = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			methods[key]?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// Awake once, then OnEnable, for the components of an object that has become active.
		internal static void Wake (GameObject go) { Wake(Tree(go, true).SelectMany(g => g.components).ToList()); }

		internal static void Wake (List<Component> parts) {
			if (building) return;
			foreach (var part in parts.Where(Present)) {
				if (!part.awoken) {
					part.awoken = true;
					Send(part, "Awake");
				}
				if (part is Behaviour && Alive(part)) Send(part, "OnEnable");
			}
		}

		internal static void Gone (Component c) {
			if (c.awoken) Send(c, "OnDestroy");
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
		}

		public static void Frame () {
			frame++;
			var live = Live().ToList();
			foreach (var c in live) if (!c.started && Alive(c)) { c.started = true; Send(c, "Start"); }
			foreach (var c in live) if (Alive(c)) Send(c, "FixedUpdate");
			var colliders = live.OfType<Collider>().ToList();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!Present(a) || !Present(b)) continue;
					// Any two colliders within their summed radii trigger, with no Rigidbody or
					// isTrigger needed. Moving apart only forgets the pair: no OnTriggerExit is
					// sent, unlike Unity.
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) contacts.Remove((a, b));
					else if (contacts.Add((a, b))) {
						foreach (var c in a.gameObject.components.ToList()) if (Alive(c)) Send(c, "OnTriggerEnter", b);
						foreach (var c in b.gameObject.components.ToList()) if (Alive(c)) Send(c, "OnTriggerEnter", a);
					}
				}
			foreach (var c in live) if (Alive(c)) Send(c, "Update");
			foreach (var r in routines.ToList()) {
				if (!r.owner.gameObject.Active) routines.Remove(r);
				else if (r.frame < frame && Time.time >= r.resume) {
					routines.Remove(r);
					Step(r.owner, r.routine);
				}
			}
			foreach (var c in live) if (Alive(c)) Send(c, "LateUpdate");
			Input.down.Clear();
			for (int i = 0; i < Input.touches.Count; i++) Input.touches[i] = new Touch { phase = TouchPhase.Moved, position = Input.touches[i].position };
			Time.time += Time.deltaTime;
			if (next >= 0) Load();
		}

		// Loads the scene asked for: all but DontDestroyOnLoad objects go, then the scene is built
		// and woken as a whole, so that its builder sets every field before Awake.
		static void Load () {
			var scene = scenes[next];
			next = -1;
			foreach (var go in roots.ToList()) if (!go.keep) Object.Destroy(go);
			Application.loadedLevelName = scene.Key;
			var before = roots.ToList();
			building = true;
			scene.Value();
			building = false;
			foreach (var go in roots.Except(before).ToList()) Wake(go);
		}
	}
}
