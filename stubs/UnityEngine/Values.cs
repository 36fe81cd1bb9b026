// Stand-in for the Unity engine, which does not run here: vectors, colours, rays and their math.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public override string ToString() { return $"({x:F2}, {y:F2})"; }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>
		/// Compares each component exactly, unlike Unity, whose == also treats vectors a tiny
		/// distance apart as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }

		public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);

		public static Color Lerp(Color from, Color to, float t) {
			t = Mathf.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		public override string ToString() { return $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})"; }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }

		// Goes from 0 up to length and back down, over and over, as t grows.
		public static float PingPong(float t, float length) {
			float repeated = t - (float)Math.Floor(t / (2 * length)) * 2 * length;
			return length - Math.Abs(repeated - length);
		}
	}

	public struct Ray {
		/// <summary>
		/// direction is used as given, unlike Unity's Ray, which normalizes it, so GetPoint steps
		/// by its length.
		/// </summary>
		public Vector3 origin, direction;

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Transform transform;
		public Rigidbody rigidbody;
	}
}
