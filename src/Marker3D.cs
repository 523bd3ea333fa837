using UnityEngine;

/// <summary>
/// A screen marker that stays on its target.
/// </summary>
public class Marker3D : MonoBehaviour
{
	public Transform targetTransform;

	void LateUpdate ()
	{
		if(targetTransform != null)
		{
			transform.position = targetTransform.position;
		}
	}
}
