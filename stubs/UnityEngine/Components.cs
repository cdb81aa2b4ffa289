// Stand-in for the Unity engine's built-in components (not the engine's code): they keep the values
// set on them; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera current { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Here isPlaying stays true once Play is called. In Unity it is false when there is no
		/// clip or the clip has ended.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Vector4 GetVector(string name) { vectors.TryGetValue(name, out var v); return v; }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
		public Vector2 GetTextureOffset(string name) { offsets.TryGetValue(name, out var v); return v; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}

	public class Renderer : Behaviour
	{
		public Material[] materials = new Material[1];
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class Texture2D : Object { }

	[Flags]
	public enum RigidbodyConstraints { None = 0 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
		public bool useGravity = true;
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AnimationState
	{
		public bool enabled;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				// An unknown name makes a new state here, where Unity gives null.
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public void CrossFade(string name, float fadeLength)
		{
			foreach (var state in states.Values) state.enabled = false;
			this[name].enabled = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
