/*
 * Runs one race session as a state machine that Update advances each frame and notification
 * handlers switch: intro, gameplay, game over, waiting for a menu choice, and a play-again refill.
 * During gameplay Update times enemy spawns, counts score, triggers speed-ups and achievement
 * unlocks, turns touches into accelerate and fire notifications, and drives camera shake and field
 * of view. Handlers registered at the end of Start and removed in OnDestroy react to the intro
 * ending, hits, death, menu buttons and rewarded videos. They share the life bar, score and touch
 * flags with Update. Start has to run before any of them, because it creates the reused
 * notification objects and the player car.
 */
using System;

using UnityEngine;

public class LevelController : MonoBehaviour
{
	#region Inspector Data
	
	/// <summary>
	/// OnIntro and OnWaitingUserResponse have no branch in Update, so the scene waits in them until
	/// a notification changes the state; OnPlayAgain refills the life bar before gameplay resumes.
	/// </summary>
	public enum GameState
	{
		OnIntro,
		OnGamePlay,
		OnGameOver,
		OnWaitingUserResponse,
		OnPlayAgain
	};
	
	/// <summary>
	/// Length of each scene fade here, and also the lead time: the game-over fade starts this long
	/// before TimeBeforeDeath is reached.
	/// </summary>
	private const float fadeInOutTime = 0.25f;
	/// <summary>
	/// Life bar fill fraction below which the bar turns red, once per life; 0.4 is 40 of the 100
	/// life points.
	/// </summary>
	private const float CHANGE_COLOR_LIFE_BAR = 0.4f;
	/// <summary>
	/// Damage is divided by this to get fill units, so a hit of 25 removes 0.25 of the bar.
	/// </summary>
	private const int PLAYER_MAX_LIFE = 100;
	/// <summary>
	/// Picks the control scheme. When true, a touch on the right half of the screen fires and one
	/// on the left half accelerates; when false, any touch accelerates. It also picks which intro
	/// labels animate.
	/// </summary>
	public bool PlayersCanShoot = false;
	public Camera GameCamera = null;
	public AudioSource SpeedUpAudio = null;
	
	public GameObject FadeObject = null;
	public GameObject NGUIPanel = null;
	
	public UILabel ScoreLabel = null;
	public UILabel TapToAccelerate = null;
	public UILabel TapToFire = null;
	public UILabel Go = null;
	public UILabel SpeedUp = null;
	public UILabel GameOverLabel = null;
	public UISprite LifeBar = null;
	public UISprite AccelerateButton = null;
	public UISprite FireButton = null;
	public UISprite PlayAgain = null;
	public UISprite ReturnToMenu = null;
	public UITexture OpacityScreen = null;
	public float LabelOffset = 0.0f;
	public Transform StartPoint = null;
	public Transform GamePlayPoint = null;
	
	/// <summary>
	/// NonSerialized keeps these tuning values out of the inspector and the saved scene data, so
	/// the initializers here are the values the game uses.
	/// </summary>
	[NonSerialized]
	public float SpeedUpOriginalScale = 0.1f;
	[NonSerialized]
	public float SpeedUpFinalScale = 1.5f;
	/// <summary>
	/// Indexed by the saved car choice in Start, so that choice must be a valid index into this
	/// array.
	/// </summary>
	public GameObject[] Cars = new GameObject[4];
	
	[NonSerialized]
	public float TimeBeforeDeath = 3.0f;
	[NonSerialized]
	public float EnemyMinSpawnTime = 1.0f;
	[NonSerialized]
	public float EnemyMaxSpawnTime = 3.0f;
	
	/// <summary>
	/// Holding accelerate widens the view by CameraFovIncrement degrees per second up to the max,
	/// and releasing narrows it back toward the min; the bound is checked before each step, so one
	/// frame can carry it slightly past.
	/// </summary>
	[NonSerialized]
	public float CameraMinFovWhenAcceleration = 70.0f;
	[NonSerialized]
	public float CameraMaxFovWhenAcceleration = 80.0f;
	[NonSerialized]
	public float CameraFovIncrement = 15.0f;
	
	/// <summary>
	/// The score rises every ScoreUpdateTime seconds, by ScoreIncrement while accelerating and by 1
	/// otherwise: at 0.07 s that is about 14 ticks a second, roughly 28 points a second while
	/// accelerating.
	/// </summary>
	[NonSerialized]
	public float ScoreUpdateTime = 0.07f;
	[NonSerialized]
	public int ScoreIncrement = 2;
	
