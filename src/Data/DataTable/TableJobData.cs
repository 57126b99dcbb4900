/*
 * Loads job rows from an XML table into a dictionary keyed by job index. Callers can fetch one job
 * or filter jobs by career kind and set number. Each job may carry a variable-length list of act
 * points, read from numbered elements until the first gap.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class JobData
{
	public	uint		m_nIndex;		// 직업 인덱스
	public	uint		m_nCareerKindIndex;	// 경력 종류 인덱스
	public	uint		m_nNameIndex;		// 표시되는 이름
	public	UInt16	m_nUReqEnergy;		// 수행에 필요한 에너지
	public	UInt16	m_nSetNo;			// 알바에 대해서
	public	EnumList.RewardType m_nRewardTypeOnPoint;	// 별 달성시 보상 아이템 종류
	public	UInt16		m_nRewardPoint;				// 별 달성시 보상 아이템
	public	EnumList.RewardType m_nRewardTypeOnComplete;	// 알바완료 성공시 보상 아이템 종류
	public	UInt16		m_nRewardPointOnComplete;		// 알바완료 성공시 보상 아이템
	public	uint		m_nExp;					// 직업 경험치
	public	uint m_nExpComplete;	// 직업 완료 경험치
	// 별들의 기준점
	public ArrayList m_nActPoints = new ArrayList();
}

public class CareerData
{
	public	uint		m_nIndex;		// 경력 주의 번호
	public	UInt16	m_nStreetNo;		// 거리 번호
	public	UInt16	m_nGrade;			// 경력 등급
	public	string		m_strName;			// 표시되는 경력 이름
	public	uint		m_nRequireLevel;	// 담당 가능 레벨
	// 해당 경력에 들어갈 직업 번호들
	public	uint[]		m_nJobIndex = new uint[3];
}

public class JobDataTable
{
	/// <summary>
	/// Keyed by m_nIndex and filled only by Load, which never clears it. Loading the same file
	/// twice therefore ends at the first repeated index.
	/// </summary>
	private Dictionary<uint, JobData> m_JobData = new Dictionary<uint, JobData>();

	public bool Load(string strFileName, bool fromResouces)
	{	
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);
		
		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);
		
		XMLNode tmpNode;
		System.String tmpstr;
		
		XMLNodeList jobList = xmlNode.GetNodeList("table>0>job");
				
		foreach (object nodepiece in (ArrayList)jobList)
		{
			tmpNode = nodepiece as XMLNode;
			JobData element = new JobData();
			
			//default value
			element.m_nIndex = 0;
			
			tmpstr = tmpNode.GetValue("index>0>_text");
			// Rows without an index are skipped whole.
			if ( tmpstr != null )
			{
				element.m_nIndex = System.UInt32.Parse(tmpstr);
				
				tmpstr = tmpNode.GetValue("careerkind>0>_text");
				if ( tmpstr != null )
				{
					element.m_nCareerKindIndex = System.UInt32.Parse(tmpstr);
				}
				
				tmpstr = tmpNode.GetValue("jobname>0>_text");
				if ( tmpstr != null )
				{
					element.m_nNameIndex = System.UInt32.Parse(tmpstr);
				}
				
				tmpstr = tmpNode.GetValue("SETNO>0>_text");
				if ( tmpstr != null )
				{
					element.m_nSetNo = System.UInt16.Parse(tmpstr);
				}

				tmpstr = tmpNode.GetValue("reqenergy>0>_text");
				if ( tmpstr != null )
				{
					element.m_nUReqEnergy = System.UInt16.Parse(tmpstr);
				}

				tmpstr = tmpNode.GetValue("rewardtype>0>_text");
				if ( tmpstr != null )
				{
					// Reward type names match RewardType members ignoring case. An unknown name
					// makes Enum.Parse throw and aborts the load, as does any number that does not
					// parse or does not fit its UInt16 or UInt32 field.
					element.m_nRewardTypeOnPoint = (EnumList.RewardType)Enum.Parse(typeof(EnumList.RewardType), tmpstr, true);
				}
				
				tmpstr = tmpNode.GetValue("reward>0>_text");
				if ( tmpstr != null )
				{
					element.m_nRewardPoint = System.UInt16.Parse(tmpstr);
				}

				tmpstr = tmpNode.GetValue("completerewardtype>0>_text");
				if ( tmpstr != null )
				{
					element.m_nRewardTypeOnComplete = (EnumList.RewardType)Enum.Parse(typeof(EnumList.RewardType), tmpstr, true);
				}

				tmpstr = tmpNode.GetValue("completereward>0>_text");
				if ( tmpstr != null )
				{
					element.m_nRewardPointOnComplete = System.UInt16.Parse(tmpstr);
				}

				tmpstr = tmpNode.GetValue("experience>0>_text");
				if ( tmpstr != null )
				{
					element.m_nExp = System.UInt32.Parse(tmpstr);
				}

				tmpstr = tmpNode.GetValue("completeEXP>0>_text");
				if ( tmpstr != null )
				{
					element.m_nExpComplete = System.UInt32.Parse(tmpstr);
				}
				
				// Reads actpoint1, actpoint2 and so on, stopping at the first missing number. With
				// actpoint1, actpoint2 and actpoint4 present, only two points are kept. The values
				// are stored boxed as uint.
				int i = 1;
				while(true)
				{
					string index = string.Format("actpoint{0}>0>_text", i);
					tmpstr = tmpNode.GetValue(index);
					if ( tmpstr == null )
						break;

					element.m_nActPoints.Add(System.UInt32.Parse(tmpstr));
					i++;
				}
				
				// A repeated index returns false, and jobs read earlier stay in the table.
				if(m_JobData.ContainsKey(element.m_nIndex))
					return false;
					
				m_JobData.Add(element.m_nIndex, element);
			}
		}
		
		return true;
	}

	public bool LookupData(uint index, ref JobData rJobData)
	{
		if(false == m_JobData.ContainsKey(index))
			return false;
	
		rJobData = m_JobData[index];
		
		return true;
	}

	/// <summary>
	/// Clears array, then adds every job whose career kind and set number both match, in dictionary
	/// enumeration order.
	/// </summary>
	public void GetJobDatas(uint nCareerKindIndex, UInt16 nSetNo, ref ArrayList array)
	{
		array.Clear();
		
		JobData tmpData;
		foreach(uint key in m_JobData.Keys)
		{
			tmpData = m_JobData[key];
			if( nCareerKindIndex == tmpData.m_nCareerKindIndex && nSetNo == tmpData.m_nSetNo)
			{
				array.Add(tmpData);
			}
		}		
	}
	
	/// <summary>
	/// Uses the same filter, but a job also needs at least nCompleteNum act points. With
	/// nCompleteNum 3, a job with 3 or more qualifies and one with 2 does not.
	/// </summary>
	public void GetJobDatas(uint nCareerKindIndex, UInt16 nSetNo , int nCompleteNum,  ref ArrayList array)
	{
		array.Clear();
		
		JobData tmpData;
		foreach(uint key in m_JobData.Keys)
		{
			tmpData = m_JobData[key];
			if( nCareerKindIndex == tmpData.m_nCareerKindIndex && nSetNo == tmpData.m_nSetNo && nCompleteNum <= tmpData.m_nActPoints.Count)
			{
				array.Add(tmpData);
			}
		}		
	}

}
