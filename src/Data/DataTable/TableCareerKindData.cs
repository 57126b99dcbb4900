/*
 * Reads the careerkind rows of an XML table into a dictionary keyed by index. It then answers
 * questions about a career by joining those rows with the player's save data: whether the career
 * is locked, how far its studio sets are done, and which careers a new level opens. For
 * completion, the job table gives the rounds a set needs, which is the largest act point count
 * among its jobs. The saved studio's CompleteCount gives the rounds already done.
 */
using System.Collections.Generic;
using System.Collections;
using System;

// careerkind_table :
//   <table><careerkind><index/><name/><street/><reqlevel/><style/><stylevalue/><basereward/>
//   <set1/>..<set8/> (1 = the studio set is used) <stage1/>..<stage8/> <ability/><abilitylevel/>
//   <reqitem1/>..<reqitem5/> (0 or audition pass 101..103) <rewardtype1/>..<rewardtype5/> <rewardvalue1/>..<rewardvalue5/></careerkind></table>
public class CareerKindDataTable
{
	public Dictionary<uint, CareerKindData> m_CareerKindData = new Dictionary<uint, CareerKindData>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_CareerKindData.Clear();

		XMLNodeList kindList = xmlNode.GetNodeList("table>0>careerkind");
		if (kindList == null)
			return false;

		foreach (object nodepiece in (ArrayList)kindList)
		{
			tmpNode = nodepiece as XMLNode;
			CareerKindData element = new CareerKindData();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			element.m_nIndex = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("name>0>_text");
			if ( tmpstr != null )
				element.m_nNameIndex = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("street>0>_text");
			if ( tmpstr != null )
				element.m_nStreetNo = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("reqlevel>0>_text");
			if ( tmpstr != null )
				element.m_nReqLevel = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("style>0>_text");
			if ( tmpstr != null )
				element.m_RequireStyleType = (EnumList.StyleType)Enum.Parse(typeof(EnumList.StyleType), tmpstr, true);

			tmpstr = tmpNode.GetValue("stylevalue>0>_text");
			if ( tmpstr != null )
				element.m_nRequireStyleValue = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("basereward>0>_text");
			if ( tmpstr != null )
				element.m_nBaseRewardValues = System.UInt32.Parse(tmpstr);

			// Tags count from 1 and the arrays from 0, so set1 and stage1 land in entry 0;
			// m_strStages is indexed with the same i and must be at least as long as
			// m_bSetEnables.
			for (int i = 0; i < element.m_bSetEnables.Length; i++)
			{
				tmpstr = tmpNode.GetValue(string.Format("set{0}>0>_text", i + 1));
				// A set is enabled only when its tag exists and parses to a nonzero number; a
				// missing tag means disabled.
				element.m_bSetEnables[i] = (tmpstr != null && System.Int32.Parse(tmpstr) != 0);

				// Stage text is stored as read, and is null when the tag is missing.
				element.m_strStages[i] = tmpNode.GetValue(string.Format("stage{0}>0>_text", i + 1));
			}

			tmpstr = tmpNode.GetValue("ability>0>_text");
			if ( tmpstr != null )
				element.m_nReqAbilityType = (AbilityEnum.AbilityType)Enum.Parse(typeof(AbilityEnum.AbilityType), tmpstr, true);

			tmpstr = tmpNode.GetValue("abilitylevel>0>_text");
			if ( tmpstr != null )
				element.m_nReqAbilityLevel = System.UInt32.Parse(tmpstr);

			// The reward arrays share this index, so they must be at least as long as m_nReqItems.
			for (int i = 0; i < element.m_nReqItems.Length; i++)
			{
				tmpstr = tmpNode.GetValue(string.Format("reqitem{0}>0>_text", i + 1));
				if ( tmpstr != null )
					element.m_nReqItems[i] = System.UInt16.Parse(tmpstr);

				// COIN is set before reading, so a missing rewardtype tag gives a coin reward.
				element.m_nRewardTypes[i] = EnumList.RewardType.COIN;
				tmpstr = tmpNode.GetValue(string.Format("rewardtype{0}>0>_text", i + 1));
				if ( tmpstr != null )
					element.m_nRewardTypes[i] = (EnumList.RewardType)Enum.Parse(typeof(EnumList.RewardType), tmpstr, true);

				tmpstr = tmpNode.GetValue(string.Format("rewardvalue{0}>0>_text", i + 1));
				if ( tmpstr != null )
					element.m_nRewardValues[i] = System.UInt32.Parse(tmpstr);
			}

			// A repeated index ends the load with false; the rows already added stay.
			if (m_CareerKindData.ContainsKey(element.m_nIndex))
				return false;

			m_CareerKindData.Add(element.m_nIndex, element);
		}

