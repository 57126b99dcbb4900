/*
 * Shows three date options for the current club friend, prices them from the friend's level
 * against the player's level, and on a button press checks club style, charges coin or cash,
 * raises mood and loads a date scene. Start fills nNeedClubStyle and nCostValue once, and
 * PressDateIndex reads the same arrays, so the prices shown are the prices charged. Closing by
 * button, by back key or by starting a date all go through Destroy, which clears
 * FriendInfoPopup.IsSubPopup so the parent info popup resumes.
 */
using UnityEngine;
using System;

public class FriendDatePopup : MonoBehaviour
{
	public UIButton ButtonClose;
	
	public SpriteText[]		TextNeedStyle;
	public SpriteText[]		TextCostValue;

	public SpriteText		TextMessage;
	
	/// <summary>
	/// Per-option style thresholds and prices, indexed 0 to 2 to match the TextNeedStyle and
	/// TextCostValue arrays and the PressDate0 to PressDate2 handlers.
	/// </summary>
	private int[]	nNeedClubStyle	= new int[3];
	private int[]	nCostValue		= new int[3];
	
	private readonly int STATIC_STRING_MESSAGE = 1007;
	
	void Start()
	{
		// 타이틀 스트링테이블에서 가져오기
		foreach(SpriteText objSpriteText in gameObject.GetComponentsInChildren<SpriteText>(true))
		{				
			// The search includes inactive children, so the title label is set even if it starts
			// hidden.
			if(objSpriteText.name == "TEXT_Date_Title")				
				objSpriteText.Text = Main.g_StringDataTable.GetStringData(1000);
		}
		
		// 고정 스트링 표시
		TextMessage.Text = Main.g_StringDataTable.GetStringData(STATIC_STRING_MESSAGE);
		
		// 필요 클럽의상수치 표시
		ClubNPCData npcdata = new ClubNPCData();
		Main.g_ClubNPCDataTable.LookupData(Main.MySaveData.m_MyFriendData.DataIndex, ref npcdata);
		
		// Worked example with friend level 4 and player level 2: style needs are 24, 28 and 32,
		// and prices are (60 + 10) × 10 = 700, then 700 × 1.5 = 1050, then 700 / 8 = 87 with
		// integer division.
		for(int i = 0; i < 3; i++)
		{
			int nMulLevel = (int)(npcdata.m_nLevel - Main.MySaveData.GetMyLevel());
			
			// A player at or above the friend's level pays no level surcharge.
			if(0 > nMulLevel)
				nMulLevel = 0;

			nNeedClubStyle[i] = (int)npcdata.m_nLevel * (6 + i);
			
			// Options 1 and 2 are derived from nCostValue[0], so index 0 must be filled first,
			// which the ascending loop ensures.
			if(i == 0)
				nCostValue[i] = (int)((npcdata.m_nLevel * 15) + (nMulLevel * 5)) * 10;
			else if(i == 1)
				nCostValue[i] = (int)((float)nCostValue[0] * 1.5f);
			else if(i == 2)
				nCostValue[i] = nCostValue[0] / 8;
			
			TextNeedStyle[i].Text	= nNeedClubStyle[i].ToString();	
			TextCostValue[i].Text	= nCostValue[i].ToString();						
		}
	}
	
	void Update()
	{
		OnPressBackKey();
	}
	
