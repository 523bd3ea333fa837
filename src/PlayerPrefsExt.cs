/*
 * Reads and writes PlayerPrefs under each PrefKeys member's name, so renaming a member leaves
 * values saved under the old name unread. SavePrefs only calls PlayerPrefs.Save.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs under the game's own keys.
/// </summary>
public static class PlayerPrefsExt
{
	public enum PrefKeys
	{
		timeSpent,
		pedestriansHit,
		carsHit,
		pedestriansHitPoints,
		carsHitPoints,
		timeSpentPoints,
		missionPoints,
		totalScorePoints
	}

	public static float GetFloat (PrefKeys key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key.ToString(), defaultValue);
	}

	public static void SetFloat (PrefKeys key, float value)
	{
		PlayerPrefs.SetFloat(key.ToString(), value);
	}

	public static int GetInt (PrefKeys key)
	{
		// PlayerPrefs.GetInt returns 0 for a key that was never set.
		return PlayerPrefs.GetInt(key.ToString());
	}

	public static void SetInt (PrefKeys key, int value)
	{
		PlayerPrefs.SetInt(key.ToString(), value);
	}

	public static void SavePrefs ()
	{
		PlayerPrefs.Save();
	}
}
