// Stand-in for the Unity engine's math types (Vector3, Vector2, Quaternion, Mathf, Color, Rect, Random):
// real math as the engine defines it, Euler angles in degrees applied z, then x, then y.
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		internal float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }
		// As in the engine, vectors closer than 1e-5 count as equal.
		public static bool operator ==(Vector3 a, Vector3 b) { return Dot(a - b, a - b) < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float length = d.magnitude;
			if (length <= maxDistanceDelta || length == 0) {
				return target;
			}
			return current + d * (maxDistanceDelta / length);
		}

		internal N.Vector3 numerics { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 from(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Vector2 {
		public static Vector2 zero { get { return new Vector2(); } }
	}

	public struct Rect {
		public float height;
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color magenta { get { return new Color(1, 0, 1); } }
		internal static Color white { get { return new Color(1, 1, 1); } }

		internal static Color lerp(Color from, Color to, float t) {
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		Quaternion(N.Quaternion q) {
			x = q.X;
			y = q.Y;
			z = q.Z;
			w = q.W;
		}

		N.Quaternion numerics { get { return new N.Quaternion(x, y, z, w); } }

		internal static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(euler.y * Mathf.Deg2Rad, euler.x * Mathf.Deg2Rad, euler.z * Mathf.Deg2Rad));
		}

		internal static Quaternion AngleAxis(float angle, Vector3 axis) {
			return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.numerics), angle * Mathf.Deg2Rad));
		}

		// The rotation whose z axis points along forward and whose y axis leans to upwards; a zero
		// forward gives the identity, as in the engine.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			if (forward == Vector3.zero) {
				return identity;
			}
			N.Vector3 f = N.Vector3.Normalize(forward.numerics);
			N.Vector3 r = N.Vector3.Cross(upwards.numerics, f);
			r = r.LengthSquared() < 1e-12f ? N.Vector3.UnitX : N.Vector3.Normalize(r);
			N.Vector3 u = N.Vector3.Cross(f, r);
			N.Matrix4x4 m = new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
			return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			return new Quaternion(N.Quaternion.Slerp(a.numerics, b.numerics, Mathf.Clamp(t, 0, 1)));
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.numerics)); }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.numerics * b.numerics); }

		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.from(N.Vector3.Transform(v.numerics, q.numerics)); }

		// Angles in 0..360 that Euler turns back into this rotation.
		public Vector3 eulerAngles {
			get {
				N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(N.Quaternion.Normalize(numerics));
				float ex = Mathf.Asin(Mathf.Clamp(-m.M32, -1, 1));
				float ey, ez = 0;
				if (Mathf.Abs(m.M32) < 0.99999f) {
					ey = Mathf.Atan2(m.M31, m.M33);
					ez = Mathf.Atan2(m.M12, m.M22);
				} else {
					ey = Mathf.Atan2(-m.M13, m.M11);
				}
				return new Vector3(degrees(ex), degrees(ey), degrees(ez));
			}
		}

		static float degrees(float radians) {
			float d = radians * Mathf.Rad2Deg % 360;
			return d < 0 ? d + 360 : d + 0f;
		}
	}

	public static class Mathf {
		public const float PI = (float)System.Math.PI;
		internal const float Deg2Rad = PI * 2 / 360;
		public const float Rad2Deg = 1 / Deg2Rad;

		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		internal static float Asin(float f) { return (float)System.Math.Asin(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Floor(float f) { return (float)System.Math.Floor(f); }
		public static float Min(float a, float b) { return System.Math.Min(a, b); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)System.Math.Round(f); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		// The upper bound is never returned.
		public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }

		/// <summary>
		/// NextSingle stays below 1, so max itself never comes back here, unlike Unity, where the
		/// float Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * random.NextSingle(); }
	}
}
