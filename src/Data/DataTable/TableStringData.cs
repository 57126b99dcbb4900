/*
 * Loads three string tables (game words, dress codes and item names) into separate dictionaries
 * through one shared LoadTable, and answers lookups by index from them. The text is picked at load
 * time from Main.MySaveData.m_LangCode, so a language change shows only after the tables are
 * loaded again.
 */
using System.Collections.Generic;
using System.Collections;
using System;

// Ingame_word_table, DressCode_table, item_name_table :
//   <table><string><index/><Korean/><JP/><CNS/><CNT/><English/></string></table>
// The column of the current language is read, English when that column is missing.
public class StringDataTable
{
	private Dictionary<int, StringData> m_StringData = new Dictionary<int, StringData>();
	private Dictionary<int, StringData> m_DressCodeData = new Dictionary<int, StringData>();
	private Dictionary<int, StringData> m_ItemNameData = new Dictionary<int, StringData>();

	/// <summary>
	/// strPrefix comes before the column name in the node path; with an empty prefix and JAPANESE
	/// the path is "JP&gt;0&gt;_text". ENGLISH, GERMAN, FRANCH and Max take the default column.
	/// Null comes back when neither column exists.
	/// </summary>
	public static string GetLanguageText(XMLNode node, string strPrefix)
	{
		string strColumn;
		switch (Main.MySaveData.m_LangCode)
		{
		case EnumList.LangCode.KOREAN :
			strColumn = "Korean";
			break;
		case EnumList.LangCode.JAPANESE :
			strColumn = "JP";
			break;
		case EnumList.LangCode.CHINESE_S :
			strColumn = "CNS";
			break;
		case EnumList.LangCode.CHINESE_T :
			strColumn = "CNT";
			break;
		default:
			strColumn = "English";
			break;
		}

		string str = node.GetValue(strPrefix + strColumn + ">0>_text");
		if (str == null)
			str = node.GetValue(strPrefix + "English>0>_text");

		return str;
	}

	private bool LoadTable(string strFileName, bool fromResouces, Dictionary<int, StringData> table)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		// The table is cleared first. Rows without an index are skipped, and a repeated index
		// stops the load with false, keeping the rows read so far.
		table.Clear();

		XMLNodeList stringList = xmlNode.GetNodeList("table>0>string");
		if (stringList == null)
			return false;

		foreach (object nodepiece in (ArrayList)stringList)
		{
			tmpNode = nodepiece as XMLNode;
			StringData element = new StringData();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			element.m_nIndex = System.Int32.Parse(tmpstr);
			element.m_strName = GetLanguageText(tmpNode, string.Empty);
			// The text is stored as empty rather than null, so the getters never hand back null
			// for a loaded row.
			if (element.m_strName == null)
				element.m_strName = string.Empty;

			if (table.ContainsKey(element.m_nIndex))
				return false;

			table.Add(element.m_nIndex, element);
		}

		return true;
	}

	public bool LoadString(string strFileName, bool fromResouces)
	{
		return LoadTable(strFileName, fromResouces, m_StringData);
	}

	public bool LoadStringDressCode(string strFileName, bool fromResouces)
	{
		return LoadTable(strFileName, fromResouces, m_DressCodeData);
	}

	public bool LoadItemName(string strFileName, bool fromResouces)
	{
		return LoadTable(strFileName, fromResouces, m_ItemNameData);
	}

	private string GetText(Dictionary<int, StringData> table, int index)
	{
		// An unknown index gives the same empty string as a row with no text.
		if (false == table.ContainsKey(index))
			return string.Empty;

		return table[index].m_strName;
	}

	public string GetStringData(int index)
	{
		return GetText(m_StringData, index);
	}

	public string GetStringDressCode(int index)
	{
		return GetText(m_DressCodeData, index);
	}

	public string GetItemName(int itemIndex)
	{
		return GetText(m_ItemNameData, itemIndex);
	}
}
