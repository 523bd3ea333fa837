/// <summary>
/// Difficulty of a level, as stored in LevelInfo; Easy is 0.
/// </summary>
public enum DifficultType
{
	Easy,
	Medium,
	Hard
}
