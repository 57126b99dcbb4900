/*
 * Reads the cashitem rows of an XML table into a dictionary keyed by index and keeps the LOVEMETER
 * rows aside, in table order, as club gifts. It then lays the fields of a running cash shop event
 * from the save data over the loaded rows. The gift list and the dictionary hold the same objects,
 * so the overlay also reaches the club gift getters. The event is applied only inside Load. If
 * Load runs before the save data exists, the rows keep their table values, and an applied event
 * stays until the next Load.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class CashItemData
{
	public int m_nIndex;
	public EnumList.CashItemShopType m_nShopType;		// cash shop tab, NULL = not sold there (club gifts, passes)
	public EnumList.CashItemType m_nType;
	public EnumList.PayType m_nCostType;				// Cash, Coin or MONEY (in-app)
	public float CostValue;
	public uint Value;
	public uint BonusValue;
	public EnumList.CashItemEventType m_nEventType;
	public uint EventValue;
	public int m_nDurationTimeDay;						// 0 = permanent
	public bool m_bStackEnable;							// false = bought once and kept in the item list
	public int m_nNameIndex;
	public int m_nDiscriptionIndex;
}

// Cashitem_table : <table><cashitem><index/><shoptype/><type/><costtype/><cost/><value/><bonusvalue/>
//                  <eventtype/><eventvalue/><duration/><stack/><name/><desc/></cashitem></table>
//   Club gifts 1..6 are the LOVEMETER rows in table order : cost in coins, value = love meter.
//   While the cash shop event runs (save_e CashShopEvent), its itemList entries
//   {index, shoptype, eventtype, eventvalue, cost, value, bonusvalue} replace those fields of the rows.
public class CashItemTable
{
	private Dictionary<int, CashItemData> m_CashItemData = new Dictionary<int, CashItemData>();
	private List<CashItemData> m_ClubGifts = new List<CashItemData>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_CashItemData.Clear();
		// Both are cleared, so a reload does not add the gifts twice.
		m_ClubGifts.Clear();

		XMLNodeList cashItemList = xmlNode.GetNodeList("table>0>cashitem");
		if (cashItemList == null)
			return false;

		foreach (object nodepiece in (ArrayList)cashItemList)
		{
			tmpNode = nodepiece as XMLNode;
			CashItemData element = new CashItemData();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			element.m_nIndex = System.Int32.Parse(tmpstr);

			// A row without shoptype stays NULL, so GetDatas lists it only when NULL itself is
			// asked for.
			element.m_nShopType = EnumList.CashItemShopType.NULL;
			tmpstr = tmpNode.GetValue("shoptype>0>_text");
			if ( tmpstr != null )
				element.m_nShopType = (EnumList.CashItemShopType)Enum.Parse(typeof(EnumList.CashItemShopType), tmpstr, true);

			tmpstr = tmpNode.GetValue("type>0>_text");
			if ( tmpstr != null )
				element.m_nType = (EnumList.CashItemType)Enum.Parse(typeof(EnumList.CashItemType), tmpstr, true);

			tmpstr = tmpNode.GetValue("costtype>0>_text");
			if ( tmpstr != null )
				element.m_nCostType = (EnumList.PayType)Enum.Parse(typeof(EnumList.PayType), tmpstr, true);

			tmpstr = tmpNode.GetValue("cost>0>_text");
			// The invariant culture makes "1.99" read the same on any device locale; the integer
			// fields use the current culture.
			if ( tmpstr != null )
				element.CostValue = float.Parse(tmpstr, System.Globalization.CultureInfo.InvariantCulture);

			tmpstr = tmpNode.GetValue("value>0>_text");
			if ( tmpstr != null )
				element.Value = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("bonusvalue>0>_text");
			if ( tmpstr != null )
				element.BonusValue = System.UInt32.Parse(tmpstr);

			// With no eventtype tag the row keeps -1 cast to the enum rather than the enum's
			// default 0.
			element.m_nEventType = (EnumList.CashItemEventType)(-1);
			tmpstr = tmpNode.GetValue("eventtype>0>_text");
			if ( tmpstr != null )
				element.m_nEventType = (EnumList.CashItemEventType)Enum.Parse(typeof(EnumList.CashItemEventType), tmpstr, true);

			tmpstr = tmpNode.GetValue("eventvalue>0>_text");
			if ( tmpstr != null )
				element.EventValue = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("duration>0>_text");
			if ( tmpstr != null )
				element.m_nDurationTimeDay = System.Int32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("stack>0>_text");
			// True only when the tag exists and parses to a nonzero number.
			element.m_bStackEnable = (tmpstr != null && System.Int32.Parse(tmpstr) != 0);

			tmpstr = tmpNode.GetValue("name>0>_text");
			if ( tmpstr != null )
				element.m_nNameIndex = System.Int32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("desc>0>_text");
			if ( tmpstr != null )
				element.m_nDiscriptionIndex = System.Int32.Parse(tmpstr);

			// A repeated index returns false before ApplyShopEvent, so an aborted load applies no
			// event.
			if (m_CashItemData.ContainsKey(element.m_nIndex))
				return false;

			m_CashItemData.Add(element.m_nIndex, element);

			// Gift numbers follow the order of the LOVEMETER rows: the first such row is gift 1,
			// whatever its index.
			if (EnumList.CashItemType.LOVEMETER == element.m_nType)
				m_ClubGifts.Add(element);
		}

		ApplyShopEvent();

		return true;
	}

	private void ApplyShopEvent()
	{
		// Returns without change while the save data or its event JSON is not there.
		if (null == Main.MySaveData || null == Main.MySaveData.m_EventSaveData || null == Main.MySaveData.m_EventSaveData.m_Json)
			return;

		JSONObject eventCashShop = Main.MySaveData.m_EventSaveData.m_Json.GetField("CashShopEvent");
		if (null == eventCashShop || null == eventCashShop.GetField("dateEndOfEvent") || null == eventCashShop.GetField("itemList"))
			return;

		DateTime dateEnd;
		// The event applies only while its end date is later than Main.GlobalTime; a date that
		// TryParse cannot read means no event.
		if (false == DateTime.TryParse(eventCashShop.GetField("dateEndOfEvent").str, out dateEnd) || dateEnd <= Main.GlobalTime)
			return;

		JSONObject itemList = eventCashShop.GetField("itemList");
		if (null == itemList.list)
			return;

		foreach (JSONObject eventItem in itemList.list)
		{
			// Entries without an index, or whose index is not in the table, are skipped.
			JSONObject field = eventItem.GetField("index");
			if (null == field)
				continue;

			int nIndex = (int)field.n;
			if (false == m_CashItemData.ContainsKey(nIndex))
				continue;

			CashItemData data = m_CashItemData[nIndex];

			field = eventItem.GetField("shoptype");
			// The enum fields are taken from the string form; an unknown name throws out of Load
			// after every row is stored.
			if (null != field && null != field.str)
				data.m_nShopType = (EnumList.CashItemShopType)Enum.Parse(typeof(EnumList.CashItemShopType), field.str, true);

			field = eventItem.GetField("eventtype");
			if (null != field && null != field.str)
				data.m_nEventType = (EnumList.CashItemEventType)Enum.Parse(typeof(EnumList.CashItemEventType), field.str, true);

			field = eventItem.GetField("eventvalue");
			if (null != field)
				data.EventValue = (uint)field.n;

			field = eventItem.GetField("cost");
			// Cost is overwritten from the JSON number; for a gift row this changes what
			// GetClubGiftCashValue returns.
			if (null != field)
				data.CostValue = (float)field.n;

			field = eventItem.GetField("value");
			if (null != field)
				data.Value = (uint)field.n;

			field = eventItem.GetField("bonusvalue");
			if (null != field)
				data.BonusValue = (uint)field.n;
		}
	}

	public bool LookupData(int index, ref CashItemData rCashItemData)
	{
		if (false == m_CashItemData.ContainsKey(index))
			return false;

		rCashItemData = m_CashItemData[index];

		return true;
	}

	// the items of one cash shop tab, in table order.
	public void GetDatas(EnumList.CashItemShopType shopType, ref ArrayList datas)
	{
		// The caller's list is emptied first, so it holds only this tab.
		datas.Clear();

		foreach (CashItemData data in m_CashItemData.Values)
		{
			if (data.m_nShopType == shopType)
				datas.Add(data);
		}
	}

	private CashItemData GetClubGift(int giftNo)
	{
		// Gift numbers start at 1; 0 or a number past the count gives null, and each getter below
		// then returns 0.
		if (giftNo < 1 || giftNo > m_ClubGifts.Count)
			return null;

		return m_ClubGifts[giftNo - 1];
	}

	public uint GetClubGiftCashValue(int giftNo)
	{
		CashItemData data = GetClubGift(giftNo);
		if (null == data)
			return 0;

		// The cast drops any fraction: a cost of 2.9 gives 2.
		return (uint)data.CostValue;
	}

	public uint GetClubGiftLoveMeter(int giftNo)
	{
		CashItemData data = GetClubGift(giftNo);
		if (null == data)
			return 0;

		return data.Value;
	}

	public int GetClubGiftNameIndex(int giftNo)
	{
		CashItemData data = GetClubGift(giftNo);
		if (null == data)
			return 0;

		return data.m_nNameIndex;
	}
}
