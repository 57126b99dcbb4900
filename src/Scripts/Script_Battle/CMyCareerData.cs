/*
 * Holds per-career job progress in three nested plain data classes. A CMyStreetData builds six
 * CMyCareerData, and each of those builds three CMyJobData holding a mastery level and experience
 * points. The constructors fill every array slot up front, all at zero, so callers can index any
 * career or job without null checks. CMyJobActiveState is separate and only counts how many times
 * a job was done.
 */
using UnityEngine;

// ==========================================================================================
//- 내 캐릭터 커리어별 데이터
// ==========================================================================================
internal class CMyJobActiveState
{
    /// <summary>
    /// A ushort tops out at 65535 and wraps past it.
    /// </summary>
    public ushort m_nJobDoneCount;			// 일한 횟수
    
    public CMyJobActiveState()
    {
		m_nJobDoneCount = 0;
    }
}

// ==========================================================================================
public class CMyJobData
{
    public ushort m_nMasteryLevel;			//- 마스터리
    public uint m_nExpPoint;				//- 경험치
    
    public CMyJobData()
    {
        m_nMasteryLevel = 0;
        m_nExpPoint = 0;
    }
}

// ==========================================================================================
public class CMyCareerData
{
    public CMyJobData[] m_MyJobData;			//- 잡 별 데이터

    public CMyCareerData()
    {
        // 잡 별 데이터
        m_MyJobData = new CMyJobData[3];
        // Loops to Length rather than a fixed count, so changing the array size above is enough to
        // keep every slot filled.
        for (int i = 0; i < m_MyJobData.Length; i++)
        {
            m_MyJobData[i] = new CMyJobData();
        }
    }
}

// ==========================================================================================
public class CMyStreetData
{
    public CMyCareerData[] m_MyCareerData;	//- 커리어 별 데이터

    public CMyStreetData()
    {
        // 커리어 별 데이터
        m_MyCareerData = new CMyCareerData[6];
        for (int i = 0; i < m_MyCareerData.Length; i++)
        {
            m_MyCareerData[i] = new CMyCareerData();
        }

    }
}
