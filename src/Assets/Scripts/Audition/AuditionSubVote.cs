/*
 * Runs the vote screen, where two characters stand side by side: a new girl character on the left
 * and the player's character on the right. The player votes for one of them. Start caches the UI,
 * clones the hidden "chosen" overlays, clears the saved vote records when the audition changes,
 * then clears the character data and requests data for the first empty side. RequestCharacterData
 * chooses the request type from the saved records, m_bFirstRun and the last choice. pressChoiceBtn
 * spends a vote, nulls the data of the side not chosen and sends the vote. Update refreshes the
 * names, vote counter, refill timer, gift gauge and button visibility every frame.
 */
using UnityEngine;
using System;

public class AuditionSubVote
{
	private AuditionSub m_RootMng;
	
	private UISlider m_ObjGiftGauge = null;
	private SpriteText m_ObjVoteNum = null;
	private SpriteText m_ObjVoteRefillTime = null;
	
	private SpriteText[] m_ObjHubNames = new SpriteText[2];
	
	private UIRadioBtn[]	m_ObjChoiceBtns = new UIRadioBtn[2];
	private UIRadioBtn[]	m_ObjChoicedBtns = new UIRadioBtn[2];
	
	private Color m_colorRefillTimeOrigin;

	/// <summary>
	/// Mirrors whether the choice buttons were active on the last Update.
	/// </summary>
	public static bool m_bEnableChoice = false;
	/// <summary>
	/// Side index of the player's last choice, or -1 for none; it picks the overlay to show and,
	/// after the first run, the saved record to request.
	/// </summary>
	private static int m_nUserSelectIdx = -1;
	/// <summary>
	/// Stays true until both sides hold character data on first entry; while true,
	/// RequestCharacterData works from the saved vote records.
	/// </summary>
	public static bool m_bFirstRun = true;

	public AuditionSubVote(AuditionSub RootMng)
	{
		m_RootMng = RootMng;
	}

