// Stand-in for the engine's (UnityEngine) built-in components: renderers and materials, text,
// the animator with its clip-end events, audio and 2D physics bodies.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		private Material instance;

		public Material material
		{
			get { return instance ?? (instance = new Material()); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class Material
	{
		private Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			return floats.GetValueOrDefault(name);
		}
	}

	public class TextMesh : Component
	{
		public string text;
		public int fontSize;
	}

	/// <summary>
	/// Every clip lasts clipLength (over speed); when it ends, the methods that clipEvents lists for
	/// its state are sent once to the animator's GameObject. The list is scene data that the host sets.
	/// </summary>
	public class Animator : Behaviour
	{
		public static float clipLength = 0.5f;
		public static Dictionary<string, string[]> clipEvents = new Dictionary<string, string[]>();
		public float speed = 1;
		private string state;
		private float played;
		private bool ended;

		public string currentState
		{
			get { return state; }
		}

		/// <summary>
		/// As in the engine, playing the state that is already current does not restart it.
		/// </summary>
		public void Play(string stateName)
		{
			if (stateName != state)
			{
				state = stateName;
				played = 0;
				ended = false;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state);
		}

		internal void Advance(float deltaTime)
		{
			if (state == null || ended)
				return;
			played += deltaTime * speed;
			if (played >= clipLength - 1e-4f)
			{
				ended = true;
				foreach (string method in clipEvents.GetValueOrDefault(state, new string[0]))
					gameObject.SendMessage(method);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		private string state;

		internal AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public bool IsName(string name)
		{
			return name == state;
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>
	/// Plays clip at pitch; isPlaying stays true for the clip's length, or until stopped if it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool loop;
		private double until;

		public void Play()
		{
			until = loop ? double.MaxValue : Engine.now + (clip == null ? 0 : clip.length);
		}

		public bool isPlaying
		{
			get { return Engine.now < until; }
		}
	}

	public enum ForceMode2D
	{
		Impulse
	}

	public class Rigidbody2D : Component
	{
		public float mass = 1;
		public float gravityScale = 1;
		public Vector2 velocity;

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
		}
	}

	public class CircleCollider2D : Behaviour
	{
	}

	public class Collision2D
	{
		public GameObject gameObject;

		public Collision2D(GameObject other)
		{
			gameObject = other;
		}
	}
}
