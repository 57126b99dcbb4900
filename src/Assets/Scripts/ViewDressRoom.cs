using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ViewDressRoom : MonoBehaviour
{
    public string[] g_strBuyAnimationNames;
    public float m_CharacterBuyItemAnimationTime = 1f;
	
	public static bool g_bUnableOutDoor = false;
	
	public EnumList.ItemGroup g_CurDressGroupTab;
	public static EnumList.StyleType g_CurStyleTypeWillGo = EnumList.StyleType.WorkStyle;
    public EnumList.ItemGroup g_CurDressGroupTabWillGo;
    EnumList.StyleType g_CurStyleType = EnumList.StyleType.WorkStyle;
	
	//? EventButtons
	//? Hot
	public UIRadioBtn g_ButtonHot;
	//? New
	public UIRadioBtn g_ButtonNew;
	
	
	UIRadioBtn g_ButtonAll;

	public UIScrollList m_ScrollList;
	public float g_fItemSlotSpacingHeight = -5.5f;
	
	public const int SCROLL_MAX = 8;
	public const int ITEMGROUP_MAX = 12;

	
	//? TabButtons 
	public UIRadioBtn g_ButtonDress;
	public UIRadioBtn g_ButtonTop;
	public UIRadioBtn g_ButtonJacket;
	public UIRadioBtn g_ButtonBottom;
	public UIRadioBtn g_ButtonShoes;
	public UIRadioBtn g_ButtonAccessory;
	public UIRadioBtn g_ButtonStyleWork;
	public UIRadioBtn g_ButtonStyleClub;
	
	//? 액세서리마니아 썸네일안에 표시되는 표시
	public GameObject g_ButtonAccessoryMeniaMark;
	
	public GameObject IconObjectDefaultPositionPrefabs;
	
	public GameObject g_objEmptySlots;
	private float g_objEmptySlotsZpos;
	
	public GameObject g_ItemSlotPrefab;
	public GameObject g_ItemSlotPrefabSale;
	public GameObject g_ItemSlotPrefabCashMark;
	public GameObject g_ItemSlotStypePrefabWork;
	public GameObject g_ItemSlotStypePrefabClub;
	public GameObject g_ItemSlotStypePrefabDual;
	public GameObject g_ItemSlotTimeIconPrefab;
	public GameObject g_ItemSlotSelect;
	public SpriteText Text_ItemName;
	
	public UIButton Button_Joining;
	
	//입고 벗고
	public UIButton Button_Dress_Undress;
	public UIButton Button_Shop_AllBuy;
	//?Sale
    public GameObject g_ObjSaleMark;
	
	//?Closet
	public GameObject Obj_ClosetSize;
	public SpriteText Text_ClosetSize;
	
	//?CONFIRM_DIALOG
	public GameObject PrefabConfirmBuyBox;
	public GameObject PrefabConfirmBuyBoxAll;
	
	
	//?Sprite depth 로 카메라 포지션 맞춤
	public float[] g_CameraPositionTop_XYZ_Depth;
	public float[] g_CameraPositionBottom_XYZ_Depth;
	public float[] g_CameraPositionShoes_XYZ_Depth;
	
	private float[] g_CameraPositionOrigin_XYZ_Depth = new float[4];
	
	public GameObject g_ItemSlotPrefabCostCash;
	public GameObject g_ItemSlotPrefabCostCoin;
	public GameObject g_ItemSlotPrefabBuy;
	public GameObject g_ItemSlotPrefabPayCheck;
    public GameObject g_ButtonGoDress;
    public GameObject g_ButtonGoShop;
	public GameObject g_ButtonAuditionJoin;
	public GameObject g_ButtonAuditionTopMassage;
	
	public static JSONObject s_Json = null;
	
	private bool IsScriptEnable = false;
	
	private System.Collections.ArrayList m_SalesMarks = new System.Collections.ArrayList();
	
	private static EnumList.ItemGroup[] nScrollListGroupOrder = {
		EnumList.ItemGroup.Accessory_Necklace,
		EnumList.ItemGroup.Onepiece,
		EnumList.ItemGroup.Top,
		EnumList.ItemGroup.Jacket,
		EnumList.ItemGroup.Bottoms,
		EnumList.ItemGroup.Shoes,
		EnumList.ItemGroup.Accessory};
	
	private int[] nSelectedIndexs = new int[ITEMGROUP_MAX];

    public static int g_ShopGrade = 0;

    private EnumList.Gender m_Gender = EnumList.Gender.Girl;
    private EnumList.MenuDepth m_OldLoadedScrollMenu = EnumList.MenuDepth.Null;
    private int m_nOldLoadedShopGrade = -1;
	
	private bool IsDoCharacterBuyItemAnimation = false;
	
	private bool IsDoBuyItemFade = false;

    private float percentFadeOut;

    public float fBuyItemFadeOutTime = 0.65f;
    

	
    private int m_ScrollIndexStyle;
    private int m_ScrollIndexGroup;
    private int m_ScrollIndexObject;
	
	public static float INVISIBLE_POS = 10000f;
	
	private System.Collections.ArrayList[,] m_ItemLists = 
        new System.Collections.ArrayList[SCROLL_MAX, 2];
    private float[,] m_ScrollPos = new float[SCROLL_MAX, 2];
	
	static ItemData s_BuyTargetItem = null;	
	
	private bool m_bReservedOnUpdate = true;
	private bool m_bSaleMode;
	private bool m_bRecreateListIng = false;
	
	private bool m_bUseCoprocess;
	
    void Awake()
    {
        m_OldLoadedScrollMenu = EnumList.MenuDepth.Null;
        m_nOldLoadedShopGrade = -1;
        m_Gender = Main.g_Gender;
        g_CurStyleType = EnumList.StyleType.WorkStyle;
        
		g_ButtonDress.SetValueChangedDelegate(PressItemGroupTab);
		g_ButtonTop.SetValueChangedDelegate(PressItemGroupTab);
		g_ButtonBottom.SetValueChangedDelegate(PressItemGroupTab);
		g_ButtonShoes.SetValueChangedDelegate(PressItemGroupTab);
		g_ButtonJacket.SetValueChangedDelegate(PressItemGroupTab);
		g_ButtonAccessory.SetValueChangedDelegate(PressItemGroupTab);
		g_ButtonStyleWork.SetValueChangedDelegate(PressItemStyleButtonWork);
		g_ButtonStyleClub.SetValueChangedDelegate(PressItemStyleButtonClub);

    }

    void Start()
    {
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress && g_bUnableOutDoor)
		{
			Main.g_MyCharacter.SetItemList(
				Main.MySaveData.m_nWearItemIndex, 
				Main.MySaveData.m_nItemInnerUpIndex, 
				Main.MySaveData.m_nItemInnerDownIndex);
			g_bUnableOutDoor = false;
		}
		
		GameObject CameraGameObject = GameObject.FindWithTag("MainCamera");
		Camera CameraComponent = CameraGameObject.GetComponent<Camera>();
		
		g_CameraPositionOrigin_XYZ_Depth[0] = CameraGameObject.transform.position.x;
		g_CameraPositionOrigin_XYZ_Depth[1] = CameraGameObject.transform.position.y;
		g_CameraPositionOrigin_XYZ_Depth[2] = CameraGameObject.transform.position.z;
		g_CameraPositionOrigin_XYZ_Depth[3] = CameraComponent.nearClipPlane;
	}
	
    void OnEnable()
    {
		#if !UNITY_EDITOR
		ModulePlugin.ShowProgressIndicator_AddDepth(true);
		#endif

        IsScriptEnable = true;
        
        m_bSaleMode = Main.IsSaleTime();
        LoadItemData();

        g_objEmptySlots = GameObject.Find("empty_itemSlot");
        if(null != g_objEmptySlots)
        {
            g_objEmptySlotsZpos = g_objEmptySlots.transform.position.z;
        }
        for(int Scroll = 0; Scroll < SCROLL_MAX; ++Scroll)
        {
            for(int Group = 0; Group < 2; ++Group)
            {
                m_ScrollPos[Scroll, Group] = 0;
            }
        }
        
        clearSelections();
		
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Joining)
		{	
			g_ButtonAuditionTopMassage.SetActiveRecursively(true);
			foreach(SpriteText sprText in g_ButtonAuditionTopMassage.GetComponentsInChildren<SpriteText>(true))
			{
				if( "TEXT_Tip" == sprText.name)
				{
					sprText.Text = string.Format(
						Main.g_StringDataTable.GetStringData(171), 
						(int)AuditionMain.s_Json.GetField("auditionNum").n, 
						Main.g_StringDataTable.GetStringDressCode((int)AuditionMain.s_Json.GetField("dressCode").n));						
				}
			}
		}

		SpriteText strButton = null;
		g_ButtonGoDress.SetActiveRecursively(false);
		g_ButtonGoShop.SetActiveRecursively(false);
		g_ButtonAuditionJoin.SetActiveRecursively(false);
		
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Joining)
		{	
			g_ButtonAuditionJoin.SetActiveRecursively(true);
			foreach(SpriteText sprText in Button_Joining.GetComponentsInChildren<SpriteText>(true))
			{
				if(NetworkMain.m_UserInfo.bUserAuditionRegisted)
				{
					sprText.Text = Main.g_StringDataTable.GetStringData(179);
				}
				else
				{
					sprText.Text = Main.g_StringDataTable.GetStringData(158);
				}
			}
		}
		else if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress)
		{
			g_ButtonGoShop.SetActiveRecursively(true);
			strButton = g_ButtonGoShop.GetComponentInChildren<SpriteText>();
            strButton.Text = Main.g_StringDataTable.GetStringData(27);
		}
		else if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
		{
			g_ButtonGoDress.SetActiveRecursively(true);
			strButton = g_ButtonGoDress.GetComponentInChildren<SpriteText>();
            strButton.Text = Main.g_StringDataTable.GetStringData(25);		
		}

        g_ButtonHot.Hide(true);
        g_ButtonHot.RemoveValueChangedDelegate(PressItemGroupTab);
        g_ButtonNew.Hide(true);
        g_ButtonNew.RemoveValueChangedDelegate(PressItemGroupTab);
        
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress
			||StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Joining)
		{
			g_ButtonAll = g_ButtonNew;
			Button_Shop_AllBuy.gameObject.active = false;
			Obj_ClosetSize.SetActiveRecursively(true);
        }
		else if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
		{
			g_ButtonAll = g_ButtonHot;
			Button_Shop_AllBuy.gameObject.active = true;
			Obj_ClosetSize.SetActiveRecursively(false);
		}
        g_ButtonAll.Hide(false);
		
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
		{
			g_ButtonAccessory.gameObject.SetActiveRecursively(false);
			g_ButtonAccessory.controlIsEnabled = false;
			
	    	g_ButtonAccessory.RemoveValueChangedDelegate( PressItemGroupTab );
		}
		else if(
			StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress
			|| StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Joining)
		{
			g_ButtonAccessory.gameObject.SetActiveRecursively(true);
			g_ButtonAccessory.controlIsEnabled = true;
			
	    	g_ButtonAccessory.SetValueChangedDelegate( PressItemGroupTab );
		}
		
		if(Main.g_MissionCheck.CheckInTutorial()
			|| (m_ItemLists[7, 0].Count
				+ m_ItemLists[7, 1].Count) == 0)
		{	
			g_ButtonAll.controlIsEnabled = false;

			g_ButtonAll.RemoveValueChangedDelegate( PressItemGroupTab );
			foreach(Transform transforms in g_ButtonAll.transform)
			{
				transforms.gameObject.SetActiveRecursively(false);
			}
			
			SetReadyToCreateScrollList(EnumList.ItemGroup.Onepiece, g_CurStyleTypeWillGo);
			
			g_ButtonDress.RemoveValueChangedDelegate( PressItemGroupTab );
			g_ButtonDress.Value = true;
			g_ButtonDress.SetValueChangedDelegate( PressItemGroupTab );
			
		}
		else
		{
			g_ButtonAll.controlIsEnabled = true;
			
			g_ButtonAll.SetValueChangedDelegate( PressItemGroupTab );
			foreach(Transform transforms in g_ButtonAll.transform)
			{
				transforms.gameObject.SetActiveRecursively(true);
			}
			
			
			SetReadyToCreateScrollList(EnumList.ItemGroup.Accessory_Necklace, g_CurStyleTypeWillGo);
			
			g_ButtonAll.RemoveValueChangedDelegate( PressItemGroupTab );
			g_ButtonAll.Value = true;
			g_ButtonAll.SetValueChangedDelegate( PressItemGroupTab );
		}
		
		m_bUseCoprocess = true;
        m_bReservedOnUpdate = true;
		
        if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
        {
            Main.g_MyCharacter.AllUndress();
        }
 		DressRoomMain script = GameObject.Find("ScriptObject_Scene4").GetComponent<DressRoomMain>();
		script.ChangeBackground(StatusBarPanel.g_CurMenuScene);
    }

    void OnDisable()
    {
        IsScriptEnable = false;

        m_bReservedOnUpdate = true;
        m_bRecreateListIng = false;
        if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress
		   || StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Joining)
        {
            Main.MySaveData.m_ItemList.ClearNewItems();
            Main.MySaveData.SaveItemList();
        }
		
		GameObject cameraGameObject = GameObject.FindWithTag("MainCamera");

		if( null != cameraGameObject )
		{
			Camera component = cameraGameObject.GetComponent<Camera>();
			cameraGameObject.transform.position = new Vector3(
					g_CameraPositionOrigin_XYZ_Depth[0],
					g_CameraPositionOrigin_XYZ_Depth[1],
					g_CameraPositionOrigin_XYZ_Depth[2]);
			
			component.nearClipPlane = g_CameraPositionOrigin_XYZ_Depth[3];
		}
    }


	public void OnDestroy() 
	{	
	}
	///////////////////////////////////////////
	///////////////////////////////////////////
	///////////////////////////////////////////
	///////////////////////////////////////////
	
	public void Update ()
	{
		if(null == m_ScrollList)
        {
            return;
		}

		if(m_bSaleMode != Main.IsSaleTime() && false == m_bRecreateListIng)
		{
			ViewShopList.CheckSaleItem();
			
			LoadItemData();
	        m_bUseCoprocess = true;
			g_CurDressGroupTabWillGo = g_CurDressGroupTab;
			m_bReservedOnUpdate = true;
			
			m_bSaleMode = Main.IsSaleTime();
		}

        if(m_bReservedOnUpdate && false == m_bRecreateListIng)
        {
            m_bRecreateListIng = true;
            StartCoroutine(recreateItemList(g_CurDressGroupTabWillGo, g_CurStyleTypeWillGo));
            m_bReservedOnUpdate = false;
        }
		
		//?OnMuseClick -- UIRadioButton screen control mouse button down 이벤트를 받았는지 여부 관련
		if(Input.GetButtonUp ("Fire1"))
		{
			Camera GuiCamera = (Camera)GameObject.FindWithTag("GUICamera").GetComponent("Camera");
			if(GuiCamera)
			{
				Ray ray = GuiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject.name.CompareTo("Back_ClosetSize") == 0)
					{
					  	PressMoreMaxCloset();	 
					}
				}
			}
		}
		
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress ||
			StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Joining)
		{
			if(Main.MySaveData.GetFriendRewardCloset() > 0)
			{
				Text_ClosetSize.Text = string.Format("{0}/[#00B624]{1}",
					Main.MySaveData.GetMyClosetSize().ToString(), 
					Main.MySaveData.MaxClosetSize.ToString());
			}
			else
			{
				Text_ClosetSize.Text = string.Format("{0}/{1}",
					Main.MySaveData.GetMyClosetSize().ToString(), 
					Main.MySaveData.MaxClosetSize.ToString());
			}
			
			foreach(UIRadioBtn radioBtn in m_ScrollList.GetComponentsInChildren<UIRadioBtn>(true))
			{
				foreach(SpriteText sprText in radioBtn.GetComponentsInChildren<SpriteText>(true))
				{
					if( "TimeValue" ==  sprText.name)
					{
						int remainHour = Main.MySaveData.m_ItemList.GetRemainTime((int)radioBtn.data);
						sprText.Text = GetDaysHoursTextfromHours(remainHour);						
					}
				}
			}
			
			if(Main.MySaveData.m_ItemList.HasSameTypeDulationUnStackCashItem(EnumList.CashItemType.EXTENDACCESSORY))
			{
				if(g_ButtonAccessoryMeniaMark.active == false)
					g_ButtonAccessoryMeniaMark.SetActiveRecursively(true);
				
				SpriteText sprText = g_ButtonAccessoryMeniaMark.GetComponentInChildren<SpriteText>();
				
				int remainHour = Main.MySaveData.m_ItemList.GetMaxSameTypeUnStackCashItemRemainTime(EnumList.CashItemType.EXTENDACCESSORY);
				sprText.Text = GetDaysHoursTextfromHours(remainHour);
			}
			else if(g_ButtonAccessoryMeniaMark.active == true)
			{
				g_ButtonAccessoryMeniaMark.SetActiveRecursively(false);
			}
			
			if(g_ObjSaleMark.active)
			    g_ObjSaleMark.SetActiveRecursively(false);
		}
		else if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
		{
			if(true == m_bSaleMode
				&& g_ShopGrade == ViewShopList.s_nSaledGrade)
			{
				if(false == g_ObjSaleMark.active)
					g_ObjSaleMark.SetActiveRecursively(true);
				
				if(true == g_ObjSaleMark.active)
				{
	                foreach(SpriteText sprText in g_ObjSaleMark.GetComponentsInChildren<SpriteText>(true))
					{
					    if ("TEXT_TimeValue" == sprText.name)
			            {
			                System.DateTime tomorrow = Main.GlobalTime.AddHours(1);
				            tomorrow = tomorrow.AddMinutes(-tomorrow.Minute);
				            tomorrow = tomorrow.AddSeconds(-tomorrow.Second);
				            tomorrow = tomorrow.AddMilliseconds(-tomorrow.Millisecond);
				            System.TimeSpan ts = tomorrow - Main.GlobalTime;
	                        sprText.Text = (string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds));
			            }
					}
				}
				
				foreach(GameObject gameObject in m_SalesMarks)
				{
					if(900 < gameObject.transform.position.z)
					{
						gameObject.transform.Translate(new Vector3(0, 0, -1000));
					}
				}
			}
			else
			{
				if(true == g_ObjSaleMark.active)
					g_ObjSaleMark.SetActiveRecursively(false);
				
				foreach(GameObject gameObject in m_SalesMarks)
				{
					if(900 >= gameObject.transform.position.z)
					{
						gameObject.transform.Translate(new Vector3(0, 0, 1000));
					}
				}
			}
		}
	}
	
	
	
	
	private string GetDaysHoursTextfromHours(int remainHour)
	{
		string remainDayHour = string.Empty;
		if(remainHour < 24)
		{
			remainDayHour = string.Format("{0}Hours", remainHour);
		}
		else
		{
			if(0 == remainHour % 24)
			{
				remainDayHour = string.Format("{0}Days", remainHour / 24);
			}
			else
			{
				remainDayHour = string.Format("{0}D {1}H", remainHour / 24, remainHour % 24);
			}
		}
		return remainDayHour;
	}	
    
    public void FixedUpdate()
	{		
		if(NetState.ShowJoined == s_nState)
		{
			PopupTask.LoadPopup("POPUP_STR_AUDITIONJOIN_OK");
			s_nState = NetState.Done;
		}

        if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
        {
    		EnumList.ItemGroup nGroup = EnumList.ItemGroup.NULL;
			for(int GroupCount = 0; GroupCount < ITEMGROUP_MAX; ++GroupCount)
			{
				if(0 < nSelectedIndexs[GroupCount])
				{
					if(EnumList.ItemGroup.NULL != nGroup)
					{
						if(((int)EnumList.ItemGroup.Top == GroupCount 
								&& (int)EnumList.ItemGroup.Jacket == (int)nGroup )
							|| ((int)EnumList.ItemGroup.Jacket == GroupCount 
								&& (int)EnumList.ItemGroup.Top == (int)nGroup ))
						{
							nGroup = (EnumList.ItemGroup)GroupCount;
						}
						else
						{
							nGroup = EnumList.ItemGroup.NULL;
							break;
						}
					}					
					else
						nGroup = (EnumList.ItemGroup)GroupCount;
				}
			}
			
			
			{
				GameObject cameraGameObject = GameObject.FindWithTag("MainCamera");
				Camera component = cameraGameObject.GetComponent<Camera>();
				if(EnumList.ItemGroup.NULL != nGroup)
				{
					switch(nGroup)
					{
						case EnumList.ItemGroup.Top:
						case EnumList.ItemGroup.Jacket:
						{
							cameraGameObject.transform.position = new Vector3(
									g_CameraPositionTop_XYZ_Depth[0],
									g_CameraPositionTop_XYZ_Depth[1],
									g_CameraPositionTop_XYZ_Depth[2]);
			                
							component.nearClipPlane = g_CameraPositionTop_XYZ_Depth[3];
							break;
						}
						case EnumList.ItemGroup.Bottoms:
						{
							cameraGameObject.transform.position = new Vector3(
									g_CameraPositionBottom_XYZ_Depth[0],
									g_CameraPositionBottom_XYZ_Depth[1],
									g_CameraPositionBottom_XYZ_Depth[2]);
			                
							component.nearClipPlane = g_CameraPositionBottom_XYZ_Depth[3];
							break;
						}
						case EnumList.ItemGroup.Shoes:
						{
							cameraGameObject.transform.position = new Vector3(
									g_CameraPositionShoes_XYZ_Depth[0],
									g_CameraPositionShoes_XYZ_Depth[1],
									g_CameraPositionShoes_XYZ_Depth[2]);
			                
							component.nearClipPlane = g_CameraPositionShoes_XYZ_Depth[3];
							break;
						}
						default:
						{
							cameraGameObject.transform.position = new Vector3(
									g_CameraPositionOrigin_XYZ_Depth[0],
									g_CameraPositionOrigin_XYZ_Depth[1],
									g_CameraPositionOrigin_XYZ_Depth[2]);
			                
							component.nearClipPlane = g_CameraPositionOrigin_XYZ_Depth[3];
							break;
						}
					}
				}
				else
				{
					cameraGameObject.transform.position = new Vector3(
							g_CameraPositionOrigin_XYZ_Depth[0],
							g_CameraPositionOrigin_XYZ_Depth[1],
							g_CameraPositionOrigin_XYZ_Depth[2]);
	                
					component.nearClipPlane = g_CameraPositionOrigin_XYZ_Depth[3];
				}
			}
        }
	}

	
	public void Process()
	{
	}
	
    private void PressGoDress()
    {
        Main.g_MissionCheck.GoNextStepTutorialClick();
        StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Dress);
    }
	
    private void PressGoShop()
    {
        StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Shop);
    }

    void PressItemGroupTab(IUIObject obj)
    {
        if(true == m_bRecreateListIng)
        {
            return;
        }
		
		ModulePlugin.ShowProgressIndicator(false);
		
        UIRadioBtn radiobtn = (UIRadioBtn)obj;
        EnumList.ItemGroup nGroup = EnumList.ItemGroup.Accessory_Necklace;

        if (!radiobtn.Value)
            return;

        if (radiobtn.gameObject.name == "BTN_All") 
            nGroup = EnumList.ItemGroup.Accessory_Necklace;
		else if (radiobtn.gameObject.name == "BTN_Hot") 
            nGroup = EnumList.ItemGroup.Accessory_Necklace;
        else if (radiobtn.gameObject.name == "BTN_New") 
            nGroup = EnumList.ItemGroup.Accessory_Necklace;
        else if (radiobtn.gameObject.name == "BTN_Dress") 
            nGroup = EnumList.ItemGroup.Onepiece;
        else if (radiobtn.gameObject.name == "BTN_Top")
            nGroup = EnumList.ItemGroup.Top;
        else if (radiobtn.gameObject.name == "BTN_Outer")
            nGroup = EnumList.ItemGroup.Jacket;
        else if (radiobtn.gameObject.name == "BTN_Bottom")
            nGroup = EnumList.ItemGroup.Bottoms;
        else if (radiobtn.gameObject.name == "BTN_Shoes") 
            nGroup = EnumList.ItemGroup.Shoes;
        else if (radiobtn.gameObject.name == "BTN_Acc")
		{
            nGroup = EnumList.ItemGroup.Accessory;
			
			if(Main.MySaveData.m_JsonNormal.GetField("m_bFirstClickAccesoryTab").b == false)
			{
                PopupTask.LoadPopup("POPUP_STR_ACCESSORYMANIA_GOSTAY");
				Main.MySaveData.m_JsonNormal.GetField("m_bFirstClickAccesoryTab").b = true;
				Main.MySaveData.SaveNormal();
			}
		}    
        else
            return;
			
		SetReadyToCreateScrollList(nGroup, g_CurStyleType);
	}
	
    void PressItemStyleButtonWork(IUIObject obj)
    {
        UIRadioBtn radiobtn = (UIRadioBtn)obj;

        if (!radiobtn.Value)
            return;

        SetReadyToCreateScrollList(g_CurDressGroupTab, EnumList.StyleType.WorkStyle);
    }
	
    void PressItemStyleButtonClub(IUIObject obj)
    {
        UIRadioBtn radiobtn = (UIRadioBtn)obj;

        if (!radiobtn.Value)
            return;

        SetReadyToCreateScrollList(g_CurDressGroupTab, EnumList.StyleType.ClubStyle);
    }

    void SetReadyToCreateScrollList(EnumList.ItemGroup nItemGroup, EnumList.StyleType nStyleType)
    {
        g_CurDressGroupTabWillGo = nItemGroup;
        if (m_bReservedOnUpdate || m_bRecreateListIng)
        {
            return;
        }
        else
        {
			g_CurStyleTypeWillGo = nStyleType;
			m_bReservedOnUpdate = true;
			m_bRecreateListIng = false;
			m_bUseCoprocess = true;
			
			#if !UNITY_EDITOR
			ModulePlugin.ShowProgressIndicator_AddDepth(true);
			#endif
        }
    }
	
	IEnumerator recreateItemList(EnumList.ItemGroup nItemGroup, EnumList.StyleType nStyleType)
    {		
		ArrayList items = m_ItemLists[(int)nItemGroup, (int)nStyleType];
        m_SalesMarks.Clear();
		if(true == m_bUseCoprocess)
		{
			yield return new WaitForSeconds(0.0f);
		}

        m_ScrollPos[(int)g_CurDressGroupTab, (int)g_CurStyleType] = m_ScrollList.ScrollPosition;
        m_ScrollList.ClearList(true);
        m_ScrollList.controlIsEnabled = false;
		if(true == m_bUseCoprocess)
		{
			yield return new WaitForSeconds(0.0f);
		}
        if(null != g_objEmptySlots)
        {
            g_objEmptySlots.transform.position 
                = new Vector3(g_objEmptySlots.transform.position.x,
                              g_objEmptySlots.transform.position.y, 
                             g_objEmptySlotsZpos);
        }
		
        int nCount = 0;
		
        UIListItemContainer listContainer = null;
        GameObject ObjOdd = null;
        GameObject listObj = null;
		
		foreach (ItemData data in items)
		{
			///////////////////////////////////////////////////////
            GameObject itemSlotObj = (GameObject)GameObject.Instantiate(g_ItemSlotPrefab);

            itemSlotObj.name = "" + data.ID;
            UnityEngine.Object resObjIcon = Resources.Load("Prefabs/ItemSlotIcons/" + data.ID);
            if ((null != resObjIcon))
            {
                GameObject objImage = (GameObject)Instantiate(resObjIcon);
                objImage.transform.parent = itemSlotObj.transform;
            }
 
			GameObject objStyleMark = createItemStyleMark(data);
			
			UIListItem strStyle = (UIListItem)objStyleMark.GetComponent("UIListItem");
			strStyle.Text = "" + data.StyleValue;
			
			objStyleMark.transform.parent = itemSlotObj.transform;

			if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress
			   || StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Joining)
			{
				if(0 < data.DurationDay)
				{
					GameObject objTimeMark = (GameObject)GameObject.Instantiate(g_ItemSlotTimeIconPrefab);
					objTimeMark.transform.parent = itemSlotObj.transform;
				}
			}
            else if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
            {
                GameObject objCostMark = null;

                if (data.PayType == EnumList.PayType.Cash)
                {
                    objCostMark = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabCostCash);
                }
                else
                {
                    objCostMark = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabCostCoin);
                }

                UIListItem strCost = (UIListItem)objCostMark.GetComponent("UIListItem");
                strCost.Text = "" + data.PayValue;
                
                objCostMark.transform.parent = itemSlotObj.transform;
            }

			if(data.PayType == EnumList.PayType.Cash)
			{
                GameObject objCashMark = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabCashMark);
				objCashMark.transform.parent = itemSlotObj.transform;
			}
			
            GameObject objSelectImage = (GameObject)GameObject.Instantiate(g_ItemSlotSelect);
            objSelectImage.name = "Select_Mark";
            objSelectImage.transform.parent = itemSlotObj.transform;
            objSelectImage.transform.localPosition =
                new Vector3(itemSlotObj.transform.localPosition.x + g_ItemSlotSelect.transform.localPosition.x,
                            itemSlotObj.transform.localPosition.y + g_ItemSlotSelect.transform.localPosition.y,
                            itemSlotObj.transform.localPosition.z + g_ItemSlotSelect.transform.localPosition.z);
            objSelectImage.transform.localPosition =
                new Vector3(         objSelectImage.transform.localPosition.x,
                            		 objSelectImage.transform.localPosition.y, 
                            		 -0.01f
                           		);
            objSelectImage.transform.Translate(new Vector3(0, 0, INVISIBLE_POS));

            nSelectedIndexs[(int)data.Group] = data.ID;
            
            if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
            {
                GameObject objPayImage = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabPayCheck);
                objPayImage.name = "Payed_Check";
                objPayImage.transform.parent = itemSlotObj.transform;
                objPayImage.transform.localPosition =
                    new Vector3(itemSlotObj.transform.localPosition.x + g_ItemSlotPrefabPayCheck.transform.localPosition.x,
                                itemSlotObj.transform.localPosition.y + g_ItemSlotPrefabPayCheck.transform.localPosition.y,
                                itemSlotObj.transform.localPosition.z + g_ItemSlotPrefabPayCheck.transform.localPosition.z);
                objPayImage.transform.Translate(new Vector3(0, 0, INVISIBLE_POS));

                GameObject objPayTargetImage = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabBuy);
                objPayTargetImage.name = "Payed_Target_Button";
                objPayTargetImage.transform.parent = itemSlotObj.transform;
                objPayTargetImage.transform.localPosition =
                    new Vector3(itemSlotObj.transform.localPosition.x + objPayTargetImage.transform.localPosition.x,
                                itemSlotObj.transform.localPosition.y + objPayTargetImage.transform.localPosition.y,
                                itemSlotObj.transform.localPosition.z + objPayTargetImage.transform.localPosition.z);
                objPayTargetImage.transform.Translate(new Vector3(0, 0, INVISIBLE_POS));

                if (data.m_bChangeCostEnable)
                {
                    GameObject objSale = (GameObject)GameObject.Instantiate(g_ItemSlotPrefabSale);
                    objSale.transform.parent = itemSlotObj.transform;
                    objSale.transform.Translate(new Vector3(0, 0, 1000));

                    foreach (SpriteText sprText in objSale.GetComponentsInChildren<SpriteText>(true))
                    {
                        if ("CostValue" == sprText.name)
                        {
                            sprText.Text = data.m_nPayValueChaged.ToString();
                        }
                    }

                    m_SalesMarks.Add(objSale);
                }
            }
            UIRadioBtn itemSlotButton = (UIRadioBtn)itemSlotObj.GetComponent("UIRadioBtn");
            itemSlotButton.data = data.ID;
            itemSlotButton.AddInputDelegate(ItemSlotSelectInput);
            itemSlotButton.controlIsEnabled = false;

            if (0 == nCount % 2)
            {
                listObj = new GameObject("ItemSlot" + (nCount / 2));
                ObjOdd = itemSlotObj;
                itemSlotObj.transform.localPosition = Vector3.zero;
                listContainer = listObj.AddComponent<UIListItemContainer>();
            }
            else
            {
                itemSlotObj.transform.parent = ObjOdd.transform;
                itemSlotObj.transform.position 
                    = new Vector3(ObjOdd.transform.position.x,
                                ObjOdd.transform.position.y + g_fItemSlotSpacingHeight,
                                ObjOdd.transform.position.z);
				itemSlotObj.SetActiveRecursively(ObjOdd.active);
            }
            listContainer.MakeChild(itemSlotObj);
						
            if(0 == nCount % 2)
            {
                m_ScrollList.AddItem(listObj);
            }
            if(0 == nCount % 2 && true == m_bUseCoprocess)
            {
                yield return new WaitForSeconds(0.0f);
            }
            ++nCount;
		}
		

		listObj = new GameObject("ItemSlot");
		listContainer = listObj.AddComponent<UIListItemContainer>();
		m_ScrollList.AddItem(listObj);
		m_ScrollList.RemoveItem(m_ScrollList.Count - 1, true);
		
		if(null != g_objEmptySlots && 5 < nCount)
		{
			g_objEmptySlots.transform.position 
                = new Vector3(g_objEmptySlots.transform.position.x,
                              g_objEmptySlots.transform.position.y,
                              +3f);
		}
		
		g_CurDressGroupTab = nItemGroup;
		g_CurStyleType = nStyleType;

        if(0 <= m_ScrollPos[(int)g_CurDressGroupTab, (int)g_CurStyleType])
        {
            m_ScrollList.ScrollPosition = m_ScrollPos[(int)g_CurDressGroupTab, (int)g_CurStyleType];
        }
        foreach(UIRadioBtn itemSlot in m_ScrollList.GetComponentsInChildren<UIRadioBtn>(true))
        {
            itemSlot.controlIsEnabled = true;
        }
        m_ScrollList.controlIsEnabled = true;

        g_CurDressGroupTabWillGo = EnumList.ItemGroup.NULL;

        RefreshSlotState();

        m_bRecreateListIng = false;
        
		ModulePlugin.ShowProgressIndicator(false);
    }

    private void RefreshSlotState()
    {
        foreach (UIRadioBtn itemSlot in m_ScrollList.GetComponentsInChildren<UIRadioBtn>(true))
        {
            GameObject objSelectMark = (itemSlot.transform.FindChild("Select_Mark")).gameObject;
            if (Main.g_MyCharacter.HasItem((int)itemSlot.Data))
            {
                if(9000 < objSelectMark.transform.position.z)
                {              
                    objSelectMark.transform.Translate(new Vector3(0, 0, -INVISIBLE_POS));
                }
            }
            else if(9000 > objSelectMark.transform.position.z)
            {
                objSelectMark.transform.Translate(new Vector3(0, 0, INVISIBLE_POS));
            }

            if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
            {
                GameObject objPayMark = (itemSlot.transform.FindChild("Payed_Check")).gameObject;
                if (Main.MySaveData.m_ItemList.IsExist((int)itemSlot.Data))
                {
                    if (9000 < objPayMark.transform.position.z)
                    {
                        objPayMark.transform.Translate(new Vector3(0, 0, -INVISIBLE_POS));
                    }
                }
                else if (9000 > objPayMark.transform.position.z)
                {
                    objPayMark.transform.Translate(new Vector3(0, 0, INVISIBLE_POS));
                }

                GameObject objPayTargetMark = (itemSlot.transform.FindChild("Payed_Target_Button")).gameObject;
                if (Main.g_MyCharacter.HasItem((int)itemSlot.Data) == true
                    && Main.MySaveData.m_ItemList.IsExist((int)itemSlot.Data) == false)
                {
                    if (9000 < objPayTargetMark.transform.position.z)
                    {
                        objPayTargetMark.transform.Translate(new Vector3(0, 0, -INVISIBLE_POS));
                    }
                }
                else if (9000 > objPayTargetMark.transform.position.z)
                {
                    objPayTargetMark.transform.Translate(new Vector3(0, 0, INVISIBLE_POS));
                }
            }
        }
    }
	
	private GameObject createItemStyleMark(ItemData itemData)
	{
		GameObject obj = null;
        if(EnumList.StyleType.ClubStyle == itemData.StyleType)
        {
			obj = (GameObject)GameObject.Instantiate(g_ItemSlotStypePrefabClub);
        }
        else if(EnumList.StyleType.WorkStyle == itemData.StyleType)
		{
			obj = (GameObject)GameObject.Instantiate(g_ItemSlotStypePrefabWork);
		}
        else if(EnumList.StyleType.DualStyle == itemData.StyleType)
		{
			obj = (GameObject)GameObject.Instantiate(g_ItemSlotStypePrefabDual);
		}
        return obj;
	}

	void ItemSlotSelectInput(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{			
			AudioManager.Play(EffectIndex.Index.ListItemSelect);

			int nTabIndex = GetTabIndex(g_CurDressGroupTab);
            if(-1 == nTabIndex)
            {
                return;
            }

			UIRadioBtn control = (UIRadioBtn)ptr.targetObj;

            ItemData ClickedItemData = null;
            Main.g_ItemDataTable.LookupData((int)control.data, ref ClickedItemData);
			
			if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress
			   	|| StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Audition_Joining)
			{
                if (Main.g_MyCharacter.HasItem(ClickedItemData.ID))
                {
	                Main.g_MyCharacter.UndressItem(ClickedItemData.Group, false, ClickedItemData.ID);
					
					Main.g_MyCharacter.NonNude();
				}
				else
				{
					if(((int)ClickedItemData.Group >= (int)EnumList.ItemGroup.Accessory)
						&&((int)ClickedItemData.Group <= (int)EnumList.ItemGroup.Accessory_Necklace)
						&& true != Main.MySaveData.m_ItemList.HasSameTypeDulationUnStackCashItem(EnumList.CashItemType.EXTENDACCESSORY))
					{
						for(EnumList.ItemGroup nGroup = EnumList.ItemGroup.Accessory;
							(int)nGroup <= (int)EnumList.ItemGroup.Accessory_Necklace;
							nGroup = (EnumList.ItemGroup)((int)nGroup + 1))
						{
							Main.g_MyCharacter.UndressItem(nGroup, false, -1);
						}
					}
	                Main.g_MyCharacter.ChangeItem(ClickedItemData);
				}
				if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress)
				{
					Main.g_MissionCheck.GoNextStepTutorialClick();
					
					if(false == Main.MySaveData.m_MissionData.m_blnVisitDress)
					{
						Main.MySaveData.m_MissionData.m_blnVisitDress = true;
						Main.MySaveData.SaveMission();
					}
					Main.g_MyCharacter.m_nCurItemIndex.CopyTo(Main.MySaveData.m_nWearItemIndex, 0);
					Main.MySaveData.SaveNormal();
				}
			}
            else if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.ShopSub)
            {	
                if (Main.g_MyCharacter.HasItem(ClickedItemData.ID))
                {
                    if (Main.MySaveData.m_ItemList.IsExist(ClickedItemData.ID) == false)
                    {
                        s_BuyTargetItem = ClickedItemData;
                        Main.g_Script.BuyYesCallback = new Main.DoBuyYesDelegate(DoBuySelectItem);
                        PopupTask.LoadPopup(
                            (ClickedItemData.PayType == EnumList.PayType.Cash ? "POPUP_STR_BUYCASHITEM_YESNO" : "POPUP_STR_BUYCOINITEM_YESNO"),
                            Main.g_StringDataTable.GetItemName(s_BuyTargetItem.ID),
                            (s_BuyTargetItem.m_bChangeCostEnable ? s_BuyTargetItem.m_nPayValueChaged : s_BuyTargetItem.PayValue).ToString());
						
                    }
                    else
                    {
                        Main.g_MissionCheck.GoNextStepTutorialClick();
                    }
                }
                else
                {
                    Main.g_MissionCheck.GoNextStepTutorialClick();
                    Main.g_MyCharacter.ChangeItem(ClickedItemData);

                    for(int nIndex = 0; nIndex < ITEMGROUP_MAX; ++nIndex)
                    {
                        nSelectedIndexs[nIndex] = Main.g_MyCharacter.GetItemIndex((EnumList.ItemGroup)nIndex);
                    }
                }
            }
			
			Text_ItemName.Text = Main.g_StringDataTable.GetItemName(ClickedItemData.ID);
			
			RefreshSlotState();
		}
	}

    public void DoBuySelectItem()
    {
        if (null == s_BuyTargetItem)
        {
            return;
        }
		
        if (Main.MySaveData.BuyItem(s_BuyTargetItem.ID))
        {
            AudioManager.Play(EffectIndex.Index.BuyCoinItem);
			StartCoroutine(DoCharacterBuyItemAnimation(false));
            SendFlurryEvent_BuyShopItem(s_BuyTargetItem.ID, ViewDressRoom.g_ShopGrade);
            RefreshSlotState();
        }

        s_BuyTargetItem = null;
    }
	
	public void UndressButton()
	{
		Main.g_MyCharacter.AllUndress();
		clearSelections();
		if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Dress)
        {
            Main.MySaveData.SaveNormal();
	    }
        RefreshSlotState();
	}
	
	public void AllBuyButton()
	{
	}

    public static void SendFlurryEvent_BuyShopItem(int itemIndex, int nShopGrade)
    {		
		ItemData itemdata = new ItemData();
        Main.g_ItemDataTable.LookupData(itemIndex, ref itemdata);
		
        string strEventName = null; 
        string strItemKindName = null;
        string strShopGrade = null;

        switch(itemdata.PayType)
        {
            case EnumList.PayType.Cash:
                strEventName = "Game_PurchaseCashItem";
                break;
            case EnumList.PayType.Coin:
                strEventName = "Game_PurchaseCoinItem";
                break;
        }
        strItemKindName = itemdata.Group.ToString();
        strShopGrade = "Grade" + nShopGrade.ToString();

        ModulePlugin.g_flurry.logEvent(strEventName, "Total", strShopGrade);
        ModulePlugin.g_flurry.logEvent(strEventName, strItemKindName, strShopGrade);
    }
	
	private int GetTabIndex(EnumList.ItemGroup itemGroup)
	{
		for(int index = 0; 
			index < SCROLL_MAX;
			++index)
		{
			if(nScrollListGroupOrder[index] == itemGroup)
			{
				return index;
			}
		}
		return -1;
	}
	
	private void clearSelections()
	{
		for(int nIndex = 0; nIndex < ITEMGROUP_MAX; ++nIndex)
		{
			nSelectedIndexs[nIndex] = -1;
		}
	}

    IEnumerator DoCharacterBuyItemAnimation(bool IsBuyAll)
	{
		if(true == IsDoCharacterBuyItemAnimation)
		{
			yield break;
		}
        GameObject boxObj = (GameObject)GameObject.Instantiate(IsBuyAll ? PrefabConfirmBuyBoxAll : PrefabConfirmBuyBox);
        Main.g_MyCharacter.m_ObjCharacter.animation.Play(
            g_strBuyAnimationNames[Random.Range(0, g_strBuyAnimationNames.Length)]);

        Main.g_CharacterAnimator.SetAniState(Main.g_MyCharacter, CharacterFaceAnimator.AniState.Win);

		IsDoCharacterBuyItemAnimation = true;

        StartCoroutine(Fade(fBuyItemFadeOutTime));

		yield return new WaitForSeconds(m_CharacterBuyItemAnimationTime);
        Main.g_MyCharacter.m_ObjCharacter.animation.CrossFade(EnumList.strCharacterDefaultAnimationName);
	
		Main.g_CharacterAnimator.SetAniState(Main.g_MyCharacter, CharacterFaceAnimator.AniState.Normal);
        Destroy(boxObj);
		
		IsDoCharacterBuyItemAnimation = false;

		yield break;
	}
	IEnumerator Fade(float seconds) {
        IsDoBuyItemFade = true;
        percentFadeOut = 0.0f;
        float startTime = Time.realtimeSinceStartup;
        float t;
        do {
            yield return null;
            percentFadeOut = t = Mathf.Min((Time.realtimeSinceStartup - startTime) / seconds, 1.0f);
        } while (t < 1.0f);
        IsDoBuyItemFade = false;
    }
    void OnGUI() {
        if (IsDoBuyItemFade) {
            GUI.depth = -10;
            GUI.color = Color.Lerp(new Color(0, 0, 0, 0), Color.white, 1.0f - percentFadeOut);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), (Texture2D)Resources.Load ("Effect/Fader/white"));
        }
    }
	
	//============================================
	//??? 더보기 화면으로 넘어간다!
	//============================================
	private void PressMoreMaxCloset()
	{		
		Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.UPGRADE;
		StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.CashShop);
	}
	
	//============================================
	//? 오디션 신청
	//============================================
	private void PressAuditionJoining()
	{
		if(Main.g_MyCharacter.CheckStreetOut() == false)
		{
			PopupTask.LoadPopup("POPUP_STR_WARNINGAUDITIONJOIN_OK");			
		}
		else
		{
			PopupTask.LoadPopup("POPUP_STR_AUDITIONJOIN_YESNO");
		}
	}
	
	//============================================
	//? 오디션 신청!
	//============================================
	public static void RequestAuditionJoining()
	{
		JSONObject joinRequestData = new JSONObject (JSONObject.Type.OBJECT);
		joinRequestData.AddField("myExp", (int)Main.MySaveData.Exp);
		uint[] data = Main.MySaveData.m_nAbilityExp;
		for(int sCount = 0; sCount < 4; ++sCount)
		{
			AbilityEnum.AbilityType ability = (AbilityEnum.AbilityType)sCount;
			joinRequestData.AddField(ability.ToString().ToLower(), (int)data[sCount]);
		}
		int[] itemData = Main.g_MyCharacter.m_nCurItemIndex;
		for(int dressCount = 0; dressCount < (int)EnumList.ItemGroup.Max; ++dressCount)
		{
			EnumList.ItemGroup itemGroup = (EnumList.ItemGroup)dressCount;
			joinRequestData.AddField(itemGroup.ToString().ToLower(), itemData[dressCount]);
		}
		NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Audition_Joining, joinRequestData, NetworkMain.PopupVisible.All, string.Empty);
		s_nState = NetState.WaitAuditionJoin;
	}


	//============================================
	//==================NetState==================
	//============================================
	private enum NetState
	{
		NULL = 0,
		WaitAuditionJoin,
		ShowJoined,
		Done,
		Max
	};
	
	private static NetState s_nState = NetState.NULL;
	public static void ShowAuditionJoining()
	{
		s_nState = NetState.ShowJoined;
	}
}
