// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool active { get { return m_GameObject.active; } set { m_GameObject.active = value; } }

		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Animation animation { get { return m_GameObject.animation; } }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

		internal virtual Component CloneFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.m_GameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		// Kept as "disabled" so that a script made without its constructor starts enabled, as in the engine.
		bool m_bDisabled;
		public bool enabled
		{
			get { return !m_bDisabled; }
			set
			{
				if (m_bDisabled != value) return;
				m_bDisabled = !value;
				if (this is MonoBehaviour mb)
				{
					if (value) gameObject.Wake();
					else if (mb.m_bOnEnabled) { mb.m_bOnEnabled = false; Loop.Call(mb, "OnDisable"); }
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken, m_bOnEnabled, m_bStarted;

		internal override Component CloneFor(GameObject owner)
		{
			MonoBehaviour c = (MonoBehaviour)base.CloneFor(owner);
			c.m_bAwoken = c.m_bOnEnabled = c.m_bStarted = false;
			return c;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return Loop.StartCoroutine(this, (IEnumerator)Loop.Invoke(this, methodName, null)); }
		public void StopCoroutine(string methodName) { Loop.StopCoroutines(this, methodName); }

		// The method (no parameter) runs once that many seconds have passed.
		public void Invoke(string methodName, float time) { Loop.m_Invokes.Add(new Loop.Invocation { Owner = this, Method = methodName, Due = Time.time + time }); }
		public void CancelInvoke(string methodName) { Loop.m_Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal MonoBehaviour m_Owner;
		internal string m_strMethod;
		internal object m_Wait;
		internal float m_fWaitUntil;
		internal int m_nFrame;
		internal bool m_bDone;
	}
}
