// Stand-in for the AlleTro native bridge (not its code) to the ad, leaderboard, achievement, sign-in
// and cross-promotion services: each call prints. No rewarded video is available unless a test sets
// VideoAvailable; a shown video and a sign-in call the AppEventHandler object back, as the native side does.
using UnityEngine;

namespace AlleTro
{
	public static class Bridge
	{
		public static bool VideoAvailable = false;

		public static bool isAvailableHZIncentivizedAd(string tag) { return VideoAvailable; }

		public static void showHZIncentivizedAd(string tag)
		{
			Debug.Log("[ad] rewarded video " + tag);
			GameObject.Find("AppEventHandler").SendMessage("OnIncentivizedVideoFinished", tag);
		}

		public static void showHZInterstitialAd(string tag) { Debug.Log("[ad] interstitial " + tag); }
		public static void showLeaderboard(string id) { Debug.Log("[leaderboard] " + id); }
		public static void UnlockAchievement(string id) { Debug.Log("[achievement] " + id); }

		public static void initGameCenterManager()
		{
			Debug.Log("[sign-in]");
			GameObject.Find("AppEventHandler").SendMessage("OnPlayerSignedIn", "1");
		}

		public static void sendContentRequestPlayhaven(string placement, bool showOverlay) { Debug.Log("[more games] " + placement); }
	}
}
