/*
 * Loads the item table from XML into a dictionary keyed by item ID and answers shop queries over
 * it. Counting, ordinal lookup and shop listing all filter through IsMatched: exact gender,
 * optional grade, style with dual-style items matching any style, and group with Accessory and
 * New_or_Hot as wider groups. Counting and ordinal lookup walk the same dictionary with the same
 * filter, so an ordinal taken from the count matches as long as the table is unchanged.
 * CheckSaleItem rewrites the sale flag on the shared ItemData objects, and
 * GetStylePointFromItemList sums the style values of a worn-item array.
 */
using System.Collections.Generic;
using System.Collections;
using System;

// item_table : <table><item><index/><grade/><gender/><group/><style/><stylevalue/><paytype/><payvalue/>
//              <mesh/><texture/><texturehidden/><color/><bodyhide/><shoulderhide/><duration/><exp/>
//              <hot/><saleprice/><week1/>...</item></table>
public class ItemDataTable
{
	private Dictionary<int, ItemData> m_ItemData = new Dictionary<int, ItemData>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_ItemData.Clear();

		XMLNodeList itemList = xmlNode.GetNodeList("table>0>item");
		if (itemList == null)
			return false;

		foreach (object nodepiece in (ArrayList)itemList)
		{
			tmpNode = nodepiece as XMLNode;
			ItemData element = new ItemData();

			//default value
			element.ID = 0;

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			element.ID = System.Int32.Parse(tmpstr);
			// ID 0 is skipped, which keeps 0 free as the not-found result of
			// GetItemIndexFromOrderIndex.
			if (element.ID == 0)
				continue;

			tmpstr = tmpNode.GetValue("grade>0>_text");
			if ( tmpstr != null )
				element.Grade = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("gender>0>_text");
			if ( tmpstr != null )
				element.Gender = (EnumList.Gender)Enum.Parse(typeof(EnumList.Gender), tmpstr, true);

			tmpstr = tmpNode.GetValue("group>0>_text");
			if ( tmpstr != null )
				element.Group = (EnumList.ItemGroup)Enum.Parse(typeof(EnumList.ItemGroup), tmpstr, true);

			tmpstr = tmpNode.GetValue("style>0>_text");
			if ( tmpstr != null )
				element.StyleType = (EnumList.StyleType)Enum.Parse(typeof(EnumList.StyleType), tmpstr, true);

			tmpstr = tmpNode.GetValue("stylevalue>0>_text");
			if ( tmpstr != null )
				element.StyleValue = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("paytype>0>_text");
			if ( tmpstr != null )
				element.PayType = (EnumList.PayType)Enum.Parse(typeof(EnumList.PayType), tmpstr, true);

			tmpstr = tmpNode.GetValue("payvalue>0>_text");
			if ( tmpstr != null )
				element.PayValue = System.UInt32.Parse(tmpstr);

			element.MeshID = tmpNode.GetValue("mesh>0>_text");
			element.TextureID = tmpNode.GetValue("texture>0>_text");
			element.TextureHiddenID = tmpNode.GetValue("texturehidden>0>_text");

			tmpstr = tmpNode.GetValue("color>0>_text");
			// Color is hex text, so "FF8000" parses to 0xFF8000; a missing color becomes 0xffffff.
			if ( tmpstr != null )
				element.SetColor(System.Int32.Parse(tmpstr, System.Globalization.NumberStyles.HexNumber));
			else
				element.SetColor(0xffffff);

			tmpstr = tmpNode.GetValue("bodyhide>0>_text");
			// Any nonzero integer means true and a missing element means false; non-numeric text
			// throws.
			element.IsBodyHide = (tmpstr != null && System.Int32.Parse(tmpstr) != 0);

			tmpstr = tmpNode.GetValue("shoulderhide>0>_text");
			element.IsBodyShoulderHide = (tmpstr != null && System.Int32.Parse(tmpstr) != 0);

			tmpstr = tmpNode.GetValue("duration>0>_text");
			if ( tmpstr != null )
				element.DurationDay = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("exp>0>_text");
			if ( tmpstr != null )
				element.Exp = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("hot>0>_text");
			element.m_bHot = (tmpstr != null && System.Int32.Parse(tmpstr) != 0);

			// sale price in coins, only items that have one take part in the sale hours.
			tmpstr = tmpNode.GetValue("saleprice>0>_text");
			if ( tmpstr != null )
			{
				element.m_nPayValueChaged = System.UInt32.Parse(tmpstr);
				// A saleprice of 0 leaves the item out of the sale rotation; without the element,
				// m_bChangeCost keeps its default.
				element.m_bChangeCost = (0 < element.m_nPayValueChaged);
			}

			// Reads week1, week2 and so on until the first missing one, so with week1 and week3
			// only week1 is kept.
			int i = 1;
			while(true)
			{
				tmpstr = tmpNode.GetValue(string.Format("week{0}>0>_text", i));
				if ( tmpstr == null )
					break;

				element.m_nWeeklyNOs.Add(System.Int32.Parse(tmpstr));
				i++;
			}

			if (m_ItemData.ContainsKey(element.ID))
				return false;

			m_ItemData.Add(element.ID, element);
		}

