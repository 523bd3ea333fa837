// Stand-in for the Unity engine (UnityEngine.Transform): position and rotation in a hierarchy;
// children follow their parent. Scale is kept but does not pass on to children.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		readonly List<Transform> _children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Transform parent
		{
			get { return _parent; }
			// No check stops a transform from becoming its own ancestor here; Unity refuses such a
			// parent.
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Detach();
				_parent = value;
				if(value != null)
					value._children.Add(this);
				else
					Host.roots.Add(gameObject);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		internal void Detach()
		{
			if(_parent != null)
				_parent._children.Remove(this);
			else
				Host.roots.Remove(gameObject);
		}
	}
}
