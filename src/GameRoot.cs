using UnityEngine;

/// <summary>
/// Sits on the scene's root object and makes its managers reachable from anywhere.
/// </summary>
public class GameRoot : MonoBehaviour
{
	public static GameManager Game;
	public static SoundManager Sound;
	public static AdsManager Ads;

	void Awake ()
	{
		Game = GetComponent<GameManager>();
		Sound = GetComponent<SoundManager>();
		Ads = GetComponent<AdsManager>();
	}
}
