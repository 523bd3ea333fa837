using UnityEngine;

/// <summary>
/// Holds a vehicle prefab for each PlayerEnum, in the enum's order, and the level's target prefab.
/// </summary>
public class SpawnController : MonoBehaviour
{
	public GameObject[] vehicles;
	public GameObject target;

	private PlayerEnum _playerType;

	public void SelectPlayerByType (PlayerEnum type)
	{
		_playerType = type;
	}

	public PlayerEnum GetPlayerType
	{
		get { return _playerType; }
	}

	public GameObject GetPlayer
	{
		get { return vehicles[(int)_playerType]; }
	}

	public GameObject GetTarget
	{
		get { return target; }
	}
}
