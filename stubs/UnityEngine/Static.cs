// Stand-in for the Unity engine (UnityEngine): time, random numbers, saved preferences, input, the log
// and level loading, with only the members the game calls. Not the engine's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	/// <summary>
	/// From a fixed seed, so that an input script replays the same.
	/// </summary>
	public static class Random
	{
		internal static System.Random generator = new System.Random(1);

		public static float value { get { return (float)generator.NextDouble(); } }

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	/// <summary>
	/// Kept in memory; 0 for a missing key.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			values.TryGetValue(key, out int value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}
	}

	/// <summary>
	/// What the host holds this frame; 0 or false for anything else.
	/// </summary>
	public static class Input
	{
		public static float GetAxis(string axisName)
		{
			Engine.Held.TryGetValue(axisName, out float value);
			return value;
		}

		public static bool GetButton(string buttonName)
		{
			return GetAxis(buttonName) != 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print("log", message.ToString());
		}
	}

	public static class Application
	{
		/// <summary>
		/// The level is loaded at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.levelAsked = name;
		}
	}
}
