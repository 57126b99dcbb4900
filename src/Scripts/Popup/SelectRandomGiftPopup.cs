/*
 * Runs a pick-one-of-eight gift box popup. Start loads a gift table and draws eight gifts by
 * grade: the player's level in the vote scene, or the current friend's NPC grade elsewhere. It
 * then wires the eight radio buttons to PressGiftButton. The first press calls OpenBox, which
 * chooses the prize, shows icons for all eight slots, grants the reward, saves, and sets
 * IsBoxOpened. After that, Update shows the close button and listens for Escape, and PressClose
 * destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class SelectRandomGiftPopup : MonoBehaviour
{
	public UIRadioBtn[]			ButtonGifts;
	public UIButton				ButtonClose;
	public SpriteText			TextMessage;
	public GameObject			ObjIconItem;
	public GameObject			ObjIconDurationItem;
	public GameObject			ObjIconCoin;
	public GameObject			ObjIconCash;
	public GameObject			ObjIconEnergy;

	/// <summary>
	/// Once true, further gift presses are ignored, and Update starts showing the close button and
	/// handling Escape.
	/// </summary>
	private bool			IsBoxOpened = false;
	private RandomGiftTable	randomGiftTable		= new RandomGiftTable();
	private RandomGiftLists	randomGiftLists		= new RandomGiftLists();
	
	void Start()
	{
		// The scene picks both the table and the grade. In the vote scene the player's level is
		// the grade; otherwise the grade comes from the club NPC row for the current friend's
		// DataIndex.
		if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Vote)
		{	//VotePopup
			randomGiftTable.Load("votegift_table", true);
			randomGiftTable.GetRandomDataFromGrade(Main.MySaveData.GetMyLevel(), ref randomGiftLists);			
		}
		else
		{	//FriendPopup
			randomGiftTable.Load("Randomgift_table", true);
			
			ClubNPCData clubNPCData = new ClubNPCData();
			Main.g_ClubNPCDataTable.LookupData( Main.MySaveData.m_MyFriendData.DataIndex, ref clubNPCData );
			randomGiftTable.GetRandomDataFromGrade(clubNPCData.m_nGrade, ref randomGiftLists);		
		}
		
		TextMessage.Text = Main.g_StringDataTable.GetStringData(1008);
		
		ButtonClose.SetValueChangedDelegate(PressClose);
		// Close stays hidden until a box is opened, so the player must pick a gift first.
		ButtonClose.gameObject.SetActiveRecursively(false);
		
		// This assumes ButtonGifts holds at least eight buttons, the same count OpenBox draws
		// from.
		for (int i = 0; i < 8; ++i)
		{
			ButtonGifts[i].SetValueChangedDelegate(PressGiftButton);
		}
	}

	void Update()
	{
		if (IsBoxOpened)
		{
			if (!ButtonClose.gameObject.active)
				ButtonClose.gameObject.SetActiveRecursively(true);
			
			OnPressBackKey();
		}
	}
	
	void OnPressBackKey()
	{
		// Escape is ignored while another popup is open, so a reward popup on top is closed first.
		if (Input.GetKeyUp(KeyCode.Escape) && !PopupTask.g_IsPopupOpened)
		{
			PressClose(null);
		}
	}
	
	void PressGiftButton(IUIObject obj)
	{
		UIRadioBtn button = (UIRadioBtn)obj;
		// The slot index is the integer after the first 14 characters of the button's name. A name
		// with a 14-character prefix followed by "3" gives slot 3.
		int nIndex = int.Parse(button.name.Substring(14));
			
		// Both conditions are needed: a radio button can raise this delegate when it turns off,
		// and only one box may ever open.
		if (button.Value == true && false == IsBoxOpened)
		{
			OpenBox(nIndex);
		}
	}
	
	/// <summary>
	/// Draws a random remaining element, appends it and removes it, so inputList ends empty and
	/// randomList holds every element in random order.
	/// </summary>
	void ShuffleArrayList(ref ArrayList inputList, ref ArrayList randomList)
	{
        System.Random random = new System.Random();

        int randomIndex = 0;

        while (inputList.Count > 0)
        {
            randomIndex = random.Next(0, inputList.Count);
            randomList.Add(inputList[randomIndex]);
            inputList.RemoveAt(randomIndex); 
        }
	}
	
	void OpenBox(int index)
	{
		// Holds the gift indices 0..7 in matching positions, so RemoveAt(n) removes the value n.
		ArrayList arrayList = new ArrayList();
		int nRandomGiftIndex = -1;
		int nRandomItemIndex = -1;
		AudioManager.Play(EffectIndex.Index.POP_BTN);

		bool bOnlyItems = true;
		for (int i = 0; i < 8; ++i)
		{
			arrayList.Insert(i,i);
			if (EnumList.RandomGiftType.Item != randomGiftLists.m_Datas[i].m_Type)
				bOnlyItems = false;
		}
		
		// Redraws a gift slot until one is usable. Non-item gifts are taken at once. An item slot
		// is taken only if a shuffled candidate is not owned yet, or if every slot is an item, in
		// which case the last candidate is used.
		while(true)
		{
			int rand = UnityEngine.Random.Range(0, 8);
		
			if( EnumList.RandomGiftType.Item == randomGiftLists.m_Datas[rand].m_Type)
			{
				int nCandidateItemsCount = randomGiftLists.m_CandidateItems.Count;
				ArrayList shuffledItems = new ArrayList();
				
				// Shuffling drains m_CandidateItems; the count was read beforehand so the loop can
				// walk shuffledItems.
				ShuffleArrayList(ref randomGiftLists.m_CandidateItems, ref shuffledItems);
				
				for (int j = 0; j < nCandidateItemsCount; ++j)
				{
					int rand_item = (int)(shuffledItems[j]);
					// every box an item and every item owned: the last one drawn is given again
					if (false == Main.MySaveData.m_ItemList.IsExist(rand_item) || (bOnlyItems && j == nCandidateItemsCount - 1))
					{
						nRandomGiftIndex = rand;
						nRandomItemIndex = rand_item;
						break;
					}
				}
			}
			else
			{
				nRandomGiftIndex = rand;
			}
			
			if( -1 != nRandomGiftIndex)
				break;
		}
		// The chosen gift goes under the pressed slot. The other seven gifts are then scattered at
		// random over the remaining slots.
		ShowGiftIcon(index, randomGiftLists.m_Datas[nRandomGiftIndex].m_Type);
		arrayList.RemoveAt(nRandomGiftIndex);		
		int nNextIndex = 0;
		while(0 < arrayList.Count)
		{
			// Skips the pressed slot. With index 2, slots 0, 1, 3, 4, 5, 6 and 7 are filled, seven
			// in all, matching the seven gifts left.
			if (nNextIndex == index)
				nNextIndex++;
			
			int randRemain = UnityEngine.Random.Range(0, arrayList.Count);
			ShowGiftIcon(nNextIndex, randomGiftLists.m_Datas[(int)arrayList[randRemain]].m_Type);
			arrayList.RemoveAt(randRemain);
			nNextIndex++;
		}

		// Item gifts grant the candidate picked above; DurationItem grants the item index stored
		// in the gift's m_nValue.
		switch (randomGiftLists.m_Datas[nRandomGiftIndex].m_Type)
		{
			case EnumList.RandomGiftType.Cash:
				Main.MySaveData.IncomeCash(randomGiftLists.m_Datas[nRandomGiftIndex].m_nValue, true);
				PopupTask.LoadRewardPopup("POPUP_STR_GIFTCASH_OK", string.Empty, EnumList.RewardType.CASH, (int)randomGiftLists.m_Datas[nRandomGiftIndex].m_nValue, null, null);
				break;
			case EnumList.RandomGiftType.Coin:
				Main.MySaveData.IncomeCoin(randomGiftLists.m_Datas[nRandomGiftIndex].m_nValue, true);
				PopupTask.LoadRewardPopup("POPUP_STR_GIFTCOIN_OK", string.Empty, EnumList.RewardType.COIN, (int)randomGiftLists.m_Datas[nRandomGiftIndex].m_nValue, null, null);
				break;
			case EnumList.RandomGiftType.DurationItem:
				{
					Main.MySaveData.m_ItemList.AddItem((int)randomGiftLists.m_Datas[nRandomGiftIndex].m_nValue);
					Main.MySaveData.SaveItemList();
					PopupTask.LoadRewardItemPopup((int)randomGiftLists.m_Datas[nRandomGiftIndex].m_nValue);
				}
				break;
			case EnumList.RandomGiftType.Item:
				Main.MySaveData.m_ItemList.AddItem(nRandomItemIndex);
				Main.MySaveData.SaveItemList();
				PopupTask.LoadRewardItemPopup(nRandomItemIndex);
				break;
			case EnumList.RandomGiftType.Energy:
				Main.MySaveData.IncreaseEnergyWithoutLimit((int)randomGiftLists.m_Datas[nRandomGiftIndex].m_nValue);
				PopupTask.LoadRewardPopup("POPUP_STR_GIFTENERGY_OK", string.Empty, EnumList.RewardType.ENERGY, (int)randomGiftLists.m_Datas[nRandomGiftIndex].m_nValue, null, null);
				break;
		}
		
		// Marks the pressed slot with a check icon placed slightly in front of the button.
		GameObject o = Instantiate(Resources.Load("Prefabs/Club/icon_Reward_Checkin")) as GameObject;
		o.transform.parent = ButtonGifts[index].gameObject.transform;
		o.transform.localPosition = new Vector3(0, 0, 0.01f);
		IsBoxOpened = true;
		
		if (StatusBarPanel.g_CurMenuScene != EnumList.MenuDepth.Audition_Vote)
		{	//From FreindPopup
			// The friend reward count stops at 3. Affection resets only while the count is below
			// 3.
			if (Main.MySaveData.m_MyFriendData.m_byGetRewardCount < 3)
			{
				Main.MySaveData.m_MyFriendData.m_byGetRewardCount++;
				Main.MySaveData.m_MyFriendData.m_nLovelyValue = 0;
			}
			
			SendFlurryEvent_GetGift(randomGiftLists.m_Datas[nRandomGiftIndex].m_Type, Main.MySaveData.m_MyFriendData.m_byGetRewardCount);
			
			AddGMSLog_GetFriendGift(randomGiftLists.m_Datas[nRandomGiftIndex]);
			
			// 미션값 증가.
			Main.MySaveData.m_MissionData.m_nReceiveGiftCount += 1;
			Main.MySaveData.SaveMission();
		}
				
		// SaveNormal runs on both paths, after the currency, energy and reward-count changes.
		Main.MySaveData.SaveNormal();
	}
	
	/// <summary>
	/// Logs the friend gift. It runs after the reward has been granted, so the current amount is
	/// the after-value.
	/// </summary>
	void AddGMSLog_GetFriendGift(RandomGiftData data)
	{
		MyUtil.LogAction logAction = MyUtil.LogAction.NULL;
		MyUtil.LogActionInfo logInfo = MyUtil.LogActionInfo.GetFriendGift;
		int ncur = 0;
		int nchange = (int)data.m_nValue;
		int nbef = 0;
		int naft = 0;

		switch(data.m_Type)
		{
			case EnumList.RandomGiftType.Cash:
				logAction = MyUtil.LogAction.CashChange;
				ncur = (int)Main.MySaveData.Cash;
				break;
			case EnumList.RandomGiftType.Coin:
				logAction = MyUtil.LogAction.CoinChange;
				ncur = (int)Main.MySaveData.Coin;
				break;
			case EnumList.RandomGiftType.DurationItem:	// ReprentItemIndex(기간제 아이템 index)
				logAction = MyUtil.LogAction.ItemChange;
				break;
			case EnumList.RandomGiftType.Item:
				logAction = MyUtil.LogAction.ItemChange;
				break;
			case EnumList.RandomGiftType.Energy:
				logAction = MyUtil.LogAction.EnergyChange;
				ncur = Main.MySaveData.Energy;
				break;
		}
		
		// For currency and energy, before = current − change. With 150 coins after a 50-coin gift,
		// this logs before 100 and after 150. Item gifts log 0 for both.
		if(data.m_Type != EnumList.RandomGiftType.DurationItem && data.m_Type != EnumList.RandomGiftType.Item)
		{
			nbef = ncur - nchange;
			naft = ncur;
		}
		
		MyUtil.AddGMSLogAndSave(logAction, nchange, nbef, naft, logInfo, string.Empty);
	}
	
	void SendFlurryEvent_GetGift(EnumList.RandomGiftType nType, int nGetCount)
	{
		if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Vote)
		{	//Send Flurry(On VotePopup)
			string EventName = "Game_VotePresent_type";
			string CountText = "Count";
			string TypeText = nType.ToString();
			
			ModulePlugin.g_flurry.logEvent(EventName, CountText, TypeText);
			return;
		}
		
		//Send Flurry(On FriendPopup)
		string EventNameF = "Game_ReceivePresent";
		string CountTextF = "Count";
		// Counts of 1 read "1 Time"; higher counts read, for example, "2 Times".
		string CountTimeText = nGetCount.ToString() + (nGetCount > 1 ? " Times" : " Time");
		ModulePlugin.g_flurry.logEvent(EventNameF, CountTextF, CountTimeText);
		
		string EventTypeNameF = "Game_ReceivePresent_type";
		string CountTypeTextF = "Count";
		string TypeTimeText = nType.ToString();
		// The Item type is reported under a different label than its enum name.
		if (nType == EnumList.RandomGiftType.Item)
			TypeTimeText = "Accessory";		//부가아이템
			
		ModulePlugin.g_flurry.logEvent(EventTypeNameF, CountTypeTextF, TypeTimeText);	
	}
	
	void ShowGiftIcon(int index, EnumList.RandomGiftType type)
	{		
		GameObject o = null;
		
		switch (type)
		{
			case EnumList.RandomGiftType.Cash:
				o = Instantiate(ObjIconCash) as GameObject;			
				break;
			case EnumList.RandomGiftType.Coin:
				o = Instantiate(ObjIconCoin) as GameObject;
				break;
			case EnumList.RandomGiftType.DurationItem:
				o = Instantiate(ObjIconDurationItem) as GameObject;
				break;
			case EnumList.RandomGiftType.Energy:
				o = Instantiate(ObjIconEnergy) as GameObject;
				break;
			case EnumList.RandomGiftType.Item:
				o = Instantiate(ObjIconItem) as GameObject;
				break;
		}
		
		// Types without an icon leave the slot button untouched. Otherwise the icon is parented to
		// the popup at the slot's local position and the button is hidden.
		if (o != null)
		{
			o.transform.parent = gameObject.transform;
			o.transform.localPosition = ButtonGifts[index].gameObject.transform.localPosition;
			ButtonGifts[index].gameObject.SetActiveRecursively(false);
		}		
	}
	
	void PressClose(IUIObject obj)
	{
		// Clears the friend popup's sub-popup flag before the popup destroys itself.
		FriendInfoPopup.IsSubPopup = false;
		Destroy(gameObject);	
	}
}
