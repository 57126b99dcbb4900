/*
 * Reads the shop rows of an XML table into m_ShopListData keyed by index, hands a row out by
 * index, and on a level change logs one event per shop that opens at exactly that level. Load has
 * to run first; it empties the dictionary before parsing, so a reload replaces the earlier rows.
 */
using System.Collections.Generic;
using System.Collections;
using System;

// shop_table : <table><shop><index/><street/><grade/><reqlevel/></shop></table>
//   index 1.. is the shop slot, grade is the ItemData.Grade the shop sells.
public class ShopListDataTable
{
	public Dictionary<uint, ShopListData> m_ShopListData = new Dictionary<uint, ShopListData>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_ShopListData.Clear();

		XMLNodeList shopList = xmlNode.GetNodeList("table>0>shop");
		if (shopList == null)
			return false;

		foreach (object nodepiece in (ArrayList)shopList)
		{
			tmpNode = nodepiece as XMLNode;
			ShopListData element = new ShopListData();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			// Parse throws on text that is not an unsigned number, and Load does not catch it.
			element.m_nIndex = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("street>0>_text");
			if ( tmpstr != null )
				element.m_nStreetNo = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("grade>0>_text");
			if ( tmpstr != null )
				element.m_nGrade = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("reqlevel>0>_text");
			if ( tmpstr != null )
				element.m_nRequireLevel = System.UInt32.Parse(tmpstr);

			// A repeated index ends the whole load with false: with two rows of index 3, the
			// second returns here and later rows are never read, while the rows read before it
			// stay loaded.
			if (m_ShopListData.ContainsKey(element.m_nIndex))
				return false;

			m_ShopListData.Add(element.m_nIndex, element);
		}

		return true;
	}

	public bool LookupData(uint index, ref ShopListData rShopListData)
	{
		if (false == m_ShopListData.ContainsKey(index))
			return false;

		rShopListData = m_ShopListData[index];

		return true;
	}

	// on level up : the shops whose required level is reached now are reported as opened.
	public void CheckOpenNewShop(uint level)
	{
		foreach (ShopListData data in m_ShopListData.Values)
		{
			if (data.m_nRequireLevel == level && null != ModulePlugin.g_flurry)
			{
				ModulePlugin.g_flurry.logEvent("Game_OpenShop", "Count", data.m_nIndex.ToString());
			}
		}
	}
}
