// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, the parts of a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Light light
		{
			get { return GetComponent<Light>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Inactive objects are searched too, unlike Unity, which by default finds components only
		/// on active GameObjects.
		/// </summary>
		public Component GetComponentInChildren(System.Type type)
		{
			foreach(Component component in gameObject.components)
				if(type.IsInstanceOfType(component))
					return component;
			for(int i = 0; i < transform.childCount; i++)
			{
				Component found = transform.GetChild(i).GetComponentInChildren(type);
				if(found != null)
					return found;
			}
			return null;
		}

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}
}
