using UnityEngine;

/// <summary>
/// Counts up by Time.deltaTime on each Tick once started. At the limit it stops and raises
/// onTimeUp once.
/// </summary>
public class Timer
{
	public event System.Action onTimeUp;

	private float _limit;
	private float _current;
	private bool _running;

	public float SetTimeLimit
	{
		set { _limit = value; }
	}

	public float GetTimeRest
	{
		get { return Mathf.Max(0f, _limit - _current); }
	}

	public float GetCurrentTime
	{
		get { return _current; }
	}

	public void StartTimer ()
	{
		_running = true;
	}

	public void Reset ()
	{
		_current = 0f;
		_running = false;
	}

	public void Tick ()
	{
		if(!_running)
		{
			return;
		}

		_current += Time.deltaTime;
		if(_current >= _limit)
		{
			_running = false;
			if(onTimeUp != null)
			{
				onTimeUp();
			}
		}
	}

	public static string TimeStatusInString (float seconds)
	{
		int whole = (int)seconds;
		return (whole / 60).ToString("00") + ":" + (whole % 60).ToString("00");
	}
}
