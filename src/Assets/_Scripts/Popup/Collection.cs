/*
 * Shows a popup that lists every collection entry with its four required items and its gift
 * reward. Start fills the title and reserves a rebuild. Update starts the recreateList coroutine
 * once no rebuild is running, and each frame it also checks for Escape. recreateList adds one list
 * item per CollectionData, yielding between items. In each item, tapping a required-item slot
 * shows that item's name, and an entry in NEW state gets a gift button. SelectGiftSlot pays the
 * reward, marks the entry OpenGift, saves, and reveals the opened-gift UI by moving the button
 * away and playing the effect. Closing resets the street menu state and destroys the panel, which
 * also stops an unfinished rebuild.
 */
using UnityEngine;
using System.Collections;

public class Collection : MonoBehaviour {
	public GameObject PopupBackObj	= null;
	public GameObject PopupPanelObj = null;
	public UIScrollList m_ScrollList;
	/// <summary>
	/// True while recreateList runs. Update will not start a second rebuild then, and clearing it
	/// mid-run makes the loop stop at its next item.
	/// </summary>
	bool m_bRecreateListIng = false;

	public GameObject g_ItemSlotPrefab;
	public GameObject g_ItemSlotPrefabItemSubSlotBlank;
	public GameObject g_ItemSlotPrefabItemSubSlotBuyed;
	public GameObject g_ItemSlotPrefabGiftBtn;
	public GameObject g_ItemSlotPrefabGiftOpened;
	public GameObject g_ItemSlotPrefabGiftOpenEff;
	public GameObject[] g_ItemSlotPrefabRewardNoItems;
	public GameObject[] g_ItemSlotPrefabRewardItemStyleMarks;

	UIRadioBtn m_objSelectBtn = null;

	/// <summary>
	/// Starts true so the first Update builds the list; Update clears it once the coroutine is
	/// started.
	/// </summary>
	bool m_bReservedOnUpdate = true;

	/// <summary>
	/// Nulling PopupPanelObj also makes a running recreateList break out at its next item.
	/// </summary>
	public void DestroyPanel() {
		StreetMain.menuState = StreetMain.StreetMenuState.Normal;		

		if(PopupPanelObj) {
			Destroy(PopupPanelObj);
			PopupPanelObj = null;
		}
		if(PopupBackObj) {
			Destroy(PopupBackObj);
		}
	}
	void OnPressClose() {
		DestroyPanel();
	}

	public void Start() {
		// Title
		SpriteText[] sprtexts = PopupPanelObj.GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText sprText in sprtexts) {
			if( "TEXT_Title" == sprText.name ) {
				sprText.Text = Main.g_StringDataTable.GetStringData(304);
			}
		}

