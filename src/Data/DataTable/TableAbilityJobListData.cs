/*
 * Reads the selfdev rows of an XML table into records keyed by their index and answers questions
 * on them. Load takes each field from the element's text, skips rows that have no index or have
 * index 0, and stops with false at a repeated index. GetDatas returns the rows of one ability
 * ordered by required level. isLocked compares a row with the player level in the save data.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class AbilityJobListData
{
	public uint m_nIndex;					// job number 1..Count
	public int m_nStringIndex;				// name in Ingame_word_table
	public AbilityEnum.AbilityType m_nType;	// the ability the job trains
	public uint m_nReqLevel;
	public uint m_nCostCoin;
	public int m_nTaskTimeMin;
	public uint m_nRewardCoin;
	public uint m_nExp;
	/// <summary>
	/// Entry i is read from the tag at position i of s_strAbilityExpNames, so that list and this
	/// array must keep the same length; a missing tag leaves 0.
	/// </summary>
	public uint[] m_nAbilityExp = new uint[4];	// by AbilityEnum.AbilityType
	public uint m_nCompleteCash;			// cash to finish at once
}

// SelfDEV : <table><selfdev><index/><type/><string/><reqlevel/><costcoin/><tasktime/><rewardcoin/><exp/>
//           <strexp/><actexp/><talkexp/><charmexp/><completecash/></selfdev></table>
public class AbilityJobListTable
{
	private Dictionary<uint, AbilityJobListData> m_ListData = new Dictionary<uint, AbilityJobListData>();

	private static readonly string[] s_strAbilityExpNames = { "strexp", "actexp", "talkexp", "charmexp" };

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		// Cleared first, so a second Load replaces the earlier rows instead of merging with them.
		m_ListData.Clear();

		XMLNodeList jobList = xmlNode.GetNodeList("table>0>selfdev");
		if (jobList == null)
			return false;

		foreach (object nodepiece in (ArrayList)jobList)
		{
			tmpNode = nodepiece as XMLNode;
			AbilityJobListData element = new AbilityJobListData();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			// UInt32.Parse throws on text such as "-1" or "abc", which ends Load with an exception
			// rather than false.
			element.m_nIndex = System.UInt32.Parse(tmpstr);
			if (0 == element.m_nIndex)
				continue;

			tmpstr = tmpNode.GetValue("type>0>_text");
			if ( tmpstr != null )
				element.m_nType = (AbilityEnum.AbilityType)Enum.Parse(typeof(AbilityEnum.AbilityType), tmpstr, true);

			tmpstr = tmpNode.GetValue("string>0>_text");
			if ( tmpstr != null )
				element.m_nStringIndex = System.Int32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("reqlevel>0>_text");
			if ( tmpstr != null )
				element.m_nReqLevel = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("costcoin>0>_text");
			if ( tmpstr != null )
				element.m_nCostCoin = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("tasktime>0>_text");
			if ( tmpstr != null )
				element.m_nTaskTimeMin = System.Int32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("rewardcoin>0>_text");
			if ( tmpstr != null )
				element.m_nRewardCoin = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("exp>0>_text");
			if ( tmpstr != null )
				element.m_nExp = System.UInt32.Parse(tmpstr);

			for (int i = 0; i < s_strAbilityExpNames.Length; i++)
			{
				tmpstr = tmpNode.GetValue(s_strAbilityExpNames[i] + ">0>_text");
				if ( tmpstr != null )
					element.m_nAbilityExp[i] = System.UInt32.Parse(tmpstr);
			}

			tmpstr = tmpNode.GetValue("completecash>0>_text");
			if ( tmpstr != null )
				element.m_nCompleteCash = System.UInt32.Parse(tmpstr);

			// A repeated index ends the load with false; the rows read before it stay in the
			// dictionary.
			if (m_ListData.ContainsKey(element.m_nIndex))
				return false;

			m_ListData.Add(element.m_nIndex, element);
		}

		return true;
	}

	public int Count()
	{
		return m_ListData.Count;
	}

	public bool LookupData(uint index, ref AbilityJobListData rListData)
	{
		if (false == m_ListData.ContainsKey(index))
			return false;

		rListData = m_ListData[index];

		return true;
	}

	public int GetStringIndex(uint index)
	{
		if (false == m_ListData.ContainsKey(index))
			return 0;

		return m_ListData[index].m_nStringIndex;
	}

	// the jobs of one ability, by required level.
	public void GetDatas(AbilityEnum.AbilityType type, ref ArrayList datas)
	{
		// The caller's list is emptied, so afterwards it holds only this result.
		datas.Clear();

		foreach (AbilityJobListData data in m_ListData.Values)
		{
			if (data.m_nType != type)
				continue;

			// Insertion sort: the new row goes before the first row with a higher required level,
			// so equal levels keep the order they were met in. For example, with levels 3 and 5
			// already listed, a new level 5 passes both (nIndex 2) and goes last.
			int nIndex = 0;
			foreach (AbilityJobListData orderData in datas)
			{
				if (data.m_nReqLevel < orderData.m_nReqLevel)
					break;
				nIndex++;
			}
			datas.Insert(nIndex, data);
		}
	}

	public bool isLocked(AbilityJobListData data)
	{
		// A row with required level 5 is locked up to level 4 and open from level 5.
		return (Main.MySaveData.GetMyLevel() < data.m_nReqLevel);
	}
}
