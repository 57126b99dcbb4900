/*
 * Animates the faces of registered characters by moving the face material's main-texture offset
 * between 0 and 0.5 on each axis. Per-character state is kept in a static dictionary keyed by
 * Character, so every animator instance shares it. Update advances a blink timer for Normal faces
 * and holds a fixed offset for Win and Lose.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterFaceAnimator : MonoBehaviour {

	public enum AniState
	{
		Normal = 0,
		Win = 1,
		Lose = 2,
		
		
		Max,
	}
	
	class AnimationInfo
	{
		public GameObject m_ObjFace;
		public float m_fEyeBlinkTimeToNext;
		public float m_fEyeBlinkTimeCount;
		public bool m_bEyeClose;

		public AniState m_nAniState;
	}
	
	public float g_fEyeBlinkIntervalTimeSec = 1.0f;
	public float g_fEyeBlinkIntervalTimeSecRandomBounce = 1.0f;
	public float g_fEyeBlinkStayTimeSec = 0.2f;
	
	/// <summary>
	/// Static, so registrations outlive any single animator instance.
	/// </summary>
	static Dictionary<Character, AnimationInfo> m_listAni = new Dictionary<Character, AnimationInfo>();
	
	bool m_bFirstInit = false;
	// Use this for initialization
	void Start () {
		
	}
	
	public void addCharacter(Character character)
	{
		if (m_listAni.ContainsKey(character))
			return;

		AnimationInfo info = new AnimationInfo();
		if (character.m_Gender == EnumList.Gender.Girl)
		{
			// The face child is found by a fixed name for each gender.
			info.m_ObjFace = character.m_ObjCharacter.transform.FindChild("Girl_face_51").gameObject;
		}
		else
		{
			info.m_ObjFace = character.m_ObjCharacter.transform.FindChild("Boy_face_76").gameObject;
		}
		// The first switch waits only the base interval, without the random extra time.
		info.m_fEyeBlinkTimeToNext = g_fEyeBlinkIntervalTimeSec;
		
		m_listAni.Add(character, info);
	}
	
	public void SetAniState(Character character, CharacterFaceAnimator.AniState nState)
	{
        if (!m_listAni.ContainsKey(character))
            return;
		
        AnimationInfo info = m_listAni[character];

        // Resets the offset at once, and Update then applies the new state.
        info.m_ObjFace.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
        info.m_nAniState = nState;
	}
	
	public void removeCharacter(Character character)
	{
		m_listAni.Remove(character);
	}
	
	public void removeAllCharacter()
	{
		m_listAni.Clear();
	}

	// Update is called once per frame
	void Update () 
	{
		foreach (AnimationInfo info in m_listAni.Values)
		{
			switch (info.m_nAniState)
			{
			case AniState.Normal:
				info.m_fEyeBlinkTimeCount += Time.deltaTime;
                if (info.m_fEyeBlinkTimeCount > info.m_fEyeBlinkTimeToNext)
				{
					// Offset (0,0) holds for the base interval plus a random extra, and (0.5,0)
					// holds for the stay time. For example, with the defaults, (0,0) lasts 1–2 s
					// and then (0.5,0) lasts 0.2 s.
					if (!info.m_bEyeClose)
					{
						info.m_ObjFace.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
						info.m_fEyeBlinkTimeToNext = g_fEyeBlinkIntervalTimeSec + Random.Range(0f, g_fEyeBlinkIntervalTimeSecRandomBounce);
						info.m_bEyeClose = true;
					}
					else
					{
                        info.m_ObjFace.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0f));
						info.m_fEyeBlinkTimeToNext = g_fEyeBlinkStayTimeSec;
						info.m_bEyeClose = false;
					}
					
					info.m_fEyeBlinkTimeCount = 0;
				}
				break;
			case AniState.Win:
                info.m_ObjFace.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
				break;
			case AniState.Lose:
                info.m_ObjFace.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0.5f));
				break;
			}
		}
	}
}
