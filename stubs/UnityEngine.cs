// Stand-in for the Unity engine: the members the game's scripts call, and the host's side (scenes, frames, input) that example/ and tests/ drive. No rendering, physics or audio output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || ((a is null || a.destroyed) && (b is null || b.destroyed)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>Copies the original's whole GameObject tree; references into the tree point at the copies.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			CopyTree(root, null, map);
			((GameObject)map[root]).name = root.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (!(pair.Key is Component)) continue;
				// Only public instance fields are copied, and a list or array is shared with the
				// original. Unity also copies serialized private fields and gives the copy its own
				// arrays and lists.
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = f.GetValue(pair.Key);
					Object copy;
					if (value is Object o && map.TryGetValue(o, out copy)) value = copy;
					f.SetValue(pair.Value, value);
				}
			}
			foreach (Object o in map.Values.ToList()) {
				// Awake runs on every copied MonoBehaviour here, inactive objects included,
				// whereas Unity runs it only on active objects.
				if (o is MonoBehaviour m) m.Call("Awake");
			}
			return map[original];
		}

		static void CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.SetActive(source.activeSelf);
			go.transform.parent = parent;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1)) {
				map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, go.transform, map);
			}
		}

		/// <summary>The object and its children leave the scene at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			// Only a GameObject is accepted here, and a component throws on the cast, whereas
			// Unity's Destroy removes just that component.
			Host.doomed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			((GameObject)obj).keep = true;
		}

		public static T[] FindObjectsOfType<T>()
		{
			return Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Attach(new Transform());
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool active) { activeSelf = active; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>Runs Awake at once, except while the host builds a scene: then it runs once the fields are set.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = (T)Attach(new T());
			if (!Host.building && c is MonoBehaviour m) m.Call("Awake");
			return c;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Calls a message method such as Awake, Start or Update, private or inherited.</summary>
		internal void Call(string method)
		{
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
	}

	public enum Space { World }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			// Setting the parent keeps localPosition, so the world position moves, whereas Unity's
			// parent setter keeps the world position.
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			// Only the parents' local positions are added; their rotation and scale are ignored,
			// unlike in Unity.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// The angle is added straight to the Euler angles and the space argument is ignored, with
		/// no quaternion math as Unity uses.
		/// </summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { eulerAngles = eulerAngles + axis * angle; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Reads the input that the host set for the current frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool GetKeyDown(KeyCode key) { return Host.key == key; }
		/// <summary>
		/// The button number is ignored and any button counts, whereas Unity reports only the
		/// button asked for.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return Host.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return Host.mouseUp; }
		public static int touchCount { get { return Host.touches.Length; } }
		public static Touch GetTouch(int index) { return Host.touches[index]; }
	}

	/// <summary>Screen and world are the same plane here.</summary>
	public class Camera
	{
		public static Camera main = new Camera();
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class Debug
	{
		public static bool isDebugBuild;
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int loadedLevel;
		public static string loadedLevelName;
		public static string openedURL;
		public static bool quitRequested;

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); openedURL = url; }
		public static void Quit() { Debug.Log("Quit"); quitRequested = true; }
		public static void LoadLevel(string name) { Host.pending = name; }
		public static void LoadLevel(int index) { Host.pending = Host.scenes[index]; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop and mute changes nothing, whereas in Unity isPlaying
		/// turns false once a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Debug.Log("PlayOneShot " + clip.name); }
	}

	public class Texture : Object { }
	public class Material : Object { public Texture mainTexture; }
	public class Renderer : Component { public Material material; }

	/// <summary>The art is not here: an asset is a blank placeholder named as the file of its path.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load<Texture>(path); }
		/// <summary>
		/// Any path gives a new blank asset, whereas Unity returns null for a path with no asset.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new() { return new T { name = path.Substring(path.LastIndexOf('/') + 1) }; }
	}

	public class HideInInspectorAttribute : Attribute { }

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save() { }
		public static void DeleteAll() { values.Clear(); }
	}

	/// <summary>
	/// The host's side, used by example/ and tests/: the scene list and its builder, prefabs, input
	/// for the next frame, and the frame step.
	/// </summary>
	public static class Host
	{
		public static string[] scenes;
		public static Action<string> builder;
		public static float frameTime = 1f / 30f;
		public static KeyCode key;
		public static bool mouseDown, mouseUp;
		public static Touch[] touches = new Touch[0];
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static bool building;
		internal static string pending;
		internal static List<GameObject> doomed = new List<GameObject>();

		/// <summary>Keeps the object out of the scene, to be instantiated by name.</summary>
		public static GameObject Prefab(GameObject go)
		{
			Remove(go);
			prefabs[go.name] = go;
			return go;
		}

		/// <summary>Destroys every object not kept, builds the scene, then wakes its objects.</summary>
		public static void Load(string name)
		{
			foreach (GameObject go in objects.ToList()) {
				if (!Root(go).keep) Kill(go);
			}
			prefabs.Clear();
			Application.loadedLevel = Array.IndexOf(scenes, name);
			Application.loadedLevelName = name;
			int before = objects.Count;
			building = true;
			builder(name);
			building = false;
			foreach (GameObject go in objects.Skip(before).ToList()) {
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>()) m.Call("Awake");
			}
		}

		public static void Step()
		{
			Time.deltaTime = frameTime;
			List<MonoBehaviour> live = objects.Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();
			foreach (MonoBehaviour m in live) {
				if (!m.started) {
					m.started = true;
					m.Call("Start");
				}
			}
			foreach (MonoBehaviour m in live) {
				if (m.enabled && !m.destroyed) m.Call("Update");
			}
			key = KeyCode.None;
			mouseDown = mouseUp = false;
			touches = new Touch[0];
			foreach (GameObject go in doomed.ToList()) Kill(go);
			doomed.Clear();
			if (pending != null) {
				string name = pending;
				pending = null;
				Load(name);
			}
		}

		/// <summary>Empties the scene, kept objects too, and the saved settings.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) Kill(go);
			doomed.Clear();
			pending = null;
			PlayerPrefs.DeleteAll();
			Application.openedURL = null;
			Application.quitRequested = false;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Debug.isDebugBuild = false;
		}

		static GameObject Root(GameObject go)
		{
			return go.transform.parent == null ? go : Root(go.transform.parent.gameObject);
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Kill(child.gameObject);
		}

		static void Remove(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Remove(child.gameObject);
		}
	}
}
