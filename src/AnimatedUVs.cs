/*
 * Scrolls a material's texture offset vertically every frame at a speed that changes with gameplay
 * events. Start reads per-car speeds from the BuildingPool and subscribes handlers to
 * NotificationCenter, and OnDestroy removes the same handlers. Handlers only choose a state and
 * reset the blend timer. Update then eases the current speed toward that state's target and adds
 * speed times frame time to the offset.
 */
using UnityEngine;

public class AnimatedUVs : MonoBehaviour 
{
	enum eDiferentSpeeds
	{
		kPlayerHitBack, //0
		kPlayerHitSide, //1
		kTouchedScreen, //2
		kReturnToNormal, //3
		kPlayerDestroyed, //4
		kNoState //5
	}

	public const float SMOOTH_CHANGE = 0.1f;
	public const float MARGIN_ERROR = 0.05f;
	public int materialIndex;
	public string textureName = "_MainTex";

	/// <summary>
	/// Holds kPlayerHitBack, the enum's zero value, until Start switches it to kNoState.
	/// </summary>
	private eDiferentSpeeds SpeedState;

	private Vector2 uvOffset = Vector2.zero;
	private Vector2 uvAnimationRate;
	private float speedIncrement = 0.1f;
	private float InitialSpeed = -1f;
	private float backHitSpeed = -0.5f;
	private float sideHitSpeed = -0.75f;
	private float touchScreenSpeed = -1.5f;
	/// <summary>
	/// Blend factor for Mathf.Lerp, reset to zero when entering each timed state.
	/// </summary>
	private float changeSpeedTime = 0f;
	/// <summary>
	/// Cruise speed that return-to-normal eases back to and kNoState holds.
	/// </summary>
	private float backupSpeed;
	int playerCar;
	BuildingPool buildingPool;
	
	void Start()
	{
		playerCar = SingletonPlayerPref.Instance.PlayerCar;
		
		buildingPool = GameObject.Find ("BuildingPool").GetComponent<BuildingPool>();
		
		// playerCar indexes every per-car array, and each value is divided by ten.
		InitialSpeed = buildingPool.BuildingsActualSpeed [playerCar] / 10;
		backHitSpeed = buildingPool.BackHitSpeed [playerCar] / 10;
		sideHitSpeed = buildingPool.SideHitSpeed [playerCar] / 10;
		touchScreenSpeed = buildingPool.TouchScreenSpeed [playerCar] / 10;
		
		uvAnimationRate = new Vector2( 0f, InitialSpeed );
		backupSpeed = InitialSpeed;
		ChangeState(eDiferentSpeeds.kNoState);
		
		NotificationCenter.defaultCenter.addListener(OnPlayerDestroyed , NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromBack , NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromSide , NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.addListener(OnPressedPlayAgain , NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.addListener(OnSpeedUp , NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener(OnTouchedScreenAccel , NotificationType.OnTouchedScreenAccel);
	}
	
	void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(OnPlayerDestroyed , NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromBack , NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromSide , NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.removeListener(OnPressedPlayAgain , NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.removeListener(OnSpeedUp , NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener(OnTouchedScreenAccel , NotificationType.OnTouchedScreenAccel);
	}
	
	void Update()
	{
		if(SpeedState == eDiferentSpeeds.kPlayerDestroyed)
		{
			// Lerp starts from the current speed each frame while t grows, so the speed eases in.
			// At 0.1 per second t reaches 1 after about ten seconds, and the speed then stays
			// wherever it reached.
			changeSpeedTime += Time.deltaTime * SMOOTH_CHANGE;
			
			if(changeSpeedTime < 1)
				InitialSpeed = Mathf.Lerp(InitialSpeed, 0, changeSpeedTime);
		}
		else if(SpeedState == eDiferentSpeeds.kTouchedScreen)
		{
			InitialSpeed = touchScreenSpeed;
		}
		else if(SpeedState == eDiferentSpeeds.kPlayerHitBack)
		{
			// t grows by one per second, so the back-hit slowdown lasts about one second before
			// return-to-normal.
			changeSpeedTime += Time.deltaTime;
			
			if(changeSpeedTime < 1)
				InitialSpeed = Mathf.Lerp(InitialSpeed, backHitSpeed, changeSpeedTime);
			else
			{
				changeSpeedTime = 0;
				ChangeState(eDiferentSpeeds.kReturnToNormal);
			}
		}
		else if(SpeedState == eDiferentSpeeds.kReturnToNormal)
		{
			changeSpeedTime += Time.deltaTime * SMOOTH_CHANGE;
			
			if(changeSpeedTime < 1)
				InitialSpeed = Mathf.Lerp(InitialSpeed, backupSpeed, changeSpeedTime);
			
			// Snaps once within MARGIN_ERROR above cruise. With cruise -1, a side hit at -0.75
			// eases down until it is at or below -0.95. A touch speed of -1.5 already passes the
			// test, so it snaps back on the first frame.
			if(InitialSpeed <= backupSpeed + MARGIN_ERROR)
			{
				InitialSpeed = backupSpeed;
				changeSpeedTime = 0;
				ChangeState(eDiferentSpeeds.kNoState);
			}
		}
		else 
		{
			// Tracking backupSpeed here makes OnSpeedUp changes apply at once.
			InitialSpeed = backupSpeed;
		}
		uvAnimationRate.y = InitialSpeed;
		// The offset keeps accumulating and is never wrapped.
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		// The offset still advances while the renderer is disabled, so scrolling resumes at the
		// current position.
		if(renderer.enabled)
		{ 
			renderer.materials[materialIndex].SetTextureOffset (textureName, uvOffset);
		}
	}
	
	void OnSpeedUp(Notification note)
	{
		// Lowers every target by fixed fractions of one increment but leaves the current speed for
		// Update to change.
		backupSpeed -= speedIncrement;
		backHitSpeed -= speedIncrement * 0.5f;
		sideHitSpeed -= speedIncrement * 0.75f;
		touchScreenSpeed -= speedIncrement * 1.5f;
		
	}
	
	void OnTouchedScreenAccel(Notification note)
	{
		// The note must be a BoolNotification. True holds the touch speed, and false eases back to
		// cruise.
		if((note as BoolNotification).varBool)
		{
			ChangeState(eDiferentSpeeds.kTouchedScreen);
		}
		else
		{
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}
	
	void OnPlayerDestroyed(Notification note)
	{
		changeSpeedTime = 0f;
		ChangeState(eDiferentSpeeds.kPlayerDestroyed);
	}
	
	void OnPlayerHitFromBack(Notification note)
	{
		changeSpeedTime = 0f;
		ChangeState(eDiferentSpeeds.kPlayerHitBack);
	}

	void OnPlayerHitFromSide(Notification note)
	{
		// Ignored while touching. Otherwise the speed jumps straight to the side-hit value and
		// then eases back.
		if(SpeedState != eDiferentSpeeds.kTouchedScreen)
		{
			InitialSpeed = sideHitSpeed;
			changeSpeedTime = 0f;
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}
	
	void OnPressedPlayAgain(Notification note)
	{
		// Eases back from whatever speed the destroyed state left.
		changeSpeedTime = 0f;
		ChangeState(eDiferentSpeeds.kReturnToNormal);
	}

	void ChangeState(eDiferentSpeeds _state)
	{
		SpeedState = _state;
	}
}
