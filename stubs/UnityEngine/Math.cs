// Stand-in for the Unity engine's maths types (Vector2, Vector3, Quaternion, Mathf, Rect, AnimationCurve, Random):
// only the members that the game's scripts call. The quaternion maths is handed to System.Numerics.
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		/// <summary>
		/// Prints up to two decimals and drops trailing zeros, as in (1, 0.5), unlike Unity, which
		/// prints a fixed number of decimals.
		/// </summary>
		public override string ToString () { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }
		/// <summary>
		/// Uses the same format as Vector2, as in (0, 0.25, 10), unlike Unity's fixed decimal
		/// places.
		/// </summary>
		public override string ToString () { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
	}

	public struct Quaternion {
		internal N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator * (Quaternion a, Vector3 v) { N.Vector3 r = N.Vector3.Transform(v.N, a.q); return new Vector3(r.X, r.Y, r.Z); }
		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.N), angle * Mathf.Deg2Rad));
		}
		// Unity turns about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Inverse (Quaternion a) { return new Quaternion(N.Quaternion.Inverse(a.q)); }
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp01(t))); }
		public static float Angle (Quaternion a, Quaternion b) { return System.MathF.Acos(Mathf.Min(System.MathF.Abs(N.Quaternion.Dot(a.q, b.q)), 1f)) * 2f * Mathf.Rad2Deg; }
		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle(from, to);
			return angle == 0 ? to : new Quaternion(N.Quaternion.Slerp(from.q, to.q, Mathf.Min(1f, maxDegreesDelta / angle)));
		}
		// The rotation that looks along a direction, with the world's up kept up.
		public static Quaternion LookRotation (Vector3 forward) {
			return Euler(-Mathf.Atan2(forward.y, new Vector2(forward.x, forward.z).magnitude) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = System.MathF.PI / 180f, Rad2Deg = 180f / System.MathF.PI;
		public static float Abs (float f) { return System.MathF.Abs(f); }
		public static float Sqrt (float f) { return System.MathF.Sqrt(f); }
		public static float Atan2 (float y, float x) { return System.MathF.Atan2(y, x); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static float Sign (float f) { return f >= 0 ? 1f : -1f; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp(v, 0, 1); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float MoveTowards (float current, float target, float maxDelta) {
			return Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
		}
		public static float Repeat (float t, float length) { return Clamp(t - System.MathF.Floor(t / length) * length, 0, length); }
		public static int FloorToInt (float f) { return (int)System.MathF.Floor(f); }
	}

	public struct Rect {
		public float xMin, yMin, xMax, yMax;
		public float width { get { return xMax - xMin; } }
		public bool Contains (Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe (float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between keys and clamped at the ends.</summary>
	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
		public float Evaluate (float t) {
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (t <= keys[i].time) {
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();
		public static void InitState (int seed) { random = new System.Random(seed); }
		/// <summary>
		/// NextDouble never returns 1, unlike Unity's Random.value, whose range includes 1.0.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }
		public static float Range (float min, float max) { return min + (max - min) * value; }
		public static int Range (int min, int max) { return max > min ? random.Next(min, max) : min; }
	}
}
