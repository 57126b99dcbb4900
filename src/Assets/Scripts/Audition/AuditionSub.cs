using UnityEngine;
using System;

// Audition scene (TOPTALENT_Scene9): runs the vote, ranking or best-dress page chosen by the menu,
// and dresses and walks in the characters whose data the server sent.
public class AuditionSub : MonoBehaviour
{
	/// <summary>
	/// Indexes m_jsonCharacterDatas, g_Chars and g_CharacterPoints.
	/// </summary>
	public enum CharSide : int
	{
		Left = 0,
		Right = 1,
		Max,
	};

	public enum NetState : int
	{
		NULL = 0,
		WaitCharacterData,
		Ranking_WaitSeverEnter,
		Ranking_UpdateUI,
		Done,
		Max,
	};

	/// <summary>
	/// The statics are shared with the page classes and cleared in Start and OnDestroy, so nothing
	/// carries over from an earlier visit.
	/// </summary>
	public static NetState s_nState = NetState.NULL;
	public static JSONObject[] m_jsonCharacterDatas = new JSONObject[(int)CharSide.Max];
	public static CharSide m_nWaitDataSide = CharSide.Left;
	private static bool s_bUpdateCharacter = false;

	// the lobby's audition data (auditionNum, dressCode, ...)
	public static JSONObject m_jsonMainData
	{
		get { return AuditionMain.s_Json; }
	}

	public AuditionCharacterAnimater m_Animator;
	public GameObject[] g_CharacterPoints;
	[HideInInspector] public Character[] g_Chars = new Character[(int)CharSide.Max];

	// vote
	public GameObject[] g_objVoteUIs;
	public UIRadioBtn[] g_ButtonVoteChoiceds;

	// ranking
	public GameObject[] g_objRankingUIs;
	public UIRadioBtn g_ButtonNowWeek;
	public UIRadioBtn g_ButtonLastWeek;
	public UIScrollList m_ScrollList;
	public UIRadioBtn g_ButtonMyRank;
	public GameObject g_ButtonWinner;
	public GameObject g_ButtonNormal;
	public GameObject[] g_objRankMarks;

	// best dress
	public GameObject[] g_objBestDressUIs;
	public GameObject g_ItemSlotPrefab;
	public GameObject g_ItemSlotPrefabCashMark;
	public GameObject g_ItemSlotStypePrefabWork;
	public GameObject g_ItemSlotStypePrefabClub;
	public GameObject g_ItemSlotStypePrefabDual;
	public GameObject g_ItemSlotTimeIconPrefab;
	public GameObject g_ItemSlotSelect;
	public GameObject g_ItemSlotPrefabCostCash;
	public GameObject g_ItemSlotPrefabCostCoin;
	public GameObject g_ItemSlotPrefabBuy;
	public GameObject g_ItemSlotPrefabPayCheck;

	private AuditionSubVote m_SubVote = null;
	private AuditionSubRanking m_SubRanking = null;
	private AuditionSubBestDress m_SubBestDress = null;
	private bool m_bStarted = false;

	void Start()
	{
		Main.AutoSetBloomEffect();

		s_nState = NetState.NULL;
		s_bUpdateCharacter = false;
		for (int i = 0; i < m_jsonCharacterDatas.Length; ++i)
			m_jsonCharacterDatas[i] = null;

		// each page shows only its own ui
		SetActiveUIs(g_objVoteUIs, false);
		SetActiveUIs(g_objRankingUIs, false);
		SetActiveUIs(g_objBestDressUIs, false);

		// Only one page exists per visit. The others stay null, which is why every call below
		// checks for null.
		switch (StatusBarPanel.g_CurMenuScene)
		{
			case EnumList.MenuDepth.Audition_Vote:
				m_SubVote = new AuditionSubVote(this);
				break;
			case EnumList.MenuDepth.Audition_Ranking:
				m_SubRanking = new AuditionSubRanking(this);
				break;
			case EnumList.MenuDepth.Audition_BestDress:
				m_SubBestDress = new AuditionSubBestDress(this);
				break;
		}
	}

	void SetActiveUIs(GameObject[] objs, bool bActive)
	{
		if (null == objs)
			return;

		foreach (GameObject g in objs)
		{
			if (null != g)
				g.SetActiveRecursively(bActive);
		}
	}

	void Update()
	{
		if (LoadTransition.IsLoad)
			return;

		// the pages start once every script of the scene has started (the animator sets its clip names in Start)
		if (false == m_bStarted)
		{
			if (null == m_Animator)
				m_Animator = AuditionCharacterAnimater.s_Script;

			// The pages' Update first runs on the frame after their Start.
			m_bStarted = true;

			if (null != m_SubVote) m_SubVote.Start();
			if (null != m_SubRanking) m_SubRanking.Start();
			if (null != m_SubBestDress) m_SubBestDress.Start();
			return;
		}

		if (null != m_SubVote) m_SubVote.Update();
		if (null != m_SubRanking) m_SubRanking.Update();
		if (null != m_SubBestDress) m_SubBestDress.Update();

		if (s_bUpdateCharacter)
			UpdateCharacters();
	}

