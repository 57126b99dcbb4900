// The player of the built game: it does what Unity does for a build and nothing of the game's own.
// It installs the scene and prefab tables (Scenes.cs), builds the first scene, runs the player loop and
// reads typed commands from standard input, one a line:
//   frames N                        run N frames
//   send OBJECT METHOD [ARG]        SendMessage, as a scene button or a Java plug-in does (ARG is converted
//                                   to the type the receiving method takes)
//   tap OBJECT                      press an EZ GUI control (its Tap())
//   type OBJECT TEXT                fill a text field
//   load SCENE                      Application.LoadLevel, as the editor plays a scene
//   call Type.Member.Method [ARG..] call the game's code: a static method, or a static field/property chain
//                                   then a method; args are converted to the parameter types. When the last
//                                   name is a field or property, its value is printed; with a value after it,
//                                   it is set first (call Main.IsGameStart true).
//   add OBJECT Type                 add a component, as the editor does
//   show [OBJECT]                   print the active objects with their texts and states
//   quit
// The player ends at quit, at the end of the input, or when the game calls Application.Quit.
// An OBJECT is a name or a path ("Parent/Child"); quote names with spaces: "UI_Main Panel".
// A Type is a game type, or an engine type by its short name (call Application.loadedLevelName).
// Lines starting with # are comments. After each command that acts, a few frames run so the game moves on.
// Frames run at a hundred a second of real time (each is 0.1 s of game time), so that answers from the
// network arrive while they run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace TopTalentPlayer
{
	public static class Program
	{
		public const int FramesAtStart = 10;

		public static int Main(string[] args)
		{
			GameScenes.Install();
			PlayerLoop.Start();
			Commands.RunFrames(FramesAtStart);

			string line;
			while (!PlayerLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
			{
				if (!Commands.Run(line, Console.Out))
					break;
			}
			if (PlayerLoop.QuitRequested)
				Console.Out.WriteLine("the game quit");
			return 0;
		}
	}

	public static class Commands
	{
		static readonly Assembly s_Game = typeof(Main).Assembly;
		static readonly Assembly s_Engine = typeof(GameObject).Assembly;

		// Frames run after a command that acts (0.1 s of game time each), enough for a scene change by LoadTransition.
		public const int FramesAfterCommand = 5;

		// Real time a frame takes at the least, so that answers from the network arrive while frames run, as they
		// do while a phone plays (a hundred frames are a second).
		public const int FrameMilliseconds = 10;

		// Runs frames as the player does, until the game quits.
		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !PlayerLoop.QuitRequested; i++)
			{
				PlayerLoop.Frame();
				System.Threading.Thread.Sleep(FrameMilliseconds);
			}
		}

		// Runs one command line; false when the line asks to quit.
		public static bool Run(string line, TextWriter output)
		{
			List<string> words = Split(line);
			if (words.Count == 0 || words[0].StartsWith("#"))
				return true;

			output.WriteLine("> " + line.Trim());
			string verb = words[0].ToLowerInvariant();
			if (verb == "quit" || verb == "exit")
				return false;

			bool acted = true;
			try
			{
				switch (verb)
				{
					case "frames":
						Need(words, 2, "frames N");
						RunFrames(int.Parse(words[1], CultureInfo.InvariantCulture));
						acted = false;
						break;
					case "send":
						Need(words, 3, "send OBJECT METHOD [ARG]");
						Send(words[1], words[2], words.Count > 3 ? string.Join(" ", words.Skip(3)) : null, output);
						break;
					case "tap":
						Need(words, 2, "tap OBJECT");
						Tap(words[1], output);
						break;
					case "type":
						Need(words, 2, "type OBJECT TEXT");
						TypeText(words[1], string.Join(" ", words.Skip(2)), output);
						break;
					case "load":
						Need(words, 2, "load SCENE");
						Application.LoadLevel(words[1]);
						RunFrames(1);
						output.WriteLine("scene " + Application.loadedLevelName);
						break;
					case "call":
						Need(words, 2, "call Type.Member.Method [ARG...]");
						Call(words[1], words.Skip(2).ToArray(), output);
						break;
					case "add":
						Need(words, 3, "add OBJECT Type");
						Add(words[1], words[2], output);
						break;
					case "show":
						Show(words.Count > 1 ? words[1] : null, output);
						acted = false;
						break;
					default:
						output.WriteLine("unknown command '" + words[0] + "' (frames, send, tap, type, load, call, add, show, quit)");
						acted = false;
						break;
				}
			}
			catch (CommandError e)
			{
				output.WriteLine("error: " + e.Message);
				acted = false;
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				Exception inner = e.InnerException;
				output.WriteLine("exception: " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
			{
				output.WriteLine("error: " + e.Message);
				acted = false;
			}
			catch (Exception e)
			{
				output.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}

			if (acted)
				RunFrames(FramesAfterCommand);
			return true;
		}

		sealed class CommandError : Exception
		{
			public CommandError(string message) : base(message) { }
		}

		static void Need(List<string> words, int count, string usage)
		{
			if (words.Count < count)
				throw new CommandError("usage: " + usage);
		}

		// Words separated by blanks; "double quotes" keep blanks inside a word.
		static List<string> Split(string line)
		{
			var words = new List<string>();
			var word = new StringBuilder();
			bool quoted = false, any = false;
			foreach (char ch in line)
			{
				if (ch == '"') { quoted = !quoted; any = true; continue; }
				// a word that starts with # outside quotes starts a comment, which runs to the end of the line
				if (!quoted && !any && ch == '#') break;
				if (!quoted && char.IsWhiteSpace(ch))
				{
					if (any) { words.Add(word.ToString()); word.Clear(); any = false; }
					continue;
				}
				word.Append(ch);
				any = true;
			}
			if (any) words.Add(word.ToString());
			return words;
		}

		// ---------------------------------------------------------------- objects

		static IEnumerable<GameObject> Roots() { return PlayerLoop.Roots(); }

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform)
				foreach (GameObject g in Tree(child.gameObject))
					yield return g;
		}

		// An active object by name or path, as GameObject.Find matches it, without making a missing one.
		static GameObject FindActive(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in Roots())
			{
				foreach (GameObject go in Tree(root))
				{
					if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
						continue;
					Transform t = go.transform;
					bool match = true;
					for (int i = parts.Length - 2; i >= 0 && match; i--)
					{
						t = t.parent;
						match = t != null && t.name == parts[i];
					}
					if (match)
						return go;
				}
			}
			throw new CommandError("no active object '" + path + "'");
		}

		static IEnumerable<Component> ComponentsOf(GameObject go)
		{
			return go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go);
		}

		// ---------------------------------------------------------------- send, tap, type, add

		// The method SendMessage would call on a script: any visibility, declared on the script's classes, with at
		// most one parameter.
		static MethodInfo Receiver(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
						return m;
			return null;
		}

		static void Send(string objectName, string method, string arg, TextWriter output)
		{
			GameObject go = FindActive(objectName);
			MethodInfo receiver = ComponentsOf(go).OfType<MonoBehaviour>().Select(mb => Receiver(mb.GetType(), method)).FirstOrDefault(m => m != null);
			if (receiver == null)
				throw new CommandError("no script on '" + objectName + "' receives " + method);
			object value = null;
			ParameterInfo[] ps = receiver.GetParameters();
			if (arg != null && ps.Length == 1)
				value = ConvertTo(arg, ps[0].ParameterType);
			go.SendMessage(method, value);
			output.WriteLine("sent " + method + " to " + objectName);
		}

		static void Tap(string objectName, TextWriter output)
		{
			GameObject go = FindActive(objectName);
			foreach (Component c in ComponentsOf(go))
			{
				MethodInfo tap = c.GetType().GetMethod("Tap", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
				if (tap == null)
					continue;
				tap.Invoke(c, null);
				output.WriteLine("tapped " + objectName + " (" + c.GetType().Name + ")");
				return;
			}
			throw new CommandError("'" + objectName + "' has no control to tap");
		}

		static void TypeText(string objectName, string text, TextWriter output)
		{
			GameObject go = FindActive(objectName);
			UITextField field = ComponentsOf(go).OfType<UITextField>().FirstOrDefault();
			if (field == null)
				throw new CommandError("'" + objectName + "' has no text field");
			field.Text = text;
			output.WriteLine("typed into " + objectName);
		}

		static void Add(string objectName, string typeName, TextWriter output)
		{
			Type type = s_Game.GetTypes().Concat(s_Engine.GetTypes()).FirstOrDefault(t => (t.Name == typeName || t.FullName == typeName) && typeof(Component).IsAssignableFrom(t));
			if (type == null)
				throw new CommandError("no component type '" + typeName + "'");
			GameObject go = FindActive(objectName);
			SceneTable.AddFilled(go, type);
			output.WriteLine("added " + type.Name + " to " + objectName);
		}

		// ---------------------------------------------------------------- call

		// The game's types, and the engine's own (UnityEngine): not the plug-in stand-ins, whose hooks are for tests.
		static IEnumerable<Type> AllTypes()
		{
			return s_Game.GetTypes().Concat(s_Engine.GetTypes().Where(t => t.Namespace == "UnityEngine")).Where(t => !t.IsGenericTypeDefinition);
		}

		const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static void Call(string dotted, string[] args, TextWriter output)
		{
			string[] parts = dotted.Split('.');
			// by full name, and by the name within the namespace (Application for UnityEngine.Application)
			Dictionary<string, Type> types = new Dictionary<string, Type>();
			foreach (Type t in AllTypes())
			{
				string name = t.FullName.Replace('+', '.');
				types[name] = t;
				if (t.Namespace != null)
					types.TryAdd(name.Substring(t.Namespace.Length + 1), t);
			}

			Type type = null;
			int next = 0;
			for (int n = parts.Length - 1; n >= 1 && type == null; n--)
			{
				if (types.TryGetValue(string.Join(".", parts.Take(n)), out type))
					next = n;
			}
			if (type == null)
				throw new CommandError("no type in '" + dotted + "' (write Type.Method, or Type.Member.Method)");

			object target = null;
			for (; next < parts.Length - 1; next++)
			{
				target = ReadMember(type, target, parts[next]);
				if (target == null)
					throw new CommandError(parts[next] + " is null");
				type = target.GetType();
			}

			string last = parts[parts.Length - 1];
			BindingFlags flags = target == null ? Static : Instance;
			MethodInfo[] methods = type.GetMethods(flags).Where(m => m.Name == last && !m.IsGenericMethodDefinition).ToArray();
			if (methods.Length == 0)
			{
				if (args.Length > 1)
					throw new CommandError("no method " + type.Name + "." + last);
				if (args.Length == 1)
					WriteMember(type, target, last, args[0]);
				output.WriteLine(dotted + " = " + Describe(ReadMember(type, target, last)));
				return;
			}

			foreach (MethodInfo m in methods.OrderBy(m => m.GetParameters().Length))
			{
				object[] values;
				if (!TryArguments(m.GetParameters(), args, out values))
					continue;
				object result = m.Invoke(target, values);
				output.WriteLine(m.ReturnType == typeof(void) ? "called " + dotted : dotted + " = " + Describe(result));
				return;
			}
			throw new CommandError("no overload of " + type.Name + "." + last + " takes (" + string.Join(", ", args) + ")");
		}

		static object ReadMember(Type type, object target, string name)
		{
			BindingFlags flags = target == null ? Static : Instance;
			FieldInfo f = type.GetField(name, flags);
			if (f != null)
				return f.GetValue(target);
			PropertyInfo p = type.GetProperty(name, flags);
			if (p != null && p.GetIndexParameters().Length == 0)
				return p.GetValue(target);
			throw new CommandError("no " + (target == null ? "static " : "") + "field or property " + type.Name + "." + name);
		}

		// Set by the licence check and the store alone: the market's DRM flag comes from the Android side, a purchase
		// from the billing plug-in.
		static readonly string[] s_Guarded = { "ModulePlugin.m_bISDRM_OK", "Main.g_CheatInapp" };

		// A field or property set to a typed word, as a try sets what the game's own code would have set.
		static void WriteMember(Type type, object target, string name, string word)
		{
			if (Array.IndexOf(s_Guarded, type.Name + "." + name) >= 0)
				throw new CommandError(type.Name + "." + name + " is not the player's to set");
			BindingFlags flags = target == null ? Static : Instance;
			FieldInfo f = type.GetField(name, flags);
			PropertyInfo p = type.GetProperty(name, flags);
			if (f != null && !f.IsLiteral && !f.IsInitOnly)
				f.SetValue(target, ConvertTo(word, f.FieldType));
			else if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
				p.SetValue(target, ConvertTo(word, p.PropertyType));
			else
				throw new CommandError("no settable " + (target == null ? "static " : "") + "field or property " + type.Name + "." + name);
		}

		static bool TryArguments(ParameterInfo[] ps, string[] args, out object[] values)
		{
			values = null;
			int required = ps.Count(p => !p.IsOptional);
			if (args.Length < required || args.Length > ps.Length)
				return false;
			var list = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				if (i >= args.Length)
				{
					list[i] = ps[i].DefaultValue;
					continue;
				}
				try { list[i] = ConvertTo(args[i], ps[i].ParameterType); }
				catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException) { return false; }
			}
			values = list;
			return true;
		}

		// A typed word as a value of the given type: null, text, numbers, bools, enums by name or number, and
		// engine structs by their numbers ("1,1,1" for a Color or a Vector3).
		static object ConvertTo(string word, Type type)
		{
			if (type.IsByRef)
				type = type.GetElementType();
			if (word == "null" && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null))
				return null;
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(string) || type == typeof(object))
				return word;
			if (type.IsEnum)
				return Enum.Parse(type, word, true);
			if (type == typeof(bool))
				return word == "1" || (word != "0" && bool.Parse(word));
			if (type.IsPrimitive || type == typeof(decimal) || type == typeof(DateTime))
				return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
			if (type.IsValueType)
			{
				string[] numbers = word.Split(',');
				ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == numbers.Length && c.GetParameters().All(p => p.ParameterType == typeof(float)));
				if (ctor != null)
					return ctor.Invoke(numbers.Select(s => (object)float.Parse(s, CultureInfo.InvariantCulture)).ToArray());
			}
			throw new FormatException("cannot make a " + type.Name + " of '" + word + "'");
		}

		static string Describe(object value)
		{
			if (value == null)
				return "null";
			if (value is string s)
				return "\"" + s + "\"";
			if (value is IEnumerable list && !(value is Transform))
				return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		// ---------------------------------------------------------------- show

		static void Show(string objectName, TextWriter output)
		{
			output.WriteLine("scene " + Application.loadedLevelName);
			IEnumerable<GameObject> tops = objectName == null ? Roots().Where(r => r.activeInHierarchy) : new[] { FindActive(objectName) };
			foreach (GameObject go in tops)
				Print(go, 0, output);
		}

		static void Print(GameObject go, int depth, TextWriter output)
		{
			var line = new StringBuilder(new string(' ', depth * 2) + go.name);
			var kinds = new List<string>();
			var states = new List<string>();
			foreach (Component c in ComponentsOf(go))
			{
				if (c is Transform)
					continue;
				kinds.Add(c.GetType().Name + (Read(c, "enabled") is false ? " off" : ""));
				string text = Read(c, "Text") as string;
				if (!string.IsNullOrEmpty(text))
				{
					string quoted = "\"" + text.Replace("\n", "\\n") + "\"";
					if (!states.Contains(quoted))
						states.Add(quoted);
				}
				foreach (string state in new[] { "Value", "StateName", "StateNum" })
				{
					object v = Read(c, state);
					if (v is bool || v is float || v is int || v is string)
						states.Add(state.ToLowerInvariant() + "=" + System.Convert.ToString(v, CultureInfo.InvariantCulture));
				}
				// where a renderer shows its texture (a face sheet: open or closed eyes, win or lose face)
				if (c is Renderer r && (r.material.mainTextureOffset.x != 0 || r.material.mainTextureOffset.y != 0))
					states.Add("offset=" + r.material.mainTextureOffset);
			}
			if (kinds.Count > 0)
				line.Append(" (" + string.Join(", ", kinds) + ")");
			if (states.Count > 0)
				line.Append(" " + string.Join(" ", states));
			output.WriteLine(line.ToString());
			foreach (Transform child in go.transform)
				if (child.gameObject.activeInHierarchy)
					Print(child.gameObject, depth + 1, output);
		}

		// A public property or field of a component (enabled), or of an engine or EZ GUI control (Text, Value,
		// StateName, StateNum), when it has one. The game's own scripts are asked only whether they are enabled.
		static object Read(Component c, string name)
		{
			if (c.GetType().Assembly != s_Engine && name != "enabled")
				return null;
			PropertyInfo p = c.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.GetIndexParameters().Length == 0)
			{
				try { return p.GetValue(c); }
				catch (TargetInvocationException) { return null; }
			}
			FieldInfo f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
			return f != null ? f.GetValue(c) : null;
		}
	}
}
