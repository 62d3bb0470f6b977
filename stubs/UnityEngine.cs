// Stand-in for the Unity engine, which is not rebuilt: only what the game and the example call, and Engine.Frame for its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public enum KeyCode { Escape }

	public class RequireComponent : Attribute {
		public RequireComponent (Type type) { }
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine (message); }
	}

	public static class Time {
		public static float time, timeScale = 1;
	}

	public static class Random {
		static System.Random random = new ();
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
	}

	// In memory, for the run.
	public static class PlayerPrefs {
		internal static Dictionary<string, int> ints = new ();
		public static int GetInt (string key) { return ints.GetValueOrDefault (key); }
		public static void SetInt (string key, int value) { ints[key] = value; }
	}

	public static class Application {
		public static int loadedLevel = -1;
		public static bool quit;
		/// <summary>
		/// Only records the level, where Unity would load that scene.
		/// </summary>
		public static void LoadLevel (int level) { Debug.Log ("LoadLevel " + level); loadedLevel = level; }
		public static void Quit () { Debug.Log ("Quit"); quit = true; }
	}

	// KeyCodes and mouse buttons down this frame.
	public static class Input {
		public static List<object> down = new ();
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return down.Contains (button); }
	}

	public class Object {
		/// <summary>
		/// Removes the object at once, where Unity destroys it only after the current frame's
		/// updates.
		/// </summary>
		public static void Destroy (GameObject obj) { Engine.objects.Remove (obj); }

		// The copy is active, as a prefab's is.
		public static GameObject Instantiate (GameObject original) {
			// Unity gives an inactive copy of an inactive original; here the copy's activeSelf
			// starts true whatever the original's.
			GameObject copy = new () { tag = original.tag };
			copy.transform.position = original.transform.position;
			foreach (Component c in original.components) {
				Component n = (Component)c.MemberwiseClone ();
				n.gameObject = copy;
				n.started = false;
				copy.components.Add (n);
			}
			return copy;
		}
	}

	public class Transform {
		public Vector3 position, localScale;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform = new ();
		public bool activeSelf = true;
		internal List<Component> components = new ();

		public GameObject () { Engine.objects.Add (this); }
		public void SetActive (bool value) { activeSelf = value; }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new () {
			T c = new () { gameObject = this };
			components.Add (c);
			return c;
		}

		// Reaches private methods too, as Unity's does.
		public void SendMessage (string methodName, object value = null) {
			// A name that no component has is ignored here, where Unity by default logs an error
			// for a message with no receiver.
			foreach (Component c in components.ToList ()) c.Call (methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		// No hierarchy: the object itself is all there is upwards.
		public void SendMessageUpwards (string methodName) { gameObject.SendMessage (methodName); }

		internal void Call (string name, object value = null) {
			MethodInfo m = GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			m?.Invoke (this, m.GetParameters ().Length > 0 ? new[] { value } : null);
		}
	}

	public class MonoBehaviour : Component { }

	public class Animator : Component {
		public string state;
		public void Play (string stateName) { state = stateName; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public void AddForce (Vector2 force) {
			velocity.x += force.x * Engine.step;
			velocity.y += force.y * Engine.step;
		}
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new (1, 1);
		internal bool Overlaps (BoxCollider2D b) {
			Vector3 p = transform.position, q = b.transform.position;
			return Math.Abs (p.x - q.x) * 2 < size.x + b.size.x && Math.Abs (p.y - q.y) * 2 < size.y + b.size.y;
		}
	}

	// The engine's part: the scene's objects and their frames.
	public static class Engine {
		public static List<GameObject> objects = new ();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new ();
		internal static float step { get { return 0.02f * Time.timeScale; } }

		// A fresh start: the old scene's scripts disabled, then scene, time and saved values cleared.
		public static void Reset () {
			Each ("OnDisable");
			objects.Clear ();
			PlayerPrefs.ints.Clear ();
			Time.time = 0;
			Time.timeScale = 1;
		}

		static List<Component> Live () {
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components).ToList ();
		}

		// Skips the scripts of objects destroyed or disabled meanwhile.
		static void Each (string name) {
			foreach (Component c in Live ())
				if (c.gameObject.activeSelf && objects.Contains (c.gameObject)) c.Call (name);
		}

		public static void Frame () {
			foreach (Component c in Live ().Where (c => !c.started)) {
				c.started = true;
				c.Call ("OnEnable");
				c.Call ("Start");
			}
			Each ("Update");
			Time.time += step;
			foreach (Rigidbody2D r in Live ().OfType<Rigidbody2D> ()) {
				r.velocity.y -= 9.81f * r.gravityScale * step;
				r.transform.position.x += r.velocity.x * step;
				r.transform.position.y += r.velocity.y * step;
			}
			List<BoxCollider2D> boxes = Live ().OfType<BoxCollider2D> ().ToList ();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new ();
			// Pairs raise trigger events here even when neither object has a Rigidbody2D, which
			// Unity requires, and solid colliders never block bodies.
			foreach (BoxCollider2D a in boxes)
				foreach (BoxCollider2D b in boxes)
					if (a != b && (a.isTrigger || b.isTrigger) && a.Overlaps (b)) {
						now.Add ((a, b));
						if (!touching.Contains ((a, b))) a.gameObject.SendMessage ("OnTriggerEnter2D", b);
					}
			touching = now;
			Each ("LateUpdate");
			Input.down.Clear ();
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}
}
