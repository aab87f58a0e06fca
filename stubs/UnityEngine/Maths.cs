// Stand-in for the Unity engine's maths types: Vector2, Vector3, Quaternion, Matrix4x4, Rect and
// Mathf, with only the members the scripts call, computed with System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		/// <summary>
		/// Prints up to three decimals with trailing zeros dropped, unlike Unity, which prints a
		/// fixed number of decimals.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.###}, {1:0.###})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		internal N.Vector3 Sys { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.Sys + b.Sys); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.Sys - b.Sys); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			N.Vector3 way = target.Sys - current.Sys;
			float length = way.Length();
			if (length <= maxDistanceDelta) return target;
			return From(current.Sys + way * (maxDistanceDelta / length));
		}
		public override string ToString() { return string.Format("({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
	}

	public struct Quaternion {
		internal const float Deg = (float)(Math.PI / 180);
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		// Turns about z, then x, then y, as the engine does.
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
		}
		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			return Vector3.From(N.Vector3.Transform(point.Sys, rotation.q));
		}
		public Vector3 eulerAngles {
			get {
				float x = q.X, y = q.Y, z = q.Z, w = q.W;
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				return new Vector3(Angle(Math.Atan2(2 * (w * x - y * z), Math.Sqrt(m10 * m10 + m11 * m11))),
					Angle(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
					Angle(Math.Atan2(m10, m11)));
			}
		}
		static float Angle(double radians) { return ((float)radians / Deg + 360) % 360; }
		/// <summary>
		/// Prints the Euler angles, where Unity prints the four components x, y, z and w.
		/// </summary>
		public override string ToString() { return eulerAngles.ToString(); }
	}

	public struct Matrix4x4 {
		internal N.Matrix4x4 m;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			Matrix4x4 trs;
			trs.m = N.Matrix4x4.CreateScale(s.Sys) * N.Matrix4x4.CreateFromQuaternion(q.q) * N.Matrix4x4.CreateTranslation(pos.Sys);
			return trs;
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		internal bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		/// <summary>
		/// Prints four bare numbers, unlike Unity, which labels them x, y, width and height.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height); }
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	}
}
