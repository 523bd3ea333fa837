using UnityEngine;

/// <summary>
/// Plays a random clip from the list asked for.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioSource source;
	public AudioClip[] ambient;
	public AudioClip[] startGame;

	public void PlayAmbient ()
	{
		PlayRandom(ambient);
	}

	public void PlayStartGameRandom ()
	{
		PlayRandom(startGame);
	}

	private void PlayRandom (AudioClip[] clips)
	{
		source.clip = clips[Random.Range(0, clips.Length)];
		source.Play();
	}
}
