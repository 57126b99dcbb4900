/*
 * Shows three body-option tabs (hair style, hair color, body color) as a scrolling grid of
 * selectable slots and applies the tapped choice to the character. Start loads the three item
 * lists once and opens the hair tab. Tab presses do not build lists directly:
 * SetReadyToCreateScrollList records one pending group and shows a progress indicator. Update then
 * starts CreateScrollListTabStart, which rebuilds the list in timed steps and clears the pending
 * state when done. Slot taps are handled in ItemSlotSelectInput according to the group of the last
 * completed build.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ViewBodySelect : MonoBehaviour
{
	public UIRadioBtn g_ButtonGroup_Style; 	//	스타일
	public UIRadioBtn g_ButtonGroup_Color;	//	색상
	public UIRadioBtn g_ButtonGroup_Skin;	//	스킨
	public SpriteText g_Text_ItemName;		//	아이템 이름 표시
	
	public GameObject IconObjectDefaultPositionPrefabs;
	public GameObject g_ItemSlotPrefab;
	public Camera GUICamera;
	
	public UIScrollList m_ScrollList;						//	스크롤 리스트
	
	
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	private static string[] strScrollListObjectName = { 
		"ScrollList_Style", 
		"ScrollList_Color", 
		"ScrollList_Skin"
	};
	
	/// <summary>
	/// Indexed by BodySelectGroup's int value, so the two orders must match: 0 is Hair, 1 is
	/// HairColor, 2 is BodyColor.
	/// </summary>
	private static EnumList.ItemGroup[] nScrollListGroupOrder = {
		EnumList.ItemGroup.Hair,
		EnumList.ItemGroup.HairColor,
		EnumList.ItemGroup.BodyColor
	};
		
	private enum BodySelectGroup
	{
		NULL = -1,	
		Hair = 0,
		HairColor,
		BodyColor,
		Max
	};
	/// <summary>
	/// NULL means no rebuild is pending; any value greater than NULL is read by Update as a
	/// request.
	/// </summary>
	private BodySelectGroup m_RecreateListReq = BodySelectGroup.NULL;
	private bool m_bCreateListIng = false;
	/// <summary>
	/// Set only when a build finishes, so taps during a build are handled with the previous tab's
	/// group.
	/// </summary>
	private BodySelectGroup m_CurGroupTab;

	//  눈동자 색 리스트
	private ArrayList m_hairColorLists = new ArrayList();
	//  머리결 스타일 리스트
	private ArrayList m_ItemHair = new ArrayList();
	//  피부 색 리스트
	private ArrayList m_ItemBodyColor = new ArrayList();
	
	//  아이템 슬롯 간격
	public float g_fItemSlotSpacingHeight = -173.0f; //	기획자 값
	
	void Start()
	{
		for(int i=0;i<(int)BodySelectGroup.Max;i++)
		{
			if(nScrollListGroupOrder[i] == EnumList.ItemGroup.HairColor)
			{
				Main.g_HairColorDataTable.GetItems(ref m_hairColorLists);
			}
			else if(nScrollListGroupOrder[i] == EnumList.ItemGroup.Hair)
			{
				// Hair and body color both come from the shop item table with fixed style, gender
				// and zero filters; hair colors come from a separate table.
				Main.g_ItemDataTable.GetShopItems( nScrollListGroupOrder[i], EnumList.StyleType.WorkStyle, 0, 0, EnumList.Gender.Girl, ref m_ItemHair );
			}
			else if(nScrollListGroupOrder[i] == EnumList.ItemGroup.BodyColor)
			{
				Main.g_ItemDataTable.GetShopItems( nScrollListGroupOrder[i], EnumList.StyleType.WorkStyle, 0, 0, EnumList.Gender.Girl, ref m_ItemBodyColor );
			}
		}

		//	처음에는 머리결을 ON
		g_ButtonGroup_Style.Value = true;
		
		//	버튼을 눌렀을때 해당 스크롤 리스트를 만듬
		g_ButtonGroup_Style.SetValueChangedDelegate( PressItemGroupTab );
		g_ButtonGroup_Color.SetValueChangedDelegate( PressItemGroupTab );
		g_ButtonGroup_Skin.SetValueChangedDelegate( PressItemGroupTab );
		
		//  처음으로 리스트를 만들어라.
		SetReadyToCreateScrollList(BodySelectGroup.Hair);
	}
	
	void Update()
	{
		// The build flag is set before the coroutine starts, so a request stays pending while
		// being built and no second build starts.
		if((false == m_bCreateListIng) && (BodySelectGroup.NULL < m_RecreateListReq))
		{
			m_bCreateListIng = true;
			StartCoroutine(CreateScrollListTabStart(m_RecreateListReq));
		}
	}
	
	void OnDisable()
	{
	}
	
	
	//  선택한 그룹탭의 아이템 슬롯들 생성
	private void PressItemGroupTab( IUIObject obj )
	{
		//	생성중이면 불가능
		if( true == m_bCreateListIng )	{ return; }
		
		//	리스트 버튼을 누른 주체
		UIRadioBtn btnItemGroupTabs = (UIRadioBtn)obj;
		//	Off인 상태라면 아무 것도 불가능
		if(false == btnItemGroupTabs.Value)	{ return; }
		
		//	누른 버튼에 따라 새로 생성하기 전단계
		if(btnItemGroupTabs.gameObject.name == "BTN_Style")    //  스타일버튼
		{
			SetReadyToCreateScrollList(BodySelectGroup.Hair);
		}
		else if(btnItemGroupTabs.gameObject.name == "BTN_Skin") //  스킨버튼
		{
			SetReadyToCreateScrollList(BodySelectGroup.BodyColor);
		}
		else if(btnItemGroupTabs.gameObject.name == "BTN_Color") //  머리결버튼
		{
			SetReadyToCreateScrollList(BodySelectGroup.HairColor);
		}
	}
	
	//	현재 스크롤 리스트를 지우고 새로 아이템을 생성받는 메서드
	private void SetReadyToCreateScrollList(BodySelectGroup group)
	{
		//	일단 생성을 받았다고 해 두고 진행을 함
		if( BodySelectGroup.NULL != m_RecreateListReq ){ return; }	//	이전에 한 번 생성을 받았으면 return
		//  생성할 그룹 상태를 저장
		m_RecreateListReq = group;
		//  준비 상태로 만듬
		ModulePlugin.ShowProgressIndicator_AddDepth(true);
	}
	
	private IEnumerator CreateScrollListTabStart(BodySelectGroup group)
	{
		// The waits spread the rebuild over several frames; total fixed delay is about 0.5 + 0.1 +
		// 0.1 + 0.1 + 0.2 seconds plus one frame per slot pair.
		yield return new WaitForSeconds(0.5f);
		
		//  스크롤 리스트에 등록된 모든 데이타 리스트를 제거해라.
		m_ScrollList.ClearList(true);
		yield return new WaitForSeconds(0.1f);
		
		ArrayList items = null;

		if(nScrollListGroupOrder[(int)group] == EnumList.ItemGroup.HairColor)
		{
			items = m_hairColorLists;
		}
		else if(nScrollListGroupOrder[(int)group] == EnumList.ItemGroup.Hair)
		{
			items = m_ItemHair;
		}
		else if(nScrollListGroupOrder[(int)group] == EnumList.ItemGroup.BodyColor)
		{
			items = m_ItemBodyColor;
		}

		EnumList.ItemGroup itemGroup = nScrollListGroupOrder[(int)group];
		yield return new WaitForSeconds(0.1f);
		
		//  리스트 만들때 상수값
		int nCount = 0;
		HairColorData hairData = null;
		ItemData itemData = null;
		int itemIndex = 0;

		UIListItemContainer listContainer = null;
		GameObject ObjOdd  = null;
		GameObject listObj = null;
		//  들어온 아이템 갯수만큼 반복하며 리스트를 만든다
		for(int i=0; i<items.Count; i++)
		{
			if(itemGroup == EnumList.ItemGroup.HairColor)
			{
				hairData = (HairColorData)items[i];
				itemIndex = hairData.ID;
			}
			else
			{
				itemData = (ItemData)items[i];
				itemIndex = itemData.ID;
			}
			
			
			//	아이템 슬롯 오브젝트 생성
			GameObject itemSlotObj = (GameObject)GameObject.Instantiate(g_ItemSlotPrefab);
			
			//  슬롯이름을 아이템ID로 부여.
			itemSlotObj.name = itemIndex.ToString();

			// Each slot icon shows the character's current body, face and hair, with only the
			// listed group replaced by this item. For example, listing Hair with item 12 while
			// hair color is 3 loads "Prefabs/ItemSlotIcons/12_3".
			int faceIndex = Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.Face];
			int hairColorIndex = Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.HairColor];
			int styleIndex = Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.Hair];
			int bodyColorIndex = Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.BodyColor];

			switch(itemGroup)
			{
				case EnumList.ItemGroup.Hair:
					styleIndex = itemIndex;
					break;
				case EnumList.ItemGroup.HairColor:
					hairColorIndex = itemIndex;
					break;
				case EnumList.ItemGroup.BodyColor:
					bodyColorIndex = itemIndex;
					break;
			}
			
			GameObject itemSlotIconObjBody = MyUtil.CreateGameObject(Resources.Load("Prefabs/ItemSlotIcons/" + bodyColorIndex));
			GameObject itemSlotIconObjFace = MyUtil.CreateGameObject(Resources.Load("Prefabs/ItemSlotIcons/" + faceIndex));
			GameObject itemSlotIconObjHair = MyUtil.CreateGameObject(Resources.Load("Prefabs/ItemSlotIcons/" + styleIndex + "_" + hairColorIndex));
			
			// If any of the three icon parts fails to load, all three are deleted and the slot has
			// no icon.
			if(itemSlotIconObjBody && itemSlotIconObjFace && itemSlotIconObjHair)
			{
				// Setting a parent keeps world position, so each part's prefab local position is
				// saved first and then restored under the slot.
				Vector3 localposBack = itemSlotIconObjBody.transform.localPosition;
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

			UIRadioBtn itemSlotButton = (UIRadioBtn)itemSlotObj.GetComponent("UIRadioBtn");
			itemSlotButton.data = itemIndex;
			// Disabled until the whole list is built; the loop after the build enables every radio
			// button in the list again.
			itemSlotButton.controlIsEnabled = false;
			
			//	현재 아이템이 생성한 것이랑 똑같은 ID이면 그걸 선택된 상태로 만든다
			if(itemIndex == Main.g_MyCharacter.m_nCurItemIndex[(int)itemGroup])
			{
				itemSlotButton.Value = true;
			}
		
			//  아이템 슬롯을 눌렀을때 선택 이펙트 및 값 변경 등 액션넣을것
			itemSlotButton.AddInputDelegate( ItemSlotSelectInput );
			
			//  짝수값일때 우로 붙고, 홀수면 아래로 붙는다.
			//  리스트에 생성되는 형식임.
			//  + 표가 추가되어 있는 빈 컨테이너를 만듬
			if( nCount%2 == 0 )
			{
				listObj = new GameObject("ItemSlot" + (nCount/2).ToString());
				ObjOdd = itemSlotObj;
				itemSlotObj.transform.localPosition = Vector3.zero;
				
				listContainer = listObj.AddComponent<UIListItemContainer>();
			}
			else
			{
				itemSlotObj.transform.parent = ObjOdd.transform;
				itemSlotObj.transform.position = new Vector3( ObjOdd.transform.position.x, ObjOdd.transform.position.y + (g_fItemSlotSpacingHeight), ObjOdd.transform.position.z);
				itemSlotObj.SetActiveRecursively(ObjOdd.active);
			}
			
			listContainer.MakeChild(itemSlotObj);
			
			if( nCount%2 == 0 )
			{
                m_ScrollList.AddItem(listObj);
			}
			
			if( nCount%2 == 0 )
			{
				// Waits one frame per container so a long list is built across frames.
				yield return new WaitForSeconds(0.0f);
			}
			
			nCount++;
		}
		
		// A blank container is added and then immediately removed as the last item, so the list
		// ends with the same real containers.
		listObj = new GameObject("ItemSlot");
		listContainer = listObj.AddComponent<UIListItemContainer>();
		m_ScrollList.AddItem(listObj);
		m_ScrollList.RemoveItem(m_ScrollList.Count - 1, true);		
		
		//	빈 데이터 넣기(리스트 아이템 버그 수정을 위해 UIRadioBtn 갯수 5개 미만일 경우 임시적으로 빈 리스트 추가, 10 이상이 되면 옆으로 나가버림 그래서 10으로 해 둠)
		GameObject objEmptySlots = m_ScrollList.transform.FindChild("empty_itemSlot").gameObject;
		if( null != objEmptySlots )
		{
			// With more than 5 slots the empty_itemSlot object is moved 100 units farther on Z;
			// with 5 or fewer it is moved back. The 10.0 check prevents moving it twice.
			if( 5 < nCount )
			{
				if( objEmptySlots.transform.position.z < 10.0f)
				{
					objEmptySlots.transform.Translate( new Vector3(0.0f, 0.0f, 100.0f) );
				}
			}
			else
			{
				if( objEmptySlots.transform.position.z > 10.0f)
				{
					objEmptySlots.transform.Translate( new Vector3(0.0f, 0.0f, (-100.0f)) );
				}
			}
		}
		
		yield return new WaitForSeconds(0.1f);
		
		UIRadioBtn[] radioBtns = m_ScrollList.GetComponentsInChildren<UIRadioBtn>(true);
		foreach (UIRadioBtn radioBtn in radioBtns)
		{
			radioBtn.controlIsEnabled = true;
		}
		m_ScrollList.controlIsEnabled = true;
		
		//  상태값들을 일체 초기화
		m_bCreateListIng = false;
		m_CurGroupTab = group;
		m_RecreateListReq = BodySelectGroup.NULL;

		yield return new WaitForSeconds(0.2f);

		ModulePlugin.ShowProgressIndicator_AddDepth(false);
	}
	
	//  아이템 슬롯을 누르면 액션 하는 부분 >>
	public void ItemSlotSelectInput( ref POINTER_INFO ptr )
	{
		// Only taps are handled; other pointer events, such as drags while scrolling, are ignored.
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}
		
		//  선택된 버튼
		UIRadioBtn btnItemSlot = (UIRadioBtn)ptr.targetObj;
		
		// Tapping the slot that is already selected does nothing, so no sound plays and the
		// character is not changed.
		if(btnItemSlot.Value)
		{
			return;
		}
		
		AudioManager.Play(EffectIndex.Index.ListItemSelect);
		
		//  눈동자 색을 골랐으면 변경
		if(m_CurGroupTab == BodySelectGroup.HairColor)
		{
			// Each slot's data holds the item ID set during the build. Hair color and body color
			// go through dedicated setters, while hair style is applied as a full item through
			// ChangeItem.
			Main.g_MyCharacter.SetHairColor((int)btnItemSlot.data);
			HairColorData HairColorData = new HairColorData();
			Main.g_HairColorDataTable.LookupData((int)btnItemSlot.data, ref HairColorData);
			g_Text_ItemName.Text = Main.g_StringDataTable.GetStringData(HairColorData.StringIndex);
		}
		else if( m_CurGroupTab == BodySelectGroup.BodyColor )
		{
			Main.g_MyCharacter.SetBodyColor((int)btnItemSlot.data);
			ItemData itemData = new ItemData();
			Main.g_ItemDataTable.LookupData((int)btnItemSlot.data, ref itemData);
			g_Text_ItemName.Text = Main.g_StringDataTable.GetItemName(itemData.ID);
		}
		else
		{
			ItemData itemData = new ItemData();
			Main.g_ItemDataTable.LookupData((int)btnItemSlot.data, ref itemData);
			Main.g_MyCharacter.ChangeItem( itemData );
			g_Text_ItemName.Text = Main.g_StringDataTable.GetItemName(itemData.ID);
		}
	}
	//  아이템 슬롯을 누르면 액션 하는 부분 <<
}
