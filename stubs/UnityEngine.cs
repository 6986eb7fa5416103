// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members that the
// game's scripts call, plus Engine, the stand-in-only entry that plays a scene for the start and
// the tests (frames on the engine's own clock, clicks, keys, scene loading). No renderer, no device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool live, destroyed;
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.roots.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);
		public Collider collider => GetComponent<Collider>();

		public void SetActive(bool value)
		{
			activeSelf = value;
			Transform parent = transform.parent;
			if (value && !live && !Engine.building && !destroyed && (parent == null ? Engine.roots.Contains(this) : parent.gameObject.live))
				Engine.Activate(this);
			else if (!value && live)
				Engine.Deactivate(this);
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(behaviour, methodName, value);
		}

		public static GameObject Find(string name) => Engine.All().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else Engine.roots.Add(gameObject);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only direct children whose name matches exactly are searched, unlike Unity's
		/// Transform.Find, which also takes a slash-separated path to reach deeper descendants.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: setting it runs neither OnEnable nor OnDisable, unlike
		/// Unity, where toggling a script's enabled sends those messages; Frame, Click and Activate
		/// just skip scripts while it is false.
		/// </summary>
		public bool enabled = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { owner = this, routine = routine };
			Engine.routines.Add(r);
			Engine.Step(r);
			return new Coroutine();
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary for the process and Engine.Start clears them,
		/// whereas Unity's PlayerPrefs are saved on the device and survive between runs.
		/// </summary>
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
	}

	public static class Application
	{
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BoladaMix")).FullName;
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 480 by 800 and never changed by the stub, where Unity reports the size of the
		/// actual screen or window.
		/// </summary>
		public static int width = 480, height = 800;
		public static int sleepTimeout = -2;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipmap = false)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		internal Texture2D(byte[] file) { LoadImage(file); }

		public bool LoadImage(byte[] file)
		{
			StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(file, StbImageSharp.ColorComponents.RedGreenBlue);
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			return true;
		}

		// The stand-in screen is blank: there is no renderer to read from.
		public void ReadPixels(Rect source, int destX, int destY) { Array.Clear(pixels); }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}

	public class WWWForm
	{
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public readonly Dictionary<string, (byte[] data, string fileName)> files = new Dictionary<string, (byte[], string)>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files[fieldName] = (contents, fileName); }
	}

	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error { get; }
		public byte[] bytes { get; } = new byte[0];
		public bool isDone => true;
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public Texture2D texture => error == null ? new Texture2D(bytes) : null;

		/// <summary>
		/// The request runs to completion inside the constructor, blocking the caller, so isDone is
		/// true at once; in Unity a WWW loads in the background and isDone turns true only later.
		/// </summary>
		public WWW(string url, WWWForm form = null)
		{
			try
			{
				HttpResponseMessage response;
				if (form == null) response = client.GetAsync(url).Result;
				else
				{
					MultipartFormDataContent content = new MultipartFormDataContent();
					foreach (KeyValuePair<string, string> field in form.fields) content.Add(new StringContent(field.Value ?? ""), field.Key);
					foreach (var file in form.files) content.Add(new ByteArrayContent(file.Value.data), file.Key, file.Value.fileName);
					response = client.PostAsync(url, content).Result;
				}
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}
	}

	public class AudioClip : Object { }

	// No sound device: a clip is kept, and playing it does nothing.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { }
	}

	public static class Debug
	{
		public static void Log(object message) { System.Diagnostics.Debug.WriteLine(message); }
	}

	/// <summary>Stand-in only: the part of the Unity host that builds and plays scenes.</summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public long resumeAt, frame;
			public bool endOfFrame;
		}

		public const long FrameMilliseconds = 50;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static string pendingLevel;
		internal static bool building;
		private static Action<string> buildScene;

		public static string scene { get; private set; }
		public static bool quit { get; internal set; }
		public static long milliseconds { get; private set; }
		private static long frameCount;

		/// <summary>Starts the game: clears what a device keeps, then builds and plays the first scene.</summary>
		public static void Start(Action<string> sceneBuilder, string firstScene)
		{
			buildScene = sceneBuilder;
			PlayerPrefs.ints.Clear();
			quit = false;
			Load(firstScene);
		}

		public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);
		public static IEnumerable<GameObject> Tree(GameObject o) => new[] { o }.Concat(o.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		/// <summary>Runs frames on the engine's clock for that long, or until the game quits.</summary>
		public static void Run(float seconds)
		{
			long end = milliseconds + (long)(seconds * 1000);
			while (milliseconds < end && !quit) Frame();
		}

		public static void Frame()
		{
			List<MonoBehaviour> behaviours = All().Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && b.enabled && b.gameObject.live) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours)
				if (b.started && b.enabled && b.gameObject.live) Call(b, "Update");
			StepRoutines(false);
			StepRoutines(true);
			keysDown.Clear();
			frameCount++;
			milliseconds += FrameMilliseconds;
			if (pendingLevel != null) Load(pendingLevel);
		}

		/// <summary>A click as NGUI gives it: to an active object with an enabled collider.</summary>
		public static bool Click(GameObject target)
		{
			if (target == null || !target.live || target.collider == null || !target.collider.enabled) return false;
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled) Call(b, "OnClick");
			return true;
		}

		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
			Frame();
		}

		public static GameObject Instantiate(GameObject original, GameObject parent)
		{
			bool wasBuilding = building;
			building = true;
			GameObject copy = new GameObject(original.name);
			foreach (Component c in original.components.Skip(1))
			{
				// A shallow member copy: a field that refers to an object inside the original
				// still points at the original, whereas Unity's Instantiate repoints such
				// references to the matching objects in the copy.
				Component clone = c.Copy();
				clone.gameObject = copy;
				if (clone is MonoBehaviour m) m.awoken = m.started = false;
				copy.components.Add(clone);
			}
			copy.SetActive(original.activeSelf);
			foreach (Transform child in original.transform.children.ToList())
				Instantiate(child.gameObject, copy);
			copy.transform.parent = parent?.transform;
			building = wasBuilding;
			copy.SetActive(copy.activeSelf); // now in place: an active copy under a live parent comes to life
			return copy;
		}

		internal static void Activate(GameObject o)
		{
			if (o.live) return;
			o.live = true;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.enabled) continue;
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
				Call(b, "OnEnable");
			}
			foreach (Transform child in o.transform.children.ToList())
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject o)
		{
			if (!o.live) return;
			o.live = false;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled) Call(b, "OnDisable");
			foreach (Transform child in o.transform.children.ToList())
				Deactivate(child.gameObject);
		}

		private static void Load(string name)
		{
			pendingLevel = null;
			foreach (GameObject o in All()) { o.live = false; o.destroyed = true; }
			roots.Clear();
			routines.Clear();
			scene = name;
			building = true;
			buildScene(name);
			building = false;
			foreach (GameObject root in roots.ToList())
				if (root.activeSelf) Activate(root);
		}

		/// <summary>Calls a script's method by name, whatever its visibility, as Unity does; an error is logged and play goes on.</summary>
		internal static object Call(MonoBehaviour target, string name, params object[] args)
		{
			(Type, string, int) key = (target.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length && !m.IsAbstract);
				methods[key] = method;
			}
			try { return method?.Invoke(target, args); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return null; }
		}

		internal static void Step(Routine r)
		{
			bool more;
			try { more = r.routine.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e); more = false; }
			if (!more) { routines.Remove(r); return; }
			object current = r.routine.Current;
			r.frame = frameCount;
			r.endOfFrame = current is WaitForEndOfFrame;
			r.resumeAt = milliseconds + (current is WaitForSeconds wait ? (long)(wait.seconds * 1000) : 0);
		}

		private static void StepRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				if (!r.owner.gameObject.live) { routines.Remove(r); continue; }
				if (r.endOfFrame == endOfFrame && (endOfFrame || (r.frame < frameCount && milliseconds >= r.resumeAt))) Step(r);
			}
		}
	}
}
