// Stand-in for the Unity engine's immediate-mode GUI: labels and buttons are recorded in
// Host.drawn, and a button returns true on the frame after the host pressed its caption.
namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color;
	}

	public class GUISkin : Object
	{
	}

	public class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
			Host.drawn.Add(text);
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			return Mathf.Clamp(value, leftValue, rightValue);
		}

		public static bool Button(string text)
		{
			Host.drawn.Add("[" + text + "]");
			return Host.presses.Remove(text);
		}
	}
}
