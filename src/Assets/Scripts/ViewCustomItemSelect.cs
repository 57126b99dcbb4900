/*
 * Builds and drives a scrollable list of the player's New_or_Hot items for dressing the character.
 * Start fills the list once through CreateScrollListTabs, which pairs item slots two to a list
 * row, then marks slots through RefreshItemList. Each slot is a radio button carrying its item
 * index; tapping it dresses or undresses that item, saves and refreshes the marks, and
 * UndressButton strips everything the same way. A slot's selection mark is shown or parked by
 * shifting it INVISIBLE_POS along z rather than being toggled.
 */
using UnityEngine;
using System;

public class ViewCustomItemSelect : MonoBehaviour
{
    /// <summary>
    /// z offset used to park selection marks; the 0.9 factor in RefreshItemList tells a parked mark
    /// from one at its normal depth, allowing for small offsets.
    /// </summary>
    public static float INVISIBLE_POS = 10000.0f;

    string g_strItemSlotPrefab = "Prefabs/ItemSlot";
    public EnumList.ItemGroup g_CurDressGroupTab;

    public GameObject g_ItemSlotsTypePrefabWork;
    public GameObject g_ItemSlotsTypePrefabClub;
    public GameObject g_ItemSlotsTypePrefabDual;

    public GameObject g_ItemSlotSelect;

    /// <summary>
    /// Vertical offset of the second slot in a row, measured from the first.
    /// </summary>
    public float g_fItemSlotSpacingHeight = -173.0f;

    public GameObject IconObjectDefaultPositionPrefabs;

    public SpriteText Text_ItemName;
    public UIButton Button_Dress_Undress;

    EnumList.Gender m_Gender;    
    public UIScrollList ScrollList;

    void Start()
    {
        m_Gender = Main.g_Gender;

        CreateScrollListTabs();

        RefreshItemList(EnumList.ItemGroup.New_or_Hot);
        g_CurDressGroupTab = EnumList.ItemGroup.New_or_Hot;
    }
    
    void OnEnable()
    {
    }
    public void OnDestroy()
    {
    }
    
    
    // Update is called once per frame
    public void Update()
    {
    }

	public void Process() {
	}

    void RefreshItemList(EnumList.ItemGroup itemGroup)
    {
        if (null != ScrollList)
        {
            // Every slot button, including inactive ones; each button's data holds the item index
            // stored by CreateScrollListTabs.
            UIRadioBtn[] radioBtns = ScrollList.GetComponentsInChildren<UIRadioBtn>(true);

            foreach (UIRadioBtn tempBtn in radioBtns)
            {
                GameObject obSelectMark = tempBtn.transform.FindChild("Select_Mark").gameObject;
                // Marks are shown for items where the character's HasItem is true. The z checks
                // stop a shift from being applied twice, so repeated refreshes leave each mark
                // either parked or in place.
                if (Main.g_MyCharacter.HasItem((int)tempBtn.Data))
                {
                    if (obSelectMark.transform.position.z > ViewCustomItemSelect.INVISIBLE_POS * 0.9f)
                    {
                        obSelectMark.transform.Translate(new Vector3(0, 0, -ViewCustomItemSelect.INVISIBLE_POS));
                    }
                }
                else
                {
                    if (obSelectMark.transform.position.z < ViewCustomItemSelect.INVISIBLE_POS * 0.9f)
                    {
                        obSelectMark.transform.Translate(new Vector3(0, 0, ViewCustomItemSelect.INVISIBLE_POS));
                    }
                }
            }
        }

    }

