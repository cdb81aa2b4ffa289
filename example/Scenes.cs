// The engine's part: the four scenes the game loads, built in code. Scene data only: objects, their
// components and the references the game's inspector fields hold. Art is blank.
using UnityEngine;

public static class Scenes
{
	// Whether the GamePlay scene built next lets the player shoot.
	public static bool Shoot = false;

	/// <summary>
	/// The names given here must match the ones passed to Application.LoadLevel, as Program does
	/// with "MainMenu".
	/// </summary>
	public static void Register()
	{
		Engine.Register("MainMenu", MainMenu);
		Engine.Register("PickPlayer", PickPlayer);
		Engine.Register("HowToPlay", HowToPlay);
		Engine.Register("GamePlay", GamePlay);
	}

	/// <summary>
	/// The parent is set before the position, so the given x, y and z stay as the local offset from
	/// the parent; with no parent they are the world position.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The collider is what UICamera.Tap and AppEventHandler.DisableAllButtons act on, and the
	/// sprite, being a UIWidget, is what makes Program.Show list the button.
	/// </summary>
	static GameObject Button(string name, GameObject parent)
	{
		var go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		var label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The fade is a top-level object whose texture starts as fully transparent black. SceneFade
	/// drives its alpha, and Program.Show prints that alpha with two decimals.
	/// </summary>
	static GameObject Fade(string name)
	{
		var go = Make(name);
		go.AddComponent<UITexture>().color = new Color(0, 0, 0, 0);
		go.AddComponent<SceneFade>();
		return go;
	}

	static void MainMenu()
	{
		Make("AppEventHandler").AddComponent<AppEventHandler>();
		var music = Make("MusicManager");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicManager>();
		Fade("SceneFade");
		var panel = Make("Panel", null, 0, 100);
		panel.AddComponent<UIPanel>();
		foreach (var name in new[] { "Leaderboard", "Toggle", "Play", "FreeGames" })
		{
			var button = Button(name, panel);
			// The global:: prefix is needed because inside this method the bare name MainMenu
			// means the method, not the type.
			var menu = button.AddComponent<global::MainMenu>();
			menu.Panel = panel;
			// Only the Toggle button gets a UIToggle, so SoundToggle stays unset on the other
			// three menu components.
			if (name == "Toggle") menu.SoundToggle = button.AddComponent<UIToggle>();
			if (name != "FreeGames") continue;
			// Only FreeGames reaches this point. Its badge label starts with empty text, and its
			// badge sprite is a separate child object.
			menu.MoreGamesBadge = Label("Badge", button, "").gameObject;
			menu.MoreGamesBadgeSprite = Make("BadgeSprite", button);
			menu.MoreGamesBadgeSprite.AddComponent<UISprite>();
		}
	}

	static void PickPlayer()
	{
		var camera = Make("Camera", null, 0, 2, -6);
		camera.AddComponent<Camera>();
		var select = camera.AddComponent<SelectCar>();
		select.NGUIPanel = Make("Panel", null, 0, 100);
		select.NGUIPanel.AddComponent<UIPanel>();
		// With 10 * i on x, the four cars sit at x = 0, 10, 20 and 30. Only car 0's features and
		// Go button start active.
		for (var i = 0; i < 4; i++)
		{
			select.ShowCar[i] = Make("Car" + i, null, 10 * i);
			select.Features[i] = Label("Features" + i, select.NGUIPanel, "Car " + (i + 1)).gameObject;
			select.Go_Lock[i] = Make("Go_Lock" + i, select.NGUIPanel);
			// Every Go, PreviousCar and NextCar button feeds the same SelectCar.OnClick. Each
			// button has its own onClick list, so the duplicate check in EventDelegate.Add never
			// blocks these.
			EventDelegate.Add(Button("Go", select.Go_Lock[i]).AddComponent<UIButton>().onClick, select.OnClick);
			select.Features[i].SetActive(i == 0);
			select.Go_Lock[i].SetActive(i == 0);
		}
		EventDelegate.Add(Button("PreviousCar", select.NGUIPanel).AddComponent<UIButton>().onClick, select.OnClick);
		EventDelegate.Add(Button("NextCar", select.NGUIPanel).AddComponent<UIButton>().onClick, select.OnClick);
	}

	static void HowToPlay()
	{
		var screen = Label("HowToPlay", null, "Tilt to steer, touch to accelerate. Tap to start").gameObject;
		// The same object holds the label, the handler and the AudioSource that the handler is
		// given as ClickAudio.
		screen.AddComponent<HowToPlayEventHandler>().ClickAudio = screen.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Every tween lasts 0.75 s, and one added with enabled false does nothing until something
	/// enables it. A null callback leaves onFinished empty.
	/// </summary>
	static T Tween<T>(UIWidget widget, bool enabled, EventDelegate.Callback finished) where T : UITweener, new()
	{
		var tween = widget.gameObject.AddComponent<T>();
		tween.enabled = enabled;
		tween.duration = 0.75f;
		if (finished != null) EventDelegate.Add(tween.onFinished, finished);
		return tween;
	}

	static void GamePlay()
	{
		var camera = Make("GameCamera", null, 0, 4, -8).AddComponent<Camera>();
		camera.fieldOfView = 70;
		camera.transform.rotation = Quaternion.Euler(20, 0, 0);
		Make("BuildingPool").AddComponent<BuildingPool>();
		var logic = Make("GameLogic");
		logic.AddComponent<AudioSource>();
		var level = logic.AddComponent<LevelController>();
		level.PlayersCanShoot = Shoot;
		level.GameCamera = camera;
		level.SpeedUpAudio = Make("SpeedUpAudio").AddComponent<AudioSource>();
		level.FadeObject = Engine.Prefab(Fade("FadeObject"));
		level.StartPoint = Make("StartPoint", null, 0, 0, -20).transform;
		level.GamePlayPoint = Make("GamePlayPoint").transform;
		var panel = level.NGUIPanel = Make("NGUIPanel", null, 0, 100);
		panel.AddComponent<UIPanel>();
		level.ScoreLabel = Label("Score", panel, "0");
		level.TapToAccelerate = Label("TapToAccelerate", panel, "Tap to accelerate");
		// TapToAccelerate gets two position tweens and two alpha tweens. With Shoot off, the first
		// position tween starts running; with Shoot on, the first alpha tween runs instead, fading
		// in from alpha 0. The second tween of each pair starts disabled.
		Tween<TweenPosition>(level.TapToAccelerate, !Shoot, level.OnTapToAccelerateFirstTweenerFinished);
		Tween<TweenPosition>(level.TapToAccelerate, false, level.OnTapToAccelerateSecondTweenerFinished);
		Tween<TweenAlpha>(level.TapToAccelerate, Shoot, level.OnTapToAccelerateFirstTweenerFinished).from = 0;
		Tween<TweenAlpha>(level.TapToAccelerate, false, level.OnTapToAccelerateSecondTweenerFinished);
		level.TapToFire = Label("TapToFire", panel, "Tap to fire");
		Tween<TweenAlpha>(level.TapToFire, Shoot, null).from = 0;
		Tween<TweenAlpha>(level.TapToFire, false, null);
		// TapToFire, Accelerate and Fire are shown only in a scene built with Shoot on.
		level.TapToFire.gameObject.SetActive(Shoot);
		level.Go = Label("Go", panel, "Go");
		Tween<TweenPosition>(level.Go, false, level.OnGoFirstTweenerFinished);
		Tween<TweenPosition>(level.Go, false, level.OnGoSecondTweenerFinished);
		level.SpeedUp = Label("SpeedUp", panel, "Speed up!");
		Tween<TweenScale>(level.SpeedUp, false, level.OnSpeedUpTweenerFinished);
		level.SpeedUp.gameObject.SetActive(false);
		level.GameOverLabel = Label("GameOver", panel, "Game over");
		level.GameOverLabel.gameObject.AddComponent<UIAnchor>();
		// LifeBar is a child of LifeBarFrame, and Program.Show prints its fillAmount by finding it
		// by name.
		level.LifeBar = Make("LifeBar", Make("LifeBarFrame", panel)).AddComponent<UISprite>();
		level.AccelerateButton = Make("Accelerate", panel).AddComponent<UISprite>();
		level.FireButton = Make("Fire", panel).AddComponent<UISprite>();
		level.AccelerateButton.gameObject.SetActive(Shoot);
		level.FireButton.gameObject.SetActive(Shoot);
		level.OpacityScreen = Make("OpacityScreen", panel).AddComponent<UITexture>();
		level.PlayAgain = Button("PlayAgain", panel).GetComponent<UISprite>();
		level.ReturnToMenu = Button("ReturnToMenu", panel).GetComponent<UISprite>();
		// All four game-over widgets start hidden. Only PlayAgain and ReturnToMenu, which Button
		// gave colliders, get a GameOver component.
		foreach (var widget in new UIWidget[] { level.GameOverLabel, level.OpacityScreen, level.PlayAgain, level.ReturnToMenu })
		{
			if (widget.collider != null) widget.gameObject.AddComponent<GameOver>();
			widget.gameObject.SetActive(false);
		}
		for (var i = 0; i < 4; i++)
		{
			var car = Car("Car" + i);
			car.AddComponent<PlayerControls>();
			// The level holds car prefabs rather than scene objects, one per index 0 to 3, each
			// carrying PlayerControls.
			level.Cars[i] = Engine.Prefab(car);
		}

		var pool = logic.AddComponent<EnemyPool>();
		pool.EnemiesPrefab = new[] { Enemy("EnemyRed"), Enemy("EnemyBlue") };
		// Lane i sits at x = -6 + 3i, so lane 0 is at -6 and lane 1 at -3, each 3 apart. All lanes
		// sit 60 ahead on z.
		for (var i = 0; i < pool.PositionForEnemy.Length; i++) pool.PositionForEnemy[i] = Make("Lane" + i, null, -6 + 3 * i, 0, 60).transform;

		// After GameLogic, so that on a back hit the road and water hear the level's release of the
		// touch before the hit.
		var road = Make("Road");
		road.AddComponent<Renderer>().material = new Material();
		road.AddComponent<AnimatedUVs>();
		var water = Make("Water", null, 20);
		var waves = new Material();
		// The Material stub stores vectors by name, so a later GetVector("WaveSpeed") on this
		// material returns (0, 100, 0, 100).
		waves.SetVector("WaveSpeed", new Vector4(0, 100, 0, 100));
		water.AddComponent<Renderer>().material = waves;
		water.AddComponent<WaterAnimatedUVs>();
	}

	static GameObject Car(string name)
	{
		var car = Make(name);
		// Player cars and enemies share this 2 by 1 by 4 box and the rigidbody.
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		car.AddComponent<Rigidbody>();
		return car;
	}

	static GameObject Enemy(string name)
	{
		var car = Car(name);
		var enemy = car.AddComponent<EnemyBehaviour>();
		enemy.EnemyAnimationComponent = car.AddComponent<Animation>();
		var fire = Make("Fire", car, 0, 1);
		// The emitter sits on a child 1 unit above the car. PlayerControls turns its emit on when
		// the enemy's HP reaches 0.
		enemy.Fire = fire.AddComponent<ParticleEmitter>();
		var mesh = new Mesh { vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) } };
		fire.AddComponent<ParticleSystemRenderer>().mesh = mesh;
		fire.AddComponent<WFX_ParticleMeshBillboard>();
		// Enemy returns the prefab, and EnemyPool gets one red and one blue.
		return Engine.Prefab(car);
	}
}
