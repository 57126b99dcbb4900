// Stands in for the native side's UnitySendMessage: a plug-in's answer reaches the game in a later frame, by GameObject.Find(name).SendMessage(method, text).
using System.Collections.Generic;
using UnityEngine;

namespace TNetSdk
{
	public class NativeMessageQueue : MonoBehaviour
	{
		struct Message
		{
			public string ObjectName;
			public string MethodName;
			public string Text;
		}

		static NativeMessageQueue s_Queue;
		static List<Message> s_Waiting = new List<Message>();
		List<Message> m_Due = new List<Message>();

		// Queues one message; it is delivered at the first Update that starts after this frame.
		internal static void Send(string objectName, string methodName, string text)
		{
			s_Waiting.Add(new Message { ObjectName = objectName, MethodName = methodName, Text = text ?? string.Empty });
			if (s_Queue == null)
			{
				GameObject obj = new GameObject("NativeMessageQueue");
				DontDestroyOnLoad(obj);
				s_Queue = obj.AddComponent<NativeMessageQueue>();
			}
		}

		void Update()
		{
			List<Message> due = m_Due;
			m_Due = s_Waiting;
			s_Waiting = new List<Message>();

			foreach (Message m in due)
			{
				GameObject target = GameObject.Find(m.ObjectName);
				if (target == null)
				{
					Debug.Log("SendMessage: object " + m.ObjectName + " not found!");
					continue;
				}
				target.SendMessage(m.MethodName, m.Text);
			}
		}

		// The queue goes only with the whole app; answers not yet delivered go with it.
		void OnDestroy()
		{
			if (ReferenceEquals(s_Queue, this))
			{
				s_Queue = null;
				s_Waiting.Clear();
			}
		}
	}
}
