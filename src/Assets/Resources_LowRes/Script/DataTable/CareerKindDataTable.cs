/*
 * Holds one career-kind row: street, required level, style and ability, base reward, eight
 * per-stage flags and file names, and five-slot arrays for required items, reward types and reward
 * values.
 */
using UnityEngine;

public class CareerKindData {

	public uint		m_nIndex;					//物件番号
	public uint		m_nNameIndex;
	public ushort		m_nStreetNo;				//街番号
	public ushort		m_nReqLevel;				//求められるレベル
	public EnumList.StyleType m_RequireStyleType;//求められるスタイル
	public ushort		m_nRequireStyleValue;		//求められるスタイルの係数
	public uint		m_nBaseRewardValues;		//基本報酬
	public bool[]		m_bSetEnables = new bool[8];	//どの段がセットできるか
	public string[]	m_strStages = new string[8];	//段で表示するファイル名
	public AbilityEnum.AbilityType m_nReqAbilityType;
	public uint m_nReqAbilityLevel;
	public ushort[]		m_nReqItems = new ushort[5];	//最大五つの求められるアイテム
	public EnumList.RewardType[]	m_nRewardTypes = new EnumList.RewardType[5];	//最大五つの報酬
	public uint[]		m_nRewardValues = new uint[5];	//最大五つの報酬係数
}
