/*
 * Drives one level of the start's scene through GameManager's states by setting input axes, moving
 * the player onto the checkpoint and stepping frames: Briefing, then a FreerideCutscene and
 * Freeride, then Investigation, then Success or Failure either at once or after a BackupCutscene
 * and BackupRide. The helpers chain, with ToBackupRide calling ToInvestigation and that calling
 * ToFreeride, and each one asserts that its state was reached. Tests share static singletons,
 * saved PlayerPrefs and Console output, so the assembly attribute runs them one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A level played through GameManager's states by the frames of the start's scene.
public class LevelTests
{
	/// <summary>
	/// xUnit creates a new class instance for each test, so each test gets a freshly built scene.
	/// </summary>
	readonly Scene _scene = Scene.Build();

	GameManager Game { get { return _scene.game; } }
	/// <summary>
	/// The level under test is the first entry of the game's level list, and tests edit it before
	/// stepping any frame.
	/// </summary>
	LevelPrefs Level { get { return Game.levelIn.levels[0]; } }

	void ToFreeride()
	{
		// Run steps frames until the predicate holds and reports whether it did, so the assert
		// fails when the state never comes.
		Assert.True(_scene.Run(() => Game.state is Briefing));
		Game.StartGame();
		Assert.True(_scene.Run(() => Game.state is Freeride));
	}

	void ToInvestigation()
	{
		ToFreeride();
		Arrive();
		Assert.True(_scene.Run(() => Game.state is Investigation));
	}

	void ToBackupRide(PlayerEnum backup)
	{
		ToInvestigation();
		Game.SelectBackup(backup);
		Assert.True(_scene.Run(() => Game.state is BackupRide));
	}

	// Puts the player inside the checkpoint; a backup vehicle stops beside the parked police truck.
	void Arrive(float side = 0f)
	{
		Game.player.position = Game.target.position + new Vector3(side, 1f, 0f);
	}

	void RunFor(float seconds)
	{
		// Because the predicate never holds, Run steps frames for the whole span.
		_scene.Run(() => false, null, seconds);
	}

	[Fact]
	public void PreloadSetsUpTheLevelThenBriefs()
	{
		// A single frame takes preload far enough to spawn the police truck and the incident and
		// to reach Briefing.
		Host.Frame();
		Assert.IsType<Briefing>(Game.state);
		Assert.Equal("Police(Clone)", Game.player.name);
		Assert.Equal("Incident(Clone)", Game.target.name);
		Assert.Equal(new[] { false, true }, Array.ConvertAll(WeatherManager.instance.weathers, weather => weather.activeSelf));
		// The minimap hangs under screen 0's shown object but stays hidden, while screen 2 is
		// shown during the briefing.
		Assert.Same(Game.uiManager.Screens[0].stateOn.transform, Game.minimap.parent);
		Assert.False(Game.minimap.gameObject.activeSelf);
		Assert.Same(Game.player, _scene.cars.spawnCenter);
		Assert.True(Game.uiManager.Screens[2].stateOn.activeSelf);
	}

	[Theory]
	[InlineData(DifficultType.Easy, 10)]
	[InlineData(DifficultType.Medium, 20)]
	[InlineData(DifficultType.Hard, 25)]
	public void SpawnerCapsFollowTheDifficulty(DifficultType difficult, int cap)
	{
		// This is set before the first frame, so both spawner caps follow it: Easy 10, Medium 20,
		// Hard 25.
		Level.info.difficult = difficult;
		Host.Frame();
		Assert.Equal(cap, _scene.pedestrians.maxSpawnAmount);
		Assert.Equal(cap, _scene.cars.maxSpawnAmount);
	}

	[Fact]
	public void PreloadWithoutTheLevelsSpawnPointsOnlyLogsAnError()
	{
		Level.TargetSpawnPoint = null;
		// Output is captured so the logged error can be read, and it is restored before the
		// asserts so a failing assert doesn't leave it redirected.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Host.Frame();
		Host.Frame();
		Console.SetOut(console);
		Assert.Contains("Error: Preload > LevelOutput NotFound!", log.ToString());
		// With no target spawn point the game stays in Preload, unloaded and without a player, and
		// nothing throws.
		Assert.IsType<Preload>(Game.state);
		Assert.False(Game.gameLoaded);
		Assert.Null(Game.player);
	}

	[Fact]
	public void StartRunsTheDriverToTheDoorThenFreeride()
	{
		_scene.Run(() => Game.state is Briefing);
		Game.StartGame();
		Host.Frame();
		Assert.IsType<FreerideCutscene>(Game.state);
		Animation driver = UnityEngine.Object.FindObjectsOfType<Animation>()[0];
		Assert.Equal("maleRun", driver.clip.name);
		RunFor(1.5f);
		// After 1.5 s the running driver is within 3 units of the truck's driver door.
		Assert.InRange(Vector3.Distance(driver.transform.position, Game.player.GetComponent<Truck>().driverDoor.position), 0f, 3f);
		Assert.True(_scene.Run(() => Game.state is Freeride, null, 1f));
		// Unity's overloaded == reports a destroyed object as null, so this checks that the driver
		// is gone once Freeride starts.
		Assert.True(driver == null);
	}

	[Fact]
	public void FreerideShowsTheHudChattersAndEndsAtTheCheckpoint()
	{
		// With a 100 s limit and a 30.5 s drive, 69.5 s are left, which the timer shows as 01:09
		// with the fraction dropped.
		Level.info.timeLimit = 100f;
		ToFreeride();
		Host.SetAxis("Vertical", 1f);
		RunFor(30.5f);
		UIManager ui = Game.uiManager;
		Assert.Equal("95", ui.health.text);
		Assert.Equal("01:09", ui.timer.text);
		Assert.Equal("72", ui.speed.text);
		Assert.InRange(int.Parse(ui.distance.text), 100, 130);
		Assert.Contains(GameRoot.Sound.source.clip, GameRoot.Sound.ambient);
		Arrive();
		Assert.True(_scene.Run(() => Game.state is Investigation, null, 2.5f));
		Assert.Equal(1, ScoreController.instance.CountObjectsByType(ScoringObjectType.Checkpoint));
	}

	[Fact]
	public void InvestigationMarksTheCluesAndZoomsOnAClickedMarker()
	{
		ToInvestigation();
		GoatCameraTarget[] markers = UnityEngine.Object.FindObjectsOfType<GoatCameraTarget>();
		Assert.Equal(new[] { "Skid marks on the road", "A leaking fuel tank" }, Array.ConvertAll(markers, marker => marker.description));
		GoatCamera camera = Camera.main.transform.parent.GetComponent<GoatCamera>();
		// One click zooms onto the marker's target and shows its description; a second click on
		// the same marker returns to the top-down view of the incident and deselects it.
		markers[0].gameObject.SendMessage("OnClick");
		Assert.Equal(GoatCameraMode.ClueClose, camera.mode);
		Assert.Same(markers[0].GetComponent<Marker3D>().targetTransform, camera.target);
		Assert.Equal("Skid marks on the road", Game.uiManager.description.text);
		Assert.True(Game.uiManager.description.gameObject.activeSelf);
		markers[0].gameObject.SendMessage("OnClick");
		Assert.Equal(GoatCameraMode.TopDown, camera.mode);
		Assert.Same(Game.target, camera.target);
		Assert.False(Game.uiManager.description.gameObject.activeSelf);
		Assert.False(markers[0].selected);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PoliceAsBackupIsJudgedAtOnce(bool policeCanHelp)
	{
		// In the false case Police stays outside the level's answers, so choosing it fails; the
		// true case makes it the only answer.
		if(policeCanHelp)
			Level.correctAnswer = new[] { PlayerEnum.Police };
		ToInvestigation();
		// Choosing Police skips the cutscene and the ride, so the very next frame is already
		// Success or Failure.
		Game.SelectBackup(PlayerEnum.Police);
		Host.Frame();
		Assert.Equal(policeCanHelp ? typeof(Success) : typeof(Failure), Game.state.GetType());
		Assert.Equal(policeCanHelp ? null : "Sorry, but you cant help here", Game.uiManager.failReason.text);
	}

	[Theory]
	[InlineData(PlayerEnum.Ambulance, typeof(Success))]
	[InlineData(PlayerEnum.Taxi, typeof(Failure))]
	public void BackupRideDrivesTheChosenVehicleToTheCheckpoint(PlayerEnum backup, Type outcome)
	{
		ToInvestigation();
		Game.SelectBackup(backup);
		Host.Frame();
		// Any other vehicle first plays a BackupCutscene, and within 2.5 s the player becomes that
		// vehicle's clone.
		Assert.IsType<BackupCutscene>(Game.state);
		Assert.True(_scene.Run(() => Game.state is BackupRide, null, 2.5f));
		Assert.Equal(backup + "(Clone)", Game.player.name);
		Host.SetAxis("Vertical", 1f);
		RunFor(2f);
		Assert.InRange(Game.player.GetComponent<Drivetrain>().velo, 15f, 20f);
		// Arriving during BackupRide ends the level on that frame; the level's answers accept
		// Ambulance but not Taxi.
		Arrive(6f);
		Host.Frame();
		Assert.IsType(outcome, Game.state);
	}

	[Fact]
	public void TheTimeBonusCountsTheBackupRide()
	{
		ToFreeride();
		// Freeride and BackupRide time both count: 50 s plus 55 s puts the spent time between 105
		// and 106, and so slow a finish earns no time points.
		RunFor(50f);
		Arrive();
		_scene.Run(() => Game.state is Investigation);
		Game.SelectBackup(PlayerEnum.Ambulance);
		_scene.Run(() => Game.state is BackupRide);
		RunFor(55f);
		Arrive(6f);
		Host.Frame();
		Assert.IsType<Success>(Game.state);
		Assert.InRange(PlayerPrefsExt.GetFloat(PlayerPrefsExt.PrefKeys.timeSpent, 0f), 105f, 106f);
		Assert.Equal(0, PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.timeSpentPoints));
	}

	[Theory]
	[InlineData(DifficultType.Easy, 1000, 333)]
	[InlineData(DifficultType.Medium, 1500, 500)]
	[InlineData(DifficultType.Hard, 3000, 1000)]
	public void SuccessStoresTheScoreLessPenaltiesAndTheLevelStatuses(DifficultType difficult, int mission, int bonus)
	{
		// A level id of each case's own, so that no other test has saved under it.
		int id = Level.info.id = 10 + 10 * (int)difficult;
		Level.info.difficult = difficult;
		Level.correctAnswer = new[] { PlayerEnum.Police };
		ToFreeride();
		// One pedestrian is placed 5 units along z from the truck, and the run waits up to 3 s for
		// the score to count it.
		UnityEngine.Object.Instantiate(_scene.pedestrians.spawnPrefab[0], Game.player.position + new Vector3(0f, -1f, 5f), Quaternion.identity);
		Host.SetAxis("Vertical", 1f);
		Assert.True(_scene.Run(() => ScoreController.instance.CountObjectsByType(ScoringObjectType.Pedestrian) == 1, null, 3f));
		Arrive();
		_scene.Run(() => Game.state is Investigation);
		Game.SelectBackup(PlayerEnum.Police);
		Host.Frame();
		// Mission points plus the difficulty's bonus, less 100 for the pedestrian; for Easy that
		// is 1000 + 333 - 100 = 1233.
		int total = mission + bonus - 100;
		Assert.Equal(mission, PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.missionPoints));
		Assert.Equal(total, PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.totalScorePoints));
		Assert.Equal(total.ToString(), Game.uiManager.score.text);
		Assert.Equal(total, PlayerPrefs.GetInt("Level" + id + "Points"));
		Assert.Equal((int)CourseStatus.complete, PlayerPrefs.GetInt("Level" + id + "Status"));
		Assert.Equal((int)CourseStatus.available, PlayerPrefs.GetInt("Level" + (id + 1) + "Status"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DamageWinsOverTheCheckpoint(bool backupRide)
	{
		if(backupRide)
			ToBackupRide(PlayerEnum.Ambulance);
		else
			ToFreeride();
		// With zero hit points, reaching the checkpoint is a Failure rather than a Success, in
		// either ride.
		Game.player.GetComponent<Truck>().HitPoints = 0f;
		Arrive(6f);
		Host.Frame();
		Assert.IsType<Failure>(Game.state);
		Assert.Equal("You took too much damage", Game.uiManager.failReason.text);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TimeUpFailsOnTheFailureScreen(bool backupRide)
	{
		Level.info.timeLimit = 5f;
		if(backupRide)
			ToBackupRide(PlayerEnum.Ambulance);
		else
			ToFreeride();
		// With a 5 s limit the level fails within 5.1 s, showing screen 4 and the time-up reason.
		Assert.True(_scene.Run(() => Game.state is Failure, null, 5.1f));
		Assert.True(Game.uiManager.Screens[4].stateOn.activeSelf);
		Assert.Equal("Time is up", Game.uiManager.failReason.text);
	}
}
