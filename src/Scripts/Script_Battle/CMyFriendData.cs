/*
 * Wraps one flirting NPC's saved state in a JSONObject and adds local timers that are not saved.
 * Typed properties read and write named JSON fields, casting the stored number to the needed type.
 * FlirtStart resets every field for a new partner, and FlirtEnd only clears the enabled flag.
 * Writing the mood value also reschedules the mood-low local push through PopupTask before storing
 * the number.
 */
using UnityEngine;
using System;


public class CMyFriendData
{
	//기본적으로 사용되는 데이터
	public JSONObject MyFriendJson;

	//저장하지 않는 로컬 변수
	public DateTime m_MoodLowTime;
	public DateTime m_DatingTime;
	public DateTime m_KissTime;
	public DateTime m_ChatTime;
	public ClubNPCData m_NPCData;
	public DateTime m_MoodCheckTime;

	public CMyFriendData() {
		// MyFriendJson is not assigned here, so every property below throws until a caller sets
		// it.
		m_MoodCheckTime	= m_DatingTime	= m_KissTime = m_ChatTime = Main.GlobalTime;
		
		// The default DateTime is DateTime.MinValue; the mood-low time gets a real value only
		// after a mood above 20 is written.
		m_MoodLowTime = new DateTime();
		m_NPCData = new ClubNPCData();
	}

	//기본 데이터타입, 차후에 데이터 타입에 대한 필드 속성 등을 수정해야 할 수 있으므로 한번 자체 변환용 함수.
	public bool IsEnabled
	{
		get { return MyFriendJson.GetField("IsEnabled").b; }
		set { MyFriendJson.GetField("IsEnabled").b = value; }
	}
	
	public EnumList.Gender m_Gender
	{
		get { return (EnumList.Gender)(int)MyFriendJson.GetField("m_Gender").n; }
		set { MyFriendJson.GetField("m_Gender").n = (int)value; }
	}
	
	public uint m_nLookIndex
	{
		get { return (uint)MyFriendJson.GetField("m_nLookIndex").n; }
		set { MyFriendJson.GetField("m_nLookIndex").n = value; }
	}
	
	public uint m_nNameIndex
	{
		get { return (uint)MyFriendJson.GetField("m_nNameIndex").n; }
		set { MyFriendJson.GetField("m_nNameIndex").n = value; }
	}
	
	public ushort m_nMoodValue
	{
		get { return (ushort)MyFriendJson.GetField("m_nMoodValue").n; }
		set 
		{
			// Runs before the value is stored, so the push is always timed from the new mood, not
			// the old one.
			ResetPushPopup_Mood(value);
			MyFriendJson.GetField("m_nMoodValue").n = value; 
		}
	}

	private void ResetPushPopup_Mood(int nMood)
	{
		// Moods of 20 or less schedule nothing and leave m_MoodLowTime as it was. Each point above
		// 20 buys 10 minutes, so mood 100 gives 80 × 30 / 3 = 800 minutes. The push delay, 80 × 30
		// × 60 / 3 = 48000 seconds, is the same 800 minutes.
		if (20 < nMood)
		{
			m_MoodLowTime = Main.GlobalTime.AddMinutes((nMood - 20) * 30 / 3.0f);     //기준 (실 3분 = 기분상승1)
			PopupTask.RegistLocalPush("PUSH_MOODLOW", string.Empty, string.Empty, (nMood - 20) * 30 * 60 / 3);
		}
	}
	
	public ushort m_nLovelyValue
	{
		get { return (ushort)MyFriendJson.GetField("m_nLovelyValue").n; }
		set { MyFriendJson.GetField("m_nLovelyValue").n = value; }
	}
	
	public byte m_byGetRewardCount
	{
		get { return (byte)MyFriendJson.GetField("m_byGetRewardCount").n; }
		set { MyFriendJson.GetField("m_byGetRewardCount").n = value; }
	}
	public uint DataIndex
	{
		get { return (uint)MyFriendJson.GetField("m_nDataIndex").n; 	}
		set { MyFriendJson.GetField("m_nDataIndex").n = value; }
	}

	//CMyFriendData에서 사용되는 함수들
	public void FlirtStart(EnumList.Gender gender, uint dataIndex, uint lookIndex, uint nameIndex)
	{
		IsEnabled		= true;
		m_Gender		= gender;
		m_MoodCheckTime	= m_DatingTime = m_KissTime = m_ChatTime = Main.GlobalTime;
		
		m_nLovelyValue		= 0;
		m_byGetRewardCount	= 0;
		// Written after the timers, so the mood setter schedules a mood-low push 800 minutes
		// ahead.
		m_nMoodValue		= 100;
		
		DataIndex = dataIndex;
		m_nLookIndex	= lookIndex;
		m_nNameIndex	= nameIndex;
	}

	public void FlirtEnd()
	{
		IsEnabled = false;
	}

	public void IncreaseMood(int value)
	{
		// Capped at 100, so a mood of 95 raised by 10 becomes 100.
		m_nMoodValue = (ushort)Math.Min(m_nMoodValue + value, 100);
	}

	public void IncreaseLovely(int value)
	{
		// Capped at 10.
		m_nLovelyValue = (ushort)Math.Min(m_nLovelyValue + value, 10);
	}
}