	public void Start()
	{
		//일단 서버가 들어오기전이니 투표 갯수가 0이면 못함
		m_bFirstRun = true;
		m_nUserSelectIdx = -1;
		
		
		//순서 없이 그림보여주고 
		foreach(GameObject g in m_RootMng.g_objVoteUIs)
			g.SetActiveRecursively(true);
		
		GameObject parentObj = m_RootMng.g_objVoteUIs[0];
		
		SpriteText tipMessageText = GameObject.Find("Top_TipMessage/TEXT_Tip").gameObject.GetComponent<SpriteText>();
		tipMessageText.Text = string.Format(Main.g_StringDataTable.GetStringData(171), (int)AuditionSub.m_jsonMainData.GetField("auditionNum").n, Main.g_StringDataTable.GetStringDressCode((int)AuditionSub.m_jsonMainData.GetField("dressCode").n));
		
		m_ObjVoteNum = parentObj.transform.FindChild("Choice_Time/VoteValue").gameObject.GetComponent<SpriteText>();
		m_ObjVoteRefillTime = parentObj.transform.FindChild("Choice_Time/TimeValue").gameObject.GetComponent<SpriteText>();
		
		m_ObjGiftGauge = parentObj.transform.FindChild("Choice_Gift/Gauge_Choice").gameObject.GetComponent<UISlider>();
		// The gauge fraction is VoteGift divided by VOTEGIFT_MAX_NUM, with 1.0f keeping the
		// division in floating point; for example, 3 gifts of a maximum of 10 give 0.3.
		m_ObjGiftGauge.Value = m_ObjGiftGauge.defaultValue = 1.0f / SaveData.VOTEGIFT_MAX_NUM * Main.MySaveData.VoteGift;
		
		// Saved so the refill timer can get its color back after it turns red at FULL.
		m_colorRefillTimeOrigin = m_ObjVoteRefillTime.Color;
		
		Vector3 voteBtnParentPos = Vector3.zero;
		int idx=0;
		
		#region 선택 버튼
		idx = 0;
		m_ObjChoiceBtns[idx] = parentObj.transform.FindChild("BTN_Choice_Normal_Left").gameObject.GetComponent<UIRadioBtn>();
		
		m_ObjChoiceBtns[idx].Value = false;
		// Data holds the side index, which pressChoiceBtn reads back to decide which side was
		// chosen.
		m_ObjChoiceBtns[idx].Data = idx;
		m_ObjChoiceBtns[idx].SetValueChangedDelegate(pressChoiceBtn);
		m_ObjChoiceBtns[idx].gameObject.SetActiveRecursively(false);
		
		// The "chosen" overlay is cloned from a prefab, placed over the choice button and hidden
		// until Update shows it.
		m_ObjChoicedBtns[idx] = (UIRadioBtn)UIRadioBtn.Instantiate(m_RootMng.g_ButtonVoteChoiceds[idx]);
		m_ObjChoicedBtns[idx].gameObject.SetActiveRecursively(false);
		m_ObjChoicedBtns[idx].transform.position = m_ObjChoiceBtns[idx].transform.position;
		#endregion
		
		#region 선택 완료 버튼(안보임)
		idx = 1;
		m_ObjChoiceBtns[idx] = parentObj.transform.FindChild("BTN_Choice_Normal_Right").gameObject.GetComponent<UIRadioBtn>();
		
		m_ObjChoiceBtns[idx].Value = false;
		m_ObjChoiceBtns[idx].Data = idx;
		m_ObjChoiceBtns[idx].SetValueChangedDelegate(pressChoiceBtn);
		m_ObjChoiceBtns[idx].gameObject.SetActiveRecursively(false);
		
		m_ObjChoicedBtns[idx] = (UIRadioBtn)UIRadioBtn.Instantiate(m_RootMng.g_ButtonVoteChoiceds[idx]);
		m_ObjChoicedBtns[idx].gameObject.SetActiveRecursively(false);
		m_ObjChoicedBtns[idx].transform.position = m_ObjChoiceBtns[idx].transform.position;
		#endregion
		
		parentObj = m_RootMng.g_objVoteUIs[1];
		idx = 0;
		//좌든 우든 중앙을 기점으로 서로 거울대칭임
		m_ObjHubNames[idx] = parentObj.transform.FindChild("HubName01/TEXT_HubName").gameObject.GetComponent<SpriteText>();
		
		parentObj = m_RootMng.g_objVoteUIs[2];
		idx = 1;
		//좌든 우든 중앙을 기점으로 서로 거울대칭임
		m_ObjHubNames[idx] = parentObj.transform.FindChild("HubName02/TEXT_HubName").gameObject.GetComponent<SpriteText>();
		
		#region 캐릭터
		for(int i=0; i<2; ++i)
		{
			AuditionSub.CharSide nSide = (AuditionSub.CharSide)i;
			
			Character character = Main.g_MyCharacter;
			//좌측 캐릭터는 여캐
			if((int)nSide == 0)
				character = new Character(EnumList.Gender.Girl, true);

			m_RootMng.InitChracterControl(character, nSide);
			m_RootMng.m_Animator.InitAni(character, nSide);
	
			m_RootMng.g_Chars[(int)nSide] = character;
		}
		#endregion
		
		string auditionName = AuditionSub.GetAuditionName();
		// Saved vote records belong to one audition name; when a new audition starts, every
		// recorded hub uid is cleared.
		if(Main.MySaveData.VoteRecordAuditionName != auditionName)
		{
			Main.MySaveData.VoteRecordAuditionName = auditionName;
			for(int i=0; i<Main.MySaveData.VoteRecodeHubUIDs.Length; ++i)
				Main.MySaveData.VoteRecodeHubUIDs[i] = string.Empty;
		}
		
		StartEnterServer();
	}
	
	private void StartEnterServer()
	{
		//유저 데이터 리셋
		AuditionSub.s_nState = AuditionSub.NetState.NULL;
		
		for(int i=0; i<AuditionSub.m_jsonCharacterDatas.Length; ++i)
			AuditionSub.m_jsonCharacterDatas[i] = null;
		
		// With both slots nulled, CheckCharacterData marks side 0 as waiting before the request is
		// made.
		if(CheckCharacterData())
			RequestCharacterData();
	}

