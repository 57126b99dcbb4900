/*
 * Holds the NPCs that one club visit shows. Each of the SIZE slots gets a Character plus its
 * stats, look and name, all picked at random from the club tables. Every slot object is allocated
 * before the tables fill the arrays by ref. Each Character is then dressed from its look's wear
 * items.
 */
using System;

public class ClubData
{
	public const int SIZE = 2;

	public UInt32[] m_nDataIndex = new UInt32[SIZE];
	public UInt32[] m_nLookIndex = new UInt32[SIZE];
	public UInt32[] m_nNameIndex = new UInt32[SIZE];

	public Character[] m_Character = new Character[SIZE];
	public ClubNPCData[] m_NPCData = new ClubNPCData[SIZE];
	public ClubNPCLook[] m_NPCLook = new ClubNPCLook[SIZE];
	public ClubNPCNameData[] m_NPCName = new ClubNPCNameData[SIZE];

	public ClubData(UInt16 grade, EnumList.Gender gender)
	{
		for (int i = 0; i < SIZE; i++)
		{
			m_Character[i] = new Character(gender, false);

			m_NPCData[i] = new ClubNPCData();
			m_NPCLook[i] = new ClubNPCLook();
			m_NPCName[i] = new ClubNPCNameData();
		}

		Main.g_ClubNPCDataTable.GetRandomNPCDatasFromGrade(grade, ref m_nDataIndex, ref m_NPCData);
		Main.g_ClubNPCLookTable.GetRandomNPCDatasFromGrade(grade, ref m_nLookIndex, ref m_NPCLook);
		Main.g_ClubNPCNameTable.GetRandomNPCNames(ref m_nNameIndex, ref m_NPCName);

		for (int i = 0; i < SIZE; i++)
		{
			// Inner items always use the boy defaults, whatever gender was passed in.
			m_Character[i].SetItemList(m_NPCLook[i].m_nWearItemIndex, Character.BoyDefaultInnerUpIdx, Character.BoyDefaultInnerDownIdx);
		}
	}
}
