/*
 * Drives the audition ranking screen, which has a last-week tab and a this-week tab. Start sets up
 * the labels and puts the player's character on the right side, then EnterServer clears the cached
 * data and requests the ranking. The static SetDataLastWeek and SetDataNowWeek store the two
 * responses. When the shared AuditionSub.s_nState reads Ranking_UpdateUI, Update runs UpdateUI
 * once, which picks a tab. Choosing a tab (PressTab) first rebuilds the scroll list and then
 * requests character data for the selected hub uid; tapping a slot (selectRankSlot) requests it
 * again for that entry.
 */
using UnityEngine;
using System;
using System.Collections;

public class AuditionSubRanking
{
	/// <summary>
	/// Values index m_jsonRankingDatas and m_ScrollPos, and Max sizes m_ScrollPos, so the order
	/// must stay LastWeek then NowWeek.
	/// </summary>
	public enum TabGroup : int
	{
		LastWeek = 0,
		NowWeek,
		Max,
	};

	/// <summary>
	/// Values index m_RootMng.g_objRankMarks in AddRankingMovement, so this order must match the
	/// order of those mark prefabs.
	/// </summary>
	enum RankState : int
	{
		Up = 0,
		Down,
		New,
		Stay,
		Max,
	};
	
	private AuditionSub m_RootMng;
	
	/// <summary>
	/// Hub uid of the selected slot, or -1 when nothing is selected; recreateRankingList resets it
	/// to -1 so that the first entry gets selected.
	/// </summary>
	private double m_nSelectID;
	private UIRadioBtn m_objSelectBtn = null;
	
	/// <summary>
	/// Static, so it keeps its value across instances; recreateRankingList reads it as the tab
	/// being left, to save that tab's scroll position before it switches.
	/// </summary>
	private static TabGroup	m_nCurTab = TabGroup.LastWeek;
	private bool m_bShowDefalt = false;
	private GameObject m_objBlockInput = null;
	
	/// <summary>
	/// Slot 0 holds last week's response and slot 1 this week's; EnterServer clears both before
	/// each ranking request.
	/// </summary>
	private static JSONObject[]	m_jsonRankingDatas = new JSONObject[] {null, null};
	
	private float[] m_ScrollPos = new float[(int)TabGroup.Max];
	
	public AuditionSubRanking(AuditionSub RootMng)
	{
		m_RootMng = RootMng;
	}
	
	public void Start()
	{
		//컨슈머에서 화면만 그림
		foreach(GameObject g in m_RootMng.g_objRankingUIs)
		{
			// Keeps the block-input collider from the first UI root that is checked.
			g.SetActiveRecursively(true);
			if(m_objBlockInput == null)
				m_objBlockInput = g.transform.FindChild("_Collider_BlockInput").gameObject;
		}
		
		foreach(GameObject g in m_RootMng.g_objRankingUIs)
		{
			foreach(SpriteText text in g.GetComponentsInChildren<SpriteText>(true))
			{
				if(text.name == "TEXT_RankAName")
					text.Text = Main.g_StringDataTable.GetStringData(165);
				else if(text.name == "TEXT_RankBName")
					text.Text = Main.g_StringDataTable.GetStringData(166);
				else if(text.name == "TEXT_Title")
					text.Text = Main.g_StringDataTable.GetStringData(157);
				else if(text.name == "TEXT_Message")
					text.Text = Main.g_StringDataTable.GetStringData(160);
			}
		}
		
		for(int i=0; i<m_ScrollPos.Length; ++i)
			m_ScrollPos[i] = 0;
		
		AuditionSub.CharSide nSide = AuditionSub.CharSide.Right;
		
		Character character = Main.g_MyCharacter;

		m_RootMng.InitChracterControl(character, nSide);
		m_RootMng.m_Animator.InitAni(character, nSide);

		m_RootMng.g_Chars[(int)nSide] = character;
		
		// The right side is both the animator side and the m_jsonCharacterDatas slot that the
		// ranking requests fill.
		AuditionSub.m_nWaitDataSide = AuditionSub.CharSide.Right;
		
		EnterServer();
	}
	
