// Stand-in for the vehicle physics package's Drivetrain: throttle and steer move the rigidbody,
// and velo is its forward speed in metres per second.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public float throttle;
	public float steer;

	const float Acceleration = 10f;
	const float MaxSpeed = 20f;
	const float TurnSpeed = 60f;

	public float velo
	{
		get { return Vector3.Dot(rigidbody.velocity, transform.forward); }
	}

	void FixedUpdate()
	{
		transform.Rotate(0f, steer * TurnSpeed * Time.deltaTime, 0f);
		float speed = Mathf.Clamp(velo + throttle * Acceleration * Time.deltaTime, -MaxSpeed, MaxSpeed);
		rigidbody.velocity = transform.forward * speed + Vector3.up * rigidbody.velocity.y;
	}
}
