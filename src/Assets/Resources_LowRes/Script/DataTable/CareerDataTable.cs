/*
 * Loads career rows from an XML table into a dictionary keyed by row index, then answers queries
 * over it: lookup by index, job number by street and career order, required level by street and
 * grade, distinct street count, and reverse search from a job number. Call Load before querying;
 * queries return 0 or false on no match.
 */
using UnityEngine;
using System.Collections.Generic;

public class CareerDataTable {

	/// <summary>
	/// Load rejects a repeated index, so keys are unique.
	/// </summary>
	Dictionary<uint, CareerData> m_CareerData = new Dictionary<uint, CareerData>();

	public CareerDataTable()
	{}

	public bool Load(string strFileName, bool fromResouces)
	{
		string strXML = MyUtil.LoadXMLFile(strFileName, fromResouces);
		XMLParser xmlData = new XMLParser();
		XMLNode parseData = xmlData.Parse(strXML);
		string strGet;
		XMLNode Node;


		XMLNodeList ChildNodelist = (XMLNodeList)parseData.GetNodeList("table>0>career");
		foreach(object childobj in ChildNodelist)
		{
			Node = childobj as XMLNode;
			CareerData data = new CareerData();
			data.m_nIndex = 0;

			// Rows without an index are skipped; other missing elements leave CareerData defaults,
			// and malformed numbers make Parse throw.
			strGet = Node.GetValue("index>0>_text");
			if( strGet != null )
			{
				data.m_nIndex = uint.Parse(strGet);
				strGet = Node.GetValue("street>0>_text");
				if( strGet != null )
				{
					data.m_nStreetNo = ushort.Parse(strGet);
				}
				strGet = Node.GetValue("careergrade>0>_text");
				if( strGet != null )
				{
					data.m_nGrade = ushort.Parse(strGet);
				}
				strGet = Node.GetValue("reqlevel>0>_text");
				if( strGet != null )
				{
					data.m_nRequireLevel = uint.Parse(strGet);
				}
				strGet = Node.GetValue("jobNO1>0>_text");
				if( strGet != null )
				{
					data.m_nJobIndex[0] = uint.Parse(strGet);
				}
				strGet = Node.GetValue("jobNO2>0>_text");
				if( strGet != null )
				{
					data.m_nJobIndex[1] = uint.Parse(strGet);
				}
				strGet = Node.GetValue("jobNO3>0>_text");
				if( strGet != null )
				{
					data.m_nJobIndex[2] = uint.Parse(strGet);
				}
				data.m_strName = Node.GetValue("careername>0>_text");
	
	
				// A duplicate stops loading with false, but rows added earlier stay in the table.
				if(m_CareerData.ContainsKey(data.m_nIndex)) {
					return false;
				}

				m_CareerData.Add(data.m_nIndex, data);
			}
		}
		
		return true;
	}



	public bool LookupData(uint index, ref CareerData rCareerData)
	{
		if(!m_CareerData.ContainsKey(index)) {
			return false;
		}
	
		rCareerData = m_CareerData[index];
		
		return true;
	}

	/// <summary>
	/// Career order is zero-based against stored indexes, so order 0 matches the row whose index is
	/// 1; index selects one of the three job slots.
	/// </summary>
	public uint GetJobNo(uint streetNo, uint careerOrderIndex, int index)
	{
		foreach(uint key in m_CareerData.Keys) {
			if(m_CareerData[key].m_nStreetNo == streetNo
				&& m_CareerData[key].m_nIndex == careerOrderIndex + 1) {
				return m_CareerData[key].m_nJobIndex[index];
			}
		}
		return 0;
	}

	/// <summary>
	/// grade is zero-based: grade 2 matches a stored grade of 3 on that street.
	/// </summary>
	public uint GetRequireLevelFromGrade(int grade, ushort streetNo)
	{
		foreach(uint key in m_CareerData.Keys) {
			if(m_CareerData[key].m_nStreetNo == streetNo
				&& m_CareerData[key].m_nGrade == (grade + 1) ) {
				return m_CareerData[key].m_nRequireLevel;
			}
		}
		return 0;
	}

	/// <summary>
	/// Counts distinct street numbers below 999: streets 1, 1 and 4 give 2.
	/// </summary>
	public uint GetStreetSize()
	{
		bool[] bStreetUsed = new bool[999];
		for(int i = 0;i < 999;i++) {
			bStreetUsed[i] = false;

		}
		foreach(uint key in m_CareerData.Keys) {
			if(m_CareerData[key].m_nStreetNo < 999) {
				bStreetUsed[m_CareerData[key].m_nStreetNo] = true;
			}
		}
		uint num = 0;
		foreach(bool bUsed in bStreetUsed) {
			if(bUsed) { num++; }
		}
		return num;
	}
	
/// <summary>
/// Tests each row's job slots 0, 1, 2 in turn and stops at the first hit; with no match the ref
/// arguments keep their incoming values.
/// </summary>
public void GetStreetAndCareerFromJob(uint jobNo, ref uint streetNo, ref uint careerIndex, ref int jobIndex)
	{
		foreach(uint key in m_CareerData.Keys) {
			if(m_CareerData[key].m_nJobIndex[0] == jobNo ) {
				streetNo = m_CareerData[key].m_nStreetNo;
				careerIndex = key;
				jobIndex = 0;
				return;
			} else if(m_CareerData[key].m_nJobIndex[1] == jobNo ) {
				streetNo = m_CareerData[key].m_nStreetNo;
				careerIndex = key;
				jobIndex = 1;
				return;
			} else if(m_CareerData[key].m_nJobIndex[2] == jobNo ) {
				streetNo = m_CareerData[key].m_nStreetNo;
				careerIndex = key;
				jobIndex = 2;
				return;
			}
			
		}
	}
		
		
}
