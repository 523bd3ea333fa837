using UnityEngine;

/// <summary>
/// Stores each level's points and status under keys made from the level id.
/// </summary>
public static class SaveLoader
{
	public static void SaveLevelPoints (int levelId, int points)
	{
		PlayerPrefs.SetInt("Level" + levelId + "Points", points);
		PlayerPrefs.Save();
	}

	public static void SaveLevelStatus (int levelId, CourseStatus status)
	{
		PlayerPrefs.SetInt("Level" + levelId + "Status", (int)status);
		PlayerPrefs.Save();
	}
}
