/*
 * Runs the best-dress ranking view of the audition screen. Start activates the UI, wires three hub
 * tabs, sets up the left character and asks the server for ranking data, which SetRankingData
 * stores in static fields. Update polls AuditionSub.s_nState: at Ranking_UpdateUI it fills the
 * tabs and requests the chosen hub's character data, and once that arrives and the left animator
 * is Entering it shows the hub name and rebuilds the item slot list from the costume JSON. Slot
 * taps select an item or open purchase popups, and a confirmed purchase rebuilds the list. The
 * collider named _Collider_BlockInput is shifted 1000 units back on z while a request is pending
 * and forward again once the animator reaches WaitUserInput.
 */
using System;
using System.Collections;
using UnityEngine;

public class AuditionSubBestDress
{
	private AuditionSub m_RootMng = null;
	/// <summary>
	/// Static, so SetRankingData can fill it before any instance method runs. EnterServer nulls it,
	/// and Update and UpdateUI read its "info" list.
	/// </summary>
	private static JSONObject		m_jsonRankingData;
	/// <summary>
	/// Hub uid kept as a double because it comes from a JSON number. It is -1 after Start, then the
	/// first info entry's hubUid, then the pressed tab's Data.
	/// </summary>
	private static double 			m_nSelectHubID;
	/// <summary>
	/// Indexes the "info" list when the hub name is shown, so tab order must match info order.
	/// </summary>
	private static TabGroup m_nCurTab = TabGroup.First;

	/// <summary>
	/// Set when character data is requested and cleared after one rebuild, so a response triggers a
	/// single list rebuild.
	/// </summary>
	private bool	m_bNeedRefreshItemList;
	/// <summary>
	/// Holds an item ID, not a list position. recreateItemsList compares it with each itemData.ID
	/// to decide which slot gets the highlight.
	/// </summary>
	private int		m_nSelectedIndex		= 0;
	/// <summary>
	/// Saved before a tap-driven rebuild so the list keeps its scroll offset.
	/// </summary>
	private float	m_ScrollPos				= 0.0f;

	private UIButton	m_ObjCloseBtn			= null;
	private UIRadioBtn[]m_ObjTabs				= new UIRadioBtn[3];
	private SpriteText 	m_ObjHubName			= null;
	private SpriteText	m_ObjItemName			= null;
	private UIScrollList 	m_ScrollList			= null;

	/// <summary>
	/// World-space y offset of the second slot in a row, relative to the first slot.
	/// </summary>
	public	float g_fItemSlotSpacingHeight = -173.0f;
	private GameObject		g_ItemSlotPrefab				= null;
	private GameObject		g_ItemSlotPrefabCashMark		= null;
	private GameObject		g_ItemSlotStypePrefabWork		= null;
	private GameObject		g_ItemSlotStypePrefabClub		= null;
	private GameObject		g_ItemSlotStypePrefabDual		= null;
	private GameObject		g_ItemSlotTimeIconPrefab		= null;
	private GameObject		g_ItemSlotSelect				= null;
	private GameObject		g_ItemSlotPrefabCostCash		= null;
	private GameObject		g_ItemSlotPrefabCostCoin		= null;
	private GameObject		g_ItemSlotPrefabBuy				= null;
	private GameObject		g_ItemSlotPrefabPayCheck		= null;

	private GameObject m_objBlockInput		= null;
	private GameObject g_ButtonAuditionTopMassage		= null;

	/// <summary>
	/// Item awaiting purchase confirmation. It carries the choice from the popup to
	/// DoBuySelectItem.
	/// </summary>
	private static ItemData		s_BuyTargetItem 				= null;

	public enum TabGroup
	{
		First = 0,
		Second = 1,
		Third = 2,
		Max = 3,
	}

	public 	AuditionSubBestDress( AuditionSub RootMng )
	{
		m_RootMng = RootMng;
	}

