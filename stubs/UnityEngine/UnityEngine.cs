// A plain stand-in for the Unity engine, written from the callers in src/: the members they call, and the
// little a host does so that they run (frames, coroutines, keys, sound lengths, box contacts, level loads).
// It draws nothing, plays no real sound and has no gravity or physics response.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public enum KeyCode { None, Space, LeftArrow, RightArrow, X }

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Time
	{
		public static float deltaTime => 1 / 60f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
		public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.heldBefore.Contains(key);
	}

	public static class Application
	{
		public static void LoadLevel(int level) => Engine.nextLevel = level;
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GameObject
	{
		public string name, tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Rigidbody2D rigidbody2D => (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
		public Collider2D collider2D => (Collider2D)GetComponent(typeof(Collider2D));
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Transform parent;
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class Renderer : Behaviour { }
	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class Sprite { public string name; }
	public class Rigidbody2D : Component { public Vector2 velocity; }
	public class Collision2D { public GameObject gameObject; }
	public class AudioClip { public float length; }

	/// <summary>A box (position ± size/2) that sends contact messages to the scripts of its object.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
	}

	/// <summary>Plays nothing: it only counts its clip's length in game time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		double end = -1;
		public void Play() => end = Engine.time + (clip?.length ?? 0);
		public bool isPlaying => Engine.time + Engine.tolerance < end;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
	}

	/// <summary>
	/// The host's side: the objects of the loaded level, the keys held, coroutines, contacts and the frame.
	/// </summary>
	public static class Engine
	{
		/// <summary>The host's set-up of a level: it creates the objects that the level's scene holds.</summary>
		public static Action<int> SetUp;
		public static int level;
		internal const double tolerance = 1e-6;
		internal static int frame;
		internal static int? nextLevel;
		internal static double time => frame / 60.0;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
		internal static List<GameObject> objects = new List<GameObject>();
		static List<(IEnumerator routine, double wake, int frame)> coroutines = new List<(IEnumerator, double, int)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Drops every object with its coroutines and contacts, and sets up the given level.</summary>
		public static void Load(int level)
		{
			objects.Clear();
			coroutines.Clear();
			contacts.Clear();
			nextLevel = null;
			Engine.level = level;
			SetUp(level);
		}

		/// <summary>Plays one frame of 1/60 s of game time with the given keys held.</summary>
		public static void Frame(params KeyCode[] keys)
		{
			frame++;
			heldBefore = held;
			held = new HashSet<KeyCode>(keys);
			foreach (MonoBehaviour script in Scripts().Where(script => !script.started))
			{
				script.started = true;
				Send(script, "Start");
			}
			Touch();
			foreach (MonoBehaviour script in Scripts())
				Send(script, "Update");
			foreach (var coroutine in coroutines.Where(c => c.frame < frame && c.wake <= time + tolerance).ToList())
			{
				coroutines.Remove(coroutine);
				Resume(coroutine.routine);
			}
			if (nextLevel is int next)
				Load(next);
		}

		static List<MonoBehaviour> Scripts() =>
			objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(script => script.enabled).ToList();

		/// <summary>Runs a coroutine up to its next yield, and keeps it for the frame it waits for.</summary>
		internal static void Resume(IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
					coroutines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
			}
			catch (Exception e) { Report(e); }
		}

		static void Touch()
		{
			List<Collider2D> colliders = objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (Overlap(colliders[i], colliders[j]))
						touching.Add((colliders[i], colliders[j]));
			foreach (var pair in contacts.Except(touching))
				Touch(pair, "Exit");
			foreach (var pair in touching)
				Touch(pair, contacts.Contains(pair) ? "Stay" : "Enter");
			contacts = touching;
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector3 p = a.transform.position, q = b.transform.position;
			return a.gameObject != b.gameObject && (a.gameObject.rigidbody2D != null || b.gameObject.rigidbody2D != null)
				&& Math.Abs(p.x - q.x) <= (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) <= (a.size.y + b.size.y) / 2;
		}

		static void Touch((Collider2D a, Collider2D b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
				foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
					Send(script, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D",
						trigger ? other : new Collision2D { gameObject = other.gameObject });
		}

		/// <summary>Calls a script's message by name, as the engine does, and reports what it throws.</summary>
		static void Send(MonoBehaviour script, string message, params object[] args)
		{
			try { script.GetType().GetMethod(message)?.Invoke(script, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Report(Exception e) => Debug.Log(e.GetType().Name + ": " + e.Message);
	}
}