	private void EnterServer()
	{
		// The state is NULL while the caches are cleared and becomes Ranking_WaitSeverEnter only
		// after the request is sent.
		AuditionSub.s_nState = AuditionSub.NetState.NULL;
		
		for(int i=0; i<m_jsonRankingDatas.Length; ++i)
			m_jsonRankingDatas[i] = null;
		
		for(int i=0; i<AuditionSub.m_jsonCharacterDatas.Length; ++i)
			AuditionSub.m_jsonCharacterDatas[i] = null;

		NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Audition_Ranking, null, NetworkMain.PopupVisible.All, string.Empty);
		
		AuditionSub.s_nState = AuditionSub.NetState.Ranking_WaitSeverEnter;
	}
	
	public void Update()
	{
		if(AuditionSub.s_nState == AuditionSub.NetState.Ranking_UpdateUI)
		{
			UpdateUI();
		
			// Moving the state on to Done keeps UpdateUI from running again on later frames.
			AuditionSub.s_nState = AuditionSub.NetState.Done;
		}
		
		
		//처음 들어가서 응답을 대기중일땐 유저입력을 막아야 함
		if(m_RootMng.m_Animator.GetAniState(AuditionSub.m_nWaitDataSide) == AuditionCharacterAnimater.CharAniState.WaitUserInput)
		{
			// The z threshold of 900 makes the +1000 shift happen only once;
			// RequestRankingCharacterData undoes it with a -1000 shift when it finds z above 900.
			if(!(900.0f < m_objBlockInput.transform.position.z))
				m_objBlockInput.transform.Translate(new Vector3(0,0,1000));
		}
	}
	
	/// <summary>
	/// The tab delegates are detached while both tab values are cleared, so the reset does not
	/// invoke PressTab, and they are attached again before a tab is chosen below.
	/// </summary>
	private void UpdateUI()
	{
		//지나간 탭은 선택했을때 한번 업데이트 하기 때문에 두개다 콜백에 빼줌
		m_RootMng.g_ButtonNowWeek.RemoveValueChangedDelegate(PressTab);
		m_RootMng.g_ButtonLastWeek.RemoveValueChangedDelegate(PressTab);
		m_RootMng.g_ButtonNowWeek.Value = false;
		m_RootMng.g_ButtonLastWeek.Value = false;
		m_RootMng.g_ButtonNowWeek.SetValueChangedDelegate(PressTab);
		m_RootMng.g_ButtonLastWeek.SetValueChangedDelegate(PressTab);
		
		
		//지난주 데이터가 받아지면 최종 결과 탭을 틀어줌
		//이번주 탭은 서버가 준비되지 않았다고 Lock
		GameObject lockObj = m_RootMng.g_ButtonNowWeek.transform.FindChild("RankGroup_Lock").gameObject;
		AuditionMain.ServerState serverState = (AuditionMain.ServerState)(Int32)AuditionMain.s_Json.GetField("auditionState").n;
		
		// A running audition with fewer than 20 people is shown as still joining; for example,
		// peopleCnt 12 turns Running into Joinning, and the lock shows string 180.
		if(serverState == AuditionMain.ServerState.Running && 20 > AuditionMain.s_Json.GetField("peopleCnt").n)
			serverState = AuditionMain.ServerState.Joinning;
		
		// The this-week tab is unlocked (its lock shifted -1000 on z) and chosen only when that
		// response has result 100 and the state is still Running; otherwise last week's tab is
		// chosen.
		if(m_jsonRankingDatas[(int)TabGroup.NowWeek].GetField("result").n == 100 && serverState == AuditionMain.ServerState.Running)
		{
			lockObj.transform.Translate(new Vector3(0,0,-1000));
			m_RootMng.g_ButtonNowWeek.Value = true;
		}
		else
		{
			m_RootMng.g_ButtonLastWeek.Value = true;
		}
		
		SpriteText text = lockObj.GetComponentInChildren<SpriteText>();
		// States not listed leave the lock label's text unchanged.
		switch(serverState)
		{
		case AuditionMain.ServerState.Joinning:
			text.Text = Main.g_StringDataTable.GetStringData(180);
			break;
		case AuditionMain.ServerState.Caculating:
			text.Text = Main.g_StringDataTable.GetStringData(168);
			break;
		case AuditionMain.ServerState.Complete:
			text.Text = Main.g_StringDataTable.GetStringData(181);
			break;
		}
	}
	
	/// <summary>
	/// Deselect events (Value false) are ignored. Button A maps to NowWeek, and any other name maps
	/// to LastWeek. The list rebuild must run before the request because it sets m_nSelectID to the
	/// first-place hub uid that the request sends.
	/// </summary>
	public void PressTab(IUIObject obj)
	{
		UIRadioBtn radioBtn = (UIRadioBtn)obj;
		TabGroup nNewTab = TabGroup.LastWeek;
		if(radioBtn.Value == false)
			return;
		
		if(radioBtn.name == "BTN_RankGroup_A")
			nNewTab = TabGroup.NowWeek;
		else if(radioBtn.name == "BTN_RankGroup_B")
			nNewTab = TabGroup.LastWeek;

		//continuous_enable가 동작하지 않는 구형단말기의 셀렉트 중첩을 막기 위해 코루틴 중지, 아래 순서대로 동작해야함
		
		recreateRankingList(nNewTab);
		
		RequestRankingCharacterData(nNewTab);
	}
	
	private void selectRankSlot(ref POINTER_INFO ptr)
	{
		UIRadioBtn radioBtn = (UIRadioBtn)ptr.targetObj;
		
		// Only taps count; a tap on the already selected slot, or on the my-rank slot when it
		// carries -1 (unranked), does nothing.
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		if(m_nSelectID == (double)radioBtn.Data || (double)radioBtn.Data == -1)
			return;
		
		if(m_objSelectBtn != null)
		{
			// The previous button's input delegate is detached while its Value is cleared and then
			// attached again.
			m_objSelectBtn.RemoveInputDelegate(selectRankSlot);
			m_objSelectBtn.Value = false;
			m_objSelectBtn.AddInputDelegate(selectRankSlot);
		}
		
		m_objSelectBtn = radioBtn;
		m_nSelectID = (double)radioBtn.Data;
		
		//특별히 뭘 요청하지 않으면 그냥 타입1
		if(0 < m_nSelectID)
			RequestRankingCharacterData(m_nCurTab);
	}
	
	/// <summary>
	/// showType is 1 for this week and 2 for last week, and the hub uid is truncated to int. The
	/// waiting side's animator is reset and its character data is nulled before the request, so the
	/// response fills an empty slot.
	/// </summary>
	private void RequestRankingCharacterData(TabGroup nCurTab)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		if(nCurTab == TabGroup.NowWeek)
			json.AddField("showType", 1);
		else if(nCurTab == TabGroup.LastWeek)
			json.AddField("showType", 2);
		json.AddField("showHubUid", (int)m_nSelectID);
		
		m_RootMng.m_Animator.ChangeAniState(AuditionCharacterAnimater.StateChangeEvent.Reset, AuditionSub.m_nWaitDataSide);
		AuditionSub.m_jsonCharacterDatas[(int)AuditionSub.m_nWaitDataSide] = null;
		
		AuditionSub.s_nState = AuditionSub.NetState.WaitCharacterData;
		NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Audition_RankingChracter, json, NetworkMain.PopupVisible.All, string.Empty);
		
		//다 들어간후 블럭인풋이 올라왔으면 다시 복귀
		if(900.0f < m_objBlockInput.transform.position.z)
			m_objBlockInput.transform.Translate(new Vector3(0,0,-1000));
	}
	
	/// <summary>
	/// The outgoing tab's scroll position is saved before the list is cleared, and the incoming
	/// tab's position is restored at the end. For example, leaving LastWeek at 0.4 stores
	/// m_ScrollPos[0] = 0.4, and NowWeek then gets m_ScrollPos[1] back.
	/// </summary>
	public void recreateRankingList(TabGroup nCurTab)
	{
		m_ScrollPos[(int)m_nCurTab] = m_RootMng.m_ScrollList.ScrollPosition;
		m_RootMng.m_ScrollList.ClearList(true);
		
		JSONObject json;
		if(nCurTab == TabGroup.LastWeek)
			json = m_jsonRankingDatas[(int)TabGroup.LastWeek];
		else
			json = m_jsonRankingDatas[(int)TabGroup.NowWeek];

		m_nSelectID = -1;
		m_objSelectBtn = null;
		
		m_bShowDefalt = true;
		
		
		SpriteText tipMessageText = GameObject.Find("Top_TipMessage/TEXT_Tip").gameObject.GetComponent<SpriteText>();
		tipMessageText.Text = string.Format(Main.g_StringDataTable.GetStringData(171), (int)json.GetField("auditionNum").n, Main.g_StringDataTable.GetStringDressCode((int)json.GetField("dressCode").n));
		
		#region 우승자 히어로 정보(마이랭크 슬롯의 상단에 보임)
		foreach(GameObject g in m_RootMng.g_objRankingUIs)
		{
			foreach(SpriteText text in g.GetComponentsInChildren<SpriteText>(true))
			{
				if(text.name == "TEXT_Value")
					text.Text = json.GetField("auditionNum").n.ToString() + Main.g_StringDataTable.GetStringData(2);
			}
		}
		#endregion
		
		#region 마이 랭크 슬롯
		m_RootMng.g_ButtonMyRank.RemoveInputDelegate(selectRankSlot);
		m_RootMng.g_ButtonMyRank.Value = false;
		m_RootMng.g_ButtonMyRank.AddInputDelegate(selectRankSlot);

		// A ranked player's slot carries their own hub uid, taken from save data; an unranked
		// player's slot carries -1, which selectRankSlot ignores.
		if(0 < json.GetField("myRankNum").n)
		{
			foreach(SpriteText text in m_RootMng.g_ButtonMyRank.GetComponentsInChildren<SpriteText>(true))
			{
				if(text.name == "RankValue")
					text.Text = json.GetField("myRankNum").n.ToString();
				else if(text.name == "TEXT_HubName")
					text.Text = (json.GetField("myHubNickname").str);
			}
			m_RootMng.g_ButtonMyRank.Data = double.Parse(Main.MySaveData.m_strHubUID);
		}
		else
		{
			foreach(SpriteText text in m_RootMng.g_ButtonMyRank.GetComponentsInChildren<SpriteText>(true))
			{
				if(text.name == "RankValue")
					text.Text = "----";
				else if(text.name == "TEXT_HubName")
					text.Text = Main.g_StringDataTable.GetStringData(169);
			}
			m_RootMng.g_ButtonMyRank.Data = -1.0;
		}
		// Movement marks are shown only on the last-week tab, and the previous rank is capped at
		// 999. For example, a previous rank of 1500 and a current rank of 40 become 999 and 40,
		// which gives Up with a difference of 959.
		if(0 < json.GetField("myRankNum").n && nCurTab == TabGroup.LastWeek)
		{
			int nRankNow = (int)json.GetField("myRankNum").n;
			int nRankBefore = (int)json.GetField("beforeMyRankNum").n;
			if(nRankBefore > 999)
				nRankBefore = 999;
			AddRankingMovement(m_RootMng.g_ButtonMyRank.gameObject, nRankBefore, nRankNow);
		}
		#endregion
		
		#region 랭킹 슬롯들
		if(0 < json.GetField("infoCount").n)
		{
			int i=0;
			ArrayList arArry = json.GetField("info").list;
			// The displayed rank comes from list position starting at 1, not from rankNum; entry 1
			// is cloned from the winner prefab and the rest from the normal prefab.
			i = 1;
			UIListItemContainer uiListItem = null;
			GameObject objListSlot = null;
			GameObject objClone = null;
			foreach(JSONObject json2 in arArry)
			{
				
				// The hub uid names the clone and becomes the button's Data, which selectRankSlot
				// compares against m_nSelectID.
				double nHubUID = json2.GetField("hubUid").n;
				objListSlot = new GameObject("Slot"+i.ToString());
				uiListItem = objListSlot.AddComponent<UIListItemContainer>();
				objClone = (GameObject)UnityEngine.Object.Instantiate(i==1 ? m_RootMng.g_ButtonWinner : m_RootMng.g_ButtonNormal);
				objClone.name = nHubUID.ToString();
				
				foreach(SpriteText text in objClone.GetComponentsInChildren<SpriteText>(true))
				{
					// IndexOf == 0 means the label's name starts with the given prefix.
					if(text.name.IndexOf("RankValue") == 0)
						text.Text = i.ToString();
					else if(text.name.IndexOf("TEXT_HubName") == 0)
						text.Text = (json2.GetField("hubNickname").str);
				}
				
				if(nCurTab == TabGroup.LastWeek)
				{
					int nRankNow = (int)json2.GetField("rankNum").n;
					int nRankBefore = (int)json2.GetField("beforeRankNum").n;
					AddRankingMovement(objClone, nRankBefore, nRankNow);
				}

				UIRadioBtn btn = objClone.GetComponentInChildren<UIRadioBtn>();
				btn.Value = false;
				btn.Data = nHubUID;
				
				// Because m_nSelectID was reset to -1 above, the first entry becomes the default
				// selection.
				if(m_nSelectID == -1)
				{
					//기본값은 1위
					if(i == 1)
					{
						btn.Value = true;
						m_nSelectID = (double)btn.Data;
						m_objSelectBtn = btn;
					}
				}
				else if(m_nSelectID == (double)btn.Data)
				{
					//탭 이동시 기존의 선택자를 선택해준다
					btn.Value = true;
					m_objSelectBtn = btn;
				}
				
				btn.AddInputDelegate(selectRankSlot);
				
				// Each clone is wrapped in a new slot object with a UIListItemContainer before it
				// is added to the scroll list.
				uiListItem.MakeChild(objClone);
				m_RootMng.m_ScrollList.AddItem(objListSlot);

				++i;
			}
		}
		#endregion
		
		m_nCurTab = nCurTab;
		m_RootMng.m_ScrollList.ScrollPosition = m_ScrollPos[(int)m_nCurTab];
	}
	
	/// <summary>
	/// A previous rank of 0 means New. Otherwise a smaller previous number means Up (for example, 5
	/// to 3 gives Up with a difference of 2) and a larger one means Down. For New, the difference
	/// shown equals the current rank.
	/// </summary>
	private void AddRankingMovement(GameObject itemSlotObj, int nRankBefore, int nRankNow)
	{
		RankState eRankState = RankState.Stay;
		if(nRankBefore == 0)
			eRankState = RankState.New;
		else if(nRankBefore == nRankNow)
			eRankState = RankState.Stay;
		else if(nRankBefore > nRankNow)
			eRankState = RankState.Up;
		else if(nRankBefore < nRankNow)
			eRankState = RankState.Down;
			
		GameObject clone = (GameObject)UnityEngine.Object.Instantiate(m_RootMng.g_objRankMarks[(int)eRankState]);
		// The mark's prefab local position is reapplied after reparenting, so it sits at the same
		// offset inside the slot.
		Vector3 originPos = clone.transform.localPosition;
		clone.transform.parent = itemSlotObj.transform;
		clone.transform.localPosition = originPos;
		
		foreach(SpriteText t in itemSlotObj.GetComponentsInChildren<SpriteText>(true))
		{
			if("DifferenceValue" == t.name)
				t.Text = (Mathf.Abs(nRankNow - nRankBefore)).ToString();
		}
	}
	
	public static void SetDataLastWeek(JSONObject json)
	{
		// Stores a copy rather than the caller's object, for the ranking screen to read later.
		m_jsonRankingDatas[0] = json.Copy();
	}
	
	public static void SetDataNowWeek(JSONObject json)
	{
		m_jsonRankingDatas[1] = json.Copy();
	}
}