	public void Start()
	{
		// The input-blocking collider is taken from the first UI root that is visited.
		foreach(GameObject obj in m_RootMng.g_objBestDressUIs)
		{
			obj.SetActiveRecursively(true);

			if( null == m_objBlockInput)
			{
				m_objBlockInput = obj.transform.FindChild("_Collider_BlockInput").gameObject;
			}
		}
		g_ButtonAuditionTopMassage = GameObject.Find("Top_TipMessage").gameObject;

		g_ItemSlotPrefab			= m_RootMng.g_ItemSlotPrefab;
		g_ItemSlotPrefabCashMark	= m_RootMng.g_ItemSlotPrefabCashMark;
		g_ItemSlotStypePrefabWork	= m_RootMng.g_ItemSlotStypePrefabWork;
		g_ItemSlotStypePrefabClub	= m_RootMng.g_ItemSlotStypePrefabClub;
		g_ItemSlotStypePrefabDual	= m_RootMng.g_ItemSlotStypePrefabDual;
		g_ItemSlotTimeIconPrefab 	= m_RootMng.g_ItemSlotTimeIconPrefab;
		g_ItemSlotSelect			= m_RootMng.g_ItemSlotSelect;
		g_ItemSlotPrefabCostCash 	= m_RootMng.g_ItemSlotPrefabCostCash;
		g_ItemSlotPrefabCostCoin 	= m_RootMng.g_ItemSlotPrefabCostCoin;
		g_ItemSlotPrefabBuy		 	= m_RootMng.g_ItemSlotPrefabBuy;
		g_ItemSlotPrefabPayCheck	= m_RootMng.g_ItemSlotPrefabPayCheck;

		// -1 marks "no hub yet" until SetRankingData runs.
		m_nSelectHubID				= -1;
		m_nCurTab = TabGroup.First;

		// The tab buttons, scroll list and text fields are all looked up under element 0 of
		// g_objBestDressUIs.
		GameObject objRootUI	= m_RootMng.g_objBestDressUIs[(int)TabGroup.First];
		m_ScrollList	= objRootUI.transform.FindChild("ScrollList").gameObject.GetComponent<UIScrollList>();

		m_ObjTabs[0]	= objRootUI.transform.FindChild("BTN_BestDress1").gameObject.GetComponent<UIRadioBtn>();
		m_ObjTabs[0].SetValueChangedDelegate( PressTab );
		m_ObjTabs[1]	= objRootUI.transform.FindChild("BTN_BestDress2").gameObject.GetComponent<UIRadioBtn>();
		m_ObjTabs[1].SetValueChangedDelegate( PressTab );
		m_ObjTabs[2]	= objRootUI.transform.FindChild("BTN_BestDress3").gameObject.GetComponent<UIRadioBtn>();
		m_ObjTabs[2].SetValueChangedDelegate( PressTab );
		m_ObjHubName	= objRootUI.transform.FindChild("HubName01/TEXT_HubName").gameObject.GetComponent<SpriteText>();
		m_ObjItemName	= objRootUI.transform.FindChild("TEXT_Dress_Name").gameObject.GetComponent<SpriteText>();

		// 왼쪽 캐릭터 시작
		AuditionSub.CharSide side = AuditionSub.CharSide.Left;
		Character charControl		= Main.g_MyCharacter;
		m_RootMng.InitChracterControl( charControl, side );
		m_RootMng.m_Animator.InitAni( charControl, side );
		m_RootMng.g_Chars[(int)side]	= charControl;

		AuditionSub.m_nWaitDataSide     = AuditionSub.CharSide.Left;

		// The request is sent only after the tabs exist, because the response path through
		// UpdateUI writes into m_ObjTabs.
		EnterServer();
	}

	private void EnterServer()
	{
		// State and cached JSON are cleared before the request so Update cannot act on data from
		// an earlier visit.
		AuditionSub.s_nState 				= AuditionSub.NetState.NULL;
		m_jsonRankingData					= null;
		for( int i = 0; i < AuditionSub.m_jsonCharacterDatas.Length; i ++ )
			AuditionSub.m_jsonCharacterDatas[i]	= null;

		NetworkMain.g_script.ReqeustData( NetworkMain.NetState.Audition_Ranking, null, NetworkMain.PopupVisible.All, string.Empty );
		AuditionSub.s_nState = AuditionSub.NetState.Ranking_WaitSeverEnter;
	}

