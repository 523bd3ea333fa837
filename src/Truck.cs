using UnityEngine;

/// <summary>
/// A drivable vehicle's health and its driver. Every collision takes its impact speed off the
/// hit points.
/// </summary>
public class Truck : MonoBehaviour
{
	public float HitPoints = 100f;
	public Transform driverDoor;
	public GameObject driver;

	void OnCollisionEnter (Collision collision)
	{
		HitPoints -= collision.relativeVelocity.magnitude;
	}
}
