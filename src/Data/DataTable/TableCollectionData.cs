/*
 * Loads collection rows from an XML table into a dictionary keyed by index and answers lookups
 * against it. Load must run before LookupData or IsCollectionRewardItem, because it clears and
 * refills the dictionary that both read. Each collection element becomes one CollectionData.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class CollectionData
{
	public uint m_nIndex;
	public UInt16 m_nGrade;
	public EnumList.RewardType m_nRewardType;
	public uint m_nRewardValue;
	/// <summary>
	/// Holds four required item IDs, filled from collection1 to collection4. A missing entry is
	/// stored as 0.
	/// </summary>
	public uint[] m_nReqItemIDs = new uint[4];
}

public class CollectionDataTable
{
	private Dictionary<uint, CollectionData> m_Datas = new Dictionary<uint, CollectionData>();

	public Dictionary<uint, CollectionData>.ValueCollection GetValues()
	{
		return m_Datas.Values;
	}

	public bool Load(string strFileName, bool fromResouces)
	{	
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);
		
		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);
		
		XMLNode tmpNode;
		System.String tmpstr;
		
		XMLNodeList CollectionList = xmlNode.GetNodeList("table>0>collection");
		// Clearing first makes a reload replace the old rows instead of adding to them.
		m_Datas.Clear();

		foreach (object nodepiece in (ArrayList)CollectionList)
		{
			tmpNode = nodepiece as XMLNode;
			CollectionData element = new CollectionData();
			
			//default value
			element.m_nIndex = 0;
			
			tmpstr = tmpNode.GetValue("index>0>_text");
			// A row without an index is dropped whole, and none of its other fields are read.
			if ( tmpstr != null )
			{
				element.m_nIndex = System.UInt32.Parse(tmpstr);
				
				tmpstr = tmpNode.GetValue("grade>0>_text");
				if ( tmpstr != null )
				{
					element.m_nGrade = UInt16.Parse(tmpstr);
				}

				tmpstr = tmpNode.GetValue("collection1>0>_text");
				if ( tmpstr != null )
				{
					element.m_nReqItemIDs[0] = System.UInt32.Parse(tmpstr);
				}
				else element.m_nReqItemIDs[0] = 0;

				tmpstr = tmpNode.GetValue("collection2>0>_text");
				if ( tmpstr != null )
				{
					element.m_nReqItemIDs[1] = System.UInt32.Parse(tmpstr);
				}
				else element.m_nReqItemIDs[1] = 0;

				tmpstr = tmpNode.GetValue("collection3>0>_text");
				if ( tmpstr != null )
				{
					element.m_nReqItemIDs[2] = System.UInt32.Parse(tmpstr);
				}
				else element.m_nReqItemIDs[2] = 0;

				tmpstr = tmpNode.GetValue("collection4>0>_text");
				if ( tmpstr != null )
				{
					element.m_nReqItemIDs[3] = System.UInt32.Parse(tmpstr);
				}
				else element.m_nReqItemIDs[3] = 0;

				tmpstr = tmpNode.GetValue("rewardtype>0>_text");
				if ( tmpstr != null )
				{
					// Case is ignored when matching the name. A name that is not a RewardType
					// member makes Enum.Parse throw, which ends Load.
					element.m_nRewardType = (EnumList.RewardType)Enum.Parse(typeof(EnumList.RewardType), tmpstr, true);
				}
				
				tmpstr = tmpNode.GetValue("rewardvalue>0>_text");
				if ( tmpstr != null )
				{
					element.m_nRewardValue = System.UInt32.Parse(tmpstr);
				}

				// Dictionary.Add throws if two rows share an index, so indices in the file must be
				// unique.
				m_Datas.Add(element.m_nIndex, element);
			}
		}		
		return true;
	}

	/// <summary>
	/// Returns false and leaves rData untouched when index is not loaded.
	/// </summary>
	public bool LookupData(uint index, ref CollectionData rData)
	{
		if(false == m_Datas.ContainsKey(index)) return false;
	
		rData = m_Datas[index];		
		
		return true;
	}
	

	/// <summary>
	/// Scans every row of Main.g_CollectionDataTable, not of this instance. Returns true at the
	/// first row whose m_nRewardValue equals index, whatever its reward type.
	/// </summary>
	public bool IsCollectionRewardItem(uint index)
	{
		bool bFound = false;
		foreach( CollectionData data in Main.g_CollectionDataTable.GetValues() )
		{
			if(index == data.m_nRewardValue)
			{
				bFound = true;
				break;
			}
		}
		return bFound;
	}
}
