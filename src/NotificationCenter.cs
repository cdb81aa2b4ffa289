using System.Collections.Generic;

public delegate void OnNotificationDelegate(Notification note);

public enum NotificationType
{
	OnSpawnEnemy,
	OnSpawnMultipleEnemies,
	OnSpeedUp,
	OnTouchedScreenAccel,
	OnTouchedScreenFire,
	OnIntroDone,
	OnPlayerDestroyed,
	OnPlayerHitFromBack,
	OnPlayerHitFromSide,
	OnPressedPlayAgain,
	OnPressedReturnToMenu,
	OnVideoShown,
	OnFadeOutDone,
	OnBadgeUpdate
}

public class Notification
{
	public NotificationType type;

	public Notification(NotificationType type)
	{
		this.type = type;
	}
}

public class BoolNotification : Notification
{
	public bool varBool;

	public BoolNotification(NotificationType type, bool value) : base(type)
	{
		varBool = value;
	}
}

public class FloatNotification : Notification
{
	public float varFloat;

	public FloatNotification(NotificationType type, float value) : base(type)
	{
		varFloat = value;
	}
}

/// <summary>
/// Passes each posted note to every listener of its type.
/// </summary>
public class NotificationCenter
{
	public static readonly NotificationCenter defaultCenter = new NotificationCenter();
	
	private Dictionary<NotificationType, List<OnNotificationDelegate>> listeners = new Dictionary<NotificationType, List<OnNotificationDelegate>>();
	
	public void addListener(OnNotificationDelegate listener, NotificationType type)
	{
		if(!listeners.ContainsKey(type))
		{
			listeners[type] = new List<OnNotificationDelegate>();
		}
		listeners[type].Add(listener);
	}
	
	public void removeListener(OnNotificationDelegate listener, NotificationType type)
	{
		// A delegate of the same method and object equals the one added, so it is the one removed.
		if(listeners.ContainsKey(type))
		{
			listeners[type].Remove(listener);
		}
	}
	
	public void postNotification(Notification note)
	{
		if(!listeners.ContainsKey(note.type))
		{
			return;
		}
		// A copy is walked, so listeners added or removed by a listener do not break the post.
		foreach(var listener in listeners[note.type].ToArray())
		{
			listener(note);
		}
	}
}
