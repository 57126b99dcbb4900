/*
 * Runs the friend info screen: Start reads the friend's NPC and name data, fills labels and
 * skills, and moves the friend's street character onto a viewpoint drawn by its own camera. Every
 * frame, Update redraws the dating timer, the kiss and chat cooldowns, the heart icons, the reward
 * markers and the mood slider, and opens the reward panel once lovely reaches 10. The static
 * IsSubPopup flag is shared with the date, gift and confirm popups, which set it on open and clear
 * it on close; while it is true, the character camera is hidden, Escape is ignored here and no
 * reward panel opens. DestroyPanel returns the character to its street point before destroying the
 * panels.
 */
using UnityEngine;
using System;

public class FriendInfoPopup : MonoBehaviour
{
	public GameObject ObjBackPanel;
	public GameObject ObjMainPanel;
	public GameObject ObjCharacterView;
	public GameObject ObjCharacterViewPoint;	
	
	public UIButton ButtonClose;
	
	public SpriteText TextLevel;
	public SpriteText TextName;
	
	public SpriteText TextDatingTime;
	public SpriteText TextKissRefillTime;
	public SpriteText TextChatRefillTime;
	
	/// <summary>
	/// Original label colors, saved in Start so a ready label can switch back from the red
	/// countdown color.
	/// </summary>
	private Color TextKissRefillTimeColor;
	private Color TextChatRefillTimeColor;
	private ClubNPCData		m_NPCData = new ClubNPCData();
	private ClubNPCNameData m_NPCName = new ClubNPCNameData();
	
	public GameObject ObjHeartPanel;
	public GameObject ObjGiftPanel;
	public UISlider SliderMood;
	
	public GameObject ObjEmoticonKiss;
	public GameObject ObjEmoticonChat;
	
	public GameObject[] ObjRewardCount;
	
	public string strCharacterAnimation;
	/// <summary>
	/// IsPopup is true from Start until OnDestroy; IsSubPopup is true while a child popup opened
	/// from this screen is showing.
	/// </summary>
	public static bool IsPopup = false;
	public static bool IsSubPopup = false;
	
	public SpriteText strDate, strMood;
	
	private Camera CameraCharacterView;
	
	void Start()
	{
		IsPopup = true;
		
		// 고정된 스트링 셋팅		
		strDate.Text = Main.g_StringDataTable.GetStringData(151);
		strMood.Text = Main.g_StringDataTable.GetStringData(152);
		
		TextKissRefillTimeColor = TextKissRefillTime.Color;
		TextChatRefillTimeColor = TextChatRefillTime.Color;
		
		Main.g_ClubNPCDataTable.LookupData(Main.MySaveData.m_MyFriendData.DataIndex, ref m_NPCData);
		Main.g_ClubNPCNameTable.LookupData((int)Main.MySaveData.m_MyFriendData.m_nNameIndex, ref m_NPCName);
		
		TextLevel.Text = m_NPCData.m_nLevel.ToString();
		TextName.Text = m_NPCName.m_strName;
		
		FriendSkillInfo cs = ObjMainPanel.GetComponent<FriendSkillInfo>();
		cs.SetData(m_NPCData, true);
		
		StreetMain.ReopenFriendInfoPopup = false;
		
		ObjEmoticonKiss.SetActiveRecursively(false);
		ObjEmoticonChat.SetActiveRecursively(false);
		
		// Must be fetched in Start because Update reads this camera's active flag every frame.
		CameraCharacterView = ObjCharacterView.GetComponent<Camera>();
		
		SetCharacterView();	
	}
	
	void HideCharacterView()
	{
		if (CameraCharacterView.active)
			CameraCharacterView.active = false;
	}
	
