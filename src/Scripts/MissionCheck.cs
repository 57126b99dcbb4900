/*
 * Loads mission rows from an XML table into MissionData records keyed by index, then evaluates
 * them against the player's save data in Main.MySaveData. Check walks every uncleared mission,
 * tests its two open conditions through IsEnableMission and its clear condition through
 * CheckCondition, and on success marks it cleared and pays the reward. SetMessageFormat renders
 * progress text for the same conditions. The tutorial methods share the saved tutorial step,
 * Main.g_nTutorialTargetIndex and the static wait-frame counter: clicks advance the step, and
 * InitTutorial moves it to a fixed checkpoint. Load must run before the other members, since they
 * read m_Table with its indexer.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// One mission row: up to two open conditions, one clear condition and a reward. Each condition is
/// stored as a type, a threshold value and an extra index whose meaning depends on the condition.
/// </summary>
public class MissionData
{
	/// <summary>
	/// Key in MissionCheck.m_Table; Load never stores a row whose index is 0.
	/// </summary>
	public uint m_nIndex;
	
	/// <summary>
	/// The constructor does not set this, so a row without a missiontype element keeps the enum's
	/// zero value, JOB.
	/// </summary>
	public MissionCheck.Type m_Type;

	/// <summary>
	/// NULL means this slot imposes no requirement; IsEnableMission tests slot 2 only when slot 1
	/// passes.
	/// </summary>
	public MissionCheck.Condition m_OpenCondition1;
	public int m_nOpenConditionValue1;
	/// <summary>
	/// Passed to CheckCondition as checkIndex, for example the career number for COMCAREER or the
	/// job number for SELFDEV.
	/// </summary>
	public int m_nOpenConditionCheckIndex1;

	public MissionCheck.Condition m_OpenCondition2;
	public int m_nOpenConditionValue2;
	public int m_nOpenConditionCheckIndex2;

	/// <summary>
	/// Check tests this only once the open conditions hold; its value and index are also fed to
	/// SetMessageFormat for the progress text.
	/// </summary>
	public MissionCheck.Condition m_ClearCondition;
	public int m_nClearConditionValue;
	public int m_nClearConditionIndex;

	/// <summary>
	/// Decides how Check uses m_nRewardValue: as a cash or coin amount, an item id, or an energy
	/// amount.
	/// </summary>
	public EnumList.RewardType m_RewardType;
	public int m_nRewardValue;

	public int m_nStringIndex;
	
	/// <summary>
	/// Conditions start at NULL, so a row missing its open elements has no open requirement. A row
	/// missing its clear type can never clear, because CheckCondition returns false for NULL.
	/// </summary>
	public MissionData()
	{
		m_nIndex = 0;
		m_OpenCondition1 = m_OpenCondition2 = m_ClearCondition = MissionCheck.Condition.NULL;
		m_nOpenConditionValue1 = m_nOpenConditionValue2 = 0;
		m_nOpenConditionCheckIndex1 = m_nOpenConditionCheckIndex2 = 0;
		m_nClearConditionValue = 0;
		m_nRewardValue = 0;
		m_nStringIndex = 0;
	}
}

/// <summary>
/// Holds the mission table and the tutorial step logic; other code reaches it through
/// Main.g_MissionCheck, as GoNextStepTutorialClick and MissionStringTable.GetMessage do.
/// </summary>
public class MissionCheck
{
	public enum Type
	{
		NULL = -1,
		JOB = 0,
		Clothes,
		Club,
		Max,
	}
	/// <summary>
	/// Each value names one test in CheckCondition; NULL, REVIEW and Max have no case there and
	/// always evaluate to false. Load matches XML text to these names ignoring case.
	/// </summary>
	public enum Condition
	{
		NULL = -1,
		REQMISSION = 0,		// ¥ﬁº∫ πÃº«
		CLOSETSIZE,			// ø–¿Âº“ ≈©±‚
		ONEPIECESIZE,		// ø¯«√∑— ≥™«— ∞Ø
		TOPSIZE,			// ≥™«— º≠∏¶ ∞Ø
		JACKETSIZE,			// ≈∏¿Ã¡Ó∏¶ ∞Ø
		BOTTOMSIZE,			// «œ¿««ÿ∏¶ ∞Ø
		SHOESSIZE,			// ΩÆ¿Œ∞Ê ∞Ø
		BAGSIZE,			// ∞°πÊ ∞Ø
		ACCESSORYSIZE,		// ¿Â«‚ ≈∏¿‘
		BUYCLOTHES,			// ø∞ ±∏∏≈ «— ∞Ø
		BUYONEPICE,			// «œ¿««ÿ ±∏∏≈ «— ∞Ø
		BUYTOP,				// ≥™«— º≠ ±∏∏≈ «— ∞Ø
		BUYJACKET,			// ≈∏¿Ã¡ÓO ±∏∏≈ «— ∞Ø
		BUYBOTTOM,			// «œ¿««ÿO ±∏∏≈ «— ∞Ø
		BUYSHOES,			// ΩÆ¿Œ∞Ê O ±∏∏≈ «— ∞Ø
		BUYBAG,				// ∞°πÊO ±∏∏≈ «— ∞Ø
		TOTALCOIN,			// «ˆ¿Á¿ÃƒøΩ∫¥¬ ªÔ¡ˆ∏∏
		COIN,				// ∫∏¿Ø¿ÃƒøΩ∫¥¬ »øø˘¿Ãµ 
		TOTALCASH,			// «ˆ¿Á¿Ã≈¨∑°Ω√¥¬ ªÔ¡ˆ∏∏
		CASH,				// «ˆ¿Áº“¿Ø∑¥¿Ã≈¨∑°Ω√
		RELATIONFRIEND,		// ƒø«√∞° ƒ£±∏
		RELATIONDATE,		// ƒø«√ø¿ ≥Ø¥ŸøÓ
		FROMGIFT,			// ∏ªÚµÈ ∞Ë Ω◊±‚
		TOGIFT,				// ∏ªæ∆∫“≥Ø µ•¿Ã∆Æ
		DATE,				// ≥Ø¥ŸøÓ»Ø∑¡
		KISS,				// ≈ÎºÎ«œ±‚
		IDEALTYPE,			// ¿Ã¡¯«œ±‚
		HAIRCHANGE,			// ∏ˆ≤◊π◊º≥¿Ø∞≥º±≥¿Øª¢¿ª ∞¸∏Æ
		COMCAREER,			// ¿Ã∞≥¿´¯ ø¨∆  »Ω¡ˆ
		CAREERPOINT,		// 100µµ ªÁøÎ
		VISITDRESS,			// ∞®øπΩ«¿ª πÊπÆ «œø¨¿ª µÂ∑¡∂ÙøÊ
		BUYCLOSET,			// ø˙¿Âº“ πÆ¡¶
		STRLV,				// ±Ÿ∑¬¿« ±∏∏≈
		ACTLV,				// ø¨±‚¿« ±∏∏≈
		TALKLV,				// »≠¡Ìø¿¥¬ H
		CHARMLV,			// ∏≈∑¸¿« Y
		SELFDEV,			// DO MOST ª ΩƒﬁÍÀ∑Áπﬂ πẃÎ∫ªËÀ «¡ÓÊÊº
		FINISHNOW,			// ¿¸πﬂ
		USESET,
		REVIEW,
		Max,
	}
	
	// ∑Œƒ√ ≈¨∑°Ω∫ ƒ≈∆ÿ ∫Ø¥‹
	public Dictionary<uint, MissionData> m_Table = new Dictionary<uint, MissionData>();
	
	public MissionCheck()
	{
	}
	
	
	/// <summary>
	/// Parses every Mission element under the first table node and adds one MissionData per row
	/// with a nonzero index. The index is parsed outside the try block, so a missing or non-numeric
	/// index throws out of Load. An exception inside the try skips that row's remaining fields,
	/// which keep their defaults, and the row is still added. Because m_Table is not cleared here,
	/// a second load stops at the first index already present.
	/// </summary>
	public bool Load(string strFileName, bool fromResouces)
	{
		string data = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser parser = new XMLParser();

		string str;
		XMLNode node = parser.Parse(data);
		XMLNode cellNode;
		// ≈∏¿Ã∆≤¿˚¿∏∑Œ ≥ÎµÂ∏ÆΪª¿ª πﬁæ∆ø…¥œ¥Ÿ
		XMLNodeList nodeListTitle = node.GetNodeList("table>0>Mission");
		foreach (object objectComTitle in nodeListTitle)
		{
			cellNode = objectComTitle as XMLNode;
			
			MissionData Data = new MissionData();
			Data.m_nIndex = 0;
			
			str = cellNode.GetValue("index>0>_text");
			Data.m_nIndex = uint.Parse(str);
			if (Data.m_nIndex > 0)
			{
				try
				{	
					str = cellNode.GetValue("missiontype>0>_text");
					if(str != null)
					{
						// Enum.Parse runs with ignoreCase true, so "job" and "JOB" both map to
						// Type.JOB.
						Data.m_Type = (MissionCheck.Type)System.Enum.Parse(typeof(MissionCheck.Type), str, true);
					}
					
					str = cellNode.GetValue("Open_Reqtype1>0>_text");
					if(str != null)
					{
						Data.m_OpenCondition1 = (Condition)System.Enum.Parse(typeof(Condition), str, true);
					}
					str = cellNode.GetValue("Open_Reqtype2>0>_text");
					if(str != null)
					{
						Data.m_OpenCondition2 = (Condition)System.Enum.Parse(typeof(Condition), str, true);
					}
					
					str = cellNode.GetValue("Open_Reqvalue1>0>_text");
					if(str != null)
					{
						Data.m_nOpenConditionValue1 = int.Parse(str);
					}
					
					str = cellNode.GetValue("Open_Reqvalue2>0>_text");
					if(str != null)
					{
						Data.m_nOpenConditionValue2 = int.Parse(str);
					}
					
					str = cellNode.GetValue("Open_Reqtype_Index1>0>_text");
					if(str != null)
					{
						Data.m_nOpenConditionCheckIndex1 = int.Parse(str);
					}
					
					str = cellNode.GetValue("Open_Reqtype_Index2>0>_text");
					if(str != null)
					{
						Data.m_nOpenConditionCheckIndex2 = int.Parse(str);
					}
					
					str = cellNode.GetValue("Clear_Type>0>_text");
					if(str != null)
					{
						Data.m_ClearCondition = (Condition)System.Enum.Parse(typeof(Condition), str, true);
					}
					
					str = cellNode.GetValue("Clear_Value>0>_text");
					if(str != null)
					{
						Data.m_nClearConditionValue = int.Parse(str);
					}
					
					str = cellNode.GetValue("Clear_Type_Index>0>_text");
					if(str != null)
					{
						Data.m_nClearConditionIndex = int.Parse(str);
					}
					
					str = cellNode.GetValue("Reward_Type>0>_text");
					if(str != null)
					{
						Data.m_RewardType = (EnumList.RewardType)System.Enum.Parse(typeof(EnumList.RewardType), str, true);
					}
					
					str = cellNode.GetValue("Reward_Value>0>_text");
					if(str != null)
					{
						Data.m_nRewardValue = int.Parse(str);
					}
					
					str = cellNode.GetValue("StringIndex>0>_text");
					if(str != null)
					{
						Data.m_nStringIndex = int.Parse(str);
					}
					
				}
				catch (Exception)
				{
				}
				
				// Returns false at the first repeated index; rows added before it stay in the
				// table.
				if (m_Table.ContainsKey(Data.m_nIndex))
				{
					return false;
				}
				m_Table.Add(Data.m_nIndex, Data);
			}
		}
		
		return true;
	}

	/// <summary>
	/// Assigns rMissionData only when the index exists; on a miss it returns false and leaves the
	/// caller's variable untouched.
	/// </summary>
	public bool LookupData(uint  index, ref MissionData rMissionData)
	{
		if (m_Table.ContainsKey(index) == false)
			return false;

		rMissionData = m_Table[index];
		
		return true;
	}
	
	// ∞Ë¿˚ ¥¬¿˚Ω√ƒ—æﬂ «“øπ¡§
	public bool CheckCondition(Condition condition, int conditionValue, int checkIndex)
	{
		// Returns true when the player's current value for the condition reaches the threshold
		// conditionValue (>=), reading counters from Main.MySaveData; unhandled conditions fall
		// through to false. checkIndex matters only for COMCAREER, SELFDEV, CAREERPOINT and
		// USESET.
		switch (condition)
		{
		case Condition.REQMISSION:
			// Here conditionValue is another mission's index, and the test passes once that
			// mission is cleared.
			if (Main.MySaveData.m_MissionData.IsCleared((uint)conditionValue))
				return true;
			break;
		
		case Condition.COMCAREER:
			{
				// When no record exists for career checkIndex, one is created, so evaluating this
				// condition can change save data. The record's CompleteCount is then compared.
				JSONObject data = Main.MySaveData.m_CareerSaveData.GetCareer((uint)checkIndex);
				if (data == null)
					data = Main.MySaveData.m_CareerSaveData.AddCareer((uint)checkIndex);
				
				if (data.GetField("CompleteCount").n >= conditionValue)
					return true;
			}
			break;
		
		case Condition.CLOSETSIZE:
			if (Main.MySaveData.GetMyClosetSize() >= conditionValue)
				return true;
			break;
	
		case Condition.ONEPIECESIZE:
			if (Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Onepiece) >= conditionValue)
				return true;
			break;

		case Condition.TOPSIZE:
			if (Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Top) >= conditionValue)
				return true;
			break;

		case Condition.JACKETSIZE:
			if (Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Jacket) >= conditionValue)
				return true;
			break;

		case Condition.BOTTOMSIZE:
			if (Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Bottoms) >= conditionValue)
				return true;
			break;
			
		case Condition.SHOESSIZE:
			if (Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Shoes) >= conditionValue)
				return true;
			break;
			
		case Condition.BAGSIZE:
			if (Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Bag) >= conditionValue)
				return true;
			break;
			
		case Condition.ACCESSORYSIZE:
			if (Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Accessory) >= conditionValue)
				return true;
			break;
			
		case Condition.TOTALCOIN:
			if (Main.MySaveData.m_nTotalGetCoin >= conditionValue)
				return true;
			break;
			
		case Condition.TOTALCASH:
			if (Main.MySaveData.m_nTotalGetCash >= conditionValue)
				return true;
			break;
			
		case Condition.CASH:
			if (Main.MySaveData.Cash >= conditionValue)
				return true;
			break;
			
		case Condition.COIN:
			if (Main.MySaveData.Coin >= conditionValue)
				return true;
			break;
			
		case Condition.RELATIONFRIEND:
			if (Main.MySaveData.m_MissionData.m_nMakeFriendCount >= conditionValue)
				return true;
			break;
			
		case Condition.RELATIONDATE:
			// False while the friend data is disabled; otherwise counts whole days since
			// m_DatingTime, so 2 days 23 hours counts as 2.
			if (Main.MySaveData.m_MyFriendData.IsEnabled)
			{
				TimeSpan timeSpan = Main.GlobalTime - Main.MySaveData.m_MyFriendData.m_DatingTime;
				if (timeSpan.Days >= conditionValue)
				{
					return true;
				}
			}
			break;
			
		case Condition.FROMGIFT:
			if (Main.MySaveData.m_MissionData.m_nReceiveGiftCount >= conditionValue)
				return true;
			break;
			
		case Condition.TOGIFT:
			if (Main.MySaveData.m_MissionData.m_nPresentGiftCount >= conditionValue)
				return true;
			break;
			
		case Condition.DATE:
			if (Main.MySaveData.m_MissionData.m_nDateCount >= conditionValue)
				return true;
			break;
			
		case Condition.KISS:
			if (Main.MySaveData.m_MissionData.m_nKissCount >= conditionValue)
				return true;
			break;
			
		case Condition.HAIRCHANGE:
			if (Main.MySaveData.m_MissionData.m_nHairChangeCount >= conditionValue)
				return true;
			break;
			
		case Condition.VISITDRESS:
			// conditionValue is ignored; the test passes once the visit flag is set.
			if (Main.MySaveData.m_MissionData.m_blnVisitDress == true)
				return true;
			break;
		
		case Condition.STRLV:
			if(Main.MySaveData.GetAbilityLevel(AbilityEnum.AbilityType.Strength) >= conditionValue)
				return true;
			break;
		
		case Condition.TALKLV:
			if(Main.MySaveData.GetAbilityLevel(AbilityEnum.AbilityType.Talk) >= conditionValue)
				return true;
			break;
			
		case Condition.ACTLV:
			if(Main.MySaveData.GetAbilityLevel(AbilityEnum.AbilityType.Acting) >= conditionValue)
				return true;
			break;
			
		case Condition.CHARMLV:
			if(Main.MySaveData.GetAbilityLevel(AbilityEnum.AbilityType.Charm) >= conditionValue)
				return true;
			break;	
			
		case Condition.SELFDEV:
			// Ignores conditionValue: true if any ability job slot is currently doing job number
			// checkIndex.
			for (int i = 0; i < Main.MySaveData.a_AbilityJobData.Count; i++)
			{
				AbilityJobSlotData data = (AbilityJobSlotData)Main.MySaveData.a_AbilityJobData[i];
				
				if (checkIndex == data.m_nDoingJobNo)
				{
					return true;
				}
			}
			break;
		
		case Condition.FINISHNOW:
			if(Main.MySaveData.m_MissionData.m_bAbilityJobInstanceComplete == true)
			{
				return true;
			}
			break;
			
		case Condition.CAREERPOINT:
			// Looks for a reward record of career checkIndex at any level from conditionValue up
			// to 4. A conditionValue of 3 checks levels 3 and 4; a value of 5 or more checks none
			// and yields false.
			for (int i = conditionValue; i < 5; i++)
			{
				if (Main.MySaveData.m_CareerSaveData.HasRewardRecord((uint)checkIndex, (uint)i) == true)
				{
					return true;
				}
			}
			break;
			
		case Condition.BUYCLOTHES:
			if(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.New_or_Hot) >= conditionValue)
				return true;
			break;
			
		case Condition.BUYONEPICE:
			if(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Onepiece) >= conditionValue)
				return true;
			break;
			
		case Condition.BUYTOP:
			if(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Top) >= conditionValue)
				return true;
			break;
			
		case Condition.BUYJACKET:
			if(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Jacket) >= conditionValue)
				return true;
			break;
			
		case Condition.BUYBOTTOM:
			if(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Bottoms) >= conditionValue)
				return true;
			break;
			
		case Condition.BUYSHOES:
			if(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Shoes) >= conditionValue)
				return true;
			break;
			
		case Condition.BUYBAG:
			if(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Bag) >= conditionValue)
				return true;
			break;
			
		case Condition.IDEALTYPE:
		{
			// Ignores conditionValue and compares the player's level in the friend NPC's ideal
			// ability against that NPC's required level.
			AbilityEnum.AbilityType Ability = Main.MySaveData.m_MyFriendData.m_NPCData.m_IdealAbilityType;
            uint value = Main.MySaveData.m_MyFriendData.m_NPCData.m_nIdealAbilityLevel;
			
			if(value <= Main.MySaveData.GetAbilityLevel(Ability))
	            return true;
		}
            break;
		
		case Condition.BUYCLOSET:
			// Unlike CLOSETSIZE, this reads MaxClosetSize rather than GetMyClosetSize.
			if(Main.MySaveData.MaxClosetSize >= conditionValue)
				return true;
			break;
		
		case Condition.USESET:
			// checkIndex selects which studio job's done count is compared.
			if (Main.MySaveData.m_MissionData.GetStudioJobDoneCount(checkIndex) >= conditionValue)
				return true;
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Setting the step to the step array's length puts it outside the 0 to Length-1 range that
	/// CheckInTutorial accepts, which ends the tutorial.
	/// </summary>
	public void EndTutorial()
	{
		Main.MySaveData.m_MissionData.m_nTutorialCount = (short)TutorialGuide.m_TutorialStep.Length;
	}
	
	/// <summary>
	/// Maps the saved step onto a fixed checkpoint step for its range. Most steps move back to the
	/// start of their range (5 becomes 3, 20 becomes 18, 24 becomes 23), while 17, 22, 26, 27 and
	/// 30 move forward. Ranges are tested in order, so 18 is taken by the first branch that covers
	/// it. Negative steps and steps above 32 are left unchanged.
	/// </summary>
	public void InitTutorial()
	{
		short Check = Main.MySaveData.m_MissionData.m_nTutorialCount;
		
		if ( 0 <= Check && Check < 3)			Check = 0;
		else if (3 <= Check && Check < 9)		Check = 3;	// æ∆πŸ≈∏1-3
		else if (9 <= Check && Check < 13)		Check = 9;	// æ∆πŸ≈∏4-7
		else if (13 <= Check && Check < 17)		Check = 13;	// ±≥∫“
		else if (17 <= Check && Check <= 18)	Check = 18;	// æ∆πŸ≈∏1~4
		else if (18 <= Check && Check <= 21)	Check = 18;	// æ∆πŸ≈∏1-4
		else if (22 <= Check && Check <= 23)	Check = 23;	// æ∆πŸ≈∏5-7
		else if (23 <= Check && Check <= 25)	Check = 23;	// æ∆πŸ≈∏5-7
		else if (Check == 26)					Check = 28; // æ◊∑±æﬂ~øœ∑·
		else if (27 <= Check && Check <= 29)	Check = 28;	// æ◊∑±æﬂ~øœ∑·
		else if (30 <= Check && Check <= 31)	Check = 31; // β…∏•¿ÃµÓ
		else if (Check == 32)					Check = 32; // τ·Õ‰∏Øºº¬¸~õÓõÚÀ
		
		// The checkpoint is written to both the saved step and the target index, and the
		// wait-frame counter restarts at 0.
		Main.MySaveData.m_MissionData.m_nTutorialCount = Check;
		Main.g_nTutorialTargetIndex = Check;
		g_TutorialSetUIWaitFrameCnt = 0;
	}
	
	/// <summary>
	/// True only while the character exists, the step is within 0 to step count-1, a menu scene is
	/// active, and no popup is open or queued. Tutorial clicks are therefore ignored while any
	/// popup shows.
	/// </summary>
	public bool CheckInTutorial()
	{
		if (Main.MySaveData.m_blnCreatedCharacter == false)
			return false;

		if (Main.MySaveData.m_MissionData.m_nTutorialCount >= 0 && 
			Main.MySaveData.m_MissionData.m_nTutorialCount < TutorialGuide.m_TutorialStep.Length &&
			StatusBarPanel.g_CurMenuScene != EnumList.MenuDepth.Null &&
			Main.MySaveData.m_blnCreatedCharacter == true &&
			PopupTask.g_IsPopupOpened == false &&
			PopupTask.arrPopupTaskList.Count == 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Set to TutorialSetUIWaitFrameCnt_Max whenever a step changes, in GoNextStepTutorialClick and
	/// for mission 1 in Check, and reset to 0 by InitTutorial.
	/// </summary>
	public static int g_TutorialSetUIWaitFrameCnt = 0;
	public static int TutorialSetUIWaitFrameCnt_Max = 10;
	
	/// <summary>
	/// Counts a tutorial click and advances the step once enough clicks have been made. With
	/// Main.g_bAutoCheck off, the first click advances at once and turns auto mode on. After any
	/// advance, the target index follows the saved step, the wait counter is reloaded, and the
	/// input hole is moved to a fixed position at height 3000.
	/// </summary>
	public void GoNextStepTutorialClick()
	{
		if (LoadTransition.IsLoad == true)
			return;
		if (Main.g_MissionCheck.CheckInTutorial() == false)
			return;
		Main.MySaveData.m_MissionData.m_nTutorialClickCount++;
		
		bool goNextStep = false;
		
		if (Main.g_bAutoCheck == true)
		{
			// In auto mode the step advances only when the click count reaches that step's
			// nClickCount; an nClickCount of 3 needs three calls.
			if (Main.MySaveData.m_MissionData.m_nTutorialClickCount >= TutorialGuide.m_TutorialStep[Main.MySaveData.m_MissionData.m_nTutorialCount].nClickCount)
				goNextStep = true;
		}
		else
		{
			goNextStep = true;	
		}
		
		if (goNextStep == true)
		{
			Main.MySaveData.m_MissionData.m_nTutorialClickCount = 0;
			
			if (Main.g_bAutoCheck == true)
			{				
				// Step 22 jumps straight to 25, skipping 23 and 24.
				if (Main.MySaveData.m_MissionData.m_nTutorialCount == 22)
					Main.MySaveData.m_MissionData.m_nTutorialCount = 25;
				else
					Main.MySaveData.m_MissionData.m_nTutorialCount++;
				
				Main.MySaveData.SaveMission();
				
				// Passing the last step finishes the tutorial. Two plugin actions run, the second
				// only for two market names, and energy is raised by MaxEnergy before the end
				// popup loads.
				if (Main.MySaveData.m_MissionData.m_nTutorialCount >= TutorialGuide.m_TutorialStep.Length)
				{
					ModulePlugin.DoTNKAction();

					if("GlobalMarket" == ModulePlugin.m_strMarketName ||
					   "AppleStore" == ModulePlugin.m_strMarketName)
						ModulePlugin.DoTapjoyAction();
					
					Main.MySaveData.IncreaseEnergy(Main.MySaveData.MaxEnergy);
					PopupTask.LoadPopup("POPUP_STR_ENDTUTORIAL_OK");
				}
			}
			else
			{
				// Switches to auto mode. The step becomes the target plus one only when the target
				// is not behind the saved step: target 9 with step 9 gives 10, while target 8 with
				// step 9 leaves 9.
				Main.g_bAutoCheck = true;
				
				// 5/15 Ω∫≈µ¿Ã∂≥“ ¿∏∑Œ πË¿Ø ¿œ¡ˆ∏¶ ≥—æÓºÊ()
				if(Main.g_nTutorialTargetIndex >= Main.MySaveData.m_MissionData.m_nTutorialCount)
					Main.MySaveData.m_MissionData.m_nTutorialCount = Main.g_nTutorialTargetIndex = (short)(Main.g_nTutorialTargetIndex + 1);
			}				
			
			
			// Syncs the target with the saved step on every branch, including the end-of-tutorial
			// branch.
			Main.g_nTutorialTargetIndex = Main.MySaveData.m_MissionData.m_nTutorialCount;
			g_TutorialSetUIWaitFrameCnt = TutorialSetUIWaitFrameCnt_Max;
			Main.g_ObjInputHole.transform.position = new Vector3(0.0f, 3000.0f, -9.0f);
		}		
	}
	
	// ºˆ«‡∫“∞°¥…«— πÃº«ø© ∫Œ
	public bool IsEnableMission(uint key)
	{
		// A mission is open when each non-NULL open condition passes, and always open when both
		// are NULL. The key must exist in m_Table, because the method reads it with the indexer.
		bool ret = true;
		
		if (m_Table[key].m_OpenCondition1 != MissionCheck.Condition.NULL)
		{
			ret = CheckCondition(m_Table[key].m_OpenCondition1, m_Table[key].m_nOpenConditionValue1, m_Table[key].m_nOpenConditionCheckIndex1);
		}
		if (ret == true && m_Table[key].m_OpenCondition2 != MissionCheck.Condition.NULL)
		{
			ret = CheckCondition(m_Table[key].m_OpenCondition2, m_Table[key].m_nOpenConditionValue2, m_Table[key].m_nOpenConditionCheckIndex2);
		}
		
		return ret;
	}
	
	// ƒ´øÓ∆Æ
	public int GetMissionCount()
	{
		return m_Table.Count;		
	}

	/// <summary>
	/// Evaluates every mission once per call and saves mission data once at the end if anything
	/// changed. It does nothing while loading, before the character is created, or while a popup is
	/// open.
	/// </summary>
	public void Check()
	{
		if (LoadTransition.IsLoad == true)
			return;
		if (Main.MySaveData.m_blnCreatedCharacter == false)
			return;
		if (PopupTask.g_IsPopupOpened == true)
			return;

		bool check = false;
		
		foreach(uint key in m_Table.Keys)
		{
			if ( Main.MySaveData.m_MissionData.IsCleared(key) == true )
				continue;
			
			if ( IsEnableMission(key) == false )
				continue;
				
			// Clearing and the reward happen only when the success popup loads. If
			// LoadMissionSuccessPopup returns false, the mission stays uncleared and is tested
			// again on a later call.
			if ( CheckCondition(m_Table[key].m_ClearCondition, m_Table[key].m_nClearConditionValue, m_Table[key].m_nClearConditionIndex) == true )
			{
				if (PopupTask.LoadMissionSuccessPopup(key) == true)
				{				
					Main.MySaveData.m_MissionData.SetClear(key);
					Main.MySaveData.m_MissionData.SetNewCheck(key);
					// Clearing mission 27 also raises the review-popup flag.
					if(key == 27)
					{
						Main.m_bShowReviewPopup = true;	//πÃº«27π¯ ≈¨∏ÆæÓ ø‰ππæ…≥  ∫Òµ≥±‚.
					}

					// Each reward is saved right away. An ITEM reward is added and saved only if
					// that item id is not already owned, so a duplicate grants nothing; reward
					// types without a case also grant nothing.
					switch (m_Table[key].m_RewardType)
					{
					case EnumList.RewardType.CASH:
						Main.MySaveData.IncomeCash((uint)m_Table[key].m_nRewardValue);
						Main.MySaveData.SaveNormal();
						break;
					case EnumList.RewardType.COIN:
						Main.MySaveData.IncomeCoin((uint)m_Table[key].m_nRewardValue);
						Main.MySaveData.SaveNormal();
						break;
					case EnumList.RewardType.ITEM:
						if ( Main.MySaveData.m_ItemList.IsExist(m_Table[key].m_nRewardValue) == false )
						{
							Main.MySaveData.m_ItemList.AddItem(m_Table[key].m_nRewardValue);
							Main.MySaveData.SaveItemList();
						}
						break;
					case EnumList.RewardType.ENERGY:
						Main.MySaveData.IncreaseEnergyWithoutLimit(m_Table[key].m_nRewardValue);
						Main.MySaveData.SaveNormal();
						break;
					}
					
					check = true;
				}
			}
			
			// Runs for every mission flagged new, whether cleared or not: it resets the tracking
			// counters for the mission's clear condition and loads its tutorial popup.
			if (Main.MySaveData.m_MissionData.IsNew(key) == true)
			{
				Main.MySaveData.m_MissionData.InitMissionData(m_Table[key].m_ClearCondition);
				PopupTask.LoadTutorialPopup(key);
				
				// Mission 1 restarts the tutorial at step 0.
				if(key == 1)
				{
					Main.MySaveData.m_MissionData.m_nTutorialCount = Main.g_nTutorialTargetIndex = (short)(0);
					g_TutorialSetUIWaitFrameCnt = TutorialSetUIWaitFrameCnt_Max;
				}
				
				check = true;
			}
			
			
		}

		if (check == true)
			Main.MySaveData.SaveMission();
	}
	
	/// <summary>
	/// Fills {0} with the player's progress capped at the target and {1} with the target. A closet
	/// size of 7 against a target of 10 gives 7 and 10; a size of 12 gives 10 and 10. Conditions
	/// without a case return msg unformatted, so its placeholders stay as written.
	/// </summary>
	public string SetMessageFormat(string msg, int value, Condition condition, int checkIndex)
	{
		switch (condition)
		{
		case Condition.CLOSETSIZE:
			return string.Format(msg, Math.Min(Main.MySaveData.GetMyClosetSize(), value), value);
	
		case Condition.ONEPIECESIZE:
			return string.Format(msg, Math.Min(Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Onepiece), value), value);

		case Condition.TOPSIZE:
			return string.Format(msg, Math.Min(Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Top), value), value);

		case Condition.JACKETSIZE:
			return string.Format(msg, Math.Min(Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Jacket), value), value);

		case Condition.BOTTOMSIZE:
			return string.Format(msg, Math.Min(Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Bottoms), value), value);
			
		case Condition.SHOESSIZE:
			return string.Format(msg, Math.Min(Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Shoes), value), value);
			
		case Condition.BAGSIZE:
			return string.Format(msg, Math.Min(Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Bag), value), value);
			
		case Condition.ACCESSORYSIZE:
			return string.Format(msg, Math.Min(Main.MySaveData.GetMyItemGroupCountFromStyleType(EnumList.ItemGroup.Accessory), value), value);
			
		case Condition.CASH:
			return string.Format(msg, Math.Min(Main.MySaveData.Cash, value), value);
			
		case Condition.COIN:
			return string.Format(msg, Math.Min(Main.MySaveData.Coin, value), value);
			
		case Condition.RELATIONFRIEND:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.m_nMakeFriendCount, value), value);
		
		case Condition.RELATIONDATE:
			return string.Format(msg, Math.Min((Main.GlobalTime - Main.MySaveData.m_MyFriendData.m_DatingTime).Days, value), value);
		
		case Condition.FROMGIFT:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.m_nReceiveGiftCount, value), value);
		
		case Condition.TOGIFT:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.m_nPresentGiftCount, value), value);
		
		case Condition.DATE:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.m_nDateCount, value), value);
		
		case Condition.KISS:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.m_nKissCount, value), value);
			
		case Condition.HAIRCHANGE:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.m_nHairChangeCount, value), value);

		case Condition.STRLV:
			return string.Format(msg, Math.Min(Main.MySaveData.GetAbilityLevel(AbilityEnum.AbilityType.Strength), value), value);
			
		case Condition.TALKLV:
			return string.Format(msg, Math.Min(Main.MySaveData.GetAbilityLevel(AbilityEnum.AbilityType.Talk), value), value);
			
		case Condition.ACTLV:
			return string.Format(msg, Math.Min(Main.MySaveData.GetAbilityLevel(AbilityEnum.AbilityType.Acting), value), value);
			
		case Condition.CHARMLV:
			return string.Format(msg, Math.Min(Main.MySaveData.GetAbilityLevel(AbilityEnum.AbilityType.Charm), value), value);
			
		case Condition.SELFDEV:
			// Progress is always shown as 0, because this condition has no count to report.
			return string.Format(msg, 0, value);
			
		case Condition.BUYCLOTHES:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.New_or_Hot), value), value);
			
		case Condition.BUYONEPICE:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Onepiece), value), value);
			
		case Condition.BUYTOP:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Top), value), value);
			
		case Condition.BUYJACKET:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Jacket), value), value);
			
		case Condition.BUYBOTTOM:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Bottoms), value), value);
			
		case Condition.BUYSHOES:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Shoes), value), value);
			
		case Condition.BUYBAG:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.GetBuyItemCount(EnumList.ItemGroup.Bag), value), value);
		
		case Condition.BUYCLOSET:
			return string.Format(msg, Math.Min(Main.MySaveData.MaxClosetSize, value), value);
		
		case Condition.USESET:
			return string.Format(msg, Math.Min(Main.MySaveData.m_MissionData.GetStudioJobDoneCount(checkIndex), value), value);
		
		default:			
			return msg;
		}		
	}
}