    void CreateScrollListTabs()
    {
        Main.MySaveData.SortMyItemList();


        EnumList.ItemGroup itemGroup = EnumList.ItemGroup.New_or_Hot;

        int nMyItemGroupCount = 0;
        int nMyItemGroupCount_Bag = 0;
        nMyItemGroupCount_Bag = nMyItemGroupCount = Main.MySaveData.GetMyItemGroupCountFromStyleType(itemGroup, EnumList.StyleType.Max, -1);

        ItemData itemData = new ItemData();

        GameObject ob = null;
		
        GameObject oc = new GameObject("ItemSlotContainer");
        oc.transform.localPosition = new Vector3(0.0f, 85.0f, 0.0f);
        UIListItemContainer itemContainer = oc.AddComponent<UIListItemContainer>();
		
        int NoSlotOddCount = 0;
		
        for (int nIndex = 0; nIndex < nMyItemGroupCount; ++nIndex)
        {            
            int nMyItemIndex = 0;

            if (EnumList.ItemGroup.Shoes == itemGroup && nIndex >= nMyItemGroupCount_Bag)
            {
                nMyItemIndex = Main.MySaveData.GetMyItemIndexFromOrderIndex(nIndex - nMyItemGroupCount_Bag, (EnumList.ItemGroup.Bag), EnumList.StyleType.Max);
            }
            else
            {
                nMyItemIndex = Main.MySaveData.GetMyItemIndexFromOrderIndex(nIndex, itemGroup, EnumList.StyleType.Max);
            }

            Main.g_ItemDataTable.LookupData(
                nMyItemIndex,
                ref itemData);

            // Entries with no mesh are skipped without advancing NoSlotOddCount, so the
            // two-per-row pairing stays contiguous.
            if (null == itemData.MeshID)
                continue;

            GameObject objSlot = Instantiate(Resources.Load(g_strItemSlotPrefab)) as GameObject;
            objSlot.name = itemData.ID.ToString();
            
            UnityEngine.Object resObjIcon = Resources.Load("Prefabs/ItemSlotIcons/" + itemData.ID);
            if (null != resObjIcon)
            {
                GameObject objIcon = Instantiate(resObjIcon) as GameObject;
                objIcon.transform.parent = objSlot.transform;
            }

            // The mark takes the template's offset relative to the slot, is set to z -0.01, then
            // parked by INVISIBLE_POS until RefreshItemList brings it back.
            GameObject SelectMark = Instantiate(g_ItemSlotSelect) as GameObject;
            SelectMark.name = "Select_Mark";
            SelectMark.transform.parent = objSlot.transform;
            SelectMark.transform.localPosition = new Vector3(objSlot.transform.localPosition.x + g_ItemSlotSelect.transform.localPosition.x, objSlot.transform.localPosition.y + g_ItemSlotSelect.transform.localPosition.y, objSlot.transform.localPosition.z + g_ItemSlotSelect.transform.localPosition.z);
            SelectMark.transform.localPosition = new Vector3(SelectMark.transform.localPosition.x, SelectMark.transform.localPosition.y, -0.01f);
            SelectMark.transform.Translate(new Vector3(0, 0, INVISIBLE_POS));

            GameObject item = null;
            // The style badge prefab is chosen by the item's style type and labelled with its
            // style value.
            if (EnumList.StyleType.ClubStyle == itemData.StyleType)
            {
                item = Instantiate(g_ItemSlotsTypePrefabClub) as GameObject;
            }
            else if (EnumList.StyleType.WorkStyle == itemData.StyleType)
            {
                item = Instantiate(g_ItemSlotsTypePrefabWork) as GameObject;
            }
            else if (EnumList.StyleType.DualStyle == itemData.StyleType)
            {
                item = Instantiate(g_ItemSlotsTypePrefabDual) as GameObject;
            }

            UIListItem li = item.GetComponent("UIListItem") as UIListItem;
            li.Text = itemData.StyleValue.ToString();
            item.transform.parent = objSlot.transform;
            
            UIRadioBtn selectButton = objSlot.GetComponent("UIRadioBtn") as UIRadioBtn;
            // Top and Head share the Head radio group, so selecting one clears the other; other
            // items are grouped by their own item group.
            if (EnumList.ItemGroup.Top == itemData.Group || EnumList.ItemGroup.Head == itemData.Group)
            {
                selectButton.SetGroup((int)EnumList.ItemGroup.Head);
            }
            else
            {
                selectButton.SetGroup((int)itemData.Group);
            }
            // The item index stored here is what ItemSlotSelectInput and RefreshItemList read
            // back.
            selectButton.data = nMyItemIndex;
            selectButton.AddInputDelegate(ItemSlotSelectInput);

			// Even-numbered slots open a new row object named ItemSlot0, ItemSlot1 and so on,
			// which is added to the scroll list. Odd ones hang under the previous slot,
			// g_fItemSlotSpacingHeight (default -173) lower, and copy its active state. E.g. slots
			// 0 and 1 share ItemSlot0, and slot 2 starts ItemSlot1.
			if(NoSlotOddCount%2 == 0)
			{
				oc = new GameObject("ItemSlot" + (NoSlotOddCount/2).ToString());
				ob = objSlot;
				objSlot.transform.localPosition = Vector3.zero;
				itemContainer = oc.AddComponent<UIListItemContainer>();
			}
			else
			{
				objSlot.transform.parent = ob.transform;
				objSlot.transform.position = new Vector3(ob.transform.position.x, ob.transform.position.y+ g_fItemSlotSpacingHeight, ob.transform.position.z);
				objSlot.SetActiveRecursively(ob.active);
			}

			itemContainer.MakeChild(objSlot);

			if(NoSlotOddCount%2 == 0)
			{
            	ScrollList.AddItem(oc);
			}

			++NoSlotOddCount;
        }
    }

    void ItemSlotSelectInput(ref POINTER_INFO ptr)
    {
        // Only taps change the outfit, but every input event still ends in a refresh of the marks.
        if (POINTER_INFO.INPUT_EVENT.TAP == ptr.evt)
        {
            AudioManager.Play(EffectIndex.Index.ListItemSelect);
            UIRadioBtn radioBtn = ptr.targetObj as UIRadioBtn;
            ItemData itemData = new ItemData();
            Main.g_ItemDataTable.LookupData((int)radioBtn.data, ref itemData);

        
            ptr.evt = POINTER_INFO.INPUT_EVENT.MOVE_OFF;
            // A selected button has its item's group taken off and NonNude applied; an unselected
            // one has its item put on. Value is flipped afterwards and the result is saved.
            if (radioBtn.Value)
            {
                Main.g_MyCharacter.UndressItem(itemData.Group);
                Main.g_MyCharacter.NonNude();
            }
            else
            {
                Main.g_MyCharacter.ChangeItem(itemData);
            }

            radioBtn.Value = !radioBtn.Value;

            Text_ItemName.Text = Main.g_StringDataTable.GetItemName(itemData.ID);

            Main.MySaveData.SaveNormal();

        }

        RefreshItemList(g_CurDressGroupTab);
    }

    /// <summary>
    /// Removes every item from the character, refreshes the marks to match and saves.
    /// </summary>
    public void UndressButton()
    {
        Main.g_MyCharacter.AllUndress();

        RefreshItemList(g_CurDressGroupTab);

        Main.MySaveData.SaveNormal();
    }
}
