/// <summary>
/// ScoreController counts and sums entries by this kind. The Backup choice is stored with 0 points.
/// </summary>
public enum ScoringObjectType
{
	Checkpoint,
	Pedestrian,
	Car,
	Backup
}