		return true;
	}

	public bool LookupData(uint index, ref CareerKindData rCareerKindData)
	{
		if (false == m_CareerKindData.ContainsKey(index))
			return false;

		rCareerKindData = m_CareerKindData[index];

		return true;
	}

	// locked : level too low, or an audition pass is required and neither held nor passed with this career before.
	public bool isLocked(CareerKindData data, JSONObject career)
	{
		// The level check comes first, so a level that is too low locks the career even when a
		// pass is held.
		if (Main.MySaveData.GetMyLevel() < data.m_nReqLevel)
			return true;

		// Only entry 0 decides whether a pass is needed at all; 0 there means none is needed.
		if (0 == data.m_nReqItems[0])
			return false;

		// A saved career with PassDate counts as passed before, so it stays open without a pass.
		if (null != career && career.HasField("PassDate"))
			return false;

		// Any one listed pass unlocks: one recorded in the career save, or a cash item with time
		// left. Zero entries are skipped.
		foreach (ushort nReqItem in data.m_nReqItems)
		{
			if (0 == nReqItem)
				continue;

			if (Main.MySaveData.m_CareerSaveData.HasAuditionPass(nReqItem))
				return false;

			if (0 < Main.MySaveData.m_ItemList.GetUnStackCashItemRemainTime(nReqItem))
				return false;
		}

		return true;
	}

	// rounds of a studio set : the most act points any job of the set has.
	public int GetStudioReqCompleteNum(CareerKindData data, ushort setNo)
	{
		ArrayList jobs = new ArrayList();
		Main.g_JobDataTable.GetJobDatas(data.m_nIndex, setNo, ref jobs);

		// For example, jobs with 3 and 5 act points give 5 rounds; a set with no jobs gives 0.
		int nRounds = 0;
		foreach (JobData job in jobs)
		{
			if (nRounds < job.m_nActPoints.Count)
				nRounds = job.m_nActPoints.Count;
		}

		return nRounds;
	}

	public float getStudioCompleteRatio(CareerKindData data, ushort setNo)
	{
		int nReq = GetStudioReqCompleteNum(data, setNo);
		// A set that needs no rounds counts as fully done.
		if (0 >= nReq)
			return 1f;

		JSONObject studio = Main.MySaveData.m_CareerSaveData.GetStudio(data.m_nIndex, setNo);
		float fRatio = (float)studio.GetField("CompleteCount").n / (float)nReq;

		// Capped, so 7 rounds done of 5 needed gives 1.
		return Math.Min(1f, fRatio);
	}

	public float getCompleteRatio(CareerKindData data)
	{
		int nReqTotal = 0;
		float fDoneTotal = 0f;

		// Sums over the enabled sets that need rounds, capping each set at its own need so one
		// over-completed set cannot fill in for another. Example: set 1 needs 5 and has 7 done,
		// giving 5; set 2 needs 4 and has 1; the ratio is 6/9, about 0.67.
		for (int i = 0; i < data.m_bSetEnables.Length; i++)
		{
			if (false == data.m_bSetEnables[i])
				continue;

			// Set numbers count from 1, matching the set tags.
			ushort setNo = (ushort)(i + 1);
			int nReq = GetStudioReqCompleteNum(data, setNo);
			if (0 >= nReq)
				continue;

			JSONObject studio = Main.MySaveData.m_CareerSaveData.GetStudio(data.m_nIndex, setNo);
			nReqTotal += nReq;
			fDoneTotal += Math.Min((float)nReq, (float)studio.GetField("CompleteCount").n);
		}

		// With no set counted the ratio is 0, whereas getStudioCompleteRatio gives 1 for a set
		// that needs nothing.
		if (0 == nReqTotal)
			return 0f;

		return fDoneTotal / (float)nReqTotal;
	}

	// on level up : the careers whose required level is reached now are reported as opened.
	public void CheckOpenNewCareer(uint level)
	{
		foreach (CareerKindData data in m_CareerKindData.Values)
		{
			// Only an exact match is logged: a call for level 7 reports careers needing 7, not
			// those below. Nothing is logged while g_flurry is null.
			if (data.m_nReqLevel == level && null != ModulePlugin.g_flurry)
			{
				ModulePlugin.g_flurry.logEvent("Game_OpenCareer", "Count", data.m_nIndex.ToString());
			}
		}
	}
}
