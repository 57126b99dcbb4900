// Stands in for the Unity engine: Application, Time, Screen, SystemInfo, Input, Debug and the engine's enums.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Unknown }
	public enum KeyCode { None, Escape }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The device language, from the host's culture.
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ko": return SystemLanguage.Korean;
					case "ja": return SystemLanguage.Japanese;
					case "zh": return SystemLanguage.Chinese;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					default: return SystemLanguage.English;
				}
			}
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("TOPTALENT_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".toptalent");
				Directory.CreateDirectory(path);
				return path;
			}
		}


		public static void LoadLevel(string name) { Loop.m_PendingLevels.Add(new System.Collections.Generic.KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { Loop.m_PendingLevels.Add(new System.Collections.Generic.KeyValuePair<string, bool>(name, true)); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public static class Time
	{
		public static float deltaTime { get { return 0.1f; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in " + Environment.MachineName; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19 (" + Environment.OSVersion.VersionString + ")"; } }
	}

	public static class Input
	{
		static KeyCode s_KeyUp;
		static int s_nKeyFrame = -1;

		public static bool multiTouchEnabled { get; set; }
		// No pointer over the screen: the host presses controls by name instead.
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static bool GetKeyUp(KeyCode key) { return s_nKeyFrame == Loop.m_nFrame && s_KeyUp == key; }

		// The host releases a key (the Android back key is Escape); the game sees it during the next frame.
		public static void ReleaseKey(KeyCode key) { s_KeyUp = key; s_nKeyFrame = Loop.m_nFrame + 1; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
