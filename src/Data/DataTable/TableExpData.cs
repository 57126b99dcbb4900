using System.Collections.Generic;
using System.Collections;
using System;

// Level table shared by the character and ability exp tables :
//   <table><ROW><level/><exp/></ROW></table>, exp = total exp needed to reach the level, level 1 at exp 0.
public class LevelExpTable
{
	private List<uint> m_Levels = new List<uint>();
	private List<uint> m_Exps = new List<uint>();

	protected bool LoadLevels(string strFileName, bool fromResouces, string strRowName)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_Levels.Clear();
		m_Exps.Clear();

		XMLNodeList levelList = xmlNode.GetNodeList("table>0>" + strRowName);
		if (levelList == null)
			return false;

		SortedDictionary<uint, uint> sorted = new SortedDictionary<uint, uint>();
		foreach (object nodepiece in (ArrayList)levelList)
		{
			tmpNode = nodepiece as XMLNode;

			tmpstr = tmpNode.GetValue("level>0>_text");
			if ( tmpstr == null )
				continue;

			uint nLevel = System.UInt32.Parse(tmpstr);
			uint nExp = 0;

			tmpstr = tmpNode.GetValue("exp>0>_text");
			if ( tmpstr != null )
				nExp = System.UInt32.Parse(tmpstr);

			if (sorted.ContainsKey(nLevel))
				return false;

			sorted.Add(nLevel, nExp);
		}

		foreach (KeyValuePair<uint, uint> kvp in sorted)
		{
			m_Levels.Add(kvp.Key);
			m_Exps.Add(kvp.Value);
		}

		return true;
	}

	// highest level of the table, 1 while nothing is loaded.
	protected uint GetMaxLevel()
	{
		if (0 == m_Levels.Count)
			return 1;

		return m_Levels[m_Levels.Count - 1];
	}

	protected uint GetLevelFromExp(uint exp)
	{
		uint nLevel = 1;
		for (int i = 0; i < m_Levels.Count; i++)
		{
			if (m_Exps[i] > exp)
				break;

			nLevel = m_Levels[i];
		}
		return nLevel;
	}

	// total exp at the start of a level.
	protected uint GetLevelStartExp(uint level)
	{
		uint nExp = 0;
		for (int i = 0; i < m_Levels.Count; i++)
		{
			if (m_Levels[i] > level)
				break;

			nExp = m_Exps[i];
		}
		return nExp;
	}

	// exp from the start of the level to the next one, 0 at the highest level.
	public uint GetNextLevelupExp(uint level)
	{
		for (int i = 0; i < m_Levels.Count; i++)
		{
			if (m_Levels[i] > level)
				return m_Exps[i] - GetLevelStartExp(level);
		}
		return 0;
	}

	public uint GetExpInLevel(uint level, uint exp)
	{
		uint nStart = GetLevelStartExp(level);
		if (exp < nStart)
			return 0;

		return exp - nStart;
	}

	// 0..100 of the current level, 100 at the highest level.
	public float GetExpPercent(uint exp)
	{
		uint nLevel = GetLevelFromExp(exp);
		uint nNext = GetNextLevelupExp(nLevel);
		if (0 == nNext)
			return 100f;

		return (float)GetExpInLevel(nLevel, exp) * 100f / (float)nNext;
	}
}

// characterEXP_table : <table><characterEXP><level/><exp/></characterEXP></table>
public class CharacterExpTable : LevelExpTable
{
	public bool Load(string strFileName, bool fromResouces)
	{
		return LoadLevels(strFileName, fromResouces, "characterEXP");
	}

	public uint GetLevel(uint exp)
	{
		return GetLevelFromExp(exp);
	}
}

// statusEXP_table : <table><statusEXP><level/><exp/></statusEXP></table>
public class AbilityExpTable : LevelExpTable
{
	public int MAX_LEVEL
	{
		get { return (int)GetMaxLevel(); }
	}

	public bool Load(string strFileName, bool fromResouces)
	{
		return LoadLevels(strFileName, fromResouces, "statusEXP");
	}

	public ushort GetLevel(uint exp)
	{
		return (ushort)GetLevelFromExp(exp);
	}

	// start exp of the level that exp reaches, kept within the highest level.
	public uint GetLevelMinExp(uint exp)
	{
		uint nLevel = Math.Min(GetLevelFromExp(exp), (uint)MAX_LEVEL);
		return GetLevelStartExp(nLevel);
	}
}
