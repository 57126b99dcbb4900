// Stands in for the Unity engine: the player loop behind every scene (frames, Start/Update, coroutines, Invoke, destroy, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Loop
	{
		internal class Invocation { public MonoBehaviour Owner; public string Method; public float Due; }

		internal static readonly List<GameObject> m_All = new List<GameObject>();
		internal static readonly List<Object> m_DestroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> m_Delayed = new List<KeyValuePair<float, Object>>();
		internal static readonly List<Invocation> m_Invokes = new List<Invocation>();
		internal static readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<string, bool>> m_PendingLevels = new List<KeyValuePair<string, bool>>();
		internal static readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
		internal static int m_nFrame;

		internal static IEnumerable<GameObject> Roots() { return m_All.Where(g => g.transform.parent == null).ToArray(); }

		internal static bool IsStandIn(Type t)
		{
			return t.Assembly == typeof(Loop).Assembly && !t.IsAbstract && !t.IsInterface && typeof(Component).IsAssignableFrom(t)
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
		}

		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		// The script's own method of that name (public or not, its classes down to MonoBehaviour), as the engine finds messages.
		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + withArg;
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (withArg || m.GetParameters().Length == 0)) { found = m; break; }
			s_Methods[key] = found;
			return found;
		}

		internal static object Invoke(MonoBehaviour mb, string name, object arg, bool withArg = true)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArg);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
			catch (ArgumentException e) { Report(e); return null; }
		}

		// Calls a message on a script; a coroutine-returning message (Start, ...) runs as a coroutine.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool message = false)
		{
			if (FindMethod(mb.GetType(), name, message) == null) return false;
			object ret = Invoke(mb, name, arg, message);
			if (ret is IEnumerator e) StartCoroutine(mb, e);
			return true;
		}

		internal static void Report(Exception e)
		{
			PlayerLoop.Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_Owner = owner };
			if (routine == null) { c.m_bDone = true; return c; }
			c.m_Stack.Push(routine);
			c.m_strMethod = routine.GetType().Name;
			Step(c);
			if (!c.m_bDone) m_Coroutines.Add(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method = null)
		{
			foreach (Coroutine c in m_Coroutines)
				if (c.m_Owner == (object)owner && (method == null || c.m_strMethod.Contains("<" + method + ">"))) c.m_bDone = true;
		}

		static void Step(Coroutine c)
		{
			c.m_Wait = null;
			c.m_fWaitUntil = 0;
			while (c.m_Stack.Count > 0)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); c.m_bDone = true; return; }
				if (!moved) { c.m_Stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				// Unity's other yield instructions, such as WaitForEndOfFrame, which resumes
				// within the same frame, are treated here as a plain one-frame wait.
				if (cur is WaitForSeconds w) c.m_fWaitUntil = Time.time + w.m_fSeconds;
				else if (cur is WWW || cur is Coroutine) c.m_Wait = cur;
				c.m_nFrame = m_nFrame;
				return;
			}
			c.m_bDone = true;
		}

		static bool Runs(MonoBehaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

		static DateTime s_LastFrame;

		internal static void Frame()
		{
			// While a request is on its way a frame takes its time on the clock, as on the device, so that
			// the game's own time-outs mean what they say; otherwise frames run as fast as the host asks.
			TimeSpan wait = s_LastFrame.AddSeconds(Time.deltaTime) - DateTime.UtcNow;
			if (WWW.s_nPending > 0 && wait > TimeSpan.Zero) System.Threading.Thread.Sleep(wait);
			s_LastFrame = DateTime.UtcNow;
			m_nFrame++;
			Time.time += Time.deltaTime;
			MonoBehaviour[] scripts = Roots().SelectMany(r => r.Tree(false)).SelectMany(g => g.m_Components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.m_bStarted && Runs(mb)) { mb.m_bStarted = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_bStarted && Runs(mb)) Call(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_bStarted && Runs(mb)) Call(mb, "Update");
			foreach (Invocation inv in m_Invokes.ToArray())
			{
				if (inv.Due > Time.time || !m_Invokes.Contains(inv)) continue;
				m_Invokes.Remove(inv);
				if (inv.Owner != null) Call(inv.Owner, inv.Method);
			}
			foreach (Coroutine c in m_Coroutines.ToArray())
			{
				if (c.m_bDone || c.m_nFrame == m_nFrame) continue;
				if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy) { c.m_bDone = true; continue; }
				if (Time.time < c.m_fWaitUntil) continue;
				if (c.m_Wait is WWW www && !www.isDone) continue;
				if (c.m_Wait is Coroutine other && !other.m_bDone) continue;
				Step(c);
			}
			m_Coroutines.RemoveAll(c => c.m_bDone);
			foreach (Animation a in Roots().SelectMany(r => r.Tree(false)).SelectMany(g => g.m_Components).OfType<Animation>().ToArray()) a.Tick();
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_bStarted && Runs(mb)) Call(mb, "LateUpdate");
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_bStarted && Runs(mb)) Call(mb, "OnGUI");
			foreach (var d in m_Delayed.Where(d => d.Key <= Time.time).ToArray()) { m_Delayed.Remove(d); m_DestroyQueue.Add(d.Value); }
			DestroyQueued();
			while (m_PendingLevels.Count > 0)
			{
				var level = m_PendingLevels[0];
				m_PendingLevels.RemoveAt(0);
				if (!level.Value)
					foreach (GameObject root in Roots()) if (!root.m_bKeep) DestroyNow(root);
				SceneTable.Build(level.Key, level.Value);
			}
		}

		internal static void DestroyQueued()
		{
			while (m_DestroyQueue.Count > 0)
			{
				Object o = m_DestroyQueue[0];
				m_DestroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_bDestroyed) return;
			if (o is GameObject go)
			{
				foreach (GameObject g in go.Tree(true).ToArray())
				{
					foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
					g.m_bDestroyed = true;
					m_All.Remove(g);
				}
				go.transform.SetParentQuiet(null);
			}
			else if (o is Component c) { DestroyComponent(c); c.gameObject.m_Components.Remove(c); }
			else o.m_bDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.m_bAwoken)
			{
				if (mb.m_bOnEnabled) { mb.m_bOnEnabled = false; Call(mb, "OnDisable"); }
				Call(mb, "OnDestroy");
			}
			c.m_bDestroyed = true;
		}

		internal static void Reset()
		{
			foreach (GameObject root in Roots()) DestroyNow(root);
			m_All.Clear(); m_DestroyQueue.Clear(); m_Delayed.Clear(); m_Invokes.Clear(); m_Coroutines.Clear(); m_PendingLevels.Clear(); m_Assets.Clear();
			Application.loadedLevelName = "";
			Time.time = 0;
			PlayerLoop.Exceptions.Clear();
			PlayerLoop.QuitRequested = false;
			Input.Reset();
		}
	}
}
