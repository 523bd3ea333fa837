// The start: does the engine's part for the game's scripts. It builds the level's scene, runs its
// frames and plays the level twice as a player would, once calling the wrong backup and once the
// right one.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Play(PlayerEnum.Taxi);
		Play(PlayerEnum.Ambulance);
	}

	static void Play(PlayerEnum backup)
	{
		Console.WriteLine("=== Level 1, calling the " + backup + " for backup");
		Scene scene = Scene.Build();
		GameManager game = scene.game;
		scene.Run(() => game.state is Briefing);
		game.StartGame();
		scene.Run(() => game.state is FreerideCutscene);
		Console.WriteLine("Driver plays " + UnityEngine.Object.FindObjectsOfType<Animation>()[0].clip.name);
		scene.Run(() => game.state is Freeride);
		Host.SetAxis("Vertical", 1f);
		Host.Press("Disable Sky");
		scene.Run(() => game.state is Investigation);
		Host.SetAxis("Vertical", 0f);
		Host.Press("Enable Sky");

		GameObject marker = UnityEngine.Object.FindObjectsOfType<GoatCameraTarget>()[0].gameObject;
		for(int click = 0; click < 2; click++)
		{
			marker.SendMessage("OnClick");
			Host.Frame();
			Console.WriteLine("Marker clicked: camera " + Camera.main.transform.parent.GetComponent<GoatCamera>().mode +
				", description " + (game.uiManager.description.gameObject.activeSelf ? game.uiManager.description.text : "hidden"));
		}

		game.SelectBackup(backup);
		scene.Run(() => game.state is BackupRide);
		Console.WriteLine("Driving the " + game.player.name);
		Host.SetAxis("Vertical", 1f);
		// Keeps to the right of the police truck parked at the incident.
		Vector3 waypoint = game.target.position + new Vector3(8f, 0f, 0f);
		scene.Run(() => game.state is Success || game.state is Failure,
			() => Host.SetAxis("Horizontal", Mathf.Clamp(5f * Vector3.Dot(game.player.right, (waypoint - game.player.position).normalized), -1f, 1f)));
		if(game.state is Failure)
			Console.WriteLine("Failed: " + game.uiManager.failReason.text);
		else
			Console.WriteLine("Success: score {0} = mission {1} + time bonus {2} - pedestrians {3} ({4}) - cars {5} ({6}); level 1 status {7}, level 2 status {8}",
				game.uiManager.score.text, Pref(PlayerPrefsExt.PrefKeys.missionPoints), Pref(PlayerPrefsExt.PrefKeys.timeSpentPoints),
				Pref(PlayerPrefsExt.PrefKeys.pedestriansHitPoints), Pref(PlayerPrefsExt.PrefKeys.pedestriansHit),
				Pref(PlayerPrefsExt.PrefKeys.carsHitPoints), Pref(PlayerPrefsExt.PrefKeys.carsHit),
				(CourseStatus)PlayerPrefs.GetInt("Level1Status"), (CourseStatus)PlayerPrefs.GetInt("Level2Status"));
	}

	static int Pref(PlayerPrefsExt.PrefKeys key)
	{
		return PlayerPrefsExt.GetInt(key);
	}
}
