/*
 * Runs the cash shop screen. It builds a scrolling list of purchasable items for the selected tab,
 * refreshes slot timers and the event countdown each frame, and turns a slot press into a
 * confirmation popup or an in-app purchase. Start and the tab handlers only set the static rebuild
 * flag and the reserved page and scroll position on Main; Update does the rebuild once the network
 * and in-app states are idle. ShopSlotSelect stores the chosen item in the static
 * g_CashItemWillBuyed, and OnBuyDone later takes it to charge, grant, log and save. OnBuyDone and
 * OnExpired are static and also raise the rebuild flag, so an open shop redraws its owned and
 * expired marks.
 */
using UnityEngine;
using System.Collections;

using static EnumList;

//***********************************************************************
//*** CashShopMain
//***
//***		상점 UI 메인 스크립트
//***		

public class CashShopMain : MonoBehaviour {

    /// <summary>
    /// List that receives one container per pair of item slots; its parent also holds the tab
    /// buttons and their labels.
    /// </summary>
    public	UIScrollList	ObjScrollList			= null;
    /// <summary>
    /// Prefab cloned once for every shown item; it must contain TEXT_Type_Coin, TEXT_Type_Energy,
    /// TEXT_Type_Sec, Back_buy, BTN_item_info and Back_item_info children, because
    /// recreateShopScrollList looks them up with FindChild.
    /// </summary>
    public	GameObject		ObjCashItemSlot			= null;
    /// <summary>
    /// Overlay prefab cloned over a slot only when the item costs real money, the in-app state is
    /// Error, and the item index is not 21. Its own local position is used as an offset from the
    /// slot.
    /// </summary>
    public	GameObject		ObjCashItemSlotLock		= null;
    /// <summary>
    /// Check mark cloned onto a slot when the item is unstackable and the save data already holds
    /// it.
    /// </summary>
    public	GameObject		ObjCashItemPayedCheck	= null;
    /// <summary>
    /// Cost mark prefabs: one of these two is parented to each slot, chosen by the item's PayType.
    /// </summary>
    public	GameObject		ObjMarkCash				= null;
    public	GameObject		ObjMarkCoin				= null;
    /// <summary>
    /// Event mark prefabs: at most one of the three is added per slot, chosen by the item's
    /// CashItemEventType.
    /// </summary>
    public	GameObject		ObjMarkHot				= null;
    public	GameObject		ObjMarkSale				= null;
    public	GameObject ObjMarkBonus = null;

    /// <summary>
    /// Balance panel. Update activates it and fills its Text_LebiValue and Text_Name children when
    /// ModulePlugin.g_InAppType is 8.
    /// </summary>
    public	GameObject		ObjLebi					= null;

    public	GameObject[]	ObjItemIcons			= null;

    /// <summary>
    /// Tab currently shown. It is the index for saving scroll positions before a rebuild and the
    /// value the reserved page falls back to after each rebuild or event expiry.
    /// </summary>
    private CashItemShopType g_CurShopType          = CashItemShopType.ATM;

    public static  float    INVISIBLE_POS           = 10000.0f;
    /// <summary>
    /// Remembered scroll position per shop type, indexed by the enum's int value, so the enum
    /// values in use must stay below 10.
    /// </summary>
    private        float[]  m_ScrollPos             = new float[10];

    public GameObject ObjMarkEventIng = null;

    /// <summary>
    /// Start does not build the list itself. It prepares the scene and reserves a rebuild, which
    /// the first idle Update performs.
    /// </summary>
    void Start()
    {
        Main.AutoSetBloomEffect();

		// The room model comes from the asset bundle of the Event loader, so that bundle must
		// already be loaded before this scene starts.
		AssetBundle	loadedAssetBundle	= BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Event].assetBundle;
		GameObject	fbxRoom	= (GameObject)loadedAssetBundle.Load( "obj_Room_FloorCashShop", typeof(GameObject) );
		Object.Instantiate( fbxRoom );

        // Every tab begins at scroll position 0. Since 0 passes the non-negative test in
        // recreateShopScrollList, each tab opens at the top the first time it is shown.
        for (int i = 0; i < m_ScrollPos.Length; ++i)
        {
            m_ScrollPos[i] = 0.0f;
        }

        // The empty-slot backdrop's starting z is kept so recreateShopScrollList can restore it
        // when five or fewer items are listed.
        g_objEmptySlots     = GameObject.Find("empty_itemSlot");
        g_objEmptySlotsZpos = g_objEmptySlots.transform.position.z;