	public static void SetRankingData( JSONObject json )
	{
		// Stores a copy of the JSON, and the first "info" entry becomes the default hub. An empty
		// info list makes infoList[0] throw.
		m_jsonRankingData = json.Copy();

		ArrayList infoList	= m_jsonRankingData.GetField("info").list;
		m_nSelectHubID		= ((JSONObject)infoList[0]).GetField("hubUid").n;
	}

	private void RequestRankingCharacterData( int nSelectUID )
	{
		// The request body is {"showType":2,"showHubUid":uid}.
		JSONObject	jsonRequest = new JSONObject(JSONObject.Type.OBJECT);
		jsonRequest.AddField( "showType", 2 );
		jsonRequest.AddField( "showHubUid", nSelectUID );

		// The waiting side's animation is reset and its cached data nulled, so Update waits for
		// the new response instead of showing the old character.
		m_RootMng.m_Animator.ChangeAniState( AuditionCharacterAnimater.StateChangeEvent.Reset, AuditionSub.m_nWaitDataSide );
		AuditionSub.m_jsonCharacterDatas[(int)AuditionSub.m_nWaitDataSide]	= null;
		AuditionSub.s_nState 												= AuditionSub.NetState.WaitCharacterData;
		m_bNeedRefreshItemList												= true;

		NetworkMain.g_script.ReqeustData( NetworkMain.NetState.Audition_RankingChracter, jsonRequest, NetworkMain.PopupVisible.All, string.Empty ); 

		// The collider moves only when z is above 900, so repeated requests don't stack. For
		// example, z 1000 becomes 0, and a second call at z 0 does nothing.
		if( 900.0f < m_objBlockInput.transform.position.z )
		{
			m_objBlockInput.transform.Translate( new Vector3( 0.0f, 0.0f, -1000.0f ) );
		}
	}

	public void Update()
	{
		if( AuditionSub.s_nState == AuditionSub.NetState.Ranking_UpdateUI )
		{
			// UpdateUI ends by sending a request that sets s_nState to WaitCharacterData, so it
			// runs once per ranking response.
			UpdateUI();
		}

		if( null != AuditionSub.m_jsonCharacterDatas[0] )
		{
			AuditionCharacterAnimater.CharAniState left	= m_RootMng.m_Animator.GetAniState( AuditionSub.CharSide.Left );
			// While Entering, the hub name is rewritten every frame, but m_bNeedRefreshItemList
			// limits the rebuild to once per request. Selection and scroll position also reset
			// here for each newly shown character.
			if( AuditionCharacterAnimater.CharAniState.Entering == left )
			{
				ArrayList infoList		= m_jsonRankingData.GetField("info").list;
				m_ObjHubName.Text		= ((JSONObject)infoList[(int)m_nCurTab]).GetField("hubNickname").str;

				if( true == m_bNeedRefreshItemList )
				{
					m_nSelectedIndex 		= 0;
					m_ScrollPos  			= 0.0f;
					m_bNeedRefreshItemList	= false;
					g_ButtonAuditionTopMassage.SetActiveRecursively(true);
					
					recreateItemsList();
				}
			}
		}

		//조작가능
		if( AuditionCharacterAnimater.CharAniState.WaitUserInput == m_RootMng.m_Animator.GetAniState(AuditionSub.m_nWaitDataSide) )
		{
			// This mirrors the shift in RequestRankingCharacterData. It applies only at z of 900
			// or less, so z 0 becomes 1000 once.
			if( 900.0f >= m_objBlockInput.transform.position.z )
			{
				m_objBlockInput.transform.Translate( new Vector3( 0.0f, 0.0f, 1000.0f ) );
			}
		}
	}

