// Stand-in for the game engine's objects, frame loop and scenes (UnityEngine), written from what the
// game's scripts call. It renders and plays nothing; the Engine class at the end is what a host drives.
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

		// A destroyed object compares equal to null, as the engine's objects do.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object) a == null || a.destroyed, bNull = (object) b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return this == other as Object; }

		public override int GetHashCode() { return base.GetHashCode(); }

		// Clones a template with its children and components into the running scene. Public fields are
		// copied as the serializer does (references into the template point at the copy); private
		// fields start fresh.
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(original, null, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = field.GetValue(pair.Key);
					if (value != null && map.ContainsKey(value))
						value = map[value];
					else if (value is Array)
						value = ((Array) value).Clone();
					else if (value is System.Collections.IList)
						value = Activator.CreateInstance(value.GetType(), value);
					field.SetValue(pair.Value, value);
				}
			}
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components)
				map[component] = copy.Attach((Component) Activator.CreateInstance(component.GetType()));
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.doomed.Add((GameObject) obj); }

		/// <summary>
		/// The delay runs as a tween on engine frames and then calls the plain Destroy, which
		/// accepts only a GameObject. Unity's Destroy can also remove a single component.
		/// </summary>
		public static void Destroy(Object obj, float t) { DG.Tweening.DOTween.Sequence().AppendInterval(t).AppendCallback(() => Destroy(obj)); }

		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Finds any live object by name. There is no active flag here, whereas Unity's Find skips
		/// inactive objects.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name);
		}

		internal Component Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T) Attach(new T());
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public T[] GetComponents<T>() { return owner.components.OfType<T>().ToArray(); }

		// The object's own components first, then its children's in order.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children)
				found.AddRange(child.GetComponentsInChildren<T>());
			return found.ToArray();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	// Positions follow the parent; rotation and scale stay local.
	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Transform GetChild(int index) { return children[index]; }
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static bool fullScreen = true;

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class Input
	{
		static int button = -1;
		static KeyCode key;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int b) { return button == b; }

		public static bool GetKeyDown(KeyCode k) { return key == k; }

		// The host's presses last one frame.
		public static void Press(int b, Vector3 at)
		{
			button = b;
			mousePosition = at;
		}

		public static void Press(KeyCode k) { key = k; }

		internal static void Clear()
		{
			button = -1;
			key = KeyCode.None;
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

		public static void Quit() { Engine.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.WriteLine(message); }
	}

	// What the host drives: scenes registered by name, one frame a call.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static string scene;
		public static bool quit;
		public static event Action update;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static string pending;

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		// Keeps a template and its children out of the running scene.
		public static void Keep(GameObject template)
		{
			objects.Remove(template);
			foreach (Transform child in template.transform.children)
				Keep(child.gameObject);
		}

		public static void Load(string name)
		{
			foreach (GameObject o in objects.ToList())
				Kill(o);
			doomed.Clear();
			pending = null;
			scene = name;
			scenes[name]();
		}

		// Start for new components, then Update, the tweens and LateUpdate, then destroys and a scene load.
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> all = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in all.Where(b => !b.started).ToList())
			{
				b.started = true;
				// Only Start, Update and LateUpdate are ever called here. Awake, OnEnable and
				// OnDestroy never run, though Unity calls them.
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in all)
				Call(b, "Update");
			if (update != null)
				update();
			foreach (MonoBehaviour b in all)
				Call(b, "LateUpdate");
			foreach (GameObject o in doomed.ToList())
				Kill(o);
			doomed.Clear();
			if (pending != null)
				Load(pending);
			Input.Clear();
		}

		static void Call(MonoBehaviour b, string name)
		{
			(Type, string) key = (b.GetType(), name);
			if (!methods.ContainsKey(key))
			{
				MethodInfo found = null;
				for (Type t = b.GetType(); t != null && found == null; t = t.BaseType)
					found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				methods[key] = found;
			}
			try
			{
				if (methods[key] != null)
					methods[key].Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				// The engine logs a script's exception and goes on.
				Debug.LogError(e.InnerException);
			}
		}

		static void Kill(GameObject o)
		{
			o.destroyed = o.transform.destroyed = true;
			foreach (Component c in o.components)
				c.destroyed = true;
			objects.Remove(o);
			foreach (Transform child in o.transform.children)
				Kill(child.gameObject);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Replaces the running scene at the end of the frame.
		public static void LoadScene(string name) { Engine.pending = name; }
	}
}
