// Stand-in for the engine's global services: Time, Input, Screen, PlayerPrefs (kept in memory),
// Application, SystemInfo, Resources and Debug. The host (Host.cs) sets what a device would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Escape, L, P }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
		/// <summary>
		/// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis not set up in the input manager.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		/// <summary>
		/// Nothing is written to disk here, unlike Unity, which stores the values on the device; in
		/// this stub they last only as long as the process.
		/// </summary>
		public static void Save() { }
	}

	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish, Unknown }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class SystemInfo
	{
		public static DeviceType deviceType = DeviceType.Desktop;
	}

	public static class Application
	{
		// The build's scene list, in the order the scenes were first loaded.
		internal static readonly List<string> levels = new List<string>();
		internal static string pendingLevel;

		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get { return levels.IndexOf(loadedLevelName); } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool quitRequested { get; internal set; }

		public static void LoadLevel(string name)
		{
			// A name not seen before is added and then loaded in this stub, where Unity logs an
			// error for a scene missing from the build settings and loads nothing.
			if (!levels.Contains(name)) levels.Add(name);
			pendingLevel = name;
		}
		public static void LoadLevel(int index) { LoadLevel(levels[index]); }
		public static void Quit() { quitRequested = true; }
	}

	public static class Resources
	{
		// Every loaded object of the type, in the scene or not, active or not, as an array of that type.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var found = GameObject.scene.Concat(GameObject.prefabs).Where(g => !g.destroyed)
				.SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType).ToArray();
			var result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	// Editor-only drawing: keeps nothing, draws nothing.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	// Immediate-mode debug UI: nothing is drawn, so no button is ever pressed.
	public static class GUI
	{
		public static bool enabled = true;
		public static Matrix4x4 matrix;
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return false; }
	}
}
