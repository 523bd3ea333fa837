using UnityEngine;

/// <summary>
/// Hands the player's input axes to the vehicle's drivetrain.
/// </summary>
public class MobileControllerAdapter : MonoBehaviour
{
	private Drivetrain _drivetrain;

	void Start ()
	{
		_drivetrain = GetComponent<Drivetrain>();
	}

	void Update ()
	{
		_drivetrain.throttle = Input.GetAxis("Vertical");
		_drivetrain.steer = Input.GetAxis("Horizontal");
	}
}
