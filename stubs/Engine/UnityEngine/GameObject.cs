// Stands in for the Unity engine: GameObject, with its components, active state, tags, lookups and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bKeep;
		internal bool m_bSceneMade;
		internal bool m_bAsset;
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Loop.m_All.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool activeInHierarchy { get { return m_bActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_bActiveSelf = value;
			if (!wasActive && activeInHierarchy) Wake();
			else if (wasActive && !activeInHierarchy) Sleep();
		}

		public void SetActiveRecursively(bool value)
		{
			bool wasActive = activeInHierarchy;
			SetSelfTree(value);
			if (!wasActive && activeInHierarchy) Wake();
			else if (wasActive && !activeInHierarchy) Sleep();
		}

		void SetSelfTree(bool value)
		{
			m_bActiveSelf = value;
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.SetSelfTree(value);
		}

		// Awake (first time) and OnEnable for the scripts of an object that has become active.
		internal void Wake()
		{
			if (!activeInHierarchy || m_bDestroyed || m_Transform.root.gameObject.m_bAsset) return;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (!mb.m_bAwoken) { mb.m_bAwoken = true; Loop.Call(mb, "Awake"); }
				if (mb.enabled && !mb.m_bOnEnabled) { mb.m_bOnEnabled = true; Loop.Call(mb, "OnEnable"); }
			}
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.Wake();
		}

		internal void Sleep()
		{
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.m_bOnEnabled) { mb.m_bOnEnabled = false; Loop.StopCoroutines(mb); Loop.Call(mb, "OnDisable"); }
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.Sleep();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { Component c = AddQuiet(type); Wake(); return c; }

		// The engine makes a script without arguments; a script with no such constructor comes with its fields unset.
		internal Component AddQuiet(Type type)
		{
			Component c = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? (Component)Activator.CreateInstance(type, true)
				: (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			// On an object made by the stub's own lookups, a missing component of a concrete class
			// of this assembly is added and returned, where Unity's GetComponent returns null when
			// the object has none.
			if (m_bSceneMade && Loop.IsStandIn(type)) return AddComponent(type);
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (c.GetType().Name == type) return c;
			Type t = typeof(GameObject).Assembly.GetTypes().FirstOrDefault(x => x.Name == type && typeof(Component).IsAssignableFrom(x));
			return t != null ? GetComponent(t) : null;
		}

		public T[] GetComponents<T>() where T : class { return m_Components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() where T : class
		{
			T found = Tree(false).SelectMany(g => g.m_Components).OfType<T>().FirstOrDefault();
			// Here too a scene-made object gains the missing component instead of giving null as
			// Unity does.
			if (found == null && m_bSceneMade && Loop.IsStandIn(typeof(T))) return GetComponent<T>();
			return found;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			return Tree(includeInactive).SelectMany(g => g.m_Components).OfType<T>().ToArray();
		}

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in m_Transform.m_Children.ToArray())
				foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
		}

		// Puts the object in the pose the clip gives at that time.
		public void SampleAnimation(AnimationClip clip, float time) { if (clip != null) clip.Sample(this, time); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Every script of the object that has the method (public or not, with no parameter or one) runs it.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && Loop.Call(mb, methodName, value, true)) received = true;
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name)
		{
			GameObject found = Lookup(name, false);
			if (found != null) return found.activeInHierarchy ? found : null;
			// A name that matches no object makes the whole path as new objects and returns the
			// last one, where Unity's Find returns null.
			return MakePath(null, name.TrimStart('/'));
		}

		internal static GameObject Lookup(string name, bool includeInactive)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in Loop.Roots().SelectMany(r => r.Tree(true)).ToArray())
			{
				if (g.name != parts[parts.Length - 1] || (!includeInactive && !g.activeInHierarchy)) continue;
				Transform t = g.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--) { t = t.parent; match = t != null && t.name == parts[i]; }
				if (match && (!name.StartsWith("/") || t.parent == null)) return g;
			}
			return includeInactive ? null : Lookup(name, true);
		}

		// A scene object that no file holds: made where the code looks for it.
		internal static GameObject MakePath(Transform parent, string path)
		{
			GameObject go = null;
			foreach (string part in path.Split('/'))
			{
				Transform existing = parent?.m_Children.FirstOrDefault(c => c.name == part);
				if (existing == null && parent == null) existing = Loop.Roots().FirstOrDefault(r => r.name == part)?.transform;
				if (existing != null) { go = existing.gameObject; parent = existing; continue; }
				go = new GameObject(part) { m_bSceneMade = true };
				if (parent != null) go.transform.SetParentQuiet(parent);
				parent = go.transform;
			}
			return go;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject found = Loop.Roots().SelectMany(r => r.Tree(false)).FirstOrDefault(g => g.tag == tag);
			if (found != null) return found;
			if (Loop.Roots().SelectMany(r => r.Tree(true)).Any(g => g.tag == tag)) return null;
			// When no object at all carries the tag, a new object with it is made and returned,
			// where Unity returns null, or throws when the tag is not defined.
			GameObject made = new GameObject(tag) { m_bSceneMade = true };
			made.tag = tag;
			return made;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Loop.Roots().SelectMany(r => r.Tree(false)).Where(g => g.tag == tag).ToArray();
		}

		internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(name) { m_bActiveSelf = m_bActiveSelf, tag = tag, layer = layer, m_bSceneMade = m_bSceneMade };
			map[this] = copy;
			map[m_Transform] = copy.m_Transform;
			copy.m_Transform.CopyFrom(m_Transform);
			if (parent != null) copy.m_Transform.SetParentQuiet(parent);
			foreach (Component c in m_Components)
			{
				if (c is Transform) continue;
				Component cc = c.CloneFor(copy);
				copy.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.CloneTree(copy.m_Transform, map);
			return copy;
		}
	}
}
