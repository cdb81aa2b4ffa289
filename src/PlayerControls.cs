/*
 * Drives the player's car in three phases: Init puts it at StartPosition and starts the intro,
 * Update then moves it to GamePlayPosition and posts OnIntroDone on arrival, and after that steers
 * it along x with the tilt while life lasts. Collisions with live enemies cost life and post a hit
 * note carrying the damage, plus OnPlayerDestroyed when life reaches 0. Fire notes shoot at
 * enemies under GameLogic, and OnPressedPlayAgain refills life. Both listeners are added in Start
 * and removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// The player's car: drives in from StartPosition, steers with the tilt, takes hits and shoots.
/// </summary>
public class PlayerControls : MonoBehaviour
{
	public Transform StartPosition = null;
	public Transform GamePlayPosition = null;
	public Camera GameCamera = null;
	public float IntroSpeed = 5.0f;
	public float SteerSpeed = 10.0f;
	public float RoadHalfWidth = 6.0f;
	public float LaneHalfWidth = 1.5f;
	public float BackHitDamage = 25.0f;
	public float SideHitDamage = 10.0f;
	
	private const float PLAYER_MAX_LIFE = 100.0f;
	private float life = PLAYER_MAX_LIFE;
	private bool intro = false;
	
	void Start()
	{
		NotificationCenter.defaultCenter.addListener(OnTouchedScreenFire, NotificationType.OnTouchedScreenFire);
		NotificationCenter.defaultCenter.addListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
	}
	
	void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(OnTouchedScreenFire, NotificationType.OnTouchedScreenFire);
		NotificationCenter.defaultCenter.removeListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
	}
	
	/// <summary>
	/// StartPosition must be set before this runs, and GamePlayPosition must be set before the next
	/// Update, since neither is checked for null.
	/// </summary>
	public void Init()
	{
		transform.position = StartPosition.position;
		life = PLAYER_MAX_LIFE;
		intro = true;
	}
	
	void Update()
	{
		if(intro)
		{
			transform.position = Vector3.MoveTowards(transform.position, GamePlayPosition.position, IntroSpeed * Time.deltaTime);
			// MoveTowards lands exactly on the target once the step covers the gap, so the 0.01
			// test ends the intro and OnIntroDone is posted just once.
			if((transform.position - GamePlayPosition.position).magnitude < 0.01f)
			{
				intro = false;
				NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnIntroDone));
			}
		}
		else if(life > 0)
		{
			var position = transform.position;
			// For example, a tilt of 0.5 at SteerSpeed 10 over a 1/30 s frame moves x by about
			// 0.167, and x is never allowed past -6 or 6.
			position.x = Mathf.Clamp(position.x + Input.acceleration.x * SteerSpeed * Time.deltaTime, -RoadHalfWidth, RoadHalfWidth);
			transform.position = position;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		var enemy = collision.gameObject.GetComponent<EnemyBehaviour>();
		if(enemy == null || enemy.Dead || life <= 0)
		{
			return;
		}
		// An enemy in front is hit from the back; any other is hit from the side.
		var offset = enemy.transform.position - transform.position;
		// Worked cases: an enemy at offset (1, 0, 3) gives 3 > 1, so a back hit costing 25; an
		// enemy at offset (2, 0, 1) gives 1 < 2, so a side hit costing 10.
		var fromBack = offset.z > Mathf.Abs(offset.x);
		var damage = fromBack ? BackHitDamage : SideHitDamage;
		life -= damage;
		NotificationCenter.defaultCenter.postNotification(new FloatNotification(fromBack ? NotificationType.OnPlayerHitFromBack : NotificationType.OnPlayerHitFromSide, damage));
		// Life at 20 minus a 25 back hit gives -5, so OnPlayerDestroyed is posted once; any later
		// hit returns early because life <= 0.
		if(life <= 0)
		{
			NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnPlayerDestroyed));
		}
	}
	
	//A shot takes one hit point from the nearest live enemy ahead in the car's lane
	void OnTouchedScreenFire(Notification note)
	{
		if(!(note as BoolNotification).varBool || life <= 0)
		{
			return;
		}
		EnemyBehaviour target = null;
		foreach(var enemy in GameObject.Find("GameLogic").GetComponentsInChildren<EnemyBehaviour>())
		{
			var offset = enemy.transform.position - transform.position;
			// Only enemies under GameLogic are searched. Of the live enemies with z ahead of the
			// car and x within 1.5 of it, the one with the smallest z wins.
			if(!enemy.Dead && offset.z > 0 && Mathf.Abs(offset.x) < LaneHalfWidth && (target == null || enemy.transform.position.z < target.transform.position.z))
			{
				target = enemy;
			}
		}
		if(target == null)
		{
			return;
		}
		target.HP -= 1.0f;
		if(target.HP <= 0)
		{
			target.Dead = true;
			target.Fire.emit = true;
			// Turning off the collider stops further collisions, and Dead makes later shots and
			// collisions skip this enemy.
			target.collider.enabled = false;
		}
	}
	
	void OnPressedPlayAgain(Notification note)
	{
		// Only life is restored here; the position and intro are set again only through Init.
		life = PLAYER_MAX_LIFE;
	}
}
