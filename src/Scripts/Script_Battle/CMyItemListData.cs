/*
 * Tracks owned item indices, which ones are new, and expiry dates for timed items and for
 * non-stacking cash items. Adding a timed item stores an expiry of now plus its duration days and
 * registers a local push for that moment. Remaining-time queries round leftover hours up.
 * CheckExpireAll walks both expiry dictionaries. For ordinary items it strips them from saved and
 * worn slots, then deletes them. For cash items it calls CashShopMain.OnExpired. It saves once if
 * anything expired.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

// ==========================================================================================
//- 아이템 리스트
// ==========================================================================================
public class CMyItemListData
{
    /// <summary>
    /// Holds item indices as boxed ints with no duplicates; AddItem checks Contains before adding.
    /// </summary>
    public ArrayList a_ItemList = new ArrayList();
	public Dictionary<int, bool>		 dic_NewItems;             //int 는 ItemDataTableData의 표 번호
    public Dictionary<int, DateTime> 	 dic_ExpireDate;          //int 는  ItemDataTableData의 표 번호, DateTime은 만료날짜.
    public Dictionary<int, DateTime>	 dic_ExpireCashItemsDate; //int 는  ItemDataTableData의 표 번호, DateTime은 만료날짜.

	public CMyItemListData()
    {
		dic_NewItems			= new Dictionary<int, bool>();
		dic_ExpireDate			= new Dictionary<int, DateTime>();
		dic_ExpireCashItemsDate	= new Dictionary<int, DateTime>();
    }

    public bool HasUnStackCashItem(int nIndex)
    {
        return dic_ExpireCashItemsDate.ContainsKey(nIndex);
    }

    public bool HasSameTypeDulationUnStackCashItem(EnumList.CashItemType nType)
    {
        CashItemData data = null;
        // Looks up each owned cash item in the cash table and stops at the first with a positive
        // duration and the requested type.
        foreach (int index in dic_ExpireCashItemsDate.Keys)
        {
            Main.g_CashItemTable.LookupData(index, ref data);
            if (0 < data.m_nDurationTimeDay && nType == data.m_nType)
                return true;
        }
        
        return false;
    }

    public void AddUnStackCashItem(CashItemData data)
    {
        // A second purchase of an already-owned index keeps the first expiry date and registers no
        // push.
        if (HasUnStackCashItem(data.m_nIndex)) return;

        //날짜를 설정해주어야함.
        DateTime expDate = Main.GlobalTime.AddDays(data.m_nDurationTimeDay);
        dic_ExpireCashItemsDate.Add(data.m_nIndex, expDate);
        // A zero-day duration gets an expiry of now and no push; CheckExpireAll skips such items
        // because it requires a nonzero duration.
        if(0 < data.m_nDurationTimeDay)
        {
            TimeSpan tempT = expDate - Main.GlobalTime;
            // The delay is the duration in seconds, 604800 for 7 days. The item index, passed as
            // the second parameter, gives each item its own push ID of 13000 plus the index.
            PopupTask.RegistLocalPush("PUSH_ITEMDURATION", Main.g_StringDataTable.GetStringData(data.m_nNameIndex), data.m_nIndex.ToString(), (long)tempT.TotalSeconds);
        }
    }

    public void RemoveUnStackCashItem(int itemIndex)
    {
        if (!HasUnStackCashItem(itemIndex)) return;

        dic_ExpireCashItemsDate.Remove(itemIndex);
    }

    public int GetSameTypeUnStackCashItemTotalValue(EnumList.CashItemType nType)
    {
        int sumValue = 0;
        CashItemData data = null;
        foreach (int index in dic_ExpireCashItemsDate.Keys)
        {
            Main.g_CashItemTable.LookupData(index, ref data);
            // Sums Value over every cash item of the type, whether or not it is timed.
            if (nType == data.m_nType)
            {
                sumValue += (int)data.Value;
            }
        }

        return sumValue;
    }

    public int GetMaxSameTypeUnStackCashItemRemainTime(EnumList.CashItemType nType)
    {
        // This guard ensures at least one match exists, so maxKeyIndex is always set by the loop
        // below.
        if (!HasSameTypeDulationUnStackCashItem(nType)) return 0;

        DateTime maxTime = DateTime.MinValue;
        CashItemData data = null;
        int maxKeyIndex = 0;
        foreach (int index in dic_ExpireCashItemsDate.Keys)
        {
            Main.g_CashItemTable.LookupData(index, ref data);
            // Keeps the latest expiry among timed items of the type, so several boosters report
            // the one that lasts longest.
            if (0 < data.m_nDurationTimeDay && maxTime < dic_ExpireCashItemsDate[index] && nType == data.m_nType)
            {
                maxTime = dic_ExpireCashItemsDate[index];
                maxKeyIndex = index;
            }
        }
        TimeSpan t = dic_ExpireCashItemsDate[maxKeyIndex] - Main.GlobalTime;
        if (0 >= t.TotalMilliseconds) return 0;

        //  +1 -> 시간이 hours로 소수점일 경우 올림해주기
        return (int)(t.TotalHours + ((t.TotalHours - (int)t.TotalHours) > 0 ? 1 : 0));
    }

    public int GetUnStackCashItemRemainTime(int itemIndex)
    {
        // Returns -1 for an unowned index, unlike GetRemainTime, which returns 0 for an untracked
        // one.
        if (!HasUnStackCashItem(itemIndex)) return -1;

        TimeSpan t = dic_ExpireCashItemsDate[itemIndex] - Main.GlobalTime;
        if (0 >= t.TotalMilliseconds)  
            return 0;
        //  +1 -> 시간이 hours로 소수점일 경우 올림해주기
        return (int)(t.TotalHours + ((t.TotalHours - (int)t.TotalHours) > 0 ? 1 : 0));
    }

    // ==========================================================================================
    //- 아이템 추가
    // ==========================================================================================
    public bool AddItem(int itemIndex)
    {
        // Re-adding an owned index does not add a duplicate, but the item is marked new again.
        if (!a_ItemList.Contains(itemIndex))
        {
            a_ItemList.Add(itemIndex);
            dic_NewItems[itemIndex] = true;
        }
        ItemData data = new ItemData();
        // The lookup, expiry refresh and experience grant below run on every call, including
        // repeats, so each one renews the expiry and grants Exp again.
        Main.g_ItemDataTable.LookupData(itemIndex, ref data);

        if (data.DurationDay > 0)
            InsertDate(itemIndex, data);

		//item exp
		Main.MySaveData.IncreaseExp(data.Exp);

        //flurry event 아이템 획득 (!! 예외 아이템은 flurry 통계 제외 !!)
        if (0 < data.Grade)
        {
            SendFlurryEvent_GetItem(data);
        }

        return true;
	}

    private void SendFlurryEvent_GetItem(ItemData itemData)
	{
        // item group
        string eventName = "Game_GetItem";
        string actionName = itemData.Group.ToString();
        string getItemIndex = itemData.ID.ToString();
        // Logs the event twice, once under the item's group and once under "Total", with the item
        // ID as the parameter.
        ModulePlugin.g_flurry.logEvent(eventName, actionName, getItemIndex);

        //(전체 아이템 획득 이벤트에서는 그룹 구분 안함)
        actionName = "Total";
        ModulePlugin.g_flurry.logEvent(eventName, actionName, getItemIndex);
    }

    public void DeleteItem(int itemIndex)
    {
        // Removes only the index; the new flag and expiry date stay until ClearNewItems or
        // DeleteDate clears them.
        a_ItemList.Remove(itemIndex);
    }

    public void ClearNewItems()
    {
        dic_NewItems.Clear();
    }
	
	public int Count
	{
		get
		{
			return a_ItemList.Count;
		}
	}

    public bool IsExist(int itemIndex)
    {
        return a_ItemList.Contains(itemIndex);
    }

    #region DateTime
    public void InsertDate(int itemIndex, ItemData data)
    {
        if (data.DurationDay > 0)
        {
            //날짜를 설정해주어야함.
            DateTime expDate = Main.GlobalTime.AddDays(data.DurationDay);
            // An existing entry is overwritten, so a repeat grant restarts the duration from now.
            if (dic_ExpireDate.ContainsKey(itemIndex))
            {
                dic_ExpireDate[itemIndex] = expDate;
            }
            else
            {
                dic_ExpireDate.Add(itemIndex, expDate);
            }
            TimeSpan tempT = expDate - Main.GlobalTime;
			PopupTask.RegistLocalPush("PUSH_ITEMDURATION", Main.g_StringDataTable.GetItemName(data.ID), data.ID.ToString(), (long)tempT.TotalSeconds);
		}
    }

    public void DeleteDate(int itemIndex)
    {
        dic_ExpireDate.Remove(itemIndex);
    }

    public bool IsNew(int itemIndex)
    {
        return dic_NewItems.ContainsKey(itemIndex);
    }

    public bool IsExpire(int itemIndex)
    {
        return dic_ExpireDate.ContainsKey(itemIndex);
    }

    public int GetRemainTime(int itemIndex)
    {
        if (!IsExpire(itemIndex)) return 0;

        TimeSpan t = dic_ExpireDate[itemIndex] - Main.GlobalTime; 
        if (0 >= t.TotalMilliseconds) 
            return 0;
        // Uses the same round-up as the cash item remaining-time methods.
        return (int)(t.TotalHours + ((t.TotalHours - (int)t.TotalHours) > 0 ? 1 : 0));
    }

    public bool CheckExpire(int itemIndex)
    {
        DateTime currentDate = Main.GlobalTime;
        // Because remaining hours round up, an item counts as expired only once its expiry time
        // has been reached, not while any fraction of an hour remains.
        if (IsExpire(itemIndex) && GetRemainTime(itemIndex) <= 0)
        {
            //착용중이면 벗겨주어야함, 착용데이터, 리소스 제거 및 내부데이터 정리.
            for (int i = 0; i < 19; i++)
            {
                if (Main.MySaveData.m_nWearItemIndex[i] == itemIndex)
                    Main.MySaveData.m_nWearItemIndex[i] = -1;

                if (Main.g_MyCharacter.m_nCurItemIndex[i] == itemIndex)
                {
                    Main.g_MyCharacter.UndressItem((EnumList.ItemGroup)i);
                    Main.g_MyCharacter.NonNude();
                }
            }

            // 기간 만료 팝업
            PopupTask.LoadPopup("POPUP_STR_DURATIONTIME_OK");
            return true;
        }

        return false;
    }

    public void CheckExpireAll()
    {
        bool bIsExpired = false;
		// Expired indices are gathered first and removed after the loop, because a Dictionary
		// cannot be changed while its keys are being enumerated.
		List<int> expiredItemList = new List<int>(); //아이템 기간만료 체크할때 임시로 담아둘 리스트.
		
		foreach (int index in dic_ExpireDate.Keys){
			if (CheckExpire(index)) {
				expiredItemList.Add (index);
			}
		}
		foreach (int index in expiredItemList){
			DeleteItem(index);
			DeleteDate(index);
			bIsExpired = true;
		}


        expiredItemList.Clear();
        // check stackable cash item remain time
        foreach (int index in dic_ExpireCashItemsDate.Keys)
        {
            CashItemData data = null;
            Main.g_CashItemTable.LookupData(index, ref data);
            int nRemainTime = Main.MySaveData.m_ItemList.GetUnStackCashItemRemainTime(data.m_nIndex);
            // Zero-day cash items never expire here.
            if ((data.m_nDurationTimeDay != 0) && (0 >= nRemainTime))
            {
                CashShopMain.OnExpired(data);
                expiredItemList.Add(index);
                bIsExpired = true;
            }
        }
        foreach (int index in expiredItemList)
        {
            dic_ExpireCashItemsDate.Remove(index);
        }

        // Saves once after both passes, and only when something was removed.
        if (bIsExpired)
        {
            Main.MySaveData.SaveNormal();
            Main.MySaveData.SaveItemList();
        }
    }
    #endregion
}
