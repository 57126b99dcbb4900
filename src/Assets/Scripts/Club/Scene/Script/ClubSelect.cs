/*
 * Builds the club selection screen. Start initialises the view, spawns a floor model from the
 * object asset bundle, shows the character's bag and fills a scroll list with one slot per club
 * record. Each slot is cloned from m_ObjClubSlots by club index, gets a lock overlay when the
 * player's level is too low, and stores the club index in its button. Pressing a slot runs
 * ClubSlotSelect, which checks level, style points and outfit rules in turn. It stops with a popup
 * at the first failed check; if all pass, it stores the club grade and loads that club's scene.
 */
using UnityEngine;

public class ClubSelect : CharacterView
{
   
    public UIScrollList m_ScrollList;
    public GameObject m_ObjLock;
    /// <summary>
    /// Slots are chosen by m_nIndex - 1, so club index 1 uses element 0, and every table index must
    /// fall between 1 and the array length.
    /// </summary>
    public GameObject[] m_ObjClubSlots; 
    
    void Awake()
    {
    }

    void OnEnable()
    {
    }

    void Start()
    {
        Init(null);

        AssetBundle ObjectBundle = BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Object].assetBundle;
        GameObject FloorObj = (GameObject)Instantiate((GameObject)ObjectBundle.Load("obj_Room_FloorClub", typeof(GameObject)));
        FloorObj.transform.position = new Vector3(-3.269f, -0.01f, -3.752f);

        Main.g_MyCharacter.SetVisibleWearItem(EnumList.ItemGroup.Bag, true);

        createClubScroll();
    }

    private void createClubScroll()
    {
        // Existing items are cleared first so that a rebuild does not duplicate slots.
        m_ScrollList.ClearList(true);

        int nIndex = 0;
        UIListItemContainer TempContainer = null;
        GameObject Obj_Container = null;
        GameObject Obj_ClubSlot = null;

        // Container names run "Slot1", "Slot2" and so on in dictionary enumeration order; they are
        // labels only and are not tied to the club index.
        nIndex = 1;

        foreach (ClubListInfoData ClubListInfo in Main.g_ClubListInfoDataTable.m_ClubListInfoData.Values)
        {
            Obj_Container = new GameObject("Slot" + nIndex.ToString());
            TempContainer = Obj_Container.AddComponent<UIListItemContainer>();

            Obj_ClubSlot = (GameObject)Instantiate(m_ObjClubSlots[ClubListInfo.m_nIndex - 1]);

            //Lock
            //특정레벨 이상만 열리는 클럽.
            if (ClubListInfo.m_nRequireLevel > Main.MySaveData.GetMyLevel())
            {
                GameObject LockSpr = (GameObject)Instantiate(m_ObjLock);
                LockSpr.transform.parent = Obj_ClubSlot.transform;
                // The overlay's collider is turned off so the overlay does not intercept touches;
                // the slot button stays pressable, and ClubSlotSelect turns away the locked club
                // with a popup.
                LockSpr.collider.enabled = false;
            }

            SpriteText[] ClubInfoTextList = Obj_ClubSlot.GetComponentsInChildren<SpriteText>(true);
            foreach (SpriteText ClubInfoText in ClubInfoTextList)
            {

                // Only these two named labels are filled, and every other label keeps its prefab
                // text.
                if (ClubInfoText.name == "Shop_Req_Lv_Size")
                {
                    ClubInfoText.Text = ClubListInfo.m_nRequireLevel.ToString();
                }
                else if (ClubInfoText.name == "Shop_Req_Style_Size")
                {
                    ClubInfoText.Text = ClubListInfo.m_nRequireClubStyle.ToString();
                }
                
            }


            UIButton Selectbutton = Obj_ClubSlot.GetComponentInChildren<UIButton>();
            // The club index saved here is read back in ClubSlotSelect to look up the record.
            Selectbutton.data = ClubListInfo.m_nIndex;
            Selectbutton.SetValueChangedDelegate(ClubSlotSelect);

            TempContainer.MakeChild(Obj_ClubSlot);
            m_ScrollList.AddItem(Obj_Container);
            nIndex ++;
        }
    }

	// Update is called once per frame
	void Update ()
    {
            Run();
	}

    void OnDestroy()
    {

        Delete();
    }

    public void ClubSlotSelect(IUIObject obj)
    {
        UIButton Selectbutton = (UIButton)obj;
        uint   ClubIndex = (uint)Selectbutton.data;

        ClubListInfoData tmpdata = null;
        Main.g_ClubListInfoDataTable.LookupData(ClubIndex, ref tmpdata);
        
        // Checks run in order, and the first failure returns. For example, with a required level
        // of 10 and a player level of 8, the level popup opens and the style check is never
        // reached.
        if(tmpdata.m_nRequireLevel > Main.MySaveData.GetMyLevel())
        {
            PopupTask.LoadPopup("POPUP_STR_NOTENOUGHLevel_OK");
            return;
        }
        if( tmpdata.m_nRequireClubStyle > Main.g_ItemDataTable.GetStylePointFromItemList(Main.g_MyCharacter.m_nCurItemIndex, EnumList.StyleType.ClubStyle) )
        {            
            // The style type is stored in this static field before the popup opens.
            ViewDressRoom.g_CurStyleTypeWillGo = EnumList.StyleType.ClubStyle;            
            PopupTask.LoadPopup("POPUP_STR_NOTENOUGHSTYLE_GOSTAY");
            return;
        }

        // Wearing a onepiece in the 9000 to 9999 range blocks every club except index 5.
        if(ClubIndex != 5 && Main.g_MyCharacter.IsWearedItem(EnumList.ItemGroup.Onepiece, 9000, 9999))
        {
            PopupTask.LoadPopup("POPUP_STR_ONLYBEACHCLUB_GOSTAY");
            return;
        }

        // Club 5 reverses that rule: it requires such a onepiece and refuses the selection if a
        // jacket is worn.
        if ( ClubIndex == 5 )
        {
            if ((!Main.g_MyCharacter.IsWearedItem(EnumList.ItemGroup.Onepiece, 9000, 9999)) ||
                Main.g_MyCharacter.IsWearedItem(EnumList.ItemGroup.Jacket, -1, -1))
            {
                PopupTask.LoadPopup("POPUP_STR_BEACHCLUBSTYLE_GOSTAY");
                return;
            }
        }



        // The grade goes into a static field on ClubMain before the scene changes.
        ClubMain.grade = tmpdata.m_nGrade;

        StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.ClubSub;

        // The scene name is built from the club index, so index 3 loads "TOPTALENT_Scene5_Club3".
        LoadTransition.Load("TOPTALENT_Scene5_Club" + tmpdata.m_nIndex.ToString(), 0.5f, (Texture)null, new Color(1f, 1f, 1f), true);
    }

}
