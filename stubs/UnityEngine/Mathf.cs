// Stand-in for the Unity engine (UnityEngine.Mathf): float maths.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		/// <summary>
		/// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
	}
}
