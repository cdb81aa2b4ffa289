using UnityEngine;

/// <summary>
/// Enemy pool.
/// </summary>
 
public class EnemyPool : MonoBehaviour {
	/// <summary>
	/// The Enemies prefab.
	/// </summary>
	public GameObject[] EnemiesPrefab;
	/// <summary>
	/// The Enemies object pool.
	/// </summary>
	private GameObject[] Enemies;
	/// <summary>
	/// The pool size.
	/// </summary>
	public int PoolSize = 5;
	/// <summary>
	/// The positions where the enemy can appears.
	/// </summary>
	public Transform[] PositionForEnemy = new Transform[5];
	/// <summary>
	/// The speed of the enemies.
	/// </summary>
	public float EnemiesActualSpeed = 10;
	/// <summary>
	/// The Enemy Textures.
	/// </summary>
	public Texture2D[] EnemiesTextures = new Texture2D[4];
	/// <summary>
	/// The enemies hit points.
	/// </summary>
	public float HitPoints = 5.0f;
	/// <summary>
	/// The number of bullets in the Enemy.
	/// </summary>
	public int FireBullets = 6;
	private bool ActualTouchScreen;
	private RigidbodyConstraints originalConstraints;
	private int lastUsedEnemy;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// The pool size is fixed here; later spawns never grow it, so at most PoolSize enemies are
		// active at once.
		Enemies = new GameObject[PoolSize];
		lastUsedEnemy = UnityEngine.Random.Range(0,Enemies.Length);
		Transform myTransform = GameObject.Find("GameLogic").transform;
		for (int i =0; i < PoolSize; ++i) {
			// Prefabs are cycled by index, e.g. with 5 slots and 2 prefabs the pool holds prefabs
			// 0,1,0,1,0.
			Enemies[i] = Instantiate(EnemiesPrefab[i%EnemiesPrefab.Length], Vector3.zero, Quaternion.identity) as GameObject;
			Enemies[i].transform.parent = myTransform;
            Enemies[i].SetActive(false);
		}

		// Every pooled enemy is assumed to start with the same constraints as the first one, which
		// ConfigureEnemy restores on reuse.
		originalConstraints = Enemies[0].GetComponent<Rigidbody>().constraints;

