/*
 * Loads hair colors from an XML table, keyed by a nonzero ID. Each color has a name string index
 * and an RGB value split into three bytes. Callers read colors as 0 to 1 floats and walk the table
 * by key, by position or as a list.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class HairColorData
{
	private	int m_nID;
	private	int m_nStringIndex;
	private	byte[] m_byColor = new byte[3];
	public int ID
	{
		get { return m_nID; }
		set { m_nID = value; }
	}
	public int StringIndex
	{
		get { return m_nStringIndex; }
		set { m_nStringIndex = value; }
	}
	/// <summary>
	/// Takes 0xRRGGBB. For 0x336699 the bytes become 0x33, 0x66 and 0x99, that is 51, 102 and 153.
	/// Bits above the low 24 are dropped.
	/// </summary>
	public void SetColor(int color)
	{
		m_byColor[0] = (byte)((color >> 16) & 0xff);
		m_byColor[1] = (byte)((color >> 8) & 0xff);
		m_byColor[2] = (byte)(color & 0xff);
	}

	/// <summary>
	/// Index must be 0 to 2. A byte of 153 gives 0.6.
	/// </summary>
	public float GetColor(int index)
	{
		return (float)m_byColor[index] / 255;
	}
}

public class HairColorDataTable
{
	private Dictionary<int, HairColorData> m_HairColorData = new Dictionary<int, HairColorData>();

	public bool Load(string strFileName, bool fromResouces)
	{	
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);
		
		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);
		
		XMLNode tmpNode;
		System.String tmpstr;
		
		XMLNodeList haircolorList = xmlNode.GetNodeList("table>0>haircolor");

		foreach (object nodepiece in (ArrayList)haircolorList)
		{
			tmpNode = nodepiece as XMLNode;
			HairColorData element = new HairColorData();
			
			//default value
			element.ID = 0;
			
			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr != null )
			{
				element.ID = System.Int32.Parse(tmpstr);
			}

			// An ID of 0, from a missing or zero index, drops the row, so 0 never appears as a
			// key.
			if (element.ID != 0)
			{
				tmpstr = tmpNode.GetValue("colorname>0>_text");
				if ( tmpstr != null )
				{
					element.StringIndex = System.Int32.Parse(tmpstr);
				}

				// The RGB text is parsed as hex digits. A missing value defaults to white,
				// 0xffffff, which reads back as 1.0 on all three channels.
				tmpstr = tmpNode.GetValue("RGB>0>_text");
				if ( tmpstr != null )
				{
					int color = System.Int32.Parse(tmpstr, System.Globalization.NumberStyles.HexNumber);
					element.SetColor(color);
				}
				else element.SetColor(0xffffff);

				if(m_HairColorData.ContainsKey(element.ID))
					return false;
					
				m_HairColorData.Add(element.ID, element);
			}
		}
		
		return true;
	}

	/// <summary>
	/// Appends to items without clearing it first.
	/// </summary>
	public void GetItems(ref ArrayList items)
	{
		HairColorData Data = null;

		foreach(int key in m_HairColorData.Keys)
		{
			this.LookupData(key, ref Data);
			items.Add(Data);
		}
	}

	public bool LookupData(int index, ref HairColorData rItemData)
	{
		if(false == m_HairColorData.ContainsKey(index))
			return false;
	
		rItemData = m_HairColorData[index];
		
		return true;
	}
	
	public int GetSize()
	{
		return m_HairColorData.Count;
	}

	/// <summary>
	/// Returns the key at position index in the dictionary's enumeration, counting from 0. Past the
	/// end it returns 0, which no loaded row uses as an ID.
	/// </summary>
	public int GetIndexFromOrderIndex(int index)
	{
		int count = 0;
		foreach(int key in m_HairColorData.Keys)
		{
			if (count == index)
				return key;

			count++;
		}	
		return 0;
	}
}
