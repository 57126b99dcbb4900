/*
 * Drives the launcher screen through a numbered start-up sequence and then through a second
 * sequence that syncs save data and loads the first game scene. Each frame, Update reads the
 * static g_LaunchStep counter and the g_LaunchState bit flags, runs at most one DoLaunchStep case,
 * and that case or a callback advances the counter. Some steps only start asynchronous work, such
 * as a login, a network request or the asset-bundle coroutine, and leave the counter on a value
 * Update does not dispatch until that work moves it on. Once the game-start button is pressed,
 * g_RunStep drives DoRunStep in the same way and blocks the other buttons while it is non-zero.
 */
using UnityEngine;
using System;
using System.Collections;

public class LauncherMain : MonoBehaviour {

	public enum LauncherType
	{
		NULL,
		CONNECTING,
		UPDATE_CHECK,
		UPDATE,
		UPDATE_COMPLETE,
		GAME_START,
		LOGIN,
		INPUT_LOGIN,
		OPTION
	};
	
	public GameObject		ObjGameMain;
	public GameObject		ObjGameGradeALL;
	public GameObject		ObjGameGrade15;
	public GameObject		ObjGameGrade12;
	/// <summary>
	/// Seconds the age-rating image has been shown in launch step 1; reset to zero in step 0.
	/// </summary>
	private float			m_fGradeShowCheckTime;
	
	public GameObject		ObjAgreementBTN;
	
	public GameObject		ObjChinaGrade12;

	public GameObject		ObjGameLoadUI;

	public UIButton			ButtonGameStart;
	public UIButton			ButtonLogOut;
	
	public GameObject 		SpriteHubLoginWelcome;
	
	[HideInInspector]
	public LauncherType 	m_State = LauncherType.NULL;
	private LauncherType 	m_prevState = LauncherType.NULL;

	public GameObject 		objPanelRight;
	public GameObject 		ObjConnectingPanel;
	public SpriteText 		TextInputLoginID;
	public SpriteText 		TextInputLoginPassword;
	public SpriteText 		TextConnecting;
	
	public UITextField 		TextFieldInputLoginID;
	public UITextField 		TextFieldInputLoginPassword;
	
	public GameObject 		PrefabOptionPanel;

	/// <summary>
	/// Static so the launch position survives scene reloads; Start caps it at 6 when the scene is
	/// entered again.
	/// </summary>
	public static int 		g_LaunchStep 	= 0;
	/// <summary>
	/// Zero means idle; any positive value makes Update call DoRunStep and makes every button
	/// handler return early.
	/// </summary>
	public static int 		g_RunStep 		= 0;
	
    /// <summary>
    /// Values are single bits (1, 2, 4, 8) that are OR-ed into g_LaunchState, so several can be set
    /// together.
    /// </summary>
    public enum LaunchState
    {
        NULL = 0,
        INIT_BASE_MODULES = 1,
        INIT_NEWS = 2,
		LOGIN_HUB = 4,
		ACTIVEUSER_DONE = 8,
        MAX = 9,
    }
	public static int g_LaunchState = (int)LaunchState.NULL;

    private float		loadTimeCount;
    private int   		nLoadingCount;

	private WWW 		wwwString;
	private WWW 		wwwData;

    private int nUpdateIndex;

	private bool IsGuestLogin = true;
	public static bool IsPressGameStartButton = false;
	
	private string strLastLoginUserName 	= string.Empty;
	private readonly string strXMLVerTitle 	= "Data Ver : ";
	
	private GameObject ObjMain 		= null;
	private GameObject ObjLoading 	= null;
	/// <summary>
	/// Indexed by the integer value of the save data's language code, so slot order must match that
	/// enum; ResetUI fills slots 0 to 4.
	/// </summary>
	private GameObject[] ObjTitles	= new GameObject[7];

	/// <summary>
	/// Set in run step 4 when the server copy of the save is chosen, so step 5 knows it must reload
	/// the save after the download.
	/// </summary>
	private bool	g_bDownFlag	= false;
	
