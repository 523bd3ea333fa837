using UnityEngine;

[System.Serializable]
public class LevelInfo
{
	public int id;
	public float timeLimit;
	/// <summary>
	/// Index of the weather effect in WeatherManager.
	/// </summary>
	public int weather;
	public DifficultType difficult;
}