	private void pressChoiceBtn(IUIObject obj)
	{
		UIRadioBtn uiButton = (UIRadioBtn)obj;
		
		// Deselect events are ignored. With no votes left, a warning popup opens and nothing is
		// sent.
		if(uiButton.Value == false)
			return;
		
		if(0 == Main.MySaveData.Vote)
		{
			PopupTask.LoadPopup("POPUP_STR_WARNINGVOTE_OK");
			return;
		}
		int nSelectIdx = (int)uiButton.Data;
		
		m_nUserSelectIdx = nSelectIdx;
		
		for(int i=0; i<2; ++i)
		{
			AuditionCharacterAnimater.CharAniState eAniState = m_RootMng.m_Animator.GetAniState((AuditionSub.CharSide)i);
			
			// Voting stops at the first side whose animator is not waiting for user input.
			if((eAniState != AuditionCharacterAnimater.CharAniState.WaitUserInput))
				return;
			
			if(nSelectIdx != i)
			{
				// The side not chosen loses its data, so CheckCharacterData below marks it as the
				// side to fill next.
				AuditionSub.m_jsonCharacterDatas[i] = null;
				m_RootMng.m_Animator.ChangeAniState(AuditionCharacterAnimater.StateChangeEvent.UserUnSelect, (AuditionSub.CharSide)i);
			}
			else
				m_RootMng.m_Animator.ChangeAniState(AuditionCharacterAnimater.StateChangeEvent.UserSelect, (AuditionSub.CharSide)i);
		}
		
		//투표알림
		Main.MySaveData.Vote--;
		Main.MySaveData.VoteGift++;
		
		Main.MySaveData.SaveNormal();
		// The push delay is the time to the next refill plus one refill period for each further
		// vote still missing. For example, with 2 votes left, a maximum of 5, a 600 s period and
		// the next refill in 120 s, the delay is 120 + 600 × 2 = 1320 s.
		PopupTask.RegistLocalPush("PUSH_VOTEFULL", string.Empty, string.Empty, (long)(Main.MySaveData.VoteRefillTime - Main.GlobalTime).TotalSeconds + SaveData.VOTE_REFILL_TIME * (SaveData.VOTE_MAX_NUM - Main.MySaveData.Vote - 1));
		
		CheckCharacterData();
		
		VoteToServer((AuditionSub.CharSide)nSelectIdx);
	}
	
