/*
 * Holds one shop-list row: property number, street, grade and required level.
 */
using UnityEngine;

//------------------------------------------------------------------------
//
// 商店一覧用 データ.
//
public class ShopListData {

	public uint m_nIndex;					//物件番号
	public ushort m_nStreetNo;					//街番号
	public ushort m_nGrade;
	public uint m_nRequireLevel;					//求められるレベル
}
