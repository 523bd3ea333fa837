// Stand-in for the Unity engine's physics: rigidbodies move by their velocity with drag, boxes are
// axis-aligned, a moving body does not pass into a static solid box, OnTriggerEnter and
// OnCollisionEnter are sent when boxes start to touch, and rays hit the boxes they enter.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;

		/// <summary>
		/// Mass is taken as 1 and the change lands on velocity at once; Unity's default force mode
		/// divides by mass and applies it at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force)
		{
			velocity += force * Time.deltaTime;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				Rigidbody body = null;
				for(Transform t = transform; t != null && body == null; t = t.parent)
					body = t.GetComponent<Rigidbody>();
				return body;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Rotation and scale are ignored, so the box stays axis-aligned at its set size; a Unity
		/// BoxCollider turns and scales with its transform.
		/// </summary>
		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
	}

	public class Collision
	{
		public readonly GameObject gameObject;
		public readonly Vector3 relativeVelocity;

		internal Collision(GameObject gameObject, Vector3 relativeVelocity)
		{
			this.gameObject = gameObject;
			this.relativeVelocity = relativeVelocity;
		}
	}

	public struct LayerMask
	{
		public int value;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Cast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(ray, out hitInfo, maxDistance, -1);
		}

		// A box that holds the ray's origin is not hit, as in the engine.
		static bool Cast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = maxDistance };
			foreach(BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if((layerMask & 1 << box.gameObject.layer) == 0)
					continue;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				Vector3 min = box.min, max = box.max;
				for(int axis = 0; axis < 3; axis++)
				{
					float o = ray.origin[axis], d = ray.direction[axis];
					if(d == 0f)
					{
						if(o < min[axis] || o > max[axis])
							exit = float.NegativeInfinity;
						continue;
					}
					float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
					enter = System.Math.Max(enter, System.Math.Min(t1, t2));
					exit = System.Math.Min(exit, System.Math.Max(t1, t2));
				}
				if(enter >= 0f && enter <= exit && enter <= hit.distance)
					hit = new RaycastHit { point = ray.origin + ray.direction * enter, distance = enter, collider = box };
			}
			return hit.collider != null;
		}

		internal static void Step(float deltaTime)
		{
			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			Rigidbody[] bodies = System.Array.ConvertAll(boxes, box => box.attachedRigidbody);
			var touching = new Dictionary<(Collider, Collider), Vector3>();

			var solids = new List<BoxCollider>();
			for(int i = 0; i < boxes.Length; i++)
				if(bodies[i] == null && !boxes[i].isTrigger)
					solids.Add(boxes[i]);

			foreach(Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				// No gravity is applied here, though a Unity Rigidbody has useGravity on by
				// default.
				body.velocity = body.velocity * Mathf.Clamp01(1f - body.drag * deltaTime);
				for(int axis = 0; axis < 3; axis++)
				{
					Vector3 step = Vector3.zero;
					step[axis] = body.velocity[axis] * deltaTime;
					if(step[axis] == 0f)
						continue;
					body.transform.position += step;
					for(int i = 0; i < boxes.Length; i++)
					{
						BoxCollider wall = bodies[i] == body && !boxes[i].isTrigger ? solids.Find(solid => Overlap(boxes[i], solid)) : null;
						if(wall != null)
						{
							body.transform.position -= step;
							touching[(boxes[i], wall)] = body.velocity;
							body.velocity[axis] = 0f;
							break;
						}
					}
				}
			}

			// Two rigidbodies overlap freely and only get the enter message; Unity would push them
			// apart.
			for(int i = 0; i < boxes.Length; i++)
				for(int j = i + 1; j < boxes.Length; j++)
					if(bodies[i] != bodies[j] && Overlap(boxes[i], boxes[j]))
						touching[(boxes[i], boxes[j])] = Velocity(bodies[i]) - Velocity(bodies[j]);

			foreach(KeyValuePair<(Collider, Collider), Vector3> pair in touching)
			{
				Collider a = pair.Key.Item1, b = pair.Key.Item2;
				if(contacts.Contains((a, b)) || contacts.Contains((b, a)))
					continue;
				if(a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
				else
				{
					a.gameObject.SendMessage("OnCollisionEnter", new Collision(b.gameObject, pair.Value));
					b.gameObject.SendMessage("OnCollisionEnter", new Collision(a.gameObject, -pair.Value));
				}
			}
			contacts = new HashSet<(Collider, Collider)>(touching.Keys);
		}

		static Vector3 Velocity(Rigidbody body)
		{
			return body == null ? Vector3.zero : body.velocity;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			for(int axis = 0; axis < 3; axis++)
				if(aMin[axis] >= bMax[axis] || aMax[axis] <= bMin[axis])
					return false;
			return true;
		}
	}
}
