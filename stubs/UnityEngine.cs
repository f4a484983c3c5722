// Plain stand-in for the Unity engine's UnityEngine namespace, not the engine itself: only the
// members that the game's scripts in src/ call (and the few that the example needs to build the
// scene), doing just enough that the scripts run as they would in the engine. Engine.cs runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>Takes a GameObject and its children out of the scene; their coroutines and tweens stop.</summary>
		public static void Destroy(Object obj)
		{
			var gameObject = (GameObject)obj;
			gameObject.transform.parent?.children.Remove(gameObject.transform);
			gameObject.Remove();
		}

		/// <summary>Copies a GameObject with its children and components under parent.</summary>
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			var source = (GameObject)original;
			var copy = source.Copy(parent);
			copy.name = source.name + "(Clone)";
			if (instantiateInWorldSpace)
				copy.transform.position = source.transform.position;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public bool active = true;
		public readonly Transform transform;
		internal bool destroyed;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		internal GameObject Copy(Transform parent)
		{
			var copy = new GameObject(name) { tag = tag, active = active };
			copy.transform.eulerAngles = transform.eulerAngles;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = transform.localPosition;
			foreach (var component in components.Skip(1))
				copy.components.Add(component.CopyTo(copy));
			foreach (Transform child in transform)
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void Remove()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transform)
				child.gameObject.Remove();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		internal virtual Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	/// <summary>A child follows its parent: position is the parent's position plus localPosition.</summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set => SetParent(value, true);
		}

		internal void SetParent(Transform newParent, bool keepWorldPosition)
		{
			var world = position;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (keepWorldPosition)
				position = world;
		}

		public Transform GetChild(int index) => children[index];

		public void SetSiblingIndex(int index)
		{
			var siblings = parentTransform.children;
			siblings.Remove(this);
			siblings.Insert(Math.Min(index, siblings.Count), this);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	/// <summary>
	/// Declares none of the engine's messages (Awake, Start, Update, LateUpdate, OnTriggerEnter...):
	/// Engine calls them by name, so the scripts' own methods neither hide nor override anything.
	/// </summary>
	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName).Invoke(this, null));

		public static void print(object message) => Console.WriteLine(message);

		internal override Component CopyTo(GameObject owner)
		{
			var copy = (MonoBehaviour)base.CopyTo(owner);
			copy.awake = copy.started = false;
			return copy;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		/// <summary>Moves the fraction t (clamped to 0..1) of the way from a to b.</summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public class Camera : Component
	{
		public Color backgroundColor;
		public float orthographicSize;

		/// <summary>The active camera whose object is tagged "MainCamera".</summary>
		public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
			.Select(o => o.GetComponent(typeof(Camera)) as Camera).FirstOrDefault(c => c != null);
	}

	public class Material
	{
		readonly Dictionary<string, Color> colours = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) => colours[name] = value;
		public Color GetColor(string name) => colours[name];
	}

	public class Renderer : Component
	{
		public Material[] materials;
		public Material material => materials[0];
	}

	/// <summary>Keeps the state it was last told to play.</summary>
	public class Animator : Component
	{
		public string state;
		public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>A box of the given size centred on its object, for Engine's trigger messages.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collider2D : Component { }

	public class Collision2D { }

	/// <summary>The example sets the mouse; a button is down only in the frame in which it went down.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		internal static bool held, heldLastFrame;
		public static void SetMouseButton(bool isHeld) => held = isHeld;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !heldLastFrame;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime => Engine.FrameTime * timeScale;
		internal static double now;
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>An int from min up to, but not including, max.</summary>
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	/// <summary>Ints and strings kept in a plain text file, one "key TAB value" a line, read at first use.</summary>
	public static class PlayerPrefs
	{
		static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		/// <summary>Where the file lives; setting it forgets what was read, as a new launch would.</summary>
		public static string FilePath
		{
			get => filePath;
			set { filePath = Path.GetFullPath(value); values = null; }
		}

		static Dictionary<string, string> Values => values ??= File.Exists(filePath)
			? File.ReadAllLines(filePath).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1])
			: new Dictionary<string, string>();

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static int GetInt(string key) => Values.TryGetValue(key, out var text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
		public static void SetString(string key, string value) => Values[key] = value;

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			File.WriteAllLines(filePath, Values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }

		/// <summary>Clears the scene and runs the scene builder registered in Engine.Levels for index.</summary>
		public static void LoadLevel(int index)
		{
			Engine.Clear();
			loadedLevel = index;
			Engine.Levels[index]();
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
