using UnityEngine;

/// <summary>
/// The menu music. One lives across scene loads, so the music keeps playing.
/// </summary>
public class MusicManager : PersistentBehaviour<MusicManager>
{
	public bool IsMusicPlaying()
	{
		return audio.isPlaying;
	}
	
	public void PlayMusic()
	{
		audio.Play();
	}
}
