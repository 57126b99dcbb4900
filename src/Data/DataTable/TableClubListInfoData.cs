/*
 * Reads the club table from XML into a dictionary keyed by club index and answers lookups by
 * index. On a level change it logs an analytics event for each club whose required level is that
 * level. Load must run before the other methods, and fields missing from a row stay 0.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class ClubListInfoData
{
	public uint m_nIndex;				// club 1..6, also the scene TOPTALENT_Scene5_Club{index}
	public ushort m_nGrade;				// grade of the NPCs met there
	public uint m_nRequireLevel;
	public uint m_nRequireClubStyle;	// club style points needed to enter
}

// club_table : <table><club><index/><grade/><reqlevel/><reqclubstyle/></club></table>
public class ClubListInfoDataTable
{
	public Dictionary<uint, ClubListInfoData> m_ClubListInfoData = new Dictionary<uint, ClubListInfoData>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		// A reload replaces the previous rows. If Load later returns false, the rows read before
		// the failure stay in the dictionary.
		m_ClubListInfoData.Clear();

		XMLNodeList clubList = xmlNode.GetNodeList("table>0>club");
		if (clubList == null)
			return false;

		foreach (object nodepiece in (ArrayList)clubList)
		{
			tmpNode = nodepiece as XMLNode;
			ClubListInfoData element = new ClubListInfoData();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			// Non-numeric text throws here instead of making Load return false.
			element.m_nIndex = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("grade>0>_text");
			if ( tmpstr != null )
				element.m_nGrade = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("reqlevel>0>_text");
			if ( tmpstr != null )
				element.m_nRequireLevel = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("reqclubstyle>0>_text");
			if ( tmpstr != null )
				element.m_nRequireClubStyle = System.UInt32.Parse(tmpstr);

			if (m_ClubListInfoData.ContainsKey(element.m_nIndex))
				return false;

			m_ClubListInfoData.Add(element.m_nIndex, element);
		}

		return true;
	}

	public bool LookupData(uint index, ref ClubListInfoData rListData)
	{
		if (false == m_ClubListInfoData.ContainsKey(index))
			return false;

		rListData = m_ClubListInfoData[index];

		return true;
	}

	// on level up : the clubs whose required level is reached now are reported as opened.
	public void CheckOpenNewClub(uint level)
	{
		foreach (ClubListInfoData data in m_ClubListInfoData.Values)
		{
			// Only an exact match counts: jumping from level 3 to 5 reports nothing for a club
			// that needs level 4. Nothing is logged while g_flurry is null.
			if (data.m_nRequireLevel == level && null != ModulePlugin.g_flurry)
			{
				ModulePlugin.g_flurry.logEvent("Game_OpenClub", "Count", data.m_nIndex.ToString());
			}
		}
	}
}
