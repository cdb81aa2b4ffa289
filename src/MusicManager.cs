using UnityEngine;

/// <summary>
/// The menu music. One lives across scene loads, so the music keeps playing.
/// </summary>
public class MusicManager : MonoBehaviour
{
	private static MusicManager instance = null;
	
	void Awake()
	{
		// A reloaded menu brings its own copy, which goes.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public bool IsMusicPlaying()
	{
		return audio.isPlaying;
	}
	
	public void PlayMusic()
	{
		audio.Play();
	}
}
