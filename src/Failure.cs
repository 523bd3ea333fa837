/*
 * Terminal state: on construction it disposes the level output and reports failure, and
 * UpdateState then keeps returning itself.
 */
using UnityEngine;

public class Failure : LevelState
{
	public Failure (GameManager input)
	{
		input.levelOut.Dispose ();
		input.GameFailed();
	}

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
