/*
 * Runs the game's status bar, whose UI panels are kept across scene loads. Each frame it refreshes
 * the level, energy, coin, cash and closet readouts from Main.MySaveData, picks which of the Menu,
 * Back and Exit buttons show for the current g_CurMenuScene, and ticks vote and energy refills,
 * saving when either changes. Quick-menu radio buttons, currency icons hit by a raycast, Back,
 * Exit and the Escape key all lead to GoQuickMenu. It runs leave-actions for the current scene,
 * then swaps an in-scene panel or starts a scene load and records the new scene. Start fills
 * m_ObjMainPanels and sets g_blnIsLoaded, which SetVisible and the click checks need. A coroutine
 * polls for the daily reward and the weekly shop counter.
 */
using UnityEngine;
using System;
using System.Collections;

//-- Define Part Head
//1. Using Class
//2. Variable Class
//3. Variable Static
//-- Define Link : Class
//4. Define Link : List or Panel
//5. Define Link : Etc
//6. Define Sub Class
//-- Define Part End Head
//1. Using Functional
//2. ResetData : Reset system function
//3. Funtion : About Event
//4. Funtion : setter, getter
//5. Function : etc
//-- Define Part End
public class StatusBarPanel : MonoBehaviour {
	// Define Part : Variable
	public static bool g_blnIsLoaded = false;

	/// <summary>
	/// The menu scene the bar treats as current. Update picks its button layout from this, and
	/// GoQuickMenu compares and overwrites it on every move.
	/// </summary>
	public static EnumList.MenuDepth	g_CurMenuScene = EnumList.MenuDepth.Street;
	/// <summary>
	/// The target GoQuickMenu was last asked for. It is set before any leave-check, so it can
	/// differ from g_CurMenuScene when a popup or a failed check stops the move.
	/// </summary>
	public static EnumList.MenuDepth	g_WillMenuScene = EnumList.MenuDepth.Street;

	/// <summary>
	/// Holds the last daily-reward panel that checkDaily spawned.
	/// </summary>
	GameObject g_DailyReward;
	public UIStateToggleBtn	g_ButtonMenu;
	public UIButton			g_ButtonBack;
	public UIButton			g_ButtonExit;
	public UIInteractivePanel	g_PanelMenu;

	/// <summary>
	/// Street-only button group. ButtonMenu hides it while the menu panel is revealed and shows it
	/// when the panel is hidden, skipping it when null. GoQuickMenu clears it on every accepted
	/// move.
	/// </summary>
	public static GameObject m_LeftBottomButtons = null;
	/// <summary>
	/// Index 0 is the main panel and index 1 the wide panel, both found in Start. SetVisible needs
	/// index 0 to be non-null, while index 1 is optional.
	/// </summary>
	public static GameObject[] m_ObjMainPanels = new GameObject[2];
	/// <summary>
	/// Tracks whether the panels sit at their shown position, so SetVisible only shifts them once
	/// per change of state.
	/// </summary>
	static bool m_bVisible = true;

	public UIRadioBtn		g_ButtonMenu_Career;
	public GameObject		g_CareerRankIcon;
	public GameObject		g_ShopSaleIcon;
	public UIRadioBtn		g_ButtonMenu_Club;
	public UIRadioBtn		g_ButtonMenu_Coffee;
	public UIRadioBtn		g_ButtonMenu_Dress;
	public UIRadioBtn		g_ButtonMenu_Salon;
	public UIRadioBtn		g_ButtonMenu_Shop;

	public GameObject g_ButtonMenu_Coin;
	public GameObject g_ButtonMenu_Cash;
	public GameObject g_ButtonMenu_Energy;

	public UIButton g_StyleClubButton;
	public UIButton g_StyleWorkButton;

	public SpriteText Text_MyClosetSizeObj = null;
	public SpriteText Text_MyCoinObj = null;	
	public SpriteText Text_MyCashObj = null;
	public SpriteText Text_RefillEnergyRemainTime = null;

	public UISlider Slider_MyLevel;
	public UISlider Slider_MyEnergy;
	public SpriteText Text_MyExp;

	/// <summary>
	/// Energy-full effect. CheckEnergyRefillTime creates it when energy reaches the maximum and
	/// destroys it as soon as energy drops below.
	/// </summary>
	PackedSprite Sprite_FullAnim = null;
	
	string strCurSceneName;
	public static bool m_bNotifySceneChanging = false;

	/// <summary>
	/// Copied into Main.g_nCurStreetNo in Start.
	/// </summary>
	public int PropertyCurStreetNo = 1;
	
	/// <summary>
	/// String-table ids passed to Main.g_StringDataTable.GetStringData, used for button captions
	/// and for analytics menu names.
	/// </summary>
	public enum BUTTON_NAME_STR_ID
	{
		DRESS  = 25,
		CAREER = 26,
		SHOP   = 27,
		CLUB   = 28,
		SALON  = 29,
		COFFEE = 30,
		ATM    = 31,
		STREET = 32,
		BACK   = 3,
		EXIT   = 4,
		NEXT   = 5,
		MENU  = 155,
	}

	// Define Part : Reset System Function
	void OnDestroy() {

		// Clearing the flag makes the static SetVisible and the click checks in Update do nothing
		// once this bar is gone.
		g_blnIsLoaded = false;
		
		if( Sprite_FullAnim != null )
		{
			Destroy(Sprite_FullAnim.gameObject);
		}
	}
	void OnEnable() {
	}

	// Define Part : Event Function
	void Awake()
	{
		// Hooked in Awake, not Start, so the menu toggle has its handler before any Start code can
		// change its state.
		g_ButtonMenu.SetValueChangedDelegate(ButtonMenu);
	}

