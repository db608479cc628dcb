// Stand-in for the Unity engine's value types and maths (Vector2, Vector3, Quaternion, Rect, Color, Color32,
// Mathf, Random): a plain replacement written for this game, not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 one = new Vector3(1, 1, 1);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion();
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>
	/// == is approximate, Equals exact; ToString has three decimals, as Achievement compares it.
	/// </summary>
	public struct Color {
		public float r, g, b, a;

		public static readonly Color white = new Color(1, 1, 1, 1);
		public static readonly Color black = new Color(0, 0, 0, 1);
		public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f, 1);
		public static readonly Color yellow = new Color(1, 0.92f, 0.016f, 1);

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public float this[int index] {
			get {
				switch (index) {
				case 0: return r;
				case 1: return g;
				case 2: return b;
				case 3: return a;
				default: throw new IndexOutOfRangeException("Invalid Color index " + index);
				}
			}
		}

		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }

		public static bool operator ==(Color x, Color y) {
			float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}

		public static bool operator !=(Color x, Color y) {
			return !(x == y);
		}

		public override bool Equals(object other) {
			return other is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}

		public override int GetHashCode() {
			return HashCode.Combine(r, g, b, a);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Color32 {
		public byte r, g, b, a;
	}

	public static class Mathf {
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		/// <summary>
		/// Math.Clamp throws ArgumentException when min is greater than max. Unity's Mathf.Clamp
		/// never throws.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static float value {
			// NextDouble never returns 1, so this stub's value lies in [0, 1), while Unity's
			// Random.value includes 1.
			get { return (float)random.NextDouble(); }
		}

		public static float Range(float min, float max) {
			// As a result, max itself is never returned, unlike Unity's float Range, which
			// includes both ends.
			return min + (max - min) * value;
		}
	}
}
