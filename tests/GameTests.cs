// What a player does, one test each, driven as a player drives the example.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	static SingletonPlayerPref Prefs { get { return SingletonPlayerPref.Instance; } }

	[Fact]
	public void SoundToggleSetsVolumeKeepsChoiceAndMusic()
	{
		Play.Begin();
		Play.Do("click Toggle");
		Assert.Equal(0, Prefs.SoundOption);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Play.Get<MusicManager>("MusicManager").IsMusicPlaying());
		Play.Do("click Toggle");
		Assert.Equal(1, Prefs.SoundOption);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void PlayLocksButtonsFadesOutAndLoadsCarSelect()
	{
		Play.Begin();
		Play.Do("click Play", "click Leaderboard", "wait 0.3");
		Assert.Null(AndroidDialog.Shown);
		Assert.True(Play.Get<UIWidget>("SceneFade").color.a > 0.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Play.Do("wait 0.3");
		Assert.Equal("PickPlayer", Application.loadedLevelName);
	}

	[Fact]
	public void LeaderboardAsksToSignInThenShows()
	{
		Play.Begin();
		Play.Do("click Leaderboard", "answer no");
		Assert.DoesNotContain("[leaderboard]", Play.Output);
		Play.Do("click Leaderboard", "answer yes");
		Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID", Play.Output);
		Assert.False(Prefs.ShouldShowLeaderboard);
		Play.Do("click Leaderboard");
		Assert.Null(AndroidDialog.Shown);
		Assert.Equal(2, Play.Output.Split("[leaderboard]").Length - 1);
	}

	[Fact]
	public void MoreGamesShowsTheServiceBadgeAndClearsIt()
	{
		Play.Begin();
		Assert.Null(GameObject.Find("Badge"));
		Play.Do("badge 3");
		Assert.Equal("3", Play.Get<UILabel>("Badge").text);
		Play.Do("click FreeGames");
		Assert.Contains("[more games] more_games", Play.Output);
		Assert.Null(GameObject.Find("Badge"));
		Assert.Equal(0, Prefs.Badge);
	}

	[Fact]
	public void MenuFadesInOnReturnAndShowsTheAdAskedForAtGameOver()
	{
		Play.Game();
		Play.Wreck();
		Play.Do("wait 3", "click PlayAgain", "answer ok", "wait 0.3");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Play.Get<UIWidget>("SceneFade").color.a > 0.5f);
		Assert.DoesNotContain("[ad]", Play.Output);
		Play.Do("wait 0.5");
		Assert.Contains("[ad] interstitial score-menu", Play.Output);
		Assert.Equal(0, Play.Get<UIWidget>("SceneFade").color.a);
	}

	[Fact]
	public void CarSelectCyclesGlidesAndGoStartsTheShownCar()
	{
		Play.Begin();
		Play.Do("click Play", "wait 0.6", "click PreviousCar");
		Assert.NotNull(GameObject.Find("Features3"));
		Assert.Null(GameObject.Find("Features0"));
		Play.Do("click NextCar", "click NextCar", "wait 3");
		Assert.Single(Object.FindObjectsOfType<UILabel>());
		Assert.NotNull(GameObject.Find("Features1"));
		Assert.Equal(10, Play.Get<Camera>("Camera").transform.position.x, 1);
		Play.Do("click Go");
		Assert.Equal(1, Prefs.PlayerCar);
		Assert.Equal("HowToPlay", Application.loadedLevelName);
	}

	[Fact]
	public void HowToPlayAnyTapLoadsTheGame()
	{
		Play.Begin();
		Play.Do("click Play", "wait 0.6", "click Go", "click nothing");
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Assert.Null(UICamera.genericEventHandler);
	}

	[Fact]
	public void IntroDrivesTheCarInSlidesTheLabelsThenPlays()
	{
		Play.Begin();
		Play.Do("click Play", "wait 0.6", "click Go", "click HowToPlay", "wait 2");
		Assert.InRange(Play.Car.transform.position.z, -15, -5);
		Assert.NotNull(GameObject.Find("Go"));
		Assert.Equal(0, Play.Score);
		Play.Do("wait 2.1");
		Assert.Equal(0, Play.Car.transform.position.z, 3);
		Assert.Null(GameObject.Find("TapToAccelerate"));
		Assert.Null(GameObject.Find("Go"));
		Play.Do("wait 1");
		Assert.True(Play.Score > 0);
	}

	[Fact]
	public void ScoreTicksSpeedsUpEvery300AndUnlocksAchievements()
	{
		Play.Game();
		Prefs.PlayerConnected = 1;
		var start = Play.Score;
		Play.Do("wait 1");
		Assert.Equal(10, Play.Score - start);
		Play.Do("touch 100");
		start = Play.Score;
		Play.Do("wait 1");
		Assert.Equal(20, Play.Score - start);
		while (Play.Score < 300) Play.Do("wait 0.1");
		Assert.NotNull(GameObject.Find("SpeedUp"));
		Assert.True(Play.Get<AudioSource>("SpeedUpAudio").isPlaying);
		Assert.Equal(15, Play.Get<EnemyPool>("GameLogic").EnemiesActualSpeed);
		Play.Do("wait 2");
		Assert.Null(GameObject.Find("SpeedUp"));
		Assert.Equal(240, Play.Get<Renderer>("Water").material.GetVector("WaveSpeed").y);
		while (Play.Score < 590) Play.Do("wait 0.1");
		Assert.Equal(15, Play.Get<EnemyPool>("GameLogic").EnemiesActualSpeed);
		Assert.Equal(0, Prefs.PlayerAchievements);
		Play.Do("wait 0.5");
		Assert.Equal(20, Play.Get<EnemyPool>("GameLogic").EnemiesActualSpeed);
		Assert.Equal(1, Prefs.PlayerAchievements);
		Assert.Contains("[achievement] YOUR_ACHIEVEMENT_ID_1", Play.Output);
	}

	[Fact]
	public void EnemiesSpawnDriveAtTheSpeedAndReturnToThePool()
	{
		var level = Play.Game();
		Play.Do("wait 3");
		var enemy = Assert.Single(Play.Enemies);
		Assert.Equal(10, enemy.Speed);
		var z = enemy.transform.position.z;
		Play.Do("wait 1");
		Assert.Equal(z - 10, enemy.transform.position.z, 1);
		Play.Do("wait 8");
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Empty(Play.Enemies);
	}

	[Fact]
	public void TouchAcceleratesAndTheRightHalfFiresWithCooldown()
	{
		Play.Game(shoot: true);
		Play.Do("touch 100", "wait 1");
		Assert.True(Play.Get<Camera>("GameCamera").fieldOfView >= 80);
		Assert.Equal(200, Play.Get<Renderer>("Water").material.GetVector("WaveSpeed").y);
		var enemy = Play.Enemy(0, 40);
		Assert.True(enemy.TouchedScreen);
		Play.Do("touch 1000", "touch 1000");
		Assert.Equal(4, enemy.HP);
		for (var i = 0; i < 4; i++) Play.Do("wait 0.2", "touch 1000");
		Assert.True(enemy.Dead);
		Assert.True(enemy.Fire.emit);
		Assert.False(enemy.collider.enabled);
		Play.Do("release", "wait 1");
		Assert.True(Play.Get<Camera>("GameCamera").fieldOfView < 80);
	}

	[Fact]
	public void HitsFromBackAndSideCostLifeUntilTheCarIsDestroyed()
	{
		Play.Game();
		var camera = Play.Get<Camera>("GameCamera").transform.position;
		Play.Enemy(0, 4.5f);
		Play.Do("wait 0.2");
		Assert.Equal(0.75f, Play.Get<UISprite>("LifeBar").fillAmount, 3);
		Assert.NotEqual(camera, Play.Get<Camera>("GameCamera").transform.position);
		Play.Enemy(2.2f, 0);
		Play.Do("tilt 1", "wait 0.3", "tilt 0");
		Assert.Equal(0.65f, Play.Get<UISprite>("LifeBar").fillAmount, 3);
		Play.Car.BackHitDamage = 65;
		Play.Enemy(Play.Car.transform.position.x, 4.5f);
		Play.Do("wait 0.2");
		Assert.True(Play.Enemies.All(e => e.PlayerIsDead));
		Play.Do("wait 3");
		Assert.NotNull(GameObject.Find("PlayAgain"));
	}

	[Fact]
	public void GameOverShowsTheOverlayOrWithNoAdsGoesBackToTheMenu()
	{
		Play.Game();
		Play.Wreck();
		Play.Do("wait 2.5");
		Assert.Null(GameObject.Find("PlayAgain"));
		Play.Do("wait 0.5");
		Assert.NotNull(GameObject.Find("PlayAgain"));
		Assert.NotNull(GameObject.Find("ReturnToMenu"));
		Assert.NotNull(GameObject.Find("GameOver"));
		Assert.Null(GameObject.Find("LifeBarFrame"));

		Play.Game();
		Prefs.NoAdsPurchased = 1;
		Play.Wreck();
		Assert.NotNull(GameObject.Find("GameOver"));
		var score = Play.Score;
		Play.Do("wait 2.7");
		Assert.True(Object.FindObjectsOfType<SceneFade>()[0].GetComponent<UIWidget>().color.a > 0);
		Play.Do("wait 0.2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(score, Prefs.ActualScore);
		Assert.DoesNotContain("[ad]", Play.Output);
	}

	[Fact]
	public void PlayAgainOnAComputerOrThroughARewardedVideo()
	{
		Play.Game();
		Application.platform = RuntimePlatform.WindowsEditor;
		Play.Wreck();
		Play.Do("wait 3", "click PlayAgain");
		Assert.Null(GameObject.Find("PlayAgain"));
		Play.Do("wait 1.1");
		Assert.Equal(1, Play.Get<UISprite>("LifeBar").fillAmount, 2);
		Play.Wreck();
		Assert.Equal(0, Play.Get<UISprite>("LifeBar").fillAmount, 3);

		Play.Game();
		AlleTro.Bridge.VideoAvailable = true;
		Play.Wreck();
		Play.Do("wait 3", "click PlayAgain");
		Assert.Contains("[ad] rewarded video continue-free", Play.Output);
		Assert.Null(GameObject.Find("PlayAgain"));
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void ReturnToMenuShowsAnAdStoresTheScoreAndLoadsTheMenu()
	{
		Play.Game();
		Play.Wreck();
		Play.Do("wait 3", "click ReturnToMenu");
		Assert.Contains("[ad] interstitial score-menu", Play.Output);
		var score = Play.Score;
		Play.Do("wait 0.3");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(score, Prefs.ActualScore);
	}

	[Fact]
	public void RoadScrollFollowsTouchDestructionAndPlayAgain()
	{
		Play.Game();
		Application.platform = RuntimePlatform.WindowsEditor;
		Assert.Equal(-1, Play.Scroll(1), 2);
		Play.Do("touch 100");
		Assert.Equal(-1.5f, Play.Scroll(1), 2);
		Play.Do("release");
		Play.Wreck();
		Play.Do("wait 3");
		Assert.InRange(Play.Scroll(1), -0.3f, 0);
		Play.Do("click PlayAgain", "wait 10");
		Assert.Equal(-1, Play.Scroll(1), 2);
	}

	[Fact]
	public void WaterWavesFollowDestructionAndPlayAgain()
	{
		Play.Game();
		Application.platform = RuntimePlatform.WindowsEditor;
		var water = Play.Get<Renderer>("Water").material;
		Assert.Equal(100, water.GetVector("WaveSpeed").w);
		Play.Wreck();
		Assert.Equal(35, water.GetVector("WaveSpeed").w);
		Play.Do("wait 3", "click PlayAgain");
		Assert.Equal(100, water.GetVector("WaveSpeed").y);
	}

	[Fact]
	public void FireMeshFacesTheCamera()
	{
		Play.Game();
		var fire = Play.Enemy(0, 40).GetComponentsInChildren<ParticleSystemRenderer>()[0];
		Play.Do("wait 0.1");
		var facing = Quaternion.Euler(20, 0, 0) * new Vector3(1, 1, 0);
		Assert.Equal(facing.y, fire.mesh.vertices[2].y, 4);
		Assert.Equal(facing.z, fire.mesh.vertices[2].z, 4);
	}

	[Fact]
	public void PlayerPrefsLastFromOneRunToTheNext()
	{
		Play.Begin();
		Play.Do("click Toggle");
		Engine.Quit();
		Assert.Contains("SoundOptionUser\tint\t0", File.ReadAllText(PlayerPrefs.path));
		Play.Restart();
		Assert.Equal(0, Prefs.SoundOption);
		Assert.False(Play.Get<UIToggle>("Toggle").value);
	}

	[Fact]
	public void NativeMessageOkReachesOnComplete()
	{
		var closed = false;
		AlleTro.Message.Create("Title", "Text").OnComplete += () => closed = true;
		AndroidMessage.Shown.Press();
		Assert.True(closed);
	}
}