	void OnPressBackKey()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			PressButtonClose();
		}
	}
	
	// 메모리 제거
	void Destroy()
	{
		FriendInfoPopup.IsSubPopup = false;
		Destroy(gameObject);
	}
	
	void PressButtonClose()
	{
		Destroy();	
	}
	
	/// <summary>
	/// Only CashChange and CoinChange read a balance; any other action logs 0 as both the before
	/// and the current value. The balance is read when this runs, which in PressDateIndex is after
	/// the spend.
	/// </summary>
	public void AddGMSLog(MyUtil.LogAction nAction, int nChangeValue, int nItemID)
	{
		int nLogBeforeValue = 0;
		int nLogAfterValue = 0;
		int nCurrentValue = 0;
		
		MyUtil.LogActionInfo nActionInfo = MyUtil.LogActionInfo.BuyDate;

		switch(nAction)
		{
			case MyUtil.LogAction.CashChange:
			    nLogBeforeValue = (int)Main.MySaveData.Cash;
				break;
				
			case MyUtil.LogAction.CoinChange:
			    nLogBeforeValue = (int)Main.MySaveData.Coin;
				break;
		}
		
		nCurrentValue = nLogBeforeValue;
		nLogAfterValue = nLogBeforeValue - nChangeValue;
		
		MyUtil.AddGMSLogAndSave(nAction, nChangeValue, nLogAfterValue, nCurrentValue, nActionInfo, nItemID.ToString());
	}
	
	void PressDateIndex(int index)
	{
		uint nStyleValueFromItemList = Main.g_ItemDataTable.GetStylePointFromItemList(Main.g_MyCharacter.m_nCurItemIndex, EnumList.StyleType.ClubStyle);
		AudioManager.Play(EffectIndex.Index.BTN_Confirm);
		
		// The style total comes from the currently worn items; when it is short, the dress room is
		// told to open on club style and a popup sends the player there.
		if(nStyleValueFromItemList >= nNeedClubStyle[index])
		{
			if(index == 2) // 주말플러팅은 캐시로 처리
			{
				// Option 2 is paid in cash and adds 100 mood capped at 100, so it always fills the
				// gauge; if the spend fails nothing changes and the popup stays open.
				if(Main.MySaveData.SpendCash((uint)(nCostValue[index]), true))
				{
					// 카운트 증가 : 여자친구의 무드 게이지를 채워준다.
					Main.MySaveData.m_MyFriendData.m_nMoodValue = (ushort)Math.Min(Main.MySaveData.m_MyFriendData.m_nMoodValue + (10 * 10), 100);
					Main.MySaveData.SaveNormal();
					
					// GoEvent schedules this popup's removal, but Unity's Destroy takes effect
					// only at end of frame, so the mission count and log below still run.
					GoEvent(index);
					
					// 무드게이지 증가 액션 : 데이트 횟수
					Main.MySaveData.m_MissionData.m_nDateCount++;
					Main.MySaveData.SaveMission();
					
					// 캐시 로그 : 캐시 구입
					AddGMSLog(MyUtil.LogAction.CashChange, -nCostValue[index], index);
				}
			}
			else
			{
				// Options 0 and 1 are paid in coin and add 20 or 30 mood, capped at 100.
				if(Main.MySaveData.SpendCoin((uint)(nCostValue[index]), true))
				{
					// 카운트 증가 : 여자친구의 무드 게이지를 채워준다.
					Main.MySaveData.m_MyFriendData.m_nMoodValue = (ushort)Math.Min(Main.MySaveData.m_MyFriendData.m_nMoodValue + 20 + index * 10, 100);
					Main.MySaveData.SaveNormal();
					
					GoEvent(index);
					
					// 무드게이지 증가 액션 : 데이트 횟수
					Main.MySaveData.m_MissionData.m_nDateCount++;
					Main.MySaveData.SaveMission();
					
					// 코인 로그 : 코인 구입
					AddGMSLog(MyUtil.LogAction.CoinChange, -nCostValue[index], index);
				}
			}
		}
		else
		{
			ViewDressRoom.g_CurStyleTypeWillGo = EnumList.StyleType.ClubStyle;
			PopupTask.LoadPopup("POPUP_STR_NOTENOUGHSTYLE_GOSTAY");
		}
	}
	
	void GoEvent(int index)
	{
		// Clears IsSubPopup and schedules this popup's removal before the scene transition starts.
		Destroy();
		
		string[] strDate = new string[3] { "Dinner", "Movies", "Vacation" };
		
		// Random.Range with ints excludes the upper bound, so the suffix is 1 or 2, giving for
		// example TOPTALENT_Scene_Date_Movies2 for index 1.
		string strSceneName = "TOPTALENT_Scene_Date_" + strDate[index] + UnityEngine.Random.Range(1, 3).ToString();
		
			// 이벤트 성공 시 로딩 연출시 하얗게 변하는 현상이 발생해서 로딩연출이 끝난후 씬 진입하도록 함
		LoadTransition.Load(strSceneName, 0.5f, null, new Color(1.0f,1.0f,1.0f), false);
	}
	
	void PressDate0()
	{
		PressDateIndex(0);
	}
	
	void PressDate1()
	{	
		PressDateIndex(1);
	}
	
	void PressDate2()
	{		
		PressDateIndex(2);
	}
}
