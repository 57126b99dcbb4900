/*
 * Lists six club gifts with their coin price and heart value from the cash item table and lets the
 * player buy one for the current friend. A press first checks whether the gift would push the
 * lovely value past 10; if so, a confirmation popup opens instead, otherwise SendGift spends coin,
 * raises lovely, counts the gift mission, and logs to Flurry and GMS. Gift slots 0 to 5 map to
 * table indices 1 to 6 throughout.
 */
using UnityEngine;

public class FriendGiftPopup : MonoBehaviour
{
	public UIButton ButtonClose;
	
	public SpriteText[]		TextCashValue;
	public SpriteText[]		TextHeartValue;
	
	public SpriteText		TextMessage;
	
	/// <summary>
	/// Public and set before the over-limit check, so the chosen slot stays readable after the
	/// confirmation popup opens; -1 means none chosen yet.
	/// </summary>
	public int buyIndex = -1;
	

	void Start()
	{		
		// 고정 스트링 표시
		TextMessage.Text = Main.g_StringDataTable.GetStringData(1013);
		
		for(int i = 0; i < 6; i++)
		{
			TextCashValue[i].Text = Main.g_CashItemTable.GetClubGiftCashValue(i + 1).ToString();
			TextHeartValue[i].Text = Main.g_CashItemTable.GetClubGiftLoveMeter(i + 1).ToString();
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
	
	void PressButtonClose()
	{
		FriendInfoPopup.IsSubPopup = false;
		Destroy(gameObject);	
	}
	
	void PressGiftIndex(int index)
	{
		buyIndex = index;
		
        AudioManager.Play(EffectIndex.Index.BTN_Confirm);

		// Example: lovely 8 with a gift worth 3 gives 11, which is over 10, so the confirmation
		// popup opens; 7 plus 3 gives exactly 10 and buys directly.
		if(10 < Main.MySaveData.m_MyFriendData.m_nLovelyValue + Main.g_CashItemTable.GetClubGiftLoveMeter(index + 1))
		{
			PopupTask.LoadPopup("POPUP_STR_OVERLOVE_YESNO");
			return;
		}
		
		SendGift(index);
	}

	/// <summary>
	/// Only CoinChange and HeartChange read a balance, and SendGift calls this after both have
	/// already changed; any other action logs 0.
	/// </summary>
	public void AddGMSLog(MyUtil.LogAction nAction, int nChangeValue, MyUtil.LogActionInfo nActionInfo, int nItemID)
	{
		int nLogBeforeValue = 0;
		int nLogAfterValue = 0;
		int nCurrentValue = 0;
		
		switch(nAction)
		{
			case MyUtil.LogAction.CoinChange:
			    nLogBeforeValue = (int)Main.MySaveData.Coin;
				break;
				
			case MyUtil.LogAction.HeartChange:
			    nLogBeforeValue = Main.MySaveData.m_MyFriendData.m_nLovelyValue;
				break;
		}
		
		nCurrentValue = nLogBeforeValue;
		nLogAfterValue = nLogBeforeValue - nChangeValue;
		
		MyUtil.AddGMSLogAndSave(nAction, nChangeValue, nLogAfterValue, nCurrentValue, nActionInfo, nItemID.ToString());
	}
	
	public void SendGift(int index)
	{
		// 일단 사용 대상이 코인인듯하니.. 코인으로 처리하는게 우선일듯함.
		if(Main.MySaveData.SpendCoin((uint)Main.g_CashItemTable.GetClubGiftCashValue(index + 1), true))
		{
			// 카운트 증가
			Main.MySaveData.m_MyFriendData.IncreaseLovely((int)Main.g_CashItemTable.GetClubGiftLoveMeter(index + 1));
			// The lines after this still run because Unity's Destroy removes the object only at
			// end of frame.
			PressButtonClose();
			
			Main.MySaveData.SaveNormal();
			
			// 미션 클리어 조건 : 선물하기 ♡ 또는 ♥ 보상
			Main.MySaveData.m_MissionData.m_nPresentGiftCount++;
			Main.MySaveData.SaveMission();
			
			SendFlurryEvent_Gift(index + 1);
		
			// 코인 로그 : 코인 구입
			AddGMSLog(MyUtil.LogAction.CoinChange, -(int)Main.g_CashItemTable.GetClubGiftCashValue(index + 1), MyUtil.LogActionInfo.BuyGift, (index + 1));
			// 하트 로그 : 하트 증가
			AddGMSLog(MyUtil.LogAction.HeartChange, (int)Main.g_CashItemTable.GetClubGiftLoveMeter(index + 1), MyUtil.LogActionInfo.BuyGift, (index + 1));
		}
	}
	
	void SendFlurryEvent_Gift(int index)
	{
		string strEvent		= "Game_GivePresent";
		string strParameter = "Count";
		// The gift name is looked up through its name index in the string table; a second event
		// carries the numeric table index.
		string strText_1	= Main.g_StringDataTable.GetStringData(Main.g_CashItemTable.GetClubGiftNameIndex(index));
		
		ModulePlugin.g_flurry.logEvent(strEvent, strParameter, strText_1);
		ModulePlugin.g_flurry.logEvent(strEvent, strParameter + "_ID", index.ToString());
	}
	
	void PressGift0()
	{
		PressGiftIndex(0);
	}
	
	void PressGift1()
	{	
		PressGiftIndex(1);
	}
	
	void PressGift2()
	{		
		PressGiftIndex(2);
	}
	
	void PressGift3()
	{		
		PressGiftIndex(3);
	}
	
	void PressGift4()
	{		
		PressGiftIndex(4);
	}
	
	void PressGift5()
	{		
		PressGiftIndex(5);
	}
}
