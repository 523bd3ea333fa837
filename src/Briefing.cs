/*
 * Shows the level briefing with a top-down camera on the target and waits; once input.gameStarted
 * becomes true, UpdateState hands over to FreerideCutscene.
 */
using UnityEngine;

public class Briefing : LevelState
{	
	public Briefing(GameManager input)
	{
		input.ShowBriefing();

		SetUpCamera(input.target);

		Debug.Log("Briefing > Level: " + input.levelIn.GetCurrentLevel().info.id + " loaded");
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		// Polled every frame until the flag is set from outside this state.
		if(input.gameStarted)
		{
			return new FreerideCutscene(input);
		}

		return this;
	}

	private void SetUpCamera(Transform target)
	{
		Camera.main.transform.parent.GetComponent<GoatCamera>().enabled = true;
		Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
		Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.TopDown;
	}

	protected override void Dispose ()
	{

	}
}
