using UnityEngine;

/// <summary>
/// A clickable marker; a click raises ClickEvent with the marker itself.
/// </summary>
public class GoatCameraTarget : MonoBehaviour
{
	public event System.Action<object> ClickEvent;

	public string description;
	public bool selected;

	public void Switch (bool on)
	{
		selected = on;
	}

	void OnClick ()
	{
		if(ClickEvent != null)
		{
			ClickEvent(this);
		}
	}
}
