// Stands in for the iTween tweening plug-in: MoveTo moves an object over time, then sends its on-complete message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 m_vFrom, m_vTo;
	float m_fTime, m_fElapsed;
	string m_strOnComplete;
	GameObject m_ObjOnCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Stop(target);
		iTween tween = target.AddComponent<iTween>();
		tween.m_vFrom = target.transform.position;
		tween.m_vTo = (Vector3)args["position"];
		tween.m_fTime = args.ContainsKey("time") ? (float)args["time"] : 1f;
		tween.m_strOnComplete = args["oncomplete"] as string;
		tween.m_ObjOnCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	void Update()
	{
		m_fElapsed += Time.deltaTime;
		float t = m_fTime > 0 ? Mathf.Clamp01(m_fElapsed / m_fTime) : 1f;
		// This stub moves at a constant rate and ignores any easetype argument, unlike iTween,
		// whose default ease is easeOutExpo.
		transform.position = m_vFrom + (m_vTo - m_vFrom) * t;
		if (t < 1f) return;
		Destroy(this);
		if (m_strOnComplete != null) m_ObjOnCompleteTarget.SendMessage(m_strOnComplete);
	}
}
