/*
 * Loads three XML tables keyed by index (NPC stats, NPC looks and NPC names) and draws random rows
 * from them. Each Load clears its dictionary, skips rows without an index, leaves missing fields
 * at their defaults and returns false at the first duplicate index, keeping the rows read before
 * it. The stats and look tables hand their values, with grade and index selectors, to
 * ClubRandomPicker.PickFromGrade, while the name table hands every name to Pick. In both cases the
 * caller's arrays are filled in place, so they must already have the wanted length.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class ClubNPCData
{
	public uint m_nIndex;
	public ushort m_nGrade;									// club grade the NPC is met in
	public uint m_nLevel;
	public EnumList.RewardType m_BuffRewardType;			// COIN, CLOSET_SIZE or REFILL_TIME
	public ushort m_nBuffRewardValue;
	public AbilityEnum.AbilityType m_IdealAbilityType;
	public ushort m_nIdealAbilityLevel;
	public EnumList.RewardType m_BonusBuffRewardType;		// given while the ideal ability level is reached
	public ushort m_nBonusBuffRewardValue;
}

public class ClubNPCLook
{
	public uint m_nIndex;
	public ushort m_nGrade;
	/// <summary>
	/// Load sets every slot to -1 first, then fills slot i from the element named after ItemGroup
	/// value i, so a look lists only the groups it wears.
	/// </summary>
	public int[] m_nWearItemIndex = new int[19];			// by EnumList.ItemGroup, -1 = nothing, HairColor holds a haircolor index
}

public class ClubNPCNameData
{
	public int m_nIndex;
	public string m_strName;
}

// Fills every entry of datas with a different row of the grade (any row when the grade has none), repeating
// only when there are fewer rows than asked for.
public class ClubRandomPicker
{
	/// <summary>
	/// One generator is shared by every call of both pickers.
	/// </summary>
	private static System.Random s_Random = new System.Random();

	public static void PickFromGrade<T>(IEnumerable<T> rows, Func<T, ushort> gradeOf, Func<T, uint> indexOf, ushort grade, UInt32[] indexes, T[] datas)
	{
		// At first, only rows of exactly the asked grade become candidates.
		List<T> candidates = new List<T>();
		foreach (T data in rows)
		{
			if (gradeOf(data) == grade)
				candidates.Add(data);
		}
		// This is the fallback when no row has the grade; if rows is empty as well, candidates
		// stays empty and Pick writes nothing.
		if (0 == candidates.Count)
			candidates.AddRange(rows);

		Pick(candidates, indexOf, indexes, datas);
	}

	public static void Pick<T>(List<T> candidates, Func<T, uint> indexOf, UInt32[] indexes, T[] datas)
	{
		List<T> pool = new List<T>();
		// The loop stops at the shorter of the two output arrays; slots past that, or all slots
		// when there are no candidates, keep their previous contents.
		for (int i = 0; i < datas.Length && i < indexes.Length && 0 < candidates.Count; i++)
		{
			// Refilling only when the pool is empty keeps each round free of repeats: with 3
			// candidates and 5 slots, slots 0 to 2 get all three in random order, then slots 3 and
			// 4 get two of them again.
			if (0 == pool.Count)
				pool.AddRange(candidates);

			int nRand = s_Random.Next(0, pool.Count);
			datas[i] = pool[nRand];
			indexes[i] = indexOf(pool[nRand]);
			// Removing the drawn row is what keeps it out of the rest of the round.
			pool.RemoveAt(nRand);
		}
	}
}

// NPC_data_table : <table><npc><index/><grade/><level/><bufftype/><buffvalue/><idealtype/><ideallevel/>
//                  <bonusbufftype/><bonusbuffvalue/></npc></table>
public class ClubNPCDataTable
{
	private Dictionary<uint, ClubNPCData> m_NPCData = new Dictionary<uint, ClubNPCData>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_NPCData.Clear();

		XMLNodeList npcList = xmlNode.GetNodeList("table>0>npc");
		if (npcList == null)
			return false;

		foreach (object nodepiece in (ArrayList)npcList)
		{
			tmpNode = nodepiece as XMLNode;
			ClubNPCData element = new ClubNPCData();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			element.m_nIndex = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("grade>0>_text");
			if ( tmpstr != null )
				element.m_nGrade = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("level>0>_text");
			if ( tmpstr != null )
				element.m_nLevel = System.UInt32.Parse(tmpstr);

			// Enum names are matched ignoring case, and an unknown name throws.
			tmpstr = tmpNode.GetValue("bufftype>0>_text");
			if ( tmpstr != null )
				element.m_BuffRewardType = (EnumList.RewardType)Enum.Parse(typeof(EnumList.RewardType), tmpstr, true);

			tmpstr = tmpNode.GetValue("buffvalue>0>_text");
			if ( tmpstr != null )
				element.m_nBuffRewardValue = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("idealtype>0>_text");
			if ( tmpstr != null )
				element.m_IdealAbilityType = (AbilityEnum.AbilityType)Enum.Parse(typeof(AbilityEnum.AbilityType), tmpstr, true);

			tmpstr = tmpNode.GetValue("ideallevel>0>_text");
			if ( tmpstr != null )
				element.m_nIdealAbilityLevel = System.UInt16.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("bonusbufftype>0>_text");
			if ( tmpstr != null )
				element.m_BonusBuffRewardType = (EnumList.RewardType)Enum.Parse(typeof(EnumList.RewardType), tmpstr, true);

			tmpstr = tmpNode.GetValue("bonusbuffvalue>0>_text");
			if ( tmpstr != null )
				element.m_nBonusBuffRewardValue = System.UInt16.Parse(tmpstr);

			// A duplicate index stops the load with false, and later rows are not read.
			if (m_NPCData.ContainsKey(element.m_nIndex))
				return false;

			m_NPCData.Add(element.m_nIndex, element);
		}

		return true;
	}

	public bool LookupData(uint index, ref ClubNPCData rNPCData)
	{
		if (false == m_NPCData.ContainsKey(index))
			return false;

		rNPCData = m_NPCData[index];

		return true;
	}

	// fills every entry of datas with a different NPC of the grade (any NPC when the grade has none).
	public void GetRandomNPCDatasFromGrade(UInt16 grade, ref UInt32[] indexes, ref ClubNPCData[] datas)
	{
		// The ref on the arrays is never reassigned; PickFromGrade writes into the arrays the
		// caller passed.
		ClubRandomPicker.PickFromGrade(m_NPCData.Values, data => data.m_nGrade, data => data.m_nIndex, grade, indexes, datas);
	}
}

// NPC_look_table : <table><look><index/><grade/><Top/><Bottoms/><Shoes/><Hair/><Face/><BodyColor/><HairColor/>...</look></table>
//   one element per worn ItemGroup, named after the group, holding the item id (haircolor index for HairColor).
public class ClubNPCLookTable
{
	private Dictionary<uint, ClubNPCLook> m_LookData = new Dictionary<uint, ClubNPCLook>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_LookData.Clear();

		XMLNodeList lookList = xmlNode.GetNodeList("table>0>look");
		if (lookList == null)
			return false;

		foreach (object nodepiece in (ArrayList)lookList)
		{
			tmpNode = nodepiece as XMLNode;
			ClubNPCLook element = new ClubNPCLook();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			element.m_nIndex = System.UInt32.Parse(tmpstr);

			tmpstr = tmpNode.GetValue("grade>0>_text");
			if ( tmpstr != null )
				element.m_nGrade = System.UInt16.Parse(tmpstr);

			for (int i = 0; i < element.m_nWearItemIndex.Length; i++)
			{
				// -1 marks a group the look does not wear, which is also the value
				// GetStylePointFromItemList skips.
				element.m_nWearItemIndex[i] = -1;

				// The XML element name is the enum member's name, so renaming an ItemGroup member
				// changes which element is read.
				tmpstr = tmpNode.GetValue(((EnumList.ItemGroup)i).ToString() + ">0>_text");
				if ( tmpstr != null )
					element.m_nWearItemIndex[i] = System.Int32.Parse(tmpstr);
			}

			if (m_LookData.ContainsKey(element.m_nIndex))
				return false;

			m_LookData.Add(element.m_nIndex, element);
		}

		return true;
	}

	public bool LookupData(uint index, ref ClubNPCLook rLookData)
	{
		if (false == m_LookData.ContainsKey(index))
			return false;

		rLookData = m_LookData[index];

		return true;
	}

	public void GetRandomNPCDatasFromGrade(UInt16 grade, ref UInt32[] indexes, ref ClubNPCLook[] datas)
	{
		ClubRandomPicker.PickFromGrade(m_LookData.Values, data => data.m_nGrade, data => data.m_nIndex, grade, indexes, datas);
	}
}

// NPC_name_list_table : <table><name><index/><Korean/><JP/><CNS/><CNT/><English/></name></table>
public class ClubNPCNameTable
{
	private Dictionary<int, ClubNPCNameData> m_NameData = new Dictionary<int, ClubNPCNameData>();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_NameData.Clear();

		XMLNodeList nameList = xmlNode.GetNodeList("table>0>name");
		if (nameList == null)
			return false;

		foreach (object nodepiece in (ArrayList)nameList)
		{
			tmpNode = nodepiece as XMLNode;
			ClubNPCNameData element = new ClubNPCNameData();

			tmpstr = tmpNode.GetValue("index>0>_text");
			if ( tmpstr == null )
				continue;

			element.m_nIndex = System.Int32.Parse(tmpstr);
			// A null text becomes empty, so GetName never returns null for a loaded row.
			element.m_strName = StringDataTable.GetLanguageText(tmpNode, string.Empty);
			if (element.m_strName == null)
				element.m_strName = string.Empty;

			if (m_NameData.ContainsKey(element.m_nIndex))
				return false;

			m_NameData.Add(element.m_nIndex, element);
		}

		return true;
	}

	public bool LookupData(int index, ref ClubNPCNameData rNameData)
	{
		if (false == m_NameData.ContainsKey(index))
			return false;

		rNameData = m_NameData[index];

		return true;
	}

	public string GetName(int index)
	{
		// An unknown index gives an empty string, the same as a row whose text was missing.
		if (false == m_NameData.ContainsKey(index))
			return string.Empty;

		return m_NameData[index].m_strName;
	}

	public void GetRandomNPCNames(ref UInt32[] indexes, ref ClubNPCNameData[] names)
	{
		// Names ignore grade, and the values are copied into a new list because Pick takes a List.
		// A negative index wraps to a large uint in indexes.
		ClubRandomPicker.Pick(new List<ClubNPCNameData>(m_NameData.Values), name => (uint)name.m_nIndex, indexes, names);
	}
}
