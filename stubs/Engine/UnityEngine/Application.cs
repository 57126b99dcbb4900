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

		// The scene is built from the scene table at the end of the frame; without Additive the objects not kept go first.
		public static void LoadLevel(string name) { Loop.m_PendingLevels.Add(new System.Collections.Generic.KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { Loop.m_PendingLevels.Add(new System.Collections.Generic.KeyValuePair<string, bool>(name, true)); }
		// By build index: the order of the scene table.
		public static void LoadLevel(int index)
		{
			string name = System.Linq.Enumerable.ElementAtOrDefault(SceneTable.Scenes.Keys, index);
			if (name == null) { Debug.LogError("Level " + index + " couldn't be loaded because it is not in the scene table."); return; }
			LoadLevel(name);
		}

		// The scripts hear OnApplicationQuit; the host ends the program when it sees PlayerLoop.QuitRequested.
		public static void Quit()
		{
			if (PlayerLoop.QuitRequested) return;
			PlayerLoop.QuitRequested = true;
			foreach (GameObject go in System.Linq.Enumerable.ToArray(Loop.m_All))
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_bAwoken && !mb.m_bDestroyed) Loop.Call(mb, "OnApplicationQuit");
		}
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
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
	}

	public static class Input
	{
		static KeyCode s_KeyUp;
		static int s_nKeyFrame = -1;
		static Vector3 s_MousePosition;
		static int s_nDownFrame = -1, s_nUpFrame = -1;

		public static bool multiTouchEnabled { get; set; }
		// Where the finger is (or was last), in screen pixels from the bottom left.
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		// "Fire1" is the touch: down in the frame it lands, up in the frame it lifts.
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && s_nDownFrame == Loop.m_nFrame; }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && s_nUpFrame == Loop.m_nFrame; }
		public static bool GetKeyUp(KeyCode key) { return s_nKeyFrame == Loop.m_nFrame && s_KeyUp == key; }

		// The host releases a key (the Android back key is Escape); the game sees it during the next frame.
		public static void ReleaseKey(KeyCode key) { s_KeyUp = key; s_nKeyFrame = Loop.m_nFrame + 1; }
		// The host puts a finger on the screen at that point, or lifts it there; the game sees it during the next frame.
		public static void PressPointer(Vector3 screenPosition) { s_MousePosition = screenPosition; s_nDownFrame = Loop.m_nFrame + 1; }
		public static void ReleasePointer(Vector3 screenPosition) { s_MousePosition = screenPosition; s_nUpFrame = Loop.m_nFrame + 1; }
		// The host moves the finger that is on the screen; the game reads the new point from the next frame.
		public static void MovePointer(Vector3 screenPosition) { s_MousePosition = screenPosition; }

		internal static void Reset() { s_nKeyFrame = s_nDownFrame = s_nUpFrame = -1; s_MousePosition = Vector3.zero; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