	void Start()
	{
        Main.GlobalTime = System.DateTime.Now;

        Input.multiTouchEnabled = false;

		ModulePlugin.ShowProgressIndicator(true);

		// Pushes the start button's parent 100 units back along z and turns off its collider;
		// launch step 11 moves it forward by the same amount and enables it.
		ButtonGameStart.gameObject.transform.parent.Translate(new Vector3(0.0f, 0.0f, 100.0f));
		ButtonGameStart.collider.enabled = false;
		SpriteHubLoginWelcome = null;
		
		// 최초1회 설정
        if (g_LaunchStep == 0 )
        {
			GameObject ObjLoad			= (GameObject)Instantiate(Resources.Load("Prefabs/_Screen_Filter"));
			DontDestroyOnLoad(ObjLoad);
		  
			// Keeps only digits, commas, carets and periods, so "iPhone OS 6.1" becomes "6.1"; the
			// next line then strips everything but digits, giving "61" and 61.0f.
			Main.g_OSVersion 					= System.Text.RegularExpressions.Regex.Replace(SystemInfo.operatingSystem, @"[^\d,^.]", string.Empty);
			string strVersion					= System.Text.RegularExpressions.Regex.Replace(Main.g_OSVersion, @"[^\d]", string.Empty);
			float fOSVersion					= float.Parse(strVersion);

			Main.g_bLenseFlaresEnable			= false;
	        Main.g_IsLowLevelPhone				= CheckLowLevelPhone();
			
			Main.g_fRatioWidthByHeight			= (float)Screen.width/(float)Screen.height;
		}
        
        IsPressGameStartButton = false;
        
        StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.Null;
        
		// When the scene is entered again, launches that had got past step 6 resume at step 6, so
		// the server connection, table loading and title UI run again.
		if(g_LaunchStep > 6)
			g_LaunchStep = 6;
	}
	
	/// <summary>
	/// Puts the title screen back into its pre-login layout; it runs in launch steps 3 and 7 and so
	/// may see UI built by an earlier pass.
	/// </summary>
	private void ResetUI()
	{
		ObjGameMain.SetActiveRecursively(true);
	    ObjAgreementBTN.SetActiveRecursively(false);
		ObjChinaGrade12.SetActiveRecursively(false);
		for (int i = 0; i < 7; i++)
			ObjTitles[i] = null;
		
		SpriteText ObjText 						= (GameObject.Find("TEXT_VerValue")).GetComponent<SpriteText>();
		ObjText.Text							= "Ver." + Main.APP_VERSION;
		
		ObjTitles[0]								= GameObject.Find("Title_Korea");
		ObjTitles[1]								= GameObject.Find("Title_English");
		ObjTitles[2]								= GameObject.Find("Title_Japan");
		ObjTitles[3]								= GameObject.Find("Title_ChinaKan");
		ObjTitles[4]								= GameObject.Find("Title_ChinaBun");
		
		ObjConnectingPanel.transform.position	= new Vector3(0.0f, -800.0f, -1.0f);
		ButtonLogOut.gameObject.SetActiveRecursively(false);
	
		// A z below 50 means the start button is still in its forward, visible position from step
		// 11, so it is pushed back and disabled again; a button that is already back is left
		// alone, so the offset never stacks.
		if ((ButtonGameStart.gameObject.transform.parent.position.z) < 50.0f)
		{
			ButtonGameStart.gameObject.transform.parent.Translate(new Vector3(0.0f, 0.0f, 100.0f));
			ButtonGameStart.collider.enabled = false;
		}
		
        // Drops the welcome banner created in step 11 so a later step 11 can create a fresh one.
        if (null != SpriteHubLoginWelcome)
			Destroy(SpriteHubLoginWelcome);
	}

    /// <summary>
    /// Returns true when the device model string contains any of a fixed list of model substrings;
    /// step 2 mutes all audio for these devices.
    /// </summary>
    private bool CheckLowLevelPhone()
    {
        string strDeviceModel = SystemInfo.deviceModel;

        if(strDeviceModel.Contains("SHW-M110S") == true)
            return true;
		else if(strDeviceModel.Contains("SHW-M100S") == true)
			return true;
		else if(strDeviceModel.Contains("SHW-M130L") == true)
			return true;
		else if(strDeviceModel.Contains("SHW-M130K") == true)
			return true;
		else if(strDeviceModel.Contains("SHW-M190S") == true)
			return true;
		
		return false;
    }

    private bool CheckLowLevelPhone_iOS()
    {
		return false;
    }

	/// <summary>
	/// Sends the launch analytics event with the type "Total", then sends it a second time with the
	/// type "HubLogin" only when the save is not a guest ID and a hub login is active.
	/// </summary>
	public static void SendFlurryEvent_OnLaunched()
    {
        string strTitle 					= "Common_Initialize";
        string strTypeName1 				= "Count";
        string strTypeName2 				= "Total";
		
        ModulePlugin.g_flurry.logEvent(strTitle, strTypeName1, strTypeName2);

		if (false == (Main.MySaveData.IsGuestID) && (ModulePlugin.IsHubLogin()))
		{
		 	strTypeName2		= "HubLogin";
	 		ModulePlugin.g_flurry.logEvent(strTitle, strTypeName1, strTypeName2);
		}
	}
	
