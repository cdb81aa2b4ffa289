using UnityEngine;

/// <summary>
/// One object of this kind lives across scene loads; the copy that a reloaded scene brings goes.
/// </summary>
public class PersistentBehaviour<T> : MonoBehaviour where T : PersistentBehaviour<T>
{
	private static T instance = null;
	
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = (T)this;
		DontDestroyOnLoad(gameObject);
	}
}
