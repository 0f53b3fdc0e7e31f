// Stand-in of the game engine, written for the scripts in src/: vectors, rotations and random
// numbers, handing the math on to System.Numerics. It is not the engine.
using N = System.Numerics;

namespace UnityEngine {

	public struct Vector3 {

		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

		public static implicit operator N.Vector3 (Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector3 (N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return N.Vector3.Add(a, b); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return N.Vector3.Subtract(a, b); }
		public static Vector3 operator - (Vector3 a) { return N.Vector3.Negate(a); }
		public static Vector3 operator * (Vector3 a, float d) { return N.Vector3.Multiply(a, d); }
		public static Vector3 operator * (float d, Vector3 a) { return N.Vector3.Multiply(a, d); }

		public static float Distance (Vector3 a, Vector3 b) {
			return N.Vector3.Distance(a, b);
		}

		// In degrees.
		public static float Angle (Vector3 from, Vector3 to) {
			// A zero vector here gives NaN from Normalize, where Unity returns 0.
			float cos = N.Vector3.Dot(N.Vector3.Normalize(from), N.Vector3.Normalize(to));
			return (float)System.Math.Acos(System.Math.Clamp(cos, -1, 1)) * Mathf.Rad2Deg;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return N.Vector3.Lerp(a, b, System.Math.Clamp(t, 0, 1));
		}

		public override string ToString () {
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {

		private N.Quaternion q;

		private Quaternion (N.Quaternion q) {
			this.q = q;
		}

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		// Rotates about z, then x, then y, in degrees.
		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}

		public static Quaternion LookRotation (Vector3 forward) {
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) {
			// A zero forward, or one parallel to upwards, gives NaN here, where Unity returns the
			// identity for a zero forward.
			N.Vector3 z = N.Vector3.Normalize(forward);
			N.Vector3 x = N.Vector3.Normalize(N.Vector3.Cross(upwards, z));
			N.Vector3 y = N.Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
				x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			return new Quaternion(N.Quaternion.Slerp(a.q, b.q, System.Math.Clamp(t, 0, 1)));
		}

		public static Quaternion Inverse (Quaternion rotation) {
			return new Quaternion(N.Quaternion.Inverse(rotation.q));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator * (Quaternion rotation, Vector3 point) { return N.Vector3.Transform(point, rotation.q); }

		// Degrees from 0 to 360, read back in the order that Euler applies them.
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward;
				Vector3 r = this * new Vector3(1, 0, 0);
				Vector3 u = this * Vector3.up;
				return new Vector3(Degrees(System.Math.Asin(System.Math.Clamp(-f.y, -1, 1))),
					Degrees(System.Math.Atan2(f.x, f.z)), Degrees(System.Math.Atan2(r.y, u.y)));
			}
		}

		private static float Degrees (double radians) {
			return ((float)radians * Mathf.Rad2Deg + 360) % 360;
		}
	}

	public static class Mathf {

		public const float Deg2Rad = (float)System.Math.PI / 180;
		public const float Rad2Deg = 180 / (float)System.Math.PI;

		public static float Sin (float f) {
			return (float)System.Math.Sin(f);
		}
	}

	public static class Random {

		private static readonly System.Random random = new System.Random();

		// From min to max.
		public static float Range (float min, float max) {
			// NextDouble stays below 1, so max itself is never returned here, while Unity's float
			// Range may return it.
			return min + (float)random.NextDouble() * (max - min);
		}

		// From min to max, max left out.
		public static int Range (int min, int max) {
			return random.Next(min, max);
		}

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do {
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				} while (N.Vector3.Dot(v, v) > 1);
				return v;
			}
		}
	}
}
