/*
 * Runs the backup-vehicle phase of a level as a LevelState. The constructor spawns the vehicle
 * chosen for the level, points the camera, minimap and traffic spawners at it, and starts a
 * repeating chatter timer and a level timer. UpdateState is then called every frame: it refreshes
 * the HUD and ticks both timers. Damage, time running out or the checkpoint score event ends the
 * phase, and the state then disposes itself and returns Success or Failure.
 */
using UnityEngine;

public class BackupRide : LevelState
{
	/// <summary>
	/// Set by OnCheckpointReached from the score event and read on the next UpdateState call.
	/// </summary>
	private bool _checkpointReached = false;
	private Timer _CBChatterTimer;
	private Timer _backupRideTimer;
	/// <summary>
	/// Set by the level timer's onTimeUp callback during a Tick, so it is acted on at the following
	/// UpdateState.
	/// </summary>
	private bool _timeUp = false;

	public BackupRide(GameManager input)
	{
		// Must run first: it replaces input.player, and every later setup step reads input.player
		// or targets the new vehicle.
		SwitchPlayerVehicle(input);
		input.ShowGameHUD();
		SetUpCamera(input.player);
		// Runs after SetUpCamera so the per-vehicle mode overrides the ThirdPersonFar default set
		// there.
		SetUpCameraMode(input);
		SetUpMinimapMarkers(input);

		EnableTargetCheckpoint(input);
		SetUpChatterTimer();
		SetUpLevelTimer(input);

		SetupNavigationAI(input);

		// Subscribes to a singleton's event, and Dispose removes this handler, so every exit path
		// from UpdateState calls Dispose before returning a new state.
		ScoreController.instance.scoreIncEvent += OnCheckpointReached;

		input.player.GetComponent<MobileControllerAdapter>().enabled = true;

		Debug.Log("BackupRide > Level: " + input.levelIn.GetCurrentLevel().info.id + " loaded");
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		// Checks run in the order damage, time, checkpoint, so if several hold on one frame the
		// damage reason is the one shown.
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
			LevelState s;

			// Reaching the checkpoint alone is not enough; the vehicle type must also be one the
			// level accepts.
			if(IsBackupCorrect(input))
			{
				s = new Success(input);
			}
			else
			{
				input.SetFailReason("Sorry, but you cant help here");
				s = new Failure(input);
			}

			return s;
		}
		else
		{
			input.UpdateHealth(input.player.GetComponent<Truck>().HitPoints);
			input.UpdateTimer(Timer.TimeStatusInString(_backupRideTimer.GetTimeRest));

			float _speedValue = Mathf.Abs(input.player.GetComponent<Drivetrain>().velo);
			// Example: a velo of -12.5 becomes 12.5, times 3.6 is 45, shown as "45" because F0
			// rounds to no decimals.
			input.UpdateSpeedometer((_speedValue * 3.6f).ToString("F0"));
			float _distanceValue = Mathf.Abs(Vector3.Distance(input.target.position, input.player.position));
			input.UpdateDistanceometer(_distanceValue.ToString("F0"));

			input.uiManager.SwitchSteerArrows(SettingsController.instance.virtualInput);

			// Ticking here drives the onTimeUp callbacks, which set _timeUp or replay chatter;
			// time-up is handled on the next call.
			_CBChatterTimer.Tick();
			_backupRideTimer.Tick();

			return this;
		}
	}

	private void EnableTargetCheckpoint(GameManager input)
	{
		if(input.target.transform.childCount > 0)
		{
			// Only the first child carrying a CollectableDestruction is switched on and later ones
			// stay as they are; if no child has one, nothing is enabled.
			for(int i = 0; i < input.target.childCount; ++i)
			{
				Transform _target = input.target.GetChild(i);

				if(_target.GetComponent<CollectableDestruction> () != null)
				{
					_target.GetComponent<CollectableDestruction> ().Switch (true);
					return;
				}
			}
		}
	}

	private bool IsBackupCorrect(GameManager input)
	{
		// Returns true if the spawned vehicle type appears in the level's correctAnswer list; an
		// empty list always gives false and so Failure.
		PlayerEnum[] _correctAnswers = input.levelIn.GetCurrentLevel().correctAnswer;
		foreach(PlayerEnum _correctAnswer in _correctAnswers)
		{
			if(_correctAnswer == input.levelIn.GetCurrentLevel().spawnController.GetPlayerType)
			{
				return true;
			}
		}
		return false;
	}

	private void SwitchPlayerVehicle(GameManager input)
	{
		Transform _player = input.levelOut.InitPlayer(input.levelIn.GetCurrentLevel().spawnController.GetPlayer);
		input.SetPlayer(_player);

		// set up general things
		SetUpCamera(_player);
	}

	private void SetUpChatterTimer()
	{
		_CBChatterTimer = new Timer();
		// Each expiry calls PlayAmbientSound, which builds a fresh timer in this field, so chatter
		// repeats about every 30 seconds while UpdateState keeps ticking it.
		_CBChatterTimer.StartTimer();
		_CBChatterTimer.SetTimeLimit = 30.0f;
		_CBChatterTimer.onTimeUp += PlayAmbientSound;
	}

	private void SetUpLevelTimer(GameManager input)
	{
		_backupRideTimer = new Timer();
		_backupRideTimer.StartTimer();
		_backupRideTimer.SetTimeLimit = input.levelIn.GetCurrentLevel().info.timeLimit;
		_backupRideTimer.onTimeUp += LevelTimeIsUp;
	}

	private void PlayAmbientSound()
	{
		GameRoot.Sound.PlayAmbient();
		SetUpChatterTimer();
	}

	private void LevelTimeIsUp()
	{
		_timeUp = true;
	}

	private void SetUpCamera(Transform target)
	{
		Camera.main.transform.parent.GetComponent<GoatCamera>().enabled = true;
		Camera.main.transform.parent.GetComponent<GoatCamera>().smoothCamera = false;
		Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
		Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
	}

	private void SetUpCameraMode(GameManager input)
	{
		// Vehicle types not listed here keep the ThirdPersonFar mode from SetUpCamera.
		switch(input.levelIn.GetCurrentLevel().spawnController.GetPlayerType)
		{
			case PlayerEnum.Police:
			{
				Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonMedium;
				break;
			}
			
			case PlayerEnum.Taxi:
			{
				Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonClose;
				break;
			}
			
			case PlayerEnum.Ambulance:
			{
				Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
				break;
			}
			
			case PlayerEnum.GarbageTruck:
			{
				Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
				break;
			}

			case PlayerEnum.Firetruck:
			{
				Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonVeryFar;
				break;
			}
		}
	}

	private void SetUpMinimapMarkers(GameManager input)
	{
		NJGMap.instance.miniMap.target = input.player;
		input.target.GetComponent<NJGMapItem>().type = 2;
		input.player.GetComponent<NJGMapItem>().type = 1;
	}

	private void SetupNavigationAI(GameManager input)
	{
		// Centres pedestrian and car spawning on the new vehicle so traffic appears around it.
		input.levelOut.pedestrianSpawner.spawnCenter = input.player;
		input.levelOut.carSpawner.spawnCenter = input.player;
	}

	public void OnCheckpointReached(ScoringObjectType scoreType)
	{
		// Other score types are ignored.
		if(scoreType == ScoringObjectType.Checkpoint)
		{
			_checkpointReached = true;
		}
	}

	protected override void Dispose ()
	{
		// Adds this ride's elapsed time to the stored total, starting from 0 when no value has
		// been saved yet.
		float _storedTimeSpent = PlayerPrefsExt.GetFloat(PlayerPrefsExt.PrefKeys.timeSpent, 0.0f);
		PlayerPrefsExt.SetFloat(PlayerPrefsExt.PrefKeys.timeSpent, _storedTimeSpent + _backupRideTimer.GetCurrentTime);
		_timeUp = false;
		ScoreController.instance.scoreIncEvent -= OnCheckpointReached;
	}
}
