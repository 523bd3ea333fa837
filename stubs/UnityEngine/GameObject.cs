// Stand-in for the Unity engine (UnityEngine.GameObject): a named object in the scene holding its
// components; a new one is a root of the scene until it gets a parent.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.roots.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeSelf; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public void SetActiveRecursively(bool state)
		{
			SetActive(state);
			for(int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component component in components)
				if(component is T match)
					return match;
			return null;
		}

		/// <summary>
		/// Unity calls Awake at once here for an active object; in this stub Awake waits for the
		/// next Host.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A message with no receiver is silently skipped; Unity logs an error by default.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach(Component component in components.ToArray())
				if(component is MonoBehaviour)
					Host.Call(component, methodName, value);
		}
	}
}