        // Tab labels are localised by matching the name of each text's parent button; texts under
        // other parents keep their prefab text.
        SpriteText[] texts = ObjScrollList.transform.parent.gameObject.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText text in texts)
        {
            if ("BTN_ATM" == text.transform.parent.name)
            {
                text.Text = Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_ATM);
            }
            else if ("BTN_Bonus" == text.transform.parent.name)
            {
                text.Text = Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_BONUS);
            }
            else if ("BTN_Energy" == text.transform.parent.name)
            {
                text.Text = Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_ENERGY);
            }
            else if ("BTN_Sale" == text.transform.parent.name)
            {
                text.Text = Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_SALE);
            }
            else if ("BTN_Ticket" == text.transform.parent.name)
            {
                text.Text = Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_TICKET);
            }
            else if ("BTN_Upgrade" == text.transform.parent.name)
            {
                text.Text = Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_UPGRADE);
            }
        }

        // NULL means no page was requested from elsewhere, so the shop opens on the ATM tab.
        if (Main.g_nCashReservedOpenpage == EnumList.CashItemShopType.NULL)
        {
            Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.ATM;
        }
        m_bRecreateScrollListReservedOnEvent = true;
        // Only marks the radio button here. The list for this page is built in Update through the
        // flag set just above.
        SetTabEnable(Main.g_nCashReservedOpenpage);

        // The end date is read from the saved event JSON as a string; System.DateTime.Parse throws
        // if that string is not a valid date.
        var eventCashShop           = Main.MySaveData.m_EventSaveData.m_Json.GetField("CashShopEvent");
        m_dateEndOfEvent            = System.DateTime.Parse(eventCashShop.GetField("dateEndOfEvent").str);

        if (m_dateEndOfEvent > Main.GlobalTime)
        {
            m_bOnEvent = true;
        }

        // Hidden at first; Update shows it on the next frame in which the event is running.
        ObjMarkEventIng.SetActiveRecursively(false);

		// For every market name except the one compared here, a global in-app session is started;
		// OnPressClose ends it under the same test.
		if( "AppleStore" != ModulePlugin.m_strMarketName )
		{
			ModulePlugin.g_script.StartGlobalInapp();
		}
	}

    /// <summary>
    /// Static so the static OnBuyDone and OnExpired, as well as tab presses, can ask for a rebuild.
    /// It is cleared only by Update after the rebuild has run.
    /// </summary>
    public static bool m_bRecreateScrollListReservedOnEvent = false;
    
    private System.DateTime m_dateEndOfEvent;
    private bool            m_bOnEvent              = false;
    private GameObject      g_objEmptySlots         = null;
    float g_objEmptySlotsZpos = 0.0f;

    /// <summary>
    /// Each frame, in this order: waits on busy network or in-app state, detects the end of the
    /// event, performs a reserved rebuild, then refreshes the balance, remaining-time texts, sale
    /// countdown, event mark and back key. A frame that rebuilds returns early and skips the
    /// refreshes.
    /// </summary>
    void Update()
    {
        // While connecting, while the net state is non-zero, or while in-app is initialising or
        // asking for the balance, only the progress indicator shows. No rebuild, text refresh or
        // back key handling takes place.
        if (NetworkMain.m_bConnectStep ||
            (int)NetworkMain.g_nNetState != 0 ||
            ModulePlugin.g_InAppState == ModulePlugin.InappState.Init ||
            ModulePlugin.g_InAppState == ModulePlugin.InappState.ReqBalance)
        {
            ModulePlugin.ShowProgressIndicator(true);
            return;
        }
        else
        {
            ModulePlugin.ShowProgressIndicator(false);
            
            // The first frame after the end date passes reserves a rebuild of the current tab, so
            // sale and event items drawn from the table are refreshed; m_bOnEvent is cleared so
            // this happens only once.
            if (m_bOnEvent && m_dateEndOfEvent < Main.GlobalTime)
            {
                Main.g_nCashReservedOpenpage = this.g_CurShopType;
                m_bRecreateScrollListReservedOnEvent = true;
                m_bOnEvent = false;
            }
        }

        // 옵션 변화로 인한 리-스크롤리스트생성
        if (m_bRecreateScrollListReservedOnEvent)
        {
            // A tab press passes -1 as the position, so the tab's remembered scroll position is
            // used; a non-negative reserved position overrides it.
            recreateShopScrollList(Main.g_nCashReservedOpenpage, Main.g_fCashReservedOpenpagePos);
            SetTabEnable(Main.g_nCashReservedOpenpage);
            // After the rebuild the reservation points back at the tab now shown, and the position
            // is reset to -1. A later rebuild started by a purchase or an expiry then stays on
            // this tab at its remembered scroll.
            Main.g_nCashReservedOpenpage = this.g_CurShopType;
            Main.g_fCashReservedOpenpagePos = -1;
            m_bRecreateScrollListReservedOnEvent = false;
            return;
        }

        if (ModulePlugin.g_InAppType == 8)
        {
            // The balance text is a number followed by the STRID_LEBI string, preceded by a label
            // of STRID_H_LEBI plus a colon.
            if (ObjLebi.active == false) { ObjLebi.SetActiveRecursively(true); }

            SpriteText[] listObjChild = ObjLebi.GetComponentsInChildren<SpriteText>(true);
            foreach (SpriteText itTxtBox in listObjChild)
            {
                if ("Text_LebiValue" == itTxtBox.name)
                {
                    itTxtBox.Text = ModulePlugin.g_InAppBalance.ToString() + Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_LEBI);
                }
                else if ("Text_Name" == itTxtBox.name)
                {
                    itTxtBox.Text = Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_H_LEBI) + ":";
                }
            }
        }

        // Slot buttons carry an item index in data; the info buttons carry a GameObject instead,
        // so they are skipped before the int cast.
        UIButton[] listObjBtnChild  = ObjScrollList.GetComponentsInChildren<UIButton>(true);
        foreach (UIButton itBtnBox in listObjBtnChild)
        {
            if ("BTN_item_info" == itBtnBox.name) continue;

            // Only items the player already owns as unstackable get a time text. Other slots keep
            // the empty text set during the rebuild.
            if (Main.MySaveData.m_ItemList.HasUnStackCashItem((int)itBtnBox.data))
            {
                CashItemData data = null;
                Main.g_CashItemTable.LookupData((int)itBtnBox.data, ref data);

                // Timed items show remaining hours formatted by SetStringRemainTime; items without
                // a duration show the STRID_ONCE string instead.
                if(0 != data.m_nDurationTimeDay)
                {
                    int remainHour = Main.MySaveData.m_ItemList.GetUnStackCashItemRemainTime(data.m_nIndex);

                    // The search starts at the button's parent, so it finds the TEXT_TimeValue
                    // text belonging to that same slot.
                    SpriteText[] texts = itBtnBox.gameObject.transform.parent.GetComponentsInChildren<SpriteText>(true);
                    foreach (SpriteText text in texts)
                    {
                        if (0 == text.name.IndexOf("TEXT_TimeValue"))
                        {
                            SetStringRemainTime(text, remainHour);
                        }
                    }
                }
                else
                {
                    SpriteText[] texts = itBtnBox.gameObject.transform.parent.GetComponentsInChildren<SpriteText>(true);
                    foreach (SpriteText text in texts)
                    {
                        if (0 == text.name.IndexOf("TEXT_TimeValue"))
                        {
                            text.Text = Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_ONCE);
                        }
                    }
                }
            }
        }

        // The Sale tab label is overwritten every frame with the event countdown. Once the event
        // has ended, GetEventRemainTime returns an empty string and the label becomes blank.
        SpriteText[] listObjSprBox = ObjScrollList.transform.parent.gameObject.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText itSprBox in listObjSprBox)
        {
            if ("BTN_Sale" == itSprBox.transform.parent.name)
            {
                itSprBox.Text = GetEventRemainTime();
            }
        }

        // The active checks avoid calling SetActiveRecursively again on frames where the mark is
        // already in the wanted state.
        if (m_bOnEvent)
        {
            if (false == this.ObjMarkEventIng.active) { this.ObjMarkEventIng.SetActiveRecursively(true); }
        }
        else
        {
            if (this.ObjMarkEventIng.active) { this.ObjMarkEventIng.SetActiveRecursively(false); }
        }

        OnPressBackKey();
	}

    /// <summary>
    /// Formats the time left until the event end date, or returns an empty string once that date is
    /// reached. With 1 day, 3 hours and 5 minutes left the result is "03H05M(1D)"; with 2 hours, 7
    /// minutes and 9 seconds left it is "02:07:09".
    /// </summary>
    string GetEventRemainTime()
    {
        string str = string.Empty;
        if (m_dateEndOfEvent > Main.GlobalTime)
        {
            System.TimeSpan eventRemainTime = m_dateEndOfEvent - Main.GlobalTime;
            if (0 < eventRemainTime.Days)
            {
                str = string.Format("{0:00}H{1:00}M({2}D)", eventRemainTime.Hours, eventRemainTime.Minutes, eventRemainTime.Days);
            }
            else
            {
                str = string.Format("{0:00}:{1:00}:{2:00}", eventRemainTime.Hours, eventRemainTime.Minutes, eventRemainTime.Seconds);
            }
        }
        return str;
    }

    /// <summary>
    /// remainHour 5 gives "5Hours", 48 gives "2Days" and 50 gives "2D 2H". Zero or negative values
    /// take the first branch, so 0 shows "0Hours".
    /// </summary>
    void SetStringRemainTime(SpriteText sprText, int remainHour)
    {
        if (remainHour < 24)
        {
            sprText.Text = System.String.Format("{0}Hours", remainHour);
        }
        else if (0 == remainHour % 24)
        {
            sprText.Text = System.String.Format("{0}Days", remainHour / 24);
        }
        else
        {
            sprText.Text = System.String.Format("{0}D {1}H", remainHour / 24, remainHour % 24);
        }
    }

    /// <summary>
    /// Escape closes the shop only while no popup is open, so the key is left to an open popup
    /// first.
    /// </summary>
    void OnPressBackKey()
    {
        if (false == PopupTask.g_IsPopupOpened)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnPressClose();
            }
        }
    }

    /// <summary>
    /// Decides by market name whether an item index appears in the list. Index 21 appears in three
    /// markets, indices 27 and 49 appear in two, and every other index always appears.
    /// </summary>
    bool IsOpenCashItemByMarket(int nItemIndex)
    {
        if (nItemIndex == 21)
        {
            if (ModulePlugin.m_strMarketName == "GlobalMarket" ||
                ModulePlugin.m_strMarketName == "ChinaMarket" ||
                ModulePlugin.m_strMarketName == "TStore")
            {
                return true;
            }
            return false;
        }
        else if (nItemIndex == 27)
        {
            if (ModulePlugin.m_strMarketName == "GlobalMarket" ||
                ModulePlugin.m_strMarketName == "ChinaMarket")
            {
                return true;
            }
            return false;
        }
        else if (nItemIndex == 49)
        {
            if (ModulePlugin.m_strMarketName == "GlobalMarket" ||
                ModulePlugin.m_strMarketName == "ChinaMarket")
            {
                return true;
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rebuilds the whole list for nShopType. It saves the outgoing tab's scroll position, clears
    /// the list, and clones one slot per table row. Slots are paired so that each list container
    /// holds two slots stacked vertically. Afterwards it restores the remembered position of the
    /// new tab, then applies fScrollPos if that value is not negative.
    /// </summary>
    void recreateShopScrollList(EnumList.CashItemShopType nShopType, float fScrollPos = 0.0f)
    {
        // The cash item table is reloaded on every rebuild, so a rebuild sees the table's current
        // contents.
        Main.g_CashItemTable.Load("Cashitem_table", true);

        // This must run before g_CurShopType is changed at the end, so the position is stored
        // under the tab being left.
        m_ScrollPos[(int)g_CurShopType]	= ObjScrollList.ScrollPosition;
        ObjScrollList.ClearList( true );


        int nItemCount = 0;
        System.Collections.ArrayList shopItemList = new System.Collections.ArrayList();
        Main.g_CashItemTable.GetDatas(nShopType, ref shopItemList);

		nItemCount					= 0;
		UIListItemContainer item	= null;

        GameObject contentObj = null;
        GameObject listItemObj = null;

        foreach (CashItemData shopItem in shopItemList)
        {
            GameObject itemSlot = (GameObject)GameObject.Instantiate(ObjCashItemSlot);
            itemSlot.name = shopItem.m_nIndex.ToString();

            // The slot is cloned before the market test, so a hidden item's clone is destroyed and
            // nItemCount does not advance; the pairing below counts shown items only.
            if (false == IsOpenCashItemByMarket(shopItem.m_nIndex)) { Destroy(itemSlot); continue; }
            
            GameObject itemIcon = null;
            // The icon prefab is found by the item index under Prefabs/CashShop/icon_Cashitem, so
            // each index in the table needs a matching prefab there.
            itemIcon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/CashShop/icon_Cashitem/" + shopItem.m_nIndex.ToString()));
            if (null != itemIcon)
            {
                itemIcon.transform.parent = itemSlot.transform;
            }

            GameObject typeCoin = itemSlot.transform.FindChild("TEXT_Type_Coin").gameObject;
            GameObject typeEnergy = itemSlot.transform.FindChild("TEXT_Type_Energy").gameObject;
            GameObject typeSec = itemSlot.transform.FindChild("TEXT_Type_Sec").gameObject;
            GameObject typeBuy = itemSlot.transform.FindChild("Back_buy").gameObject;

            // Labels that do not match the item's type are pushed 5 units back along z, out of
            // view, rather than being deactivated.
            if (shopItem.m_nType != EnumList.CashItemType.ENERGYREFILL)
            {
                typeSec.transform.Translate(new Vector3(0.0f, 0.0f, 5.0f));
            }
            if (shopItem.m_nType != EnumList.CashItemType.EARNCOIN)
            {
                typeCoin.transform.Translate(new Vector3(0.0f, 0.0f, 5.0f));
            }
            if (shopItem.m_nType != EnumList.CashItemType.MAXENERGY)
            {
                typeEnergy.transform.Translate(new Vector3(0.0f, 0.0f, 5.0f));
            }
            // Items with a zero value also push the buy background back, and their type text is
            // set empty further down.
            if (shopItem.Value == 0)
            {
                typeBuy.transform.Translate(new Vector3(0.0f, 0.0f, 5.0f));
            }

            if (shopItem.m_nCostType == PayType.Cash)
            {
                GameObject MarkCash = (GameObject)GameObject.Instantiate(ObjMarkCash);
                MarkCash.transform.parent = itemSlot.transform;
            }
            else if (shopItem.m_nCostType == PayType.Coin)
            {
                GameObject MarkCoin = (GameObject)GameObject.Instantiate(ObjMarkCoin);
                MarkCoin.transform.parent = itemSlot.transform;
            }
            else if (shopItem.m_nCostType == PayType.MONEY &&
                ModulePlugin.g_InAppState == ModulePlugin.InappState.Error &&
                shopItem.m_nIndex != 21)
            {
                GameObject ObjLock = (GameObject)GameObject.Instantiate(ObjCashItemSlotLock);
                ObjLock.transform.parent = itemSlot.transform;
                // The lock is placed at the slot's local position plus the prefab's own local
                // offset, after it has been reparented to the slot.
                ObjLock.transform.localPosition = new Vector3(itemSlot.transform.localPosition.x + ObjCashItemSlotLock.transform.localPosition.x,
                                                              itemSlot.transform.localPosition.y + ObjCashItemSlotLock.transform.localPosition.y,
                                                              itemSlot.transform.localPosition.z + ObjCashItemSlotLock.transform.localPosition.z);
            }

            if (shopItem.m_nEventType == EnumList.CashItemEventType.HOT)
            {
                GameObject MarkHot = (GameObject)GameObject.Instantiate(ObjMarkHot);
                MarkHot.transform.parent = itemSlot.transform;
            }
            else if (shopItem.m_nEventType == EnumList.CashItemEventType.SALE)
            {
                GameObject MarkSale = (GameObject)GameObject.Instantiate(ObjMarkSale);
                MarkSale.transform.parent = itemSlot.transform;
            }
            else if (shopItem.m_nEventType == EnumList.CashItemEventType.BONUS)
            {
                GameObject MarkBonus = (GameObject)GameObject.Instantiate(ObjMarkBonus);
                MarkBonus.transform.parent = itemSlot.transform;
            }

            // Only unstackable items can show as bought; stackable items can be bought again and
            // never get the check.
            if (false == shopItem.m_bStackEnable && Main.MySaveData.m_ItemList.HasUnStackCashItem(shopItem.m_nIndex))
            {
                GameObject CheckBought = (GameObject)GameObject.Instantiate(ObjCashItemPayedCheck);
                CheckBought.transform.parent = itemSlot.transform;
            }

            SpriteText[] sprBoxTexts = itemSlot.GetComponentsInChildren<SpriteText>(true);
            foreach (SpriteText sprText in sprBoxTexts)
            {
                // Texts are matched by name prefix through IndexOf returning 0, so numbered copies
                // such as TEXT_itemName1 are filled as well.
                if (0 == sprText.name.IndexOf("TEXT_itemName"))
                {
                    sprText.Text = Main.g_StringDataTable.GetStringData((int)shopItem.m_nNameIndex);
                }
                else if (0 == sprText.name.IndexOf("TEXT_type"))
                {
                    // A zero value leaves the type text empty, and continue skips the remaining
                    // prefix tests for this text.
                    if (shopItem.Value == 0)
                    {
                        sprText.Text = string.Empty;
                        continue;
                    }

                    // Energy refill shows the value with a minus sign, earn coin with a plus sign,
                    // and every other type shows the bare value.
                    if (shopItem.m_nType == EnumList.CashItemType.ENERGYREFILL)
                    {
                        sprText.Text = "-" + shopItem.Value;
                    }
                    else if (shopItem.m_nType == EnumList.CashItemType.EARNCOIN)
                    {
                        sprText.Text = "+" + shopItem.Value;
                    }
                    else if (shopItem.m_nType == EnumList.CashItemType.MOVEENERGY)
                    {
                        sprText.Text = shopItem.Value.ToString();
                    }
                    else
                    {
                        sprText.Text = shopItem.Value.ToString();
                    }
                }
                else if (0 == sprText.name.IndexOf("Text_PayValue"))
                {
                    // Only items paid with real money show a price text formatted by
                    // SetItemCostString; cash and coin prices appear through the CostValue text.
                    if (shopItem.m_nCostType == PayType.MONEY)
                    {
                        sprText.Text = SetItemCostString(shopItem.CostValue);
                    }
                    else
                    {
                        sprText.Text = string.Empty;
                    }
                }
                else if (0 == sprText.name.IndexOf("TEXT_TimeValue"))
                {   // 만료 시간
                    sprText.Text = string.Empty;
                }
                else if (0 == sprText.name.IndexOf("CostValue"))
                {
                    sprText.Text = shopItem.CostValue.ToString();
                }
                else if (0 == sprText.name.IndexOf("SaleValue"))
                {
                    sprText.Text = shopItem.EventValue.ToString();
                }
                else if (0 == sprText.name.IndexOf("BonusValue"))
                {
                    sprText.Text = "+" + shopItem.BonusValue.ToString();
                }
                else if (0 == sprText.name.IndexOf("BonusPercent"))
                {
                    sprText.Text = shopItem.EventValue.ToString();
                }
                else if (0 == sprText.name.IndexOf("TEXT_Description"))
                {   // 설명
                    sprText.Text = Main.g_StringDataTable.GetStringData((int)shopItem.m_nDiscriptionIndex);
                }
            }


            // The info panel starts 1000 units back along z. The info button keeps a reference to
            // it in Data so ShopSlotInfoSelect can toggle it.
            UIButton btnInfo = itemSlot.transform.FindChild("BTN_item_info").GetComponent<UIButton>();

            GameObject backInfo = itemSlot.transform.FindChild("Back_item_info").gameObject;
            backInfo.transform.Translate(new Vector3(0.0f, 0.0f, 1000.0f));
            btnInfo.Data = backInfo;

            btnInfo.SetValueChangedDelegate(ShopSlotInfoSelect);

            // GetComponentInChildren returns the first UIButton it finds, which is taken as the
            // buy button; its data holds the item index that ShopSlotSelect and Update read.
            UIButton btn = itemSlot.GetComponentInChildren<UIButton>();
            btn.data = shopItem.m_nIndex;
            btn.SetValueChangedDelegate(ShopSlotSelect);

            // Even counts open a new container with the slot at its origin. Odd counts hang the
            // slot under the previous one, 230 units lower, with the same active state. With 5
            // shown items, items 0, 2 and 4 start containers and items 1 and 3 sit under 0 and 2,
            // which makes three list rows.
            if (0 == nItemCount % 2)
            {
                listItemObj = new GameObject("ItemSlot");
                contentObj = itemSlot;
                itemSlot.transform.localPosition = Vector3.zero;

                item = listItemObj.AddComponent<UIListItemContainer>();
            }
            else
            {
                itemSlot.transform.parent = contentObj.transform;
                itemSlot.transform.position = new Vector3(contentObj.transform.position.x, contentObj.transform.position.y - 230, contentObj.transform.position.z);
                itemSlot.SetActiveRecursively(contentObj.active);
            }
            item.MakeChild(itemSlot);

            if (0 == nItemCount % 2)
            {
                // The container is added to the list only when it is opened. The second slot of a
                // pair joins it afterwards through MakeChild.
                ObjScrollList.AddItem(listItemObj);
            }

            nItemCount++;
        }

        if(null != g_objEmptySlots)
        {
            // More than five shown items move the empty-slot backdrop to z 3; otherwise it goes
            // back to the z recorded in Start.
            if (5.0f < nItemCount)
            {
                g_objEmptySlots.transform.position = new Vector3(g_objEmptySlots.transform.position.x, g_objEmptySlots.transform.position.y, 3.0f);
            }
            else
            {
                g_objEmptySlots.transform.position = new Vector3(g_objEmptySlots.transform.position.x, g_objEmptySlots.transform.position.y, g_objEmptySlotsZpos);
            }
        }


        // 벡스 초기 생성 관련 루프 빠져 나왔을 때, 리스트 계산과 GUI 계산의 차이로 인한 오차로 GUI 에 드러나지 않은 아이템 슬롯 존재함.. 
        // 그래서, ui 계산 시 스크롤이 드러나도록 막판에 리스트 마지막 아이템 하나 더 추가했다가 뺌.(이슈 수정 코드 --> 열수가 짝수일 때만 발생, 홀수일 때도 버그 발생)
        listItemObj = new GameObject("ItemSlot");
        item = listItemObj.AddComponent<UIListItemContainer>();
        ObjScrollList.AddItem(listItemObj);

        ObjScrollList.RemoveItem( ObjScrollList.Count - 1, true );

        // m_ScrollPos entries start at 0, so this restore applies whenever the stored value is not
        // negative.
        g_CurShopType					= nShopType;
        if (0 <= m_ScrollPos[(int)g_CurShopType])
        {
            ObjScrollList.ScrollPosition	= m_ScrollPos[(int)g_CurShopType];
        }

        // Callers pass -1 to keep the remembered position. The default of 0 would instead jump to
        // the top.
        if (0 <= fScrollPos)
        {
            ObjScrollList.ScrollPosition = fScrollPos;
        }
    }

    /// <summary>
    /// Marks the tab for nShopType as the selected radio button: the button is disabled while its
    /// Value is set true, then enabled again. Shop types without a case, BONUS among them, leave
    /// btn null and change nothing.
    /// </summary>
    void SetTabEnable(EnumList.CashItemShopType nShopType)
    {
        UIRadioBtn btn = null;

        switch (nShopType)
        {
        case EnumList.CashItemShopType.SALE:
            btn = GameObject.Find("BTN_Sale").GetComponent<UIRadioBtn>();
            btn.controlIsEnabled = false;
            btn.Value = true;
            break;
        case EnumList.CashItemShopType.ATM:
            btn = GameObject.Find("BTN_ATM").GetComponent<UIRadioBtn>();
            btn.controlIsEnabled = false;
            btn.Value = true;
            break;
        case EnumList.CashItemShopType.UPGRADE:
            btn = GameObject.Find("BTN_Upgrade").GetComponent<UIRadioBtn>();
            btn.controlIsEnabled = false;
            btn.Value = true;
            break;
        case EnumList.CashItemShopType.ENERGY:
            btn = GameObject.Find("BTN_Energy").GetComponent<UIRadioBtn>();
            btn.controlIsEnabled = false;
            btn.Value = true;
            break;
        case EnumList.CashItemShopType.TICKET:
            btn = GameObject.Find("BTN_Ticket").GetComponent<UIRadioBtn>();
            btn.controlIsEnabled = false;
            btn.Value = true;
            break;
        default:
            break;
        }
        if (null != btn)
        {
            btn.controlIsEnabled = true;
        }
    }

    /// <summary>
    /// The item waiting for purchase confirmation. ShopSlotSelect sets it, OnBuyDone takes it and
    /// clears it, and while it is not null further slot presses are ignored.
    /// </summary>
    static public CashItemData g_CashItemWillBuyed = null;

    static void SetItemInfoString(CashItemData data, ref string strItemInfo)
    {
        strItemInfo = Main.g_StringDataTable.GetStringData(data.m_nNameIndex);
    }

    /// <summary>
    /// Appends a currency suffix to the number. For example 1.99 becomes "1.99$" for the market
    /// compared first or when g_InAppType is 1; type 8 appends the STRID_LEBI string; any other
    /// type appends STRID_WON.
    /// </summary>
    string SetItemCostString(float fCost)
    {
        string strCost = fCost.ToString();
        if("AppleStore" == ModulePlugin.m_strMarketName)
        {
            strCost += "$";
        }
        else
        {
            switch (ModulePlugin.g_InAppType)
            {
            case 1: strCost += "$"; break;
            case 8: strCost += Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_LEBI); break;
            default:
                strCost += Main.g_StringDataTable.GetStringData((int)EnumList.StringID.STRID_WON);
                break;
            }
        }

        return strCost;
    }

    /// <summary>
    /// Shows or hides a slot's info panel by moving it 1000 units along z. A panel beyond z 900 is
    /// taken as hidden and brought forward; otherwise it is sent back.
    /// </summary>
    public void ShopSlotInfoSelect(IUIObject obj)
    {
        UIButton objBtn = (UIButton)obj;
        GameObject objBack = (GameObject)objBtn.Data;

        if (900.0f < objBack.transform.position.z)
        {
            objBack.transform.Translate(new Vector3(0.0f, 0.0f, -1000.0f));
        }
        else
        {
            objBack.transform.Translate(new Vector3(0.0f, 0.0f, 1000.0f));
        }
    }

    /// <summary>
    /// Checks run in this order: a purchase already pending, an unstackable item already owned, a
    /// timed item whose type is already active, and friend-only items while the friend feature is
    /// off. Only then is the item stored as pending and the popup or purchase chosen by cost type.
    /// </summary>
    public void ShopSlotSelect(IUIObject obj)
    {
        if (null != g_CashItemWillBuyed)
        {
            return;
        }

        UIButton btn        = (UIButton)obj;
        int nItemIndex      = (int)btn.data;
        CashItemData data   = null;
        Main.g_CashItemTable.LookupData(nItemIndex, ref data);

        string strSelectItem = null;
        // The name is read before the checks below because the popups further down take it as an
        // argument.
        SetItemInfoString(data, ref strSelectItem);


        // 한 번만 구매해야 하는 아이템의 경우에 이미 구입했는지 확인한다.
        if (Main.MySaveData.m_ItemList.HasUnStackCashItem(data.m_nIndex))
        {
            return;
        }

        // 기간제 아이템의 경우 같은 종류가 여러개 중복 사용되지 않도록 한다.
        if (0 < data.m_nDurationTimeDay &&
            Main.MySaveData.m_ItemList.HasSameTypeDulationUnStackCashItem(data.m_nType))
        {
            PopupTask.LoadPopup("POPUP_STR_CASHDURATION_OK");
            return;
        }

        // With the friend data disabled, these two item types only show a warning popup and are
        // not set as pending.
        if (false == Main.MySaveData.m_MyFriendData.IsEnabled)
        {
            if (data.m_nType == CashItemType.LOVEMETERINITIALIZE)
            {
                PopupTask.LoadPopup("POPUP_STR_NEWHEATRT_OK");
                return;
            }
            else if(data.m_nType == CashItemType.ANTIBREAKUP)
            {
                PopupTask.LoadPopup("POPUP_STR_WARNINGLOVESHACKLE_OK");
                return;
            }
        }

        // Set before any popup or purchase call, so the answer path that calls OnBuyDone finds the
        // item here.
        g_CashItemWillBuyed = data;

        if (data.m_nCostType == EnumList.PayType.Cash)
        {
            PopupTask.LoadPopup("POPUP_STR_BUYCASHITEM_YESNO", strSelectItem, data.CostValue.ToString());
        }
        else if (data.m_nCostType == EnumList.PayType.Coin)
        {
            PopupTask.LoadPopup("POPUP_STR_BUYCOINITEM_YESNO", strSelectItem, data.CostValue.ToString());
        }
        else
        {
            // For real-money items, Korean players get a popup showing the formatted price. Other
            // players get a separate popup when g_InAppType is 8, and otherwise the purchase
            // starts directly without a popup.
            if (nItemIndex != 21)
            {
                if ((int)Main.MySaveData.m_LangCode == (int)EnumList.LangCode.KOREAN)
                {
                    PopupTask.LoadPopup("POPUP_STR_BUYINAPP_YESNO", strSelectItem, SetItemCostString(data.CostValue));
                }
                else
                {
                    if (ModulePlugin.g_InAppType == 8)
                    {
                        PopupTask.LoadPopup("POPUP_STR_LEBIINAPP_YESNO");
                    }
                    else
                    {
                        ModulePlugin.BuyInappSelectItem();
                    }
                }
            }
            else
            {
                // Index 21 is never bought here. The pending item is cleared again so later
                // presses still work, and the offer wall opens with its reward check flagged.
                g_CashItemWillBuyed = null;
                
                ModulePlugin.ShowTapjoyOfferWall();
                ModulePlugin.setTapjoyCheckRewardState(true);

                return;
            }
        }
    }
	
	/// <summary>
	/// Undoes the lasting effect of a timed item when it expires, then reserves a rebuild so the
	/// shop drops its bought state. Types without a case only cause the rebuild.
	/// </summary>
	public static void OnExpired(CashItemData data)
	{
		switch( data.m_nType )
		{
		case CashItemType.EARNCOIN:
			{
				// Removes exactly the Value plus BonusValue that OnBuyDone added to
				// AdditionEarnCoin.
				Main.MySaveData.AdditionEarnCoin -= (ushort)(data.Value + data.BonusValue);
			}
			break;
		case CashItemType.ENERGYREFILL:
			{
				// Subtracting the negated total cancels the purchase. With Value 10 and BonusValue
				// 5, OnBuyDone added -15 and this adds +15 back.
				Main.MySaveData.EnergyRefillTimeAdd -=
					(int)(data.Value + data.BonusValue) * -1;
				// Assigning the property to itself runs its getter and setter once, after the
				// refill add has changed.
				Main.MySaveData.EnergyRefillTime = Main.MySaveData.EnergyRefillTime;
			}
			break;
        case CashItemType.EXTENDACCESSORY:
            {
                PopupTask.LoadPopup("POPUP_STR_WARNINGACCESSORYMANIA_OK");
                // Undresses every item group from Accessory through Accessory_Necklace in enum
                // order, copies the worn indices into the save data, and saves.
                for (EnumList.ItemGroup i = EnumList.ItemGroup.Accessory; i <= EnumList.ItemGroup.Accessory_Necklace; ++i)
                {
                    Main.g_MyCharacter.UndressItem(i);
                }
                Main.g_MyCharacter.m_nCurItemIndex.CopyTo(Main.MySaveData.m_nWearItemIndex, 0);
                Main.MySaveData.SaveNormal();
            }
            break;
		}

        m_bRecreateScrollListReservedOnEvent = true;
	}

    /// <summary>
    /// Writes one balance-change record per purchase. OnBuyDone calls it after spending but before
    /// granting. Real-money items log the grant against the balance before it arrives; cash and
    /// coin purchases log the spend against the balance already reduced.
    /// </summary>
    static void AddGMSLog(CashItemData data)
    {
        MyUtil.LogAction action = MyUtil.LogAction.NULL;

        int nChange = 0;
        int nPre = 0;
        int nCurrent = 0;

        MyUtil.LogActionInfo actionInfo = MyUtil.LogActionInfo.NULL;
        string strSubInfo = string.Empty;

        // For real-money CASH or COIN items, pre is the current balance and current adds Value.
        // Other real-money types keep action NULL with zero amounts.
        if (data.m_nCostType == PayType.MONEY)
        {
            switch (data.m_nType)
            {
            case CashItemType.CASH:
            {
                action  = MyUtil.LogAction.CashChange;
                nChange = (int)data.Value;
                nPre    = (int)Main.MySaveData.Cash;
                nCurrent = nPre + nChange;
            }
            break;
		    case CashItemType.COIN:
            {
                action = MyUtil.LogAction.CoinChange;
                nChange = (int)data.Value;
                nPre = (int)Main.MySaveData.Coin;
                nCurrent = nPre + nChange;
            }
            break;
            }
        }
        else
        {
            switch (data.m_nCostType)
            {
            case PayType.Cash:
            {
                    action = MyUtil.LogAction.CashChange;
                    // The spend has already happened, so pre is rebuilt from the balance. With
                    // cost 30 and cash now at 70, nChange is -30 and nPre is 100.
                    nChange = (int)-data.CostValue;
                    nCurrent = (int)Main.MySaveData.Cash;
                    nPre = nCurrent - nChange;
            }
            break;
            case PayType.Coin:
            {
                    action = MyUtil.LogAction.CoinChange;
                    nChange = (int)-data.CostValue;
                    nCurrent = (int)Main.MySaveData.Coin;
                    nPre = nCurrent - nChange;
            }
            break;
            }
        }

        actionInfo  = MyUtil.LogActionInfo.BuyShopItem;
        strSubInfo = data.m_nIndex.ToString();

        MyUtil.AddGMSLogAndSave(action, nChange, nPre, nCurrent, actionInfo, strSubInfo);
    }

	/// <summary>
	/// Completes the pending purchase. It takes and clears g_CashItemWillBuyed, spends cash or
	/// coin, records unstackable items, logs, grants Value plus BonusValue by item type, saves
	/// everything and reserves a rebuild. Real-money items skip the spend step.
	/// </summary>
	public static void OnBuyDone()
	{
        CashItemData data = g_CashItemWillBuyed;
        // Cleared before spending, so the item is no longer pending even when the spend below
        // fails and the method returns without granting anything.
        g_CashItemWillBuyed = null;

        if (data.m_nCostType == EnumList.PayType.Cash)
        {
            if (false == Main.MySaveData.SpendCash((uint)data.CostValue, true))
            {
                return;
            }
        }
        else if (data.m_nCostType == EnumList.PayType.Coin)
        {
            if (false == Main.MySaveData.SpendCoin((uint)data.CostValue, true))
            {
                return;
            }
        }

        // Unstackable items are recorded before granting, so ShopSlotSelect and the bought check
        // see them as owned from now on.
        if (false == data.m_bStackEnable)
        {
            Main.MySaveData.m_ItemList.AddUnStackCashItem(data);
        }

        SendFlurryEvent_OnBuy(data);
        AddGMSLog(data);

        // The total granted is Value plus BonusValue, whatever the item type; each branch below
        // casts it to the type its target needs.
        uint totalBoughtEnergy = data.Value + data.BonusValue;
        if (data.m_nType == EnumList.CashItemType.CASH)
        {
            Main.MySaveData.IncomeCash(totalBoughtEnergy, true);
        }
        else if (data.m_nType == EnumList.CashItemType.COIN)
        {
            Main.MySaveData.IncomeCoin(totalBoughtEnergy, true);
        }
        else if (data.m_nType == EnumList.CashItemType.EARNCOIN)
        {
            Main.MySaveData.AdditionEarnCoin += (ushort)totalBoughtEnergy;
        }
        else if (data.m_nType == EnumList.CashItemType.LOVEMETER)
        {
        }
        else if (data.m_nType == EnumList.CashItemType.MAXCLOSET)
        {
            Main.MySaveData.IncereaseMaxClosetSize((ushort)totalBoughtEnergy);
        }
        else if (data.m_nType == EnumList.CashItemType.MAXENERGY)
        {
            Main.MySaveData.MaxEnergy += (ushort)totalBoughtEnergy;

            // For items 42 and 43, MovingType switches to the new index when the current one is
            // not in the table or its Value is below this total. With an old Value of 10 and a new
            // total of 20, it switches.
            if (data.m_nIndex == 42 || data.m_nIndex == 43)
            {
                CashItemData oldItemBag = null;
                if (false == Main.g_CashItemTable.LookupData(Main.MySaveData.MovingType, ref oldItemBag))
                {
                    oldItemBag = null;
                }

                if (null == oldItemBag || oldItemBag.Value < totalBoughtEnergy)
                {
                    Main.MySaveData.MovingType = data.m_nIndex;
                }
            }
        }
        else if (data.m_nType == EnumList.CashItemType.RECENERGY)
        {
            Main.MySaveData.IncreaseEnergyWithoutLimit((int)totalBoughtEnergy);
        }
        else if (data.m_nType == EnumList.CashItemType.ENERGYREFILL)
        {
			// The refill add grows by minus the total; OnExpired reverses this exact amount.
			Main.MySaveData.EnergyRefillTimeAdd +=
				(int)totalBoughtEnergy * -1;
            Main.MySaveData.EnergyRefillTime = Main.MySaveData.EnergyRefillTime;
        }
        else if (data.m_nType == EnumList.CashItemType.LOVEMETERINITIALIZE)
        {
            // Love meter reset: clears the lovely value and reward count, cancels the kiss state,
            // and saves at once.
            Main.MySaveData.m_MyFriendData.m_nLovelyValue = 0;
            Main.MySaveData.m_MyFriendData.m_byGetRewardCount = 0;

            FriendInfoPopup.CancelKiss();

            Main.MySaveData.SaveNormal();
        }
        else if (data.m_nType == EnumList.CashItemType.DAILYMEMBER)
        {
        }
        else if (data.m_nType == EnumList.CashItemType.MEMBER)
        {
        }
        else if (data.m_nType == EnumList.CashItemType.DEVSLOT)
        {
            
        }

        // Save every branch, then reserve a rebuild so the open list redraws the bought checks and
        // timers.
        Main.MySaveData.SaveAll();

        m_bRecreateScrollListReservedOnEvent = true;
    }

    /// <summary>
    /// Sends purchase analytics through ModulePlugin.g_flurry. Real-money items log two events, the
    /// item name and the player's level. Other items log three under the same sub key: the item
    /// name under Count, the name again under Cash or Coin, and the index under that key plus _ID.
    /// </summary>
    static void SendFlurryEvent_OnBuy(CashItemData data)
    {
        string strSubKey = "Game_InApp";
        string strDefaultKey = "Count";
        
        string strItem = null;
        SetItemInfoString(data, ref strItem);

        if (data.m_nCostType == EnumList.PayType.MONEY)
        {
            strSubKey = "Common_IAP";
            ModulePlugin.g_flurry.logEvent(strSubKey, strDefaultKey, strItem);

            strSubKey = "Game_IAPLevel";
            ModulePlugin.g_flurry.logEvent(strSubKey, strDefaultKey, Main.MySaveData.GetMyLevel().ToString());
        }
        else
        {
            ModulePlugin.g_flurry.logEvent(strSubKey, strDefaultKey, strItem);

            if (data.m_nCostType == EnumList.PayType.Cash)
            {
                strDefaultKey = "Cash";
            }
            else if (data.m_nCostType == EnumList.PayType.Coin)
            {
                strDefaultKey = "Coin";
            }
    
            ModulePlugin.g_flurry.logEvent(strSubKey, strDefaultKey, strItem);

            ModulePlugin.g_flurry.logEvent(strSubKey, strDefaultKey + "_ID", data.m_nIndex.ToString());
        }
    }

    /// <summary>
    /// Ends the global in-app session under the same market test that Start used to begin it, then
    /// returns to the street menu.
    /// </summary>
    void OnPressClose()
    {
		if( "AppleStore" != ModulePlugin.m_strMarketName )
		{
			ModulePlugin.g_script.EndGlobalInapp();
		}
        StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Street);
    }

    /// <summary>
    /// Each tab handler only reserves its page with position -1; Update rebuilds on the next idle
    /// frame and restores that tab's remembered scroll.
    /// </summary>
    void OnPressTab1()
    {
        m_bRecreateScrollListReservedOnEvent = true;
        Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.ATM;
        Main.g_fCashReservedOpenpagePos = -1;
    }

    void OnPressTab2()
    {
        m_bRecreateScrollListReservedOnEvent = true;
        Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.UPGRADE;
        Main.g_fCashReservedOpenpagePos = -1;
    }

    void OnPressTab3()
    {
        m_bRecreateScrollListReservedOnEvent = true;
        Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.ENERGY;
        Main.g_fCashReservedOpenpagePos = -1;
    }

    void OnPressTab4()
    {
        m_bRecreateScrollListReservedOnEvent = true;
        // BONUS has no case in SetTabEnable, so this tab rebuilds its list without any radio
        // button being marked by that method.
        Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.BONUS;
        Main.g_fCashReservedOpenpagePos = -1;
    }

    void OnPressTab5()
    {
        m_bRecreateScrollListReservedOnEvent = true;
        Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.SALE;
        Main.g_fCashReservedOpenpagePos = -1;
    }

    void OnPressTab6()
    {
        m_bRecreateScrollListReservedOnEvent = true;
        Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.TICKET;
        Main.g_fCashReservedOpenpagePos = -1;
    }
}