		return true;
	}

	public bool LookupData(int index, ref ItemData rItemData)
	{
		if (false == m_ItemData.ContainsKey(index))
			return false;

		rItemData = m_ItemData[index];

		return true;
	}

	private bool IsMatchedGroup(ItemData data, EnumList.ItemGroup itemGroup)
	{
		if (EnumList.ItemGroup.New_or_Hot == itemGroup)
			return true;

		// Accessory matches any item whose group value lies between 6 and 11 inclusive.
		if (EnumList.ItemGroup.Accessory == itemGroup)
			return ((int)data.Group >= 6 && (int)data.Group <= 11);

		return (data.Group == itemGroup);
	}

	private bool IsMatchedStyle(ItemData data, EnumList.StyleType styleType)
	{
		// StyleType.Max matches every item, and a DualStyle item matches whatever style is asked.
		return (EnumList.StyleType.Max == styleType ||
				EnumList.StyleType.DualStyle == data.StyleType ||
				styleType == data.StyleType);
	}

	private bool IsMatched(ItemData data, EnumList.Gender gender, EnumList.ItemGroup itemGroup, EnumList.StyleType styleType, int grade)
	{
		if (data.Gender != gender)
			return false;

		// A grade of -1 turns the grade filter off, but gender must always match exactly.
		if (-1 != grade && data.Grade != grade)
			return false;

		return IsMatchedStyle(data, styleType) && IsMatchedGroup(data, itemGroup);
	}

	// grade -1 : every grade, StyleType.Max : every style, ItemGroup.New_or_Hot : every group
	public int GetItemGroupCountFromStyleType(EnumList.Gender gender, EnumList.ItemGroup itemGroup, EnumList.StyleType styleType, int grade)
	{
		int nRet = 0;
		foreach (ItemData data in m_ItemData.Values)
		{
			if (IsMatched(data, gender, itemGroup, styleType, grade))
				nRet++;
		}
		return nRet;
	}

	//orderindex -> itemIndex, in the same order as GetItemGroupCountFromStyleType counts.
	public int GetItemIndexFromOrderIndex(int orderIndex, EnumList.Gender gender, EnumList.ItemGroup itemGroup, EnumList.StyleType styleType, int grade)
	{
		int nRet = 0;
		foreach (ItemData data in m_ItemData.Values)
		{
			if (IsMatched(data, gender, itemGroup, styleType, grade))
			{
				// orderIndex counts matches from 0, so orderIndex 2 returns the third matching
				// item; past the last match the result is 0.
				if (nRet == orderIndex)
					return data.ID;

				nRet++;
			}
		}
		return 0;
	}

	// items of a shop grade. weekNo 0 : no week filter. ItemGroup.New_or_Hot : the hot items of every clothing group.
	public void GetShopItems(EnumList.ItemGroup itemGroup, EnumList.StyleType styleType, int grade, int weekNo, EnumList.Gender gender, ref ArrayList items)
	{
		items.Clear();

		foreach (ItemData data in m_ItemData.Values)
		{
			if (false == IsMatched(data, gender, itemGroup, styleType, grade))
				continue;

			if (EnumList.ItemGroup.New_or_Hot == itemGroup)
			{
				// New_or_Hot already passed every group in IsMatched; this step keeps only hot
				// items whose group comes before InnerUp.
				if (false == data.m_bHot || (int)data.Group >= (int)EnumList.ItemGroup.InnerUp)
					continue;
			}

			// Items with no week list show every week; an item listed for weeks 1 and 3 shows for
			// weekNo 0, 1 or 3 but not 2.
			if (0 != weekNo && 0 < data.m_nWeeklyNOs.Count && false == data.m_nWeeklyNOs.Contains(weekNo))
				continue;

			items.Add(data);
		}
	}

	// sale hours : one grade of the sale items gets its sale price, the grade changes every sale hour.
	public void CheckSaleItem(ref int saledItemID, ref int saledGrade)
	{
		saledItemID = 0;
		saledGrade = -1;

		foreach (ItemData data in m_ItemData.Values)
		{
			// The flags are cleared before the sale-time check, so outside sale time no item keeps
			// a sale price from an earlier call.
			data.m_bChangeCostEnable = false;
		}

		if (false == Main.IsSaleTime())
			return;

		List<int> grades = new List<int>();
		foreach (ItemData data in m_ItemData.Values)
		{
			if (data.m_bChangeCost && false == grades.Contains(data.Grade))
				grades.Add(data.Grade);
		}

		if (0 == grades.Count)
			return;

		grades.Sort();
		// The turn moves every four hours, six turns a day: day 10 at 13:00 gives 10*6+3 = 63, and
		// with four sale grades 63 % 4 = 3 picks the highest one after sorting.
		int nSaleTurn = Main.GlobalTime.DayOfYear * 6 + Main.GlobalTime.Hour / 4;
		saledGrade = grades[nSaleTurn % grades.Count];

		foreach (ItemData data in m_ItemData.Values)
		{
			if (data.m_bChangeCost && data.Grade == saledGrade)
			{
				data.m_bChangeCostEnable = true;
				// saledItemID is the first sale item of the grade in dictionary order.
				if (0 == saledItemID)
					saledItemID = data.ID;
			}
		}
	}

	// style points of the worn items for one style, dual style items count for both styles.
	public uint GetStylePointFromItemList(int[] itemIndexes, EnumList.StyleType styleType)
	{
		uint nPoint = 0;
		ItemData data = null;

		for (int i = 0; i < itemIndexes.Length; i++)
		{
			// The HairColor slot holds no item ID and -1 marks an empty slot; IDs not found in the
			// table are ignored as well.
			if (i == (int)EnumList.ItemGroup.HairColor || -1 == itemIndexes[i])
				continue;

			data = null;
			if (false == LookupData(itemIndexes[i], ref data))
				continue;

			// A dual-style item adds its full value to whichever style is asked.
			if (data.StyleType == styleType || data.StyleType == EnumList.StyleType.DualStyle)
				nPoint += data.StyleValue;
		}

		return nPoint;
	}
}