    void Update()
    {
		// The character view has its own camera, so it is turned off whenever another popup covers
		// this one and turned back on afterwards.
		if(IsSubPopup || PopupTask.g_IsPopupOpened)
		{	
			HideCharacterView();
		}
		else
		{
			if (!CameraCharacterView.active)
				CameraCharacterView.active = true;
		}
		
        TimeSpan SinceTimeSpan = Main.GlobalTime - Main.MySaveData.m_MyFriendData.m_DatingTime;
        TextDatingTime.Text = string.Format("{0:00}:{1:00}:{2:00}", 
											SinceTimeSpan.Hours, 
											SinceTimeSpan.Minutes, 
											SinceTimeSpan.Seconds);
		
		// Hours wraps at 24, so whole days are appended separately: 1 day, 2 hours and 5 minutes
		// shows as 02:05:00 (1Day).
		if(SinceTimeSpan.Days > 0)
		{
			TextDatingTime.Text += string.Format(" ({0}Day)", SinceTimeSpan.Days);
		}
		
		// Once the cooldown has passed, the label shows the Kiss button text in its saved color;
		// before that it shows the remaining time in red.
		if(Main.GlobalTime >= Main.MySaveData.m_MyFriendData.m_KissTime)
		{
			TextKissRefillTime.SetColor(TextKissRefillTimeColor);
			
			TextKissRefillTime.Text = Main.g_StringDataTable.GetStringData((int)FriendSkillInfo.BUTTON_NAME_ID.KISS);
		}
		else
		{
			TextKissRefillTime.SetColor(new Color(1f, 0f, 0f));
			
			TimeSpan kissRemainTimeSpan = Main.MySaveData.m_MyFriendData.m_KissTime - Main.GlobalTime;
	        TextKissRefillTime.Text = string.Format("{0:00}:{1:00}:{2:00}", 
											kissRemainTimeSpan.Hours, 
											kissRemainTimeSpan.Minutes, 
											kissRemainTimeSpan.Seconds);
		}
		
		if(Main.GlobalTime >= Main.MySaveData.m_MyFriendData.m_ChatTime)
		{
			TextChatRefillTime.SetColor(TextChatRefillTimeColor);
			TextChatRefillTime.Text = Main.g_StringDataTable.GetStringData((int)FriendSkillInfo.BUTTON_NAME_ID.CHAT);
		}
		else
		{
			TextChatRefillTime.SetColor(new Color(1f, 0f, 0f));
			
			TimeSpan chatRemainTimeSpan = Main.MySaveData.m_MyFriendData.m_ChatTime - Main.GlobalTime;
	        TextChatRefillTime.Text = string.Format("{0:00}:{1:00}:{2:00}", 
											chatRemainTimeSpan.Hours, 
											chatRemainTimeSpan.Minutes, 
											chatRemainTimeSpan.Seconds);
		}
		
		Transform heartParent = ObjHeartPanel.GetComponent<Transform>();
		foreach (Transform child in heartParent) 
		{
			// Heart children must be named with five leading characters followed by an integer, or
			// int.Parse throws; child N is shown when N - 1 is below lovely, so lovely 3 shows
			// hearts 1 to 3.
			int childHeartIndex = int.Parse(child.gameObject.name.Substring(5));
			
			if(childHeartIndex-1  < Main.MySaveData.m_MyFriendData.m_nLovelyValue)
			{
				if(child.gameObject.active == false)
					child.gameObject.active = true;
			}
			else
			{
				if(child.gameObject.active == true)
					child.gameObject.active = false;
			}
		}
		
		// Markers are only ever switched on here, one per reward already taken; m_byGetRewardCount
		// must not exceed the length of ObjRewardCount.
		for(int nCount = 0; nCount < Main.MySaveData.m_MyFriendData.m_byGetRewardCount; nCount++)
		{
			if(ObjRewardCount[nCount].active == false)
				ObjRewardCount[nCount].SetActiveRecursively(true);
		}
		
		// Mood is on a 0 to 100 scale, so a mood of 45 puts the slider at 0.45.
		SliderMood.Value = Main.MySaveData.m_MyFriendData.m_nMoodValue / 100f;
		
		// When the friend buff is not active, the mood number is drawn in red.
		if(Main.MySaveData.IsFriendEnableBuff())
		{
			SliderMood.Text = string.Format("{0}/{1}", Main.MySaveData.m_MyFriendData.m_nMoodValue, 100);
		}
		else
		{
			SliderMood.Text = string.Format("[#FF0000]{0}[#FFFFFF]/{1}", Main.MySaveData.m_MyFriendData.m_nMoodValue, 100);
		}
		
		///////////// 레벨별 보상 가능시 팝업 출력
		if(!IsSubPopup && !PopupTask.g_IsPopupOpened && Main.MySaveData.m_MyFriendData.m_byGetRewardCount < 3 && Main.MySaveData.m_MyFriendData.m_nLovelyValue >= 10)
		{
			GameObject ObjRewardPanel = Instantiate(Resources.Load("Prefabs/Club/Friend_RewardPanel")) as GameObject;

			if(ObjRewardPanel)
			{
				// At most three rewards are offered; OpenSubPopup sets IsSubPopup, so this check
				// fails on the next frame and the panel is created only once.
				OpenSubPopup();
		
				UIInteractivePanel rewardPanel = ObjRewardPanel.GetComponent<UIInteractivePanel>();
				
				if(rewardPanel)
					rewardPanel.Reveal();
			}
		}
		
		OnPressBackKey();
    }
	
