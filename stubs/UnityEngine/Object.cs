// Stand-in for the Unity engine (UnityEngine.Object): the base of what a scene holds. Instantiate
// copies a whole hierarchy and points references inside it at the copies; Destroy takes effect at
// the end of the frame, after which the object compares equal to null.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			var copies = new Dictionary<Object, Object>();
			// An original that is a Component throws InvalidCastException here; Unity copies that
			// component's whole GameObject.
			GameObject copy = Copy((GameObject)original, null, copies);
			copy.name = original.name + "(Clone)";
			foreach(Object component in copies.Values)
				if(component is Component && !(component is Transform))
					Remap(component, copies);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Host.destroyQueue.Add(obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach(GameObject root in Host.roots.ToArray())
				Collect(root, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject gameObject, List<T> found) where T : Object
		{
			if(!gameObject.activeSelf)
				return;
			foreach(Component component in gameObject.components)
				if(component is T match)
					found.Add(match);
			for(int i = 0; i < gameObject.transform.childCount; i++)
				Collect(gameObject.transform.GetChild(i).gameObject, found);
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			if(parent != null)
				copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach(Component component in source.components)
			{
				if(component is Transform)
					continue;
				// MemberwiseClone copies every field, private ones too, and shares lists and
				// arrays with the original; Unity copies only serialized fields and gives those
				// collections their own copies.
				Component clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				copies[component] = clone;
			}
			for(int i = 0; i < source.transform.childCount; i++)
				Copy(source.transform.GetChild(i).gameObject, copy.transform, copies);
			return copy;
		}

		static void Remap(Object component, Dictionary<Object, Object> copies)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for(System.Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
				foreach(FieldInfo field in type.GetFields(fields))
					if(field.GetValue(component) is Object reference && copies.TryGetValue(reference, out Object copy))
						field.SetValue(component, copy);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
