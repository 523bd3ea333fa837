/// <summary>
/// A level's saved status; 0 is left for a level with nothing saved.
/// </summary>
public enum CourseStatus
{
	available = 1,
	complete = 2
}
