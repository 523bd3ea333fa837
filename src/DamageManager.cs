using UnityEngine;

/// <summary>
/// On a spawned pedestrian or car: when the player hits it, it scores its type with its penalty
/// points and dies.
/// </summary>
public class DamageManager : MonoBehaviour
{
	public ScoringObjectType type = ScoringObjectType.Pedestrian;
	public int points = 100;

	public event System.Action<GameObject> onDeath;

	void OnCollisionEnter (Collision collision)
	{
		if(collision.gameObject.transform == GameRoot.Game.player)
		{
			ScoreController.instance.AddScore(type, points);
			if(onDeath != null)
			{
				onDeath(gameObject);
			}
		}
	}
}
