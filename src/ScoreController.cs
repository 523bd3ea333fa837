/*
 * Keeps a list of scored entries, each a type with its points, that only grows as AddScore is
 * called. Listeners on scoreIncEvent learn only the type, then ask for counts or totals, which are
 * found by scanning the whole list. instance is set in Awake, so AddScore can't be reached through
 * it before then.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records every scored object with its points and tells the listeners of each one.
/// </summary>
public class ScoreController : MonoBehaviour
{
	public delegate void ScoreIncHandler (ScoringObjectType scoreType);

	public static ScoreController instance;

	public event ScoreIncHandler scoreIncEvent;

	/// <summary>
	/// Entries are never removed, so counts and totals cover everything scored since this component
	/// was created.
	/// </summary>
	private List<KeyValuePair<ScoringObjectType, int>> _scores = new List<KeyValuePair<ScoringObjectType, int>>();

	void Awake ()
	{
		instance = this;
	}

	public void AddScore (ScoringObjectType scoreType, int points)
	{
		// The entry is stored before the event fires, so a listener that counts or sums inside its
		// handler already sees the new score.
		_scores.Add(new KeyValuePair<ScoringObjectType, int>(scoreType, points));
		if(scoreIncEvent != null)
		{
			scoreIncEvent(scoreType);
		}
	}

	public int CountObjectsByType (ScoringObjectType scoreType)
	{
		int count = 0;
		foreach(KeyValuePair<ScoringObjectType, int> score in _scores)
		{
			if(score.Key == scoreType)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// For example, two Pedestrian hits of 100 each give 200, while a Backup entry with 0 points
	/// adds nothing here but still counts once in CountObjectsByType.
	/// </summary>
	public int PointsByType (ScoringObjectType scoreType)
	{
		int points = 0;
		foreach(KeyValuePair<ScoringObjectType, int> score in _scores)
		{
			if(score.Key == scoreType)
			{
				points += score.Value;
			}
		}
		return points;
	}
}
