/*
 * Builds a per-renderer table describing a character model's skinned mesh parts by parsing each
 * renderer's name. Parts are split on underscores into a group tag, an item number and optional
 * hide markers. `Load` is the only way to get an instance. Every array is indexed by the position
 * of the renderer in `GetComponentsInChildren` order.
 */
using UnityEngine;

public class CharMeshInfo
{
	public int[] m_nItemNo;
	public int[] m_nItemGroup;
	public bool[] m_blnHidden;
	public string[] m_strMeshNames;

	public int m_nItemLength;
	public int m_nBodyHideIndex;
	public int m_nBodyShoulderHideIndex;
	
	private CharMeshInfo()
	{
	}
	
	/// <summary>
	/// Every name needs at least one underscore so that `flags[1]` exists. Group names are compared
	/// in lower case. Example: "X_Body_hide" gives group `HideBody`, item -1, hidden true, and
	/// `m_nBodyHideIndex` is set to that index.
	/// </summary>
	public static CharMeshInfo Load(GameObject obj)
	{
		CharMeshInfo oInfo = new CharMeshInfo();

		SkinnedMeshRenderer[] objItems = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		oInfo.m_nItemLength = objItems.Length;
		oInfo.m_nItemNo = new int[objItems.Length];
		oInfo.m_nItemGroup = new int[objItems.Length];
		oInfo.m_blnHidden = new bool[objItems.Length];
		oInfo.m_strMeshNames = new string[objItems.Length];
		
		int i = 0;
		foreach(SkinnedMeshRenderer item in objItems)
		{
			string[] flags = item.name.Split(new char[]{'_'});
			oInfo.m_blnHidden[i] = false;
			oInfo.m_strMeshNames[i] = item.name;
			
			//Body
			if(flags[1].ToLower() == "body")
			{
				// Body parts carry no item number, so it is set to -1.
				oInfo.m_nItemNo[i]=-1;
				oInfo.m_nItemGroup[i] = (int)EnumList.ItemGroup.Body;

				if(flags.Length>=3)
				{
					if(flags[2].ToLower() == "hide")
					{
						oInfo.m_nItemGroup[i]= (int)EnumList.ItemGroup.HideBody;
						// Both hide indexes stay 0 when no mesh carries the matching marker. If
						// several do, the last one wins.
						oInfo.m_nBodyHideIndex = i;
						oInfo.m_blnHidden[i] = true;
					}
					else if(flags[2].ToLower() == "hide2")
					{
						oInfo.m_nItemGroup[i]= (int)EnumList.ItemGroup.HideBody2;
						oInfo.m_nBodyShoulderHideIndex = i;
					}
					
				}
			}		
			//2_InnerUp..
			else if(flags[1].ToLower() == "innerup")
			{
				oInfo.m_nItemGroup[i]= (int)EnumList.ItemGroup.InnerUp;
				// Unlike the generic branch, this one does not check the length first. A name such
				// as "X_InnerUp" throws here, and a non-numeric third part makes `int.Parse`
				// throw.
				oInfo.m_nItemNo[i]=int.Parse(flags[2]);
			}
			//3_InnerDown..
			else if(flags[1].ToLower() == "innerdown")
			{
				oInfo.m_nItemGroup[i]= (int)EnumList.ItemGroup.InnerDown;
				oInfo.m_nItemNo[i]=int.Parse(flags[2]);
			}
			else if(flags.Length>=3)
			{
				// These -1 values remain when no group name matches `flags[1]`.
				oInfo.m_nItemNo[i]=-1;
				oInfo.m_nItemGroup[i]=-1;

				for(int j=0;j<(int)EnumList.ItemGroup.Max;j++)
				{
					string name;
					EnumList.ItemGroup enumItem = (EnumList.ItemGroup)j;
					// `Accessory` is compared against the literal "accessory" rather than its enum
					// text.
					if( enumItem == EnumList.ItemGroup.Accessory)
					{
						name = "accessory";
					}
					else
					{
						name = enumItem.ToString().ToLower();
					}

					if(name == flags[1].ToLower())
					{
						oInfo.m_nItemGroup[i]=j;
						oInfo.m_nItemNo[i]=int.Parse(flags[2]);
						break;
					}
				}
			}
			
			// The fourth part can hide any group. Example: "X_Accessory_12_hide" gives item 12,
			// hidden true.
			if(flags.Length>=4)
			{
				if(flags[3].ToLower()=="hide")
				{
					oInfo.m_blnHidden[i] = true;
				}
			}
			
			i++;
		}
		
		return oInfo;
	}
}
