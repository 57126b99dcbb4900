using UnityEngine;
using System.Collections.Generic;

// Plays the sound effects (EffectIndex.Index) at the option's effect volume.
// The clips and their sources are kept per scene: LoadTransition clears both lists before a scene change.
public class AudioManager
{
	public const string SOUND_PATH = "Sound/";

	public static float m_Volume = 1.0f;

	// loaded clip and its source of the current scene, at position (int)EffectIndex.Index
	public static List<AudioClip> m_SoundClipList = new List<AudioClip>();
	public static List<AudioSource> m_SoundObjList = new List<AudioSource>();

	public static void Play(EffectIndex.Index index)
	{
		int nIndex = (int)index;
		if (nIndex < 0 || m_Volume <= 0.0f)
		{
			return;
		}

		while (m_SoundClipList.Count <= nIndex)
		{
			m_SoundClipList.Add(null);
		}
		while (m_SoundObjList.Count <= nIndex)
		{
			m_SoundObjList.Add(null);
		}

		if (null == m_SoundClipList[nIndex])
		{
			m_SoundClipList[nIndex] = Resources.Load(SOUND_PATH + index.ToString(), typeof(AudioClip)) as AudioClip;
			if (null == m_SoundClipList[nIndex])
			{
				Debug.Log("AudioManager : no sound " + SOUND_PATH + index.ToString());
				return;
			}
		}

		AudioSource source = m_SoundObjList[nIndex];
		if (null == source)
		{
			GameObject obj = new GameObject("Sound_" + index.ToString());
			source = obj.AddComponent<AudioSource>();
			source.clip = m_SoundClipList[nIndex];
			m_SoundObjList[nIndex] = source;
		}

		source.volume = m_Volume;
		source.Play();
	}
}
