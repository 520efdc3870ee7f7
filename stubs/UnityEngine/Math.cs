// A stand-in for Unity's part: the vector, colour and math types that the scripts use.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public static float Distance(Vector2 a, Vector2 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b) {
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float d) {
			return new Vector2(a.x * d, a.y * d);
		}

		/// <summary>
		/// Compares exactly here, unlike Unity, where == counts nearly equal vectors as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) {
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2 a, Vector2 b) {
			return !(a == b);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public override bool Equals(object other) {
			return other is Vector2 v && this == v;
		}

		public override int GetHashCode() {
			return HashCode.Combine(x, y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		//Lands exactly on the target once the step reaches it
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);

			if (length <= maxDistanceDelta || length == 0) {
				return target;
			}

			return current + d * (maxDistanceDelta / length);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>
		/// Compares exactly here, unlike Unity, where == counts nearly equal vectors as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) {
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Vector3 v && this == v;
		}

		public override int GetHashCode() {
			return HashCode.Combine(x, y, z);
		}
	}

	public struct Quaternion {
		/// <summary>
		/// This stub Quaternion has no components, unlike Unity, whose identity is (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity {
			get { return new Quaternion(); }
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Color32 {
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c) {
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}
}
