/*
 * Loads daily bonus rows from an XML table into a dictionary keyed by index, then serves them by
 * index through LookupData. Rows without an index are skipped.
 */
using System.Collections.Generic;
using System.Collections;
using System;
public class DailyBonusData
{
	public uint					m_nIndex;
	public EnumList.RewardType	m_nType;
	public uint					m_nValue;
}


public class DailyBonusDataTable
{
	private Dictionary<uint, DailyBonusData> m_ListData = new Dictionary<uint, DailyBonusData>();

	public bool Load(string strFileName, bool fromResouces)
	{	
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);
		
		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);
		
		XMLNode tmpNode;
		System.String tmpstr;
		
		XMLNodeList dailybonusList = xmlNode.GetNodeList("table>0>dailybonus");
		
		// The dictionary is not cleared here. Loading twice with the same indices therefore stops
		// at the first repeat and returns false.
		foreach (object nodepiece in (ArrayList)dailybonusList)
		{
			tmpNode = nodepiece as XMLNode;
			DailyBonusData element = new DailyBonusData();
			
			//default value
			element.m_nIndex = 0;
			
			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr != null )
			{
				element.m_nIndex = System.UInt32.Parse(tmpstr);
				
				tmpstr = tmpNode.GetValue("type>0>_text");
				// A type name that fails to parse is swallowed, which leaves m_nType at the enum's
				// default value.
				try
				{
					if ( tmpstr != null )
					{
						element.m_nType = (EnumList.RewardType)Enum.Parse(typeof(EnumList.RewardType), tmpstr, true);
					}
				}
				catch(Exception)
				{
				}
				
				tmpstr = tmpNode.GetValue("value>0>_text");
				if ( tmpstr != null )
				{
					element.m_nValue = System.UInt32.Parse(tmpstr);
				}
				
				// A repeated index ends the load with false. Rows read before it stay in the
				// table.
				if(m_ListData.ContainsKey(element.m_nIndex))
					return false;
					
				m_ListData.Add(element.m_nIndex, element);
			}
		}
		
		return true;
	}

	public bool LookupData(uint index, ref DailyBonusData rListData)
	{
		if(false == m_ListData.ContainsKey(index))
			return false;
	
		rListData = m_ListData[index];
		
		return true;
	}
}
