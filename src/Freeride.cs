/*
 * Runs the free-driving phase of a level with the current player vehicle. It shows the HUD,
 * activates and builds the minimap, follows the player with the camera, and starts chatter and
 * level timers. Each UpdateState refreshes health, time, speed and distance and ticks the timers.
 * Damage or time running out leads to Failure, while the checkpoint score event leads to
 * InvestigationCutscene. Dispose runs before every transition to store the elapsed time and
 * unsubscribe from the score event.
 */
using UnityEngine;

public class Freeride : LevelState
{
	private Transform _player;

	private Timer _CBChatterTimer;
	private Timer _freeRideTimer;

	private bool _checkpointReached = false;
	private bool _timeUp = false;
	
	public Freeride(GameManager input)
	{
		input.ShowGameHUD();
		// Cached for the health readout; the other per-frame reads go through input.player.
		_player = input.player;

		SetUpMinimapMarkers(input);
		SetUpCamera(_player);
		SetUpChatterTimer();
		SetUpLevelTimer(input);

		ScoreController.instance.scoreIncEvent += OnCheckpointReached;
		GameRoot.Sound.PlayStartGameRandom();

		Debug.Log("FreeRide > loaded");
	}

	public override void Init ()
	{
		base.Init ();
	}
	
	public override LevelState UpdateState (GameManager input)
	{
		// Damage is checked first, then time, then the checkpoint, so the damage reason wins when
		// several happen on one frame.
		if(input.player.GetComponent<Truck>().HitPoints <= 0)
		{
			Dispose();
			input.SetFailReason("You took too much damage");
			return new Failure(input);
		}

		if(_timeUp)
		{
			Dispose();
			input.SetFailReason("Time is up");
			return new Failure(input);
		}

		if(_checkpointReached)
		{
			Dispose();
			return new InvestigationCutscene(input);
		}
		else
		{
			input.UpdateHealth(_player.GetComponent<Truck>().HitPoints);
			input.UpdateTimer(Timer.TimeStatusInString(_freeRideTimer.GetTimeRest));

			float _speedValue = Mathf.Abs(input.player.GetComponent<Drivetrain>().velo);
			input.UpdateSpeedometer((_speedValue * 3.6f).ToString("F0"));
			float _distanceValue = Mathf.Abs(Vector3.Distance(input.target.position, input.player.position));
			input.UpdateDistanceometer(_distanceValue.ToString("F0"));

			input.uiManager.SwitchSteerArrows(SettingsController.instance.virtualInput);

			// Ticking fires the onTimeUp callbacks: chatter rebuilds its own timer, and level
			// time-up is acted on the next frame.
			_CBChatterTimer.Tick();
			_freeRideTimer.Tick();

			return this;
		}
	}

	private void PlayAmbientSound()
	{
		GameRoot.Sound.PlayAmbient();
		SetUpChatterTimer();
	}

	private void SetUpChatterTimer()
	{
		_CBChatterTimer = new Timer();
		_CBChatterTimer.StartTimer();
		_CBChatterTimer.SetTimeLimit = 30.0f;
		_CBChatterTimer.onTimeUp += PlayAmbientSound;
	}

	private void SetUpLevelTimer(GameManager input)
	{
		_freeRideTimer = new Timer();
		_freeRideTimer.StartTimer();
		_freeRideTimer.SetTimeLimit = input.levelIn.GetCurrentLevel().info.timeLimit;
		_freeRideTimer.onTimeUp += LevelTimeIsUp;
	}

	private void LevelTimeIsUp()
	{
		_timeUp = true;
	}

	private void SetUpCamera(Transform target)
	{
		Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
		Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonMedium;
	}

	private void SetUpMinimapMarkers(GameManager input)
	{
		// The minimap object is activated before GenerateMap runs and the target is assigned.
		input.minimap.gameObject.SetActive(true);
		NJGMap.instance.GenerateMap();
		NJGMap.instance.miniMap.target = input.player;
		NJGMap.instance.miniMap.rotateWithPlayer = true;
		input.target.GetComponent<NJGMapItem>().type = 2;
		input.player.GetComponent<NJGMapItem>().type = 1;
	}

	public void OnCheckpointReached(ScoringObjectType scoreType)
	{
		if(scoreType == ScoringObjectType.Checkpoint)
		{
			_checkpointReached = true;
		}
	}

	protected override void Dispose ()
	{
		// Stores this ride's elapsed time under timeSpent, then clears references and flags and
		// unsubscribes from the singleton score event.
		PlayerPrefsExt.SetFloat(PlayerPrefsExt.PrefKeys.timeSpent, _freeRideTimer.GetCurrentTime);
		_CBChatterTimer = null;
		_freeRideTimer = null;
		_player = null;
		_checkpointReached = false;
		_timeUp = false;
		ScoreController.instance.scoreIncEvent -= OnCheckpointReached;
	}
}
