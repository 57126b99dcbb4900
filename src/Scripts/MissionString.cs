/*
 * Loads localized mission text from an XML table into MissionString entries keyed by mission
 * index, choosing the column for the saved language code. Each entry is split into an optional
 * bracketed title and a body. GetTitle returns the title, and GetMessage passes the body through
 * MissionCheck.SetMessageFormat with the matching mission's clear condition.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// m_strHead is null when the source text does not start with '['.
/// </summary>
public class MissionString
{
	public string m_strHead;
	public string m_strContent;
}

// πÃº«¿Ã∏ß ≈◊¿Ã∫Ì
public class MissionStringTable
{
	// ∑Œƒ√ ≈¨∑°Ω∫ ƒ≈∆ÿ ∫Ø¥‹
	private Dictionary<uint, MissionString> m_Table = new Dictionary<uint, MissionString>();
	
	/// <summary>
	/// Clears the table, then reads each Mission_sentence row with a nonzero index. Rows with no
	/// text for the current language are skipped, and any language without its own case uses the
	/// English column. Returns false at the first repeated index, keeping the rows added before it.
	/// </summary>
	public bool Load(string strFileName, bool fromResouces)
	{
		string data = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser parser = new XMLParser();

		m_Table.Clear();
		
		string str;
		XMLNode node = parser.Parse(data);
		uint nIndex;
		XMLNode cellNode;
		// ≈∏¿Ã∆≤¿˚¿∏∑Œ ≥ÎµÂ∏ÆΪª¿ª πﬁæ∆ø…¥œ¥Ÿ
		XMLNodeList nodeListTitle = node.GetNodeList("table>0>Mission_sentence");
		foreach (object objectComTitle in nodeListTitle)
		{
			cellNode = objectComTitle as XMLNode;
			
			MissionString Data = new MissionString();
			nIndex = 0;

			str = cellNode.GetValue("index>0>_text");
			nIndex = uint.Parse(str);
			if (nIndex > 0)
			{
				// ¥˝«¯∏¶ π∞æÓ¿÷¥Ÿ. ¿ÃøÃ... µ˚ »˙«€¿Ωø° ¥ÎπÆ¿⁄ ¿÷¿Ω. ºˆ¡§«ÿæﬂ«‘.
				str = null;
				switch (Main.MySaveData.m_LangCode)
				{
				case EnumList.LangCode.KOREAN :
					str = cellNode.GetValue("Korean>0>_text");
					break;
				case EnumList.LangCode.JAPANESE :
					str = cellNode.GetValue("JP>0>_text");
					break;
				case EnumList.LangCode.CHINESE_S :
					str = cellNode.GetValue("CNS>0>_text");
					break;
				case EnumList.LangCode.CHINESE_T :
					str = cellNode.GetValue("CNT>0>_text");
					break;
				default:
					str = cellNode.GetValue("English>0>_text");
					break;
				}

				if (str == null)
				{
					continue;
				}
				// ¿«πÆ¿∏∑Œ ¿ÃøÕ¿÷¥¬ ¥‹æÓ ∏Æ∆Æ∏≤ (π´¿««‘ºˆ±∏«ˆ) ∫∏¡§«ÿæﬂ«‘.
				
				str = str.Trim();
				const char TITLE_START = '[';
				const char TITLE_END = ']';
				const int TITLE_SEPARATOR_LENGTH = 2;
				int contentStringStart = 0;
				
				if(str.Length > 0 && str[0] == TITLE_START)
				{
					// For text like "[Hi]--Body", ']' at position 3 gives a start of 6, the head
					// Substring(1, 2) is "Hi" and the content is "Body", so exactly two characters
					// after ']' are dropped.
					contentStringStart = str.IndexOf(TITLE_END) + 1 + TITLE_SEPARATOR_LENGTH;
					Data.m_strHead = str.Substring(1, contentStringStart - 2 - TITLE_SEPARATOR_LENGTH);
					Data.m_strContent = str.Substring(contentStringStart, str.Length - contentStringStart);
				}
				else
				{
					Data.m_strHead = null;
					Data.m_strContent = str;
				}
				
				if (m_Table.ContainsKey(nIndex))
				{
					return false;
				}
				// πË¿ÁµÂµÓ¿∫ πÃº«∆Ú∞° Ω√µÓ πÃº«¿Ã∏ß ∏Æº“Ω∫ø°º≠ πﬁæ∆Ωµ¥œ¥Ÿ(Title).
				m_Table.Add(nIndex, Data);
			}
		}

		return true;
	}
	
	public bool LookupData(uint  index, ref MissionString rMissionStringData)
	{
		if (m_Table.ContainsKey(index) == false)
		{
			return false;
		}
		
		rMissionStringData = m_Table[index];
		return true;
	}
	
	/// <summary>
	/// Returns string.Empty for an unknown index but null for a row that has no title.
	/// </summary>
	public string GetTitle(uint index)
	{
		if (m_Table.ContainsKey(index) == true)
		{
			return m_Table[index].m_strHead;
		}
		
		return string.Empty;
	}
	
	public string GetMessage(uint index)
	{
		if (m_Table.ContainsKey(index) == true)
		{	
			// Expects MissionCheck's table to hold the same index, because that table is read with
			// its indexer.
			return Main.g_MissionCheck.SetMessageFormat
						(m_Table[index].m_strContent, 
						Main.g_MissionCheck.m_Table[index].m_nClearConditionValue, 
						Main.g_MissionCheck.m_Table[index].m_ClearCondition, 
						Main.g_MissionCheck.m_Table[index].m_nClearConditionIndex);
		}
		
		return string.Empty;
	}
}