		m_bReservedOnUpdate = true;		
	}

	public void Update() {		
		if (m_bReservedOnUpdate && m_bRecreateListIng == false) {
			StartCoroutine(recreateList());
			m_bReservedOnUpdate = false;
		}
		OnPressBackKey();
	}
    void OnPressBackKey()
    {
        // Ignored while another popup is open, so Escape on that popup does not also close this
        // panel.
        if (Input.GetKeyUp(KeyCode.Escape) && !PopupTask.g_IsPopupOpened)
        {
            StartCoroutine(closeSelf());
        }
    }
    IEnumerator closeSelf()
    {
        // Destruction waits a short moment instead of happening in the same frame as the key
        // release.
        yield return new WaitForSeconds(0.01f);
        DestroyPanel();
    }

	IEnumerator recreateList() {
		m_bRecreateListIng = true;

		m_ScrollList.ClearList(true);

		int nCount = 0;
		int nShowIndex = 0;

		// Counts from 1, so objects are named Slot1, Slot2 and so on. nShowIndex stays 0 until it
		// records the count of the first NEW entry.
		nCount = 1;

		UIListItemContainer	listContainer	= null;
		GameObject			listObj 		= null;
		GameObject			itemSlotObj		= null;

		foreach ( CollectionData data in Main.g_CollectionDataTable.GetValues() ) {
			// The coroutine yields between items, so the panel may be closed or the rebuild
			// cancelled in between.
			if (false == m_bRecreateListIng) break;

			if (null == PopupPanelObj) break;

			// This scrolls to the end once the item after the first NEW entry is about to be
			// added. If entry 3 is the first NEW one, nShowIndex becomes 3 and the check passes at
			// the start of item 4, so entry 3 sits last in view. It also passes at the very first
			// item, while nShowIndex is still 0.
			if (nCount-1 == nShowIndex) {
				m_ScrollList.ScrollPosition = 1f;
			}
			
			listObj		= new GameObject("Slot" + nCount.ToString());
			listContainer	= listObj.AddComponent<UIListItemContainer>();

			itemSlotObj = (GameObject)GameObject.Instantiate(g_ItemSlotPrefab); // instantiate
			itemSlotObj.name = data.m_nIndex.ToString();


			// Title
			SpriteText[] sprtexts = itemSlotObj.GetComponentsInChildren<SpriteText>(true);
			foreach (SpriteText sprText in sprtexts) {
				if( "TEXT_CollectName" == sprText.name ) {
					sprText.Text = Main.g_StringDataTable.GetStringData(303) + " " + data.m_nIndex.ToString();
				}
			}

			
			// Sub Slot

			for ( int i = 1; i <= 4; i++ ) {
				UIRadioBtn		btn;
				GameObject		objReqItemSlot;

				objReqItemSlot = itemSlotObj.transform.FindChild("itemSlot_" + i.ToString()).gameObject;
				GameObject objItemMark = null;

				// ID 0 shows a blank placeholder. A nonzero ID loads its icon from Resources by
				// ID, and if no such resource exists the sub slot gets no icon.
				if ( 0 == data.m_nReqItemIDs[i-1] ) { 
					// blank
					objItemMark = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabItemSubSlotBlank);
				} else {
					Object resObjIcon = Resources.Load( "Prefabs/ItemSlotIcons/"+data.m_nReqItemIDs[i-1] );
					if ( null != resObjIcon ) {
						// 아이콘 있으면 불러와서 붙이고
						objItemMark = (GameObject)GameObject.Instantiate(resObjIcon);
						objItemMark.transform.localPosition = new Vector3(0, 0, objItemMark.transform.localPosition.z);
					}
				}

				if ( null != objItemMark ) {
					// Setting transform.parent keeps world position, so the prefab's own local
					// offset is saved first and restored under the new parent; the same pattern
					// repeats below.
					Vector3 localposBack = objItemMark.transform.localPosition;
					objItemMark.transform.parent = objReqItemSlot.transform;
					objItemMark.transform.localPosition = localposBack;
				}


				// 보유중인지 아닌지 아이콘을 또 붙여준다

				if ( true == Main.MySaveData.m_ItemList.IsExist((int)data.m_nReqItemIDs[i-1]) ) {
					GameObject objBuyedMark = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabItemSubSlotBuyed); // instantiate
					Vector3 localposBack = objBuyedMark.transform.localPosition;
					objBuyedMark.transform.parent = objReqItemSlot.transform;
					objBuyedMark.transform.localPosition = localposBack;
				}


				// 클릭가능한 버튼 처리
				btn = objReqItemSlot.GetComponentInChildren<UIRadioBtn>();
				btn.Value = false;
				// Holds the item ID as a uint, which SelectReqItemSlot unboxes; 0 makes a tap
				// clear the name text.
				btn.Data = data.m_nReqItemIDs[i-1];
				btn.AddInputDelegate(this.SelectReqItemSlot);

			}


			GameObject objGiftSlot;

			objGiftSlot = itemSlotObj.transform.FindChild("Dummy_itemSlot_Gift").gameObject;
			EnumList.CollectionState nState = Main.MySaveData.GetCollectionState((int)data.m_nIndex);
			GameObject objGiftMark = null;

			// Entries whose state is not positive show no gift UI at all.
			if (0 < (int)nState) {
				// canshow
				if (nState == EnumList.CollectionState.NEW) {
					objGiftMark = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabGiftBtn) ; // instantiate
					Vector3 localposBack = objGiftMark.transform.localPosition;
					objGiftMark.transform.parent = objGiftSlot.transform;
					objGiftMark.transform.localPosition = localposBack;

					// btnOpen

					SpriteText[] sprtexts2 = objGiftMark.GetComponentsInChildren<SpriteText>(true);
					foreach (SpriteText sprText in sprtexts2) {
						if( "TEXT_Name" == sprText.name ) {
							sprText.Text = Main.g_StringDataTable.GetStringData(305);
						}
					}

					UIButton btn = objGiftMark.GetComponentInChildren<UIButton>();
					// The whole CollectionData rides on the button so SelectGiftSlot can read the
					// reward and index.
					btn.Data = data;
					btn.SetValueChangedDelegate(this.SelectGiftSlot);

					// eff

					GameObject objEff = (GameObject) Instantiate(g_ItemSlotPrefabGiftOpenEff) ; // instantiate
					PackedSprite	spriteEff	= objEff.GetComponent<PackedSprite>();
					Vector3			localposEff = objEff.transform.localPosition;
					objEff.transform.parent = objGiftSlot.transform;
					objEff.transform.localPosition = localposEff;

					// The effect starts pushed 1000 units back on z to hide it. SelectGiftSlot
					// brings it forward and plays it, and the anim-complete handler pushes it
					// back.
					objEff.gameObject.transform.Translate( new Vector3(0, 0, 1000) );
					spriteEff.SetAnimCompleteDelegate(openGiftAnimCompleteDelegate);

					if (nShowIndex == 0) {
						nShowIndex = nCount;
					}
				} 

				// Runs for every shown state, including NEW, so the opened-gift UI already sits
				// under the gift button and is seen once the button moves away.
				AttetchOpenGiftUI(data, objGiftSlot, ref objGiftMark);

			} 	
						
			listContainer.MakeChild(itemSlotObj);
			m_ScrollList.AddItem(listObj);
			// Spreads item creation over frames instead of building the whole list in one frame.
			yield return new WaitForSeconds(0.01f);				
			nCount++;
		}

		// Handles the case where the last entry was the first NEW one, since no later item
		// triggers the check inside the loop.
		if (nCount-1 == nShowIndex) {
			m_ScrollList.ScrollPosition = 1f;
		}

		m_bRecreateListIng = false;		
	}

	/// <summary>
	/// Reacts only to taps. It resets the previously selected radio button, with this handler
	/// detached during the reset, then writes the tapped item's name into TEXT_DressName. A Data of
	/// 0 writes an empty name.
	/// </summary>
	void SelectReqItemSlot(ref POINTER_INFO ptr)
	{
		string		itemNameStr = string.Empty;
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) {
			return;
		}

		if ( null != m_objSelectBtn ) {
			m_objSelectBtn.RemoveInputDelegate(this.SelectReqItemSlot);
			m_objSelectBtn.Value = false;	
			m_objSelectBtn.AddInputDelegate(this.SelectReqItemSlot);
		}

		UIRadioBtn sltbtn = (UIRadioBtn) ptr.targetObj;
		ItemData sltItemData = null;
		if (0 < (uint)sltbtn.Data) {
			Main.g_ItemDataTable.LookupData( (int)(uint)sltbtn.Data, ref sltItemData );
			itemNameStr = Main.g_StringDataTable.GetItemName(sltItemData.ID);
		}
		SpriteText[] sprtexts = PopupPanelObj.GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText sprText in sprtexts) {
			if( "TEXT_DressName" == sprText.name ) {
				sprText.Text = itemNameStr;
			}
		}

		m_objSelectBtn = sltbtn;
	}

	/// <summary>
	/// Pays the gift by reward type. If the item is already owned, nothing is added but the entry
	/// is still marked opened. If there is no closet space, a popup opens and the method returns
	/// before saving, so the entry stays NEW and its button stays visible.
	/// </summary>
	public void SelectGiftSlot(IUIObject obj)
	{
		UIButton giftbtn = (UIButton) obj;
		CollectionData data = (CollectionData)giftbtn.Data;

		switch (data.m_nRewardType) {
		case EnumList.RewardType.CASH:
			Main.MySaveData.IncomeCash(data.m_nRewardValue, false);
			break;
		case EnumList.RewardType.COIN:
			Main.MySaveData.IncomeCoin(data.m_nRewardValue, false);
			break;
		case EnumList.RewardType.ITEM:
			if ( false == Main.MySaveData.m_ItemList.IsExist((int)data.m_nRewardValue) ) {
				// 옷장 체크
				if (!Main.MySaveData.CheckEnableBuyItem()) {
					PopupTask.LoadPopup("POPUP_STR_NOTENOUGHCLOSET_GOSTAY");
					return;
				}

				// 아이템 지급
				Main.MySaveData.m_ItemList.AddItem((int)data.m_nRewardValue);
				Main.MySaveData.SaveItemList();
			}
			break;
		}

		// 데이터 정리
		Main.MySaveData.ChangeCollectionState((int)data.m_nIndex, EnumList.CollectionState.OpenGift);
		Main.MySaveData.SaveNormal();

		// anim
		giftbtn.gameObject.transform.Translate( new Vector3(0, 0, 1000) ); // 버튼은 숨김
		// Finds the effect by the name Unity gives the instantiated effect prefab, a sibling under
		// the gift slot.
		GameObject objEff = giftbtn.transform.parent.FindChild("eff_Collection_Gift(Clone)").gameObject;
		PackedSprite	spriteEff	= objEff.GetComponent<PackedSprite>();
		objEff.transform.Translate( new Vector3(0, 0, -1000) );
		spriteEff.PlayAnim(0);
	}

	void openGiftAnimCompleteDelegate(SpriteBase spriteEff)
	{
		spriteEff.transform.Translate( new Vector3(0, 0, 1000) );
	}

	/// <summary>
	/// Builds the opened-gift mark under the given parent and returns it through objGiftMark. Coin
	/// and cash pick a prefab by indexing the array with the reward type value and show the amount.
	/// Items show the icon plus a style mark picked by the item's style type and labelled with its
	/// style value.
	/// </summary>
	void AttetchOpenGiftUI(CollectionData data, GameObject objParents, ref GameObject objGiftMark)
	{
		uint				nRewardId = 0;
		GameObject			objPrefab;
		UIRadioBtn			btn;
		GameObject			obj;
		Vector3     		localpos;


		objGiftMark = (GameObject)GameObject.Instantiate( g_ItemSlotPrefabGiftOpened ) ; // instantiate
		localpos = objGiftMark.transform.localPosition;
		objGiftMark.transform.parent = objParents.transform;
		objGiftMark.transform.localPosition = localpos;


		switch(data.m_nRewardType) {
		case EnumList.RewardType.COIN:
		case EnumList.RewardType.CASH:
			obj = (GameObject)GameObject.Instantiate( g_ItemSlotPrefabRewardNoItems[(int)data.m_nRewardType] ) ; // instantiate
			localpos = obj.transform.localPosition;
			obj.transform.parent = objGiftMark.transform;
			obj.transform.localPosition = localpos;

			SpriteText[] sprtexts = obj.GetComponentsInChildren<SpriteText>(true);
			foreach (SpriteText sprText in sprtexts) {
				if( "Value" == sprText.name ) {
					sprText.Text = data.m_nRewardValue.ToString();
				}
				
			}
			break;
			
		case EnumList.RewardType.ITEM:
			// 아이템이면 어떤 아이템인지 보여주고.
			objPrefab = (GameObject)UnityEngine.Resources.Load( "Prefabs/ItemSlotIcons/"+data.m_nRewardValue.ToString() );
			if (null != objPrefab ) {
				obj = (GameObject)GameObject.Instantiate( objPrefab ) ; // instantiate
				// The icon is placed at a fixed offset, and that position is then saved so it
				// survives the reparenting below.
				obj.transform.localPosition = new Vector3(32.0f, -1.5f, obj.transform.localPosition.z);
				localpos = obj.transform.localPosition;
				obj.transform.parent = objGiftMark.transform;
				obj.transform.localPosition = localpos;
			}
			
			ItemData itemData = null;
			Main.g_ItemDataTable.LookupData( (int)data.m_nRewardValue, ref itemData );
			
			obj = null;
			obj = (GameObject)GameObject.Instantiate( g_ItemSlotPrefabRewardItemStyleMarks[(int)itemData.StyleType] ) ; // instantiate
			localpos = obj.transform.localPosition;
			obj.transform.parent = objGiftMark.transform;
			obj.transform.localPosition = localpos;
			
			sprtexts = obj.GetComponentsInChildren<SpriteText>(true);
			foreach (SpriteText sprText in sprtexts) {
				if( "StyleValue" == sprText.name ) {
					sprText.Text = itemData.StyleValue.ToString();
				}
			}
			
			// Only item rewards set an ID, so the radio button for coin or cash rewards carries 0
			// and tapping it shows an empty name.
			nRewardId = data.m_nRewardValue;
			break;
		}
		
		// radio button - 아이템이면 클릭으로 옷이름 보여줘야함
		btn = objGiftMark.GetComponentInChildren<UIRadioBtn>();
		btn.Value = false;
		btn.Data = nRewardId;
		btn.AddInputDelegate(this.SelectReqItemSlot);
		
		
	}


}
