// Stand-in for the Unity engine's services: Time, Random, Debug, Input, PlayerPrefs and the script
// attributes. Time advances and Input axes are set by the host (Host.Frame, Host.SetAxis);
// PlayerPrefs keeps its values in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random(1);

		public static float value
		{
			get { return (float)generator.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			System.Console.WriteLine("Error: " + message);
		}
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { _values[key] = value; }
		public static void SetFloat(string key, float value) { _values[key] = value; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return _values.TryGetValue(key, out value) ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return _values.TryGetValue(key, out value) ? (float)value : defaultValue;
		}

		// The values stay in memory for the life of the process; there is no disk to write here.
		public static void Save()
		{
		}
	}

	public class RangeAttribute : System.Attribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	public sealed class ExecuteInEditMode : System.Attribute
	{
	}
}
