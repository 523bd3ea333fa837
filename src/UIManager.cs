using UnityEngine;

/// <summary>
/// Screen 0 is the game HUD and screen 7 the observe screen; showing one screen hides the rest.
/// </summary>
public class UIManager : MonoBehaviour
{
	public UIScreen[] Screens;
	public Marker3D clueMarker;
	public UILabel description;
	public GameObject steerArrows;
	public UILabel health;
	public UILabel timer;
	public UILabel speed;
	public UILabel distance;
	public UILabel failReason;
	public UILabel score;

	public void ShowScreen (int index)
	{
		for(int i = 0; i < Screens.Length; i++)
		{
			Screens[i].stateOn.SetActive(i == index);
		}
	}

	public void SetDescriptionLabel (string text)
	{
		description.text = text;
	}

	public void SwitchSteerArrows (bool on)
	{
		steerArrows.SetActive(on);
	}
}

[System.Serializable]
public class UIScreen
{
	public GameObject stateOn;
}
