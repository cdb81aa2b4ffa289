// Stand-in for the Unity engine's player loop (not the engine's code): the host (the example or a
// test) registers the scene builders and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static string pendingScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		static bool loading;

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		// A prefab is no part of the scene: no frames, no Find, no scene load reach it.
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			foreach (var o in go.Tree()) objects.Remove(o);
			return go;
		}

		// One frame: Start, the host's input, Update, collisions, due Invokes, OnWillRenderObject,
		// Destroys, scene load.
		public static void Frame(float deltaTime, Action input = null)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var b in Behaviours().Where(b => !b.started && b.enabled))
			{
				b.started = true;
				b.Call("Start");
			}
			if (input != null) input();
			foreach (var b in Behaviours().Where(b => b.started))
				if (b.enabled && b.gameObject.activeInHierarchy) b.Call("Update");
			Collide();
			foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(due);
				if (due.target != null) due.target.Call(due.method);
			}
			foreach (var camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
			{
				Camera.current = camera;
				foreach (var r in Object.FindObjectsOfType<Renderer>().Where(r => r.enabled))
					foreach (var b in r.GetComponents<MonoBehaviour>()) b.Call("OnWillRenderObject");
				Camera.current = null;
			}
			Input.NextFrame();
			EndFrame();
		}

		public static void Quit()
		{
			foreach (var b in Behaviours()) b.Call("OnApplicationQuit");
		}

		// A new run: every object goes, and the player prefs are read again from their file.
		public static void Reset()
		{
			foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(o);
			destroyQueue.Clear();
			invokes.Clear();
			touching.Clear();
			pendingScene = null;
			Time.time = 0;
			Input.Reset();
			PlayerPrefs.Reload();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Object.FindObjectsOfType<MonoBehaviour>().ToList();
		}

		internal static void Awaken(GameObject go)
		{
			if (loading || !go.activeInHierarchy) return;
			foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				b.Call("Awake");
			}
			foreach (var child in go.transform.children.ToList()) Awaken(child.gameObject);
		}

		// Active boxes that begin to overlap send OnCollisionEnter to both objects.
		static void Collide()
		{
			var boxes = Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled).ToList();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (var i = 0; i < boxes.Count; i++)
				for (var j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) / 2;
					if (Math.Abs(d.x) >= s.x || Math.Abs(d.y) >= s.y || Math.Abs(d.z) >= s.z) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
				}
			touching = now;
		}

		static void EndFrame()
		{
			foreach (var o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingScene == null) return;
			foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(o);
			Application.loadedLevelName = pendingScene;
			pendingScene = null;
			loading = true;
			scenes[Application.loadedLevelName]();
			loading = false;
			foreach (var o in objects.ToList()) Awaken(o);
			EndFrame();
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) DestroyNow(c);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is MonoBehaviour b && b.awoken) b.Call("OnDestroy");
			o.destroyed = true;
		}
	}
}
