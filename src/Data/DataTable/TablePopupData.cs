/*
 * Loads popup messages from XML into a dictionary keyed by their string index and looks them up by
 * that index. Rows without an index are skipped, and a duplicate index ends the load with false.
 */
using System.Collections.Generic;
using System.Collections;
using System;

// system_msg_table :
//   <table><msg><index>POPUP_STR_..._OK</index><type>OK|YesNo|GoStay|Agree</type><board>Normal|Reward|Inapp|push</board>
//   <sound>-1|EffectIndex.Index name</sound><head_English/><English/>(Korean, JP, CNS, CNT likewise)</msg></table>
public class PopupDataTable
{
	private Dictionary<string, PopupData> m_PopupData = new Dictionary<string, PopupData>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		// Reloading replaces the old messages.
		m_PopupData.Clear();

		XMLNodeList msgList = xmlNode.GetNodeList("table>0>msg");
		if (msgList == null)
			return false;

		foreach (object nodepiece in (ArrayList)msgList)
		{
			tmpNode = nodepiece as XMLNode;
			PopupData element = new PopupData();

			element.m_strIndex = tmpNode.GetValue("index>0>_text");
			if (element.m_strIndex == null)
				continue;

			// These are defaults for a missing element; each present value is parsed ignoring
			// case, and an unknown name throws.
			element.m_Type = PopupData.Type.OK;
			tmpstr = tmpNode.GetValue("type>0>_text");
			if ( tmpstr != null )
				element.m_Type = (PopupData.Type)Enum.Parse(typeof(PopupData.Type), tmpstr, true);

			element.m_BoardType = PopupData.BoardType.Normal;
			tmpstr = tmpNode.GetValue("board>0>_text");
			if ( tmpstr != null )
				element.m_BoardType = (PopupData.BoardType)Enum.Parse(typeof(PopupData.BoardType), tmpstr, true);

			// A sound of "-1" in the XML yields this same value, since Enum.Parse also accepts
			// numeric text.
			element.m_SoundIndex = (EffectIndex.Index)(-1);
			tmpstr = tmpNode.GetValue("sound>0>_text");
			if ( tmpstr != null )
				element.m_SoundIndex = (EffectIndex.Index)Enum.Parse(typeof(EffectIndex.Index), tmpstr, true);

			// Title and body are read with different prefixes, and null becomes empty so callers
			// need no null checks.
			element.m_strHead = StringDataTable.GetLanguageText(tmpNode, "head_");
			if (element.m_strHead == null)
				element.m_strHead = string.Empty;

			element.m_strContent = StringDataTable.GetLanguageText(tmpNode, string.Empty);
			if (element.m_strContent == null)
				element.m_strContent = string.Empty;

			if (m_PopupData.ContainsKey(element.m_strIndex))
				return false;

			m_PopupData.Add(element.m_strIndex, element);
		}

		return true;
	}

	public bool LookupData(string strIndex, ref PopupData rPopupData)
	{
		// The null check comes first because Dictionary.ContainsKey throws on a null key.
		if (strIndex == null || false == m_PopupData.ContainsKey(strIndex))
			return false;

		rPopupData = m_PopupData[strIndex];

		return true;
	}
}
