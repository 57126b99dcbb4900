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

		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Camera camera { get { return m_GameObject.camera; } }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public bool CompareTag(string value) { return m_GameObject.tag == value; }

		internal virtual Component CloneFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.m_GameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool m_bEnabled = true;
		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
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
		public void StopAllCoroutines() { Loop.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { Loop.m_Invokes.Add(new Loop.Invocation { Owner = this, Method = methodName, Due = Time.time + time, Repeat = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Loop.m_Invokes.Add(new Loop.Invocation { Owner = this, Method = methodName, Due = Time.time + time, Repeat = repeatRate }); }
		public void CancelInvoke() { Loop.m_Invokes.RemoveAll(i => i.Owner == this); }
		public void CancelInvoke(string methodName) { Loop.m_Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
		public bool IsInvoking(string methodName) { return Loop.m_Invokes.Exists(i => i.Owner == this && i.Method == methodName); }

		public static void print(object message) { Debug.Log(message); }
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
