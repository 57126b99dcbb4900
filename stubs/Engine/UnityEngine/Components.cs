// Stands in for the Unity engine: cameras, renderers, materials, colliders, animation and sound (no drawing, no physics world).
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
		public Color color = Color.white;
		public Shader shader;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled = true;
		public Material material { get { return m_Material ?? (m_Material = new Material { name = name }); } set { m_Material = value; } }
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
	}
	public sealed class SkinnedMeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}
	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	// No meshes stand in the world, so a ray meets nothing.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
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
			Vector3 local = new Vector3((position.x - Screen.width / 2f) * scale, (position.y - Screen.height / 2f) * scale, 0);
			return new Ray { origin = transform.position + transform.rotation * local, direction = transform.rotation * Vector3.forward };
		}
	}

	public sealed class AnimationCurve
	{
		public float m_fStart, m_fEnd, m_fStartValue, m_fEndValue;
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { m_fStart = timeStart, m_fStartValue = valueStart, m_fEnd = timeEnd, m_fEndValue = valueEnd };
		}
	}

	public sealed class AnimationClip : Object
	{
		internal float m_fLength;
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { m_fLength = Math.Max(m_fLength, curve.m_fEnd); }
	}

	// Keeps which clip plays since when; a clip of a model that is not here has no length.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		readonly Queue<string> m_Queue = new Queue<string>();
		string m_strPlaying;
		float m_fStarted;

		public AnimationClip clip { get { return m_strPlaying != null ? GetClip(m_strPlaying) : null; } }

		public AnimationClip GetClip(string name) { return m_Clips.TryGetValue(name, out AnimationClip c) ? c : null; }
		public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }
		public void RemoveClip(string clipName) { m_Clips.Remove(clipName); }

		public bool Play(string animation) { m_strPlaying = animation; m_fStarted = Time.time; m_Queue.Clear(); return true; }
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFadeQueued(string animation)
		{
			if (IsPlaying(m_strPlaying)) m_Queue.Enqueue(animation); else Play(animation);
		}

		public bool IsPlaying(string name)
		{
			if (name == null || name != m_strPlaying) return false;
			AnimationClip c = GetClip(name);
			if (c != null && Time.time < m_fStarted + c.m_fLength) return true;
			if (m_Queue.Count > 0) Play(m_Queue.Dequeue());
			return false;
		}
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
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
