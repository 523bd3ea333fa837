using UnityEngine;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Each entry pairs a level's info with its player and target spawn points.
	/// </summary>
	public LevelPrefs[] levels;
	public int currentLevel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public LevelPrefs GetCurrentLevel () {
		return levels[currentLevel];
	}
}

[System.Serializable]
public class LevelPrefs
{
	public LevelInfo info;
	public GameObject PlayerSpawnPoint;
	public GameObject TargetSpawnPoint;
	/// <summary>
	/// The backup vehicles that can help at this level's incident.
	/// </summary>
	public PlayerEnum[] correctAnswer;
	public SpawnController spawnController;
}