	/// <summary>
	/// Converts the language code into the analytics type name. A code outside the switch leaves
	/// the type name null. bIsStart logs under the default-language title instead of the selection
	/// title.
	/// </summary>
	public static void SendFlurryEvent_OnLanguageChange(EnumList.LangCode nLangCode, bool bIsStart = false)
    {
        string strTitle 					= "Common_LanguageSelection";
        string strTypeName1 				= "Count";
        string strTypeName2 				= null;
		
		switch (nLangCode)
		{
		case EnumList.LangCode.CHINESE_S:		strTypeName2	= "Chinese_Simple";		break;
		case EnumList.LangCode.CHINESE_T:		strTypeName2	= "Chinese_Traditional";break;
		case EnumList.LangCode.ENGLISH:			strTypeName2	= "English_Simple";		break;
		case EnumList.LangCode.JAPANESE:		strTypeName2	= "Japanes";			break;
		case EnumList.LangCode.KOREAN:			strTypeName2	= "Korean";				break;
		case EnumList.LangCode.GERMAN:			strTypeName2	= "German";				break;
		case EnumList.LangCode.FRANCH:			strTypeName2	= "Franch";				break;
		}

		if (bIsStart == true)
	        strTitle  = "Common_LanguageDefault";


        ModulePlugin.g_flurry.logEvent(strTitle, strTypeName1, strTypeName2);
	}
	
	/// <summary>
	/// Loads every data table by its file name; the street size is read only after the career table
	/// has loaded because it comes from that table.
	/// </summary>
	private void LoadAllXMLData()
	{
		Main.g_CollectionDataTable.Load("collection_table", true);
		Main.g_CharacterExpTable.Load("characterEXP_table", true);
		Main.g_AbilityExpTable.Load("statusEXP_table", true);
		Main.g_ItemDataTable.Load("item_table", true);
		Main.g_JobDataTable.Load("job_table", true);
		Main.g_CareerDataTable.Load("career_table", true);
		Main.g_CareerKindDataTable.Load("careerkind_table", true);
		Main.g_ShopListDataTable.Load("shop_table", true);
		Main.g_DailyBonusDataTable.Load("dailybonus_table", true);
		Main.g_HairColorDataTable.Load("haircolor_table", true);
		Main.g_MissionCheck.Load("Mission_Table", true);
		Main.g_AbilityJobListTable.Load("SelfDEV", true);
		Main.g_ClubListInfoDataTable.Load("club_table", true);
		Main.g_ClubNPCDataTable.Load("NPC_data_table", true);
		Main.g_ClubNPCLookTable.Load("NPC_look_table", true);
		
		Main.g_nStreetSize	= Main.g_CareerDataTable.GetStreetSize();
	}
	
	/// <summary>
	/// Title objects that do not match the current language are moved 5.5 units back along z, and
	/// the matching one is moved 5.5 forward. The z checks (below 5, above 4) make repeated calls
	/// leave each object where it is instead of moving it again.
	/// </summary>
	private void OnLanguageChange()
	{
		for (int i = 0; i < 7; i++)
		{
			if ((null != ObjTitles[i]) && (i != (int)Main.MySaveData.m_LangCode))
			{
				if (ObjTitles[i].transform.position.z < 5.0f)
					ObjTitles[i].transform.Translate(new Vector3(0.0f, 0.0f, 5.5f));
			}
		}
		
		if (ObjTitles[(int)Main.MySaveData.m_LangCode].transform.position.z > 4.0f)
			ObjTitles[(int)Main.MySaveData.m_LangCode].transform.Translate(new Vector3(0.0f, 0.0f, -5.5f));
	}
	
