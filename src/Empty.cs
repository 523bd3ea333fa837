/*
 * An idle LevelState that does no setup and keeps returning itself from UpdateState.
 */
using UnityEngine;

public class Empty : LevelState
{
	public override void Init ()
	{
		base.Init ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		return this;
	}

	protected override void Dispose ()
	{

	}
}
