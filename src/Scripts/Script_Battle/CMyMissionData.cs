using UnityEngine;
using System.Collections;
using System;

// ==========================================================================================
//- 미션 데이터
// ==========================================================================================
public class CMyMissionData
{
	public ArrayList a_ClearedMissionNo = new ArrayList();	//- 클리어 한 미션
    public DateTime m_DateStartTime;		//- 지목 사진 미션의 시작 시간
	public ArrayList a_NewCheckMissionNo = new ArrayList();	// 미션 Tab 표시 용


    public ArrayList a_ClearedInstantQuestNo = new ArrayList();       //- 클리어 한 인스턴트 퀘스트, 
    public DateTime m_InstantQuestStartDateTime;    //- 퀘스트 할당 받은 시간
    public DateTime m_CheckInstantTimeDateTime;     //- 퀘스트를 체크하기위한 시간
    /// <summary>
    /// InitBuyItemCount and GetBuyItemCount index this array directly by (int)EnumList.ItemGroup.
    /// Every group other than New_or_Hot passed to them must cast to 0 to 6.
    /// </summary>
    public ushort[] m_nItemBuyCounts = new ushort[7];               //- 퀘스트 아이템 구매에 필요한 정보. [0] 의상(0), [1] 원피스(3), [2] 상의(1), [3] 자켓(7), [4] 바지(2), [5] 운동화(6), [6] 가방(4)
    public ushort[] m_nStudioJobDoneCounts = new ushort[8]; //- 퀘스트 스튜디오 하기 
    public ushort m_nMakeFriendCount;       //- 친구 만들 수
    public ushort m_nReceiveGiftCount;      //- 선물 받은 수
    public ushort m_nPresentGiftCount;      //- 선물 한 수
    public ushort m_nDateCount;             //- 데이트 누군가와 한 수.
    public ushort m_nKissCount;             //- 키스 누군가와 한 수.
    public ushort m_nJoinAudtionCount;      //- 오디션 도전한 횟수
    public ushort m_nSuccessAudtionCount;   //- 오디션 성공한 횟수
    public ushort m_nHairChangeCount;       //- 헤어 샵에서 변경한 횟수
    public ushort m_nJobMasterCount;        //- 잡 마스터 횟수



    public short m_nTutorialCount;              //- 튜토리얼 카운트 -1 이면 튜토리얼 완료상태.
    public ushort m_nTutorialClickCount;        //- 튜토리얼 강조 박스 클릭 횟수

    public short m_nCurrentInstantQuestNo;        //- 현재 진행중 인스턴트 퀘스트

    public uint m_nInstantQuestExpPoint;          //- 인스턴트 퀘스트가 미션 탭에 제시될때 넣어주어서, 미션 완료하면 다 올려주기 데드라인때문에 

    public bool m_IsStart;

    public bool m_blnVisitDress;

    public ushort m_nAbilityJobLength;
    /// <summary>
    /// Not allocated by the constructor. It must be assigned before IncreaseAbilityCount is called.
    /// </summary>
    public uint[] m_nAbilityJobCount;
    public bool m_bAbilityJobInstanceComplete;

    public CMyMissionData()
	{
		m_nMakeFriendCount = 0;
		m_nReceiveGiftCount = 0;
		m_nPresentGiftCount = 0;
		m_nDateCount = 0;
		m_nKissCount = 0;
		m_nJoinAudtionCount = 0;
		m_nSuccessAudtionCount = 0;
		m_nHairChangeCount = 0;
		m_nJobMasterCount = 0;

        // -1 means the tutorial is finished, so freshly created data starts with the tutorial
        // already completed.
        m_nTutorialCount = -1;
        m_nTutorialClickCount = 0;
        
		m_blnVisitDress = false;
		
		// -1 means no instant quest is in progress.
		m_nCurrentInstantQuestNo = -1;

        // Set one day before now, so the check time is already in the past when the data is
        // created.
        m_CheckInstantTimeDateTime = Main.GlobalTime.AddDays(-1d);
		
		m_IsStart = false;

        for (int i = 0; i < m_nItemBuyCounts.Length; ++i) 
        { m_nItemBuyCounts[i] = 0; }

		for (int i = 0; i < m_nStudioJobDoneCounts.Length; i++) 
		{ m_nStudioJobDoneCounts[i] = 0; }
    }