	/// <summary>
	/// Score at which the next speed-up fires; it moves up by SpeedUpIncrement each time (300, 600,
	/// 900 and so on), and each speed-up posts SpeedIncrementWhenSpeedUp to listeners.
	/// </summary>
	[NonSerialized]
	public int SpeedUpAchievedAt = 300;
	[NonSerialized]
	public int SpeedUpIncrement = 300;
	[NonSerialized]
	public float SpeedIncrementWhenSpeedUp = 5.0f;
	
	#endregion
	
	#region Private Data
	private int scoreCounter = 0;
	/// <summary>
	/// fingerId of the touch that started accelerating, so that in the two-button scheme only that
	/// finger's release stops it.
	/// </summary>
	private int touchID = 0;
	private int CarSelected = 0;
	/// <summary>
	/// Remaining shake frames; Update lowers it by one per gameplay frame and also uses it to scale
	/// the offset, so the shake dies down.
	/// </summary>
	private float shakeAmount = 0.0f;
	/// <summary>
	/// Seconds since the last enemy spawn, compared against waitTime.
	/// </summary>
	private float totalTime = 0.0f;
	private float totalTimeForGameOver = 0.0f;
	private float waitTime = 0.0f;
	private float scoreUpdateTime = 0.0f;
	/// <summary>
	/// After a shot, fire is released once fireCooldownTime passes fireRate, and a new shot is
	/// taken only while no cooldown is running.
	/// </summary>
	private float fireCooldownTime = 0.0f;
	private float fireRate = 0.0f;
	private float timeForRestart = 0.0f;
	private bool screenTouchedAccel = false;
	private bool screenTouchedFire = false;
	private bool startFireCooldown = false;
	private bool fadeOut = false;
	/// <summary>
	/// Keeps the red color from being applied again on every later hit; play again resets it.
	/// </summary>
	private bool alreadyChangeColor = false;
	private Ray touchLocationRay;
	private Color originalLifeColor;
	private Vector3 touchLocation = Vector3.zero;
	/// <summary>
	/// Rest position of the camera, taken in Start; every shake offset is added to it.
	/// </summary>
	private Vector3 cameraPosition;
	private Color dyingColor;
	/// <summary>
	/// One Notification object reused for spawn, play-again and return-to-menu posts by changing
	/// its type before each post.
	/// </summary>
	private Notification message;
	private BoolNotification boolMessageAccel;
	private BoolNotification boolMessageFire;
	private FloatNotification floatMessage;
	private GameState state = GameState.OnIntro;
	private SceneFade sceneFade;
	#endregion
	
	#region Mono
	/// <summary>
	/// The fade object is created in Awake so that sceneFade exists before Start calls FadeIn; it
	/// starts hidden.
	/// </summary>
	void Awake()
	{
		var instance = Instantiate(FadeObject, Vector3.zero, Quaternion.identity) as GameObject;
		sceneFade = instance.GetComponent<SceneFade>();
		sceneFade.HideFade();
	}
	
