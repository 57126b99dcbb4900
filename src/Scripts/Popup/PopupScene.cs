/// <summary>
/// Builds and runs one modal popup for whatever task `PopupTask.curTask` holds, and hands control
/// back to the popup queue when it closes. `Start` hides every layout group and button, then
/// branches on `curTask.strIndex`. Five literal keys ("Tutorial", "MissionSuccess", "RewardItem",
/// "CareerResult", "MissionItemInfo") get hand-built layouts; any other non-null key is looked up
/// in `g_PopupDataTable`, which supplies the text, board type and button type. The bound button
/// handlers, and `Update` (for Escape or a reserved close), call `DestroyPanel` and then run the
/// action for the same `strIndex`, so `curTask` must stay unchanged while the popup is up.
/// `OnDestroy` clears `g_IsPopupOpened` and asks `PopupTask` to produce the next queued popup.
/// </summary>
public class PopupScene : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Row of `g_StringDataTable` whose text becomes the heading of the "Tutorial" layout.
	/// </summary>
	private const int TutorialTitleStringIndex = 33;
	
	public static int g_nValue = 0;
	
	/// <summary>
	/// Backdrop object; `DestroyPanel` destroys it together with `PopupPanelObj`.
	/// </summary>
	public UnityEngine.GameObject PopupBackObj;
	
	public UnityEngine.GameObject PopupPanelObj;
	
	/// <summary>
	/// Hidden for the Inapp board type and the "MissionItemInfo" layout, which draw their own
	/// frames.
	/// </summary>
	public UnityEngine.GameObject PopupPanelBackgound;
	
	public SpriteText Text_Head;
	
	public SpriteText Text_Content;
	
	public UIButton Button_Yes;
	
	public UIButton Button_No;
	
	public UIButton Button_Go;
	
	public UIButton Button_Stay;
	
	public UIButton Button_OK;
	
	/// <summary>
	/// The "MissionItemInfo" branch copies this into `Button_OK`, so from then on `Button_OK` on
	/// this instance refers to the quest-item button.
	/// </summary>
	public UIButton Button_OK_QuestItem;
	
	public SpriteText Text_Reward_SubHead;
	
	public SpriteText Text_Reward_Value;
	
	public UnityEngine.GameObject PopupObjInapp;
	
	public UnityEngine.GameObject PopupObjCareerResult;
	
	public UnityEngine.GameObject PopupObjGroupRewardAndTutorial;
	
	public UnityEngine.GameObject PopupObjGroupQuestSuccessGetItem;
	
	public UnityEngine.GameObject PopupObjGroupNormalMessage;
	
	public UnityEngine.GameObject PopupObjGroupQuestItemInfo;
	
	/// <summary>
	/// Container for the left-hand button slot; only the YesNo and GoStay cases turn it back on.
	/// </summary>
	public UnityEngine.GameObject ObjButtonLeft;
	
	public SpriteText PopupRewardText;
	
	public UnityEngine.GameObject RewardTypeCoinObj;
	
	public UnityEngine.GameObject RewardTypeCashObj;
	
	public UnityEngine.GameObject RewardTypeItemObj;
	
	public UnityEngine.GameObject RewardTypeRefillTimeObj;
	
	public UnityEngine.GameObject RewardTypeMaxEnergyObj;
	
	public UnityEngine.GameObject RewardTypeClosetSizeObj;
	
	public UnityEngine.GameObject SuccessTitleObj;
	
	public UnityEngine.GameObject MissionItemBack;
	
	public UIButton MissionItemName;
	
	/// <summary>
	/// Icon instantiated from `Resources` for the item layouts and parented under
	/// `MissionItemBack`.
	/// </summary>
	private UnityEngine.GameObject MissionItemImage;
	
	/// <summary>
	/// Reset to NULL in `Start` and set only by the table-driven branch; Escape handling and
	/// `ButtonClickOK` read it to tell Inapp and Reward boards apart.
	/// </summary>
	private PopupData.BoardType popupBoardType;
	
	/// <summary>
	/// Assigned only in the table-driven branch. The literal-key layouts leave it at the enum's
	/// default value, which then decides what Escape does for them.
	/// </summary>
	private PopupData.Type popupType;
	
	private void Start()
	{
		// The progress indicator stays visible only for the network up/down popup shown in
		// TOPTALENT_Scene1; every other popup hides it on open.
		if( !( (UnityEngine.Application.loadedLevelName == "TOPTALENT_Scene1") &&
			(PopupTask.curTask.strIndex == "POPUP_STR_NETWORKUPDOWN_OK") ) )
		{
			ModulePlugin.ShowProgressIndicator(false);
		}
		
		// Every layout group starts inactive, so each branch below turns on just the one it needs.
		// The null checks let prefabs that lack a group still open.
		if (PopupObjCareerResult)
			PopupObjCareerResult.SetActiveRecursively(false);
		if (PopupObjGroupRewardAndTutorial)
			PopupObjGroupRewardAndTutorial.SetActiveRecursively(false);
		if (PopupObjGroupQuestSuccessGetItem)
			PopupObjGroupQuestSuccessGetItem.SetActiveRecursively(false);
		if (PopupObjGroupNormalMessage)
			PopupObjGroupNormalMessage.SetActiveRecursively(false);
		if (PopupObjGroupQuestItemInfo)
			PopupObjGroupQuestItemInfo.SetActiveRecursively(false);
		if (PopupObjInapp)
			PopupObjInapp.SetActiveRecursively(false);
		if (SuccessTitleObj)
			SuccessTitleObj.active = false;
		
		// Reward-type icons start hidden; `ShowRewardPay` later enables at most one of them.
		HideAllRewardPay();
		
		// All action buttons start hidden; each branch re-enables and binds only the buttons its
		// popup uses.
		if (Button_Yes)
			Button_Yes.gameObject.active = false;
		if (Button_No)
			Button_No.gameObject.active = false;
		if (Button_Stay)
			Button_Stay.gameObject.active = false;
		if (Button_Go)
			Button_Go.gameObject.active = false;
		if (Button_OK)
			Button_OK.gameObject.active = false;
		
		// Both buttons were just deactivated, so this holds whenever all three references are
		// assigned, and the left slot stays hidden unless YesNo or GoStay turns it on below.
		if (Button_No && !Button_No.gameObject.active && Button_Stay && !Button_Stay.gameObject.active && ObjButtonLeft)
			ObjButtonLeft.SetActiveRecursively(false);
		
		// Reset so that the Escape handler and `ButtonClickOK` treat every literal-key layout as a
		// non-Reward, non-Inapp board.
		popupBoardType = PopupData.BoardType.NULL;
		
		// In the "Tutorial" layout `strParam1` is a mission id, parsed as `uint` and used as the
		// key into both `g_MissionCheck.m_Table` and `g_MissionStringTable`.
		if(PopupTask.curTask.strIndex == "Tutorial")
		{
			if (PopupObjGroupRewardAndTutorial)
				PopupObjGroupRewardAndTutorial.SetActiveRecursively(true);
			
			// `SetActiveRecursively(true)` on the group also activates any reward icons under it,
			// so they are hidden again before `ShowRewardPay` enables the one matching the
			// mission.
			HideAllRewardPay();

			EnumList.RewardType rewardType = Main.g_MissionCheck.m_Table[uint.Parse(PopupTask.curTask.strParam1)].m_RewardType;
			ShowRewardPay(rewardType);

			Button_OK.gameObject.active = true;
			Button_OK.SetValueChangedDelegate(ButtonClickOK);
			
			Text_Head.Text = Main.g_StringDataTable.GetStringData(TutorialTitleStringIndex);
			Text_Reward_SubHead.Text = Main.g_MissionStringTable.GetTitle(uint.Parse(PopupTask.curTask.strParam1));
		
			// For item rewards `m_nRewardValue` holds the item code (`ButtonClickOK` passes it to
			// `LoadRewardItemPopup`), so the count shown is fixed at "1" rather than that code.
			if (rewardType == EnumList.RewardType.ITEM)
			{
				Text_Reward_Value.Text = "1";
			}
			else
			{
				Text_Reward_Value.Text = Main.g_MissionCheck.m_Table[uint.Parse(PopupTask.curTask.strParam1)].m_nRewardValue.ToString();
			}
			
			Text_Content.Text = Main.g_MissionStringTable.GetMessage(uint.Parse(PopupTask.curTask.strParam1));
			
			// The panel plays its reveal only when it carries a `UIInteractivePanel` component;
			// otherwise it simply appears.
			UIInteractivePanel newPanel = (UIInteractivePanel)PopupPanelObj.GetComponent("UIInteractivePanel");
			if (newPanel != null)
				newPanel.Reveal();
	
			PlaySoundPopup();
		}
		else if (PopupTask.curTask.strIndex == "MissionSuccess")
		{
			// Mission-complete layout: `strParam1` is again the mission id, and the text comes
			// from the POPUP_STR_COMMISSION_OK table entry rather than the mission strings.
			if (PopupObjGroupRewardAndTutorial)
				PopupObjGroupRewardAndTutorial.SetActiveRecursively(true);
			
			HideAllRewardPay();
			// These references are used without null checks, so the prefab must provide the
			// success title, reward text, value text and OK button.
			SuccessTitleObj.active = true;
			PopupRewardText.gameObject.active = true;
			Text_Reward_Value.gameObject.active = true;
			Button_OK.gameObject.active = true;
			Button_OK.SetValueChangedDelegate(ButtonClickOK);
			
			Text_Head.Text = string.Empty;
			// With no heading, the sub-heading's whole parent container is switched off, not just
			// its text.
			Text_Reward_SubHead.gameObject.transform.parent.gameObject.SetActiveRecursively(false);
			
			PopupData pData = null;
			Main.g_PopupDataTable.LookupData("POPUP_STR_COMMISSION_OK", ref pData);
			// The mission title fills `{0}` of the COMMISSION entry's content template.
			Text_Content.Text = string.Format(pData.m_strContent, Main.g_MissionStringTable.GetTitle(uint.Parse(PopupTask.curTask.strParam1)));
			
			// The reward value is written first and then overwritten with "1" for item rewards,
			// whose value is an item code.
			Text_Reward_Value.Text = Main.g_MissionCheck.m_Table[uint.Parse(PopupTask.curTask.strParam1)].m_nRewardValue.ToString();
			
			if(Main.g_MissionCheck.m_Table[uint.Parse(PopupTask.curTask.strParam1)].m_RewardType == EnumList.RewardType.ITEM)
			{
				Text_Reward_Value.Text = 1.ToString();
			}
			
			ShowRewardPay(Main.g_MissionCheck.m_Table[uint.Parse(PopupTask.curTask.strParam1)].m_RewardType);
			
			UIInteractivePanel newPanel = (UIInteractivePanel)PopupPanelObj.GetComponent("UIInteractivePanel");
			if (newPanel != null)
				newPanel.Reveal();
			
			PlaySoundRewardPopup();
		}
		else if (PopupTask.curTask.strIndex == "RewardItem")
		{
			// Item-received layout: here `strParam1` is the item code itself. The icon prefab path
			// is "Prefabs/ItemSlotIcons/" plus that code; for example, code 1203 loads
			// "Prefabs/ItemSlotIcons/1203".
			PopupObjGroupQuestSuccessGetItem.SetActiveRecursively(true);
			Button_OK.gameObject.active = true;
			Button_OK.SetValueChangedDelegate(ButtonClickOK);
			
			int itemCode = int.Parse(PopupTask.curTask.strParam1);

			MissionItemName.Text = Main.g_StringDataTable.GetItemName(itemCode);
			
			try
			{
				MissionItemImage = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/ItemSlotIcons/" + itemCode));
			}
			catch(System.Exception)
			{
			}
			
			MissionItemImage.transform.parent = MissionItemBack.transform;
			// Offset 13 units up inside `MissionItemBack`; the "MissionItemInfo" layout uses 0 for
			// the same icon.
			MissionItemImage.transform.localPosition = new UnityEngine.Vector3(0, 13, -0.1f);
			
			UIInteractivePanel newPanel = (UIInteractivePanel)PopupPanelObj.GetComponent("UIInteractivePanel");
			if (newPanel != null)
				newPanel.Reveal();
						
			PlaySoundRewardPopup();
		}
		else if (PopupTask.curTask.strIndex == "CareerResult")
		{
			// Career-result layout: `strParam1` is the star count, and the POPUP_STR_COMCAREER_OK
			// content is the message template.
			PopupData pData = null;
			Main.g_PopupDataTable.LookupData("POPUP_STR_COMCAREER_OK", ref pData);

			PopupObjCareerResult.SetActiveRecursively(true);
			Button_OK.gameObject.active = true;
			Button_OK.SetValueChangedDelegate(ButtonClickOK);
			
			UnityEngine.GameObject backStarObject = PopupObjCareerResult.transform.Find("Back_Star").gameObject;
			
			// Five slots, found by name as Back_Star1..Back_Star5 under Back_Star, hold the star
			// sprites.
			UnityEngine.GameObject[] starBackObjects = new UnityEngine.GameObject[5];
			UnityEngine.GameObject resultStarA = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Career/icon_ResultStar_a");
			UnityEngine.GameObject resultStarB = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Career/icon_ResultStar_b");
			int star = int.Parse(PopupTask.curTask.strParam1);
			
			for (int i = 0; i < 5; ++i)
			{
				starBackObjects[i] = backStarObject.transform.FindChild("Back_Star" + (i+1).ToString()).gameObject;
			}
			
			// Trace of the slots: A always goes in slot 0 and B in slot 1. A star count of at
			// least 1 adds A to slot 1; at least 2 adds A to slot 2 and B to slot 3; at least 3
			// adds A to slot 3; at least 4 adds A to slot 4. With star = 3, for example, slots 0–3
			// are filled and slot 4 stays empty.
			UnityEngine.GameObject star1 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(resultStarA);
			UnityEngine.GameObject star2 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(resultStarB);
			
			star1.transform.parent = starBackObjects[0].transform;
			// Only x and y come from the slot; the star keeps its own instantiated z, so the
			// prefab's depth decides the draw order.
			star1.transform.position = new UnityEngine.Vector3(starBackObjects[0].transform.position.x, starBackObjects[0].transform.position.y, star1.transform.position.z);
			star2.transform.parent = starBackObjects[1].transform;
			star2.transform.position = new UnityEngine.Vector3(starBackObjects[1].transform.position.x, starBackObjects[1].transform.position.y, star2.transform.position.z);

			if (1 <= star)
			{
				UnityEngine.GameObject star1_1 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(resultStarA);
				star1_1.transform.parent = starBackObjects[1].transform;
				star1_1.transform.position = new UnityEngine.Vector3(starBackObjects[1].transform.position.x, starBackObjects[1].transform.position.y, star1_1.transform.position.z);
			}
			
			if (2 <= star)
			{
				UnityEngine.GameObject star2_1 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(resultStarA);
				UnityEngine.GameObject star2_2 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(resultStarB);
				
				star2_1.transform.parent = starBackObjects[2].transform;
				star2_1.transform.position = new UnityEngine.Vector3(starBackObjects[2].transform.position.x, starBackObjects[2].transform.position.y, star2_1.transform.position.z);
				star2_2.transform.parent = starBackObjects[3].transform;
				star2_2.transform.position = new UnityEngine.Vector3(starBackObjects[3].transform.position.x, starBackObjects[3].transform.position.y, star2_2.transform.position.z);
			}

			if (3 <= star)
			{
				UnityEngine.GameObject star3 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(resultStarA);
				
				star3.transform.parent = starBackObjects[3].transform;
				star3.transform.position = new UnityEngine.Vector3(starBackObjects[3].transform.position.x, starBackObjects[3].transform.position.y, star3.transform.position.z);
			}

			if (4 <= star)
			{
				UnityEngine.GameObject star4 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(resultStarA);
				
				star4.transform.parent = starBackObjects[4].transform;
				star4.transform.position = new UnityEngine.Vector3(starBackObjects[4].transform.position.x, starBackObjects[4].transform.position.y, star4.transform.position.z);
			}
			
			// These objects are found by name across the whole scene, not under this popup, so the
			// first match anywhere is used.
			UnityEngine.GameObject CoinPrice = UnityEngine.GameObject.Find("icon_cost_coin");
			UnityEngine.GameObject CashPrice = UnityEngine.GameObject.Find("icon_cost_cash");
			SpriteText ObtainPrice = UnityEngine.GameObject.Find("TEXT_RewardPay").GetComponentInChildren<SpriteText>();
			
			// Both price icons are hidden, then COIN or CASH turns one back on; any other reward
			// type leaves both hidden while the value text is still filled in.
			CoinPrice.SetActiveRecursively(false);
			CashPrice.SetActiveRecursively(false);
			
			switch(PopupTask.curTask.eRewardType)
			{
					case EnumList.RewardType.COIN:
							CoinPrice.SetActiveRecursively(true);
							break;
							
					case EnumList.RewardType.CASH:
							CashPrice.SetActiveRecursively(true);
							break;
			}

			ObtainPrice.Text = PopupTask.curTask.nRewardValue.ToString();
			
			SpriteText title = UnityEngine.GameObject.Find("TEXT_ResultTitle").GetComponent<SpriteText>();
			// The subtitle from the task becomes the result title and also fills `{0}` of the
			// COMCAREER message template.
			title.text = PopupTask.curTask.strRewardSubTitle;
			SpriteText message = UnityEngine.GameObject.Find("TEXT_ResultMessage").GetComponent<SpriteText>();
			message.text = string.Format(pData.m_strContent, title.text);
			
			PlaySoundRewardPopup();
		}
		else if (PopupTask.curTask.strIndex == "MissionItemInfo")
		{
			// Quest-item info layout: the shared background and normal OK button are hidden, and
			// `Button_OK` is repointed to the quest-item button before binding.
			PopupObjGroupQuestItemInfo.SetActiveRecursively(true);
			PopupPanelBackgound.gameObject.active = false;
			Button_OK.gameObject.active = false;
			
			Button_OK = Button_OK_QuestItem;
			Button_OK.SetValueChangedDelegate(ButtonClickOK);

			SpriteText Message = UnityEngine.GameObject.Find("TEXT_ItemInfo").GetComponent<SpriteText>();
			Message.Text = Main.g_StringDataTable.GetStringData(6);
			
			// `strParam1` is a mission id here; the item shown is that mission's reward, whose
			// `m_nRewardValue` is the item code.
			int itemCode = Main.g_MissionCheck.m_Table[uint.Parse(PopupTask.curTask.strParam1)].m_nRewardValue;
			
			MissionItemName.Text = Main.g_StringDataTable.GetItemName(itemCode);
			
			MissionItemImage = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/ItemSlotIcons/" + itemCode));	
			MissionItemImage.transform.parent = MissionItemBack.transform;
			MissionItemImage.transform.localPosition = new UnityEngine.Vector3(0, 0, -0.1f);
				
			PlaySoundPopup();
		}
		else if (PopupTask.curTask.strIndex != null)
		{
			// Table-driven path. An entry whose `m_strIndex` stays null counts as missing: the
			// panel is destroyed and `Start` returns early, which also skips the BGM check at the
			// end.
			PopupData newPopup = new PopupData();
			Main.g_PopupDataTable.LookupData(PopupTask.curTask.strIndex, ref newPopup);
			if (newPopup.m_strIndex == null)
			{
				DestroyPanel();
				return;
			}
			
			// A sound index of -1 means the entry plays no sound on open.
			if((int)newPopup.m_SoundIndex != -1)
			{
				AudioManager.Play(newPopup.m_SoundIndex);
			}
			
			// The argument count follows the params. If `strParam2` is set, both params go in even
			// when `strParam1` is null. For example, "{0} got {1}" with "A" and "B" gives "A got
			// B"; with only `strParam1` set, just `{0}` is filled.
			string content;
			if (PopupTask.curTask.strParam2 != null)
				content = string.Format(newPopup.m_strContent, PopupTask.curTask.strParam1, PopupTask.curTask.strParam2);
			else if (PopupTask.curTask.strParam1 != null)
				content = string.Format(newPopup.m_strContent, PopupTask.curTask.strParam1);
			else
				content = newPopup.m_strContent;
			
			// The board type selects one of three layouts: Reward, Inapp, or the normal message
			// group.
			popupBoardType = newPopup.m_BoardType;
			if (popupBoardType == PopupData.BoardType.Reward)
			{
				// Reward & Tutorial
				if (PopupObjGroupRewardAndTutorial)
					PopupObjGroupRewardAndTutorial.SetActiveRecursively(true);
				
				HideAllRewardPay();
				
				Text_Head.Text = newPopup.m_strHead;
				Text_Reward_SubHead.Text = PopupTask.curTask.strRewardSubTitle;
				
				// Only an exact empty string hides the sub-heading container; a null subtitle does
				// not equal `string.Empty`, so the container stays shown.
				if (PopupTask.curTask.strRewardSubTitle == string.Empty)
				{
					Text_Reward_SubHead.gameObject.transform.parent.gameObject.SetActiveRecursively(false);
				}
				
				// Value text rules: 0 gives blank; ITEM gives "1"; REFILL_TIME appends "sec" (30
				// becomes "30sec"); any other type shows the plain number.
				if (PopupTask.curTask.nRewardValue == 0)
				{
					Text_Reward_Value.Text = string.Empty;
				}
				else if (PopupTask.curTask.eRewardType == EnumList.RewardType.ITEM)
				{
					Text_Reward_Value.Text = 1.ToString();
				}
				else if (PopupTask.curTask.eRewardType == EnumList.RewardType.REFILL_TIME)
				{
					Text_Reward_Value.Text = string.Format("{0}sec", PopupTask.curTask.nRewardValue);
				}
				else
				{
					Text_Reward_Value.Text = PopupTask.curTask.nRewardValue.ToString();
				}
				
				ShowRewardPay(PopupTask.curTask.eRewardType);
				
				Text_Content.Text = content;
				
				UIInteractivePanel newPanel = (UIInteractivePanel)PopupPanelObj.GetComponent("UIInteractivePanel");
				if (newPanel != null)
					newPanel.Reveal();
			}
			else if (popupBoardType == PopupData.BoardType.Inapp)
			{
				// inApp
				PopupPanelBackgound.SetActiveRecursively(false);
				
				// Inapp board: its own title and message text objects under `PopupObjInapp` are
				// used instead of `Text_Head` and `Text_Content`.
				PopupObjInapp.SetActiveRecursively(true);
				SpriteText headText = PopupObjInapp.transform.Find("TEXT_inAppTitle").GetComponent<SpriteText>();
				SpriteText contentText = PopupObjInapp.transform.Find("TEXT_inAppMessage").GetComponent<SpriteText>();
				
				headText.Text = newPopup.m_strHead;
				
				// These two entries carry a reward suffix in their content. Parsing strips it from
				// the visible text and stores the reward in `curTask`, where `ButtonInappClickYes`
				// applies it for the review case.
				if ("POPUP_STR_HUB_YESNO" == newPopup.m_strIndex ||
					"POPUP_STR_REVIEW_YESNO" == newPopup.m_strIndex)
				{
					parseStringToReward(ref content);
				}
				
				contentText.Text = content;
				
				// Setting the type to Max makes the button switch below match no case, so none of
				// the standard buttons is enabled or bound for Inapp boards.
				newPopup.m_Type = PopupData.Type.Max;
			}
			else
			{
				PopupObjGroupNormalMessage.SetActiveRecursively(true);
				
				string head = newPopup.m_strHead;
				// The promotion text also carries a reward suffix. If that reward is an item
				// already owned, `ButtonClickYes(null)` closes the popup at once; `Start` still
				// finishes this frame because Unity destroys objects only at the end of the frame.
				if ("POPUP_STR_KTPROMOTION_OK" == newPopup.m_strIndex)
				{
					parseStringToReward(ref content);
					if (PopupTask.curTask.eRewardType == EnumList.RewardType.ITEM &&
						Main.MySaveData.m_ItemList.IsExist((int)PopupTask.curTask.nRewardValue))
					{
						ButtonClickYes(null);
					}
				}
				else if ("POPUP_STR_SPECIALEVENT_GOSTAY" == newPopup.m_strIndex)
				{
					// The first bracketed segment becomes the heading and is cut from the body.
					// For example, "[Sale] Buy now" has start 0 and end 5, giving head "Sale" and
					// content " Buy now". Without a '[' the heading is blank.
					int start = content.IndexOf('[');
					int end = content.IndexOf(']');
					if (0 <= start)
					{
						head = content.Substring(start + 1, end - (start + 1));
						content = content.Remove(start, end + 1 - start);
					}
					else
					{
						head = string.Empty;
					}
				}

				Text_Content.Text = content;
				Text_Head.Text = head;
				
				// 클럽 스타일 이미지 추가. 
				UnityEngine.GameObject clubStyle = UnityEngine.GameObject.Find("UI_POPUP_Normal_Panel/icon_ClubStyle");
				// Only the style-value popup shows this icon. Its StylePoint text is set to
				// `m_nRequireClubStyle` of entry 1 in the club list table.
				if(PopupTask.curTask.strIndex == "POPUP_STR_STYLEVALUE_OK")
				{
					clubStyle.SetActiveRecursively(true);
					
					foreach(SpriteText iter in clubStyle.GetComponentsInChildren<SpriteText>(true))
					{
						if(iter.name == "StylePoint")
						{
							ClubListInfoData newBeachClub = null;
							Main.g_ClubListInfoDataTable.LookupData(1u, ref newBeachClub);
							
							iter.Text = newBeachClub.m_nRequireClubStyle.ToString();
						}
					}
				}
				else
					clubStyle.SetActiveRecursively(false);
								
				// 네트워크 표시.
				UnityEngine.GameObject networkLoading = UnityEngine.GameObject.Find("UI_POPUP_Normal_Panel/Net_Loading");
				// The loading indicator shows only for the network up/down popup, whose OK button
				// is also hidden in the switch below. That leaves Escape and `Update`'s
				// reserved-close flag as the ways this class closes it.
				if(PopupTask.curTask.strIndex == "POPUP_STR_NETWORKUPDOWN_OK")
				{
					networkLoading.SetActiveRecursively(true);
				}
				else
					networkLoading.SetActiveRecursively(false);
			}
			
			// The More Games button survives only on the close-confirmation popup.
			if(PopupTask.curTask.strIndex != "POPUP_STR_CLOSE_YESNO")
			{
				UnityEngine.GameObject MoreGameButton = UnityEngine.GameObject.Find("UI_POPUP_Normal_Panel/BTN_MoreGames");
				if(MoreGameButton)
				{
					MoreGameButton.SetActiveRecursively(false);
				}
			}
			
			
			popupType = newPopup.m_Type;
			// Binds the handlers for the table's button type. Agree, Max and any other value
			// enable no buttons.
			switch (popupType)
			{
				case PopupData.Type.YesNo:
					Button_Yes.gameObject.active = true;
					Button_No.gameObject.active = true;
					ObjButtonLeft.active = true;
					
					Button_Yes.SetValueChangedDelegate(ButtonClickYes);
					Button_No.SetValueChangedDelegate(ButtonClickNo);
					break;
				case PopupData.Type.OK:
					Button_OK.gameObject.active = true;
					Button_OK.SetValueChangedDelegate(ButtonClickOK);
					
					if(PopupTask.curTask.strIndex == "POPUP_STR_NETWORKUPDOWN_OK")
					{
						Button_OK.gameObject.active = false;
					}
					break;
				case PopupData.Type.GoStay:
					Button_Stay.gameObject.active = true;
					ObjButtonLeft.active = true;
					Button_Go.gameObject.active = true;
					
					Button_Go.SetValueChangedDelegate(ButtonClickGo);
					Button_Stay.SetValueChangedDelegate(ButtonClickStay);
					break;
				case PopupData.Type.Agree:
					break;
			}
		}
		else
		{
			DestroyPanel();
		}
		
		// Switches the background music when the flirt-success popup opens; `ButtonClickOK`
		// restores the normal BGM for the same key.
		if(PopupTask.curTask.strIndex == "POPUP_STR_FLIRTSUCCESS_OK")
		{
			Main.PlayBGM(false, "BGM_BoyFriend");
		}
	}
	
	/// <summary>
	/// Splits a trailing reward token off the content and writes it into `curTask`. Given "Text
	/// &amp;lt;COIN,100&amp;gt;": the content becomes "Text", the token becomes "COIN,100" once its
	/// first and last four characters are removed, so `eRewardType` is COIN and `nRewardValue` is
	/// 100.
	/// </summary>
	private void parseStringToReward(ref string strContent)
	{
		int start = strContent.IndexOf("&lt;");						
		string parseString = strContent.Substring(start);
		// `start - 1` also drops the single character just before the token, such as the
		// separating space in the example.
		strContent = strContent.Substring(0, start - 1);
		
		parseString = parseString.Remove(0, 4);
		parseString = parseString.Remove(parseString.Length - 4, 4);
		string[] param = parseString.Split(',');

		// The type name is matched case-insensitively, so "coin" and "COIN" both parse.
		PopupTask.curTask.eRewardType = (EnumList.RewardType)System.Enum.Parse(typeof(EnumList.RewardType), param[0], true);
		PopupTask.curTask.nRewardValue = int.Parse(param[1]);
	}
	
	private void Update()
	{
		// A close requested from elsewhere through `PopupTask.g_bReservedToClose` is served once:
		// the flag is cleared, and the return skips back-key handling for that frame.
		if (PopupTask.g_bReservedToClose)
		{
			DestroyPanel();
			PopupTask.g_bReservedToClose = false;
			return;
		}

		OnPressBackKey();
	}
	
	
	private void OnPressBackKey()
	{
		// Escape acts as the negative or only choice: No for Inapp boards, No for YesNo, Stay for
		// GoStay, OK for OK. Other types ignore it.
		if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
		{
			if (popupBoardType == PopupData.BoardType.Inapp)
			{
				ButtonInappClickNo();
			}
			else
			{
				switch (popupType)
				{
					case PopupData.Type.YesNo:
						ButtonClickNo(null);
						break;
					case PopupData.Type.GoStay:
						ButtonClickStay(null);
						break;
					case PopupData.Type.OK:
						ButtonClickOK(null);
						break;
				}				
			}
		}
	}
	
	/// <summary>
	/// Runs when this component's object is destroyed. It marks that no popup is open and asks
	/// `PopupTask` for the next queued one, so queued popups appear one after another.
	/// </summary>
	private void OnDestroy()
	{
		PopupTask.g_IsPopupOpened = false;
		PopupTask.GeneratePopTaskOnQueue();
	}
	
	/// <summary>
	/// Destroys only the panel and backdrop, not this component's own object unless it is one of
	/// them. The null checks skip references that are already gone.
	/// </summary>
	public void DestroyPanel()
	{
		if (PopupPanelObj)
			UnityEngine.Object.Destroy(PopupPanelObj);
		if (PopupBackObj)
			UnityEngine.Object.Destroy(PopupBackObj);
	}
	
	/// <summary>
	/// Positive answer for YesNo popups: the panel and this object are destroyed first, then the
	/// action matching `curTask.strIndex` runs.
	/// </summary>
	public void ButtonClickYes(IUIObject obj)
	{
		// After destroying, Save Request will be called, so destroy first.
		DestroyPanel();
		UnityEngine.Object.Destroy(this.gameObject);
		if (PopupTask.curTask.strIndex == "POPUP_STR_MOODZERO_YESNO")
		{
            // Restoring mood costs 100 cash. Only if `SpendCash` succeeds is the mood set to 30,
            // the check time reset to now, and the change saved and logged.
            if (Main.MySaveData.SpendCash(100, true) == true)
            {
                Main.MySaveData.m_MyFriendData.m_nMoodValue = 30;
                Main.MySaveData.m_MyFriendData.m_MoodCheckTime = Main.GlobalTime;
                Main.MySaveData.SaveNormal();

                int spendCash = -100;
                // The log receives change -100, the balance before (current cash minus -100) and
                // the balance after. For example, 250 left after spending gives before = 350.
                MyUtil.AddGMSLogAndSave(MyUtil.LogAction.CashChange, spendCash, (int)((long)Main.MySaveData.Cash - spendCash), (int)Main.MySaveData.Cash, MyUtil.LogActionInfo.RecoverMoodDlg);
            }
		}
		else if (PopupTask.curTask.strIndex== "POPUP_STR_REMAINITEM_YESNO")
		{
			// Buying the remaining items only happens when the current menu is the Salon.
			if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Salon)
			{
				SalonMain salonMain = UnityEngine.GameObject.Find("UI_Salon Panel").GetComponent<SalonMain>();
				salonMain.AllBuyButton();				
			}	
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_BUYCASHITEM_YESNO" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_BUYCOINITEM_YESNO")
		{
			// The purchase confirmation goes to the cash shop when it is open; anywhere else it
			// goes to `Main.g_Script.BuyYesCallback`.
			if (StatusBarPanel.g_CurMenuScene== EnumList.MenuDepth.CashShop)
			{
				CashShopMain.OnBuyDone();
			}
			else
			{
				Main.g_Script.BuyYesCallback();
			}
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_TUTORIAL1_YESNO" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_TUTORIAL2_YESNO" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_TUTORIAL3_YESNO" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_TUTORIAL4_YESNO")
		{
			// Replays the tutorial UI for the step stored in the mission save data.
			Main.SetTutorialAgainUI(Main.MySaveData.m_MissionData.m_nTutorialCount);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_CREATECHARACTER_YESNO")
		{
			CustomizeMain.g_bStopItemSelectStep = false;
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_OVERLOVE_YESNO")
		{
			FriendGiftPopup FriendsGiftShop = UnityEngine.GameObject.Find("Friend_GiftShopPanel(Clone)").GetComponent<FriendGiftPopup>();
			FriendsGiftShop.SendGift(FriendsGiftShop.buyIndex);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_AUDITIONJOIN_YESNO")
		{
			// Rejoining the audition is blocked for five minutes from now, and that time is saved
			// before the join request is sent.
			Main.MySaveData.VoteRejoinTime = Main.GlobalTime.AddMinutes(5);
			Main.MySaveData.SaveNormal();
			ViewDressRoom.RequestAuditionJoining();
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_CLOSE_YESNO")
		{
			UnityEngine.Application.Quit();
		}
		else if (PopupTask.curTask.strIndex== "POPUP_STR_LEBIHUB_YESNO")
		{
			Main.ResetGame();
		}
		else if (PopupTask.curTask.strIndex== "POPUP_STR_LEBIINAPP_YESNO")
		{
			ModulePlugin.BuyInappSelectItem();
		}
	}
	/// <summary>
	/// Opens the hub's more-games page and sends the menu-selected event for the MoreGame menu.
	/// </summary>
	public void PressHubMoreGamesButton()
	{
		ModulePlugin.g_script.HubOpenMoreGames();
		StatusBarPanel.SendFlurryEvent_SelectMemu(EnumList.MenuDepth.MoreGame);
	}
	
	/// <summary>
	/// Negative answer for Inapp boards. For the login-choice popup, "No" means guest login, shown
	/// with the progress indicator; for a pending in-app buy, it clears the selected item. The
	/// panel is destroyed last.
	/// </summary>
	public void ButtonInappClickNo()
	{
		// 로그인
		if (PopupTask.curTask.strIndex== "POPUP_STR_CHOICELOGIN_YESNO")
		{
			ModulePlugin.ShowProgressIndicator(true);
			LauncherMain.DoGuestLogin();
		}
		else if (PopupTask.curTask.strIndex== "POPUP_STR_BUYINAPP_YESNO")
		{
			CashShopMain.g_CashItemWillBuyed = null;
		}
		
		DestroyPanel();
	}

	public void ButtonInappClickYes()
	{
		// Positive answer for Inapp boards; the panel is destroyed before any action, including
		// the branches that return early.
		DestroyPanel();
		if (PopupTask.curTask.strIndex == "POPUP_STR_BUYINAPP_YESNO")
		{
			ModulePlugin.BuyInappSelectItem();
		}
		// 서버 재시작
		else if (PopupTask.curTask.strIndex == "POPUP_STR_HUB_YESNO")
		{
			Main.ResetGame();
		}
		// 리뷰
		else if (PopupTask.curTask.strIndex== "POPUP_STR_REVIEW_YESNO")
		{
			// Applies the reward that `parseStringToReward` stored in `curTask` when the popup
			// opened, records that the review was chosen, saves, and then opens the review page.
			Main.MySaveData.ApplyReward(PopupTask.curTask.eRewardType, PopupTask.curTask.nRewardValue);
			Main.MySaveData.g_bClickGoReviewPopupYes = true;
			Main.MySaveData.SaveNormal();
			ModulePlugin.g_script.OpenReviewWebPage();
		}
		// 저장 동기화
		else if (PopupTask.curTask.strIndex== "POPUP_STR_RENEWALSAVE_YESNO")
		{
			ModulePlugin.ShowProgressIndicator(true);
			ModulePlugin.g_script.RequestUploadSaveDataToHub();
		}
		else if (PopupTask.curTask.strIndex== "POPUP_STR_HUBSAVE_YESNO")
		{
			// Hub save and load need a non-guest account with an active hub login; otherwise the
			// hub login popup is loaded instead and nothing is sent.
			if (Main.MySaveData.IsGuestID == true || !ModulePlugin.IsHubLogin())
			{
				PopupTask.LoadPopup("POPUP_STR_HUBLOGIN_YESNO");
				return;
			}
			ModulePlugin.ShowProgressIndicator(true);
			// The net state records whether this is a save or a load before the hub data check
			// runs. The check is given `ModulePlugin.g_GameObject` and the method name
			// "OnGameDataCheck" for its answer.
			ModulePlugin.g_nHubDataNetState = ModulePlugin.HubDataNetState.SAVE_RQUEST;
			DRATADEXHubAndroid.DRATADEXHub.GameDataCheck(ModulePlugin.g_GameObject, "OnGameDataCheck");
		}
		else if (PopupTask.curTask.strIndex== "POPUP_STR_HUBLOAD_YESNO")
		{
			if (Main.MySaveData.IsGuestID == true || !ModulePlugin.IsHubLogin())
			{
				PopupTask.LoadPopup("POPUP_STR_HUBLOGIN_YESNO");
				return;
			}
			ModulePlugin.ShowProgressIndicator(true);
			ModulePlugin.g_nHubDataNetState = ModulePlugin.HubDataNetState.LOAD_REQUEST;
			DRATADEXHubAndroid.DRATADEXHub.GameDataCheck(ModulePlugin.g_GameObject, "OnGameDataCheck");
		}
		// Hub 로그인
		else if (PopupTask.curTask.strIndex == "POPUP_STR_HUBLOGIN_YESNO")
		{
			ModulePlugin.g_script.HubOpenLogin();
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_CHOICELOGIN_YESNO")
		{
			DRATADEXHubAndroid.DRATADEXHub.DashboardOpen();
			StatusBarPanel.SendFlurryEvent_SelectMemu(EnumList.MenuDepth.GalrarexHub);
		}
	}

	public void ButtonClickNo(IUIObject obj)
	{
		// While the tutorial is in progress (`m_nTutorialCount` in [0, `m_TutorialStep.Length`)),
		// No on the buy popups is ignored and the popup stays open. With a length of 5, counts 0–4
		// ignore it and 5 allows it.
		if(Main.MySaveData.m_MissionData != null &&
			Main.MySaveData.m_MissionData.m_nTutorialCount >=0 &&
			Main.MySaveData.m_MissionData.m_nTutorialCount < TutorialGuide.m_TutorialStep.Length)
		{
			if(PopupTask.curTask.strIndex == "POPUP_STR_BUYCASHITEM_YESNO" ||
				PopupTask.curTask.strIndex =="POPUP_STR_BUYCOINITEM_YESNO")
				return;
		}
		
		DestroyPanel();
		if (PopupTask.curTask.strIndex == "POPUP_STR_MOODZERO_YESNO")
		{
			// Declining to restore mood ends the relationship: it is saved, the boyfriend
			// character is removed if on the Street, the event is sent, and the breakup scene
			// loads with a 0.5 transition on a white colour.
			Main.MySaveData.m_MyFriendData.FlirtEnd();
			Main.MySaveData.SaveNormal();
			if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Street)
			{
				UnityEngine.GameObject myboy = UnityEngine.GameObject.Find("CharacterMyBoyPoint");
				if (myboy)
				{
					Main.g_CharacterAnimator.removeCharacter(StreetMain.m_MyFriendCharacter);
					UnityEngine.Object.Destroy(myboy);					
				}	
			}
			FriendPopup.SendFlurryEvent_Breakup(true);
			LoadTransition.Load("TOPTALENT_Scene_BreakUp", 0.5f, null, new UnityEngine.Color(1.0f, 1.0f, 1.0f), false);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_REMAINITEM_YESNO")
		{
			
			if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Salon)
			{
				SalonMain salonMain = UnityEngine.GameObject.Find("UI_Salon Panel").GetComponent<SalonMain>();
				// Reverts the salon changes and then moves to the menu that was about to be
				// opened.
				salonMain.UndoButton();	
				StatusBarPanel.GoQuickMenu(StatusBarPanel.g_WillMenuScene);
			}
		}	
		else if (PopupTask.curTask.strIndex == "POPUP_STR_BUYCASHITEM_YESNO" ||
				PopupTask.curTask.strIndex == "POPUP_STR_BUYCOINITEM_YESNO")
		{
			if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.CashShop)
			{
				CashShopMain.g_CashItemWillBuyed = null;
			}
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_TUTORIAL1_YESNO" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_TUTORIAL2_YESNO" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_TUTORIAL3_YESNO" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_TUTORIAL4_YESNO")
		{
			// Declining a tutorial offer ends the tutorial and saves the mission data.
			Main.g_MissionCheck.EndTutorial();
			Main.MySaveData.SaveMission();
		}
		else if (PopupTask.curTask.strIndex== "POPUP_STR_LEBIHUB_YESNO")
		{
			// Marks the in-app flow as an error and asks the cash shop to rebuild its scroll list.
			ModulePlugin.g_InAppState = ModulePlugin.InappState.Error;
			CashShopMain.m_bRecreateScrollListReservedOnEvent = true;
		}	
		else if (PopupTask.curTask.strIndex == "POPUP_STR_LEBIINAPP_YESNO")
		{
			CashShopMain.g_CashItemWillBuyed = null;
		}
	}
	
	/// <summary>
	/// OK handler: the panel is destroyed, then the follow-up for `strIndex` runs. The literal-key
	/// checks come before the board-type check, so those layouts never reach the reward-item
	/// branch.
	/// </summary>
	public void ButtonClickOK(IUIObject obj)
	{
		DestroyPanel();
		
		if(PopupTask.curTask.strIndex == "POPUP_STR_INGAME_OK")
		{
			StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.Street;
			LoadTransition.Load("TOPTALENT_Scene3", 0.5f, null, new UnityEngine.Color(1.0f, 1.0f, 1.0f), true);
			Main.IsGameStart = true;
		}
		else if(PopupTask.curTask.strIndex == "Tutorial")
		{
			// `strParam1` is the mission id, passed as `uint` to `SetNewCheck`, and the mission
			// data is saved right away.
			Main.MySaveData.m_MissionData.SetNewCheck(uint.Parse(PopupTask.curTask.strParam1));
			Main.MySaveData.SaveMission();
		}
		else if(PopupTask.curTask.strIndex == "MissionSuccess")
		{
			if(Main.g_MissionCheck.m_Table[uint.Parse(PopupTask.curTask.strParam1)].m_RewardType == EnumList.RewardType.ITEM)
			{
				// An item reward chains a second popup for the received item, passing the item
				// code held in `m_nRewardValue`.
				PopupTask.LoadRewardItemPopup(Main.g_MissionCheck.m_Table[uint.Parse(PopupTask.curTask.strParam1)].m_nRewardValue);
			}
		}
		else if (popupBoardType == PopupData.BoardType.Reward
			&& PopupTask.curTask.eRewardType == EnumList.RewardType.ITEM)
		{
			if(PopupTask.curTask.strIndex == "POPUP_STR_AUDITIONTIARA_OK")
			{
				// The tiara reward also asks the server for the audition present before the item
				// popup is queued.
				NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Answer_AuditionPresent);
			}
			PopupTask.LoadRewardItemPopup(PopupTask.curTask.nRewardValue);
		}
		else if(PopupTask.curTask.strIndex == "POPUP_STR_DURATIONTIME_OK")
		{
			// When several duration popups are stacked, only the one closed while no other is
			// still held by `PopupTask` loads the Dress scene.
			if (PopupTask.IsContains("POPUP_STR_DURATIONTIME_OK") == false)
			{
				StatusBarPanel.g_CurMenuScene= EnumList.MenuDepth.Dress;
				LoadTransition.Load("TOPTALENT_Scene4", 0.5f, null, new UnityEngine.Color(1.0f, 1.0f, 1.0f), true);
			}
		}
		else if(PopupTask.curTask.strIndex == "POPUP_STR_FLIRTSUCCESS_OK")
		{
			Main.PlayBGMNormal();
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Street);
		}
		else if(PopupTask.curTask.strIndex == "POPUP_STR_KTPROMOTION_OK")
		{
			Main.MySaveData.ApplyReward(PopupTask.curTask.eRewardType, PopupTask.curTask.nRewardValue);
			
			JSONObject jsonValue = Main.MySaveData.m_EventSaveData.m_Json;
			jsonValue.AddField("OllehMarket_NewUser_Gift", true);
			
			Main.MySaveData.SaveEvent();
		}
		else if(PopupTask.curTask.strIndex == "POPUP_STR_CSREWARD_OK" ||
				PopupTask.curTask.strIndex == "POPUP_STR_REFUND_OK")
		{
			NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Answer_Present);
		}
		else if(PopupTask.curTask.strIndex == "POPUP_STR_AUDITIONPRIZE_OK" ||
			PopupTask.curTask.strIndex == "POPUP_STR_AUDITIONPASS_OK")
		{
			NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Answer_AuditionPresent);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_AUDITIONJOIN_OK" ||
			PopupTask.curTask.strIndex == "POPUP_STR_AUDITIONFAILNETWORK_OK")
		{
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Street);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_FAILNETWORK_OK")
		{
			if (Main.g_Script.NetworkErrorYesCallback != null)
			{
				// The callback is cleared before it is invoked, so it runs once even if it raises
				// the error popup again and sets a new callback.
				Main.DoNetworkErrorYesDelegate networkErrorDelegate = Main.g_Script.NetworkErrorYesCallback;
				Main.g_Script.NetworkErrorYesCallback = null;
				networkErrorDelegate();
			}
		}	
		else if (PopupTask.curTask.strIndex == "POPUP_STR_COMPLETESAVE_OK" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_COMPLETELOAD_OK")
		{
			Main.ResetGame();
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_AUTOTIME_OK" ||
				 PopupTask.curTask.strIndex == "POPUP_STR_MACADDFAIL_OK")
		{
			UnityEngine.Application.Quit();
		}
	}
	
	public void ButtonClickGo(IUIObject obj)
	{
		// The version popups open the review page and leave the panel up; every other Go destroys
		// the panel.
		if (PopupTask.curTask.strIndex == "POPUP_STR_VERSIONUPDATE_GOSTAY" ||
			PopupTask.curTask.strIndex == "POPUP_STR_VERSIONCHECK_GOSTAY")
		{
			ModulePlugin.g_script.OpenReviewWebPage();
		}
		else
		{
			DestroyPanel();
		}
		
		// Two separate if-chains follow, so a key can match one branch in each. The keys in this
		// document each match only one.
		bool bStayLCLScene = (PopupTask.curTask.strIndex == "POPUP_STR_NOTENOUGHSTYLE_GOSTAY" ||
			PopupTask.curTask.strIndex == "POPUP_STR_BEACHCLUBSTYLE_GOSTAY" ||
			PopupTask.curTask.strIndex == "POPUP_STR_ONLYBEACHCLUB_GOSTAY");
		
		if (bStayLCLScene == true)
		{
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Dress);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_NOTENOUGHITEM_GOSTAY")
		{
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Shop);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_NOTENOUGHCASH_GOSTAY")
		{
			// Not enough cash opens the ATM page at position 1.0 and resets the salon's total pay;
			// not enough coin opens the same page at 0.0.
			SalonMain.g_nAllPayValue = 0;
			Main.g_nCashReservedOpenpage= EnumList.CashItemShopType.ATM;
			Main.g_fCashReservedOpenpagePos = 1.0f;
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.CashShop);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_NOTENOUGHCOIN_GOSTAY")
		{
			Main.g_nCashReservedOpenpage= EnumList.CashItemShopType.ATM;
			Main.g_fCashReservedOpenpagePos = 0.0f;
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.CashShop);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_LOVESHACKLE_GOSTAY")
		{
			Main.g_nCashReservedOpenpage= EnumList.CashItemShopType.TICKET;
			Main.g_fCashReservedOpenpagePos = 0.0f;
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.CashShop);
		}
		
		if (PopupTask.curTask.strIndex == "POPUP_STR_NOTENOUGHENERGY_GOSTAY")
		{
			Main.g_nCashReservedOpenpage= EnumList.CashItemShopType.ENERGY;
			Main.g_fCashReservedOpenpagePos = 0.0f;
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.CashShop);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_AUDITIONOPEN_GOSTAY")
		{
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Street);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_NOTENOUGHCLOSET_GOSTAY" ||
			PopupTask.curTask.strIndex == "POPUP_STR_ACCESSORYMANIA_GOSTAY")
		{
			// These branches set the shop page but leave `g_fCashReservedOpenpagePos` at whatever
			// value it last had.
			Main.g_nCashReservedOpenpage= EnumList.CashItemShopType.UPGRADE;
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.CashShop);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_USEDBOYFRIEND_GOSTAY")
		{
			Main.g_nCashReservedOpenpage= EnumList.CashItemShopType.TICKET;
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.CashShop);
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_SPECIALEVENT_GOSTAY")
		{
			Main.g_nCashReservedOpenpage= EnumList.CashItemShopType.SALE;
			Main.g_fCashReservedOpenpagePos = 0.0f;
			StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.CashShop);
		}
	}

	public void ButtonClickStay(IUIObject obj)
	{
		// Stay destroys the panel first. The version check then quits the application, while the
		// update notice goes on to ask for presents with no popup shown.
		DestroyPanel();
		
		if (PopupTask.curTask.strIndex == "POPUP_STR_VERSIONCHECK_GOSTAY")
		{
			UnityEngine.Application.Quit();
		}
		else if (PopupTask.curTask.strIndex == "POPUP_STR_VERSIONUPDATE_GOSTAY")
		{
			NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Ask_Present, null, NetworkMain.PopupVisible.Nothing);			
		}
	}
	
	private void ShowRewardPay(EnumList.RewardType rewardType)
	{
		// Enables the single icon for the reward type. MAX_ENERGY and ENERGY share one icon, and
		// any other type shows none. Unlike `HideAllRewardPay`, it does not null-check the icons.
		switch (rewardType)
		{
			case EnumList.RewardType.CASH:
				RewardTypeCashObj.active = true;
				break;
			case EnumList.RewardType.COIN:
				RewardTypeCoinObj.active = true;
				break;
			case EnumList.RewardType.ITEM:
				RewardTypeItemObj.active = true;
				break;
			case EnumList.RewardType.CLOSET_SIZE:
				RewardTypeClosetSizeObj.active = true;
				break;
			case EnumList.RewardType.REFILL_TIME:
				RewardTypeRefillTimeObj.active = true;
				break;
			case EnumList.RewardType.MAX_ENERGY:
			case EnumList.RewardType.ENERGY:
				RewardTypeMaxEnergyObj.active = true;
				break;
		}
	}
	
	private void HideAllRewardPay()
	{
		// Null-checked so it can run in `Start` even on prefabs that lack some reward icons.
		if (RewardTypeCoinObj)
			RewardTypeCoinObj.active = false;
		if (RewardTypeCashObj)
			RewardTypeCashObj.active = false;
		if (RewardTypeItemObj)
			RewardTypeItemObj.active = false;
		if (RewardTypeRefillTimeObj)
			RewardTypeRefillTimeObj.active = false;
		if (RewardTypeMaxEnergyObj)
			RewardTypeMaxEnergyObj.active = false;
		if (RewardTypeClosetSizeObj)
			RewardTypeClosetSizeObj.active = false;
	}
	
	private void PlaySoundPopup()
	{
		AudioManager.Play(EffectIndex.Index.S_POPUP);
	}
	
	private void PlaySoundRewardPopup()
	{
		AudioManager.Play(EffectIndex.Index.S_REWARD_POPUP);
	}
}
