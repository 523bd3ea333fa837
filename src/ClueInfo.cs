using UnityEngine;

/// <summary>
/// What the player reads when a clue is selected.
/// </summary>
public class ClueInfo : MonoBehaviour
{
	public string description;
}
