/*
 * Builds a dressable character from a Unity model and controls which clothing meshes are shown and
 * how they are textured. The constructor finds or instantiates the model, loads that gender's
 * CharMeshInfo into Main.g_MeshInfo the first time, and calls Init. Init disables every
 * SkinnedMeshRenderer, sets default face, hair and inner wear, and registers with
 * Main.g_CharacterAnimator. m_nCurItemIndex records the worn item ID per ItemGroup, with -1 for
 * none. Index-based lookups assume that renderer order from GetComponentsInChildren matches the
 * mesh info arrays entry for entry. ChangeItem removes conflicting groups, applies materials,
 * records the ID, then calls NonNude and toggles the body cover meshes.
 */
using UnityEngine;

public class Character 
{
	/// <summary>
	/// Worn item ID per ItemGroup, or -1 when empty. IDs may carry a 10000 offset, and several
	/// comparisons also test the value minus 10000.
	/// </summary>
	public int[] m_nCurItemIndex;
	/// <summary>
	/// Inner wear IDs supplied by SetItemList. They stay 0 until then, and SetInnerUpItem and
	/// SetInnerDownItem treat any value of 0 or below as none.
	/// </summary>
	public int m_nCurItemInnerUpIndex;
	public int m_nCurItemInnerDownIndex;
	public GameObject m_ObjCharacter = null;
	public EnumList.Gender m_Gender;
	/// <summary>
	/// Shared per-gender table taken from Main.g_MeshInfo. Every instance of the same gender uses
	/// the same object.
	/// </summary>
	private CharMeshInfo m_MeshInfo = null;

	public int BoyDefaultHairIdx = 201;
	public int GirlDefaultHairIdx = 101;
	public static int BoyDefaultInnerUpIdx = -1;
	public static int BoyDefaultInnerDownIdx = 401;
	
	public int BoyDefaultFaceIdx = 1;
	public int GirlDefaultFaceIdx = 51;
	public static int GirlDefaultInnerUpIdx = 301;
	public static int GirlDefaultInnerDownIdx = 302;

	/// <summary>
	/// True while the body-hide mesh is disabled because a worn item has IsBodyHide.
	/// BodyHideMeshActive keeps it as the inverse of that mesh's enabled state.
	/// </summary>
	private bool m_IsBodyHidden = false;
	private bool m_IsBodyShoulderHidden = false;

	private float[] m_HairColor = null;
	private float[] m_BodyColor = null;
	
	public Character(EnumList.Gender gender, bool bClone = false)
	{
        int nGenderIndex = (int)gender; 

		// A girl either reuses the scene object named "Girl" or clones it. A boy is always
		// instantiated from resources at the origin.
		if (gender == EnumList.Gender.Girl) 
		{
			if (bClone)
			{
				m_ObjCharacter = (GameObject)(GameObject.Instantiate(GameObject.Find("Girl")));
			}
			else
			{
				m_ObjCharacter = GameObject.Find("Girl");
			}
		}
		else
		{
			m_ObjCharacter = (GameObject)(GameObject.Instantiate(Resources.Load(MeshFileName.strResourcePath[nGenderIndex]), new Vector3(0, 0, 0), Quaternion.identity));
		}

        // The table is built from the first model created for each gender and reused afterwards.
        // Later models must therefore have the same renderer layout.
        if (Main.g_MeshInfo[(int)gender] == null)
			Main.g_MeshInfo[(int)gender] = CharMeshInfo.Load(m_ObjCharacter);

		if (gender == EnumList.Gender.Girl)
		{
			m_MeshInfo = Main.g_MeshInfo[(int)EnumList.Gender.Girl];
		}
		else
		{
			m_MeshInfo = Main.g_MeshInfo[(int)EnumList.Gender.Boy];
		}

		// One slot per ItemGroup. This must exist before Init, because InitBody writes into it.
		m_nCurItemIndex = new int[(int)EnumList.ItemGroup.Max];
		
		m_HairColor = new float[3];
		m_BodyColor = new float[3];

		m_IsBodyHidden = false;
		m_IsBodyShoulderHidden = false;

		Init(gender);

	}

