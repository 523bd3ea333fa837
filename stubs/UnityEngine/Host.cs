// Stand-in for the Unity engine's host side, the part that runs the scripts: Frame does what the
// engine does once a frame (Awake and Start on new behaviours, FixedUpdate, a physics step,
// Update, LateUpdate, OnGUI, then the destroys of the frame), and advances Time. SetAxis and Press
// are the player's input; MakePrefab takes an object out of the scene so that it serves only as
// the original of Instantiate.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<string> presses = new List<string>();
		public static readonly List<string> drawn = new List<string>();

		static readonly HashSet<MonoBehaviour> _awoken = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();
		static readonly Dictionary<(System.Type, string), MethodInfo> _methods = new Dictionary<(System.Type, string), MethodInfo>();

		public static void Reset(int seed = 1)
		{
			roots.Clear();
			destroyQueue.Clear();
			presses.Clear();
			drawn.Clear();
			_awoken.Clear();
			_started.Clear();
			Input.axes.Clear();
			Physics.contacts.Clear();
			Random.generator = new System.Random(seed);
			Time.time = 0f;
		}

		public static GameObject MakePrefab(GameObject gameObject)
		{
			roots.Remove(gameObject);
			return gameObject;
		}

		public static void SetAxis(string axisName, float value)
		{
			Input.axes[axisName] = value;
		}

		public static void Press(string caption)
		{
			presses.Add(caption);
		}

		public static void Frame(float deltaTime = 0.02f)
		{
			Time.deltaTime = deltaTime;
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach(MonoBehaviour behaviour in behaviours)
				if(_awoken.Add(behaviour))
					Call(behaviour, "Awake", null);
			foreach(MonoBehaviour behaviour in behaviours)
				if(behaviour.enabled && _started.Add(behaviour))
					Call(behaviour, "Start", null);
			Send(behaviours, "FixedUpdate");
			Physics.Step(deltaTime);
			Send(behaviours, "Update");
			Send(behaviours, "LateUpdate");
			drawn.Clear();
			Send(behaviours, "OnGUI");
			presses.Clear();

			foreach(Object obj in destroyQueue)
			{
				if(obj is Component component)
				{
					component.gameObject.components.Remove(component);
					component.destroyed = true;
				}
				else
				{
					((GameObject)obj).transform.Detach();
					MarkDestroyed((GameObject)obj);
				}
			}
			destroyQueue.Clear();
			Time.time += deltaTime;
		}

		static void Send(MonoBehaviour[] behaviours, string message)
		{
			foreach(MonoBehaviour behaviour in behaviours)
				if(behaviour.enabled && !behaviour.destroyed && _started.Contains(behaviour) && behaviour.gameObject.activeInHierarchy)
					Call(behaviour, message, null);
		}

		// As in the engine, an exception in a script is logged and the frame goes on.
		internal static void Call(Component component, string message, object value)
		{
			MethodInfo method;
			var key = (component.GetType(), message);
			if(!_methods.TryGetValue(key, out method))
				_methods[key] = method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null)
				return;
			try
			{
				method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch(TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		static void MarkDestroyed(GameObject gameObject)
		{
			gameObject.destroyed = true;
			foreach(Component component in gameObject.components)
				component.destroyed = true;
			for(int i = 0; i < gameObject.transform.childCount; i++)
				MarkDestroyed(gameObject.transform.GetChild(i).gameObject);
		}
	}
}