	/// <summary>
	/// Each case runs its work once and then changes g_LaunchStep. Cases 5, 8 and 10 do not exist
	/// here, so the sequence waits on those values until other code moves the counter.
	/// </summary>
	private void DoLaunchStep(int nStep)
	{
		switch (nStep)
		{
		case 0:
			ModulePlugin.g_script.LoadBasicData();
			// If the save path equals the MAC address with its colons removed, the hub-login bit
			// is set straight away. Otherwise an auto-login or a guest login is started, and its
			// named callback is passed in.
			if (SaveData.g_strSavePath == (ModulePlugin.m_strMacAdress ?? string.Empty).Replace(":", string.Empty))
			{
				g_LaunchState |= (int)LaunchState.LOGIN_HUB;
			}
			else
			{
				ModulePlugin.s_bAutoLogin = true;
				if (Main.MySaveData.IsGuestID == false)
				{
					DRATADEXHubAndroid.DRATADEXHub.AutoLogin(ModulePlugin.g_GameObject, "OnHubLoginCB");
				}
				else
				{
					DRATADEXHubAndroid.DRATADEXHub.GuestLogin(ModulePlugin.g_GameObject, "OnHubGuestLoginCB");
				}
			}

			m_fGradeShowCheckTime = 0.0f;
			++g_LaunchStep;
			break;
		case 1:
			if (Main.g_SystemLanguage == SystemLanguage.Korean)
			{
				if (ModulePlugin.m_strMarketName == "TStore")
				{
					ObjGameGrade15.SetActiveRecursively(true);
				}
				else if (ModulePlugin.m_strMarketName == "GlobalMarket" || ModulePlugin.m_strMarketName == "AppleStore")
				{
					ObjGameGrade12.SetActiveRecursively(true);
				}
				else
				{
					ObjGameGradeALL.SetActiveRecursively(true);
				}
				
				ModulePlugin.ShowProgressIndicator(false);

				m_fGradeShowCheckTime += Time.deltaTime;
				
				// The rating image stays up until more than 4 seconds (5 minus 1) have built up
				// across frames; only Korean-language systems show it at all.
				if(m_fGradeShowCheckTime > (5.0f -1.0f))
				{				
					ModulePlugin.ShowProgressIndicator(true);
					++g_LaunchStep;
				}
			}
			else
			{
				ModulePlugin.ShowProgressIndicator(true);
				++g_LaunchStep;
			}
			break;
        case 2:
            // Update runs this case only when g_LaunchState is exactly 7 (base modules, news and
            // hub login); the active-user module started here is awaited by step 3 through the
            // ACTIVEUSER_DONE bit.
            ShowUserAgreeUI();
			ModulePlugin.m_ModuleActiveUser.start();
			ModulePlugin.m_bDoneInit = true;
			Main.IsMainLoaded	= true;
			
			if (Main.g_IsLowLevelPhone == true)
			{
				Main.MySaveData.m_fOptionSoundBGMVolume		= 0.0f;
				AudioManager.m_Volume		= Main.MySaveData.m_fOptionSoundEffectVolume	= 0.0f;
			}
			
			++g_LaunchStep;
			break;
        case 3:
            ModulePlugin.ShowProgressIndicator(false);
            ResetUI();
			++g_LaunchStep;
			break;
		case 4:
			// Moves the counter to 5, which Update does not dispatch; the coroutine raises it to 6
			// on success, and the retry button lowers it back to 4.
			StartCoroutine(CheckAndDownloadAssetBundle());
			++g_LaunchStep;
			break;
		case 6:
			ModulePlugin.g_script.ConnectInstallCube();
			++g_LaunchStep;
			break;
		case 7:
			ModulePlugin.g_NewsBanner.show();
			LoadAllXMLData();
			Main.LoadStringTable(Main.MySaveData.m_LangCode);
			Main.SetSpriteTextMulLanguage(true);
			
			// Schedules the local notification 7*24*60*60 = 604800 seconds ahead, which is seven
			// days.
			PopupTask.RegistLocalPush("PUSH_COMEBACK", string.Empty, string.Empty, 7 * 24 * 60 * 60);

			if (ModulePlugin.m_strMacAdress == null)
			{
				PopupTask.LoadPopup("POPUP_STR_MACADDFAIL_OK");
			}
			
			ResetUI();
			// With a hub login, a server connect is requested and the counter stops at 8 until
			// other code moves it; without one, adding 4 jumps to 11 and skips the server and
			// guest-save steps.
			if (ModulePlugin.IsHubLogin() == true)
			{
				ModulePlugin.ShowProgressIndicator(false);
				NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Connecting, null, NetworkMain.PopupVisible.All);
				// Registers the retry handler so that pressing "yes" on a network error popup asks
				// for the connection again.
				Main.g_Script.NetworkErrorYesCallback = DoNetworkErrorSeverConnect;
				++g_LaunchStep;
			}
			else g_LaunchStep += 4;
			break;
		case 9:
			// With no hub target UID there is no guest save to delete, so adding 2 moves to step
			// 11; otherwise the delete request is sent and the counter waits at 10.
			if (null == NetworkMain.m_DelSaveFileInfo.m_strHubTargetUID)
			{
				g_LaunchStep += 2;
			}
			else
			{
				NetworkMain.g_script.ReqeustData(NetworkMain.NetState.SaveData_DeleteGuestSave, null, NetworkMain.PopupVisible.All);
				++g_LaunchStep;
			}
			break;
 		case 11:
			if (ModulePlugin.IsHubLogin() == true)
			{
				ButtonLogOut.gameObject.SetActiveRecursively(true);

   				SpriteHubLoginWelcome = (GameObject)Instantiate(Resources.Load("Prefabs/Art_Title/Back_Welcome"));

				// Copies the prefab's local position before re-parenting, then puts it back, so
				// the banner keeps its prefab offset under the right panel.
				Vector3 vLocalPosition = new Vector3(SpriteHubLoginWelcome.transform.localPosition.x, SpriteHubLoginWelcome.transform.localPosition.y, SpriteHubLoginWelcome.transform.localPosition.z);
				SpriteHubLoginWelcome.transform.parent = objPanelRight.transform;
				SpriteHubLoginWelcome.transform.localPosition = vLocalPosition;
				
				SpriteText[] HubTextInfoArray	= SpriteHubLoginWelcome.GetComponentsInChildren<SpriteText> (true);
				foreach (SpriteText HubTextInfo in HubTextInfoArray)
				{
					if (HubTextInfo.name.IndexOf("TEXT_UserName") >= 0 )
					{
						HubTextInfo.Text	= Main.MySaveData.m_strHubID;
					}
					else if (HubTextInfo.name.IndexOf("TEXT_Welcome") >= 0 )
					{
						HubTextInfo.Text = Main.g_StringDataTable.GetStringData(999);
					}
				}
			}
			else
			{
				ButtonLogOut.gameObject.SetActiveRecursively(false);
				if ((null != SpriteHubLoginWelcome))
				{
					SpriteHubLoginWelcome.SetActiveRecursively(false);
				}
			}
			
		    // Reverses the +100 z offset from Start and ResetUI, making the start button visible
		    // and clickable.
		    ButtonGameStart.gameObject.transform.parent.Translate(new Vector3(0.0f, 0.0f, -100.0f));
			ButtonGameStart.collider.enabled = true;
			
			if (Main.g_SystemLanguage == SystemLanguage.Korean)
			{
				ObjAgreementBTN.SetActiveRecursively(true);
			}
			
			if (ModulePlugin.m_strMarketName == "ChinaMarket" && Main.MySaveData.m_LangCode == EnumList.LangCode.CHINESE_T)
			{
				ObjChinaGrade12.SetActiveRecursively(true);
			}
			else
			{
				ObjChinaGrade12.SetActiveRecursively(false);
			}
			OnLanguageChange();
			
			SendFlurryEvent_OnLaunched();
			
			Main.PlayBGMNormal();
			ModulePlugin.ShowProgressIndicator(false);
			
			// Clears any run sequence and leaves g_LaunchStep at 12, which no branch handles, so
			// the launch sequence is finished.
			g_RunStep	= 0;
			
			++g_LaunchStep;
			break;
		}
	}
	
	/// <summary>
	/// Re-requests the connection only while the launch waits on step 8; after that, a network
	/// error here does nothing.
	/// </summary>
	private void DoNetworkErrorSeverConnect()
	{
		if (g_LaunchStep == 8)
		{
			NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Connecting, null, NetworkMain.PopupVisible.All);
			Main.g_Script.NetworkErrorYesCallback = DoNetworkErrorSeverConnect;
		}
	}
	
	/// <summary>
	/// Waits for the asset-bundle check request, then polls the bundle manager every 0.1 s and
	/// moves the slider and message with its progress. It moves to step 6 on success, or leaves a
	/// retry button up on failure.
	/// </summary>
	protected IEnumerator CheckAndDownloadAssetBundle()
	{
		BaseAssetBundleManager.g_ErrorMsg = null;
		
		NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Check_AssetBundles, null, NetworkMain.PopupVisible.Nothing);
		
		// The request is finished when the network state returns to NULL; m_bNowOnError then says
		// whether it failed.
		while(NetworkMain.g_nNetState != NetworkMain.NetState.NULL)
		{
			yield return new WaitForSeconds(0.1f);
		}

		if(NetworkMain.m_bNowOnError == true)
			BaseAssetBundleManager.g_ErrorMsg = "NetworkError";
		
		UISlider  slider	= null;
		UIButton  btnRetry	= null;
		SpriteText strMsg	= null;
	    // The loop below waits 0.1 s for each tick with no progress, so this limit is about
	    // g_ServerWaitSec seconds of stall; for example 30 gives 300 ticks.
	    int MAX_LOADIND_WAIT_COUNT = Main.g_ServerWaitSec * 10;
		
		// The loading UI is reused when a retry runs the coroutine again and is destroyed only
		// after a successful load.
		if(null == ObjLoading)
		     ObjLoading = (GameObject)Instantiate(ObjGameLoadUI);
		
		slider		= ObjLoading.GetComponentInChildren<UISlider>();
		strMsg		= ObjLoading.GetComponentInChildren<SpriteText>();
		btnRetry	= ObjLoading.GetComponentInChildren<UIButton>();
		
		btnRetry.SetValueChangedDelegate(pressRetryDownloadAssetBundle);
		btnRetry.gameObject.SetActiveRecursively(false);
		
		if(BaseAssetBundleManager.g_ErrorMsg == null)
		{
			BaseAssetBundleManager.Init(NetworkMain.g_script.m_jsonRet);

			nLoadingCount = 0;
			strMsg.Text	= "DATA LOADING";

			while (!BaseAssetBundleManager.ReadyToUse)
			{
				if(BaseAssetBundleManager.g_ErrorMsg != null)
					break;
				
				// If progress has not passed the slider, the stall counter grows and the message
				// follows the slider bands (below 0.3, 0.3 to 0.6, 0.6 to 1.0). Any real progress
				// moves the slider and resets the counter.
				if (slider.Value >= BaseAssetBundleManager.GetLoadProgressValue)
				{
					nLoadingCount++;
					if (nLoadingCount > MAX_LOADIND_WAIT_COUNT)
					{
						BaseAssetBundleManager.g_ErrorMsg = "out of time";
					}
					else if (0.3f > slider.Value)
						strMsg.Text = "Getting out of the shower";
					else if (0.3f <= slider.Value && slider.Value < 0.6f)
						strMsg.Text = "Getting pampered";
					else if (0.6f <= slider.Value && slider.Value < 1.0f)
						strMsg.Text = "Getting dressed";
				}
				else
				{
					slider.Value = BaseAssetBundleManager.GetLoadProgressValue;
					nLoadingCount = 0;
				}
					
				yield return new WaitForSeconds(0.1f);
			}
		}
			
		if(BaseAssetBundleManager.g_ErrorMsg == null)
		{
			Destroy(ObjLoading);
			ObjLoading	= null;
			
			ModulePlugin.ShowProgressIndicator(true);
			++g_LaunchStep;
		}
		else
		{
			strMsg.Text	= "DOWNLOAD FAILD!";
			btnRetry.gameObject.SetActiveRecursively(true);
			btnRetry.controlIsEnabled = true;
		}
	}
	
	/// <summary>
	/// Disables the retry button and moves the counter from 5 back to 4, so the next Update runs
	/// step 4 and starts the coroutine again.
	/// </summary>
	private void pressRetryDownloadAssetBundle( IUIObject obj )
	{
		obj.controlIsEnabled = false;
		--g_LaunchStep;
	}

	// Update is called once per frame
	void Update ()
	{
		// DRM 특성상 아래 명령어를 먼저 수행해야함
		if(ModulePlugin.m_bISDRM_OK == false)
		{
			ModulePlugin.ResetDRMCheck();
			return;
		}
		
		// While a popup is open, neither the launch steps nor the run steps advance, and the back
		// key is not checked.
		if(PopupTask.g_IsPopupOpened == true)
			return;

		// 기본 플러그인 초기화 단계
		if(g_LaunchStep == 0 && 0 < (g_LaunchState & (int)LaunchState.INIT_BASE_MODULES))
		{
			DoLaunchStep(g_LaunchStep);
		}
		else if(g_LaunchStep == 1)
		{
			DoLaunchStep(g_LaunchStep);
		}
        else if(g_LaunchStep == 2 && g_LaunchState == ((int)LaunchState.INIT_BASE_MODULES + (int)LaunchState.INIT_NEWS + (int)LaunchState.LOGIN_HUB))
        {
			DoLaunchStep(g_LaunchStep);
		}
		else if(g_LaunchStep == 3 && 0 < (g_LaunchState & (int)LaunchState.ACTIVEUSER_DONE))
		{
			DoLaunchStep(g_LaunchStep);
		}
		// 에셋번들 받는 단계
		else if(g_LaunchStep == 4)
		{
			DoLaunchStep(g_LaunchStep);
		}
        else if (g_LaunchStep == 6)
        {
            DoLaunchStep(g_LaunchStep);
        }
	    else if (g_LaunchStep == 7)
        {
            DoLaunchStep(g_LaunchStep);
		}
        else if (g_LaunchStep == 9)
		{
			DoLaunchStep(g_LaunchStep);
		}
	    else if (g_LaunchStep == 11)
        {
			DoLaunchStep(g_LaunchStep);
		}
		
		// Runs after the launch dispatch in the same frame, so a run sequence can proceed
		// alongside a waiting launch step.
		if (0 < g_RunStep)
		{
			DoRunStep(g_RunStep);
		}	
			
		OnPressBackKey();
	}

	/// <summary>
	/// Escape opens the close-confirmation popup, but only while no other popup is open.
	/// </summary>
	void OnPressBackKey()
	{
		if (!PopupTask.g_IsPopupOpened)
		{
			if (Input.GetKeyUp(KeyCode.Escape) == true)
			{
				PopupTask.LoadPopup("POPUP_STR_CLOSE_YESNO");
			}
		}
	}

	/// <summary>
	/// Without a hub login the player is asked to choose a login through a popup; with one, the run
	/// sequence starts right away.
	/// </summary>
	void PressGameStart()
	{
		if (0 < g_RunStep)
		{
			return;
		}

		if(ModulePlugin.IsHubLogin() == false)
		{
			PopupTask.LoadPopup("POPUP_STR_CHOICELOGIN_YESNO");
		}
		else
		{
			RunGameStart();
		}
	}
	
	public static void DoGuestLogin()
	{
		ModulePlugin.s_bAutoLogin = false;
		DRATADEXHubAndroid.DRATADEXHub.GuestLogin(ModulePlugin.g_GameObject, "OnHubGuestLoginCB");
	}

	/// <summary>
	/// Refreshes the hub info and then sets the run step to 1, which Update picks up on its next
	/// frame.
	/// </summary>
	public static void RunGameStart()
	{
		ModulePlugin.refreshHubInfo();
		
		g_RunStep = 1;
	}
	
	/// <summary>
	/// Run steps 2, 4 and 5 wait on asynchronous work. Step 7 has no case, so once the game scene
	/// starts loading g_RunStep stays positive and keeps the launcher buttons locked.
	/// </summary>
	private void DoRunStep(int nStep)
	{
		switch(nStep)
		{
		case 1:
			// A sync time later than the time taken at Start means the save was synced less than
			// 10 minutes earlier (see step 5), so step 6 starts the game without contacting the
			// server.
			if(Main.MySaveData.m_DailySaveServerSyncTime > Main.GlobalTime)
			{
				g_RunStep = 6;
			}else if(Main.MySaveData.m_DailySaveServerSyncTime == DateTime.MinValue && Main.MySaveData.IsGuestID == false && ModulePlugin.IsHubLogin() == true){
				ModulePlugin.g_nHubDataNetState = ModulePlugin.HubDataNetState.LOAD_REQUEST;
				DRATADEXHubAndroid.DRATADEXHub.GameDataCheck (ModulePlugin.g_GameObject, "OnGameDataCheck");
				++g_RunStep;
			}else{
				g_RunStep += 2;
			}
			break;
		case 3:
			if(Main.MySaveData.m_DailySaveServerSyncTime > Main.GlobalTime)
			{
				g_RunStep += 3;
			}else{
				NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Connecting, null, NetworkMain.PopupVisible.All, Main.g_StringDataTable.GetStringData(187));
				++g_RunStep;
			}
			break;
		case 4:
			if(NetworkMain.g_nNetState == NetworkMain.NetState.NULL)
			{
				if(NetworkMain.m_bNowOnError == true)
				{
					g_RunStep = 0;
					NetworkMain.RequestCloseConnectPopup();
					PopupTask.LoadPopup("POPUP_STR_FAILSAVE_OK");
				}else{
					Main.MySaveData.Load();
					ModulePlugin.refreshHubInfo();
					
					// The copy with more experience wins: if the server reports more than the
					// local save, the server copy is downloaded; otherwise the local save is
					// uploaded.
					if(NetworkMain.m_UserInfo.nUserExp > Main.MySaveData.Exp)
					{
						g_bDownFlag = true;
						NetworkMain.g_script.ReqeustData(NetworkMain.NetState.SaveData_Download, null, NetworkMain.PopupVisible.All);
					}else{
						g_bDownFlag = false;
						NetworkMain.g_script.ReqeustData(NetworkMain.NetState.SaveData_Upload, null, NetworkMain.PopupVisible.All);
					}
	
					g_RunStep += 1;
				}
			}
			ModulePlugin.ShowProgressIndicator(true);
			break;
		case 5:
			if(NetworkMain.g_nNetState == NetworkMain.NetState.NULL)
			{
				
				if(NetworkMain.m_bNowOnError == true)
				{
					g_RunStep = 0;
					NetworkMain.RequestCloseConnectPopup();
					ModulePlugin.ShowProgressIndicator(false);
					PopupTask.LoadPopup("POPUP_STR_FAILSAVE_OK");
				}else{
					if (g_bDownFlag == true)
					{
						Main.MySaveData.Load();
						ModulePlugin.refreshHubInfo();
					}
					// Records a sync time 10 minutes after the launch time, which lets step 1 or 3
					// skip the server on a restart within that window.
					Main.MySaveData.m_DailySaveServerSyncTime = Main.GlobalTime.AddMinutes(10);
					Main.MySaveData.SaveNormal();
					DoGameStartUp();
					g_RunStep = 7;
				}
			}break;
		case 6:
			NetworkMain.RequestCloseConnectPopup();
			DoGameStartUp();
			g_RunStep = 7;
			break;
		}
	}
	
	/// <summary>
	/// Runs the plugin start-up and loads the language and user data, then picks the first scene.
	/// It stops early, before loading any scene, if the DRM check has not passed.
	/// </summary>
	private void DoGameStartUp()
	{
		ModulePlugin.setTapjoyCheckRewardState(true);

		ModulePlugin.ShowProgressIndicator(true);
		
		if(ModulePlugin.m_bISDRM_OK == false)
			return;
		
		ModulePlugin.InitPluginOnGameStart();
		
		ModulePlugin.g_NewsBanner.hide();

		Main.LoadStringTable(Main.MySaveData.m_LangCode);
		Main.SetSpriteTextMulLanguage(true);
		Main.MySaveData.LoadUserXMLData();
	
		if(Main.MySaveData.m_blnCreatedCharacter == false)
		{
			ModulePlugin.ShowProgressIndicator(true);
			
			Main.MySaveData.GetGrade0Items();
			Main.MySaveData.SaveAll();
			
			Main.MySaveData.SendFlurryEvent_LevelUp(Main.MySaveData.GetMyLevel ());
	
			// 캐릭터 생성
			Main.CreateMyCharacter();
			LoadTransition.Load("TOPTALENT_Scene2", 0.5f, null, new Color(1.0f, 1.0f, 1.0f), false);
		}
		else
		{
			// Wear slots 12 and 13 empty (-1) with slot 4 filled sends the player to the street
			// scene; any other outfit sends them to the dress room with going outdoors disabled.
			if (Main.MySaveData.m_nWearItemIndex[12] == -1
				&& Main.MySaveData.m_nWearItemIndex[13] == -1
				&& Main.MySaveData.m_nWearItemIndex[4] != -1)
			{
				StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.Street;
				LoadTransition.Load("TOPTALENT_Scene3", 0.5f, null, new Color(1.0f, 1.0f, 1.0f), true);
			}
			else
			{
				ViewDressRoom.g_bUnableOutDoor = true;
				StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.Dress;
				LoadTransition.Load("TOPTALENT_Scene4", 0.5f, null, new Color(1.0f, 1.0f, 1.0f), true);
			}
			
	        Main.IsGameStart = true;
	    }
	    
	    IsPressGameStartButton = true;
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// The agreement UI is skipped, and the progress indicator kept on, only when the market is one
	/// of the three named here and the system language is not Korean.
	/// </summary>
	private void ShowUserAgreeUI()
	{
		bool  bIsAgreeUI	= true;
		if(ModulePlugin.m_strMarketName == "GlobalMarket" || ModulePlugin.m_strMarketName == "AppleStore" || ModulePlugin.m_strMarketName == "ChinaMarket")
		{
			// 한국어 설정일 때만 동의창이 나와야함.
			if (Main.g_SystemLanguage != SystemLanguage.Korean)
				bIsAgreeUI	= false;
		}
		
		if(bIsAgreeUI == true)
		{
			ModulePlugin.ShowProgressIndicator(false);
			ModulePlugin.m_ModuleActiveUser.setEnableUserAgreeUI();
		}
		else ModulePlugin.ShowProgressIndicator(true);
	}
	
	/// <summary>
	/// Uses the same market-and-language rule as ShowUserAgreeUI to decide whether the terms may be
	/// opened.
	/// </summary>
	void PressUserContract()
	{
		if (0 < g_RunStep)
		{
			return;
		}
		
		bool bIsAgreeUI = true;
		
		if(ModulePlugin.m_strMarketName == "GlobalMarket" || ModulePlugin.m_strMarketName == "AppleStore" || ModulePlugin.m_strMarketName == "ChinaMarket")
		{
			// 한국어 설정일 때만 동의창이 나와야함.
			if (Main.g_SystemLanguage != SystemLanguage.Korean)
				bIsAgreeUI	= false;
		}

		if(bIsAgreeUI == true)
			ModulePlugin.m_ModuleActiveUser.showUserAgreeTerms();
	}
	
	void PressHubButton()
	{
		if (0 < g_RunStep)
		{
			return;
		}
		
		DRATADEXHubAndroid.DRATADEXHub.DashboardOpen();
		StatusBarPanel.SendFlurryEvent_SelectMemu(EnumList.MenuDepth.GalrarexHub);
	}
	
	void PressHubMoreGamesButton()
	{
		if (0 < g_RunStep)
		{
			return;
		}
		
		ModulePlugin.g_script.HubOpenMoreGames();
		StatusBarPanel.SendFlurryEvent_SelectMemu(EnumList.MenuDepth.MoreGame);
	}
	
	void PressHubLogoutButton()
	{
		if (0 < g_RunStep)
		{
			return;
		}
		
		DRATADEXHubAndroid.DRATADEXHub.Logout(ModulePlugin.g_GameObject, "OnHubLogoutCB");
	}

	void PressOptionButton()
	{
		if (0 < g_RunStep)
		{
			return;
		}
		
		if (PopupTask.g_IsPopupOpened == true)
			return;
		
		// Places the option panel at the screen origin and keeps the prefab's z depth; this
		// component is registered as the one the panel calls back when closing.
		GameObject obj	= (GameObject)Instantiate(PrefabOptionPanel);
		obj.transform.position = new Vector3(0.0f, 0.0f, obj.transform.position.z);
		
		OptionPanel.scriptInvokeCloseButton = this;
		StatusBarPanel.SendFlurryEvent_SelectMemu(EnumList.MenuDepth.Setting);
	}
}