	private void VoteToServer(AuditionSub.CharSide nSide)
	{
		
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		// Sends the chosen side's hub uid, truncated to int; that side's data is kept non-null by
		// the loop above.
		json.AddField("voteHubUid", (int)AuditionSub.m_jsonCharacterDatas[(int)nSide].GetField("hubUid").n);
		
		NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Audition_Vote, json, NetworkMain.PopupVisible.Error, string.Empty);
	}
	
	/// <summary>
	/// On the first run, a saved record for the waiting side gives type 2 with that uid. With no
	/// record there, a record for the other side gives type 3 with that uid, and no record for
	/// either side gives type 1 with an empty target. After the first run, the request is type 3
	/// with the record of the side last chosen.
	/// </summary>
	public static void RequestCharacterData()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		
		int nReqeustType = 0;
		string strRequestHUBUID = string.Empty;
		
		//실제론 투표a -> 투표b순서인데 아래 코드에서는 투표b, a순서로 진행됨
		if(true == m_bFirstRun)
		{
			if(string.Empty == Main.MySaveData.VoteRecodeHubUIDs[(int)AuditionSub.m_nWaitDataSide])
			{
				//투표하지 않은 쪽이 있다면 while false형식으로, 모두 투표했다면 랜덤으로
				if(0 == (int)AuditionSub.m_nWaitDataSide)
				{
					if(string.Empty != Main.MySaveData.VoteRecodeHubUIDs[1])
					{
						nReqeustType = 3;
						strRequestHUBUID = Main.MySaveData.VoteRecodeHubUIDs[1];
					}
					else
					{
						nReqeustType = 1;
					}
				}
				else
				{
					if(string.Empty != Main.MySaveData.VoteRecodeHubUIDs[0])
					{
						nReqeustType = 3;
						strRequestHUBUID = Main.MySaveData.VoteRecodeHubUIDs[0];
					}
					else
					{
						nReqeustType = 1;
					}
				}
			}
			else
			{
				//투표값에 기록이 있다면 달라고 함
				nReqeustType = 2;
				strRequestHUBUID = Main.MySaveData.VoteRecodeHubUIDs[(int)AuditionSub.m_nWaitDataSide];
			}
			
		}
		else
		{
			//유저 인풋에 따라 리퀘스트
			nReqeustType = 3;
			strRequestHUBUID = Main.MySaveData.VoteRecodeHubUIDs[m_nUserSelectIdx];
		}
		
		json.AddField("type", nReqeustType);
		json.AddField("targetHubUid", strRequestHUBUID);
		
		NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Audition_NewPaticipant, json, NetworkMain.PopupVisible.Error, string.Empty);
	}
	
	#region AuditionMain Interface
	/// <summary>
	/// Marks the first side without data (side 0 before side 1) as the waiting side and sets the
	/// wait state. It returns false, leaving the state as it was, when both sides have data.
	/// </summary>
	public static bool CheckCharacterData()
	{
		for(int i=0; i<2; ++i)
		{
			if(AuditionSub.m_jsonCharacterDatas[i] == null)
			{
				AuditionSub.m_nWaitDataSide = (AuditionSub.CharSide)i;
				
				AuditionSub.s_nState = AuditionSub.NetState.WaitCharacterData;

				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// bChoiceBtnActive ends up true only when both sides wait for input and both have data.
	/// bChoiceBtnRight ends up true only when neither side waits for input. While a side is
	/// entering, its nickname is copied into its name label.
	/// </summary>
	public void Update()
	{
		bool bTwoCharActivate = true; //다 준비가 됐는지
		bool bChoiceBtnActive = true;
		bool bChoiceBtnRight = true;

		for(int i=0; i<2; ++i)
		{

			AuditionCharacterAnimater.CharAniState eAniState = m_RootMng.m_Animator.GetAniState((AuditionSub.CharSide)i);
			if(eAniState == AuditionCharacterAnimater.CharAniState.Entering)
				m_ObjHubNames[i].Text = AuditionSub.m_jsonCharacterDatas[i].GetField("hubNickname").str;
			
			if(eAniState != AuditionCharacterAnimater.CharAniState.WaitUserInput)
				bChoiceBtnActive = false;
			else
				bChoiceBtnRight = false;
			
			if(AuditionSub.m_jsonCharacterDatas[i] == null)
			{
				bTwoCharActivate = false;
				bChoiceBtnActive = false;
			}

		}

		//시간저장자료 써서 UI 그림
		double nSeconds = (Main.MySaveData.VoteRefillTime - Main.GlobalTime).TotalSeconds;
		// Both counts are padded to two digits; for example, 3 of 5 shows "03/05".
		m_ObjVoteNum.Text = string.Format("{0:00}/{1:00}", Main.MySaveData.Vote, SaveData.VOTE_MAX_NUM);
		if(Main.MySaveData.Vote < SaveData.VOTE_MAX_NUM)
		{
			m_ObjVoteRefillTime.SetColor(m_colorRefillTimeOrigin);
			// For example, 125.4 seconds left shows "02:05".
			m_ObjVoteRefillTime.Text = string.Format("{0:00}:{1:00}", (int)(nSeconds/60.0), (int)(nSeconds%60.0));
		}
		else
		{
			m_ObjVoteRefillTime.Text = "FULL";
			m_ObjVoteRefillTime.SetColor(new Color(1,0,0));
		}
		
		//선물 게이지
		m_ObjGiftGauge.Value = 1.0f/SaveData.VOTEGIFT_MAX_NUM * Main.MySaveData.VoteGift;
		foreach(SpriteText text in m_ObjGiftGauge.GetComponentsInChildren<SpriteText>(true))
		{
			if(text.name.IndexOf("ChoiceValue") == 0)
				text.Text = string.Format("{0}/{1}", Main.MySaveData.VoteGift, SaveData.VOTEGIFT_MAX_NUM);
		}
		// When the gauge is full and no sub-popup is open, the reward panel is opened and VoteGift
		// is reset to 0, so the panel does not open again on the next frame.
		if(1.0f <= m_ObjGiftGauge.Value && false == FriendInfoPopup.IsSubPopup)
		{
			GameObject panelObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Club/Friend_RewardPanel"));
			
			if(panelObj)
			{
				FriendInfoPopup.IsSubPopup = true;
				
				UIInteractivePanel panel = panelObj.GetComponent<UIInteractivePanel>();

				if(panel)
				{
					panel.Reveal();
				}
			}
			Main.MySaveData.VoteGift = 0;
		}

		// The choice buttons are shown or hidden by the readiness flag and cleared every frame.
		// While either side waits for input, all overlays are hidden; otherwise only the chosen
		// side's overlay is turned on.
		for(int i=0; i<2; ++i)
		{
			//선택 버튼들 출력
			m_ObjChoiceBtns[i].gameObject.SetActiveRecursively(bChoiceBtnActive);
			m_ObjChoiceBtns[i].Value = false;
			
			//선택 완료되면 선택지 표시
			if(false == bChoiceBtnRight)
			{
				//선택완료 버튼은 모두 숨김
				m_ObjChoicedBtns[i].gameObject.SetActiveRecursively(false);
			}
			else
			{
				//유저가 선택한것만 보임
				if(i == m_nUserSelectIdx)
				{
					//선택완료 버튼 유저가 선택한 것만 보여줌
					m_ObjChoicedBtns[i].gameObject.SetActiveRecursively(bChoiceBtnRight);
				}
			}
		}
		
		m_bEnableChoice = bChoiceBtnActive;
		
		//초기 진입에서 두명 다 입장한 경우 플래그 비활성
		if(true == m_bFirstRun && true == bTwoCharActivate)
		{
			// Once both characters have data on first entry, later requests follow the player's
			// choices.
			m_bFirstRun = false;
		}
	}
	#endregion
}
