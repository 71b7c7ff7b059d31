// Stand-in for the engine (UnityEngine): time, input, screen, application, preferences, logging.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static bool inFixed;
		static float frameDelta;
		public static float timeScale = 1;
		public const float fixedDeltaTime = 0.02f;
		public static float time { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }

		internal static void Reset() { time = fixedTime = realtimeSinceStartup = frameDelta = 0; timeScale = 1; }

		internal static void Advance(float dt)
		{
			realtimeSinceStartup += dt;
			frameDelta = dt * timeScale;
			time += frameDelta;
		}
	}

	public enum KeyCode { None, Escape, K }

	public static class Input
	{
		/// <summary>Set by the host: the finger's screen point, whether it is down, and a key pressed this frame.</summary>
		public static Vector3 mousePosition;
		public static bool touching;
		public static KeyCode key;

		/// <summary>
		/// The button number is ignored, so every button reports the one finger state, unlike
		/// Unity, which tells buttons apart.
		/// </summary>
		public static bool GetMouseButton(int button) { return touching; }
		public static bool GetKeyDown(string name) { return key.ToString().Equals(name, StringComparison.OrdinalIgnoreCase); }
		/// <summary>
		/// This is true in the frame the key is pressed, the same frame GetKeyDown reports it,
		/// unlike Unity, which reports the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode code) { return key == code; }
		internal static void EndFrame() { key = KeyCode.None; }
		internal static void Reset() { mousePosition = Vector3.zero; touching = false; key = KeyCode.None; }
	}

	public enum SleepTimeout { NeverSleep = -1 }

	public static class Screen
	{
		public static int width = 720, height = 1280;
		public static SleepTimeout sleepTimeout;
	}

	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, unlike Unity, which reports the device the game runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>The device's network; a host or test may take it away.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate;
		public static int loadedLevel { get { return 0; } }

		// The scene is rebuilt at the end of the frame.
		public static void LoadLevel(int level) { Engine.pendingLoad = true; }

		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit", null);
			Engine.QuitRequested = true;
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
			Debug.Log("[Screen] CaptureScreenshot " + filename + " x" + superSize);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Physics
	{
		internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
		{
			if (ignore) ignored.Add((Math.Min(a, b), Math.Max(a, b)));
			else ignored.Remove((Math.Min(a, b), Math.Max(a, b)));
		}
		public static bool GetIgnoreLayerCollision(int a, int b) { return ignored.Contains((Math.Min(a, b), Math.Max(a, b))); }
	}

	/// <summary>Kept in a JSON file; PLAYERPREFS_FILE names it (playerprefs.json in the working folder by default).</summary>
	public static class PlayerPrefs
	{
		public static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

		static Dictionary<string, JsonElement> Read()
		{
			return System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, JsonElement>();
		}

		static void Write(string key, object value)
		{
			Dictionary<string, object> all = Read().ToDictionary(p => p.Key, p => (object)p.Value);
			all[key] = value;
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }
		public static string GetString(string key) { return Read().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : ""; }
		public static float GetFloat(string key) { return Read().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0; }
		public static void SetString(string key, string value) { Write(key, value); }
		public static void SetFloat(string key, float value) { Write(key, value); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }
}
