using UnityEngine;

/// <summary>
/// The camera rig. Each frame it goes to the mode's offset from the target, in the target's own
/// axes, and looks at the target; with smoothCamera it eases toward that place instead.
/// </summary>
public class GoatCamera : MonoBehaviour
{
	public Transform target;
	public GoatCameraMode mode;
	public bool smoothCamera;

	private static readonly Vector3[] Offsets = {
		new Vector3(0f, 60f, 0f),
		new Vector3(0f, 2f, 8f),
		new Vector3(0f, 4f, -9f),
		new Vector3(-3f, 2f, -4f),
		new Vector3(3f, 2f, -4f),
		new Vector3(0f, 6f, -14f),
		new Vector3(0f, 8f, -20f),
		new Vector3(0f, 12f, -30f),
		new Vector3(0f, 3f, -4f)
	};

	void LateUpdate ()
	{
		if(target == null)
		{
			return;
		}

		Vector3 place = target.position + target.rotation * Offsets[(int)mode];
		transform.position = smoothCamera ? Vector3.Lerp(transform.position, place, Time.deltaTime * 5f) : place;
		transform.LookAt(target);
	}
}
