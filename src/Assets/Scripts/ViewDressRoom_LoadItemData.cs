using System.Collections;

public partial class ViewDressRoom
{
	//? 탭(아이템 그룹) x 스타일 목록을 만든다.
	//? Dress/Audition : 가진 아이템, ShopSub : 상점 등급의 아이템.
	//? 7번(All) 줄은 New_or_Hot : Dress 에선 New, ShopSub 에선 Hot 아이템.
	void LoadItemData()
	{
		// DualStyle has no column of its own; its items enter both lists through the filter below.
		EnumList.StyleType[] styleTypes = { EnumList.StyleType.WorkStyle, EnumList.StyleType.ClubStyle };
		bool bShop = (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub);

		foreach (EnumList.StyleType styleType in styleTypes)
		{
			for (int nRow = 0; nRow < SCROLL_MAX; ++nRow)
			{
				EnumList.ItemGroup itemGroup = (EnumList.ItemGroup)nRow;
				if (EnumList.ItemGroup.Accessory_Necklace == itemGroup)
				{
					itemGroup = EnumList.ItemGroup.New_or_Hot;
				}

				//? 신발 탭은 신발 다음에 가방 (캐릭터 생성의 신발 탭처럼)
				EnumList.ItemGroup[] groups = (EnumList.ItemGroup.Shoes == itemGroup)
					? new EnumList.ItemGroup[] { EnumList.ItemGroup.Shoes, EnumList.ItemGroup.Bag }
					: new EnumList.ItemGroup[] { itemGroup };

				ArrayList items = new ArrayList();
				foreach (EnumList.ItemGroup group in groups)
				{
					ArrayList groupItems = new ArrayList();
					if (bShop)
					{
						Main.g_ItemDataTable.GetShopItems(group, styleType, g_ShopGrade, Main.MySaveData.m_nShopWeekCount, m_Gender, ref groupItems);
					}
					else
					{
						Main.MySaveData.GetMyItems(group, styleType, ref groupItems);
					}
					items.AddRange(groupItems);
				}

				// Indexed [row, style], with the column taken from the StyleType value.
				m_ItemLists[nRow, (int)styleType] = new ArrayList();
				foreach (ItemData data in items)
				{
					//? 옷(0..11)만, 스타일이 맞거나 듀얼 스타일
					if ((int)data.Group < ITEMGROUP_MAX
						&& (data.StyleType == styleType || data.StyleType == EnumList.StyleType.DualStyle))
					{
						m_ItemLists[nRow, (int)styleType].Add(data);
					}
				}
			}
		}
	}
}
