// Stand-in for the Unity engine, which does not run here: its player loop, time, input, raycasts and
// the other static services that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	// The engine's part: a host builds a scene of GameObjects, reports contacts and plays it frame by frame.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<KeyCode> held = new List<KeyCode>(), heldBefore = new List<KeyCode>();
		static readonly List<Contact> contacts = new List<Contact>();

		class Contact {
			public GameObject a, b;
			public string phase = "Enter";
		}

		// An empty scene at time 0, with no key held and no contact.
		public static void Reset() {
			objects.Clear();
			routines.Clear();
			contacts.Clear();
			held.Clear();
			heldBefore.Clear();
			Time.time = 0;
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
		}

		public static void Touch(GameObject a, GameObject b) { contacts.Add(new Contact { a = a, b = b }); }

		public static void Part(GameObject a, GameObject b) {
			foreach (Contact c in contacts)
				if ((c.a == a && c.b == b) || (c.a == b && c.b == a))
					c.phase = "Exit";
		}

		// One frame of Time.deltaTime with these keys held, in the engine's order.
		public static void Step(params KeyCode[] keys) {
			heldBefore = held;
			held = new List<KeyCode>(keys);
			Each(null);
			// Runs exactly one FixedUpdate per frame, where Unity runs it zero or more times
			// depending on elapsed time.
			Each("FixedUpdate");
			foreach (Contact c in contacts.ToArray()) {
				Send(c.a, c.b, c.phase);
				Send(c.b, c.a, c.phase);
				if (c.phase == "Exit")
					contacts.Remove(c);
				else
					c.phase = "Stay";
			}
			var running = routines.ToArray();
			Each("Update");
			foreach (var r in running)
				if (!r.owner.gameObject.activeSelf || !r.routine.MoveNext())
					routines.Remove(r);
			foreach (GameObject o in objects) {
				AudioSource source = o.GetComponent<AudioSource>();
				if (source && source.isPlaying)
					source.time += Time.deltaTime;
			}
			Time.time += Time.deltaTime;
		}

		static void Each(string methodName) {
			foreach (GameObject o in objects.ToArray())
				o.SendMessage(methodName, null);
		}

		/// <summary>
		/// Sends to any reported pair, even without colliders or a Rigidbody. Unity sends contact
		/// messages only when both objects have colliders and one has a Rigidbody.
		/// </summary>
		static void Send(GameObject to, GameObject other, string phase) {
			bool trigger = IsTrigger(to) || IsTrigger(other), twoD = to.GetComponent<Collider2D>();
			object argument = trigger
				? (twoD ? other.GetComponent<Collider2D>() : (object)other.GetComponent<Collider>())
				: (twoD ? new Collision2D { gameObject = other } : (object)new Collision { gameObject = other });
			to.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + (twoD ? "2D" : ""), argument);
		}

		static bool IsTrigger(GameObject o) {
			Collider collider = o.GetComponent<Collider>();
			Collider2D collider2D = o.GetComponent<Collider2D>();
			return (collider && collider.isTrigger) || (collider2D && collider2D.isTrigger);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		/// <summary>
		/// Every frame lasts exactly 0.02 s, unlike Unity, whose deltaTime is the measured frame
		/// time.
		/// </summary>
		public static float deltaTime => 0.02f;
	}

	public enum KeyCode { Space, Return, UpArrow, DownArrow, RightArrow, LeftArrow, Alpha1, Alpha2, Alpha3, Mouse0 }

	public static class Input {
		public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return GetKey(key) && !Engine.heldBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && GetKey(KeyCode.Mouse0); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && GetKeyDown(KeyCode.Mouse0); }
		public static bool anyKeyDown => Engine.held.Exists(GetKeyDown);

		// Unsmoothed: -1, 0 or 1 from the arrows.
		public static float GetAxis(string axisName) {
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical")
				return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			throw new ArgumentException("Input axis " + axisName + " is not set up");
		}
	}

	public static class Physics {
		// The nearest active object with a Collider whose box the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float nearest = float.PositiveInfinity;
			foreach (GameObject o in Engine.objects) {
				Collider collider = o.GetComponent<Collider>();
				if (!o.activeSelf || !collider)
					continue;
				// The box ignores the object's rotation and scale, unlike a Unity BoxCollider.
				float distance = Enters(ray, o.transform.position, collider.size);
				if (distance <= maxDistance && distance < nearest) {
					nearest = distance;
					hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, transform = o.transform, rigidbody = o.GetComponent<Rigidbody>() };
				}
			}
			return hitInfo.transform;
		}

		// How far along the ray it enters the box; infinity where it misses, or starts inside.
		static float Enters(Ray ray, Vector3 centre, Vector3 size) {
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] low = { centre.x - size.x / 2, centre.y - size.y / 2, centre.z - size.z / 2 };
			float[] high = { centre.x + size.x / 2, centre.y + size.y / 2, centre.z + size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (direction[i] == 0) {
					if (origin[i] < low[i] || origin[i] > high[i])
						return float.PositiveInfinity;
					continue;
				}
				float t1 = (low[i] - origin[i]) / direction[i], t2 = (high[i] - origin[i]) / direction[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near >= 0 && near <= far ? near : float.PositiveInfinity;
		}
	}

	public static class Application {
		public static event Action quitting;

		/// <summary>
		/// Only raises quitting and returns, so the process runs on, unlike a Unity player, which
		/// shuts down.
		/// </summary>
		public static void Quit() { quitting?.Invoke(); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}
}
