// Stand-in for the Unity engine's platform services (not the engine's code): time, touches and tilt,
// screen, platform and scene loading, player prefs in a plain file, and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 acceleration;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// The host's finger goes down at screen x and stays until Release.
		public static void Press(float x)
		{
			var id = touches.Count == 0 ? 0 : touches.Max(t => t.fingerId) + 1;
			touches.Add(new Touch { fingerId = id, position = new Vector2(x, Screen.height / 2f), phase = TouchPhase.Began });
		}

		public static void Release()
		{
			Advance(TouchPhase.Ended);
		}

		internal static void NextFrame()
		{
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			Advance(TouchPhase.Stationary);
		}

		static void Advance(TouchPhase phase)
		{
			for (var i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = phase };
		}

		internal static void Reset()
		{
			touches.Clear();
			acceleration = Vector3.zero;
		}
	}

	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path).Select(l => l.Split('\t')))
						prefs[line[0]] = line[1] == "int" ? int.Parse(line[2]) : line[1] == "float" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return Prefs.TryGetValue(key, out var v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return Prefs.TryGetValue(key, out var v) && v is float f ? f : 0; }
		public static string GetString(string key) { return Prefs.TryGetValue(key, out var v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}

		internal static void Reload() { prefs = null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
