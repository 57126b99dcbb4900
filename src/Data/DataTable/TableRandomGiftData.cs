/*
 * Loads gift rows and candidate-item rows, each with a grade, into parallel lists. For an asked
 * grade it uses the highest listed grade not above it, collects that grade's items and draws
 * GIFT_MAX gifts into the caller's RandomGiftLists. Gift rows are not checked for duplicates, so a
 * repeated row is drawn more often. The pool refills only when empty, so a gift repeats only after
 * every candidate has been drawn once.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class RandomGiftData
{
	public EnumList.RandomGiftType m_Type;
	public uint m_nValue;			// cash, coin or energy amount; item id for DurationItem
}

public class RandomGiftLists
{
	public const int GIFT_MAX = 8;

	/// <summary>
	/// GetRandomDataFromGrade overwrites these slots one by one; a call that finds no candidate
	/// gift leaves them unchanged.
	/// </summary>
	public RandomGiftData[] m_Datas = new RandomGiftData[GIFT_MAX];
	public ArrayList m_CandidateItems = new ArrayList();		// item ids an Item gift is drawn from
}

// Randomgift_table (by NPC grade), votegift_table (by player level) :
//   <table><gift><index/><grade/><type/><value/></gift>...<item><index/><grade/><itemid/></item>...</table>
//   The rows of the highest grade not above the asked one are used.
public class RandomGiftTable
{
	/// <summary>
	/// m_GiftGrades[i] is the grade of m_Gifts[i], and m_ItemGrades[i] is the grade of m_Items[i],
	/// so each pair must be added together.
	/// </summary>
	private List<uint> m_GiftGrades = new List<uint>();
	private List<RandomGiftData> m_Gifts = new List<RandomGiftData>();
	private List<uint> m_ItemGrades = new List<uint>();
	private List<int> m_Items = new List<int>();

	private static System.Random s_Random = new System.Random();

	public bool Load(string strFileName, bool fromResouces)
	{
		String strBuffer = MyUtil.LoadXMLFile(strFileName, fromResouces);

		XMLParser xmlParser = new XMLParser();
		XMLNode xmlNode = xmlParser.Parse(strBuffer);

		XMLNode tmpNode;
		System.String tmpstr;

		m_GiftGrades.Clear();
		m_Gifts.Clear();
		m_ItemGrades.Clear();
		m_Items.Clear();

		XMLNodeList giftList = xmlNode.GetNodeList("table>0>gift");
		if (giftList == null)
			return false;

		foreach (object nodepiece in (ArrayList)giftList)
		{
			tmpNode = nodepiece as XMLNode;
			RandomGiftData element = new RandomGiftData();

			tmpstr = tmpNode.GetValue("type>0>_text");
			if ( tmpstr == null )
				continue;

			element.m_Type = (EnumList.RandomGiftType)Enum.Parse(typeof(EnumList.RandomGiftType), tmpstr, true);

			tmpstr = tmpNode.GetValue("value>0>_text");
			if ( tmpstr != null )
				element.m_nValue = System.UInt32.Parse(tmpstr);

			// A missing grade counts as 0.
			uint nGrade = 0;
			tmpstr = tmpNode.GetValue("grade>0>_text");
			if ( tmpstr != null )
				nGrade = System.UInt32.Parse(tmpstr);

			m_GiftGrades.Add(nGrade);
			m_Gifts.Add(element);
		}

		XMLNodeList itemList = xmlNode.GetNodeList("table>0>item");
		// Item rows are optional; without them no Item gift can be drawn.
		if (itemList != null)
		{
			foreach (object nodepiece in (ArrayList)itemList)
			{
				tmpNode = nodepiece as XMLNode;

				tmpstr = tmpNode.GetValue("itemid>0>_text");
				if ( tmpstr == null )
					continue;

				int nItemID = System.Int32.Parse(tmpstr);

				uint nGrade = 0;
				tmpstr = tmpNode.GetValue("grade>0>_text");
				if ( tmpstr != null )
					nGrade = System.UInt32.Parse(tmpstr);

				m_ItemGrades.Add(nGrade);
				m_Items.Add(nItemID);
			}
		}

		return true;
	}

	/// <summary>
	/// With grades {1, 3, 5}, asking for 4 gives 3 and asking for 0 gives the lowest, 1; an empty
	/// list gives uint.MaxValue, which matches no row.
	/// </summary>
	private uint GetUsedGrade(List<uint> grades, uint grade)
	{
		bool bFound = false;
		uint nUsed = 0;
		uint nLowest = uint.MaxValue;

		foreach (uint nGrade in grades)
		{
			if (nGrade < nLowest)
				nLowest = nGrade;

			if (nGrade <= grade && (false == bFound || nGrade > nUsed))
			{
				nUsed = nGrade;
				bFound = true;
			}
		}

		return bFound ? nUsed : nLowest;
	}

	// eight gifts drawn at random from the grade's gifts, and the grade's candidate items.
	public void GetRandomDataFromGrade(uint grade, ref RandomGiftLists lists)
	{
		lists.m_CandidateItems.Clear();

		// Items and gifts pick their grade separately, so they can fall back to different grades.
		uint nItemGrade = GetUsedGrade(m_ItemGrades, grade);
		for (int i = 0; i < m_Items.Count; i++)
		{
			if (m_ItemGrades[i] == nItemGrade)
				lists.m_CandidateItems.Add(m_Items[i]);
		}

		uint nGiftGrade = GetUsedGrade(m_GiftGrades, grade);
		List<RandomGiftData> candidates = new List<RandomGiftData>();
		for (int i = 0; i < m_Gifts.Count; i++)
		{
			if (m_GiftGrades[i] != nGiftGrade)
				continue;

			// an Item gift needs items to draw from.
			if (EnumList.RandomGiftType.Item == m_Gifts[i].m_Type && 0 == lists.m_CandidateItems.Count)
				continue;

			candidates.Add(m_Gifts[i]);
		}

		// With no candidate gift, m_Datas keeps what an earlier call put there, although
		// m_CandidateItems is already cleared.
		if (0 == candidates.Count)
			return;

		List<RandomGiftData> pool = new List<RandomGiftData>();
		for (int i = 0; i < lists.m_Datas.Length; i++)
		{
			// With 3 candidates the 8 slots take three rounds of 3, 3 and 2 draws, each round
			// without repeats.
			if (0 == pool.Count)
				pool.AddRange(candidates);

			int nRand = s_Random.Next(0, pool.Count);
			lists.m_Datas[i] = pool[nRand];
			pool.RemoveAt(nRand);
		}
	}
}
