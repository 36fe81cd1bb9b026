// Stand-in for the Unity engine, which does not run here: the components that the scripts use, with no
// physics engine, renderer or sound behind them.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force }
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity, centerOfMass;
		public float drag, angularDrag = 0.05f;
		public bool isKinematic;

		// A force changes only the velocity, by force × Time.deltaTime (mass 1); no gravity.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity = velocity + force * Time.deltaTime; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;

		// Force: by force × Time.deltaTime; Impulse: by the whole force (mass 1).
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			float time = mode == ForceMode2D.Impulse ? 1 : Time.deltaTime;
			velocity = new Vector2(velocity.x + force.x * time, velocity.y + force.y * time);
		}
	}

	public class SpringJoint : Component {
		public Vector3 anchor;
		public float spring, damper, maxDistance;
		public Rigidbody connectedBody;
	}

	// Its box, size centred on the object's position and axis-aligned, is what Physics.Raycast meets.
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = Vector3.one;
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Camera : Component { }

	public class Light : Component {
		public float intensity = 1;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1);
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 offset) ? offset : new Vector2(0, 0); }
	}

	public class AudioClip : Object { }

	// Plays nothing: a playing source's time runs on by the frame time in each Engine.Step.
	public class AudioSource : Component {
		public AudioClip clip;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play() { time = 0; isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Component {
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public bool GetBool(string name) { return values.TryGetValue(name, out object value) && (bool)value; }
		public float GetFloat(string name) { return values.TryGetValue(name, out object value) ? (float)value : 0; }
	}

	public class AnimationClip : Object { }

	public class AnimationState {
		public float normalizedSpeed;
	}

	public class Animation : Component {
		public AnimationClip clip;
		public bool isPlaying { get; private set; }
		readonly AnimationState state = new AnimationState();

		// The state of its clip; null for any other name.
		public AnimationState this[string name] => clip && clip.name == name ? state : null;

		public void Play() { isPlaying = true; }
	}
}