	void Start()
	{
		scoreCounter = 0;
		shakeAmount = 0.0f;
		totalTime = 0.0f;
		totalTimeForGameOver = 0.0f;
		// With the default limits, the first spawn comes after a random 1 to 3 seconds.
		waitTime = UnityEngine.Random.Range(EnemyMinSpawnTime, EnemyMaxSpawnTime);
		scoreUpdateTime = 0.0f;
		screenTouchedAccel = false;
		screenTouchedFire = false;
		fireCooldownTime = 0.0f;
		fireRate = 0.1f;
		// Saved so that play again can restore the bar's color after it has turned red.
		originalLifeColor = LifeBar.color;
		dyingColor = Color.red;
		cameraPosition = GameCamera.transform.position;
		message = new Notification(NotificationType.OnSpawnEnemy);
		boolMessageAccel = new BoolNotification(NotificationType.OnTouchedScreenAccel, false);
		boolMessageFire = new BoolNotification(NotificationType.OnTouchedScreenFire, false);
		floatMessage = new FloatNotification(NotificationType.OnSpeedUp, 0.0f);
		state = GameState.OnIntro;
		
		CarSelected = SingletonPlayerPref.Instance.PlayerCar;
		if(SingletonPlayerPref.Instance.ShouldFadeIn)
		{
			sceneFade.FadeIn(fadeInOutTime);
		}
		
		// Labels start just past the right screen edge: with a 1000-wide screen, a 200-wide label
		// and no offset, x = (1000 + 200) / 2 = 600. Each label's first TweenPosition starts from
		// there, and the second one, set in the tween-finished methods, slides it off the left
		// side.
		if(PlayersCanShoot)
		{
			Go.transform.localPosition = new Vector3((Screen.width + Go.width) / 2.0f + LabelOffset,0.0f,0.0f);
			var components = Go.GetComponents<TweenPosition>();
			components[0].from = Go.transform.localPosition;
		}
		else
		{
			TapToAccelerate.transform.localPosition = new Vector3((Screen.width + TapToAccelerate.width) / 2.0f + LabelOffset,0.0f,0.0f);
			var components = TapToAccelerate.GetComponents<TweenPosition>();
			components[0].from = TapToAccelerate.transform.localPosition;
			
			Go.transform.localPosition = new Vector3((Screen.width + Go.width) / 2.0f + LabelOffset,0.0f,0.0f);
			components = Go.GetComponents<TweenPosition>();
			components[0].from = Go.transform.localPosition;
		}
		
		// The speed-up label grows from 0.1 to 1.5 scale each time OnSpeedUpReached plays its
		// tween.
		SpeedUp.transform.localScale = new Vector3(SpeedUpOriginalScale,SpeedUpOriginalScale,SpeedUpOriginalScale);
		var tween = SpeedUp.GetComponent<TweenScale>();
		tween.from = SpeedUp.transform.localScale;
		tween.to = new Vector3(SpeedUpFinalScale,SpeedUpFinalScale,SpeedUpFinalScale);
		
		// The chosen car is placed at the start point, parented under this object and given its
		// positions and camera before Init is called.
		var playerCar = Instantiate(Cars[CarSelected],StartPoint.position,StartPoint.rotation) as GameObject;
		var playerControls = playerCar.GetComponent<PlayerControls>();
		playerControls.StartPosition = StartPoint;
		playerControls.GamePlayPosition = GamePlayPoint;
		playerControls.GameCamera = GameCamera;
		playerCar.transform.parent = transform;
		playerControls.Init();

		// Listeners are added last, after the notification objects and the car exist; OnDestroy
		// removes the same seven.
		NotificationCenter.defaultCenter.addListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener(OnIntroDone, NotificationType.OnIntroDone);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromSide, NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.addListener(OnPressedReturnToMenu, NotificationType.OnPressedReturnToMenu);
		NotificationCenter.defaultCenter.addListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.addListener(OnVideoShown, NotificationType.OnVideoShown);
	}
	