    // ==========================================================================================
    /// //- 미션 아이템 구매 Count 초기화
    // ==========================================================================================
    public void InitBuyItemCount( EnumList.ItemGroup nItemType ) 
    {
        // New_or_Hot acts as "all groups" and resets every counter. GetBuyItemCount sums all of
        // them in the same case.
        if (nItemType == EnumList.ItemGroup.New_or_Hot)
        {
            for (int i = 0; i < m_nItemBuyCounts.Length; ++i)
            { m_nItemBuyCounts[i] = 0; }
        }
        else
        {
            m_nItemBuyCounts[(int)nItemType] = 0;
        }
    }

	// ==========================================================================================
	/// //- 미션 스튜디오 하기 Count
	// ==========================================================================================
	public ushort GetStudioJobDoneCount(int index)
	{
		ushort nCount = 0;

		// The index is 1-based: 1 to 8 map to slots 0 to 7, and 0 is out of range.
		nCount = m_nStudioJobDoneCounts[index - 1];

		return nCount;
	}
    // ==========================================================================================
    /// //- 미션 아이템 구매 Count
    // ==========================================================================================
    public ushort GetBuyItemCount(EnumList.ItemGroup nItemType)
    {
        ushort nCount = 0;
		
        if (nItemType == EnumList.ItemGroup.New_or_Hot)
        {
            for (int i = 0; i < m_nItemBuyCounts.Length; ++i)
            { nCount += m_nItemBuyCounts[i]; }
        }
        else
        {
            nCount = m_nItemBuyCounts[(int)nItemType];
        }
        
		return nCount;
    }

    public void IncreaseAbilityCount(int index)
    {
        m_nAbilityJobCount[index]++;
    }

    // ==========================================================================================
    /// 이미 클리어 한 미션인지 확인
    // ==========================================================================================
    public bool IsCleared(uint index)
    {
		// Entries are boxed uint and Contains uses Equals, so a value boxed as another integer
		// type never matches.
		if( a_ClearedMissionNo.Contains(index) ) return true;

        return false;
    }

	public void SetClear(uint index)
	{
		if( IsCleared(index) ) return;

		a_ClearedMissionNo.Add(index);
	}

	/// <summary>
	/// The sense is inverted: a mission stays new until SetNewCheck records it.
	/// </summary>
	public bool IsNew(uint index)
	{
		if( a_NewCheckMissionNo.Contains(index) ) return false;
		
		return true;
	}

    public void InitMissionData(MissionCheck.Condition nCondition)
    {
		// Conditions other than the buy conditions leave all counters untouched.
		switch(nCondition) {
		case MissionCheck.Condition.BUYCLOTHES:
			InitBuyItemCount(EnumList.ItemGroup.New_or_Hot);
			break;

		case MissionCheck.Condition.BUYONEPICE:
			InitBuyItemCount(EnumList.ItemGroup.Onepiece);
			break;
			
		case MissionCheck.Condition.BUYTOP:
			InitBuyItemCount(EnumList.ItemGroup.Top);
			break;
			
		case MissionCheck.Condition.BUYJACKET:
			InitBuyItemCount(EnumList.ItemGroup.Jacket);
			break;
			
		case MissionCheck.Condition.BUYBOTTOM:
			InitBuyItemCount(EnumList.ItemGroup.Bottoms);
			break;
			
		case MissionCheck.Condition.BUYSHOES:
			InitBuyItemCount(EnumList.ItemGroup.Shoes);
			break;
			
		case MissionCheck.Condition.BUYBAG:
			InitBuyItemCount(EnumList.ItemGroup.Bag);
			break;
		}
    }

    public void SetNewCheck(uint index)
	{
		if( a_NewCheckMissionNo.Contains(index) ) return;

		a_NewCheckMissionNo.Add(index);
	}

    public bool IsInstantQuestCleared(short index)
    {
        // Entries are boxed short, so the index must be a short to match.
        if (a_ClearedInstantQuestNo.Contains(index)) return true;

        return false;
    }

    public void SetInstantQuestClear(short index)
    {
        if (IsInstantQuestCleared(index)) return;

        a_ClearedInstantQuestNo.Add(index);
    }

}
