// Stand-in for the Unity engine, which does not run here: objects, components and the calls into scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static implicit operator bool(Object exists) { return (object)exists != null; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T found)
					return found;
			return null;
		}

		// Active or not, unlike the engine's, so that a host can reach every object of its scene.
		public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }

		// Calls methodName on each script of this object that has it, public or private.
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour script)
					script.Call(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
	}

	public class MonoBehaviour : Component {
		bool started;

		// Only on an active object, and Start once before any other call; a null methodName only starts.
		internal void Call(string methodName, object value) {
			if (!gameObject.activeSelf)
				return;
			if (!started) {
				started = true;
				Invoke("Start", null);
			}
			if (methodName != null)
				Invoke(methodName, value);
		}

		object Invoke(string methodName, object value) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return null;
			object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
			return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
		}

		// Runs up to the first yield now, then one step a frame after Update.
		public void StartCoroutine(string methodName, object value) {
			IEnumerator routine = (IEnumerator)Invoke(methodName, value);
			if (routine.MoveNext())
				Engine.routines.Add((this, routine));
		}
	}

	public class Transform : Component {
		public Vector3 position, eulerAngles, localScale = Vector3.one;

		public Vector3 forward { get { return TransformDirection(new Vector3(0, 0, 1)); } }

		public void Rotate(Vector3 eulers) { eulerAngles = eulerAngles + eulers; }

		// Turns by eulerAngles, in degrees: about z, then x, then y.
		public Vector3 TransformDirection(Vector3 direction) {
			return Turn(Turn(Turn(direction, 2, eulerAngles.z), 0, eulerAngles.x), 1, eulerAngles.y);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 v = Turn(Turn(Turn(point - position, 1, -eulerAngles.y), 0, -eulerAngles.x), 2, -eulerAngles.z);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		static Vector3 Turn(Vector3 v, int axis, float degrees) {
			float[] c = { v.x, v.y, v.z };
			int i = (axis + 1) % 3, j = (axis + 2) % 3;
			double angle = degrees * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
			float a = c[i], b = c[j];
			c[i] = (float)(a * cos - b * sin);
			c[j] = (float)(a * sin + b * cos);
			return new Vector3(c[0], c[1], c[2]);
		}
	}
}