	/// <summary>
	/// Hides or shows the status panels by moving them, not by deactivating them. Hiding shifts
	/// them by (0,-10000,10000) and showing by (0,10000,-10000), so one of each cancels out. It
	/// does nothing before Start has run, or when the state is already the one requested, which
	/// keeps repeated calls from drifting the panels.
	/// </summary>
	public static void SetVisible(bool bVisible)
	{
		if(!g_blnIsLoaded)
			return;

		if(m_bVisible != bVisible)
		{
			if(bVisible == true)
			{
				// Panel 0 is moved without a null check, so it must have been found in Start.
				m_ObjMainPanels[0].transform.Translate(new Vector3(0,10000,-10000));
				if(m_ObjMainPanels[1] != null)
					m_ObjMainPanels[1].transform.Translate(new Vector3(0,10000,-10000));
			}
			else
			{
				m_ObjMainPanels[0].transform.Translate(new Vector3(0,-10000,10000));
				if(m_ObjMainPanels[1] != null)
					m_ObjMainPanels[1].transform.Translate(new Vector3(0,-10000,10000));
			}
			m_bVisible = bVisible;
		}
	}	
	
	 // Define Part : Function

	void Start() {

		// DontDestroyOnLoad keeps both panels alive through the LoadTransition scene loads that
		// GoQuickMenu starts.
		m_ObjMainPanels[0] = GameObject.Find("UI_Main Panel");
		DontDestroyOnLoad(m_ObjMainPanels[0]);
		m_ObjMainPanels[1] = GameObject.Find("UI_Wide Panel");
		DontDestroyOnLoad(m_ObjMainPanels[1]);


		m_bVisible = true;

		// Exit and Back get value-changed delegates. The six quick-menu radios get input
		// delegates, so ButtonQuickMenu sees raw pointer events and filters for taps itself.
		g_ButtonExit.SetValueChangedDelegate(ButtonExit);
		g_ButtonBack.SetValueChangedDelegate(ButtonBack);

		g_ButtonMenu_Career.AddInputDelegate(ButtonQuickMenu);
		g_ButtonMenu_Club.AddInputDelegate(ButtonQuickMenu);
		g_ButtonMenu_Coffee.AddInputDelegate(ButtonQuickMenu);
		g_ButtonMenu_Dress.AddInputDelegate(ButtonQuickMenu);
		g_ButtonMenu_Salon.AddInputDelegate(ButtonQuickMenu);
		g_ButtonMenu_Shop.AddInputDelegate(ButtonQuickMenu);

		// Make button caption
		SpriteText _SpriteText = null;
			// Each caption comes from the string table through the button's first child
			// SpriteText. A button without one fails here.
			_SpriteText = g_ButtonMenu_Career.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.CAREER);