	~Character()
	{

	}

	public void Init(EnumList.Gender gender)
	{
		m_Gender = gender;

		m_MeshInfo = Main.g_MeshInfo[(int)gender];

		InitBody();
		
		// Hides everything first, so that only the meshes SetUndress enables become visible.
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer mesh in itemList)
		{
			mesh.enabled = false;
		}
		
		SetUndress();

		// addCharacter ignores a character that is already registered, so calling Init again does
		// not register it twice.
		Main.g_CharacterAnimator.addCharacter(this);
	}

	/// <summary>
	/// Resets every group to -1 except four cases. Face and hair get the gender defaults, for
	/// example boy face 1 and hair 201. InnerUp and InnerDown copy the stored inner IDs. Hair and
	/// body colour become 1.
	/// </summary>
	public void InitBody()
	{
		for(int i = 0; i < (int)EnumList.ItemGroup.Max; i++)
		{
			m_nCurItemIndex[i] = -1;
			
			if (i == (int)EnumList.ItemGroup.Face)
			{
				if (m_Gender == EnumList.Gender.Boy)
				{
					m_nCurItemIndex[i] = BoyDefaultFaceIdx;
				}
				else if(m_Gender == EnumList.Gender.Girl)
				{
					m_nCurItemIndex[i] = GirlDefaultFaceIdx;
				}
				
				continue;
			}
			else if (i == (int)EnumList.ItemGroup.Hair)
			{
				if (m_Gender == EnumList.Gender.Boy)
				{
					m_nCurItemIndex[i] = BoyDefaultHairIdx;
				}
				else if(m_Gender == EnumList.Gender.Girl)
				{
					m_nCurItemIndex[i] = GirlDefaultHairIdx;
				}
				
				continue;
			}
			else if (i == (int)EnumList.ItemGroup.InnerUp)
			{
				m_nCurItemIndex[i] = m_nCurItemInnerUpIndex;
			}
			else if (i == (int)EnumList.ItemGroup.InnerDown)
			{
				m_nCurItemIndex[i] = m_nCurItemInnerDownIndex;
			}
			
			// This test is a separate if, not part of the chain above. The inner wear branches
			// fall through to it but do not match it.
			if (i == (int)EnumList.ItemGroup.HairColor || i == (int)EnumList.ItemGroup.BodyColor)
			{
				m_nCurItemIndex[i] = 1;
			}
		}
	}
	
	/// <summary>
	/// Entry i of the mesh info addresses renderer i. Body meshes get a fresh body material. The
	/// matching hair and face meshes get a material named from the prefix, the ID and the suffix;
	/// for example, hair 201 loads prefix + "hair_201" + suffix. Inner wear is delegated to
	/// SetInnerUpItem and SetInnerDownItem.
	/// </summary>
	public void SetUndress()
	{
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		for(int i = 0; i < m_MeshInfo.m_nItemLength; i++)
		{			
			if (m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.Body || 
			    m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.HideBody || 
			    m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.HideBody2)
			{
				itemList[i].enabled = true;
				itemList[i].material = (Material)Object.Instantiate(
				    Resources.Load(MeshFileName.strResourceMaterialPath[(int)m_Gender]+"/"+MeshFileName.strResourceMaterialNamePrefix[(int)m_Gender]+"body"+MeshFileName.strResourceMaterialNameSuffix)); 

				ChangeMaterialShader(itemList[i].material);				
			}
			else if(	m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.InnerUp && 
			        m_nCurItemIndex[(int)EnumList.ItemGroup.InnerUp] == m_MeshInfo.m_nItemNo[i])
			{
				// SetInnerUpItem runs its own search over all entries. This branch only triggers
				// it when the currently recorded inner ID has a mesh.
				SetInnerUpItem();
			}
			else if(	m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.InnerDown && 
			        m_nCurItemIndex[(int)EnumList.ItemGroup.InnerDown] == m_MeshInfo.m_nItemNo[i])
			{
				SetInnerDownItem();
			}
			else if(	m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.Hair && 
			        m_nCurItemIndex[(int)EnumList.ItemGroup.Hair] == m_MeshInfo.m_nItemNo[i])
			{
				itemList[i].enabled = true;
				itemList[i].material = (Material)Object.Instantiate(
				    Resources.Load(	MeshFileName.strResourceMaterialPath[(int)m_Gender] + "/" + 
					               MeshFileName.strResourceMaterialNamePrefix[(int)m_Gender] + 
					               "hair_" + m_nCurItemIndex[(int)EnumList.ItemGroup.Hair] + MeshFileName.strResourceMaterialNameSuffix));
				
				ChangeMaterialShader(itemList[i].material);
			}
			else if(	m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.Face && 
			        m_nCurItemIndex[(int)EnumList.ItemGroup.Face] == m_MeshInfo.m_nItemNo[i])
			{
				itemList[i].enabled = true;
				itemList[i].material = (Material)Object.Instantiate(
				    Resources.Load(	MeshFileName.strResourceMaterialPath[(int)m_Gender] + "/" + 
					               MeshFileName.strResourceMaterialNamePrefix[(int)m_Gender] + 
					               "face_" + m_nCurItemIndex[(int)EnumList.ItemGroup.Face] + MeshFileName.strResourceMaterialNameSuffix));
				
				ChangeMaterialShader(itemList[i].material);
			}
		}
	}
	
	/// <summary>
	/// Reads the saved wear data, not m_nCurItemIndex. With both bounds at -1, it is true when the
	/// group has any saved item. Otherwise the ID, or the ID minus 10000, must lie in the inclusive
	/// range; for example, a saved 12350 with bounds 2300..2399 gives 2350, so the result is true.
	/// </summary>
	public bool IsWearedItem(EnumList.ItemGroup itemGroup, int nBoundMin = -1, int nBoundMax = -1)
	{
		if (nBoundMin == -1 && nBoundMax == -1)
		{
			if (Main.MySaveData.m_nWearItemIndex[(int)itemGroup] != -1 )
			{
				return true;
			}
		}
		else 
		{
			int nItemIndex = Main.MySaveData.m_nWearItemIndex[(int)itemGroup];
		
			if ((nBoundMin <= nItemIndex && nItemIndex <= nBoundMax) || 
			    (nBoundMin <= (nItemIndex-10000) && (nItemIndex-10000) <= nBoundMax))
			{
				return true;
			}
		}
		return false;
	}

	public void SetVisibleWearItem(EnumList.ItemGroup itemGroup, bool bVisible)
	{
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int j = 0; j < m_MeshInfo.m_nItemLength; j++) 
		{
			// Skips mesh info entries that have no renderer at that index.
			if (j < itemList.Length)
			{       
				if (m_MeshInfo.m_nItemGroup[j] == (int)itemGroup)
				{			
					if ( (m_MeshInfo.m_nItemNo[j] == m_nCurItemIndex[(int)itemGroup]) || 
					     m_MeshInfo.m_nItemNo[j] == (m_nCurItemIndex[(int)itemGroup] - 10000))
					{				
						itemList[j].enabled = bVisible;
					}
				}
			}
		}
	}


	/// <summary>
	/// Does nothing for an empty group or a colour group. Groups from Accessory through LeftHandA
	/// share the Accessory meshes, so only entries numbered nItemID, or nItemID minus 10000, are
	/// hidden; when nItemID is -1, all of them are. For other groups, blnOnlyHide hides only
	/// entries flagged m_blnHidden and keeps the recorded ID. Without it, the whole group is hidden
	/// and cleared.
	/// </summary>
	public void UndressItem(EnumList.ItemGroup itemGroup, bool blnOnlyHide = false, int nItemID = -1)
	{
		if (m_nCurItemIndex[(int)itemGroup] == -1 ||
		    itemGroup == EnumList.ItemGroup.BodyColor || 
		    itemGroup == EnumList.ItemGroup.HairColor)
		{
			return;
		}

		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		EnumList.ItemGroup uniGroup = itemGroup;
			
		if((int)EnumList.ItemGroup.Accessory <= (int)itemGroup && (int)itemGroup <= (int)EnumList.ItemGroup.LeftHandA)
		{
			uniGroup = EnumList.ItemGroup.Accessory;
		}

		
		for(int i = 0; i < m_MeshInfo.m_nItemLength; i++)
		{
			if (m_MeshInfo.m_nItemGroup[i] == (int)uniGroup)
			{
				if(uniGroup == EnumList.ItemGroup.Accessory)
				{
					if(nItemID == -1 || m_MeshInfo.m_nItemNo[i] == nItemID || m_MeshInfo.m_nItemNo[i] == nItemID - 10000)
					{				
						itemList[i].enabled = false;
						// Clears the slot of the specific accessory group passed in, not the
						// shared Accessory slot.
						m_nCurItemIndex[(int)itemGroup] = -1;
					} 
				}
				else
				{
					if (!blnOnlyHide || ( blnOnlyHide == true && m_MeshInfo.m_blnHidden[i] == true ))
					{				
						itemList[i].enabled = false;

						if(!blnOnlyHide)
						{
							m_nCurItemIndex[(int)itemGroup] = -1;
						}
					} 

				}
			}
		}

		// After a onepiece or bottoms is removed, the body-hide mesh comes back only if neither
		// remaining item in those groups has IsBodyHide. nTempItemData is reused, and each flag is
		// read right after its own lookup.
		if(m_IsBodyHidden)
		{
			if(itemGroup == EnumList.ItemGroup.Onepiece || itemGroup == EnumList.ItemGroup.Bottoms)
			{
				ItemData nTempItemData = new ItemData();
				bool bIsEqualedOnepieceBodyHide = false;
				bool bIsEqualedBottomsBodyHide = false;

				if(m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece] != -1)
				{
					Main.g_ItemDataTable.LookupData(m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece],ref nTempItemData);
					
					bIsEqualedOnepieceBodyHide = nTempItemData.IsBodyHide;
				}

				if(m_nCurItemIndex[(int)EnumList.ItemGroup.Bottoms] != -1)
				{
					Main.g_ItemDataTable.LookupData(m_nCurItemIndex[(int)EnumList.ItemGroup.Bottoms],ref nTempItemData);

					bIsEqualedBottomsBodyHide = nTempItemData.IsBodyHide;
				}

				if(bIsEqualedOnepieceBodyHide == false && bIsEqualedBottomsBodyHide == false)
				{
					BodyHideMeshActive(true);
				}
			}
		}
		
		// The same rule for the shoulder cover mesh, checked against the remaining onepiece, top
		// and jacket.
		if(m_IsBodyShoulderHidden)
		{
			if(itemGroup == EnumList.ItemGroup.Onepiece || itemGroup == EnumList.ItemGroup.Top || itemGroup == EnumList.ItemGroup.Jacket)
			{
				ItemData nTempItemData = new ItemData();
				bool bIsEqualedOnepieceBodyHide = false;
				bool bIsEqualedTopBodyHide = false;
				bool bIsEqualedJacketBodyHide = false;

				if(m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece] != -1)
				{
					Main.g_ItemDataTable.LookupData(m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece],ref nTempItemData);
					
					bIsEqualedOnepieceBodyHide = nTempItemData.IsBodyShoulderHide;
				}

				if(m_nCurItemIndex[(int)EnumList.ItemGroup.Top] != -1)
				{
					Main.g_ItemDataTable.LookupData(m_nCurItemIndex[(int)EnumList.ItemGroup.Top],ref nTempItemData);

					bIsEqualedTopBodyHide = nTempItemData.IsBodyShoulderHide;
				}
			
				if(m_nCurItemIndex[(int)EnumList.ItemGroup.Jacket] != -1)
				{
					Main.g_ItemDataTable.LookupData(m_nCurItemIndex[(int)EnumList.ItemGroup.Jacket],ref nTempItemData);
					
					bIsEqualedJacketBodyHide = nTempItemData.IsBodyShoulderHide;
				}

				if(bIsEqualedOnepieceBodyHide == false && bIsEqualedTopBodyHide == false && bIsEqualedJacketBodyHide == false)
				{
					BodyShoulderHideMeshActive(true);
				}
			}
		}
	}

	/// <summary>
	/// The early return makes repeated calls harmless. For example, if m_IsBodyHidden is false, a
	/// call with true returns at once. A call with false disables the mesh and sets m_IsBodyHidden
	/// to true.
	/// </summary>
	public void BodyHideMeshActive(bool IsShow)
	{
		if(IsShow != m_IsBodyHidden)
		{
			return;
		}
		
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		itemList[m_MeshInfo.m_nBodyHideIndex].enabled = IsShow;
		
		m_IsBodyHidden = !IsShow;
	}

	public void BodyShoulderHideMeshActive(bool IsShow)
	{
		if(IsShow != m_IsBodyShoulderHidden)
		{
			return;
		}

		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		itemList[m_MeshInfo.m_nBodyShoulderHideIndex].enabled = IsShow;

		m_IsBodyShoulderHidden = !IsShow;
	}

	/// <summary>
	/// Re-enables the first entry named MeshID + "_hide" that is flagged hidden, then stops.
	/// </summary>
	public void RestoreItem(int itemNo)
	{
		ItemData data = new ItemData();
		Main.g_ItemDataTable.LookupData(itemNo,ref data);
		
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();

		for(int i = 0; i < m_MeshInfo.m_nItemLength; i++)
		{				
			if (m_MeshInfo.m_strMeshNames[i] == data.MeshID + "_hide" && m_MeshInfo.m_blnHidden[i] == true)
			{								
				itemList[i].enabled = true;
				return;
			} 
		}
	}
	
	/// <summary>
	/// Records the inner ID only when a matching mesh exists. The material comes from the item's
	/// TextureID, and the loop stops at the first match.
	/// </summary>
	public void SetInnerUpItem()
	{		
		if(m_nCurItemInnerUpIndex <= 0)
		{
			return;
		}
		
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		for(int i = 0; i < m_MeshInfo.m_nItemLength; i++)
		{				
			if (m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.InnerUp && m_MeshInfo.m_nItemNo[i] == m_nCurItemInnerUpIndex)
			{
				m_nCurItemIndex[(int)EnumList.ItemGroup.InnerUp] = m_nCurItemInnerUpIndex;
				
				itemList[i].enabled = true;
				
				ItemData data = new ItemData();
				Main.g_ItemDataTable.LookupData(m_nCurItemIndex[(int)EnumList.ItemGroup.InnerUp],ref data);
				
				itemList[i].material = (Material)Object.Instantiate(Resources.Load(MeshFileName.strResourceMaterialPath[(int)m_Gender] + "/" + data.TextureID));
				ChangeMaterialShader(itemList[i].material);
								
				break;
			}
		}
	}

	public void SetInnerDownItem()
	{		
		if(m_nCurItemInnerDownIndex <= 0)
		{
			return;
		}
		
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		// Unlike SetInnerUpItem, this loop has no break, so every matching entry is processed.
		for(int i = 0; i < m_MeshInfo.m_nItemLength; i++)
		{
			if (m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.InnerDown && m_MeshInfo.m_nItemNo[i] == m_nCurItemInnerDownIndex)
			{
				m_nCurItemIndex[(int)EnumList.ItemGroup.InnerDown] = m_nCurItemInnerDownIndex;
				
				itemList[i].enabled = true;
				
				ItemData data = new ItemData();
				Main.g_ItemDataTable.LookupData(m_nCurItemIndex[(int)EnumList.ItemGroup.InnerDown],ref data);
				
				itemList[i].material = (Material)Object.Instantiate(Resources.Load(MeshFileName.strResourceMaterialPath[(int)m_Gender] + "/" + data.TextureID));
				ChangeMaterialShader(itemList[i].material);
			}
		}
	}


	/// <summary>
	/// Shows both cover meshes, then undresses each group whose enum value is below InnerUp, which
	/// relies on the enum order. NonNude then puts inner wear back.
	/// </summary>
	public void AllUndress()
	{		
		BodyHideMeshActive(true);
		BodyShoulderHideMeshActive(true);

		for(int i = 0; i < (int)EnumList.ItemGroup.InnerUp; ++i)
			UndressItem((EnumList.ItemGroup)i,false);
		
		NonNude();
	}

	/// <summary>
	/// Without a jacket, it restores the "_hide" mesh of the top or, failing that, the onepiece.
	/// With a jacket, it hides only the flagged parts of the top and onepiece and keeps their IDs.
	/// Inner up is applied when there is no top and no onepiece, and inner down when there are no
	/// bottoms and no onepiece.
	/// </summary>
	public void NonNude()
	{	
		if(m_nCurItemIndex[(int)EnumList.ItemGroup.Jacket] == -1)
		{
			if(m_nCurItemIndex[(int)EnumList.ItemGroup.Top] != -1)
			{
				RestoreItem(m_nCurItemIndex[(int)EnumList.ItemGroup.Top]);
			}
			else if(m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece] != -1)
			{
				RestoreItem(m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece]);
			}
		}
		else
		{
			if(m_nCurItemIndex[(int)EnumList.ItemGroup.Top] != -1)
			{
				UndressItem(EnumList.ItemGroup.Top, true);
			}
			
			if(m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece] != -1)
			{
				UndressItem(EnumList.ItemGroup.Onepiece, true);
			}
		}

		if(m_nCurItemIndex[(int)EnumList.ItemGroup.Top] == -1 && 
		   m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece] == -1)
		{
			SetInnerUpItem();
		}

		if(m_nCurItemIndex[(int)EnumList.ItemGroup.Bottoms] == -1 && 
		   m_nCurItemIndex[(int)EnumList.ItemGroup.Onepiece] == -1)
		{
			SetInnerDownItem();
		}
	}

	/// <summary>
	/// Checks every slot, including the colour slots, so a colour index equal to nIndex also
	/// returns true.
	/// </summary>
	public bool HasItem(int nIndex)
	{
		foreach(int index in m_nCurItemIndex)
		{
			if(nIndex == index)
				return true;
		}
		
		return false;
	}

	public int GetItemIndex(EnumList.ItemGroup nGroup)
	{
		return m_nCurItemIndex[(int)nGroup];
	}
	
	/// <summary>
	/// The steps run in this order. First it removes the current item of the same group, passing
	/// its ID so that only that accessory goes. Next it clears the groups that conflict. Then it
	/// textures renderers by mesh name, records the ID only if one was textured, calls NonNude, and
	/// finally hides the cover meshes. It returns false when no name matched or TextureID is null.
	/// </summary>
	public bool ChangeItem(ItemData itemData)
	{
		bool blnApplied = false;
		EnumList.ItemGroup group = itemData.Group;

		UndressItem(group, false, m_nCurItemIndex[(int)group]);
			
		switch(group)
		{	
		case EnumList.ItemGroup.Top:
			UndressItem(EnumList.ItemGroup.InnerUp, false);
			UndressItem(EnumList.ItemGroup.Onepiece, false);
			// Tops with IDs 2300–2399, or those plus 10000, also remove the jacket; for example,
			// 12310 minus 10000 gives 2310. The Jacket case applies the reverse rule.
			if((2300 <= itemData.ID && itemData.ID < 2400) || (2300 <= itemData.ID - 10000 && itemData.ID - 10000 < 2400))
				UndressItem(EnumList.ItemGroup.Jacket, false);
			break;
		case EnumList.ItemGroup.Onepiece:
			UndressItem(EnumList.ItemGroup.InnerUp, false);
			UndressItem(EnumList.ItemGroup.InnerDown, false);
			UndressItem(EnumList.ItemGroup.Top, false);
			UndressItem(EnumList.ItemGroup.Bottoms, false);
			break;
		case EnumList.ItemGroup.Jacket:
			// A jacket only hides the flagged parts of a onepiece and keeps it recorded.
			UndressItem(EnumList.ItemGroup.Onepiece, true);
			int nTop = m_nCurItemIndex[(int)EnumList.ItemGroup.Top];
			if((2300 <= nTop && nTop < 2400) || (2300 <= nTop - 10000 && nTop - 10000 < 2400))
				UndressItem(EnumList.ItemGroup.Top, false);
			else 
				UndressItem(EnumList.ItemGroup.Top, true);
			break;
		case EnumList.ItemGroup.Bottoms:
			UndressItem(EnumList.ItemGroup.InnerDown, false);
			UndressItem(EnumList.ItemGroup.Onepiece, false);
			break;
		// Colour items return before any mesh work and before NonNude.
		case EnumList.ItemGroup.BodyColor:
			SetBodyColor(itemData.ID);
			return true;
		case EnumList.ItemGroup.HairColor:
			SetHairColor(itemData.ID);
			return true;
		default:
			break;
		}
		
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach(SkinnedMeshRenderer item in itemList)
		{
			// Both the base mesh and its "_hide" variant receive the new material.
			if( item.name == itemData.MeshID ||item.name == itemData.MeshID + "_hide" )
			{
				if(itemData.TextureID != null) 
				{																									
					// Meshes with two material slots get both textures, each tinted with the item
					// colour.
					if(itemData.TextureHiddenID != null && item.materials.Length >= 2)
					{
						Material[] materials = new Material[2];
						
						materials[0] = (Material)Object.Instantiate(Resources.Load(MeshFileName.strResourceMaterialPath[(int)m_Gender] + "/" + itemData.TextureID));
						materials[0].color = new Color(itemData.GetColor(0), itemData.GetColor(1), itemData.GetColor(2));

						materials[1] = (Material)Object.Instantiate(Resources.Load(MeshFileName.strResourceMaterialPath[(int)m_Gender] + "/" + itemData.TextureHiddenID));
						materials[1].color = new Color(itemData.GetColor(0), itemData.GetColor(1), itemData.GetColor(2));
						
						ChangeMaterialShader(materials[0]);
						ChangeMaterialShader(materials[1]);
						
						item.materials = materials;
					}
					else
					{
						item.material = (Material)Object.Instantiate(Resources.Load(MeshFileName.strResourceMaterialPath[(int)m_Gender] + "/" + itemData.TextureID));
						item.material.color = new Color(itemData.GetColor(0), itemData.GetColor(1), itemData.GetColor(2));
						
						ChangeMaterialShader(item.material);
					}
					
					// A newly loaded hair material has the item tint, so the current hair colour
					// is applied again.
					if(itemData.Group == EnumList.ItemGroup.Hair)
					{
						SetHairColor(m_nCurItemIndex[(int)EnumList.ItemGroup.HairColor]);
					}
					
					item.enabled = blnApplied = true;
				}
			}
		}	
		
		
		if(blnApplied)
		{
			m_nCurItemIndex[(int)group] = itemData.ID;
		}

		NonNude();
	   
		// The cover meshes are hidden only after NonNude has settled the inner wear.
		if(blnApplied == true && m_IsBodyHidden == false && itemData.IsBodyHide == true)
		{
			BodyHideMeshActive(false);
		}
		
		if(blnApplied == true && m_IsBodyShoulderHidden == false && itemData.IsBodyShoulderHide == true)
		{
			BodyShoulderHideMeshActive(false);
		}

		return blnApplied;
	}
	
	/// <summary>
	/// The inner IDs are set before any ChangeItem call, so that NonNude inside ChangeItem uses
	/// them. The array index is the group. ChangeItem runs in array order, so a later group can
	/// undress one applied earlier.
	/// </summary>
	public void SetItemList(int[] indexes, int innerUpIndex = -1, int innerDownIndex = -1)
	{		
		m_nCurItemInnerUpIndex = innerUpIndex;
		m_nCurItemInnerDownIndex = innerDownIndex;
		
		ItemData itemData = new ItemData();
		
		for (int i = 0; i < indexes.Length; i++)
		{
			if (i == (int)EnumList.ItemGroup.HairColor)
			{
				SetHairColor(indexes[i]);   	   	
			}
			else if (indexes[i] != -1)
			{			
				Main.g_ItemDataTable.LookupData(indexes[i],ref itemData);
				ChangeItem(itemData);
			}
		}
		
		itemData = null;
	}
	
	/// <summary>
	/// Tints the material of every Hair entry, whether or not it is enabled. The index and the
	/// stored RGB are saved only if at least one hair entry exists.
	/// </summary>
	public void SetHairColor(int hairIndex)
	{		
		if(hairIndex == -1)
		{
			return;
		}
		
		HairColorData data = new HairColorData();
		Main.g_HairColorDataTable.LookupData(hairIndex,ref data);
		
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		for(int i = 0; i < m_MeshInfo.m_nItemLength; i++)
		{
			if(m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.Hair)
			{
				itemList[i].material.color = new Color(data.GetColor(0), data.GetColor(1), data.GetColor(2));
				
				m_nCurItemIndex[(int)EnumList.ItemGroup.HairColor] = hairIndex;

				m_HairColor[0] = data.GetColor(0); 
				m_HairColor[1] = data.GetColor(1);
				m_HairColor[2] = data.GetColor(2); 
			}
		}
	}
	
	/// <summary>
	/// Takes the colour from the item table rather than the hair colour table. It tints every body,
	/// HideBody and HideBody2 entry.
	/// </summary>
	public void SetBodyColor(int itemIndex)
	{		
		if(itemIndex == -1)
		{
			return;
		}

		ItemData data = new ItemData();
		Main.g_ItemDataTable.LookupData(itemIndex,ref data);
		
		SkinnedMeshRenderer[] itemList = m_ObjCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		for(int i = 0; i < m_MeshInfo.m_nItemLength; i++)
		{
			if(m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.Body || 
			   m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.HideBody || 
			   m_MeshInfo.m_nItemGroup[i] == (int)EnumList.ItemGroup.HideBody2)
			{
				itemList[i].material.color = new Color(data.GetColor(0), data.GetColor(1), data.GetColor(2));
				
				m_nCurItemIndex[(int)EnumList.ItemGroup.BodyColor] = itemIndex;

				m_BodyColor[0] = data.GetColor(0); 
				m_BodyColor[1] = data.GetColor(1);
				m_BodyColor[2] = data.GetColor(2); 
			}
		}
	}

	/// <summary>
	/// True only when both inner wear slots are empty and shoes are worn.
	/// </summary>
	public bool CheckStreetOut()
	{
		if(	m_nCurItemIndex[(int)EnumList.ItemGroup.InnerUp] == -1 &&
		   	m_nCurItemIndex[(int)EnumList.ItemGroup.InnerDown] == -1 &&
		   	m_nCurItemIndex[(int)EnumList.ItemGroup.Shoes] != -1)
		{
			return true;
		}
		
		return false;
	}

	private void ChangeMaterialShader(Material mat)
	{
	}
}
