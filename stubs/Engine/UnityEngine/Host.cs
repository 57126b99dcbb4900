// Stands in for the Unity engine: the host's side (the built player): scene and prefab tables, the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SceneObject
	{
		public string Path;
		public Type[] Scripts;
		public Dictionary<string, int> Arrays = new Dictionary<string, int>();
		// The name the object an inspector field holds has in the scene, where it is not the field's name (for an
		// inspector array, the name its objects share, followed by their index).
		public Dictionary<string, string> Names = new Dictionary<string, string>();
		// Values set in the inspector on the object's scripts and controls: a text field's text, or, for a field that
		// holds an object or a script, the path of that object in the scene ("" is the prefab's root).
		public Dictionary<string, string> Values = new Dictionary<string, string>();
		public string Tag;
		// Saved inactive in the scene: it wakes when the code activates it.
		public bool Active = true;
		// Its scripts saved switched off: they wake (Awake) but wait for the code to enable them.
		public bool Enabled = true;
		// A prefab the scene's scripts hold in a field: kept out of the scene, copied in by Instantiate.
		public bool Prefab;
		// Where the object stands under its parent, as the scene saved it.
		public Vector3 Position;
		public SceneObject(string path, params Type[] scripts) { Path = path; Scripts = scripts; }
	}

	public static class SceneTable
	{
		public static readonly Dictionary<string, SceneObject[]> Scenes = new Dictionary<string, SceneObject[]>();
		public static readonly Dictionary<string, SceneObject[]> Prefabs = new Dictionary<string, SceneObject[]>();
		public static string FirstScene;

		internal static void Build(string scene, bool additive)
		{
			if (!Scenes.TryGetValue(scene, out SceneObject[] objects))
			{
				Debug.LogError("Level '" + scene + "' couldn't be loaded because it is not in the scene table.");
				return;
			}
			if (!additive) Application.loadedLevelName = scene;
			List<GameObject> roots = Make(null, objects);
			foreach (GameObject root in roots) root.Wake();
		}

		// Makes the objects of a scene or prefab (under root when given) with their scripts, inspector fields filled.
		internal static List<GameObject> Make(GameObject root, SceneObject[] objects)
		{
			var made = new Dictionary<string, GameObject>();
			var scripts = new List<KeyValuePair<MonoBehaviour, SceneObject>>();
			var roots = new List<GameObject>();
			var prefabs = new List<GameObject>();
			foreach (SceneObject so in objects)
			{
				GameObject go = root;
				string path = "";
				foreach (string part in so.Path.Split('/', StringSplitOptions.RemoveEmptyEntries))
				{
					path += "/" + part;
					if (!made.TryGetValue(path, out GameObject next))
					{
						next = new GameObject(part) { m_bSceneMade = true };
						if (go != null) next.transform.SetParentQuiet(go.transform); else roots.Add(next);
						made[path] = next;
					}
					go = next;
				}
				if (go == null) continue;
				if (so.Tag != null) go.tag = so.Tag;
				go.m_bActiveSelf = so.Active;
				if (so.Position != Vector3.zero) go.transform.localPosition = so.Position;
				if (so.Prefab) prefabs.Add(go);
				foreach (Type t in so.Scripts)
					if (go.AddQuiet(t) is MonoBehaviour mb)
					{
						mb.enabled = so.Enabled;
						scripts.Add(new KeyValuePair<MonoBehaviour, SceneObject>(mb, so));
					}
			}
			foreach (var pair in scripts)
				foreach (var value in pair.Value.Values)
				{
					FieldInfo f = pair.Key.GetType().GetField(value.Key, BindingFlags.Instance | BindingFlags.Public);
					if (f == null) continue;
					GameObject held = value.Value == "" ? root : made.GetValueOrDefault("/" + value.Value);
					f.SetValue(pair.Key, f.FieldType == typeof(string) ? value.Value : f.FieldType == typeof(GameObject) ? held
						: (object)held?.m_Components.FirstOrDefault(f.FieldType.IsInstanceOfType));
				}
			foreach (var pair in scripts) Fill(pair.Key, pair.Value.Arrays, null, pair.Value.Names);
			// a stand-in control's lists (a sprite's animations) as long as the table says, each as the editor makes it
			foreach (var pair in scripts.Where(p => Loop.IsStandIn(p.Key.GetType())))
				foreach (var list in pair.Value.Arrays)
				{
					FieldInfo f = pair.Key.GetType().GetField(list.Key);
					Array values = Array.CreateInstance(f.FieldType.GetElementType(), list.Value);
					for (int i = 0; i < list.Value; i++) values.SetValue(Activator.CreateInstance(f.FieldType.GetElementType()), i);
					f.SetValue(pair.Key, values);
				}
			foreach (GameObject prefab in prefabs)
			{
				prefab.transform.SetParentQuiet(null);
				foreach (GameObject g in prefab.Tree(true).ToArray()) Loop.m_All.Remove(g);
				roots.Remove(prefab);
			}
			return roots;
		}

		// A script added as the editor adds one to a scene object: its inspector fields filled as the scene's own
		// scripts get them, then woken.
		public static Component AddFilled(GameObject go, Type type)
		{
			Component c = go.AddQuiet(type);
			if (c is MonoBehaviour mb)
			{
				// a field that the object's own components answer takes them, as when the object is dragged onto it
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(mb) == null)
						f.SetValue(mb, go.m_Components.FirstOrDefault(o => o != c && f.FieldType.IsInstanceOfType(o)));
				Fill(mb, null, null);
			}
			go.Wake();
			return c;
		}

		static bool Fillable(Type t) { return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract); }

		// A child named after the field, carrying the field's type; its own game script gets its fields too, unless
		// the script's type is already on the way down (a chain of fields would never end).
		static Object MakeField(Transform parent, string name, Type t, List<Type> chain)
		{
			GameObject child = GameObject.MakePath(parent, name);
			if (t == typeof(GameObject)) return child;
			if (t == typeof(Transform)) return child.transform;
			Component c = child.m_Components.FirstOrDefault(t.IsInstanceOfType) ?? child.AddQuiet(t);
			if (c is MonoBehaviour mb && !Loop.IsStandIn(t)) Fill(mb, null, chain);
			return c;
		}

		static void Fill(MonoBehaviour script, Dictionary<string, int> arrays, List<Type> chain, Dictionary<string, string> names = null)
		{
			if (Loop.IsStandIn(script.GetType()) || (chain != null && (chain.Contains(script.GetType()) || chain.Count >= 3))) return;
			chain = new List<Type>(chain ?? new List<Type>()) { script.GetType() };
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.DeclaringType.Assembly == typeof(SceneTable).Assembly || f.IsDefined(typeof(HideInInspector), true)) continue;
				Type t = f.FieldType;
				// The scene keeps what the inspector shows: a string (each of a list too) is at least empty, a list of values as long as the table says.
				if (t == typeof(string) && f.GetValue(script) == null) f.SetValue(script, "");
				else if (t == typeof(string[]) && f.GetValue(script) is string[] texts)
				{
					for (int i = 0; i < texts.Length; i++) if (texts[i] == null) texts[i] = "";
				}
				else if (Fillable(t))
				{
					if (f.GetValue(script) as Object == null && !chain.Contains(t))
						f.SetValue(script, MakeField(script.transform, names != null && names.TryGetValue(f.Name, out string named) ? named : f.Name, t, chain));
				}
				else if (t.IsArray && !Fillable(t.GetElementType()) && f.GetValue(script) == null && arrays != null && arrays.TryGetValue(f.Name, out int length))
				{
					Array values = Array.CreateInstance(t.GetElementType(), length);
					if (t.GetElementType() == typeof(string)) for (int i = 0; i < length; i++) values.SetValue("", i);
					f.SetValue(script, values);
				}
				else if (t.IsArray && Fillable(t.GetElementType()))
				{
					// An inspector array: as long as the table says, else (when the script has none) empty, as the
					// engine gives a list nobody filled.
					Array current = f.GetValue(script) as Array;
					if (arrays != null && arrays.TryGetValue(f.Name, out int n))
					{
						Array a = Array.CreateInstance(t.GetElementType(), n);
						for (int i = 0; i < n; i++)
						{
							object held = current != null && i < current.Length ? current.GetValue(i) : null;
							a.SetValue(held as Object != null ? held : MakeField(script.transform, names != null && names.TryGetValue(f.Name, out string prefix) ? prefix + i : f.Name + "[" + i + "]", t.GetElementType(), chain), i);
						}
						f.SetValue(script, a);
					}
					else if (current == null) f.SetValue(script, Array.CreateInstance(t.GetElementType(), 0));
				}
			}
		}

		internal static SceneObject[] PrefabFor(string name)
		{
			if (Prefabs.TryGetValue(name, out SceneObject[] p)) return p;
			string last = name.Substring(name.LastIndexOf('/') + 1);
			return Prefabs.TryGetValue(last, out p) ? p : null;
		}
	}

	public static class PlayerLoop
	{
		// Exceptions the game's code threw inside the loop: reported and passed over, as the engine does.
		public static readonly List<Exception> Exceptions = new List<Exception>();
		// Set when the game calls Application.Quit: the host stops running frames and ends.
		public static bool QuitRequested { get; internal set; }

		public static void Start()
		{
			SceneTable.Build(SceneTable.FirstScene, false);
		}

		public static void Frame() { Loop.Frame(); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Loop.Frame(); }
		public static void Reset() { Loop.Reset(); }
		// The objects at the top of the scene, as the player's own view of the hierarchy shows them.
		public static IEnumerable<GameObject> Roots() { return Loop.Roots(); }
	}
}