			_SpriteText = g_ButtonMenu_Club.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.CLUB);

			_SpriteText = g_ButtonMenu_Coffee.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.COFFEE);

			_SpriteText = g_ButtonMenu_Dress.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.DRESS);

			_SpriteText = g_ButtonMenu_Salon.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.SALON);

			_SpriteText = g_ButtonMenu_Shop.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.SHOP);

			_SpriteText = g_ButtonMenu.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.MENU);

			_SpriteText = g_ButtonBack.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.BACK);

			_SpriteText = g_ButtonExit.GetComponentInChildren<SpriteText>();
			_SpriteText.Text = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.EXIT);

		// Set initial state for buttons
		g_ButtonBack.gameObject.SetActiveRecursively(false);
		// Back and Exit start hidden. Update turns them on per scene once the bar is loaded.
		g_ButtonExit.gameObject.SetActiveRecursively(false);

		Main.g_nCurStreetNo = PropertyCurStreetNo;

		// Selects the radio button that matches the scene already in g_CurMenuScene.
		ButtonQuickRadioButtonSelect();

		// The flag is set only after the panels, delegates and captions are ready, because
		// SetVisible and Update depend on them.
		g_blnIsLoaded = true;

		g_PanelMenu.Reveal();

		// The daily checks run as a coroutine that loops for as long as this component lives.
		StartCoroutine( checkDaily() );
	}

	/// <summary>
	/// Polls forever. While a popup is open, the network state is not NULL, a load is in progress,
	/// or the loaded level is neither TOPTALENT_Scene3 nor TOPTALENT_Scene6, it skips the checks.
	/// Each pass then waits 3 seconds, plus 0.1 seconds when skipped.
	/// </summary>
	IEnumerator checkDaily()
	{

 
		while(true)
		{
			if(PopupTask.g_IsPopupOpened || NetworkMain.g_nNetState != NetworkMain.NetState.NULL || LoadTransition.IsLoad ||
				(Application.loadedLevelName != "TOPTALENT_Scene3" && Application.loadedLevelName != "TOPTALENT_Scene6"))
			{
				yield return new WaitForSeconds(0.1f);
			}
			else 
			{
				// The daily-reward panel is spawned when the saved refill time is earlier than the
				// start of today by Main.GlobalTime.
				if(Main.MySaveData.m_DailyRewardRefillTime < Main.GlobalTime.Date)
				{
					g_DailyReward = (GameObject)Instantiate(Resources.Load("Prefabs/DeilyBonus/DeilyBonusPanel"));
				}

				//Shop Week Check
				if(Main.MySaveData.m_dateLastShopWeekCheck < Main.GlobalTime.Date)
				{
					// Walks back one day at a time from today, down to the day after the last
					// check. It adds one to the week count when it meets a Monday and stops there.
					// For example, last check Saturday and today Tuesday: it checks Tuesday, then
					// Monday, and adds one. Several skipped Mondays still add only one.
					DateTime dateCheck = Main.GlobalTime.Date;
					while(Main.MySaveData.m_dateLastShopWeekCheck < dateCheck)
					{
						if(dateCheck.DayOfWeek == System.DayOfWeek.Monday)
						{
							Main.MySaveData.m_nShopWeekCount ++;
							// The count wraps back to 1 once it passes
							// SaveData.SHOP_WEEK_ROOF_MAX.
							if(SaveData.SHOP_WEEK_ROOF_MAX < Main.MySaveData.m_nShopWeekCount)
							{
								Main.MySaveData.m_nShopWeekCount = 1;
							}
							break;
						}
						
						dateCheck = dateCheck.AddDays(-1);
					}
					// Marking today as checked makes this block run at most once per calendar day.
					Main.MySaveData.m_dateLastShopWeekCheck = Main.GlobalTime.Date;
					
					// Counts the days until the next Monday, starting from tomorrow. On a Monday
					// this gives 7; on a Saturday, 2.
					int nCnt = 1;
					while(Main.GlobalTime.Date.AddDays(nCnt).DayOfWeek != DayOfWeek.Monday)
					{
						nCnt ++;
					}

					// 86400 seconds is one day, so the local push is scheduled nCnt days ahead.
					PopupTask.RegistLocalPush("PUSH_ITEMHOT", "", "", (86400 * nCnt));
				}
			}
			yield return new WaitForSeconds(3.0f);

		}
	}

	void Update() {				


		// Click Condition Check
		if(g_blnIsLoaded)
		{
			// On release of the Fire1 button, it casts a ray from the camera tagged GUICamera. It
			// picks the action by the exact name of the hit collider's object: icon_Cash,
			// icon_Coin or icon_Energy.
			if(Input.GetButtonUp("Fire1"))
			{
				Camera guiCamera = (Camera)GameObject.FindWithTag("GUICamera").GetComponent("Camera");
				
				if(guiCamera)
				{
					Ray objRay = guiCamera.ScreenPointToRay(Input.mousePosition);
					
					RaycastHit RayHit;
					
					if(Physics.Raycast(objRay, out RayHit))
					{
						if(RayHit.collider.gameObject.name.CompareTo("icon_Cash") == 0)
						{
							ButtonCash();
						}
						else if(RayHit.collider.gameObject.name.CompareTo("icon_Coin") == 0)
						{
							ButtonCoin();
						}
						else if(RayHit.collider.gameObject.name.CompareTo("icon_Energy") == 0)
						{
							ButtonEnergy();
						}
					}
				}
			}
		}
		
		if(Slider_MyLevel)
		{
			// The slider takes the exp percent scaled to 0–1. The label shows it back as a whole
			// percent by truncation, so 45 becomes Value 0.45 and roughly "45%".
			Slider_MyLevel.Text = Main.MySaveData.GetMyLevel().ToString();
			Slider_MyLevel.Value = Main.MySaveData.GetMyExpPercent() / 100f;

			int Percent = (int)(Slider_MyLevel.Value * 100);
			Text_MyExp.Text = Percent.ToString() + "%";
		}

		if(Slider_MyEnergy)
		{
			// Shows energy as, for example, "7/20", and fills the slider by the same ratio, 0.35.
			Slider_MyEnergy.Text = string.Format("{0:0}/{1:0}",Main.MySaveData.Energy, Main.MySaveData.MaxEnergy);
			Slider_MyEnergy.Value = (float)Main.MySaveData.Energy / (float)Main.MySaveData.MaxEnergy;
		}

		if(Text_MyClosetSizeObj)
		{
			Text_MyClosetSizeObj.Text = string.Format("{0:0}/{1:0}", Main.MySaveData.GetMyClosetSize(), Main.MySaveData.MaxClosetSize );
		}
		
		if(Text_MyCoinObj)
		{
			Text_MyCoinObj.Text = Main.MySaveData.Coin.ToString();
		}
		
		if(Text_MyCashObj)
		{
			Text_MyCashObj.Text = Main.MySaveData.Cash.ToString();
		}	



		// Style point totals for the worn items are refreshed only while both style buttons are
		// active.
		if(g_StyleClubButton.gameObject && g_StyleWorkButton.gameObject && g_StyleClubButton.gameObject.active && g_StyleWorkButton.gameObject.active)
		{

			g_StyleClubButton.Text = Main.g_ItemDataTable.GetStylePointFromItemList(Main.g_MyCharacter.m_nCurItemIndex, EnumList.StyleType.ClubStyle).ToString();
			g_StyleWorkButton.Text = Main.g_ItemDataTable.GetStylePointFromItemList(Main.g_MyCharacter.m_nCurItemIndex, EnumList.StyleType.WorkStyle).ToString();
		}

		// During a load all navigation and style buttons are hidden. Otherwise the style buttons
		// are turned on each frame, and the switch below turns them off again in scenes that do
		// not use them.
		if(LoadTransition.IsLoad)
		{
			g_ButtonMenu.gameObject.SetActiveRecursively(false);
			g_ButtonBack.gameObject.SetActiveRecursively(false);
			g_ButtonExit.gameObject.SetActiveRecursively(false);		
			
			g_StyleClubButton.gameObject.SetActiveRecursively(false);
			g_StyleWorkButton.gameObject.SetActiveRecursively(false);
		}
		else 
		{
			g_StyleClubButton.gameObject.SetActiveRecursively(true);
			g_StyleWorkButton.gameObject.SetActiveRecursively(true);
			switch (g_CurMenuScene)
			{
				
				// Scenes listed here always get Exit only. CashShop gets no navigation button at
				// all, and the career scenes get Back only.
				case EnumList.MenuDepth.Salon:
				case EnumList.MenuDepth.Audition_BestDress:
					// Set Button State
					g_ButtonMenu.gameObject.SetActiveRecursively(false);
					g_ButtonBack.gameObject.SetActiveRecursively(false);
					g_ButtonExit.gameObject.SetActiveRecursively(true);		
					
					g_StyleClubButton.gameObject.SetActiveRecursively(false);
					g_StyleWorkButton.gameObject.SetActiveRecursively(false);
					break;
				case EnumList.MenuDepth.CashShop:
					g_ButtonMenu.gameObject.SetActiveRecursively(false);
					g_ButtonBack.gameObject.SetActiveRecursively(false);
					g_ButtonExit.gameObject.SetActiveRecursively(false);		
					break;
				case EnumList.MenuDepth.CareerMap:
					g_ButtonMenu.gameObject.SetActiveRecursively(false);
					g_ButtonBack.gameObject.SetActiveRecursively(true);
					g_ButtonExit.gameObject.SetActiveRecursively(false);	
					
					g_StyleClubButton.gameObject.SetActiveRecursively(false);
					g_StyleWorkButton.gameObject.SetActiveRecursively(false);
					break;
				case EnumList.MenuDepth.CareerSub:
					g_ButtonMenu.gameObject.SetActiveRecursively(false);
					g_ButtonBack.gameObject.SetActiveRecursively(true);
					g_ButtonExit.gameObject.SetActiveRecursively(false);
					
					g_StyleClubButton.gameObject.SetActiveRecursively(false);
					g_StyleWorkButton.gameObject.SetActiveRecursively(false);
					break;
				case EnumList.MenuDepth.ClubSub:
				case EnumList.MenuDepth.ShopSub:
					// Menu, Back and Exit are reset only when Back is off, so the layout is
					// applied on entry and not forced every frame.
					if(g_ButtonBack.gameObject.active == false)
					{
						// Set Button State
						g_ButtonMenu.gameObject.SetActiveRecursively(false);
						g_ButtonBack.gameObject.SetActiveRecursively(true);
						g_ButtonExit.gameObject.SetActiveRecursively(false);
					}
					
					if(g_CurMenuScene == EnumList.MenuDepth.ClubSub)
					{
						// In the club sub-scene, Back follows ClubMain.IsFlirtEvent: hidden during
						// the event, shown otherwise.
						if(ClubMain.IsFlirtEvent)
						{
							g_ButtonBack.gameObject.SetActiveRecursively(false);
						}
						else
						{
							g_ButtonBack.gameObject.SetActiveRecursively(true);
						}
						g_StyleClubButton.gameObject.SetActiveRecursively(false);
						g_StyleWorkButton.gameObject.SetActiveRecursively(false);	
					}
					break;
				case EnumList.MenuDepth.Audition_Joining:
				case EnumList.MenuDepth.Audition_Vote:
				case EnumList.MenuDepth.Audition_Ranking:
					// Set Button State
					g_ButtonMenu.gameObject.SetActiveRecursively(false);
					g_ButtonBack.gameObject.SetActiveRecursively(false);
					g_ButtonExit.gameObject.SetActiveRecursively(true);
					
					// In the vote scene, Exit is hidden when AuditionSubVote.m_bEnableChoice is
					// false.
					if(g_CurMenuScene == EnumList.MenuDepth.Audition_Vote && AuditionSubVote.m_bEnableChoice == false ||
						g_CurMenuScene == EnumList.MenuDepth.Audition_BestDress )
					{
						g_ButtonExit.gameObject.SetActiveRecursively(false);
					}	
					
					g_StyleClubButton.gameObject.SetActiveRecursively(false);
					g_StyleWorkButton.gameObject.SetActiveRecursively(false);
					break;
				case EnumList.MenuDepth.Street:
					g_ButtonBack.gameObject.SetActiveRecursively(false);
					g_ButtonExit.gameObject.SetActiveRecursively(false);
					// On the street, the Menu toggle shows only when StreetMain.menuState is 0.
					if(StreetMain.menuState == 0)
					{
						g_ButtonMenu.gameObject.SetActiveRecursively(true);
					}
					else
						g_ButtonMenu.gameObject.SetActiveRecursively(false);
					break;
					
				// Any scene not listed falls back to Exit showing and Back hidden, applied only
				// when Exit is currently off.
				default:
					if(g_ButtonExit.gameObject.active == false)
					{
						// Set Button State
						g_ButtonExit.gameObject.SetActiveRecursively(true);
						g_ButtonBack.gameObject.SetActiveRecursively(false);
					}
					break;
			}
			
			// 상태바 글로벌 마켓에서 여러 버튼 중지
			if("GlobalMarket" == ModulePlugin.m_strMarketName)
			{
				// The z test makes the -20 shift happen once. After that Back sits below -10 with
				// its collider off, so it cannot be tapped.
				if(g_ButtonBack.transform.position.z > -10)
				{
					g_ButtonBack.transform.Translate(new Vector3(0,0,-20));
					g_ButtonBack.collider.enabled = false;
				}
			}

		}
		
		// Both refill checks can raise the flag. The save data is then written once per frame, not
		// once per check.
		bool bNeedSave = false;
		CheckVoteRefillTime(ref bNeedSave);
		CheckEnergyRefillTime(ref bNeedSave);
		
		if(bNeedSave)
			Main.MySaveData.SaveNormal();

		// The career rank icon follows whether an AUDITIONPASS duration cash item is held.
		// SetActiveRecursively is called only when the state actually differs.
		if(Main.MySaveData.m_ItemList.HasSameTypeDulationUnStackCashItem(EnumList.CashItemType.AUDITIONPASS) == true)
		{
			if(g_CareerRankIcon.active == false)
			{
				g_CareerRankIcon.SetActiveRecursively(true);
			}
		}
		else 
		{
			if(g_CareerRankIcon.active == true)
			{
				g_CareerRankIcon.SetActiveRecursively(false);
			}
		}

		// The shop sale icon follows Main.IsSaleTime() in the same change-only way.
		if(Main.IsSaleTime())
		{
			//Sale Icon Active
			if(g_ShopSaleIcon.active == false)
			{
				g_ShopSaleIcon.SetActiveRecursively(true);
			}
		}
		else 
		{
			//Sale Icon Disable
			if(g_ShopSaleIcon.active == true)
			{
				g_ShopSaleIcon.SetActiveRecursively(false);
			}
		}

		
		OnPressBackKey();
	}

	/// <summary>
	/// Escape acts only when no popup or friend sub-popup is open and no tutorial is running. Back
	/// takes priority over Exit when both are active, and a null sender is passed as if the button
	/// had been pressed.
	/// </summary>
	void OnPressBackKey()
	{
		if(PopupTask.g_IsPopupOpened == false && FriendInfoPopup.IsSubPopup == false)
		{
			if(Main.g_MissionCheck.CheckInTutorial() == false)
			{
				// back key
				if (Input.GetKeyUp(KeyCode.Escape)) 
				{

					if(g_ButtonBack.gameObject.active == true)
					{
						ButtonBack(null);
					}
					else if(g_ButtonExit.gameObject.active == true)
					{
						ButtonExit(null);
					}
					
				}
			}
		}
	}
	
	public void ButtonMenu(IUIObject obj)
	{
		// While the tutorial runs on the street at steps 3 through 17, pressing the menu calls
		// DisableTutorialAutoCheckOnOneClick(1). At any other step, or in any other scene, it
		// advances the tutorial.
		if(Main.g_MissionCheck.CheckInTutorial())
		{
			short TutorialStep = Main.MySaveData.m_MissionData.m_nTutorialCount;
			
			if(g_CurMenuScene == EnumList.MenuDepth.Street && TutorialStep >= 3 && TutorialStep < 18)
			{
				Main.DisableTutorialAutoCheckOnOneClick(1);
			}
			else 
			{
				Main.g_MissionCheck.GoNextStepTutorialClick();
			}
		}
		// StateNum 1 reveals the menu panel and 0 hides it. Only the street also swaps
		// m_LeftBottomButtons, the opposite way.
		if(g_ButtonMenu.StateNum == 1)
		{
			g_PanelMenu.Reveal();	

			switch(g_CurMenuScene)
			{
				case EnumList.MenuDepth.Street:
					if(m_LeftBottomButtons != null)
					{
						m_LeftBottomButtons.SetActiveRecursively(false);
					}
					break;
			}
		}
		else
		{
			g_PanelMenu.Hide();		

			switch(g_CurMenuScene)
			{
				case EnumList.MenuDepth.Street:
					if(m_LeftBottomButtons != null)
					{
						m_LeftBottomButtons.SetActiveRecursively(true);
					}
				break;
			}
		}
	}

	// 위치 오류 패치
	public void ButtonQuickRadioButtonSelect()
	{
		// Selects the radio button that matches g_CurMenuScene. CashShop maps to the Coffee
		// button, just as ButtonQuickMenu maps Coffee to CashShop. Any other scene leaves the
		// radios unchanged.
		switch(g_CurMenuScene)
		{
			case EnumList.MenuDepth.Career:
				g_ButtonMenu_Career.Value = true;
				break;
			case EnumList.MenuDepth.Club:
				g_ButtonMenu_Club.Value = true;
				break;
			case EnumList.MenuDepth.CashShop:
				g_ButtonMenu_Coffee.Value = true;
				break;
			case EnumList.MenuDepth.Dress:
				g_ButtonMenu_Dress.Value = true;
				break;
			case EnumList.MenuDepth.Salon:
				g_ButtonMenu_Salon.Value = true;
				break;
			case EnumList.MenuDepth.Shop:
				g_ButtonMenu_Shop.Value = true;
				break;
		}
	}

	/// <summary>
	/// Moves the menu to another scene and returns true when a load, a panel swap or a popup has
	/// started. It returns false when the target is already current, when leaving Dress is refused,
	/// or when the needed panel is missing. In that last case g_CurMenuScene has already been set
	/// to the target.
	/// </summary>
	public static bool GoQuickMenu(EnumList.MenuDepth menu)
	{	
		if(menu == EnumList.MenuDepth.CashShop)
		{
			// The cash-shop flag is set even when the target is already current, before the
			// same-scene early return.
			CashShopMain.m_bRecreateScrollListReservedOnEvent = true;
		}
		
		if(g_CurMenuScene == menu)
			return false;

		g_WillMenuScene = menu;

		m_LeftBottomButtons = null;
		GameObject quickMenu = GameObject.FindWithTag("QuickMenu");
		// If the tagged quick-menu toggle is open (StateNum 1), it is toggled closed before
		// moving.
		if(quickMenu && quickMenu.gameObject.active == true)
		{
			UIStateToggleBtn _StateToggle =	(UIStateToggleBtn)quickMenu.GetComponent("UIStateToggleBtn");
			if(_StateToggle.StateNum == 1)
				_StateToggle.ToggleState();
		}


		// The first switch runs leave-actions for the current scene. Salon and the scenes in the
		// following case go straight to TOPTALENT_Scene4 when EnumList.IsScene4(menu) is true, and
		// return early.
		switch(g_CurMenuScene)
		{
			case EnumList.MenuDepth.Salon:
				// Leaving the salon with a positive g_nAllPayValue only opens a yes/no popup with
				// that amount. The scene is not changed, yet true is returned.
				if(0 < SalonMain.g_nAllPayValue)
				{
					PopupTask.LoadPopup("POPUP_STR_REMAINITEM_YESNO", SalonMain.g_nAllPayValue.ToString());
					return true;
				}
				if(EnumList.IsScene4(menu) == true)
				{
					g_CurMenuScene = menu;
					SendFlurryEvent_SelectMemu(menu);
					LoadTransition.Load("TOPTALENT_Scene4", 0.5f);
					return true;
				}
				break;
			case EnumList.MenuDepth.Career:
			case EnumList.MenuDepth.Club:
			case EnumList.MenuDepth.CashShop:
			case EnumList.MenuDepth.Street:
				//Scene3 -> 다른곳으로 이동
				if(EnumList.IsScene4(menu) == true)
				{
					g_CurMenuScene = menu;
					SendFlurryEvent_SelectMemu(menu);
					LoadTransition.Load("TOPTALENT_Scene4", 0.5f);
					return true;
				}
				
				break;
				
			case EnumList.MenuDepth.ShopSub:
				// 상점에서 뷰잉중에 들어왔을 경우 리셋
				Main.g_MyCharacter.AllUndress();
				Main.g_MyCharacter.SetItemList(Main.MySaveData.m_nWearItemIndex, Main.MySaveData.m_nItemInnerUpIndex, Main.MySaveData.m_nItemInnerDownIndex);
				
				GameObject objShopRoom = GameObject.Find("UI_DressRoom Panel");
				if(objShopRoom && objShopRoom.GetComponent<ViewDressRoom>().enabled)
				{
					ChangeScene4Panel(objShopRoom, false);
					objShopRoom.GetComponent<ViewDressRoom>().enabled = false;
				}
				break;
			case EnumList.MenuDepth.Dress:
				// Leaving Dress is refused when CheckStreetOut() fails. A popup is shown and the
				// Dress radio is reselected so the quick menu still matches the current scene.
				if(!Main.g_MyCharacter.CheckStreetOut())
				{
					PopupTask.LoadPopup("POPUP_STR_REQOUT_OK");
					UIRadioBtn _RadioBtn = (UIRadioBtn)GameObject.FindWithTag("QuickMenu_DRESS").GetComponent("UIRadioBtn");
					_RadioBtn.Value = true;
					return false;
				}
				
				GameObject objShopMoving = GameObject.Find("UI_DressRoom Panel");
				if(objShopMoving && objShopMoving.GetComponent<ViewDressRoom>().enabled)
				{
					ChangeScene4Panel(objShopMoving, false);
					objShopMoving.GetComponent<ViewDressRoom>().enabled = false;
				}
				break;
			case EnumList.MenuDepth.Shop:
				GameObject objShop = GameObject.Find("UI_ShopList Panel");
				if(objShop && objShop.GetComponent<ViewShopList>().enabled)
				{
					ChangeScene4Panel(objShop, false);
					objShop.GetComponent<ViewShopList>().enabled = false;
				}
				
				break;
			case EnumList.MenuDepth.Audition_Joining:
			case EnumList.MenuDepth.Audition_Vote:
			case EnumList.MenuDepth.Audition_Ranking:
			case EnumList.MenuDepth.Audition_BestDress:
				Main.g_MyCharacter.AllUndress();
				break;

		}


		
		// The analytics event and the fade-out are sent only for moves that reach this point.
		SendFlurryEvent_SelectMemu(menu);

		Main.CameraCircleFadeIn(false);
		
		// 성능 개선 1. 아바타 뷰잉 씬이 통합 됨에 따라 해당 이전 씬에 로드된 것들은 통합으로 넘어가야함.
		switch(menu)
		{
			case EnumList.MenuDepth.Dress:
			case EnumList.MenuDepth.ShopSub:
			case EnumList.MenuDepth.Audition_Joining:
				//Scene3 -> Scene4
				g_CurMenuScene = menu;
				

				if(menu == EnumList.MenuDepth.ShopSub)
				{
					UIRadioBtn _RadioBtn = (UIRadioBtn)GameObject.FindWithTag("QuickMenu_SHOP").GetComponent("UIRadioBtn");
					_RadioBtn.Value = true;
				}
				else if(menu == EnumList.MenuDepth.Dress || menu == EnumList.MenuDepth.Audition_Joining)
				{
					UIRadioBtn _RadioBtn = (UIRadioBtn)GameObject.FindWithTag("QuickMenu_DRESS").GetComponent("UIRadioBtn");
					_RadioBtn.Value = true;
					Main.MySaveData.m_MissionData.m_blnVisitDress = true;
				}
				
				GameObject objShop = GameObject.Find("UI_DressRoom Panel");

				if(!objShop)
				{
					return false;
				}

				// ChangeScene4Panel(true) moves the panel's y to the non-positive side. Then the
				// view component is enabled and the camera fade is called with true.
				ChangeScene4Panel(objShop, true);
				objShop.GetComponent<ViewDressRoom>().enabled = true;
	
				Main.CameraCircleFadeIn(true);
				
				return true;
			case EnumList.MenuDepth.Career:
			case EnumList.MenuDepth.CareerMap:
				//Scene3 -> Scene7
				g_CurMenuScene = menu;
				LoadTransition.Load("TOPTALENT_Scene7", 0.5f);
				return true;
			
			case EnumList.MenuDepth.CashShop:
				g_CurMenuScene = menu;
				LoadTransition.Load("TOPTALENT_Scene6", 0.5f);
				return true;
			case EnumList.MenuDepth.Shop:
				//Scene3 -> Scene4
					
				if(g_CurMenuScene != EnumList.MenuDepth.ShopSub)
					Main.CameraCircleFadeIn(true);
				
				g_CurMenuScene = menu;
				
				UIRadioBtn _RadioBtn2 = (UIRadioBtn)GameObject.FindWithTag("QuickMenu_SHOP").GetComponent("UIRadioBtn");
				_RadioBtn2.Value = true;
				
				GameObject objShopList = GameObject.Find("UI_ShopList Panel");
				
				if(!objShopList)
				{
					return false;
				}

				ChangeScene4Panel(objShopList, true);
				
				objShopList.GetComponent<ViewShopList>().enabled = true;
				
				return true;		
			
			case EnumList.MenuDepth.Street:
				//Scene3 -> Street
				
				StreetMain.g_MenuPosition = g_CurMenuScene;
				g_CurMenuScene = menu;
				LoadTransition.Load("TOPTALENT_Scene3", 0.5f);
				return true;
			
			case EnumList.MenuDepth.Salon:
				g_CurMenuScene = menu;
				LoadTransition.Load("TOPTALENT_Scene8", 0.5f);
				return true;


			case EnumList.MenuDepth.Club:
				g_CurMenuScene = menu;
				LoadTransition.Load("TOPTALENT_Scene5", 0.5f);
				return true;
			
			case EnumList.MenuDepth.Audition_Vote:
			case EnumList.MenuDepth.Audition_Ranking:
			case EnumList.MenuDepth.Audition_BestDress:
				g_CurMenuScene = menu;
				LoadTransition.Load("TOPTALENT_Scene9", 0.5f);
				return true;

		}
		// Targets with no case here, such as Street's sub-menus, return false after the
		// leave-actions and fade have run.
		return false;
	}

	/// <summary>
	/// Logs a menu selection to analytics under key Common_MenuSelection, category Menu. Main menus
	/// use their string-table caption; the others use a fixed name. A menu with no case leaves the
	/// name null, and no event is sent.
	/// </summary>
	public static void SendFlurryEvent_SelectMemu(EnumList.MenuDepth nMenu)
	{
		
		string strFlurryKeyString = "Common_MenuSelection";
		string strFlurryCategory = "Menu";
		
		string strFlurryMenuName = null;
		
		switch(nMenu)
		{
		case EnumList.MenuDepth.Dress:
			strFlurryMenuName = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.DRESS);
			break;
		case EnumList.MenuDepth.Career:
			strFlurryMenuName = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.CAREER);
			break;
		case EnumList.MenuDepth.Shop:
			strFlurryMenuName = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.SHOP);
			break;
		case EnumList.MenuDepth.Club:
			strFlurryMenuName = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.CLUB);
			break;
		case EnumList.MenuDepth.Salon:
			strFlurryMenuName = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.SALON);
			break;
		case EnumList.MenuDepth.CashShop:
			strFlurryMenuName = Main.g_StringDataTable.GetStringData((int)BUTTON_NAME_STR_ID.COFFEE);
			break;
		case EnumList.MenuDepth.Schedular:
			strFlurryMenuName = Main.g_StringDataTable.GetStringData(154);
			break;
		case EnumList.MenuDepth.Friend:
			strFlurryMenuName = Main.g_StringDataTable.GetStringData(153);
			break;
		case EnumList.MenuDepth.Audition_Joining:
			strFlurryMenuName = "Audition Joining";
			break;
		case EnumList.MenuDepth.Audition_Ranking:
			strFlurryMenuName = "Audition Ranking";
			break;
		case EnumList.MenuDepth.Audition_Vote:
			strFlurryMenuName = "Audition Vote";
			break;
		case EnumList.MenuDepth.Audition_BestDress:
			strFlurryMenuName = "Audition BestDress";
			break;
		case EnumList.MenuDepth.Collection:
			strFlurryMenuName = "Collection";
			break;
		case EnumList.MenuDepth.HELP:
			strFlurryMenuName = "Help";
			break;
		case EnumList.MenuDepth.Setting:
			strFlurryMenuName = "Setting";
			break;
		case EnumList.MenuDepth.GalrarexHub:
			strFlurryMenuName = "Com2usHub";
			break;
		case EnumList.MenuDepth.MoreGame:
			strFlurryMenuName = "MoreGame";
			break;
		}
		
		if(strFlurryMenuName != null)
		{
			ModulePlugin.g_flurry.logEvent ( strFlurryKeyString, strFlurryCategory, strFlurryMenuName );
		}
	}
	
	
	/// <summary>
	/// Only taps are handled. The tapped radio is matched by reference against the six quick-menu
	/// buttons and mapped to a menu scene.
	/// </summary>
	public void ButtonQuickMenu(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

		UIRadioBtn _RadioBtn = (UIRadioBtn)ptr.targetObj;

		bool blnCheckMenuChange = false;

		if(g_CurMenuScene == EnumList.MenuDepth.Dress && _RadioBtn != g_ButtonMenu_Dress)
		{
			// Leaving Dress is refused when an inner top or bottom is worn (index not -1) or no
			// shoes are worn (index -1). The Dress radio is reselected and the menu toggle flipped
			// before returning.
			if(Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.InnerUp] != -1 ||
			   Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.InnerDown] != -1 ||
				Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.Shoes] == -1 )
			{
				PopupTask.LoadPopup("POPUP_STR_REQOUT_OK");
				g_ButtonMenu_Dress.Value = true;
				g_ButtonMenu.ToggleState();
				return;
			}
		}

		if (_RadioBtn == g_ButtonMenu_Career)
		{
			blnCheckMenuChange = GoQuickMenu(EnumList.MenuDepth.Career);
		}
		else if (_RadioBtn == g_ButtonMenu_Club)
		{
			blnCheckMenuChange = GoQuickMenu(EnumList.MenuDepth.Club);
		}
		else if (_RadioBtn == g_ButtonMenu_Coffee)
		{
			blnCheckMenuChange = GoQuickMenu(EnumList.MenuDepth.CashShop);
		}
		else if (_RadioBtn == g_ButtonMenu_Dress)
		{
			blnCheckMenuChange = GoQuickMenu(EnumList.MenuDepth.Dress);
		}
		else if (_RadioBtn == g_ButtonMenu_Salon)
		{
			blnCheckMenuChange = GoQuickMenu(EnumList.MenuDepth.Salon);
		}
		else if (_RadioBtn == g_ButtonMenu_Shop)
		{
			blnCheckMenuChange = GoQuickMenu(EnumList.MenuDepth.Shop);	
		}

	}
	
	public void ButtonCash()
	{
		// Cash and Coin both open the cash shop on the ATM page, at reserved scroll position 1 and
		// 0 respectively.
		Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.ATM;
		Main.g_fCashReservedOpenpagePos = 1f;

		GoQuickMenu(EnumList.MenuDepth.CashShop);
	}
	public void ButtonCoin()
	{
		Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.ATM;
		Main.g_fCashReservedOpenpagePos = 0f;

		GoQuickMenu(EnumList.MenuDepth.CashShop);
	}
	
	public void ButtonEnergy()
	{
		// Energy sets only the page, so the reserved scroll position keeps whatever value it had
		// last.
		Main.g_nCashReservedOpenpage = EnumList.CashItemShopType.ENERGY;

		GoQuickMenu(EnumList.MenuDepth.CashShop);
	}

	/// <summary>
	/// Exit hides the career ad, advances the tutorial, and always returns to the street.
	/// </summary>
	public void ButtonExit(IUIObject obj)
	{
		CarrerRoomMain.ShowAD(false);

		Main.g_MissionCheck.GoNextStepTutorialClick();
		GoQuickMenu(EnumList.MenuDepth.Street);
	}

	/// <summary>
	/// Back depends on the scene. CareerMap closes the map and returns to Career, unless the car is
	/// moving. CareerSub saves everything and reloads TOPTALENT_Scene7 with the restore flag set.
	/// ShopSub returns to Shop. ClubSub returns to Club, unless the flirt popup is open. Other
	/// scenes do nothing beyond the tutorial step.
	/// </summary>
	public void ButtonBack(IUIObject obj)
	{
		Main.g_MissionCheck.GoNextStepTutorialClick();
		if(g_CurMenuScene == EnumList.MenuDepth.CareerMap)
		{
			if(!CarrerMapControl.IsCarMoving)
			{
				
				// The object ScriptObject_Scene7 must exist with a CarrerRoomMain component,
				// because its result is used without a null check.
				GameObject curSceneObj = GameObject.Find("ScriptObject_Scene7");
				CarrerRoomMain CarrerMain = curSceneObj.GetComponent<CarrerRoomMain>();
				
				CarrerMain.ShowMap(false);
				g_CurMenuScene = EnumList.MenuDepth.Career;
			}
		}
		else if(g_CurMenuScene == EnumList.MenuDepth.CareerSub)
		{
			g_ButtonMenu.gameObject.SetActiveRecursively(true);
			g_ButtonBack.gameObject.SetActiveRecursively(false);
			
			Main.g_bCareerDoRestore = true;
			g_CurMenuScene = EnumList.MenuDepth.CareerMap;

			Main.MySaveData.SaveAll();
			LoadTransition.Load("TOPTALENT_Scene7", 0.5f);
		}
		else if(g_CurMenuScene == EnumList.MenuDepth.ShopSub)
		{
			GoQuickMenu(EnumList.MenuDepth.Shop) ;
		}
		else if(g_CurMenuScene == EnumList.MenuDepth.ClubSub)
		{
			if(ClubFlirtPopup.IsOpened == false)
			{
				Main.PlayBGMNormal();
				GoQuickMenu(EnumList.MenuDepth.Club);
			}
		}
	}


	void CheckVoteRefillTime(ref bool bNeedSave)
	{
		// Vote 리필 구문
		if(Main.MySaveData.Vote < SaveData.VOTE_MAX_NUM)
		{
			// VoteRefillTime holds when the next vote is due. Once that time has passed, one vote
			// is earned, plus one for each full interval since. With an interval of 600 s and 1300
			// s overdue, it adds (ushort)(1300/600 + 1) = 3 votes, and the next one is due in 600
			// - 100 = 500 s.
			double deltaTimeSecs = (Main.GlobalTime - Main.MySaveData.VoteRefillTime).TotalSeconds;
			
			if(deltaTimeSecs > 0)
			{
				Main.MySaveData.Vote += (ushort)((deltaTimeSecs / SaveData.VOTE_REFILL_TIME) + 1);
				// Past the cap, the count is clamped and the due time set to DateTime.MaxValue.
				// Because this only runs while Vote is below the cap, the next pass after spending
				// a vote sees a negative delta and adds nothing.
				if(SaveData.VOTE_MAX_NUM < Main.MySaveData.Vote)
				{
					Main.MySaveData.Vote = SaveData.VOTE_MAX_NUM;
					Main.MySaveData.VoteRefillTime = DateTime.MaxValue;
				}
				else 
				{
					Main.MySaveData.VoteRefillTime = Main.GlobalTime.AddSeconds(SaveData.VOTE_REFILL_TIME - (deltaTimeSecs%SaveData.VOTE_REFILL_TIME));
				}

				bNeedSave = true;
			}
		}
	}

	void CheckEnergyRefillTime(ref bool bNeedSave)
	{
		double deltaTimeSecs = 0;

		// 기력 리필구문
		if(Main.MySaveData.Energy < Main.MySaveData.MaxEnergy)
		{
			// Energy follows the same scheme as votes, but uses the per-player
			// MyEnergyRefillTimeSec and lets IncreaseEnergy apply the gain. deltaTimeSecs is then
			// reused to hold the seconds left until the next point, which the timer text shows.
			deltaTimeSecs = (Main.GlobalTime - Main.MySaveData.EnergyRefillTime).TotalSeconds;
			
			if(deltaTimeSecs > 0)
			{	
				Main.MySaveData.IncreaseEnergy((int)(deltaTimeSecs/Main.MySaveData.MyEnergyRefillTimeSec)+1);
				deltaTimeSecs = Main.MySaveData.MyEnergyRefillTimeSec - (deltaTimeSecs % Main.MySaveData.MyEnergyRefillTimeSec);
				Main.MySaveData.EnergyRefillTime = Main.GlobalTime.AddSeconds(deltaTimeSecs);	
				bNeedSave = true;
			}
			else
			{
				// When the due time is still ahead, the negated delta is exactly the time
				// remaining.
				deltaTimeSecs = -deltaTimeSecs;
			}
			
			if(Text_RefillEnergyRemainTime)
			{
				// The remaining seconds are shown as mm:ss, so 125 s reads "02:05".
				Text_RefillEnergyRemainTime.Text = string.Format("{0:00}:{1:00}",(int)(deltaTimeSecs / 60), (int)(deltaTimeSecs % 60));
				if(Text_RefillEnergyRemainTime.gameObject.active == false)
				{
					Text_RefillEnergyRemainTime.gameObject.active = true;
				}
			}

			// Any energy-full effect is removed while energy is below the maximum.
			if(Sprite_FullAnim != null)
			{
				Sprite_FullAnim.Delete();
				DestroyImmediate(Sprite_FullAnim.gameObject);
				Sprite_FullAnim = null;
			}
			
		}
		// When energy is full and the timer is still showing, the timer is hidden and the full
		// effect is spawned. Hiding the timer makes this run once per fill, until energy drops
		// again.
		if(Text_RefillEnergyRemainTime && Main.MySaveData.Energy >= Main.MySaveData.MaxEnergy && Text_RefillEnergyRemainTime.gameObject.active == true)
		{
			GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Effect/eff_status_Energy_Full"));
			GameObject clockObj = GameObject.Find("UI_Main Panel/Main_Top/Back_Time").gameObject;
			Text_RefillEnergyRemainTime.gameObject.active = false;
			
			Sprite_FullAnim = (PackedSprite)ani.GetComponent("PackedSprite");			

			Vector3 aniVec = ani.transform.localPosition;

			// The effect is parented under Back_Time, and its prefab local position is reapplied
			// so it keeps its offset relative to the clock.
			ani.transform.parent = clockObj.transform;
			ani.transform.localPosition = aniVec;
		}
	}

	/// <summary>
	/// Moves a scene-4 panel by flipping only the sign of its y. Showing forces y to zero or below,
	/// and hiding forces it to zero or above, so a panel at y = 300 shows at -300 and hides back at
	/// 300. Calling either one twice leaves the panel where it is.
	/// </summary>
	public static void ChangeScene4Panel(GameObject obj, bool IsShow)
	{
		if(IsShow)
		{
			obj.transform.position = new Vector3(obj.transform.position.x, ((obj.transform.position.y > 0) ? obj.transform.position.y * (-1) : obj.transform.position.y) , obj.transform.position.z);
		}
		else
		{
			obj.transform.position = new Vector3(obj.transform.position.x, Mathf.Abs(obj.transform.position.y) , obj.transform.position.z);
		}
	}
}