	void OnPressBackKey()
	{
		// Ignored while a child popup is open, since each child popup handles Escape itself.
		if(!IsSubPopup && Input.GetKeyUp(KeyCode.Escape))
		{
			UIInteractivePanel ObjectPopupPanel = ObjMainPanel.GetComponent<UIInteractivePanel>();
			// The panel's controls are disabled before teardown.
			ObjectPopupPanel.controlIsEnabled = false;
			PressButtonClose();
		}
	}
	
	void SetCharacterView()
	{
        // Relies on a scene object named ScriptObject_Street that carries StreetMain; the friend
        // character is reparented so it renders at this popup's viewpoint.
        StreetMain streetMain = GameObject.Find("ScriptObject_Street").GetComponent<StreetMain>();

		Character ch = streetMain.GetMyFriendCharacter();
		
		ch.m_ObjCharacter.transform.parent = ObjCharacterViewPoint.transform;
		ch.m_ObjCharacter.transform.position = ObjCharacterViewPoint.transform.position;
		ch.m_ObjCharacter.transform.rotation = ObjCharacterViewPoint.transform.rotation;
		
		ch.m_ObjCharacter.animation.Play(strCharacterAnimation);
	}
	
	void EndCharacterView()
	{
        StreetMain streetMain = GameObject.Find("ScriptObject_Street").GetComponent<StreetMain>();

		Character ch = streetMain.GetMyFriendCharacter();
		// Puts the character back under the street point so it survives when this popup's objects
		// are destroyed.
		ch.m_ObjCharacter.transform.parent = streetMain.characterMyBoyPointObj.transform;
		ch.m_ObjCharacter.transform.position = streetMain.characterMyBoyPointObj.transform.position;
		ch.m_ObjCharacter.transform.rotation = streetMain.characterMyBoyPointObj.transform.rotation;
	}
	
	void PressButtonKiss()
	{
		// Kiss is allowed once per 90 minutes: it plays the kiss animation and queues the idle
		// one, adds 1 lovely, and counts toward the kiss mission.
		if(Main.GlobalTime >= Main.MySaveData.m_MyFriendData.m_KissTime)
		{
			AudioManager.Play(EffectIndex.Index.Kiss);
			
	        StreetMain streetMain = GameObject.Find("ScriptObject_Street").GetComponent<StreetMain>();
			Character ch = streetMain.GetMyFriendCharacter();
			ch.m_ObjCharacter.animation.Play("NPC_kiss01");
			ch.m_ObjCharacter.animation.CrossFadeQueued(strCharacterAnimation);
			
			HideEmoticonChat();
			ObjEmoticonKiss.SetActiveRecursively(true);
			// Cancelling first restarts the 3-second timer when kiss is pressed again while the
			// emoticon is still showing.
			CancelInvoke("HideEmoticonKiss");
			Invoke("HideEmoticonKiss", 3);
			
			Main.MySaveData.m_MyFriendData.IncreaseLovely(1);
			
			// The local push registered below uses 5400, which equals 90 × 60, matching this
			// 90-minute cooldown.
			Main.MySaveData.m_MyFriendData.m_KissTime = Main.GlobalTime.AddMinutes(90);
			Main.MySaveData.SaveNormal();
			
			// 미션 클리어 조건 : 키스하기
			Main.MySaveData.m_MissionData.m_nKissCount++;
			Main.MySaveData.SaveMission();
			
			// 키스 등록
			PopupTask.RegistLocalPush("PUSH_KISS", string.Empty, string.Empty, 5400L);
			
			// GMS 로깅
			MyUtil.AddGMSLogAndSave(MyUtil.LogAction.HeartChange, 1, Main.MySaveData.m_MyFriendData.m_nLovelyValue - 1, Main.MySaveData.m_MyFriendData.m_nLovelyValue, MyUtil.LogActionInfo.Kiss, string.Empty);
		}
	}

