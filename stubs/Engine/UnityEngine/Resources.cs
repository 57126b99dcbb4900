// Stands in for the Unity engine: Resources (data files as TextAsset, blank placeholders for art), TextAsset, AssetBundle.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] bytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		static readonly string[] s_DataExtensions = { ".xml", ".txt", ".bytes", ".json" };

		public static Object Load(string path) { return Load(path, null); }

		// A data file of the game's Resources folder is a TextAsset; anything else (prefab, texture, material,
		// sound) is a blank placeholder named after it, of the kind its folder holds.
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type;
			if (Loop.m_Assets.TryGetValue(key, out Object cached) && cached) return cached;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = s_DataExtensions.Select(e => Path.Combine(dir, path + e)).FirstOrDefault(File.Exists);
			Object asset;
			if (file != null && (type == null || type == typeof(TextAsset))) asset = new TextAsset { bytes = File.ReadAllBytes(file) };
			else asset = Placeholder(path, type ?? KindOf(path));
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			Loop.m_Assets[key] = asset;
			return asset;
		}

		static Type KindOf(string path)
		{
			if (path.Contains("/Materials")) return typeof(Material);
			if (path.Contains("/Texture") || path.StartsWith("Effect/Fader")) return typeof(Texture2D);
			return typeof(GameObject);
		}

		internal static Object Placeholder(string path, Type type)
		{
			if (type != typeof(GameObject)) return (Object)Activator.CreateInstance(type, true);
			GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { m_bSceneMade = true, m_bAsset = true };
			Loop.m_All.Remove(prefab);
			SceneObject[] parts = SceneTable.PrefabFor(path);
			if (parts != null) SceneTable.Make(prefab, parts);
			return prefab;
		}

		public static void UnloadUnusedAssets() { Loop.m_Assets.Clear(); }
	}

	public sealed class AssetBundle : Object
	{
		public Object Load(string name, Type type)
		{
			Object asset = type == typeof(TextAsset) ? new TextAsset { bytes = new byte[0] } : Resources.Placeholder(name, type);
			asset.name = name;
			return asset;
		}
		public void Unload(bool unloadAllLoadedObjects) { m_bDestroyed = true; }
	}
}
