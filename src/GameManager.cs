using UnityEngine;

/// <summary>
/// Runs the level's states and gives them the screens, the HUD and the level's objects.
/// </summary>
public class GameManager : MonoBehaviour
{
	public Transform player;
	public Transform target;
	public Transform minimap;
	public LevelManager levelIn;
	public LevelOutput levelOut;
	public UIManager uiManager;
	public bool gameStarted;
	public bool gameLoaded;
	public LevelState state;

	private string _failReason;

	void Start ()
	{
		state = new Preload(this);
	}

	void Update ()
	{
		state = state.UpdateState(this);
	}

	public void ShowGameHUD ()
	{
		uiManager.ShowScreen(0);
	}

	public void ShowLoading ()
	{
		uiManager.ShowScreen(1);
	}

	public void ShowBriefing ()
	{
		uiManager.ShowScreen(2);
	}

	public void ShowEmptyScreen ()
	{
		uiManager.ShowScreen(3);
	}

	public void ShowObserveScreen ()
	{
		uiManager.ShowScreen(7);
	}

	public void SetPlayer (Transform newPlayer)
	{
		player = newPlayer;
	}

	public void SetTarget (Transform newTarget)
	{
		target = newTarget;
	}

	public void SetFailReason (string reason)
	{
		_failReason = reason;
	}

	public void UpdateHealth (float hitPoints)
	{
		uiManager.health.text = hitPoints.ToString("F0");
	}

	public void UpdateTimer (string time)
	{
		uiManager.timer.text = time;
	}

	public void UpdateSpeedometer (string speed)
	{
		uiManager.speed.text = speed;
	}

	public void UpdateDistanceometer (string distance)
	{
		uiManager.distance.text = distance;
	}

	public void GameLoaded ()
	{
		gameLoaded = true;
	}

	public void GameFailed ()
	{
		uiManager.ShowScreen(4);
		uiManager.failReason.text = _failReason;
	}

	public void GameComplete ()
	{
		uiManager.ShowScreen(5);
		uiManager.score.text = PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.totalScorePoints).ToString();
	}

	/// <summary>
	/// The briefing screen's start button.
	/// </summary>
	public void StartGame ()
	{
		gameStarted = true;
	}

	/// <summary>
	/// The observe screen's backup buttons: the chosen vehicle is selected for the level and the
	/// choice is reported as a score, which ends the investigation.
	/// </summary>
	public void SelectBackup (PlayerEnum type)
	{
		levelIn.GetCurrentLevel().spawnController.SelectPlayerByType(type);
		ScoreController.instance.AddScore(ScoringObjectType.Backup, 0);
	}
}
