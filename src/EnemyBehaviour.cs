using UnityEngine;

/// <summary>
/// An enemy car from EnemyPool: closes in on the player, drives away once the player is destroyed,
/// and goes back to the pool out of view.
/// </summary>
public class EnemyBehaviour : MonoBehaviour
{
	public float Speed = 10.0f;
	public float EditableSpeed = 10.0f;
	public bool TouchedScreen = false;
	public bool PlayerIsDead = false;
	public float HP = 5.0f;
	public bool Dead = false;
	public ParticleEmitter Fire = null;
	public bool WaterSplash = false;
	public int Bullets = 6;
	public Animation EnemyAnimationComponent = null;
	public string RunAnimationName = "Run";
	public float RunAnimationSpeed = 1.0f;
	public float BehindLimit = -15.0f;
	public float AheadLimit = 100.0f;
	
	// The road runs 1.5 times faster while the screen is touched.
	private const float TOUCHED_SPEED_FACTOR = 1.5f;
	
	void Start()
	{
		NotificationCenter.defaultCenter.addListener(OnTouchedScreenAccel, NotificationType.OnTouchedScreenAccel);
		NotificationCenter.defaultCenter.addListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
	}
	
	void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(OnTouchedScreenAccel, NotificationType.OnTouchedScreenAccel);
		NotificationCenter.defaultCenter.removeListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
	}
	
	void Update()
	{
		var speed = PlayerIsDead ? -Speed : (TouchedScreen ? Speed * TOUCHED_SPEED_FACTOR : Speed);
		transform.position = transform.position + Vector3.back * speed * Time.deltaTime;
		var z = transform.position.z;
		if(z < BehindLimit || (PlayerIsDead && z > AheadLimit))
		{
			gameObject.SetActive(false);
		}
	}
	
	void OnTouchedScreenAccel(Notification note)
	{
		TouchedScreen = (note as BoolNotification).varBool;
	}
	
	void OnPlayerDestroyed(Notification note)
	{
		PlayerIsDead = true;
	}
}
