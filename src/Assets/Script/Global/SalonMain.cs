/*
 * Runs the salon screen, where the player previews and buys hair style, hair color, body color and
 * face. The four radio tabs and slot taps only queue a list rebuild through
 * SetReadyToCreateScrollList. Update then starts the CreateScrollListTabStart coroutine, which
 * fills a two-column scroll list with composited icon slots. Tapping an unselected slot previews
 * it on the character; tapping the selected one offers to buy it. buyList keeps one pending item
 * per tab, and Update turns it into g_nAllPayValue each frame for AllBuyButton, DoAllBuy and
 * UndoButton. Only one rebuild runs at a time, and a progress indicator stays up until it ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Fashion studio
public class SalonMain : CharacterView
{
	/// <summary>
	/// The non-negative values index buyList, m_ScrollPos and nScrollListGroupOrder, so they must
	/// stay 0..3 in the same order as that array. NULL (-1) means no rebuild is requested.
	/// </summary>
	public enum BodySelectGroup
	{
		NULL = -1,

		Hair = 0,
		HairColor,
		BodyColor,
		Face,
		Max,
	}	
	/// <summary>
	/// The tab whose list is on screen. It is set only at the end of a rebuild, and the tap and buy
	/// handlers read it to pick the data table and the save slot.
	/// </summary>
	private BodySelectGroup m_CurGroupTab;
	
	public UIRadioBtn g_ButtonGroup_Style;
	public UIRadioBtn g_ButtonGroup_Color;
	public UIRadioBtn g_ButtonGroup_Skin;
	public UIRadioBtn g_ButtonGroup_Face;
	
	// 옷 이름 출력창 입니다..
	public SpriteText g_Text_ItemName;
	/// <summary>
	/// Shows the total that Update computes from buyList every frame.
	/// </summary>
	public SpriteText g_Text_AllPay;
	
	public GameObject g_ItemSlotPrefabCostCash;
	public GameObject g_ItemSlotPrefabBuy;
	public GameObject g_ItemSlotPrefabPayCheck;
	
	public UIScrollList m_ScrollList; // 스크롤 리스트!
	public GameObject g_ItemSlotPrefab; // 각 남컬 렌즈의 프리팹
	
	string g_strItemSlotPrefab = "Prefabs/Salon/ItemSlot_Salon";
	/// <summary>
	/// Vertical world-space offset of the second slot in each pair, measured from the first slot.
	/// </summary>
	public float g_fItemSlotSpacingHeight = -173f;

	static string[] strScrollListObjectName =
		new string[]	{
			"ScrollList_Style",
			"ScrollList_Color",
			"ScrollList_Skin",
			"ScrollList_Face",};
	
	/// <summary>
	/// Maps a tab index to the item group that indexes m_nWearItemIndex and m_nCurItemIndex; for
	/// example tab 1 (HairColor) maps to ItemGroup.HairColor.
	/// </summary>
	static EnumList.ItemGroup[] nScrollListGroupOrder =
		new EnumList.ItemGroup[] {
			EnumList.ItemGroup.Hair,
			EnumList.ItemGroup.HairColor,
			EnumList.ItemGroup.BodyColor,
			EnumList.ItemGroup.Face, };

	int m_ScrollIndexGroup = 0;
	int m_ScrollIndexObject = 0;
	bool m_IsOnlyOneScrollIndexGroup = false;

	/// <summary>
	/// The pending rebuild request. Update starts the coroutine when this is non-negative and no
	/// rebuild is running. The coroutine resets it to NULL when it finishes.
	/// </summary>
	private BodySelectGroup m_RecreateListReq = BodySelectGroup.NULL;
	private bool m_bCreateListIng = false;

	void Awake()
	{
	}

	/// <summary>
	/// Per tab, the item index that is previewed on the character but not yet worn, or -1 when
	/// nothing is pending.
	/// </summary>
	private int[] buyList = new int[4];
	/// <summary>
	/// Per tab, the scroll position saved before a rebuild and restored when that tab is shown
	/// again.
	/// </summary>
	private float[] m_ScrollPos = new float[4];

	void Start()
	{
		Init(null);

		// 바닥 프리팹을 로드하자!
		AssetBundle floorBundle = BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Object].assetBundle;
		Instantiate(floorBundle.Load( "obj_Room_FloorSalon", typeof(GameObject) ));

		for (int i = 0; i < buyList.Length; ++i)
			buyList[i] = -1;

		// Max is 4, the length of m_ScrollPos.
		for (int i = 0; i < (int)BodySelectGroup.Max; ++i)
			m_ScrollPos[i] = 0f;
		
		m_ScrollIndexGroup = m_ScrollIndexObject = 0;
		m_IsOnlyOneScrollIndexGroup = false;

		// 탭같기는 하지만.. 사실 라디오 버튼이라서.. 이렇게 해줌..
		g_ButtonGroup_Style.SetValueChangedDelegate( PressItemGroupTab );
		g_ButtonGroup_Color.SetValueChangedDelegate( PressItemGroupTab );
		g_ButtonGroup_Skin.SetValueChangedDelegate( PressItemGroupTab );
		g_ButtonGroup_Face.SetValueChangedDelegate( PressItemGroupTab );

		// Only queues the Hair list; the first Update does the actual build.
		SetReadyToCreateScrollList(BodySelectGroup.Hair);
	}

	void Update()
	{
		Run();

		// m_RecreateListReq stays set while the coroutine runs, so the flag keeps a second
		// coroutine from starting on later frames.
		if( false == m_bCreateListIng &&
			0 <= (int)m_RecreateListReq )
		{
			m_bCreateListIng = true;

			StartCoroutine(CreateScrollListTabStart(m_RecreateListReq));
		}

		// Recomputes the pending total each frame. It counts only tabs whose pending item differs
		// from the worn one: hair color at a fixed 1800, other groups at the item's PayValue.
		// Example: a pending hair at 500 plus a pending hair color gives 2300.
		ItemData data = new ItemData();
		int nPay = 0;

		for (int i = 0; i < buyList.Length; ++i)
		{
			if (buyList[i] != -1 && Main.MySaveData.m_nWearItemIndex[(int)nScrollListGroupOrder[i]] != buyList[i])
			{
				if (nScrollListGroupOrder[i] == EnumList.ItemGroup.HairColor)
					nPay += 1800;
				else
				{
					Main.g_ItemDataTable.LookupData(buyList[i], ref data);
					nPay += (int)data.PayValue;
				}
			}
		}

		g_nAllPayValue = (uint)nPay;
		g_Text_AllPay.Text = nPay.ToString();

	}
	/// <summary>
	/// Raises the progress indicator depth; the coroutine lowers it at its end. A request that
	/// arrives while one is pending is dropped, which keeps the raise and lower calls paired.
	/// </summary>
	void SetReadyToCreateScrollList(BodySelectGroup group)
	{
		// 액션이 걸려있지 않을때!
		if (BodySelectGroup.NULL != m_RecreateListReq)
			return;

		m_RecreateListReq = group;
		
		ModulePlugin.ShowProgressIndicator_AddDepth(true);
	}

	IEnumerator CreateScrollListTabStart(BodySelectGroup group)
	{
		yield return new WaitForSeconds(0.5f);



		// m_CurGroupTab still names the previous tab at this point, so its scroll position is
		// saved before the list is cleared.
		m_ScrollPos[(int)m_CurGroupTab] = m_ScrollList.ScrollPosition;


		// 리스트 구성에앞서 리스트의 모든 아이템을 없앤다.
		m_ScrollList.ClearList(true);
		// Input stays off during the rebuild; each new slot button is also created disabled, and
		// all of them are enabled at the end.
		m_ScrollList.controlIsEnabled = false;
		// Clears this tab's pending item. The loop sets it again if a slot is previewed but not
		// worn.
		buyList[(int)group] = -1;

		// 각 탭에 해당하는 리스트들을 가져온다.
		yield return new WaitForSeconds(0f);
		EnumList.ItemGroup itemGroup = nScrollListGroupOrder[(int)group];

		// Hair colors are counted from their own table; other groups are counted by the player's
		// gender with StyleType.Max and -1.
		int nItemSlotCount = 0;

		// 남컬러 색상이면, 리스트를 가져오는 법이 다르다.
		if (itemGroup == EnumList.ItemGroup.HairColor)
			nItemSlotCount = Main.g_HairColorDataTable.GetSize();
		else
			nItemSlotCount
				= Main.g_ItemDataTable.GetItemGroupCountFromStyleType(Main.MySaveData.m_Gender,
														 itemGroup,
														 EnumList.StyleType.Max,
														 -1);

		int nCount = 0;
		ItemData itemData = null;
		HairColorData hairData = null;
		int itemIndex = 0;

		// 아래의 로컬값들은 반복적으로 인스턴싱 되기 때문에, 전역으로 잡고 싶으면 잡는 다른 방법을 고려해보자..
		UIListItemContainer listContainer = null;
		GameObject ObjOdd = null;
		GameObject listObj = null;
		for (int i = 0; i < nItemSlotCount; ++i)
		{
			uint payValue = 0;
			// 아이템 정보 - 남컬러는 다르게 가져와야 한다.
			if (itemGroup == EnumList.ItemGroup.HairColor)
			{
				// Converts the list position i into the table index of the hair color.
				itemIndex = Main.g_HairColorDataTable.GetIndexFromOrderIndex(i);
				Main.g_HairColorDataTable.LookupData(itemIndex, ref hairData);

				payValue = 1800;
			}else
			{
				itemIndex
					= Main.g_ItemDataTable.GetItemIndexFromOrderIndex(i,
																	  Main.MySaveData.m_Gender,
																	  itemGroup,
																	  EnumList.StyleType.Max,
																	  -1);
				Main.g_ItemDataTable.LookupData(itemIndex, ref itemData);

				payValue = itemData.PayValue;
			}
			
			// 각 슬롯을 인스턴싱 해준다.
			GameObject itemSlotObj = Instantiate(g_ItemSlotPrefab) as GameObject;
			// The slot is named after its item index.
			itemSlotObj.name = itemIndex.ToString();


			// 아이콘 프리팹 없이, 아이콘 합성을 시도한다!
			int nFaceIndex = Main.g_MyCharacter.m_nCurItemIndex[ (int)EnumList.ItemGroup.Face];
			int nHairColorIndex = Main.g_MyCharacter.m_nCurItemIndex[ (int)EnumList.ItemGroup.HairColor];
			int nStyleIndex = Main.g_MyCharacter.m_nCurItemIndex[ (int)EnumList.ItemGroup.Hair];
			int nBodyColorIndex = Main.g_MyCharacter.m_nCurItemIndex[ (int)EnumList.ItemGroup.BodyColor];
			
			
			
			switch ( itemGroup )
			{
			case EnumList.ItemGroup.Hair:
				nStyleIndex = itemIndex;
				break;
				
			case EnumList.ItemGroup.HairColor:
				nHairColorIndex = itemIndex;
				break;
				
			case EnumList.ItemGroup.BodyColor:
				nBodyColorIndex = itemIndex;
				break;
				
			case EnumList.ItemGroup.Face:
				nFaceIndex = itemIndex;
				break;
			}
			

			
			// The icon is built from three prefabs found by index. The hair prefab is keyed by
			// style and color, so style 12 with color 3 loads "Prefabs/ItemSlotIcons/12_3".
			GameObject itemSlotIconObjBody
				= MyUtil.CreateGameObject( Resources.Load( "Prefabs/ItemSlotIcons/" + nBodyColorIndex) );
			GameObject itemSlotIconObjFace
				= MyUtil.CreateGameObject( Resources.Load( "Prefabs/ItemSlotIcons/" + nFaceIndex ) );
			GameObject itemSlotIconObjHair
				= MyUtil.CreateGameObject( Resources.Load( "Prefabs/ItemSlotIcons/" + nStyleIndex + "_" + nHairColorIndex ) );


			
			Vector3 localposBack;

			// The icon is used only if all three parts loaded; otherwise the loaded parts are
			// deleted, so a slot never shows a partial icon.
			if ( null != itemSlotIconObjBody &&
				null != itemSlotIconObjFace &&
				null != itemSlotIconObjHair )
			{
				// Setting transform.parent keeps the world position, so the prefab's own local
				// offset is saved and restored to keep its layout inside the slot.
				localposBack = itemSlotIconObjBody.transform.localPosition;			
				itemSlotIconObjBody.transform.parent = itemSlotObj.transform;
				itemSlotIconObjBody.transform.localPosition = localposBack;
				
				localposBack = itemSlotIconObjFace.transform.localPosition;			
				itemSlotIconObjFace.transform.parent = itemSlotObj.transform;
				itemSlotIconObjFace.transform.localPosition = localposBack;
				
				localposBack = itemSlotIconObjHair.transform.localPosition;			
				itemSlotIconObjHair.transform.parent = itemSlotObj.transform;
				itemSlotIconObjHair.transform.localPosition = localposBack;
			}
			else
			{
				MyUtil.DeleteObject(itemSlotIconObjBody);
				MyUtil.DeleteObject(itemSlotIconObjFace);
				MyUtil.DeleteObject(itemSlotIconObjHair);
			}

			
			// 가격표 붙이기
			GameObject itemSlotCostObj = Instantiate(g_ItemSlotPrefabCostCash) as GameObject;
			UIListItem itemSlotListCost = (UIListItem)itemSlotCostObj.GetComponent("UIListItem");
			localposBack = itemSlotCostObj.transform.localPosition;			
			itemSlotCostObj.transform.parent = itemSlotObj.transform;	
			itemSlotCostObj.transform.localPosition = localposBack;
			itemSlotListCost.Text = payValue.ToString();


			// 구매 가격표 붙이기
			if (Main.MySaveData.m_nWearItemIndex[(int)itemGroup] == itemIndex)
			{
				GameObject ObjPayCheck = Instantiate(g_ItemSlotPrefabPayCheck) as GameObject;
				localposBack = ObjPayCheck.transform.localPosition;			
				ObjPayCheck.transform.parent = itemSlotObj.transform;	
				ObjPayCheck.transform.localPosition = localposBack;
			}
			else if (Main.g_MyCharacter.m_nCurItemIndex[(int)itemGroup] == itemIndex)
			{
				GameObject ObjBuy = Instantiate(g_ItemSlotPrefabBuy) as GameObject;
				localposBack = ObjBuy.transform.localPosition;			
				ObjBuy.transform.parent = itemSlotObj.transform;	
				ObjBuy.transform.localPosition = localposBack;
				buyList[(int)group] = itemIndex;
			}
			
			// 각 슬롯마다 해당하는 아이템 아이디를 data에 넣어준다.
			UIRadioBtn itemSlotButton = (UIRadioBtn)itemSlotObj.GetComponent("UIRadioBtn");
			// data carries the item index, which ItemSlotSelectInput reads back to look up the
			// tapped item.
			itemSlotButton.data = itemIndex;
			itemSlotButton.controlIsEnabled = false;
			// Preselects the previewed item, so the next tap on it takes the buy branch instead of
			// the preview branch.
			if (Main.g_MyCharacter.m_nCurItemIndex[(int)itemGroup] == itemIndex)			
				itemSlotButton.Value = true;
			// UIRadioBtn의 인풋 델리게이트에 이름을 표시해주는 함수를 연결시킨다.
			itemSlotButton.AddInputDelegate( ItemSlotSelectInput );



			// Slots are laid out in pairs. An even nCount starts a new row container and becomes
			// the anchor. An odd nCount is parented under that anchor, offset by
			// g_fItemSlotSpacingHeight, and takes its active state. Five slots make three rows,
			// and the last row holds one slot.
			if (nCount % 2 == 0)
			{
				listObj = new GameObject("ItemSlot" + (nCount/2).ToString());
				ObjOdd = itemSlotObj;
				itemSlotObj.transform.localPosition = Vector3.zero;
				listContainer = listObj.AddComponent<UIListItemContainer>();
			}
 
			else
			{
				itemSlotObj.transform.parent = ObjOdd.transform;
				itemSlotObj.transform.position = new Vector3(ObjOdd.transform.position.x,
					ObjOdd.transform.position.y + g_fItemSlotSpacingHeight,
					ObjOdd.transform.position.z);
					
				itemSlotObj.SetActiveRecursively(ObjOdd.active);
			}
				
					
			// Both slots of a pair go into the same row container.
			listContainer.MakeChild(itemSlotObj);						
			
			// 새 리스트 아이템을 만들었다면, 스크롤 리스트에 추가해준다.
			if (nCount % 2 == 0)
				m_ScrollList.AddItem(listObj);

			// Waits one frame after each new row, so a long list is built over several frames.
			if (nCount % 2 == 0)
				yield return new WaitForSeconds(0f);

			nCount++;
		}
			
			
		// 스크롤 리스트 마지막에 배치될 빈 리스트..
		listObj = new GameObject("ItemSlot");
		listContainer = listObj.AddComponent<UIListItemContainer>();
		m_ScrollList.AddItem(listObj);	
		
		m_ScrollList.RemoveItem(m_ScrollList.Count - 1, true);

							
		// The "empty_itemSlot" child moves 100 units in z: pushed back when there are more than 5
		// slots, brought forward otherwise. The 10 threshold stops the same move from repeating on
		// later rebuilds. Example: 8 slots with z at 0 moves it to 100; a later list of 4 slots
		// moves it back to 0.
		GameObject objEmptySlots = m_ScrollList.transform.FindChild("empty_itemSlot").gameObject;
		if (null != objEmptySlots )
		{
			if ( 5 < nCount ) // 0~5 대비 6개 이상이면 slot을 표시
			{
				if ( objEmptySlots.transform.position.z < 10.0f )
					objEmptySlots.transform.Translate( new Vector3(0.0f, 0.0f, 100.0f ) );
			} else
			{
				if ( objEmptySlots.transform.position.z > 10.0f )
					objEmptySlots.transform.Translate( new Vector3(0.0f, 0.0f, -100.0f ) );
			}
		}


		// 스크롤 리스트 컨트롤을 복구한다.
		UIRadioBtn[] childUIRadioBtns = m_ScrollList.GetComponentsInChildren<UIRadioBtn>(true);
		if( null != childUIRadioBtns &&
			0 < childUIRadioBtns.Length )
		{
			for(int i = 0; i < childUIRadioBtns.Length; ++i)
				childUIRadioBtns[i].controlIsEnabled = true;
		}
		m_ScrollList.controlIsEnabled = true;




		// new state
		m_CurGroupTab = group;

		// action ends!
		m_bCreateListIng = false;


		// Restores the position saved the last time this tab was shown, or 0 on its first visit.
		m_ScrollList.ScrollPosition = m_ScrollPos[(int)m_CurGroupTab];


		m_RecreateListReq = BodySelectGroup.NULL;

		
		yield return new WaitForSeconds(0.2f);
		ModulePlugin.ShowProgressIndicator_AddDepth(false);
	}

	/// <summary>
	/// Taps are ignored while a rebuild runs. The button's object name selects the tab, and an
	/// unknown name does nothing.
	/// </summary>
	void PressItemGroupTab( IUIObject obj )
	{
			if (m_bCreateListIng)
				return;

			UIRadioBtn btnItemGroupTab = (UIRadioBtn)obj;

			if (btnItemGroupTab.Value == false) return; // 선택된게 아니라….. return

			if ( btnItemGroupTab.gameObject.name == "BTN_Style")
			{
				SetReadyToCreateScrollList(BodySelectGroup.Hair);
			}
			else if ( btnItemGroupTab.gameObject.name == "BTN_Skin" )
			{
				SetReadyToCreateScrollList(BodySelectGroup.BodyColor);
			}
			else if ( btnItemGroupTab.gameObject.name == "BTN_Color" )
			{
				SetReadyToCreateScrollList(BodySelectGroup.HairColor);
			}
			else if ( btnItemGroupTab.gameObject.name == "BTN_Face" )
			{
				SetReadyToCreateScrollList(BodySelectGroup.Face);
			}
			else
				return;
			
			
			

	}

	/// <summary>
	/// The coin total of all pending items. Update rewrites it every frame, and the buy and undo
	/// paths reset it to 0.
	/// </summary>
	public static uint g_nAllPayValue = 0;
	/// <summary>
	/// The item that the single-buy popup asks about, or -1 when none; DoBuySelectItem reads it and
	/// resets it.
	/// </summary>
	static int s_BuyTargetItemID = -1;

	/// <summary>
	/// Logs a currency change with its before and after balances. With bChangeDone the balance
	/// already includes the change, so before = now - change: coins 5000 after a -1800 spend give
	/// before 6800 and after 5000. Otherwise the change is still to come: before = now, after = now
	/// + change. Actions other than cash or coin log 0 balances.
	/// </summary>
	public void AddGMSLog(BodySelectGroup nTap ,MyUtil.LogAction nAction, int nChangeValue, int nItemID, bool bChangeDone)
	{
		int nMoney = 0;
		int nBeforeMoney = 0;
		int nAfterMoney = 0;

		MyUtil.LogActionInfo nLogActionInfo = MyUtil.LogActionInfo.NULL;

		switch (nAction)
		{
			case MyUtil.LogAction.CashChange:
				nMoney = (int)Main.MySaveData.Cash;
				break;
			case MyUtil.LogAction.CoinChange:
				nMoney = (int)Main.MySaveData.Coin;
				break;
		}

		if (bChangeDone)
		{
			nAfterMoney = nMoney;
			nBeforeMoney = nMoney - nChangeValue;
		}
		else
		{
			nBeforeMoney = nMoney;
			nAfterMoney = nMoney + nChangeValue;
		}

		switch (nTap)
		{
			case BodySelectGroup.BodyColor:
				nLogActionInfo = MyUtil.LogActionInfo.BuyBodyColor;
				break;
			case BodySelectGroup.Face:
				nLogActionInfo = MyUtil.LogActionInfo.BuyBodyface;
				break;
			case BodySelectGroup.Hair:
				nLogActionInfo = MyUtil.LogActionInfo.BuyBodyHair;
				break;
			case BodySelectGroup.HairColor:
				nLogActionInfo = MyUtil.LogActionInfo.BuyBodyHairColor;
				break;
		}

		MyUtil.AddGMSLogAndSave(nAction, nChangeValue, nBeforeMoney, nAfterMoney, nLogActionInfo, nItemID.ToString());
	}

	/// <summary>
	/// Sends analytics events through Flurry. A "Change" also sends a count event under
	/// Game_CharacterCustom. For hair color, nItemID is read as a string index, and callers pass
	/// the color's StringIndex, which is also the value sent with the "_ID" event.
	/// </summary>
	public static void SendFlurryEvent(BodySelectGroup nType, int nItemID, bool bIsCreate)
	{
		string strEventType = null;
		string strEventState = null;
		string strEventNameKey = null;
		string strEventCountKey = null;
		string strEventCountValue = null;
		string strItemName = null;
		

		switch (nType)
		{
			case BodySelectGroup.Hair:
				strEventType = "Game_HairStyle";
				break;
			case BodySelectGroup.HairColor:
				strEventType = "Game_HairColor";
				break;
			case BodySelectGroup.BodyColor:
				strEventType = "Game_Skin";
				break;
			case BodySelectGroup.Face:
				strEventType = "Game_Face";
				break;
		}

		if (bIsCreate)
		{
			strEventState = "Create";
		}
		else
		{
			strEventState = "Change";
			strEventNameKey = "Game_CharacterCustom";
			strEventCountKey = "Count";
			switch (nType)
			{
				case BodySelectGroup.Hair:
					strEventCountValue = "HairStyle";
					break;
				case BodySelectGroup.HairColor:
					strEventCountValue = "HairColor";
					break;
				case BodySelectGroup.BodyColor:
					strEventCountValue = "Skin";
					break;
				case BodySelectGroup.Face:
					strEventCountValue = "Face";
					break;
			}
			ModulePlugin.g_flurry.logEvent(strEventNameKey, strEventCountKey, strEventCountValue);
		}

		if (nType == BodySelectGroup.HairColor)
			strItemName = Main.g_StringDataTable.GetStringData(nItemID);	// 머리색은 다른 형식으로 불러와서..
		else
			strItemName = Main.g_StringDataTable.GetItemName(nItemID);





		ModulePlugin.g_flurry.logEvent(strEventType, strEventState,		strItemName);

		ModulePlugin.g_flurry.logEvent(strEventType, strEventState+"_ID",	nItemID.ToString());
	}

	/// <summary>
	/// Handles only taps and marks them TAP_NO_MORE. A first tap on an unselected slot previews it
	/// and selects it. A tap on the selected slot opens a buy popup if the item is not worn. Either
	/// way a rebuild follows, which refreshes the marks and buyList.
	/// </summary>
	public void ItemSlotSelectInput( ref POINTER_INFO ptr )
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

		// ItemSlotSelectInput 매개변수 ptr.evt는 POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP 으로 구성될 수 있다.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			// 아이템 슬롯에 포인팅된(눌러진)오브젝트가 UIRadioBtn인지는 모르지만,
			// m_CurGroupTab이 HairColor라면 UIRadioBtn 이라고 생각해도 좋다.
			UIRadioBtn itemSlotUIBtn = (UIRadioBtn)ptr.targetObj;

			AudioManager.Play( EffectIndex.Index.ListItemSelect );
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP_NO_MORE;


			if ( m_CurGroupTab == BodySelectGroup.HairColor)
			{
				HairColorData hairColorData = new HairColorData();
				Main.g_HairColorDataTable.LookupData( (int)itemSlotUIBtn.data, ref hairColorData );

				// Not selected yet: preview the color and select the slot; nothing is charged.
				if( false == itemSlotUIBtn.Value ) // 위에서 눌림처리 되었으므로 해당 아이템을 사용하지 않으면..
				{
					Main.g_MyCharacter.SetHairColor( (int)itemSlotUIBtn.data ); 
					g_Text_ItemName.Text = Main.g_StringDataTable.GetStringData( hairColorData.StringIndex );
					itemSlotUIBtn.Value = !itemSlotUIBtn.Value; // 토글..
				}else
				{
					// 목록에 있는 머리색은 돈을 주고 사야 한다..
					// 대금결제 물어보자..
					if (Main.MySaveData.m_nWearItemIndex[(int)EnumList.ItemGroup.HairColor] != hairColorData.ID)
					{
						s_BuyTargetItemID = hairColorData.ID;
						Main.g_Script.BuyYesCallback = DoBuySelectItem;
						// Hair colors always cost 1800. Confirming the popup calls DoBuySelectItem
						// through BuyYesCallback.
						PopupTask.LoadPopup( "POPUP_STR_BUYCOINITEM_YESNO", Main.g_StringDataTable.GetStringData( hairColorData.StringIndex ), 1800.ToString() );
					}
				}
			} else // 머리색이 아니면 다른 아이템들..
			{
				ItemData itemData = new ItemData();
				Main.g_ItemDataTable.LookupData( (int)itemSlotUIBtn.data, ref itemData );

				if( false == itemSlotUIBtn.Value ) // 선택을 안한 아이템이면 체인지 해준다.
				{
					// Body color goes through its own setter, other groups through ChangeItem.
					if (m_CurGroupTab == BodySelectGroup.BodyColor)
						Main.g_MyCharacter.SetBodyColor( (int)itemSlotUIBtn.data ); // 왜인지는 모르겠지만 바디컬러는 따로 가져와야 한다.
					else
						Main.g_MyCharacter.ChangeItem( itemData );

					g_Text_ItemName.Text = Main.g_StringDataTable.GetItemName( itemData.ID );
					itemSlotUIBtn.Value = !itemSlotUIBtn.Value;

				}else // 이미 선택한 아이템이었다면 체인지가 아닌 구매여부를 물어 돈을 주고 구매 하도록 한다..
				{
					// The tab is mapped to its save slot, so an item that is already worn gets no
					// popup.
					if (Main.MySaveData.m_nWearItemIndex[(int)nScrollListGroupOrder[(int)m_CurGroupTab]] != itemData.ID)
					{
						s_BuyTargetItemID = itemData.ID;
						Main.g_Script.BuyYesCallback = DoBuySelectItem;
						PopupTask.LoadPopup( "POPUP_STR_BUYCOINITEM_YESNO", Main.g_StringDataTable.GetItemName( itemData.ID ), itemData.PayValue.ToString() );
					}
				}

			}

			
		}

		SetReadyToCreateScrollList(m_CurGroupTab);
	}

	/// <summary>
	/// Buys s_BuyTargetItemID for the current tab. On a successful SpendCoin it stores the worn
	/// index and saves; a hair style purchase also raises the mission counter and saves it. A
	/// rebuild is requested and the target is cleared whether or not the purchase succeeded.
	/// </summary>
	public void DoBuySelectItem()
	{
		if (s_BuyTargetItemID == -1)
			return;

		if (m_CurGroupTab == BodySelectGroup.HairColor)
		{
			HairColorData hairColorData = new HairColorData();
			Main.g_HairColorDataTable.LookupData(s_BuyTargetItemID, ref hairColorData );

			if (Main.MySaveData.SpendCoin(1800, true))
			{
				Main.MySaveData.m_nWearItemIndex[(int)EnumList.ItemGroup.HairColor] = hairColorData.ID;

				Main.MySaveData.SaveNormal();


				// For hair color the string index goes to Flurry, while the GMS log gets the color
				// ID.
				SendFlurryEvent(m_CurGroupTab, hairColorData.StringIndex, false);
				AddGMSLog(m_CurGroupTab, MyUtil.LogAction.CoinChange, -1800, hairColorData.ID, true);
			}



		}
		else
		{
			ItemData itemData = new ItemData();
			Main.g_ItemDataTable.LookupData(s_BuyTargetItemID, ref itemData);

			if (Main.MySaveData.SpendCoin(itemData.PayValue, true))
			{
				Main.MySaveData.m_nWearItemIndex[(int)nScrollListGroupOrder[(int)m_CurGroupTab]] = itemData.ID;
				Main.MySaveData.SaveNormal();

				if ((int)m_CurGroupTab == (int)SalonMain.BodySelectGroup.Hair)
				{
					Main.MySaveData.m_MissionData.m_nHairChangeCount += 1;
					Main.MySaveData.SaveMission();
				}

				SendFlurryEvent(m_CurGroupTab, itemData.ID, false);
				AddGMSLog(m_CurGroupTab, MyUtil.LogAction.CoinChange, -((int)itemData.PayValue), itemData.ID, true);
			}
		}

		SetReadyToCreateScrollList(m_CurGroupTab);
		s_BuyTargetItemID = -1;

		

	}


	/// <summary>
	/// For each tab whose pending item differs from the worn one, puts the worn item back on the
	/// character. Color tabs use their setters; the others look up the worn item and call
	/// ChangeItem. A rebuild is queued only if something was reverted.
	/// </summary>
	public void UndoButton()
	{
		// 캔슬을 누르면 구매하지 않은 목록들을 원래대로 돌려놓는다..		
		bool bCheck = false;
		for (int i = 0; i < buyList.Length; ++i)	
		{					
			if (buyList[i] != -1 && Main.MySaveData.m_nWearItemIndex[(int)nScrollListGroupOrder[i]] != buyList[i])
			{
				if (i == (int)SalonMain.BodySelectGroup.BodyColor)
					Main.g_MyCharacter.SetBodyColor(Main.MySaveData.m_nWearItemIndex[(int)nScrollListGroupOrder[i]]);
				else if (i == (int)BodySelectGroup.HairColor)
					Main.g_MyCharacter.SetHairColor(Main.MySaveData.m_nWearItemIndex[(int)nScrollListGroupOrder[i]]);
				else
				{
					ItemData itemData = new ItemData();
					Main.g_ItemDataTable.LookupData(Main.MySaveData.m_nWearItemIndex[(int)nScrollListGroupOrder[i]], ref itemData);
					Main.g_MyCharacter.ChangeItem(itemData);
				}
				buyList[i] = -1;					
				bCheck = true;
			}
		}
		if (bCheck)
			SetReadyToCreateScrollList(m_CurGroupTab);
		g_nAllPayValue = 0;
	}

	/// <summary>
	/// Checks the coin balance against the total before asking, then joins the pending names with
	/// ", ". A nonzero total means at least one entry exists, so the trailing ", " is always found
	/// and cut: "A, B, " becomes "A, B".
	/// </summary>
	public void AllBuyButton()
	{
		// 전체 구매
		if (g_nAllPayValue == 0)
			return;
		
		if (Main.MySaveData.Coin < g_nAllPayValue)
		{
			PopupTask.LoadPopup( "POPUP_STR_NOTENOUGHCOIN_GOSTAY", g_nAllPayValue.ToString() );
			return;
		}
		
		string strPopup = string.Empty;
		
		for (int i = 0; i < buyList.Length; ++i)
		{
			if (buyList[i] != -1)
			{
				if (nScrollListGroupOrder[i] == EnumList.ItemGroup.HairColor)
				{
					HairColorData hairData = new HairColorData();
					Main.g_HairColorDataTable.LookupData(buyList[i], ref hairData);
					strPopup += Main.g_StringDataTable.GetStringData( hairData.StringIndex ) + ", ";
				}
				else
					strPopup += Main.g_StringDataTable.GetItemName( buyList[i] ) + ", ";
			}
		}
		strPopup = strPopup.Remove( strPopup.LastIndexOf( ", " ) );
		
		Main.g_Script.BuyYesCallback = DoAllBuy;
		PopupTask.LoadPopup( "POPUP_STR_BUYCOINITEM_YESNO", strPopup, g_nAllPayValue.ToString() );
	}

	/// <summary>
	/// Buys the pending items in tab order. It stops at the first failed SpendCoin, and later
	/// entries stay pending. Each success writes the worn index, saves, logs and clears its entry.
	/// Hair style purchases also raise the mission counter.
	/// </summary>
	public void DoAllBuy()
	{
		ItemData itemData = new ItemData();
		bool bRefresh = false;
		for (int i = 0; i < buyList.Length; ++i)
		{
			if (buyList[i] != -1)
			{
				int nPrice = 0;
				if (i == (int)SalonMain.BodySelectGroup.HairColor)
				{
					nPrice = 1800;
				}
				else
				{
					Main.g_ItemDataTable.LookupData(buyList[i], ref itemData);
					nPrice = (int)itemData.PayValue;
				}

				if (!Main.MySaveData.SpendCoin((uint)nPrice, false))
				{
					break;
				}
				Main.MySaveData.m_nWearItemIndex[(int)nScrollListGroupOrder[i]] = buyList[i];
				Main.MySaveData.SaveNormal();


				if (nScrollListGroupOrder[i] == EnumList.ItemGroup.HairColor)
				{
					HairColorData hairData = new HairColorData();
					Main.g_HairColorDataTable.LookupData(buyList[i], ref hairData);
					SendFlurryEvent((BodySelectGroup)i, hairData.StringIndex, false);
					AddGMSLog((BodySelectGroup)i, MyUtil.LogAction.CoinChange, -nPrice, hairData.ID, true);
				}
				else
				{
					SendFlurryEvent((BodySelectGroup)i, buyList[i], false);
					AddGMSLog((BodySelectGroup)i, MyUtil.LogAction.CoinChange, -nPrice, buyList[i], true);
				}


				buyList[i] = -1;
				bRefresh = true;


				if (i == (int)SalonMain.BodySelectGroup.Hair)
				{
					Main.MySaveData.m_MissionData.m_nHairChangeCount += 1;
					Main.MySaveData.SaveMission();
				}
			}
		}
		if (bRefresh)
			SetReadyToCreateScrollList(m_CurGroupTab);
		g_nAllPayValue = 0;

		// When the current popup task is the remaining-item prompt, it moves on to the menu scene
		// queued in StatusBarPanel.g_WillMenuScene after buying.
		if (PopupTask.curTask.strIndex == "POPUP_STR_REMAINITEM_YESNO")
		{
			StatusBarPanel.GoQuickMenu(StatusBarPanel.g_WillMenuScene);
		}
	}

	void OnDestroy()
	{
		Delete();
	}
}
