using UnityEngine;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Each entry pairs a level's info with its player and target spawn points.
	/// </summary>
	public LevelPrefs[] levels;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

[System.Serializable]
public class LevelPrefs
{
	public LevelInfo info;
	public GameObject PlayerSpawnPoint;
	public GameObject TargetSpawnPoint;
}
