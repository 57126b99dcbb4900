/*
 * Shows the daily bonus panel and grants the day's reward when the panel starts. Start advances a
 * seven-day streak counter kept in save data, fills the panel's seven day slots with icons and
 * amounts up to the current day, applies and saves that day's reward, and marks the popup as open.
 * Closing, by the button or by Escape, clears the popup flag and destroys the panel. It may then
 * open a cash shop event notice while that event's end time has not passed.
 */
using UnityEngine;

public class DailyReward : MonoBehaviour {
	private	void	Start()
	{
		setVisible(true);

		DailyBonusData	kData = new	DailyBonusData();
		uint nRewardInfo	= 1;
		int i = 1;
		

		// The stored date plus one day is compared with today. With a last date of Monday, Tuesday
		// keeps the streak (Tuesday is not before Tuesday), while Wednesday resets it to 1.
		if( Main.MySaveData.m_DailyRewardRefillTime.AddDays(1) < Main.GlobalTime.Date)
		{
			Main.MySaveData.m_nDailyRewardCount = 1;
		}
		else
		{
			Main.MySaveData.m_nDailyRewardCount++;
			// Day 8 wraps back to day 1, so the count stays within the seven table entries.
			if(Main.MySaveData.m_nDailyRewardCount > 7)
			{
				Main.MySaveData.m_nDailyRewardCount = 1 ;
			}		
		}
		nRewardInfo = Main.MySaveData.m_nDailyRewardCount;

		
		// Only the date part is stored, so the next comparison works in whole days.
		Main.MySaveData.m_DailyRewardRefillTime = Main.GlobalTime.Date;


		ButtonClose.SetValueChangedDelegate(new EZValueChangedDelegate(PressClose));
		
		string strObjName;
		strObjName = string.Format("/DeilyBonusPanel(Clone)/TEXT_Title");
		SpriteText pkSpriteText= GameObject.Find(strObjName).GetComponent<SpriteText>();
		pkSpriteText.text = Main.g_StringDataTable.GetStringData(1014);
		
		
	
		// Clears the value text of all seven days first, so days past the current one show no
		// amount.
		for(i=1;i<8;i++)
		{
			strObjName = string.Format("/DeilyBonusPanel(Clone)/TEXT_{0}day/{0}dayValue", i);
			pkSpriteText= GameObject.Find(strObjName).GetComponent<SpriteText>();
			pkSpriteText.text = "";	
			
		}

		
	
		// Fills days 1 through the current count. Each pass reloads kData, so after the loop it
		// holds the current day's entry.
		for(i=1; i<=nRewardInfo; i++)
		{
			GameObject kIcon = null;
			Main.g_DailyBonusDataTable.LookupData((ushort)i, ref kData);
			
			if (kData.m_nType == EnumList.RewardType.CASH)
			{
				kIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/DeilyBonus/icon_RewardCash"));
			}
			if (kData.m_nType == EnumList.RewardType.COIN)
            {
                kIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/DeilyBonus/icon_RewardCoin"));
            }
            if (kData.m_nType == EnumList.RewardType.ENERGY)
            {
                kIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/DeilyBonus/icon_RewardEnergy"));
            }
            if (kData.m_nType == EnumList.RewardType.CLOSET_SIZE)
            {
                kIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/DeilyBonus/icon_RewardCloset"));
            }
			
			
			strObjName = string.Format("/DeilyBonusPanel(Clone)/TEXT_{0}day", i);
			GameObject TextBase = GameObject.Find(strObjName);
			
			// Only the current day gets the check mark.
			if(i == nRewardInfo)
			{
				GameObject checkMark = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/DeilyBonus/icon_Reward_Check"));
				checkMark.transform.parent = TextBase.transform;
				checkMark.transform.localPosition = checkMark.transform.localPosition + TextBase.transform.localPosition;				
			}
			
			kIcon.transform.parent = TextBase.transform;
			kIcon.transform.localPosition = kIcon.transform.localPosition + TextBase.transform.localPosition;				
			
			string str = string.Format("{0}", kData.m_nValue);
			strObjName = string.Format("/DeilyBonusPanel(Clone)/TEXT_{0}day/{0}dayValue", i);
			pkSpriteText= GameObject.Find(strObjName).GetComponent<SpriteText>();
			pkSpriteText.Text = str;
		}
		
		
 	
		// Because kData was last loaded for the current day, only that day's reward is granted
		// before saving.
		Main.MySaveData.ApplyReward(kData.m_nType,(int)kData.m_nValue);
		Main.MySaveData.SaveAll();
		
		ModulePlugin.ShowProgressIndicator(false);

		ModulePlugin.ShowChartboost (); 
	}
	
