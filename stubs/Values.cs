// Stand-in for the engine's (UnityEngine) value types and static services: vectors, rotations,
// math, random numbers, time, the application, input and the log.
using System;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3();
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion { w = 1 };

		/// <summary>
		/// Rotation by z, then x, then y, in degrees.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			double r = Math.PI / 360;
			double cx = Math.Cos(x * r), sx = Math.Sin(x * r), cy = Math.Cos(y * r), sy = Math.Sin(y * r), cz = Math.Cos(z * r), sz = Math.Sin(z * r);
			return new Quaternion
			{
				x = (float)(sx * cy * cz + cx * sy * sz),
				y = (float)(cx * sy * cz - sx * cy * sz),
				z = (float)(cx * cy * sz - sx * sy * cz),
				w = (float)(cx * cy * cz + sx * sy * sz)
			};
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}

		public static int Min(int a, int b)
		{
			return Math.Min(a, b);
		}

		/// <summary>
		/// Where value lies between a and b, clamped to 0..1.
		/// </summary>
		public static float InverseLerp(float a, float b, float value)
		{
			return a == b ? 0 : Math.Clamp((value - a) / (b - a), 0, 1);
		}
	}

	public static class Random
	{
		private static System.Random generator = new System.Random(0);

		public static int seed
		{
			set { generator = new System.Random(value); }
		}

		/// <summary>
		/// min inclusive, max exclusive.
		/// </summary>
		public static int Range(int min, int max)
		{
			return min < max ? generator.Next(min, max) : min;
		}
	}

	public static class Time
	{
		public static float time
		{
			get { return (float)Engine.now; }
		}

		public static float fixedTime
		{
			get { return time; }
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer,
		IPhonePlayer,
		Android
	}

	/// <summary>
	/// The stand-in is the phone the game ships for; the host sets where data is kept.
	/// </summary>
	public static class Application
	{
		public static int targetFrameRate;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistent");
		public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
	}

	public enum TouchPhase
	{
		Began,
		Ended
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	/// <summary>
	/// Mouse button 0 only, set by Engine.Click for one frame; there are no touches.
	/// </summary>
	public static class Input
	{
		internal static bool down, up;

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentOutOfRangeException(nameof(index));
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