	void OnDestroy()
	{
		for (int i = 0; i < g_Chars.Length; ++i)
		{
			// The player's own character is shared, so it is kept and only re-dressed below.
			if (null == g_Chars[i] || g_Chars[i] == Main.g_MyCharacter)
				continue;

			Main.g_CharacterAnimator.removeCharacter(g_Chars[i]);
			Destroy(g_Chars[i].m_ObjCharacter);
			g_Chars[i] = null;
		}

		s_nState = NetState.NULL;
		s_bUpdateCharacter = false;
		for (int i = 0; i < m_jsonCharacterDatas.Length; ++i)
			m_jsonCharacterDatas[i] = null;

		// the player's own model showed other players' clothes: give it back her own
		if (null != Main.g_MyCharacter)
		{
			Main.CharacterHide();
			Main.g_MyCharacter.AllUndress();
			Main.g_MyCharacter.SetItemList(Main.MySaveData.m_nWearItemIndex, Main.MySaveData.m_nItemInnerUpIndex, Main.MySaveData.m_nItemInnerDownIndex);
		}
	}

	// a side whose data has come and whose character is out of the stage walks in with the new clothes
	void UpdateCharacters()
	{
		bool bWaiting = false;

		for (int i = 0; i < (int)CharSide.Max; ++i)
		{
			CharSide nSide = (CharSide)i;

			if (null == m_jsonCharacterDatas[i] || null == g_Chars[i])
				continue;

			AuditionCharacterAnimater.CharAniState eState = m_Animator.GetAniState(nSide);
			if (AuditionCharacterAnimater.CharAniState.Losing == eState || AuditionCharacterAnimater.CharAniState.Exiting == eState)
			{
				// the previous character is still leaving the stage; enter after it
				bWaiting = true;
				continue;
			}
			// Only a character out of the stage (NULL) is dressed. Any state other than Losing or
			// Exiting ends the polling for that side until RequestUpdateCharacter.
			if (AuditionCharacterAnimater.CharAniState.NULL != eState)
				continue;

			DressCharacter(g_Chars[i], m_jsonCharacterDatas[i]);
			m_Animator.ChangeAniState(AuditionCharacterAnimater.StateChangeEvent.UpdateCharData, nSide);
		}

		s_bUpdateCharacter = bWaiting;
	}

	void DressCharacter(Character charData, JSONObject json)
	{
		// Each item group is read from the field of its lowercased name. A missing field gives -1.
		// The inner items always use the girl defaults.
		int[] items = new int[charData.m_nCurItemIndex.Length];
		for (int i = 0; i < items.Length; ++i)
		{
			string key = ((EnumList.ItemGroup)i).ToString().ToLower();
			items[i] = json.HasField(key) ? (int)json.GetField(key).n : -1;
		}

		charData.AllUndress();
		charData.SetItemList(items, Character.GirlDefaultInnerUpIdx, Character.GirlDefaultInnerDownIdx);
	}

	public void InitChracterControl(Character charData, CharSide nSide)
	{
		GameObject point = g_CharacterPoints[(int)nSide];

		// Parented to the side's point and snapped to its position and rotation.
		charData.m_ObjCharacter.transform.parent = point.transform;
		charData.m_ObjCharacter.transform.position = point.transform.position;
		charData.m_ObjCharacter.transform.rotation = point.transform.rotation;

		Main.g_CharacterAnimator.addCharacter(charData);
	}

	public static string GetAuditionName()
	{
		if (null == m_jsonMainData)
			return string.Empty;

		// auditionNum 12 gives "Audition12".
		return "Audition" + ((int)m_jsonMainData.GetField("auditionNum").n).ToString();
	}

	public static void RequestUpdateUI()
	{
		s_nState = NetState.Ranking_UpdateUI;
	}

	// keeps the character data the server sent for the side that waits for it
	public static void SetCharacterData(JSONObject json, ref bool bNeedMoreData)
	{
		// The page sets m_nWaitDataSide before sending its request.
		int nSide = (int)m_nWaitDataSide;

		m_jsonCharacterDatas[nSide] = json.Copy();
		// This overwrites any Ranking state set earlier.
		s_nState = NetState.Done;
		bNeedMoreData = false;

		if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Vote)
		{
			// the vote shows the same players again until one of them is voted away
			Main.MySaveData.VoteRecodeHubUIDs[nSide] = ((long)json.GetField("hubUid").n).ToString();
			Main.MySaveData.SaveNormal();

			// Outside the vote page, bNeedMoreData is always false.
			bNeedMoreData = AuditionSubVote.CheckCharacterData();
		}
	}

	public static void RequestUpdateCharacter()
	{
		s_bUpdateCharacter = true;
	}
}