	private void	OnDestroy()
	{
		
	}
	
	void Update()
	{
		OnPressBackKey();
	}
	
	void OnPressBackKey()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			PressClose(null);
		}
		
	}
	
	/// <summary>
	/// Clears the popup flag before destroying the panel. The event popup call still runs here,
	/// since Unity defers the destroy to the end of the frame.
	/// </summary>
	void PressClose(IUIObject obj) 
	{
		PopupTask.g_IsPopupOpened = false;
		GameObject.Destroy(gameObject);
		
		PopupCashShopEvent();
	}
	
	/// <summary>
	/// True brings the panel to the front and marks a popup open. False only moves it off screen.
	/// </summary>
	void setVisible(bool isVisible)
	{
		if(isVisible)
		{
			PopupTask.g_IsPopupOpened = true;
			transform.position = new Vector3(0.0f,0.0f,-6.0f);
		}
		else
		{
			transform.position = new Vector3(0.0f,1280.0f,0.01f);
		}
	}

	public UIButton ButtonClose;
	
	void PopupCashShopEvent()
	{
		JSONObject ShopEventInfo = Main.MySaveData.m_EventSaveData.m_Json.GetField("CashShopEvent");
		System.DateTime endTime = System.DateTime.Parse( ShopEventInfo.GetField("dateEndOfEvent").str);

		// No notice is shown once the event's end time has passed.
		if(Main.GlobalTime > endTime)
			return ;	
		
		string	language=string.Empty;
		// Picks the tag matched against each entry's lang field. Any unlisted language uses ENG.
		switch(Main.MySaveData.m_LangCode)
		{
		case EnumList.LangCode.KOREAN:
			language = "KOR";
			break;
		case EnumList.LangCode.JAPANESE:
			language = "JPN";
			break;
		case EnumList.LangCode.CHINESE_S:
			language = "CHS";
			break;
		case EnumList.LangCode.CHINESE_T:
			language = "CHT";
			break;
		default:
			language = "ENG";
			break;
		}
		
		
		string	strPopup = string.Empty;
		foreach(JSONObject infos in ShopEventInfo.GetField("info").list)
		{
			
			if(language == infos.GetField("lang").str)
			{
				strPopup = MyUtil.AdjustHexIncludeString(infos.GetField("notice").str);
				// The remaining time is shown as hours, minutes and days. For example, 1 day 3 h 5
				// min left gives 03H05M(1Day).
				System.TimeSpan timeDifr = endTime - Main.GlobalTime;
				strPopup = Main.g_StringDataTable.GetStringData(161) + ":"
					+ string.Format("{0:00}H{1:00}M({2}Day)",timeDifr.Hours, timeDifr.Minutes, timeDifr.Days)
					+"\n\n" +  strPopup;
				break;
			}			
		}

		// The notice is skipped during the tutorial. With no matching language entry, the popup
		// text is empty.
		if(!Main.g_MissionCheck.CheckInTutorial())
			PopupTask.LoadPopup("POPUP_STR_SPECIALEVENT_GOSTAY",strPopup);	
	}
}
