// Stands in for the Unity engine: Transform (hierarchy, position, rotation, scale, child lookup).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_Children = new List<Transform>();
		Transform m_Parent;

		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 world = position;
				Quaternion worldRotation = rotation;
				// Only world position and rotation are kept across the reparenting, and localScale
				// stays as it was, while Unity's parent setter also keeps the world scale.
				SetParentQuiet(value);
				position = world;
				rotation = worldRotation;
			}
		}

		internal void SetParentQuiet(Transform value)
		{
			bool wasActive = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = value;
			if (value != null) value.m_Children.Add(this);
			if (!wasActive && gameObject.activeInHierarchy) gameObject.Wake();
			else if (wasActive && !gameObject.activeInHierarchy) gameObject.Sleep();
		}

		internal void CopyFrom(Transform t) { localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale; }

		internal Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		internal Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

		internal Vector3 TransformPoint(Vector3 local) { return position + rotation * Vector3.Scale(lossyScale, local); }
		internal Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (world - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		// Moves along the object's own axes; turns about them by Euler angles in degrees.
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(new Vector3(x, y, z)); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_Children.FirstOrDefault(c => c.name == part);
				if (t == null) break;
			}
			// A missing child of a scene-made object is created along the path and returned, where
			// Unity's Find returns null.
			if (t == null && gameObject.m_bSceneMade) t = GameObject.MakePath(this, path).transform;
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

	}
}
