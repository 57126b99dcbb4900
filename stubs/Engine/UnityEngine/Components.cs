// Stands in for the Unity engine: cameras, renderers, materials, colliders, rays, animation and sound (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public sealed class Texture2D : Texture { }

	public sealed class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public Shader shader;

		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_TextureOffsets[propertyName] = offset; }
		Vector2 GetTextureOffset(string propertyName) { return m_TextureOffsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0); }

		// A copy (Instantiate) gets its own offsets.
		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.m_TextureOffsets = new Dictionary<string, Vector2>(m_TextureOffsets);
			return copy;
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials;
		public bool enabled = true;

		public Material material
		{
			get
			{
				if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
				if (m_Materials[0] == null) m_Materials[0] = new Material { name = name };
				return m_Materials[0];
			}
			set
			{
				if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}
		public Material[] materials
		{
			get { if (m_Materials == null) material.ToString(); return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? null : (Material[])value.Clone(); }
		}

		internal override Component CloneFor(GameObject owner)
		{
			Renderer copy = (Renderer)base.CloneFor(owner);
			if (m_Materials != null) copy.m_Materials = (Material[])m_Materials.Clone();
			return copy;
		}
	}
	public sealed class SkinnedMeshRenderer : Renderer { }

	// Without a mesh, a collider is a box: a plain collider the unit box at the object, a BoxCollider its own box.
	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual Vector3 BoxCenter { get { return Vector3.zero; } }
		internal virtual Vector3 BoxSize { get { return Vector3.one; } }
	}
	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		internal override Vector3 BoxCenter { get { return center; } }
		internal override Vector3 BoxSize { get { return size; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}
	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object that the ray meets, each collider taken as its box.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Loop.Roots().SelectMany(r => r.Tree(false)).ToArray())
				foreach (Collider c in go.m_Components.OfType<Collider>())
				{
					if (!c.enabled) continue;
					float t = Meet(ray, c);
					if (t < 0 || t >= best) continue;
					best = t;
					hitInfo.collider = c;
				}
			return hitInfo.collider != null;
		}

		// Where along the ray (in units of its direction) it enters the collider's box, or -1.
		static float Meet(Ray ray, Collider c)
		{
			Transform t = c.transform;
			Vector3 scale = t.lossyScale;
			Quaternion inverse = Quaternion.Inverse(t.rotation);
			Vector3 o = Divide(inverse * (ray.origin - t.position), scale) - c.BoxCenter;
			Vector3 d = Divide(inverse * ray.direction, scale);
			Vector3 half = c.BoxSize * 0.5f;
			float near = float.MinValue, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i]) return -1;
					continue;
				}
				float a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			if (near > far || far < 0) return -1;
			return Math.Max(near, 0);
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}
	}

	public static class LayerMask
	{
		static readonly List<string> s_Layers = new List<string> { "Default" };
		public static int NameToLayer(string layerName)
		{
			if (!s_Layers.Contains(layerName)) s_Layers.Add(layerName);
			return s_Layers.IndexOf(layerName);
		}
	}

	// An orthographic camera looking along its forward axis, filling the screen.
	public sealed class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / (2f * orthographicSize);
			return new Vector3(Screen.width / 2f + local.x * scale, Screen.height / 2f + local.y * scale, local.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float scale = 2f * orthographicSize / Screen.height;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) * scale, (position.y - Screen.height / 2f) * scale, nearClipPlane);
			return new Ray { origin = transform.position + transform.rotation * local, direction = transform.rotation * Vector3.forward };
		}
	}

	// Two keys with flat tangents: the value eases out of the first key and into the second.
	public sealed class AnimationCurve
	{
		float m_fStart, m_fEnd, m_fStartValue, m_fEndValue;

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { m_fStart = timeStart, m_fStartValue = valueStart, m_fEnd = timeEnd, m_fEndValue = valueEnd };
		}

		internal float EndTime { get { return m_fEnd; } }

		internal float Evaluate(float time)
		{
			if (time <= m_fStart || m_fEnd <= m_fStart) return time <= m_fStart ? m_fStartValue : m_fEndValue;
			if (time >= m_fEnd) return m_fEndValue;
			float t = (time - m_fStart) / (m_fEnd - m_fStart);
			t = t * t * (3f - 2f * t);
			return m_fStartValue + (m_fEndValue - m_fStartValue) * t;
		}
	}

	public sealed class AnimationClip : Object
	{
		struct Binding { public string Path; public Type Type; public string Property; public AnimationCurve Curve; }

		readonly List<Binding> m_Bindings = new List<Binding>();
		internal float m_fLength;

		public float length { get { return m_fLength; } }

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			m_Bindings.RemoveAll(b => b.Path == relativePath && b.Type == type && b.Property == propertyName);
			if (curve != null) m_Bindings.Add(new Binding { Path = relativePath, Type = type, Property = propertyName, Curve = curve });
			m_fLength = m_Bindings.Count == 0 ? 0 : m_Bindings.Max(b => b.Curve.EndTime);
		}

		// Sets the transform values the curves give at that time (paths below the object, "" for itself).
		internal void Sample(GameObject target, float time)
		{
			foreach (Binding b in m_Bindings)
			{
				Transform t = target.transform;
				foreach (string part in b.Path.Split('/', StringSplitOptions.RemoveEmptyEntries))
					if (t != null) t = t.m_Children.FirstOrDefault(c => c.name == part);
				if (t == null || b.Type != typeof(Transform)) continue;
				string[] prop = b.Property.Split('.');
				if (prop.Length != 2) continue;
				float value = b.Curve.Evaluate(time);
				if (prop[0] == "localPosition") t.localPosition = With(t.localPosition, prop[1], value);
				else if (prop[0] == "localScale") t.localScale = With(t.localScale, prop[1], value);
			}
		}

		static Vector3 With(Vector3 v, string axis, float value)
		{
			if (axis == "x") v.x = value; else if (axis == "y") v.y = value; else if (axis == "z") v.z = value;
			return v;
		}
	}

	// Keeps which clip plays since when, applies the curves of the clips made in code and plays queued clips after it.
	public sealed class Animation : Behaviour
	{
		// A clip of a model that is not here: it stands for the model's clip of that name and lasts a second.
		const float k_fModelClipLength = 1f;

		Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		Queue<string> m_Queue = new Queue<string>();
		string m_strPlaying;
		float m_fStarted;

		public AnimationClip clip { get { return m_strPlaying != null ? GetClip(m_strPlaying) : null; } }

		public AnimationClip GetClip(string name)
		{
			if (m_Clips.TryGetValue(name, out AnimationClip c)) return c;
			if (!gameObject.m_bSceneMade) return null;
			c = new AnimationClip { name = name, m_fLength = k_fModelClipLength };
			m_Clips[name] = c;
			return c;
		}
		public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }
		public void RemoveClip(string clipName) { m_Clips.Remove(clipName); if (m_strPlaying == clipName) m_strPlaying = null; }

		public bool Play(string animation)
		{
			if (GetClip(animation) == null) return false;
			m_strPlaying = animation;
			m_fStarted = Time.time;
			m_Queue.Clear();
			return true;
		}
		public bool CrossFade(string animation) { return Play(animation); }
		public bool CrossFade(string animation, float fadeLength) { return Play(animation); }
		public void CrossFadeQueued(string animation)
		{
			if (m_strPlaying != null) m_Queue.Enqueue(animation); else Play(animation);
		}
		public void Rewind() { m_fStarted = Time.time; }
		public void Stop() { m_strPlaying = null; m_Queue.Clear(); }

		// Once a frame: the playing clip moves what its curves drive; at its end the next queued clip starts.
		internal void Tick()
		{
			if (m_strPlaying == null || !enabled) return;
			AnimationClip c = GetClip(m_strPlaying);
			if (c == null) { m_strPlaying = null; return; }
			float elapsed = Time.time - m_fStarted;
			c.Sample(gameObject, Math.Min(elapsed, c.length));
			if (elapsed < c.length) return;
			m_strPlaying = null;
			if (m_Queue.Count > 0)
			{
				string next = m_Queue.Dequeue();
				Queue<string> rest = new Queue<string>(m_Queue);
				Play(next);
				foreach (string s in rest) m_Queue.Enqueue(s);
			}
		}

		internal override Component CloneFor(GameObject owner)
		{
			Animation copy = (Animation)base.CloneFor(owner);
			copy.m_Clips = new Dictionary<string, AnimationClip>(m_Clips);
			copy.m_Queue = new Queue<string>();
			copy.m_strPlaying = null;
			return copy;
		}
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		// Nothing is heard; the source keeps whether it plays a clip.
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	// The image effect of the standard assets: it only holds whether it is on.
	public sealed class BloomAndLensFlares : Behaviour { }

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		internal static Texture s_LastDrawn;
		public static void DrawTexture(Rect position, Texture image) { s_LastDrawn = image; }
	}
}