	private void UpdateUI()
	{
		int i = 0;
		ArrayList infoList		= m_jsonRankingData.GetField("info").list;
		foreach (JSONObject json in infoList)
		{
			// Only the first three info entries reach the tabs. With fewer entries, the remaining
			// tabs keep their previous Data.
			if( i > ((int)TabGroup.Max)-1 )
				break;
			
			m_ObjTabs[i].Data	= json.GetField("hubUid").n;
			
			i ++;
		}
		
		SpriteText rankText = g_ButtonAuditionTopMassage.gameObject.GetComponentInChildren<SpriteText>();
		// String 171 is formatted with the audition number and the dress code name.
		rankText.Text = string.Format( Main.g_StringDataTable.GetStringData(171), (int)m_jsonRankingData.GetField("auditionNum").n, Main.g_StringDataTable.GetStringDressCode((int)m_jsonRankingData.GetField("dressCode").n) );

		RequestRankingCharacterData( (int)m_nSelectHubID );
	}
	
	public void recreateItemsList()
	{
		// Builds one slot per ItemGroup, reading the uid from the costume field named after the
		// lowercased group. Uids missing from the item table are skipped.
		JSONObject	jsonCostume		= AuditionSub.m_jsonCharacterDatas[(int)AuditionSub.m_nWaitDataSide];

		m_ScrollList.ClearList(true);   // Clear the items within.

		int nItemSlotCount = 0;
		UIListItemContainer currentContainer = null;
		GameObject spacingObj = null;
		GameObject itemParentObj = null;

		for(int i=0; i<(int)EnumList.ItemGroup.Max; i++)
		{
			EnumList.ItemGroup group = (EnumList.ItemGroup)i;
			int itemUid = (int)jsonCostume.GetField(group.ToString().ToLower()).n;
			ItemData itemData = null;

			Main.g_ItemDataTable.LookupData(itemUid, ref itemData);

			if(itemData == null) continue;

			GameObject buttonObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotPrefab);

			buttonObj.name =  itemData.ID.ToString();

			// The icon prefab is optional and loaded by item ID. Without it the slot shows no
			// icon.
			UnityEngine.Object prefab = Resources.Load("Prefabs/ItemSlotIcons/" + itemData.ID);
			if( null != prefab )
			{
				GameObject cloned = (GameObject)UnityEngine.Object.Instantiate(prefab);
				cloned.transform.parent = buttonObj.transform;
			}

			// The style mark prefab is chosen by StyleType, and its label shows StyleValue.
			GameObject slotSyleObj = createItemStyleMark(itemData);
			
			UIListItem iconLabel = (UIListItem)slotSyleObj.GetComponent("UIListItem");
			iconLabel.Text = itemData.StyleValue.ToString();
			
			slotSyleObj.transform.parent = buttonObj.transform;

			// A price tag appears only for groups before Accessory that are not collection
			// rewards.
			if(i < (int)EnumList.ItemGroup.Accessory)
			{
				if(Main.g_CollectionDataTable.IsCollectionRewardItem((uint)itemUid) == false)
				{
					GameObject toBuyObj = null;
					if(itemData.PayType==EnumList.PayType.Cash)	toBuyObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotPrefabCostCash);
					else toBuyObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotPrefabCostCoin);

					UIListItem costLabel	= (UIListItem)toBuyObj.GetComponent("UIListItem");
					costLabel.Text			= itemData.PayValue.ToString();
					toBuyObj.transform.parent = buttonObj.transform;
				}

			}

			if(itemData.PayType == EnumList.PayType.Cash)
			{
				GameObject slotCashMarkObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotPrefabCashMark);
				slotCashMarkObj.transform.parent = buttonObj.transform;
			}

			if(Main.MySaveData.m_ItemList.IsExist(itemData.ID) == true)
			{
				GameObject slotPayCheckObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotPrefabPayCheck);
				slotPayCheckObj.transform.parent = buttonObj.transform;
				// The owned check mark is placed at the button's local position plus the prefab's
				// own offset.
				slotPayCheckObj.transform.localPosition = new Vector3(buttonObj.transform.localPosition.x + g_ItemSlotPrefabPayCheck.transform.localPosition.x,
				                                                       buttonObj.transform.localPosition.y + g_ItemSlotPrefabPayCheck.transform.localPosition.y,
				                                                       buttonObj.transform.localPosition.z + g_ItemSlotPrefabPayCheck.transform.localPosition.z);
			}
			
			if(m_nSelectedIndex == itemData.ID)
			{
				GameObject selectEffct = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotSelect);
				selectEffct.transform.parent = buttonObj.transform;

				// A z of -0.01 puts the highlight just in front of the slot.
				selectEffct.transform.localPosition = new Vector3(selectEffct.transform.localPosition.x, selectEffct.transform.localPosition.y, -0.01f);

				m_ObjItemName.Text = Main.g_StringDataTable.GetItemName(itemData.ID);

				// The buy button uses the same conditions under which a second tap opens the buy
				// confirmation: not owned, before Accessory, not a reward.
				if(Main.MySaveData.m_ItemList.IsExist(itemData.ID) == false && (int)itemData.Group < (int)EnumList.ItemGroup.Accessory &&  Main.g_CollectionDataTable.IsCollectionRewardItem((uint)itemUid) == false)
				{
					GameObject slotBuyObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotPrefabBuy);
					slotBuyObj.transform.parent = buttonObj.transform;
					slotBuyObj.transform.localPosition = new Vector3(buttonObj.transform.localPosition.x + slotBuyObj.transform.localPosition.x,
					                                                   buttonObj.transform.localPosition.y + slotBuyObj.transform.localPosition.y,
					                                                   buttonObj.transform.localPosition.z + slotBuyObj.transform.localPosition.z);
				}
			}

			UIRadioBtn buttomEvent = (UIRadioBtn)buttonObj.GetComponent("UIRadioBtn");
			// The item ID is stored on the button so the tap handler can find the item again.
			buttomEvent.data = itemData.ID;

			buttomEvent.AddInputDelegate(ItemSlotSelectInput);

			// Slots are paired into rows. An even count starts a new container and list item, and
			// an odd count hangs under the previous even button, one spacing lower. For example, 5
			// items give ItemSlot0, ItemSlot1 and ItemSlot2, and the last row holds one slot.
			if(nItemSlotCount%2 == 0)
			{
				itemParentObj = new GameObject("ItemSlot" + (nItemSlotCount/2).ToString());
				spacingObj = buttonObj;
				
				buttonObj.transform.localPosition = Vector3.zero;
				currentContainer = itemParentObj.AddComponent<UIListItemContainer>();

			}
			else
			{
				buttonObj.transform.parent = spacingObj.transform;
				buttonObj.transform.position = new Vector3(spacingObj.transform.position.x,
				                                                  spacingObj.transform.position.y + g_fItemSlotSpacingHeight,
				                                                  spacingObj.transform.position.z);

				buttonObj.SetActiveRecursively(spacingObj.active);
			}
			
			currentContainer.MakeChild(buttonObj);
			
			if(nItemSlotCount%2 == 0)               m_ScrollList.AddItem(itemParentObj);
			
			nItemSlotCount ++;
		}
		// This restores the offset saved by the tap handler; after a new character it is 0.
		m_ScrollList.ScrollPosition		= m_ScrollPos;
	}
	/// <summary>
	/// Returns null for any StyleType other than Club, Work or Dual.
	/// </summary>
	private GameObject createItemStyleMark(ItemData itemData)
	{
		GameObject slotSyleObj = null;
		if(itemData.StyleType ==  EnumList.StyleType.ClubStyle)
		{
			slotSyleObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotStypePrefabClub);
		}
		else if(itemData.StyleType ==  EnumList.StyleType.WorkStyle)
		{
			slotSyleObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotStypePrefabWork);
		}
		else if(itemData.StyleType ==  EnumList.StyleType.DualStyle)
		{
			slotSyleObj = (GameObject)UnityEngine.Object.Instantiate(g_ItemSlotStypePrefabDual);
		}

		return slotSyleObj;
	}

	private void PressTab( IUIObject obj )
	{
		UIRadioBtn control		= (UIRadioBtn)obj;
		TabGroup selectedTab	= TabGroup.First;

		// Radio buttons also fire when they are turned off. Only the newly selected tab is
		// handled.
		if( false == control.Value )
		{
			return;
		}

		if( control.name == "BTN_BestDress1" )
		{
			selectedTab = TabGroup.First;
		}
		else if( control.name == "BTN_BestDress2" )
		{
			selectedTab = TabGroup.Second;
		}
		else if( control.name == "BTN_BestDress3" )
		{
			selectedTab = TabGroup.Third;
		}

		// Data holds the hubUid that UpdateUI placed on the tab.
		m_nSelectHubID	= (double)control.Data;
		RequestRankingCharacterData( (int)m_nSelectHubID );
		m_nCurTab = selectedTab;
	}

	private void ItemSlotSelectInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIRadioBtn m_btnTemp = (UIRadioBtn)ptr.targetObj;
		
		ItemData itemData = null;
		Main.g_ItemDataTable.LookupData((int)m_btnTemp.data, ref itemData);
		AudioManager.Play(EffectIndex.Index.ListItemSelect);
		
		// The first tap on a slot selects it. A second tap on an unowned item opens a warning for
		// accessories and rewards, otherwise a buy confirmation with name and price. Owned items
		// only redraw.
		if(m_nSelectedIndex == (int)m_btnTemp.Data)
		{
			if(Main.MySaveData.m_ItemList.IsExist(itemData.ID) == false)
			{
				if(itemData.Group >= EnumList.ItemGroup.Accessory)
				{
					PopupTask.LoadPopup( "POPUP_STR_WARNINGACCESSORY_OK" );
				}
				else if(Main.g_CollectionDataTable.IsCollectionRewardItem((uint)itemData.ID) == true)
				{
					PopupTask.LoadPopup( "POPUP_STR_REWARDBUYWARNING_OK" );
				}
				else
				{
					s_BuyTargetItem = itemData;
					// The confirmation popup calls back into DoBuySelectItem, which reads
					// s_BuyTargetItem.
					Main.g_Script.BuyYesCallback = new Main.DoBuyYesDelegate(DoBuySelectItem);
					PopupTask.LoadPopup( s_BuyTargetItem.PayType == EnumList.PayType.Cash ?"POPUP_STR_BUYCASHITEM_YESNO" : "POPUP_STR_BUYCOINITEM_YESNO", Main.g_StringDataTable.GetItemName(s_BuyTargetItem.ID), s_BuyTargetItem.PayValue.ToString() );			
				}
			}
		}
		else
		{
			m_nSelectedIndex = (int)m_btnTemp.Data;         
		}

		// The scroll offset is saved before the rebuild moves the highlight, and the top message
		// is hidden.
		m_ScrollPos  = m_ScrollList.ScrollPosition;
		g_ButtonAuditionTopMassage.SetActiveRecursively(false);
		recreateItemsList();
	}
	
	public void DoBuySelectItem()
	{
		// The guard skips callbacks that arrive with no pending item.
		if(s_BuyTargetItem == null) return;
		
		bool buyComplete = Main.MySaveData.BuyItem(s_BuyTargetItem.ID);
		
		if(buyComplete)
		{
			AudioManager.Play(EffectIndex.Index.Buy);
			ViewDressRoom.SendFlurryEvent_BuyShopItem(s_BuyTargetItem.ID, 0);

			// A successful purchase rebuilds the list so the check mark replaces the buy button
			// and price.
			recreateItemsList();
		}
		
		// The pending item is cleared whether or not the purchase succeeded.
		s_BuyTargetItem = null;
	}
}
