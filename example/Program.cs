// The start: builds the game's scenes, runs the frames at 30 a second, and takes the player's input
// and the native side's answers as lines on standard input; prints what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const float FRAME = 1 / 30f;

	public static void Main()
	{
		Start();
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Do(line);
			Show();
		}
		Engine.Quit();
	}

	// Registers the scenes, loads the menu and runs its first frame.
	public static void Start()
	{
		Scenes.Register();
		Application.LoadLevel("MainMenu");
		Engine.Frame(0);
		Engine.Frame(FRAME);
	}

	// One host event, then a frame (or `wait S`: S seconds of frames).
	public static void Do(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var arg = words.Length > 1 ? words[1] : "";
		var frames = 1;
		Action input = null;
		switch (words.Length == 0 ? "" : words[0])
		{
			case "wait": frames = (int)Math.Round(Number(arg) * 30); break;
			case "click": input = () => UICamera.Tap(GameObject.Find(arg)); break;
			case "touch": Input.Press(Number(arg)); break;
			case "release": Input.Release(); break;
			case "tilt": Input.acceleration = new Vector3(Number(arg), 0, 0); break;
			case "answer": input = () => Answer(arg); break;
			case "badge": input = () => GameObject.Find("AppEventHandler").SendMessage("OnBadgeCount", arg); break;
			case "platform": Application.platform = arg == "editor" ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android; break;
			case "shoot": Scenes.Shoot = arg == "on"; break;
			default: Console.WriteLine("? wait S | click NAME | touch X | release | tilt X | answer yes|no|ok | badge N | platform android|editor | shoot on|off"); break;
		}
		for (var i = 0; i < frames; i++) Engine.Frame(FRAME, i == 0 ? input : null);
	}

	static void Answer(string answer)
	{
		if (answer == "ok" && AndroidMessage.Shown != null) AndroidMessage.Shown.Press();
		else if (answer != "ok" && AndroidDialog.Shown != null) AndroidDialog.Shown.Press(answer == "yes");
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	// The scene's name, then each active label, toggle, fade, life bar, button and panel.
	static void Show()
	{
		var shown = new List<string>();
		foreach (var go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
		{
			var label = go.GetComponent<UILabel>();
			var toggle = go.GetComponent<UIToggle>();
			if (label != null) shown.Add(go.name + " \"" + label.text + "\"");
			else if (toggle != null) shown.Add(go.name + (toggle.value ? " on" : " off"));
			else if (go.GetComponent<SceneFade>() != null) shown.Add(go.name + " " + go.GetComponent<UIWidget>().color.a.ToString("0.00"));
			else if (go.name == "LifeBar") shown.Add(go.name + " " + go.GetComponent<UISprite>().fillAmount.ToString("0.00"));
			else if (go.GetComponent<UIWidget>() != null || go.GetComponent<UIPanel>() != null) shown.Add(go.name);
		}
		Console.WriteLine("[" + Application.loadedLevelName + "] " + string.Join(", ", shown));
	}
}