	public static void CancelKiss()
	{
		// Setting the time 90 minutes in the past makes kiss usable at once, since every check
		// compares GlobalTime >= m_KissTime.
		Main.MySaveData.m_MyFriendData.m_KissTime = Main.GlobalTime.AddMinutes(-90);

		// Kiss Cancel
		PopupTask.UnRegistLocalPush("PUSH_KISS", string.Empty, string.Empty);
	}

	void PressButtonChat()
	{
		// Chat has a 30-minute cooldown and adds 5 mood; unlike kiss, it registers no push and
		// counts no mission.
		if(Main.GlobalTime >= Main.MySaveData.m_MyFriendData.m_ChatTime)
		{
			AudioManager.Play(EffectIndex.Index.Talk);

	        StreetMain streetMain = GameObject.Find("ScriptObject_Street").GetComponent<StreetMain>();
			Character ch = streetMain.GetMyFriendCharacter();
			ch.m_ObjCharacter.animation.Play("NPC_chat01");
			ch.m_ObjCharacter.animation.CrossFadeQueued(strCharacterAnimation);
			
			HideEmoticonKiss();
			ObjEmoticonChat.SetActiveRecursively(true);
			CancelInvoke("HideEmoticonChat");
			Invoke("HideEmoticonChat", 3);
			
			Main.MySaveData.m_MyFriendData.IncreaseMood(5);
			
			Main.MySaveData.m_MyFriendData.m_ChatTime = Main.GlobalTime.AddMinutes(30);
			Main.MySaveData.SaveNormal();
		}
	}
	
	void OpenSubPopup()
	{
		IsSubPopup = true;
		
		// Hides the camera at once instead of waiting for the next Update.
		HideCharacterView();
	}
	
	void PressButtonGift()
	{
		// Gifts are refused after three rewards, the same limit that stops the reward panel in
		// Update.
		if(Main.MySaveData.m_MyFriendData.m_byGetRewardCount >= 3)
		{
			PopupTask.LoadPopup("POPUP_STR_USEDBOYFRIEND_GOSTAY");
			return;
		}
		
		OpenSubPopup();
        AudioManager.Play(EffectIndex.Index.BTN_Common);
		Instantiate(Resources.Load("Prefabs/Club/Friend_GiftShopPanel"));
	}
	
	void PressButtonDate()
	{
		OpenSubPopup();
        AudioManager.Play(EffectIndex.Index.BTN_Common);
		Instantiate(Resources.Load("Prefabs/Club/Friend_DateListPanel"));
	}
	
	void PressButtonBreakup()
	{
		OpenSubPopup();
        AudioManager.Play(EffectIndex.Index.BTN_Common);
		FriendPopup.Load("POPUP_STR_BREAKUP_YESNO");
	}

	void PressButtonClose()
	{
		DestroyPanel();
	}
	
	public void DestroyPanel()
	{
        // The character is moved back and given its street animation before the popup objects are
        // destroyed; each object is checked because it may already be gone.
        EndCharacterView();
        StreetMain streetMain = GameObject.Find("ScriptObject_Street").GetComponent<StreetMain>();
		Character ch = streetMain.GetMyFriendCharacter();
		ch.m_ObjCharacter.animation.Play("NPC_Street01");
		
		if(ObjCharacterView)
		{
			Destroy(ObjCharacterView);
		}
		
		if(ObjMainPanel)
		{
			Destroy(ObjMainPanel);
		}
		
		if(ObjBackPanel)
		{
			Destroy(ObjBackPanel);
		}
		
        Destroy(gameObject);		
	}
	
	void HideEmoticonKiss()
	{
		ObjEmoticonKiss.SetActiveRecursively(false);
	}
	
	void HideEmoticonChat()
	{
		ObjEmoticonChat.SetActiveRecursively(false);
	}
	
	void OnDestroy() 
    {
		// IsSubPopup is not reset here; the child popups clear it when they close.
		IsPopup = false;		
	}
}
