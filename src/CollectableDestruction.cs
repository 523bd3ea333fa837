using UnityEngine;

/// <summary>
/// The checkpoint. While switched on, the player entering it scores a Checkpoint and switches it
/// off.
/// </summary>
public class CollectableDestruction : MonoBehaviour
{
	public int points = 100;

	private bool _on = true;

	public void Switch (bool on)
	{
		_on = on;
	}

	void OnTriggerEnter (Collider other)
	{
		if(_on && other.transform == GameRoot.Game.player)
		{
			ScoreController.instance.AddScore(ScoringObjectType.Checkpoint, points);
			Switch(false);
		}
	}
}
