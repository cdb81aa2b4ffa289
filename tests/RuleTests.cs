// The rules that play rests on, related cases grouped.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void PastFiveHundredSpawnsComeInPairsInNarrowerWindows()
	{
		var level = Play.Game();
		level.EnemyMinSpawnTime = 1;
		level.EnemyMaxSpawnTime = 3;
		// Play.Game leaves both spawn times at 1000, so these short windows are what let enemies
		// spawn again while the score climbs.
		Play.Do("touch 100");
		while (Play.Score < 500) Play.Do("wait 0.1");
		Assert.Equal(1, level.EnemyMinSpawnTime);
		Play.Do("wait 3.1");
		// After 3.1 seconds, longer than the 3 second maximum window, at least one spawn has
		// happened and narrowed the windows. At score 500 the lower bound is 2.5 - 500/2000 =
		// 2.25, so the maximum must then be exactly 2.25.
		Assert.Equal(0.4f, level.EnemyMinSpawnTime);
		Assert.InRange(level.EnemyMaxSpawnTime, 2.5f - Play.Score / 2000f, 2.25f);
	}

	[Fact]
	public void PoolPlacesPairsApartAndSpawnsNothingWhenAllAreOut()
	{
		Play.Game();
		var lanes = Play.Get<EnemyPool>("GameLogic").PositionForEnemy;
		// Lane i sits at x = -6 + 3i, so lane 2 sits at x 0, giving every lane its own x to
		// compare.
		for (var i = 0; i < lanes.Length; i++) lanes[i].position = new Vector3(-6 + 3 * i, 0, 60);
		Play.Post(NotificationType.OnSpawnMultipleEnemies);
		var pair = Play.Enemies;
		Assert.Equal(2, pair.Length);
		Assert.NotEqual(pair[0].transform.position.x, pair[1].transform.position.x);
		Play.Post(NotificationType.OnSpawnMultipleEnemies);
		Play.Post(NotificationType.OnSpawnMultipleEnemies);
		// Three pair posts ask for six enemies, but the count stops at five, and a single spawn
		// afterwards adds none.
		Assert.Equal(5, Play.Enemies.Length);
		Play.Post(NotificationType.OnSpawnEnemy);
		Assert.Equal(5, Play.Enemies.Length);
	}

	[Fact]
	public void BackHitSlowsTheRoadForAboutASecondAndSideHitsAreIgnoredWhileTouching()
	{
		Play.Game();
		Play.Car.BackHitDamage = 0;
		Play.Enemy(0, 4.5f);
		// With BackHitDamage 0 the hit costs no life, so only the slowdown shows: the scroll runs
		// slower than the normal -1 per second.
		Assert.InRange(Play.Scroll(0.9f), -0.8f, -0.5f);
		Play.Do("wait 10");
		Assert.Equal(-1, Play.Scroll(1), 2);
		Play.Do("touch 100");
		Play.Enemy(2.2f, 0);
		Play.Do("tilt 1");
		// Touching raises the scroll to -1.5 per second, and the side contact from the enemy at x
		// 2.2 while tilting does not slow it.
		Assert.Equal(-1.5f, Play.Scroll(0.3f), 2);
	}

	[Fact]
	public void LifeBarTurnsRedOnlyBelowPointFourAndBackOnPlayAgain()
	{
		Play.Game();
		Application.platform = RuntimePlatform.WindowsEditor;
		var bar = Play.Get<UISprite>("LifeBar");
		// Wreck treats 100 as all the car's life, so 55 leaves 0.45, still white; the 10 point
		// side hit then leaves 0.35, below 0.4, so red.
		Play.Car.BackHitDamage = 55;
		Play.Enemy(0, 4.5f);
		Play.Do("wait 0.2");
		Assert.Equal(Color.white, bar.color);
		Play.Car.SideHitDamage = 10;
		Play.Enemy(2.2f, 0);
		Play.Do("tilt 1", "wait 0.3", "tilt 0");
		Assert.Equal(Color.red, bar.color);
		Play.Wreck();
		Play.Do("wait 3", "click PlayAgain");
		Assert.Equal(Color.white, bar.color);
	}

	[Fact]
	public void AWreckedCarOrAWreckedEnemyTakesNoHitAndEnemiesDriveAway()
	{
		Play.Game(shoot: true);
		var enemy = Play.Enemy(0, 30);
		// In shoot mode, five held touches aim at the enemy 30 ahead, and it dies without touching
		// the car.
		for (var i = 0; i < 5; i++) Play.Do("touch 1000", "wait 0.2");
		Play.Do("release", "wait 1");
		Assert.True(enemy.Dead);
		Assert.Equal(1, Play.Get<UISprite>("LifeBar").fillAmount);
		var ahead = Play.Enemy(3, 30);
		Play.Wreck();
		Play.Enemy(0, 4.5f);
		Play.Do("wait 0.2");
		// The wrecked car takes no further damage, so the fill stays at 0 to three places.
		Assert.Equal(0, Play.Get<UISprite>("LifeBar").fillAmount, 3);
		var z = ahead.transform.position.z;
		Play.Do("wait 0.5");
		Assert.True(ahead.transform.position.z > z);
	}

	[Fact]
	public void TiltSteersWithinTheRoad()
	{
		Play.Game();
		Play.Do("tilt 0.5", "wait 0.5");
		// Half a second at tilt 0.5 gives x = 16/30 × 5, about 2.667.
		Assert.Equal(16 / 30f * 5, Play.Car.transform.position.x, 3);
		Play.Do("tilt -1", "wait 3");
		Assert.Equal(-6, Play.Car.transform.position.x);
	}

	[Fact]
	public void CarSelectWrapsAndLockedCarsStartOnlyOnceBought()
	{
		Play.Begin();
		// Four NextCar clicks wrap back to the first car, whose Features0 object is shown.
		Play.Do("click Play", "wait 0.6", "click NextCar", "click NextCar", "click NextCar", "click NextCar");
		Assert.NotNull(GameObject.Find("Features0"));
		// PreviousCar from the first car wraps to the last car, index 3. It is locked, so Go stays
		// on PickPlayer, even after ThirdCarPurchased is set.
		Play.Do("click PreviousCar", "click Go");
		Assert.Equal("PickPlayer", Application.loadedLevelName);
		SingletonPlayerPref.Instance.ThirdCarPurchased = 1;
		Play.Do("click Go");
		Assert.Equal("PickPlayer", Application.loadedLevelName);
		Play.Do("click PreviousCar", "click Go");
		Assert.Equal(2, SingletonPlayerPref.Instance.PlayerCar);

		Play.Begin();
		SingletonPlayerPref.Instance.UnlockAllPurchased = 1;
		// UnlockAllPurchased lets the wrapped-to car at index 3 start.
		Play.Do("click Play", "wait 0.6", "click PreviousCar", "click Go");
		Assert.Equal(3, SingletonPlayerPref.Instance.PlayerCar);
		Assert.Equal("HowToPlay", Application.loadedLevelName);
	}

	[Fact]
	public void PrefsWriteAMissingKeyWithItsDefaultAndReadAStoredOne()
	{
		Play.Begin();
		Assert.Equal(SingletonPlayerPref.SoundOn, PlayerPrefs.GetInt("SoundOptionUser"));
		Assert.Equal("0", PlayerPrefs.GetString("LastTimeCrossPromotion"));
		PlayerPrefs.SetInt("HighScoreUser", 42);
		PlayerPrefs.SetString("LastTimeCrossPromotion", "1234567890123");
		SingletonPlayerPref.Instance.Load();
		Assert.Equal(42, SingletonPlayerPref.Instance.HighScore);
		// The stored value is beyond int range and still reads back whole.
		Assert.Equal(1234567890123, SingletonPlayerPref.Instance.TimeCrossPromotion);
	}

	[Fact]
	public void ANoteReachesEveryListenerEvenWhenOneIsRemovedDuringThePost()
	{
		var center = new NotificationCenter();
		var calls = 0;
		OnNotificationDelegate second = note => calls++;
		OnNotificationDelegate first = null;
		first = note =>
		{
			calls++;
			center.removeListener(first, NotificationType.OnIntroDone);
		};
		center.addListener(first, NotificationType.OnIntroDone);
		center.addListener(second, NotificationType.OnIntroDone);
		center.postNotification(new Notification(NotificationType.OnIntroDone));
		center.postNotification(new Notification(NotificationType.OnIntroDone));
		// The first post reaches both listeners, and the first removes itself. The second post
		// reaches only the second listener: 2 + 1 = 3.
		Assert.Equal(3, calls);
	}
}
