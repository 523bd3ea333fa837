using UnityEngine;

public class SettingsController : MonoBehaviour
{
	public static SettingsController instance;

	/// <summary>
	/// True when the player steers with the on-screen arrows.
	/// </summary>
	public bool virtualInput;

	void Awake ()
	{
		instance = this;
	}
}
