/*
 * Builds a scrolling shop list with one slot per shop table entry, and keeps a sale countdown on
 * it. OnEnable switches the dress-room background and sets m_bFirstRun. On the next Update the
 * sale item is refreshed into the static fields and the list is rebuilt. It is rebuilt again
 * whenever Main.IsSaleTime() changes value. Each slot's button carries its shop index back to
 * ShopSlotSelect, which opens the shop sub-menu for that slot's grade.
 */
using UnityEngine;

public class ViewShopList : MonoBehaviour
{
	/// <summary>
	/// Filled through ref by CheckSaleItem; s_nSaledGrade is compared with each slot's grade to
	/// decide where the sale icon goes.
	/// </summary>
	public static int s_nSaledItemID = 0;
	public static int s_nSaledGrade;
	/// <summary>
	/// Last seen Main.IsSaleTime() value; Update rebuilds the list whenever the current value
	/// differs from it.
	/// </summary>
	private bool m_bSaleMode = false;
	private bool m_bFirstRun = true;

	public UIScrollList m_ScrollList;
	public GameObject m_ObjLock;
	public GameObject g_ShopSaleIcon;
	public GameObject[] m_ObjShopSlots;

	void Awake()
	{

	}

	public static void CheckSaleItem()
	{
		Main.g_ItemDataTable.CheckSaleItem(ref s_nSaledItemID, ref s_nSaledGrade);
	}

	void OnEnable()
	{
		DressRoomMain dressRoomMain = GameObject.Find("ScriptObject_Scene4").GetComponent<DressRoomMain>();
		dressRoomMain.ChangeBackground(EnumList.MenuDepth.Shop);

		// Makes the next Update refresh the sale item and rebuild the list each time this view is
		// shown.
		m_bFirstRun = true;		
	}

	void createShopScroll()
	{
		m_ScrollList.ClearList(true);

		int nCounting = 0;
		UIListItemContainer item = null;
		GameObject objSlotParent = null;
		GameObject objSlot = null;

		nCounting = 1;

		foreach(ShopListData shopData in Main.g_ShopListDataTable.m_ShopListData.Values)
		{
			objSlotParent = new GameObject("Slot" + nCounting.ToString());
			item = objSlotParent.AddComponent<UIListItemContainer>();

			// m_nIndex is 1-based: an entry with index 1 uses m_ObjShopSlots[0].
			objSlot = (GameObject) Instantiate(m_ObjShopSlots[shopData.m_nIndex-1]);

			if (Main.MySaveData.GetMyLevel() < shopData.m_nRequireLevel)
			{
				GameObject objDuplication = (GameObject) Instantiate(m_ObjLock);
				objDuplication.transform.parent = objSlot.transform;
				// The lock overlay's collider is turned off, so taps can still reach the slot
				// button; ShopSlotSelect checks the level again itself.
				objDuplication.collider.enabled = false;
			}

			if (ViewShopList.s_nSaledGrade == shopData.m_nGrade)
			{
				GameObject objIcon = (GameObject) Instantiate(g_ShopSaleIcon);
				objIcon.transform.parent = objSlot.transform;
			}

			SpriteText[] texts = objSlot.GetComponentsInChildren<SpriteText>(true);
			foreach(SpriteText text in texts)
			{
				if ("Shop_Req_Size" == text.name)
				{					
					text.Text = shopData.m_nRequireLevel.ToString();
				}
			}

			UIButton btn = objSlot.GetComponentInChildren<UIButton>();
			// The index rides on the button and is read back in ShopSlotSelect to look the row up
			// again.
			btn.data = shopData.m_nIndex;
			btn.SetValueChangedDelegate(ShopSlotSelect);

			item.MakeChild(objSlot);
			m_ScrollList.AddItem(objSlotParent);

			nCounting++;
		}
	}

	void OnDisable()
	{

	}

	void Start()
	{
		
	}

	void Update()
	{		
		if(m_bFirstRun || m_bSaleMode != Main.IsSaleTime())
		{
			m_bSaleMode = Main.IsSaleTime();

            CheckSaleItem();

			createShopScroll();

			m_bFirstRun = false;
		}

		// During the tutorial the list is pinned to its start every frame.
		if (true == Main.g_MissionCheck.CheckInTutorial())
		{
			this.m_ScrollList.ScrollPosition = 0;
		}

		SpriteText[] texts = m_ScrollList.GetComponentsInChildren<SpriteText>(true);
		foreach(SpriteText text in texts)
		{
			if ("TEXT_Sale_TimeValue" == text.name)
			{                
				GameObject obj = text.transform.parent.gameObject;

                if (true == Main.IsSaleTime())
                {
                    // The label's parent is shifted by 1000 on z only when it is on the wrong side
                    // of 900, so each sale-state change moves it once rather than every frame.
                    if (900.0f < obj.transform.position.z)
					{
						obj.transform.Translate(new Vector3(0.0f, 0.0f, -1000.0f));
					}
                    else
                    {
                        // Time left until the next full hour: at 14:37:20.5, adding an hour gives
                        // 15:37:20.5, truncating gives 15:00:00, and the remaining 22:39.5 shows
                        // as "22:39".
                        System.DateTime endTime = Main.GlobalTime.AddHours(1.0f);
                        endTime = endTime.AddMinutes(-(float)endTime.Minute);
                        endTime = endTime.AddSeconds(-(float)endTime.Second);
                        endTime = endTime.AddMilliseconds(-(float)endTime.Millisecond);

                        System.TimeSpan timeSpan = endTime - Main.GlobalTime;
                        
                        text.Text = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
                    }
				}
				else
                {
                    if (900.0f >= obj.transform.position.z)
					{
						obj.transform.Translate(new Vector3(0.0f, 0.0f, 1000.0f));
					}
				}
			}
		}
	}

	public void ShopSlotSelect(IUIObject obj)
	{		
        UIButton btn = (UIButton) obj;
		uint shopIndex = (uint)btn.data;

		ShopListData data = null;
		Main.g_ShopListDataTable.LookupData(shopIndex, ref data);

		// Locked slots still reach this handler, so this check shows the level popup and stops
		// before anything else happens.
		if (Main.MySaveData.GetMyLevel() < data.m_nRequireLevel)
		{
			PopupTask.LoadPopup("POPUP_STR_NOTENOUGHLevel_OK");
			return;
		}

		Main.g_MissionCheck.GoNextStepTutorialClick();

		// The chosen grade is passed on through a static field before the menu switches to the
		// shop sub-menu.
		ViewDressRoom.g_ShopGrade = data.m_nGrade;
		StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.ShopSub);
	}
}
