using UnityEngine;

/// <summary>
/// The loaded level's side: places the player and the target at the level's spawn points and owns
/// the AI spawners.
/// </summary>
public class LevelOutput : MonoBehaviour
{
	public NavAISpawner pedestrianSpawner;
	public NavAISpawner carSpawner;

	private LevelPrefs _level;

	public bool CheckLevelPersist (LevelInfo info)
	{
		_level = null;
		foreach(LevelPrefs level in GameRoot.Game.levelIn.levels)
		{
			if(level.info.id == info.id && level.PlayerSpawnPoint != null && level.TargetSpawnPoint != null)
			{
				_level = level;
			}
		}
		return _level != null;
	}

	public Transform InitPlayer (GameObject prefab)
	{
		return Spawn(prefab, _level.PlayerSpawnPoint.transform);
	}

	public Transform InitTarget (GameObject prefab)
	{
		return Spawn(prefab, _level.TargetSpawnPoint.transform);
	}

	public void Dispose ()
	{
		pedestrianSpawner.DespawnAll();
		pedestrianSpawner.enabled = false;
		carSpawner.DespawnAll();
		carSpawner.enabled = false;
	}

	private Transform Spawn (GameObject prefab, Transform point)
	{
		GameObject spawned = Instantiate(prefab, point.position, point.rotation) as GameObject;
		return spawned.transform;
	}
}
