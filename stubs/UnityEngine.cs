// Stand-in for the Unity engine, which is not on these machines: only the members that the game's
// scripts, the start and the tests call. Engine is the player loop and the scene that the engine
// itself would run; the start drives it. There is no renderer, sound device or physics solver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Purchasing { public class PurchaseEventArgs { } }
namespace UnityEngine.UI { public class Text : Behaviour { public string text; } }

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
	/// <summary>
	/// Empty in this stub: Unity's UnityEvent&lt;T&gt; has AddListener and Invoke, so nothing can
	/// subscribe to or raise it here.
	/// </summary>
	public class UnityEvent<T> { }
}

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new();
		static readonly List<(float due, MonoBehaviour target, string method)> invokes = new();

		public static void Clear()
		{
			foreach (var o in objects) o.destroyed = true;
			objects.Clear();
			invokes.Clear();
		}
		internal static void Later(MonoBehaviour target, string method, float seconds) => invokes.Add((Time.time + seconds, target, method));
		internal static bool Pending(MonoBehaviour target, string method) => invokes.Exists(i => i.target == target && i.method == method);
		static List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

		/// <summary>Awake (then OnEnable) once for each behaviour of an active object, as a scene load does.</summary>
		public static void Awake() => Live().ForEach(b => b.Wake());

		/// <summary>One frame of the player loop.</summary>
		public static void Frame(float seconds)
		{
			Awake();
			foreach (var b in Live().Where(b => b.isActiveAndEnabled && !b.started)) { b.started = true; b.Call("Start"); }
			Time.time += seconds * Time.timeScale;
			if (Time.timeScale > 0)
				foreach (var b in Live()) if (b.isActiveAndEnabled) b.Call("FixedUpdate");
			foreach (var b in Live()) if (b.isActiveAndEnabled) b.Call("Update");
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.target.gameObject != null) i.target.Call(i.method);
			}
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>As in the engine, a destroyed object, or a component of one, equals null.</summary>
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
		static bool Gone(Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Destruction takes effect at once, where Unity delays it to the end of the frame. A
		/// destroyed component stays in its object's list, so GetComponent still returns it,
		/// although it compares equal to null.
		/// </summary>
		public static void Destroy(Object o)
		{
			o.destroyed = true;
			if (o is not GameObject g) return;
			Engine.objects.Remove(g);
			g.transform.children.ForEach(t => Destroy(t.gameObject));
		}

		/// <summary>
		/// Only the root's behaviours are copied, as shallow field copies. Children are not copied,
		/// the copy starts at the origin, and no Awake runs. Unity copies the whole hierarchy with
		/// its transforms and wakes active copies at once.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			var o = original as GameObject;
			var copy = new GameObject(o.name + "(Clone)") { tag = o.tag, activeSelf = o.activeSelf };
			foreach (var c in o.components.Skip(1))
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			copy.transform.SetParent(parent);
			return copy as T;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: setting it calls neither OnEnable nor OnDisable, which Unity calls
		/// when a behaviour is switched.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string method, float seconds) => Engine.Later(this, method, seconds);
		public bool IsInvoking(string method) => Engine.Pending(this, method);

		internal void Wake()
		{
			if (awoken) return;
			awoken = true;
			Call("Awake");
			if (enabled) Call("OnEnable");
		}

		/// <summary>Calls a message method, public or not; a script's exception is logged and the loop goes on.</summary>
		internal void Call(string method, object argument = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { argument }); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + " in " + GetType().Name + "." + method + ": " + e.InnerException.Message); }
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public readonly Transform transform;
		public GameObject gameObject => this;
		internal readonly List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			foreach (var b in GetComponents<MonoBehaviour>())
				if (value && !b.awoken) b.Wake();
				else if (b.awoken && b.enabled) b.Call(value ? "OnEnable" : "OnDisable");
		}

		/// <summary>Delivers a message, as the engine does, to every behaviour of this object.</summary>
		public void SendMessage(string method, object argument = null)
		{
			// The message reaches an inactive object too, and a name with no receiver passes
			// silently. Unity sends no message to inactive objects and by default logs an error
			// when no receiver is found.
			foreach (var b in GetComponents<MonoBehaviour>()) b.Call(method, argument);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	}

	/// <summary>A child keeps its offset to its parent; rotations do not compose.</summary>
	public class Transform : Component
	{
		Vector3 local;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new();

		public Vector3 position
		{
			get => parent == null ? local : parent.position + local;
			set => local = parent == null ? value : value - parent.position;
		}
		public Transform root => parent == null ? this : parent.root;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent)
		{
			var world = position;
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
			position = world;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 forward => new(0, 0, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity => new() { w = 1 };
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), u being the vector part
			Vector3 u = new(q.x, q.y, q.z), t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}
		static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Color { public float r, g, b, a; public static Color cyan => new() { g = 1, b = 1, a = 1 }; }
	/// <summary>
	/// The arguments are dropped; Unity's Rect stores the position and size.
	/// </summary>
	public struct Rect { public Rect(float x, float y, float width, float height) { } }
	public struct LayerMask { }

	public enum ForceMode { Impulse }
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true, freezeRotation;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (1 / mass);
	}

	/// <summary>A box of the given size around its object.</summary>
	public class Collider : Component { public Vector3 size = new(1, 1, 1); }
	public class Collision { public GameObject gameObject; public Vector3 relativeVelocity; }
	public struct RaycastHit { public Collider collider; public Vector3 point; public float distance; }

	public static class Physics
	{
		/// <summary>The nearest collider of an active object that the ray enters; one that holds its origin is not met.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			direction = direction * (1 / direction.magnitude);
			foreach (var c in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()))
			{
				Vector3 p = c.transform.position, h = c.size * 0.5f;
				float enter = float.MinValue, exit = float.MaxValue;
				if (Slab(origin.x, direction.x, p.x, h.x, ref enter, ref exit) && Slab(origin.y, direction.y, p.y, h.y, ref enter, ref exit)
					&& Slab(origin.z, direction.z, p.z, h.z, ref enter, ref exit) && enter >= 0 && enter <= exit && enter < hit.distance)
					hit = new RaycastHit { collider = c, point = origin + direction * enter, distance = enter };
			}
			return hit.collider != null;
		}

		static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float exit)
		{
			if (direction == 0) return Math.Abs(origin - centre) <= half;
			float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
			enter = Math.Max(enter, Math.Min(a, b));
			exit = Math.Min(exit, Math.Max(a, b));
			return true;
		}
	}

	/// <summary>Enabled while it plays.</summary>
	public class Animation : Behaviour { }

	/// <summary>There is no sound device here: a clip plays silently.</summary>
	public class AudioSource : Behaviour { public bool mute; public void PlayOneShot(AudioClip clip) { } }
	public class AudioClip : Object { }
	public static class AudioListener { public static bool pause; }

	public static class Time { public static float timeScale = 1, time; }

	/// <summary>Ints by key, 0 when unset; Save writes them to a file that the next run reads.</summary>
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		static readonly Dictionary<string, int> prefs = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();

		public static int GetInt(string key) => prefs.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		public static void DeleteAll() => prefs.Clear();
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel;
		/// <summary>Set by LoadLevel until the start has built the scene.</summary>
		public static bool isLoadingLevel;

		public static void LoadLevel(int index)
		{
			Debug.Log("load scene " + index);
			Engine.Clear();
			loadedLevel = index;
			isLoadingLevel = true;
		}
		/// <summary>No browser here: the URL is printed.</summary>
		public static void OpenURL(string url) => Debug.Log("open " + url);
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The host machine's name, where Unity reports the device's model.
		/// </summary>
		public static string deviceModel => Environment.MachineName;
		public static string operatingSystem => RuntimeInformation.OSDescription;
	}

	public class WWW { public static string EscapeURL(string s) => WebUtility.UrlEncode(s); }

	public static class GUI { public static void Label(Rect position, string text) => Debug.Log("label: " + text); }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
