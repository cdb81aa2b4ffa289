// Test helper: a new run of the example's scenes, driven by the example's own input lines.
using Console = System.Console;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static StringWriter Log;

	// A new run from the menu, with no stored prefs.
	public static void Begin()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
		File.Delete(PlayerPrefs.path);
		Restart();
	}

	// Starts the program again, as a new run reads its prefs file.
	public static void Restart()
	{
		Engine.Reset();
		typeof(SingletonPlayerPref).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		AlleTro.Bridge.VideoAvailable = false;
		AndroidMessage.Shown = null;
		AndroidDialog.Shown = null;
		Scenes.Shoot = false;
		Application.platform = RuntimePlatform.Android;
		UnityEngine.Random.seed = 7;
		Console.SetOut(Log = new StringWriter());
		Program.Start();
	}

	public static void Do(params string[] lines)
	{
		foreach (var line in lines) Program.Do(line);
	}

	// From the menu into play with the first car, past the intro, on a road whose lanes the car never
	// meets (Enemy puts an enemy where a test wants it).
	public static LevelController Game(bool shoot = false)
	{
		Begin();
		Scenes.Shoot = shoot;
		Do("click Play", "wait 0.6", "click Go", "click HowToPlay", "wait 4.1");
		foreach (var lane in Get<EnemyPool>("GameLogic").PositionForEnemy) lane.position = new Vector3(50, 0, 60);
		var level = Get<LevelController>("GameLogic");
		level.EnemyMinSpawnTime = level.EnemyMaxSpawnTime = 1000;
		return level;
	}

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	public static PlayerControls Car { get { return Object.FindObjectsOfType<PlayerControls>()[0]; } }
	public static EnemyBehaviour[] Enemies { get { return Object.FindObjectsOfType<EnemyBehaviour>(); } }
	public static int Score { get { return int.Parse(Get<UILabel>("Score").text); } }

	public static void Post(NotificationType type) { NotificationCenter.defaultCenter.postNotification(new Notification(type)); }

	// A pooled enemy, spawned by the pool, then put at x, z.
	public static EnemyBehaviour Enemy(float x, float z)
	{
		Post(NotificationType.OnSpawnEnemy);
		var enemy = Enemies.First(e => e.transform.position.x == 50 && e.transform.position.z == 60);
		enemy.transform.position = new Vector3(x, 0, z);
		return enemy;
	}

	// A back hit that takes all the car's life.
	public static void Wreck()
	{
		Car.BackHitDamage = 100;
		Enemy(Car.transform.position.x, 4.5f);
		Do("wait 0.2");
	}

	// The road's texture scroll per second over that many seconds.
	public static float Scroll(float seconds)
	{
		var road = GameObject.Find("Road").GetComponent<Renderer>().material;
		var before = road.GetTextureOffset("_MainTex").y;
		Do("wait " + seconds);
		return (road.GetTextureOffset("_MainTex").y - before) / seconds;
	}

	public static string Output { get { return Log.ToString(); } }
}
