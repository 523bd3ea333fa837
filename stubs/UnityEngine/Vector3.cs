// Stand-in for the Unity engine (UnityEngine.Vector3): a point or direction in 3D space.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		/// <summary>
		/// Any index other than 0 or 1 reads or writes z here; Unity throws
		/// IndexOutOfRangeException for indices outside 0 to 2.
		/// </summary>
		public float this[int index]
		{
			get { return index == 0 ? x : index == 1 ? y : z; }
			set
			{
				if(index == 0) x = value;
				else if(index == 1) y = value;
				else z = value;
			}
		}

		public float magnitude
		{
			get { return (float)System.Math.Sqrt(x * x + y * y + z * z); }
		}

		public Vector3 normalized
		{
			get { return magnitude > 1e-5f ? this / magnitude : zero; }
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
