// Stands in for Unity's frame-level services: Time, Input, Random, Debug, Screen, SystemInfo, TouchScreenKeyboard, GUI/Graphics and the platform bridges.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Fixed step: every frame lasts 1/30 s of real time; scaled time follows timeScale.
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }

		internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; }
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameTime;
			deltaTime = Engine.FrameTime * timeScale;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0 = 323, Mouse1, Mouse2
	}

	// What the host presses reaches the game as Unity reports a tap: down (and held) on one frame, up on the next.
	public static class Input
	{
		static readonly List<KeyCode> s_queued = new List<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }

		internal static void Press(KeyCode key) { s_queued.Add(key); }
		internal static void Reset() { s_queued.Clear(); s_down.Clear(); s_up.Clear(); mousePosition = Vector3.zero; }
		internal static void BeginFrame()
		{
			s_up.Clear();
			s_up.UnionWith(s_down);
			s_down.Clear();
			s_down.UnionWith(s_queued);
			s_queued.Clear();
		}

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}

	// Seeded from GAME_SEED when set; the sequence is then fixed and a seed the game sets is ignored, so a run repeats.
	public static class Random
	{
		static System.Random s_random;
		static bool s_fixed;
		internal static void Reset()
		{
			string env = Environment.GetEnvironmentVariable("GAME_SEED");
			int seed;
			s_fixed = int.TryParse(env, out seed);
			s_random = s_fixed ? new System.Random(seed) : new System.Random();
		}
		static System.Random Rng { get { if (s_random == null) Reset(); return s_random; } }
		public static int seed { set { if (!s_fixed) s_random = new System.Random(value); } }
		public static int Range(int min, int max) { return max > min ? Rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)Rng.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Engine.Exceptions.Add(e); Console.WriteLine("Exception: " + e); }
	}

	// A phone held upright at the resolution the game was laid out for (Define.target_screen_width/height).
	public static class Screen
	{
		public static int width { get { return 750; } }
		public static int height { get { return 1334; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		// Made once per data folder and kept in a file there.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Engine.Folder(""), "device-id");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public class TouchScreenKeyboard
	{
		public string text { get; set; } = string.Empty;
		public bool active { get; set; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Engine.s_keyboard = new TouchScreenKeyboard { text = text, active = true }; }
	}
	public enum TouchScreenKeyboardType { Default }

	public static class GUI
	{
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	// The Android bridge: there is no Java side here, so statics read as empty and calls go nowhere.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Game Center exists only on iOS: a reset reports failure.
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback) { if (callback != null) callback(false); }
	}
}
