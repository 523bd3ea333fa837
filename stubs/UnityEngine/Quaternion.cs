// Stand-in for the Unity engine (UnityEngine.Quaternion): a rotation. Euler angles turn about Z,
// then X, then Y, as the engine does.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			// A zero vector gives identity silently; Unity also returns identity but logs a
			// message.
			if(forward.magnitude < 1e-5f)
				return identity;
			Vector3 f = forward.normalized;
			return Euler((float)(Math.Asin(-f.y) * 180.0 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180.0 / Math.PI), 0f);
		}

		public Vector3 eulerAngles
		{
			get
			{
				double m12 = 2.0 * (y * z - w * x);
				double m02 = 2.0 * (x * z + w * y), m22 = 1.0 - 2.0 * (x * x + y * y);
				double m10 = 2.0 * (x * y + w * z), m11 = 1.0 - 2.0 * (x * x + z * z);
				return new Vector3(Degrees(Math.Asin(Math.Clamp(-m12, -1.0, 1.0))), Degrees(Math.Atan2(m02, m22)), Degrees(Math.Atan2(m10, m11)));
			}
		}

		static float Degrees(double radians)
		{
			double degrees = radians * 180.0 / Math.PI % 360.0;
			return (float)(degrees < 0 ? degrees + 360.0 : degrees);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2f;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}
}
