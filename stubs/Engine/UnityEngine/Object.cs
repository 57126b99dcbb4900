// Stands in for the Unity engine: UnityEngine.Object, the base of every engine object (name, Destroy, Instantiate).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		string m_strName;

		public virtual string name { get { return m_strName; } set { m_strName = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// The copy Instantiate makes of an object that is not in a scene (a material, a texture, ...).
		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }
		public static bool operator ==(Object a, Object b) { if (IsNull(a)) return IsNull(b); if (IsNull(b)) return false; return ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { if (!IsNull(obj)) Loop.m_DestroyQueue.Add(obj); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Loop.m_Delayed.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Loop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_bKeep = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, (Vector3?)position, rotation);
		}

		static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject clone = src.CloneTree(null, map);
			clone.name = src.name + "(Clone)";
			if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation; }
			foreach (var pair in map)
				if (pair.Value is Component c) Remap(c, map);
			clone.Wake();
			if (original is Component) return (Object)map[original];
			return clone;
		}

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "m_GameObject") continue;
					object v = f.GetValue(c);
					if (v == null) continue;
					// Only single references and arrays of Objects are redirected to the copies,
					// so a List field keeps pointing at the originals, where Unity also redirects
					// serialized List fields.
					if (v is Object && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
					else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
					{
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							object e = copy.GetValue(i);
							if (e != null && map.TryGetValue(e, out object m)) copy.SetValue(m, i);
						}
						f.SetValue(c, copy);
					}
				}
		}
	}
}