	/// <summary>
	/// Unregisters every handler so the shared notification center does not call into this object
	/// after it is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromSide, NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.removeListener(OnIntroDone, NotificationType.OnIntroDone);
		NotificationCenter.defaultCenter.removeListener(OnPressedReturnToMenu, NotificationType.OnPressedReturnToMenu);
		NotificationCenter.defaultCenter.removeListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.removeListener(OnVideoShown, NotificationType.OnVideoShown);
	}
	
	void Update()
	{
		// Play again refills the bar at one full bar per second, so an empty bar takes about a
		// second; the score and the next speed-up threshold carry over.
		if(state == GameState.OnPlayAgain)
		{
			LifeBar.fillAmount += Time.deltaTime;
			if(LifeBar.fillAmount >= 1.0f)
			{
				state = GameState.OnGamePlay;
			}
		}
		else if(state == GameState.OnGamePlay)
		{
			totalTime += Time.deltaTime;
			if(totalTime >= waitTime)
			{
				// Below 500 points, one enemy spawns per event; from 500 on, multiple enemies
				// spawn and the spawn limits shrink.
				if(scoreCounter < 500)
				{
					message.type = NotificationType.OnSpawnEnemy;
				}
				else
				{
					message.type = NotificationType.OnSpawnMultipleEnemies;
					EnemyMinSpawnTime = 0.4f;
					// Past 500 points the spawn window narrows as score rises and stops narrowing
					// at 4000: score 1000 gives a maximum of 2.0s, score 4000 and above gives
					// 0.5s.
					EnemyMaxSpawnTime = 2.5f - Mathf.Clamp(scoreCounter, 0, 4000) / 2000.0f;
				}
				// waitTime is drawn again after each spawn, so every gap is random within the
				// current limits.
				NotificationCenter.defaultCenter.postNotification(message);
				totalTime = 0.0f;
				waitTime = UnityEngine.Random.Range(EnemyMinSpawnTime, EnemyMaxSpawnTime);
			}
			
			// At 37.4 the first frame offsets each axis by at most 0.5 × 36.4 × 0.002 ≈ 0.036
			// units. With a fractional amount like this, the last step takes it to -0.6, which
			// Mathf.Max treats as zero, so the final offset is zero.
			if(shakeAmount > 0)
			{
				shakeAmount--;
				// The offset is taken from the camera's place at the start, so the last frame puts
				// the camera back there.
				GameCamera.transform.position = cameraPosition + new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f) * Mathf.Max(shakeAmount, 0.0f) * 0.002f;
			}
			
			// Fire is released after fireRate (0.1 s), even while the finger stays down.
			if(startFireCooldown)
			{
				fireCooldownTime += Time.deltaTime;
				if(fireCooldownTime > fireRate)
				{
					screenTouchedFire = false;
					boolMessageFire.varBool = false;
					NotificationCenter.defaultCenter.postNotification(boolMessageFire);
					startFireCooldown = false;
					fireCooldownTime = 0.0f;
				}
			}
			
			scoreUpdateTime += Time.deltaTime;
			if(scoreUpdateTime >= ScoreUpdateTime)
			{
				scoreCounter += screenTouchedAccel ? ScoreIncrement : 1;
				ScoreLabel.text = scoreCounter.ToString();
				scoreUpdateTime = 0.0f;
			}
			
			// At most one threshold is passed per frame, and the threshold then moves up by
			// SpeedUpIncrement.
			if(scoreCounter >= SpeedUpAchievedAt)
			{
				SpeedUpAchievedAt += SpeedUpIncrement;
				floatMessage.varFloat = SpeedIncrementWhenSpeedUp;
				NotificationCenter.defaultCenter.postNotification(floatMessage);
				OnSpeedUpReached();
				
				// The loop starts at the saved achievement count, so achievements already earned
				// are skipped. The count is saved only with a leaderboard login, so unlocks missed
				// without one are sent in a later game.
				for(var i = SingletonPlayerPref.Instance.PlayerAchievements; i < AppEventHandler.AchievementPoints.Length; i++)
				{						
					// Each listed point value at or below the score unlocks its matching
					// achievement and moves the saved count past it.
					if(scoreCounter >= AppEventHandler.AchievementPoints[i])
					{
						if(AppEventHandler.IsPlayerGameCenterAuthenticated())
						{
							AlleTro.Bridge.UnlockAchievement(AppEventHandler.Achievements[i]);
							SingletonPlayerPref.Instance.PlayerAchievements = i + 1;
						}
					}
				}
			}
			
			// In the two-button scheme, each new touch is routed by which half of the screen it
			// lands on.
			if(PlayersCanShoot)
			{
				var n = Input.touchCount;
				if(n > 0)
				{
					for(var i = 0; i < n; i++)
					{
						var touch = Input.GetTouch(i);
						if(touch.phase == TouchPhase.Began)
						{
							if(touch.position.x > Screen.width / 2.0f)
							{
								// A fire tap counts only when no cooldown is running and the timer
								// is back at zero.
								if(Mathf.Approximately(fireCooldownTime, 0.0f) && !startFireCooldown)
								{
									screenTouchedFire = true;
									boolMessageFire.varBool = true;
									NotificationCenter.defaultCenter.postNotification(boolMessageFire);
									startFireCooldown = true;
								}
							}
							else
							{
								// Only one accelerating finger is tracked; other left-half touches
								// are ignored while it is held.
								if(!screenTouchedAccel)
								{
									// audio is the AudioSource on this object, started when
									// acceleration begins.
									audio.Play();
									screenTouchedAccel = true;
									boolMessageAccel.varBool = true;
									NotificationCenter.defaultCenter.postNotification(boolMessageAccel);
									touchID = touch.fingerId;
								}
							}
						}
						else if(touch.phase == TouchPhase.Ended)
						{
							// A finished touch releases acceleration only if it is the tracked
							// finger; any other finger ending releases fire if fire is held.
							if(screenTouchedAccel && touchID == touch.fingerId)
							{
								screenTouchedAccel = false;
								boolMessageAccel.varBool = false;
								NotificationCenter.defaultCenter.postNotification(boolMessageAccel);
							}
							else if(screenTouchedFire)
							{
								screenTouchedFire = false;
								boolMessageFire.varBool = false;
								NotificationCenter.defaultCenter.postNotification(boolMessageFire);
							}
						}
					}
				}
				else
				{
					// With no touches left, acceleration is released if still held, which covers
					// touches that ended without an Ended phase being seen here.
					if(screenTouchedAccel)
					{
						screenTouchedAccel = false;
						boolMessageAccel.varBool = false;
						NotificationCenter.defaultCenter.postNotification(boolMessageAccel);
					}
				}
			}
			else
			{
				// In the one-tap scheme only the first touch is read, and its start and end switch
				// acceleration on and off.
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Began)
					{
						if(audio.enabled)
						{
							audio.Play();
						}
						screenTouchedAccel = true;
						boolMessageAccel.varBool = true;
						NotificationCenter.defaultCenter.postNotification(boolMessageAccel);
					}
					else if(Input.GetTouch(0).phase == TouchPhase.Ended)
					{
						screenTouchedAccel = false;
						boolMessageAccel.varBool = false;
						NotificationCenter.defaultCenter.postNotification(boolMessageAccel);
					}
				}
				else
				{
					if(screenTouchedAccel)
					{
						screenTouchedAccel = false;
						boolMessageAccel.varBool = false;
						NotificationCenter.defaultCenter.postNotification(boolMessageAccel);
					}
				}
			}
			
			if(screenTouchedAccel)
			{
				if(GameCamera.fieldOfView < CameraMaxFovWhenAcceleration)
				{
					GameCamera.fieldOfView += CameraFovIncrement * Time.deltaTime;
				}
			}
			else
			{
				if(GameCamera.fieldOfView > CameraMinFovWhenAcceleration)
				{
				GameCamera.fieldOfView -= CameraFovIncrement * Time.deltaTime;
				}
			}
		}
		else if(state == GameState.OnGameOver)
		{
			// Counts from the moment the player was destroyed.
			totalTimeForGameOver += Time.deltaTime;
			// Ad-free players go straight back to the menu: with 3 s and a 0.25 s fade, the fade
			// out starts at 2.75 s, and at 3 s the score is saved and the menu loaded.
			if(SingletonPlayerPref.Instance.NoAdsPurchased == 1)
			{
				if(!fadeOut && totalTimeForGameOver >= (TimeBeforeDeath - fadeInOutTime))
				{
					// The panel's widgets are refreshed and their Update run at once, so the
					// layout is current before the fade covers it.
					retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(NGUIPanel);
					var panel = NGUIPanel.GetComponent<UIPanel>();
					if(panel != null)
					{
						panel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
					}
				
					sceneFade.FadeOut(fadeInOutTime);
					fadeOut = true;
				}
				else if(totalTimeForGameOver >= TimeBeforeDeath)
				{
					SingletonPlayerPref.Instance.ActualScore = scoreCounter;
					Application.LoadLevel("MainMenu");
				}
			}
			else
			{
				// Other players get the in-scene game-over menu at 3 s; the fade flag is set at
				// 2.75 s, but no fade is played.
				if(!fadeOut && totalTimeForGameOver >= (TimeBeforeDeath - fadeInOutTime))
				{
					fadeOut = true;
				}
				else if(totalTimeForGameOver >= TimeBeforeDeath)
				{
					GameOverLabel.gameObject.SetActive(true);
					PlayAgain.gameObject.SetActive(true);
					ReturnToMenu.gameObject.SetActive(true);
					OpacityScreen.gameObject.SetActive(true);
					// The life bar's parent is hidden, so the whole bar display goes away behind
					// the menu.
					LifeBar.gameObject.transform.parent.gameObject.SetActive(false);
					AccelerateButton.gameObject.SetActive(false);
					FireButton.gameObject.SetActive(false);
					
					retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(NGUIPanel);
					var panel = NGUIPanel.GetComponent<UIPanel>();
					if(panel != null)
					{
						panel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
					}
					// The dimming texture is sized to the full screen in pixels.
					OpacityScreen.width = Screen.width;
					OpacityScreen.height = Screen.height;
					
					state = GameState.OnWaitingUserResponse;
				}
			}
		}
	}
	
	#endregion
	
	#region Handlers
	//Intro on game start done
	private void OnIntroDone(Notification note)
	{
		state = GameState.OnGamePlay;
	}
	
	//Player destroyed, switch to game over
	private void OnPlayerDestroyed(Notification note)
	{
		// Update's game-over branch then counts up to TimeBeforeDeath. Here the label is shown
		// only to ad-free players; the others see it later with the rest of the menu.
		state = GameState.OnGameOver;
		//If user bought NoAds, show gameover now
		if(SingletonPlayerPref.Instance.NoAdsPurchased == 1)
		{
			GameOverLabel.gameObject.SetActive(true);
			GameOverLabel.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.0f,0.0f);
		}
	}
	
	private void OnVideoShown(Notification note)
	{
		// The note must be a BoolNotification whose flag says whether a video was shown.
		if((note as BoolNotification).varBool)
		{
			// The shared spawn notification object is reused with a new type, so its type has to
			// be set again before every post.
			message.type = NotificationType.OnPressedPlayAgain;
			// This controller listens for play again itself, so this post runs OnPressedPlayAgain.
			NotificationCenter.defaultCenter.postNotification(message);
		}
		else
		{
			// When no video is available, a message is shown, and closing it runs OnMessageClose,
			// which returns to the menu.
			var noVideosMessage = AlleTro.Message.Create(AppEventHandler.gameName, "Sorry! there are no videos available at the moment.");
			noVideosMessage.OnComplete += OnMessageClose;
		}
	}
	
	private void OnPressedReturnToMenu(Notification note)
	{
		Debug.LogWarning("OnPressedReturnToMenu");
		// The interstitial is skipped for ad-free players and when an ad is already requested for
		// the menu; LoadMainMenu then runs by name after the fade time.
		sceneFade.FadeOut(fadeInOutTime);
		if(SingletonPlayerPref.Instance.NoAdsPurchased == 0 && !SingletonPlayerPref.Instance.ShowAdRequested)
		{
			AlleTro.Bridge.showHZInterstitialAd("score-menu");
		}
		Invoke("LoadMainMenu",fadeInOutTime);
	}
	
	//Go back to the game, reset all required parameters
	private void OnPressedPlayAgain(Notification note)
	{
		// Score is not reset here; Update refills the life bar in OnPlayAgain before switching
		// back to gameplay.
		state = GameState.OnPlayAgain;
		PlayAgain.gameObject.SetActive(false);
		GameOverLabel.gameObject.SetActive(false);
		ReturnToMenu.gameObject.SetActive(false);
		OpacityScreen.gameObject.SetActive(false);
		LifeBar.gameObject.transform.parent.gameObject.SetActive(true);
		LifeBar.color = originalLifeColor;
		if(PlayersCanShoot)
		{
			AccelerateButton.gameObject.SetActive(true);
			FireButton.gameObject.SetActive(true);
		}

		shakeAmount = 0.0f;
		totalTimeForGameOver = 0.0f;
		fireCooldownTime = 0.0f;
		screenTouchedAccel = false;
		screenTouchedFire = false;
		startFireCooldown = false;
		alreadyChangeColor = false;
		fadeOut = false;
		// The camera goes back to the narrow view that acceleration starts from.
		GameCamera.fieldOfView = CameraMinFovWhenAcceleration;
	}
	
	//Apply shake effect and update player life
	private void OnPlayerHitFromBack(Notification note)
	{
		// A hit from behind cancels acceleration for all listeners, then shakes the camera for 10
		// to 60 frames.
		screenTouchedAccel = false;
		boolMessageAccel.varBool = false;
		NotificationCenter.defaultCenter.postNotification(boolMessageAccel);
		
		shakeAmount = 50.0f * UnityEngine.Random.value + 10.0f;
		// The note must be a FloatNotification carrying the damage.
		OnReceiveDamage((note as FloatNotification).varFloat);
	}
	
	//Update player life
	private void OnPlayerHitFromSide(Notification note)
	{
		OnReceiveDamage((note as FloatNotification).varFloat);
	}
	#endregion
	/// <summary>
	/// Damage only lowers the bar; game over comes from the destroyed notification. Example: a fill
	/// of 0.5 hit by 15 gives 0.5 - 15/100 = 0.35, which is below 0.4, so the bar turns red.
	/// </summary>
	private void OnReceiveDamage(float damage)
	{
		LifeBar.fillAmount -= damage / PLAYER_MAX_LIFE;
		if(!alreadyChangeColor && LifeBar.fillAmount < CHANGE_COLOR_LIFE_BAR)
		{
			ChangeColor();
		}
	}

	private void ChangeColor()
	{
		LifeBar.color = dyingColor;
		alreadyChangeColor = true;
	}

	/// <summary>
	/// When the first intro tween finishes, in shoot mode both hint labels fade out through their
	/// second TweenAlpha. Otherwise the accelerate hint slides to the mirrored spot past the left
	/// edge, -600 in the earlier example.
	/// </summary>
	public void OnTapToAccelerateFirstTweenerFinished()
	{
		if(PlayersCanShoot)
		{
			var components = TapToAccelerate.GetComponents<TweenAlpha>();
			components[1].from = 1.0f;
			components[1].to = 0.0f;
			components[1].enabled = true;
			
			components = TapToFire.GetComponents<TweenAlpha>();
			components[1].from = 1.0f;
			components[1].to = 0.0f;
			components[1].enabled = true;
		}
		else
		{
			var components = TapToAccelerate.GetComponents<TweenPosition>();
			components[1].from = TapToAccelerate.transform.localPosition;
			components[1].to = new Vector3(-((Screen.width + TapToAccelerate.width) / 2.0f + LabelOffset),0.0f,0.0f);
			components[1].enabled = true;
		}
	}
	
	/// <summary>
	/// When the second intro tween finishes, the Go label's slide-in starts and the hint labels are
	/// destroyed.
	/// </summary>
	public void OnTapToAccelerateSecondTweenerFinished()
	{
		if(PlayersCanShoot)
		{
			var components = Go.GetComponents<TweenPosition>();
			components[0].enabled = true;
			
			NGUITools.Destroy(TapToAccelerate.gameObject);
			NGUITools.Destroy(TapToFire.gameObject);
		}
		else
		{
			var components = Go.GetComponents<TweenPosition>();
			components[0].enabled = true;
			NGUITools.Destroy(TapToAccelerate.gameObject);
		}
	}

	/// <summary>
	/// Go slides to the mirrored position past the left edge, and OnGoSecondTweenerFinished then
	/// destroys it.
	/// </summary>
	public void OnGoFirstTweenerFinished()
	{
		var components = Go.GetComponents<TweenPosition>();
		components[1].from = Go.transform.localPosition;
		components[1].to = new Vector3(-((Screen.width + Go.width) / 2.0f + LabelOffset),0.0f,0.0f);
		components[1].enabled = true;
	}

	public void OnGoSecondTweenerFinished()
	{
		NGUITools.Destroy(Go.gameObject);
	}

	/// <summary>
	/// Shows the speed-up label and plays its grow tween along with a sound.
	/// </summary>
	private void OnSpeedUpReached()
	{
		SpeedUp.gameObject.SetActive(true);
		var tween = SpeedUp.GetComponent<TweenScale>();
		tween.PlayForward();
		SpeedUpAudio.Play();
	}
	
	/// <summary>
	/// Hides the label and rewinds its tween, so the next speed-up starts again from the small
	/// scale.
	/// </summary>
	public void OnSpeedUpTweenerFinished()
	{
		SpeedUp.gameObject.SetActive(false);
		var tween = SpeedUp.GetComponent<TweenScale>();
		tween.ResetToBeginning();
	}
	
	//Private method to load the Main Menu
	private void LoadMainMenu()
	{
		// Saves the score for the menu scene before loading it. This method is called through
		// Invoke by its name, so renaming it stops the delayed load.
		SingletonPlayerPref.Instance.ActualScore = scoreCounter;
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// For players without the ad-free purchase, ShowAdRequested is set, which makes
	/// OnPressedReturnToMenu skip its own interstitial and lets the menu show one after loading.
	/// The shared message is then posted as return to menu, which this controller handles itself.
	/// </summary>
	private void OnMessageClose()
	{
		Debug.LogWarning("OnMessageClose");
		if(SingletonPlayerPref.Instance.NoAdsPurchased == 0)
		{
			SingletonPlayerPref.Instance.ShowAdRequested = true;
		}
		message.type = NotificationType.OnPressedReturnToMenu;
		NotificationCenter.defaultCenter.postNotification(message);
	}
}