		NotificationCenter.defaultCenter.addListener(OnPlaceEnemy, NotificationType.OnSpawnEnemy);
		NotificationCenter.defaultCenter.addListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener(OnTouchedScreenAccel, NotificationType.OnTouchedScreenAccel);
		NotificationCenter.defaultCenter.addListener(OnPlaceMultipleEnemies, NotificationType.OnSpawnMultipleEnemies);
        NotificationCenter.defaultCenter.addListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
	}

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {

        // Removal passes delegates of the same method and target, which compare equal to the ones
        // added in Start.
        NotificationCenter.defaultCenter.removeListener(OnPlaceEnemy, NotificationType.OnSpawnEnemy);
        NotificationCenter.defaultCenter.removeListener(OnSpeedUp, NotificationType.OnSpeedUp);
        NotificationCenter.defaultCenter.removeListener(OnTouchedScreenAccel, NotificationType.OnTouchedScreenAccel);
        NotificationCenter.defaultCenter.removeListener(OnPlaceMultipleEnemies, NotificationType.OnSpawnMultipleEnemies);
        NotificationCenter.defaultCenter.removeListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
    }

	/// <summary>
	/// Raises the place enemy event.
	/// </summary>
	/// <param name="note">Note.</param>
	void OnPlaceEnemy(Notification note)
	{		
		// The search starts at a random slot and wraps around, so which inactive enemy is reused
		// varies; if all are active, nothing spawns.
		lastUsedEnemy = UnityEngine.Random.Range(0,Enemies.Length);
		int enemyIndex = -1;
		for (int i=0; i < Enemies.Length; ++i) {
			if (Enemies[lastUsedEnemy].activeInHierarchy == false) {
				enemyIndex = lastUsedEnemy;
				break;
			}
			lastUsedEnemy = (lastUsedEnemy+1)% Enemies.Length;
		}
		if (enemyIndex >= 0) {
			ConfigureEnemy(enemyIndex,UnityEngine.Random.Range(0, 3),UnityEngine.Random.Range(0,PositionForEnemy.Length));
		}
	} 
	
	/// <summary>
	/// Raises the place enemy event.
	/// </summary>
	/// <param name="note">Note.</param>
	void OnPlaceMultipleEnemies(Notification note)
	{	
		// Two inactive slots are collected in one wrapped pass; with only one free, only the first
		// enemy is placed.
		lastUsedEnemy = UnityEngine.Random.Range(0,Enemies.Length);
		int enemyIndex1 = -1;
		int enemyIndex2 = -1;
		for (int i=0; i < Enemies.Length; ++i) {
			if (Enemies[lastUsedEnemy].activeInHierarchy == false) {
				if (enemyIndex1 < 0) {
					enemyIndex1 = lastUsedEnemy;
				} else {
					enemyIndex2 = lastUsedEnemy;
					break;
				}
			}
			lastUsedEnemy = (lastUsedEnemy+1)% Enemies.Length;
		}
		int randomPosition =  UnityEngine.Random.Range(0,PositionForEnemy.Length);
		if (enemyIndex1 >= 0) {
			ConfigureEnemy(enemyIndex1,UnityEngine.Random.Range(0, 3),randomPosition);
		}
		if (enemyIndex2 >= 0) {
			// Adding an offset from 1 to Length-1 before the modulo always picks a different point
			// than the first enemy, e.g. 4 points, first at 3, offset 2 gives 1. With a single
			// point, Range(1,1) yields 1 and both share it.
			randomPosition = (randomPosition + UnityEngine.Random.Range(1,PositionForEnemy.Length))%PositionForEnemy.Length;
			ConfigureEnemy(enemyIndex2,UnityEngine.Random.Range(0, 3),randomPosition);
		}
	} 
	
	/// <summary>
	/// Raises the speed up event.
	/// </summary>
	/// <param name="note">Note.</param>
	void OnSpeedUp(Notification note){
		// Speed changes add up over the round and only affect enemies placed afterwards.
		EnemiesActualSpeed += (note as FloatNotification).varFloat;
	}
	
	/// <summary>
	/// Raises the touched screen accel event.
	/// </summary>
	/// <param name="note">Note.</param>
	void OnTouchedScreenAccel(Notification note){
		ActualTouchScreen = (note as BoolNotification).varBool;
	} 
	
	/// <summary>
	/// Helper.
	/// </summary>
	/// <param name="enemyIndex">Enemy index.</param>
	/// <param name="enemyTexture">Enemy texture.</param>
	/// <param name="enemyPosition">Enemy position.</param>
	void ConfigureEnemy(int enemyIndex,int enemyTexture,int enemyPosition)  {		
		Rigidbody enemyRigidbody = Enemies[enemyIndex].GetComponent<Rigidbody>();
		enemyRigidbody.velocity = Vector3.zero;
		enemyRigidbody.angularVelocity = Vector3.zero;
		// An enemy left falling has gravity on and altered constraints; both are put back before
		// reuse.
		if (originalConstraints != enemyRigidbody.constraints && enemyRigidbody.useGravity == true) {
			enemyRigidbody.constraints = originalConstraints;
			enemyRigidbody.useGravity = false;
		}
		// The object is activated before its position and components are set, so the values below
		// are applied to an active enemy.
		Enemies[enemyIndex].SetActive(true);
		Enemies[enemyIndex].transform.position = PositionForEnemy[enemyPosition].position;
		Enemies[enemyIndex].transform.rotation = PositionForEnemy[enemyPosition].rotation;
		EnemyBehaviour myEnemyBehavior = Enemies[enemyIndex].GetComponent<EnemyBehaviour>();
		myEnemyBehavior.Speed = EnemiesActualSpeed;
		myEnemyBehavior.EditableSpeed = EnemiesActualSpeed;
		myEnemyBehavior.TouchedScreen = ActualTouchScreen;
		// Each field of the reused behaviour is reset, since a pooled enemy keeps whatever state
		// it had when it was deactivated.
		if (myEnemyBehavior.PlayerIsDead == true) {
			myEnemyBehavior.PlayerIsDead = false;
		}
		myEnemyBehavior.HP = HitPoints;
		myEnemyBehavior.Dead = false;
		myEnemyBehavior.Fire.emit = false;
		myEnemyBehavior.WaterSplash = false;
		myEnemyBehavior.Bullets = FireBullets;
		myEnemyBehavior.collider.enabled = true;
		if (myEnemyBehavior.EnemyAnimationComponent != null)
		{
			myEnemyBehavior.EnemyAnimationComponent.animation.CrossFade(myEnemyBehavior.RunAnimationName,0.1f);
			myEnemyBehavior.EnemyAnimationComponent[myEnemyBehavior.RunAnimationName].speed = myEnemyBehavior.RunAnimationSpeed;
		}
	}
    /// <summary>
    /// Raises the pressed play again event.
    /// </summary>
    /// <param name="note">Note.</param>
    void OnPressedPlayAgain(Notification note)
    {
        Transform myTransform = GameObject.Find("GameLogic").transform;
        for (int i = 0; i < Enemies.Length; ++i)
        {
            // On replay the whole pool is rebuilt from the prefabs instead of reset, discarding
            // any state the old instances carried.
            Destroy(Enemies[i]);
            Enemies[i] = Instantiate(EnemiesPrefab[i % EnemiesPrefab.Length], Vector3.zero, Quaternion.identity) as GameObject;
            Enemies[i].transform.parent = myTransform;
            Enemies[i].SetActive(false);
        }

    }
}
