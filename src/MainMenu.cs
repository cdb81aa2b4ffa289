/*
 * One menu behaviour shared by several menu objects, each doing its own setup chosen by its
 * GameObject name: fade handling for Leaderboard and Play, the sound toggle, and the free-games
 * badge. OnDestroy undoes the registrations for the same names, and OnClick acts on the name of
 * the clicked object. Any instance may also show an interstitial ad that the game scene requested
 * before returning here.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public UIToggle SoundToggle = null;
	public GameObject Panel = null;
	public GameObject MoreGamesBadge = null;
	public GameObject MoreGamesBadgeSprite = null;
	
	private AppEventHandler appEventHandler;
	private MusicManager musicManager;
	private SceneFade sceneFade;
	
	void Start()
	{
		// The first instance to start clears the flag, so only one ad is scheduled, half a second
		// after the menu loads.
		if(SingletonPlayerPref.Instance.ShowAdRequested)
		{
			SingletonPlayerPref.Instance.ShowAdRequested = false;
			Invoke("ShowAd", 0.5f);
		}
		
		if(gameObject.name == "Leaderboard")
		{
			appEventHandler = GameObject.Find("AppEventHandler").GetComponent<AppEventHandler>();
			// On the first launch no fade-in runs; on later returns to the menu the scene fades
			// in.
			if(appEventHandler.FirstAppLaunch)
			{
				appEventHandler.FirstAppLaunch = false;
			}
			else
			{
				sceneFade = GameObject.Find("SceneFade").GetComponent<SceneFade>();
				sceneFade.FadeIn();
			}	
		}
		
		if(gameObject.name == "Toggle")
		{
			musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();
			//Update toggle based on current music or not
			bool playSound = SingletonPlayerPref.Instance.SoundOption > SingletonPlayerPref.SoundOff;
			// Any sound option above SoundOff counts as on, and the master volume is set to match,
			// 1 or 0.
			SoundToggle.value = playSound;
			EventDelegate.Add(SoundToggle.onChange, OnToggleChanged);
			AudioListener.volume = playSound ? 1 : 0;
			// Music is started only if it is not already playing, so returning to the menu does
			// not restart it.
			if(!musicManager.IsMusicPlaying())
			{
				musicManager.PlayMusic();
			}
		}
		
		if(gameObject.name == "Multiplayer" || gameObject.name == "Play")
		{
			// Only Play listens for the fade-out finishing; Multiplayer just looks up the fade.
			sceneFade = GameObject.Find("SceneFade").GetComponent<SceneFade>();
			if(gameObject.name == "Play")
			{
				NotificationCenter.defaultCenter.addListener(OnLoadNextScene, NotificationType.OnFadeOutDone);
			}
		}
		
		if(gameObject.name == "FreeGames")
		{
			NotificationCenter.defaultCenter.addListener(OnBadgeUpdate, NotificationType.OnBadgeUpdate);
			
			// A badge count above zero shows the counter; otherwise both badge objects are hidden.
			if(SingletonPlayerPref.Instance.Badge > 0)
			{
				MoreGamesBadge.SetActive(true);
				MoreGamesBadgeSprite.SetActive(true);
				MoreGamesBadge.GetComponent<UILabel>().text = SingletonPlayerPref.Instance.Badge.ToString();
			}
			else
			{
				MoreGamesBadge.SetActive(false);
				MoreGamesBadgeSprite.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Each name removes only what its Start branch added; Leaderboard and Multiplayer registered
	/// nothing.
	/// </summary>
	private void OnDestroy()
	{
		if(gameObject.name == "Toggle")
		{
			EventDelegate.Remove(SoundToggle.onChange, OnToggleChanged);
		}
		else if(gameObject.name == "Play")
		{
			NotificationCenter.defaultCenter.removeListener(OnLoadNextScene, NotificationType.OnFadeOutDone);
		}
		else if(gameObject.name == "FreeGames")
		{
			NotificationCenter.defaultCenter.removeListener(OnBadgeUpdate, NotificationType.OnBadgeUpdate);
		}
	}
	
	//Event callback only for sound toggle
	void OnToggleChanged()
	{
		SingletonPlayerPref.Instance.SoundOption = SoundToggle.value ? SingletonPlayerPref.SoundOn : SingletonPlayerPref.SoundOff;
		AudioListener.volume = SoundToggle.value ? 1 : 0;
	}
	
	//General event callback for buttons
	void OnClick()
	{
		// Acts on the name of the object under the current touch and does nothing when no touch or
		// object is set.
		if(UICamera.currentTouch != null)
		{
			if(UICamera.currentTouch.current != null)
			{
				var buttonName = UICamera.currentTouch.current.name;
				
				if(buttonName == "FreeGames")
				{
					// Opening free games clears the badge both on screen and in the saved prefs.
					AlleTro.Bridge.sendContentRequestPlayhaven("more_games",false);
					
					//Update Badge
					MoreGamesBadge.SetActive(false);
					MoreGamesBadgeSprite.SetActive(false);
					SingletonPlayerPref.Instance.Badge = 0;
				}
				else if(buttonName == "Leaderboard")
				{
					if(AppEventHandler.IsPlayerGameCenterAuthenticated())
					{
						AlleTro.Bridge.showLeaderboard("YOUR_LEADERBOARD_ID");
					}
					else
					{
						// Without a login the player is asked whether to log in, and
						// OnDialogComplete handles the answer.
						var dialog = AlleTro.Dialog.Create("Leaderboard", "You are not logged in Google Play to see the leaderboard. Do you want to login now?","Yes","No");
						dialog.OnComplete += OnDialogComplete;
					}
				}
				else if(buttonName == "Play")
				{
					// Play stores the next scene, disables the panel's buttons and fades out; the
					// fade-done notification then loads that scene through OnLoadNextScene.
					SingletonPlayerPref.Instance.NextSceneToLoad = "PickPlayer";
					AppEventHandler.DisableAllButtons(Panel);
					sceneFade.FadeOut();
				}
			}
		}
	}
	
	//Callback implementation if the user wants to login Google Play Games and see leaderboard
	void OnDialogComplete(bool result)
	{
		// A yes answer sets ShouldShowLeaderboard and starts the login.
		if(result)
		{
			SingletonPlayerPref.Instance.ShouldShowLeaderboard = true;
			AlleTro.Bridge.initGameCenterManager();
		}
	}
	
	void OnLoadNextScene(Notification note)
	{
		Application.LoadLevel(SingletonPlayerPref.Instance.NextSceneToLoad);
	}
	
	/// <summary>
	/// Runs when the badge count changes; the widgets are refreshed and their Update run at once,
	/// so the new count lays out correctly.
	/// </summary>
	void OnBadgeUpdate(Notification note)
	{
		MoreGamesBadge.SetActive(true);
		MoreGamesBadgeSprite.SetActive(true);
		MoreGamesBadge.GetComponent<UILabel>().text = SingletonPlayerPref.Instance.Badge.ToString();
		retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(Panel);
		var panel = Panel.GetComponent<UIPanel>();
		if(panel != null)
		{
			panel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void ShowAd()
	{
		AlleTro.Bridge.showHZInterstitialAd("score-menu");
	}
}
