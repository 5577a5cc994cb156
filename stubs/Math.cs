// Plain stand-in for the Unity engine's math types (vectors, quaternions, Mathf, Color, Random),
// written from the calls the game's scripts make. Not the real engine.
using System;

namespace UnityEngine {

	public enum Space { World, Self }

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 right => new Vector3 (1, 0, 0);

		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized { get { float m = magnitude; return m > 1e-6f ? this / m : zero; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public static Vector3 operator * (float f, Vector3 a) => a * f;
		public static Vector3 operator / (Vector3 a, float f) => new Vector3 (a.x / f, a.y / f, a.z / f);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object o) => o is Vector3 v && v == this;
		public override int GetHashCode () => HashCode.Combine (x, y, z);
		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";

		internal static Vector3 Min (Vector3 a, Vector3 b) => new Vector3 (MathF.Min (a.x, b.x), MathF.Min (a.y, b.y), MathF.Min (a.z, b.z));
		internal static Vector3 Max (Vector3 a, Vector3 b) => new Vector3 (MathF.Max (a.x, b.x), MathF.Max (a.y, b.y), MathF.Max (a.z, b.z));
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 LerpUnclamped (Vector3 a, Vector3 b, float t) => a + (b - a) * t;
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => LerpUnclamped (a, b, Mathf.Clamp01 (t));

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDelta || m < 1e-6f ? target : current + d / m * maxDelta;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		// A zero quaternion (new Quaternion ()) counts as no rotation.
		internal Quaternion Valid () {
			float m = MathF.Sqrt (x * x + y * y + z * z + w * w);
			return m < 1e-6f ? identity : new Quaternion (x / m, y / m, z / m, w / m);
		}

		static Quaternion AngleAxis (float deg, Vector3 axis) {
			float h = deg * Mathf.Deg2Rad / 2, s = MathF.Sin (h);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, MathF.Cos (h));
		}

		// Unity's order: around Z, then X, then Y.
		public static Quaternion Euler (float x, float y, float z) =>
			AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);

		public Vector3 eulerAngles {
			get {
				Quaternion q = Valid ();
				float m12 = 2 * (q.y * q.z - q.w * q.x), m02 = 2 * (q.x * q.z + q.w * q.y), m22 = 1 - 2 * (q.x * q.x + q.y * q.y);
				float m10 = 2 * (q.x * q.y + q.w * q.z), m11 = 1 - 2 * (q.x * q.x + q.z * q.z);
				float ex = MathF.Asin (Math.Clamp (-m12, -1f, 1f)), ey, ez;
				if (MathF.Abs (m12) < 0.9999f) {
					ey = MathF.Atan2 (m02, m22);
					ez = MathF.Atan2 (m10, m11);
				} else {
					float m20 = 2 * (q.x * q.z - q.w * q.y), m00 = 1 - 2 * (q.y * q.y + q.z * q.z);
					ey = MathF.Atan2 (-m20, m00);
					ez = 0;
				}
				return new Vector3 (Deg360 (ex), Deg360 (ey), Deg360 (ez));
			}
			set { this = Euler (value); }
		}

		static float Deg360 (float rad) {
			float d = rad * Mathf.Rad2Deg % 360;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			q = q.Valid ();
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		internal Quaternion Inverse () { Quaternion q = Valid (); return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			a = a.Valid (); b = b.Valid ();
			t = Mathf.Clamp01 (t);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			return new Quaternion (a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t,
				a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t).Valid ();
		}

		public static Quaternion LookRotation (Vector3 forward) {
			Vector3 f = forward.normalized;
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross (Vector3.up, f).normalized;
			if (r == Vector3.zero)
				r = Vector3.right;
			Vector3 u = Vector3.Cross (f, r);
			// rotation matrix columns r, u, f to a quaternion
			float tr = r.x + u.y + f.z;
			if (tr > 0) {
				float s = MathF.Sqrt (tr + 1) * 2;
				return new Quaternion ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = MathF.Sqrt (1 + r.x - u.y - f.z) * 2;
				return new Quaternion (s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = MathF.Sqrt (1 + u.y - r.x - f.z) * 2;
				return new Quaternion ((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float s2 = MathF.Sqrt (1 + f.z - r.x - u.y) * 2;
			return new Quaternion ((f.x + r.z) / s2, (f.y + u.z) / s2, s2 / 4, (r.y - u.x) / s2);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Sin (float f) => MathF.Sin (f);
		public static float Clamp (float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01 (float v) => Clamp (v, 0, 1);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
		public static float MoveTowards (float current, float target, float maxDelta) =>
			MathF.Abs (target - current) <= maxDelta ? target : current + MathF.Sign (target - current) * maxDelta;
		public static float DeltaAngle (float current, float target) {
			float d = (target - current) % 360;
			if (d > 180) d -= 360;
			if (d < -180) d += 360;
			return d;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color (1, 0, 0);
		public static Color gray => new Color (0.5f, 0.5f, 0.5f);
	}

	public static class Random {
		static System.Random rng = new System.Random ();
		public static void InitState (int seed) { rng = new System.Random (seed); }
		// The maximum is excluded for whole numbers and included for floats, as in the engine.
		public static int Range (int min, int max) => max <= min ? min : rng.Next (min, max);
		public static float Range (float min, float max) => min + (float) rng.NextDouble () * (max - min);
		public static Vector3 onUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f)); while (v.magnitude < 0.01f || v.magnitude > 1);
				return v.normalized;
			}
		}
		public static Vector3 insideUnitSphere => onUnitSphere * MathF.Cbrt ((float) rng.NextDouble ());
	}
}
