using UnityEngine;

/// <summary>
/// App-wide data and the native side's callbacks. One lives across scene loads.
/// </summary>
public class AppEventHandler : PersistentBehaviour<AppEventHandler>
{
	public const string gameName = "Racer";
	// Ascending scores, and the achievement unlocked at each. Achievements are checked at each
	// speed-up, every 300 points, so each score is one of those.
	public static readonly int[] AchievementPoints = { 600, 1500, 3000, 6000 };
	public static readonly string[] Achievements = { "YOUR_ACHIEVEMENT_ID_1", "YOUR_ACHIEVEMENT_ID_2", "YOUR_ACHIEVEMENT_ID_3", "YOUR_ACHIEVEMENT_ID_4" };
	
	public bool FirstAppLaunch = true;
	
	public static bool IsPlayerGameCenterAuthenticated()
	{
		return SingletonPlayerPref.Instance.PlayerConnected == 1;
	}
	
	//Buttons take no more taps once their colliders are off
	public static void DisableAllButtons(GameObject panel)
	{
		foreach(var button in panel.GetComponentsInChildren<Collider>())
		{
			button.enabled = false;
		}
	}
	
	//Native callback: sign-in finished
	void OnPlayerSignedIn(string connected)
	{
		SingletonPlayerPref.Instance.PlayerConnected = int.Parse(connected);
		// A player who asked for the leaderboard before signing in sees it now.
		if(IsPlayerGameCenterAuthenticated() && SingletonPlayerPref.Instance.ShouldShowLeaderboard)
		{
			SingletonPlayerPref.Instance.ShouldShowLeaderboard = false;
			AlleTro.Bridge.showLeaderboard("YOUR_LEADERBOARD_ID");
		}
	}
	
	//Native callback: the rewarded video was watched, so the level is replayed
	void OnIncentivizedVideoFinished(string placement)
	{
		NotificationCenter.defaultCenter.postNotification(new BoolNotification(NotificationType.OnVideoShown, true));
	}
	
	//Native callback: the cross-promotion service's count of new games
	void OnBadgeCount(string count)
	{
		SingletonPlayerPref.Instance.Badge = int.Parse(count);
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnBadgeUpdate));
	}
	
	void OnApplicationQuit()
	{
		SingletonPlayerPref.Instance.Save();
	}
}
