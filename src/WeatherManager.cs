using UnityEngine;

/// <summary>
/// Plays one of the weather effects and keeps it over its target.
/// </summary>
public class WeatherManager : MonoBehaviour
{
	public static WeatherManager instance;

	public GameObject[] weathers;

	private int _weather;
	private GameObject _target;

	public GameObject SetTarget
	{
		set { _target = value; }
	}

	void Awake ()
	{
		instance = this;
	}

	void LateUpdate ()
	{
		if(_target != null)
		{
			weathers[_weather].transform.position = _target.transform.position;
		}
	}

	public void SetWeather (int weather)
	{
		_weather = weather;
	}

	public void PlayWeather ()
	{
		for(int i = 0; i < weathers.Length; i++)
		{
			weathers[i].SetActive(i == _weather);
		}
	}
}
