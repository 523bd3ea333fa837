using UnityEngine;

/// <summary>
/// One step of a level. GameManager keeps the current state and replaces it with whatever
/// UpdateState returns each frame.
/// </summary>
public abstract class LevelState
{
	public virtual void Init ()
	{
	}

	public virtual void SwitchState ()
	{
	}

	public abstract LevelState UpdateState (GameManager input);

	protected abstract void Dispose ();
}
