// Stand-in for the Unity engine (UnityEngine, its UI, SceneManagement, AI and Events parts), not the
// real thing: only the members that the game's scripts call, following Unity's rules as they rely on
// them, plus Engine, the host side that the example host drives. Devices and host services print a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host side: scenes registered as code that builds them, frames, and the messages Unity sends.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pending;
		internal static AsyncOperation async;
		static bool building;
		internal static int frame;
		public static bool quit;

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static IEnumerable<GameObject> Objects => objects;

		public static IEnumerable<GameObject> SceneRoots => objects.Where(o => o.transform.parent is null && !o.kept);

		/// <summary>
		/// One frame: Start for what has not started yet, FixedUpdate, Update, coroutines, then a scene load.
		/// </summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			StartAll();
			var live = Live().ToList();
			// FixedUpdate runs exactly once a frame with the frame's deltaTime; Unity runs it zero
			// or more times a frame in steps of Time.fixedDeltaTime.
			foreach (var c in live.Where(Alive).ToList())
				Call(c, "FixedUpdate");
			foreach (var c in live.Where(Alive).ToList())
				Call(c, "Update");
			foreach (var r in routines.ToList())
				r.Step();
			EndFrame();
		}

		/// <summary>
		/// Start for each component that has not started yet, including those that another Start activates;
		/// a player's input also comes after it.
		/// </summary>
		public static void StartAll()
		{
			for (List<Component> fresh; (fresh = Live().Where(c => !c.started).ToList()).Count > 0;)
			{
				foreach (var c in fresh)
				{
					c.started = true;
					Call(c, "Start");
				}
			}
		}

		/// <summary>
		/// A load asked for in this frame takes effect: the old scene goes, but for the kept objects.
		/// </summary>
		public static void EndFrame()
		{
			if (async != null && async.frame < frame)
			{
				async.progress = 0.9f;
				if (async.allowSceneActivation)
				{
					pending = async.scene;
					async.progress = 1;
					async = null;
				}
			}
			if (pending == null)
				return;
			var name = pending;
			pending = null;
			foreach (var o in objects.Where(o => !o.Root.kept).ToList())
				Object.Destroy(o);
			building = true;
			try { scenes[name](); } finally { building = false; }
			foreach (var o in SceneRoots.ToList())
				Wake(o);
			Console.WriteLine("[scene] " + name);
		}

		static bool Alive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

		static IEnumerable<Component> Live() => objects.ToList().SelectMany(o => o.components.ToList()).Where(Alive);

		internal static void Wake(GameObject o)
		{
			if (building || !o.activeInHierarchy)
				return;
			foreach (var c in o.components.Where(c => !c.awoken).ToList())
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			foreach (Transform t in o.transform)
				Wake(t.gameObject);
		}

		internal static void Remove(Object x)
		{
			if (x is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			if (x is GameObject g && !g.destroyed)
			{
				g.destroyed = true;
				objects.Remove(g);
				g.transform.parent = null;
				foreach (var t in g.transform.children.ToList())
					Remove(t.gameObject);
				foreach (var k in g.components)
					k.destroyed = true;
			}
		}

		internal static MethodInfo Method(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out var m))
				methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		internal static void Call(Component c, string name)
		{
			var m = Method(c.GetType(), name);
			if (m != null)
				Guard(() => m.Invoke(c, null));
		}

		/// <summary>
		/// As in Unity's console, an exception in a script is printed and the frame goes on.
		/// </summary>
		internal static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException t)
					e = t.InnerException;
				Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
			}
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x && this == x;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Destroys at once and sends no OnDestroy; Unity delays destruction to the end of the
		/// frame and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj) => Engine.Remove(obj);

		/// <summary>
		/// A component stands for its GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).Root.kept = true;

		public static T FindObjectOfType<T>() where T : Object => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

		/// <summary>
		/// Copies a GameObject with its children and components into the scene, as "NAME(Clone)".
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be copied here, and any other original throws an
			// InvalidCastException; Unity also copies a component, with its object, and returns
			// the copy's component.
			var copy = ((GameObject)(Object)original).Copy(null);
			Engine.Wake(copy);
			return (T)(Object)copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		/// <summary>
		/// Any string is taken as a tag here; Unity throws for a tag not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		internal bool active = true, kept;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.objects.Add(this);
			foreach (var t in components.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
		}

		internal GameObject Root => transform.parent is null ? this : transform.parent.gameObject.Root;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			// Only Awake is sent on activation; OnEnable and OnDisable, which Unity calls on
			// SetActive, never run.
			Engine.Wake(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Wake(this);
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		internal GameObject Copy(Transform parent)
		{
			var copy = new GameObject(parent is null ? name + "(Clone)" : name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			foreach (var c in components.Where(c => !(c is Transform)))
				copy.Attach(c.Clone());
			foreach (var t in transform.children)
				t.gameObject.Copy(copy.transform);
			return copy;
		}

		/// <summary>
		/// Calls the method on each component that has it, the value converted to its one parameter's type.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var found = false;
			foreach (var c in components.ToList())
			{
				var m = Engine.Method(c.GetType(), methodName);
				if (m == null)
					continue;
				found = true;
				var p = m.GetParameters();
				// The value is converted to the parameter's type, so a text argument can reach a
				// float parameter; Unity passes the value as it is.
				Engine.Guard(() => m.Invoke(c, p.Length == 0 ? null : new[] { value == null || p[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) }));
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;

		public Transform transform => gameObject.transform;

		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInParent<T>()
		{
			for (var t = transform; !(t is null); t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default;
		}

		internal Component Clone()
		{
			var c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent is null ? value : value - _parent.position;
		}

		/// <summary>
		/// A new parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get => _parent;
			set
			{
				var p = position;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p;
			}
		}

		/// <summary>
		/// Finds only a direct child by exact name; Unity's Find also takes a path such as "a/b".
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(t => t.gameObject.name == n);

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Starts even on an inactive object; Unity refuses to start a coroutine there and logs an
		/// error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);

		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction
	{
		internal virtual bool Waiting() => false;
	}

	/// <summary>
	/// Resumes after that many scaled seconds; 0 resumes on the next frame.
	/// </summary>
	public class WaitForSeconds : YieldInstruction
	{
		float left;

		public WaitForSeconds(float seconds)
		{
			left = seconds;
		}

		internal override bool Waiting() => (left -= Time.deltaTime) > 0;
	}

	/// <summary>
	/// Runs to its first yield at once, then a step a frame; it ends with its object.
	/// </summary>
	public class Coroutine : YieldInstruction
	{
		readonly Component owner;
		readonly IEnumerator routine;
		int frame;
		bool done;

		internal Coroutine(Component owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			Engine.routines.Add(this);
			Next();
		}

		internal override bool Waiting() => !done;

		void Next()
		{
			frame = Engine.frame;
			var more = false;
			Engine.Guard(() => more = routine.MoveNext());
			if (!more)
				End();
		}

		void End()
		{
			done = true;
			Engine.routines.Remove(this);
		}

		internal void Step()
		{
			// Only destroying the owner stops a coroutine; in Unity deactivating its GameObject
			// stops it too.
			if (owner.destroyed)
				End();
			else if (!done && frame < Engine.frame && !(routine.Current is YieldInstruction y && y.Waiting()))
				Next();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress;
		public bool allowSceneActivation = true;
		internal string scene;
		internal int frame;
	}

	public class Collider : Component { }

	public class Animator : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip?.name);
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, unscaledDeltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static void Quit()
		{
			Console.WriteLine("[quit]");
			Engine.quit = true;
		}
	}

	/// <summary>
	/// Ints kept as key=value lines in PlayerPrefs.txt in the working folder, written at each change.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() => File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		static void Write(Dictionary<string, int> d) => File.WriteAllLines(file, d.Select(p => p.Key + "=" + p.Value));

		public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			var d = Read();
			d[key] = value;
			Write(d);
		}

		public static void DeleteAll() => Write(new Dictionary<string, int>());

		/// <summary>
		/// Does nothing, as SetInt and DeleteAll write the file at once; Unity's Save writes
		/// pending changes to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3(Next(), Next(), Next());
				while (v.magnitude > 1);
				return v;
			}
		}

		static float Next() => (float)random.NextDouble() * 2 - 1;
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

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	/// <summary>
	/// No renderer: each shape is printed with its centre, size and colour.
	/// </summary>
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size) => Console.WriteLine($"[gizmo] cube {center} {size} {color}");

		public static void DrawWireCube(Vector3 center, Vector3 size) => Console.WriteLine($"[gizmo] wire cube {center} {size} {color}");
	}

	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	/// <summary>
	/// No Android host: a call on the current activity (its exit and its ad service) is printed.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string name;

		public AndroidJavaObject(string className)
		{
			name = className;
		}

		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(name + "." + fieldName);

		public void Call(string methodName, params object[] args) => Console.WriteLine("[android] " + methodName);

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.UI
{
	public class CanvasRenderer
	{
		float alpha = 1;

		public float GetAlpha() => alpha;

		public void SetAlpha(float value) => alpha = value;
	}

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
		int fades;

		/// <summary>
		/// Fades the canvas renderer's alpha; a newer fade stops an older one.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => new Coroutine(this, Fade(++fades, canvasRenderer.GetAlpha(), alpha, duration, ignoreTimeScale));

		IEnumerator Fade(int id, float from, float to, float duration, bool unscaled)
		{
			for (float t = 0; t < duration; t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime)
			{
				if (id != fades)
					yield break;
				canvasRenderer.SetAlpha(from + (to - from) * t / duration);
				yield return null;
			}
			if (id == fades)
				canvasRenderer.SetAlpha(to);
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.pending = sceneName;

		/// <summary>
		/// Progress is 0 on the call's frame and 0.9 from the next; it loads once activation is allowed.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.async = new AsyncOperation { scene = sceneName, frame = Engine.frame };
	}
}

namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position;
	}

	/// <summary>
	/// A flat walkable plane everywhere: every point lies on the mesh.
	/// </summary>
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		public bool hasPath;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			// The path is ready and straight at once; Unity computes it along the mesh and can
			// leave it pending for a while.
			return hasPath = true;
		}

		void Update()
		{
			if (!hasPath)
				return;
			var way = destination - transform.position;
			var step = speed * Time.deltaTime;
			hasPath = way.magnitude > step;
			transform.position = hasPath ? transform.position + way * (step / way.magnitude) : destination;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
