// Stand-in for Unity's Time, Debug, PlayerPrefs, Application, Screen and Input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return EngineLoop.FrameStep; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
		public static float timeSinceLevelLoad { get { return time; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		public static void DrawLine(Vector3 a, Vector3 b, Color color) { }
	}

	/// <summary>Kept in memory for the life of the process; the host may keep them in a file between its starts.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_File;
		/// <summary>The host's file: setting it reads the values from it, Save() writes them to it (each a type letter and its text).</summary>
		public static string FilePath
		{
			get { return s_File; }
			set
			{
				s_File = value;
				s_Values.Clear();
				if (File.Exists(value))
					foreach (KeyValuePair<string, string> kv in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(value)))
						s_Values[kv.Key] = kv.Value[0] == 'i' ? int.Parse(kv.Value.Substring(1)) : kv.Value[0] == 'f' ? float.Parse(kv.Value.Substring(1), CultureInfo.InvariantCulture) : kv.Value.Substring(1);
			}
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }
		public static void Save()
		{
			if (s_File != null)
				File.WriteAllText(s_File, JsonSerializer.Serialize(s_Values.ToDictionary(kv => kv.Key, kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>This stand-in runs on Linux.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return EngineLoop.AssetsPath; } }
		public static string persistentDataPath { get { return EngineLoop.AssetsPath; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		/// <summary>Every URL the game asked to open, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
		public static void Quit() { EngineLoop.QuitRequested = true; }
		public static void LoadLevel(string name) { }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
		public static int sleepTimeout { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		/// <summary>The host presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }
		internal static void EndFrame() { s_KeysDown.Clear(); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }
}

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }
}

namespace UnityEngine
{
	/// <summary>Unity's legacy networking: only the local player's address is asked for.</summary>
	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
	}
}
