/*
 * Main is one persistent MonoBehaviour that holds the game's global state in static fields and
 * data tables, and runs the per-frame global checks. Awake stores the instance in g_Script, copies
 * inspector values into statics, keeps itself and two named scene objects across loads, then loads
 * the launcher scene. Update does nothing until IsMainLoaded is set and no LoadTransition is
 * running. After that it spawns click effects, drains the popup queue and places the tutorial
 * input hole, and every 0.2 seconds it runs the network, popup, mission, item-expiry, collection
 * and friend-mood checks. Static helpers cover tutorial steps, the shared character, language
 * fonts and string tables, background music switching and a full game reset.
 */
using UnityEngine;
using System;

public class Main : MonoBehaviour
{
    public delegate void DoBuyYesDelegate();
    public DoBuyYesDelegate BuyYesCallback;
    public delegate void DoNetworkErrorYesDelegate();
    public DoNetworkErrorYesDelegate NetworkErrorYesCallback;
    public static string APP_VERSION = "1.1.6";

    //	--------------------------------------------------------------------
    //	global.
    //	--------------------------------------------------------------------	
    public static DateTime GlobalTime;
    public static string g_OSVersion = string.Empty;
    /// <summary>
    /// Static code reaches the scene instance only through this field, which Awake sets before
    /// anything else runs.
    /// </summary>
    public static Main g_Script = null;
    public static bool g_bLenseFlaresEnable = true;
    public static bool m_bShowMustBackupPopup = false;
    public static bool m_bShowLevelUpEffect = false;
    public static bool m_bShowHubLoginPopup = false;
    public static bool m_bShowReviewPopup = false;
    /// <summary>
    /// Static copy of ObjInputHole, made in Awake so the static tutorial methods can move it. It is
    /// hidden by parking it at y 3000 or y 10000 rather than by disabling it.
    /// </summary>
    public static GameObject g_ObjInputHole = null;
    public GameObject ObjInputHole;
    public GameObject ObjClickEffect;
    public GameObject ObjSceneChangeSoundOnGameStart;
    public GameObject ObjSceneChangeSound;
    public GameObject ObjLevelUpEffect;
    public GameObject m_ObjLoadingEffect;
    // initial status property.
    public static ushort nInitEnergyFull;
    public static ushort nInitEnergyRefillTimeSec;
    /// <summary>
    /// Inspector defaults (29 energy, 300 s refill). Awake casts them to ushort into
    /// nInitEnergyFull and nInitEnergyRefillTimeSec, so values outside 0..65535 wrap in the cast.
    /// </summary>
    public int g_nEnergyFullProperty = 29;
    public int g_nEnergyRefillTimeSec = 300;

    public static bool g_IsLowLevelPhone = false;

    public static int g_nCurStreetNo = 0;
    public static int g_nCurCareerIndex = 0;
    public static bool IsGameStart = false;

    //	--------------------------------------------------------------------
    //	cheat.
    //	--------------------------------------------------------------------
    public static bool g_Cheat = false;
    public static bool g_CheatServer = false;
    public static int g_ServerWaitSec = 60;
    public static bool g_CheatTimer = false;
    public static bool g_CheatInapp = false;
    public static bool g_CheatInappTestServer = false;
    public static string g_strTestTargetHubUID = "<TEST_HUB_UID>";
    public static string g_strTestTargetHubSessionKey = "<TEST_HUB_SESSION_KEY>";
    public int CheatStartClostSize = 50;
    /// <summary>
    /// Filled from the inspector field CheatStartClostSize in Awake, so it reads 0 until Awake has
    /// run.
    /// </summary>
    public static int g_nCheatStartClostSize = 0;

    //	--------------------------------------------------------------------
    //	mesh.
    //	--------------------------------------------------------------------
    public static CharMeshInfo[] g_MeshInfo;

    //	--------------------------------------------------------------------
    //	character.
    //	--------------------------------------------------------------------
    public static EnumList.Gender g_Gender = EnumList.Gender.Girl;
    /// <summary>
    /// Created once by CreateMyCharacter and kept across scene loads. CharacterHide and ResetGame's
    /// Init call need it non-null.
    /// </summary>
    public static Character g_MyCharacter = null;
    public static CharacterFaceAnimator g_CharacterAnimator;

    //	--------------------------------------------------------------------
    //	career.
    //	--------------------------------------------------------------------
    public static ushort g_nCareerMapCarStopSetNum;
    public static ushort g_nCareerSetNo;
    public static bool g_bCareerDoComplete = false;
    public static bool g_bCareerDoRestore = false;
    public static bool g_bCareerMapOpen = false;
    public static Vector3 g_bCarTransform = new Vector3(0, 0, 0);
    public static CareerKindData g_CareerKindData = null;

    //	--------------------------------------------------------------------
    //	global data.
    //	--------------------------------------------------------------------
    public static SystemLanguage g_SystemLanguage;
    /// <summary>
    /// All tables are constructed when the class is first used. LoadStringTable refills the
    /// language-dependent ones.
    /// </summary>
    public static MissionCheck g_MissionCheck = new MissionCheck();
    public static SaveData MySaveData = new SaveData();
    public static CharacterExpTable g_CharacterExpTable = new CharacterExpTable();
    public static AbilityExpTable g_AbilityExpTable = new AbilityExpTable();
    public static ItemDataTable g_ItemDataTable = new ItemDataTable();
    public static JobDataTable g_JobDataTable = new JobDataTable();
    public static CareerDataTable g_CareerDataTable = new CareerDataTable();
    public static CareerKindDataTable g_CareerKindDataTable = new CareerKindDataTable();
    public static PopupDataTable g_PopupDataTable = new PopupDataTable();
    public static StringDataTable g_StringDataTable = new StringDataTable();
    public static ShopListDataTable g_ShopListDataTable = new ShopListDataTable();
    public static DailyBonusDataTable g_DailyBonusDataTable = new DailyBonusDataTable();
    public static HairColorDataTable g_HairColorDataTable = new HairColorDataTable();
    public static MissionStringTable g_MissionStringTable = new MissionStringTable();
    public static AbilityJobListTable g_AbilityJobListTable = new AbilityJobListTable();
    public static ClubNPCNameTable g_ClubNPCNameTable = new ClubNPCNameTable();
    public static ClubListInfoDataTable g_ClubListInfoDataTable = new ClubListInfoDataTable();
    public static ClubNPCDataTable g_ClubNPCDataTable = new ClubNPCDataTable();
    public static ClubNPCLookTable g_ClubNPCLookTable = new ClubNPCLookTable();
    public static CashItemTable g_CashItemTable = new CashItemTable();
    public static CollectionDataTable g_CollectionDataTable = new CollectionDataTable();
    public static EnumList.CashItemShopType g_nCashReservedOpenpage = EnumList.CashItemShopType.NULL;
    public static float g_fCashReservedOpenpagePos = 0f;

    /// <summary>
    /// Starts at LangCode.Max, so the first LoadStringTable call with any other code loads the
    /// tables. It is updated only after all loads in that call finish.
    /// </summary>
    public static EnumList.LangCode loadedLangCode = EnumList.LangCode.Max;

    public static string g_strNormalBGMName = "BGM_Street";
    /// <summary>
    /// Starts empty, so the first PlayBGM call with a non-empty name is never skipped as a repeat.
    /// </summary>
    public static string g_strNowBGMName = string.Empty;
    public static AudioSource g_AudioBGM = null;
    public static GameObject ObjBGM = null;

    public static uint g_nStreetSize = 1;
    //	--------------------------------------------------------------------

    public static bool IsMainLoaded = false;
    public static long g_nHubUniqueID = 0;
    /// <summary>
    /// Seconds since the throttled checks in Update last ran. It compares against 0.2 and resets to
    /// 0 after each run.
    /// </summary>
    private float m_fMissionCheckTime = 0;
    public static float g_fRatioWidthByHeight = 0;
    public static TextAsset g_MainTextAsset = null;
    public static Material g_MainTextMaterial = null;

    //allocation by def.
    public static bool g_bAutoCheck = true;
    public static short g_nTutorialTargetIndex = 0;
    /// <summary>
    /// True at start and again after ResetGame, so the tutorial resume popup is offered once per
    /// session or reset.
    /// </summary>
    public static bool g_bShowTutorialPopup = true;

    //	--------------------------------------------------------------------
    void Awake()
    {
        Main.g_Script = this;
        BuyYesCallback = null;
        NetworkErrorYesCallback = null;

        g_nCheatStartClostSize = CheatStartClostSize;
        nInitEnergyFull = (ushort)g_nEnergyFullProperty;
        nInitEnergyRefillTimeSec = (ushort)g_nEnergyRefillTimeSec;
        g_ObjInputHole = ObjInputHole;
        // Starting at 1 (already at least 0.2) makes the throttled checks run on the first Update
        // that reaches them.
        m_fMissionCheckTime = 1;

        // character.
        g_CharacterAnimator = GetComponent<CharacterFaceAnimator>();

        // get system language.
        g_SystemLanguage = Application.systemLanguage;

        // dont destory.
        DontDestroyOnLoad(GameObject.Find("Girl"));
        // Together with the Girl object above, these survive the LoadLevel below, which replaces
        // the current scene. Loading the launcher last ensures everything has already been marked
        // persistent.
        DontDestroyOnLoad(GameObject.Find("PluginModule"));
        DontDestroyOnLoad(gameObject);

        // load launcher.
        Application.LoadLevel("TOPTALENT_Scene1");
    }

    /// <summary>
    /// The BGM object is marked DontDestroyOnLoad in PlayBGM, so it would outlive this component
    /// unless destroyed here as well.
    /// </summary>
    void OnDestroy()
    {
        Destroy(gameObject);
        if (ObjBGM != null)
        {
            Destroy(ObjBGM);
        }
    }

    /// <summary>
    /// Points the tutorial at nTutorialTargetIndex and turns off auto-resync. It then restarts the
    /// wait counter so that CheckTutotialState holds the input hole off screen for the full wait
    /// before placing it.
    /// </summary>
    public static void DisableTutorialAutoCheckOnOneClick(short nTutorialTargetIndex)
    {
        g_nTutorialTargetIndex = nTutorialTargetIndex;
        g_bAutoCheck = false;
        MissionCheck.g_TutorialSetUIWaitFrameCnt = MissionCheck.TutorialSetUIWaitFrameCnt_Max;
    }

    /// <summary>
    /// Maps a saved step to the index its tutorial restarts from: 0–17 gives 0, 18–21 gives 18,
    /// 22–26 gives 23, and 27–32 gives 27. For example, step 25 restarts at 23. Negative steps and
    /// steps above 32 change nothing.
    /// </summary>
    public static void SetTutorialAgainUI(short nStep)
    {
        if (0 <= nStep && nStep < 18) // 튜토리얼 1
        {
            DisableTutorialAutoCheckOnOneClick(0);
        }
        else if (18 <= nStep && nStep <= 21) // 튜토리얼 2
        {
            DisableTutorialAutoCheckOnOneClick(18);
        }
        else if (22 <= nStep && nStep <= 26) // 튜토리얼 3
        {
            DisableTutorialAutoCheckOnOneClick(23);
        }
        else if (27 <= nStep && nStep <= 32) // 튜토리얼 4
        {
            DisableTutorialAutoCheckOnOneClick(27);
        }
    }

    /// <summary>
    /// Uses the same step ranges as SetTutorialAgainUI to pick which tutorial's yes/no resume popup
    /// to queue. Steps outside 0–32 queue nothing.
    /// </summary>
    public static void ShowTutorialAgainPopup(short nStep)
    {
        if (0 <= nStep && nStep < 18) // 튜토리얼 1
        {
            PopupTask.LoadPopup("POPUP_STR_TUTORIAL1_YESNO");
        }
        else if (18 <= nStep && nStep <= 21) // 튜토리얼 2
        {
            PopupTask.LoadPopup("POPUP_STR_TUTORIAL2_YESNO");
        }
        else if (22 <= nStep && nStep <= 26) // 튜토리얼 3
        {
            PopupTask.LoadPopup("POPUP_STR_TUTORIAL3_YESNO");
        }
        else if (27 <= nStep && nStep <= 32) // 튜토리얼 4
        {
            PopupTask.LoadPopup("POPUP_STR_TUTORIAL4_YESNO");
        }
    }

    /// <summary>
    /// Looks up the scene object named by the tutorial step and moves the input hole over it when
    /// either camera sees it. Otherwise the hole is parked off screen. nStep must index
    /// TutorialGuide.m_TutorialStep.
    /// </summary>
    public static void SetTutorialUI(short nStep)
    {
        string strObjName = TutorialGuide.m_TutorialStep[nStep].strObjName;
        int nTriggerCount = TutorialGuide.m_TutorialStep[nStep].nClickCount;

        GameObject ObjButton = GameObject.Find(strObjName);
        if (null != ObjButton)
        {
            Camera camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
            Camera uiCamera = GameObject.FindWithTag("GUICamera").GetComponent<Camera>();
            if ((null == camera) || (null == uiCamera))
            {
                return;
            }

            // get clip-space positions.
            Vector3 clipPointUI = uiCamera.WorldToScreenPoint(ObjButton.transform.position);
            Vector3 clipPointCamera = camera.WorldToScreenPoint(ObjButton.transform.position);

            // note that clipPoint.z contains the depth, what we really need here is the position relative to the camera plane.
            if (uiCamera.pixelRect.Contains(clipPointUI) || camera.pixelRect.Contains(clipPointCamera))
            {
                // When the target is the GUI camera itself, the hole goes to the camera's position
                // and then one unit along its local z. Any other target gets its x and y with z
                // fixed at -9.
                if (ObjButton.name.CompareTo("GUI Camera") == 0)
                {
                    Main.g_ObjInputHole.transform.position = ObjButton.transform.position;
                    Main.g_ObjInputHole.transform.Translate(new Vector3(0, 0, 1));
                }
                else
                {
                    Main.g_ObjInputHole.transform.position = new Vector3(ObjButton.transform.position.x, ObjButton.transform.position.y, -9f);
                }
            }
            else
            {
                Main.g_ObjInputHole.transform.position = new Vector3(0, 3000, -9f);
            }
        }
        else
        {
            Main.g_ObjInputHole.transform.position = new Vector3(0, 3000, -9f);
            // Runs when the target object is missing. Unless the step's name is "NULL" or
            // auto-check is off, the target index is resynced to the saved step (adjusted by
            // AdjustTutorialStep) and the wait counter restarts.
            if (strObjName.CompareTo("NULL") != 0 && Main.g_bAutoCheck)
            {
                Main.MySaveData.m_MissionData.m_nTutorialCount = AdjustTutorialStep();
                Main.g_nTutorialTargetIndex = Main.MySaveData.m_MissionData.m_nTutorialCount;
                MissionCheck.g_TutorialSetUIWaitFrameCnt = MissionCheck.TutorialSetUIWaitFrameCnt_Max;
            } 
        }
    }
  
    /// <summary>
    /// Returns the saved tutorial count, plus one when the studio scene is loaded and that step
    /// targets an ActPoint list button. For example, a count of 10 with such a target in the studio
    /// gives 11. Anywhere else it stays 10.
    /// </summary>
    private static short AdjustTutorialStep()
    {
        short nStep = MySaveData.m_MissionData.m_nTutorialCount;

        string strObjName = TutorialGuide.m_TutorialStep[nStep].strObjName;

        if ("TOPTALENT_Scene7_Studio".Equals(Application.loadedLevelName) && 
            strObjName.Contains("ActPoint List/BTN_ActPoint"))
        {
            nStep += 1;
        }

        return nStep;
    }



    //	--------------------------------------------------------------------
    void Update()
    {
        // Until the main data is loaded, and during scene transitions, no per-frame work runs at
        // all.
        if (!IsMainLoaded)
        {
            return;
        }

        if (LoadTransition.IsLoad)
        {
            return;
        }

        // global ui effect.
        DoGlobalMouseEffect();

        // popup.
        PopupTask.GeneratePopTaskOnQueue();

        if (IsGameStart)
        {
            // The tutorial state is checked every frame once the game has started. Mission state
            // is handled inside g_MissionCheck.Check in the throttled block below.
            CheckTutotialState();   // 튜토리얼 상태 체크, 퀘스트 상태는 MissionCheck.cs 에서 처리.
        }

        // This timer and GlobalTime advance by each frame's delta only while the early returns
        // above pass. GlobalTime is therefore an in-game clock that stands still during loads. It
        // is used by the friend mood and sale-time checks.
        m_fMissionCheckTime += Time.deltaTime;

        // global time.
        GlobalTime = GlobalTime.AddSeconds(Time.deltaTime);

        // The throttled checks run at most every 0.2 seconds. The timer resets to 0 rather than
        // subtracting 0.2, so overshoot is dropped: after 0.25 s the next run still waits a full
        // 0.2 s. Before the game starts the timer keeps growing, so the first run is immediate.
        if (IsGameStart && m_fMissionCheckTime >= 0.2f)
        {
            NetworkMain.g_script.CheckNetState();

            // global popup.
            CheckGlobalPopup();

            // mission check.   
            g_MissionCheck.Check();

            // min check.
            MySaveData.m_ItemList.CheckExpireAll();

            // check all collections.
            MySaveData.CheckAllCollections();

            // friend.
            CheckFriendState();
            m_fMissionCheckTime = 0;
        }

        OnPressKey();
    }

    private void OnPressKey()
    {
    }

    //	--------------------------------------------------------------------
    private void DoGlobalMouseEffect()
    {
        // Each release of Fire1 spawns one click effect. It needs a MainCamera-tagged object and a
        // GUI camera.
        if (Input.GetButtonUp("Fire1"))
        {
            if (null == GameObject.FindWithTag("MainCamera"))
            {
                return;
            }

            // @see : http://unity3d.com/support/documentation/ScriptReference/Camera.WorldToScreenPoint.html
            Camera uiCamera = GameObject.FindWithTag("GUICamera").GetComponent<Camera>();
            if (null == uiCamera)
            {
                return;
            }

            // create click effect.
            GameObject ObjEffect = (GameObject)Instantiate(ObjClickEffect);

            // get clip-space positions.
            Ray ray_mouse_position = uiCamera.ScreenPointToRay(Input.mousePosition);
            // The effect is placed at the x and y of the GUI camera's ray origin under the mouse,
            // at a fixed z of -9.
            ObjEffect.transform.position = new Vector3(ray_mouse_position.origin.x, ray_mouse_position.origin.y, -9);

            Vector3 mousePositionOfClippingSpace = uiCamera.WorldToScreenPoint(ObjEffect.transform.position);
        }
    }

    //	--------------------------------------------------------------------
    private void CheckGlobalPopup()
    {
        // level up effect.
        if (m_bShowLevelUpEffect)
        {
            // create level up.
            GameObject ObjEffect = (GameObject)Instantiate(ObjLevelUpEffect);
            // The flag is cleared right after spawning, so each request shows one level-up effect.
            m_bShowLevelUpEffect = false;
        }

        // if is game play, popup off.
        if (m_bShowMustBackupPopup && StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Street && !PopupTask.g_IsPopupOpened)
        {
            // The backup flag is only cleared here, once the player is on the Street menu with no
            // popup open. This method shows no popup for it.
            m_bShowMustBackupPopup = false;
        }

        // The hub login popup needs a pending request, no earlier yes click and no open popup. The
        // request is cleared only when the popup is shown, so for a logged-in, non-guest player it
        // stays pending and is rechecked every pass.
        if (true == Main.m_bShowHubLoginPopup && false == Main.MySaveData.g_bClickHubLoginPopupYes && false == PopupTask.g_IsPopupOpened)
        {
            if (Main.MySaveData.IsGuestID || !ModulePlugin.IsHubLogin())
            {
                PopupTask.LoadPopup("POPUP_STR_HUB_YESNO");
                Main.m_bShowHubLoginPopup = false;
            }
        }

        // The review popup is queued at most once per request and never after the player has
        // clicked yes on it.
        if (true == Main.m_bShowReviewPopup && false == Main.MySaveData.g_bClickGoReviewPopupYes && false == PopupTask.g_IsPopupOpened)
        {
            PopupTask.LoadPopup("POPUP_STR_REVIEW_YESNO");
            Main.m_bShowReviewPopup = false;
        }
    }

    // friend.
    private void CheckFriendState()
    {
        // Mood decay and the mood popups are processed only on the Street menu.
        if (StatusBarPanel.g_CurMenuScene != EnumList.MenuDepth.Street)
        {
            return;
        }

        if (MySaveData.m_MyFriendData.IsEnabled && !PopupTask.g_IsPopupOpened)
        {
            // Minutes of in-game GlobalTime since the mood was last reduced.
            double diffTime = (Main.GlobalTime - MySaveData.m_MyFriendData.m_MoodCheckTime).TotalMinutes;

            // 추가 감소량.
            if (diffTime >= 30)
            {
                // Decay is 3 mood per 30 minutes, proportional to all the elapsed time, applied
                // once at least 30 minutes have passed, and clamped at 0. For example, mood 20
                // after 45 minutes gives 20 − 4.5 = 15.5, which the ushort cast truncates to 15.
                // The check time then resets and the save is written.
                MySaveData.m_MyFriendData.m_nMoodValue = (ushort)Math.Max(0, (MySaveData.m_MyFriendData.m_nMoodValue - ((diffTime * 3) / 30)));
                MySaveData.m_MyFriendData.m_MoodCheckTime = Main.GlobalTime;
                MySaveData.SaveNormal();
            }

            // check.
            if (MySaveData.m_MyFriendData.m_nMoodValue > 0)
            {
                // When GlobalTime passes m_MoodLowTime, the stay popup is queued unless an
                // ANTIBREAKUP item is held. Setting the time to MaxValue keeps this from firing
                // again until something assigns a new time.
                if (MySaveData.m_MyFriendData.m_MoodLowTime < Main.GlobalTime)
                {
                    if (!MySaveData.m_ItemList.HasSameTypeDulationUnStackCashItem(EnumList.CashItemType.ANTIBREAKUP))
                    {
                        PopupTask.LoadPopup("POPUP_STR_LOVESHACKLE_GOSTAY");
                    }

                    MySaveData.m_MyFriendData.m_MoodLowTime = DateTime.MaxValue;
                }
            }
            else
            {
                // At zero mood, the yes/no popup is requested on each pass where no popup is open,
                // the friend sub-popup is not showing, and no ANTIBREAKUP item is held.
                if (true == FriendInfoPopup.IsSubPopup)
                {
                    // pass.
                }
                else
                {
                    if (!MySaveData.m_ItemList.HasSameTypeDulationUnStackCashItem(EnumList.CashItemType.ANTIBREAKUP))
                    {
                        PopupTask.LoadPopup("POPUP_STR_MOODZERO_YESNO");
                    }
				}
            }
        }
    }
	
	/// <summary>
	/// First, it offers the resume popup once, in scene 3, for a non-negative saved step; the flag
	/// is cleared even when the step is negative. Then it places the input hole. While the wait
	/// counter is at least 0, the hole stays off screen and the counter counts down, restarting at
	/// its maximum whenever a popup or load is active. Once the counter drops below 0, the hole
	/// follows the tutorial target, or is parked at y 10000 outside the tutorial.
	/// </summary>
	private void CheckTutotialState()
	{
		//
		// 로드시 또는 tutorial init이 스킵됐을 경우, tutorial trigger 확인
		// 
		if (g_bShowTutorialPopup && "TOPTALENT_Scene3".Equals(Application.loadedLevelName))
		{
			if (MySaveData.m_MissionData.m_nTutorialCount >= 0)
			{
				ShowTutorialAgainPopup(MySaveData.m_MissionData.m_nTutorialCount);
			}
			g_bShowTutorialPopup = false;
		}

		//
		// 튜토리얼 UI 위치 세팅
		//
        if (MissionCheck.g_TutorialSetUIWaitFrameCnt >= 0)
        {
			// 튜토리얼 UI 위치 세팅 잠시 대기 중
			if (PopupTask.g_IsPopupOpened || LoadTransition.IsLoad)
			{
				Main.g_ObjInputHole.transform.position = new Vector3(0, 3000, -3.5f);
				MissionCheck.g_TutorialSetUIWaitFrameCnt = MissionCheck.TutorialSetUIWaitFrameCnt_Max;
				return;
			}
            // From the maximum M, the counter needs M+1 unblocked passes to reach -1. Only the
            // pass after that calls SetTutorialUI.
            MissionCheck.g_TutorialSetUIWaitFrameCnt--;
			Main.g_ObjInputHole.transform.position = new Vector3(0, 3000, -9f);
        }
		else if (g_MissionCheck.CheckInTutorial())
		{
			SetTutorialUI(g_nTutorialTargetIndex);
		}
        else
        {
            Main.g_ObjInputHole.transform.position = new Vector3(0, 10000, -9f);
        }
	}

    //	--------------------------------------------------------------------
    // sleep/wake up.
    void OnApplicationPause(bool pause)
    {
        // check.
        if (!IsMainLoaded)
        {
            // Pause events before the main data is loaded are ignored.
            return;
        }

        // debug.
        Debug.Log("Main OnApplicationPause : " + pause);

        // to resume.
        if (!pause)
        {
            // play BGM.
            if (g_AudioBGM)
            {
                // On resume, the background music is restarted. After the game-start button has
                // been pressed, a Reset_Time request is also sent, with error popups enabled.
                g_AudioBGM.Play();
            }

            // check start.
            if (true == LauncherMain.IsPressGameStartButton)
            {
                // net.
                NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Reset_Time, null, NetworkMain.PopupVisible.Error, string.Empty);
            }
        }
        // to sleep.
        else
        {
        }
    }

    public void OnApplicationQuit()
    {
        // All asset bundles held by BaseAssetBundleManager are released on quit.
        BaseAssetBundleManager.RemoveAll();
    }

    //	--------------------------------------------------------------------
    public static void CreateMyCharacter()
    {
        // If the character already exists, it is only hidden. Otherwise the character is built for
        // g_Gender with two empty mesh slots, starts its default animation, moves to the
        // TransparentFX layer, is hidden and is kept across scene loads.
        if (null != g_MyCharacter)
        {
            CharacterHide();
            // for naming conflicts problem.
            return;
        }

        g_MeshInfo = new CharMeshInfo[2] { null, null };
        g_MyCharacter = new Character(g_Gender, false);
        g_MyCharacter.m_ObjCharacter.animation.Play(EnumList.strCharacterDefaultAnimationName);

        // layer type.
        CharacterView.ChangeLayersRecursively(g_MyCharacter.m_ObjCharacter, "TransparentFX");

        // initial character hide.
        CharacterHide();

        // dont destroy on load.
        DontDestroyOnLoad(g_MyCharacter.m_ObjCharacter);
    }

    //	--------------------------------------------------------------------
    public static void AutoSetBloomEffect()
    {
        // When lens flares are disabled, the bloom component is removed from the current
        // MainCamera-tagged object. It has no effect if no such camera exists.
        if (!g_bLenseFlaresEnable)
        {
            GameObject mainCamera = GameObject.FindWithTag("MainCamera");
            if (null != mainCamera)
            {
                BloomAndLensFlares bloom = mainCamera.GetComponent<BloomAndLensFlares>();
                Destroy(bloom);
            }
        }
    }

    //	--------------------------------------------------------------------
    // move position does not work in start... 
    public static void CharacterHide()
    {
        // Acts only when the character object exists and has a parent. It is then detached and
        // moved to y -1000. An unparented character stays where it is.
        if (g_MyCharacter.m_ObjCharacter && (null != g_MyCharacter.m_ObjCharacter.transform.parent))
        {
            g_MyCharacter.m_ObjCharacter.transform.parent = null;
            g_MyCharacter.m_ObjCharacter.transform.position = new Vector3(0, -1000, 0);
        }
    }

    /// <summary>
    /// With bRecreateResource, the font asset and material for the saved language are reloaded and
    /// the material gets the packed unlit shader. In every case the cached pair becomes UIManager's
    /// default. Without a prior recreate, that pair is still null. An object named _UIManager must
    /// exist.
    /// </summary>
    public static void SetSpriteTextMulLanguage(bool bRecreateResource = false)
    {
        if (bRecreateResource)
        {
            g_MainTextAsset = GetFont();
            g_MainTextMaterial = GetFontMaterial();
            Shader shad = Shader.Find("Unlit/Transparent Colored (Packed)");
            g_MainTextMaterial.shader = shad;
        }

        UIManager uimanager = (UIManager)GameObject.Find("_UIManager").GetComponent("UIManager");
        uimanager.defaultFont = g_MainTextAsset;
        uimanager.defaultFontMaterial = g_MainTextMaterial;
    }

    public static TextAsset GetFont()
    {
        // Loads from the first loader's asset bundle. Japanese, simplified Chinese, traditional
        // Chinese and Korean each have their own asset, and every other language code falls
        // through to the default one.
        AssetBundle baseAssetBundle = BaseAssetBundleManager.m_wwwLoaders[0].assetBundle;

        switch (Main.MySaveData.m_LangCode)
        {
            case EnumList.LangCode.JAPANESE:
                return baseAssetBundle.Load("MSPGodicJP", typeof(TextAsset)) as TextAsset;

            case EnumList.LangCode.CHINESE_S:
                return baseAssetBundle.Load("SimHeiCNGan", typeof(TextAsset)) as TextAsset;

            case EnumList.LangCode.CHINESE_T:
                return baseAssetBundle.Load("MingLiuCNBun", typeof(TextAsset)) as TextAsset;

            case EnumList.LangCode.KOREAN:
                return baseAssetBundle.Load("NanumHangul", typeof(TextAsset)) as TextAsset;

            default:
                return baseAssetBundle.Load("GrilledEnglish", typeof(TextAsset)) as TextAsset;
        }
    }

    public static Material GetFontMaterial()
    {
        // Uses the same asset names as GetFont, but with type Material, so each language's font
        // and material load as a matching pair.
        AssetBundle baseAssetBundle = BaseAssetBundleManager.m_wwwLoaders[0].assetBundle;

        switch (Main.MySaveData.m_LangCode)
        {
            case EnumList.LangCode.JAPANESE:
                return baseAssetBundle.Load("MSPGodicJP", typeof(Material)) as Material;

            case EnumList.LangCode.CHINESE_S:
                return baseAssetBundle.Load("SimHeiCNGan", typeof(Material)) as Material;

            case EnumList.LangCode.CHINESE_T:
                return baseAssetBundle.Load("MingLiuCNBun", typeof(Material)) as Material;

            case EnumList.LangCode.KOREAN:
                return baseAssetBundle.Load("NanumHangul", typeof(Material)) as Material;

            default:
                return baseAssetBundle.Load("GrilledEnglish", typeof(Material)) as Material;
        }
    }

    //	--------------------------------------------------------------------
    // - player setting.
    public static void LoadStringTable(EnumList.LangCode newLang)
    {
        // Loads only when the language differs from the one already loaded.
        LoadStringTable(newLang, false);
    }

    public static void LoadStringTable(EnumList.LangCode newLang, bool Absolute)
    {
        // The chosen language is saved even when the reload below is skipped.
        Main.MySaveData.m_LangCode = newLang;

        // Absolute forces a reload of the same language. Otherwise an unchanged language returns
        // early and the tables keep their current contents.
        if (!Absolute && loadedLangCode == newLang)
        {
            return;
        }

        if (MySaveData.m_blnLoadXMLFromFile == true)
        {
            ExtractXMLString();
        }

        // load string.
        g_StringDataTable.LoadString("Ingame_word_table", !MySaveData.m_blnLoadXMLFromFile);
        g_StringDataTable.LoadStringDressCode("DressCode_table", !MySaveData.m_blnLoadXMLFromFile);
        g_MissionStringTable.Load("Mission_sentence", !MySaveData.m_blnLoadXMLFromFile);
        g_PopupDataTable.Load("system_msg_table", !MySaveData.m_blnLoadXMLFromFile);
        g_StringDataTable.LoadItemName("item_name_table", !MySaveData.m_blnLoadXMLFromFile);
        g_ClubNPCNameTable.Load("NPC_name_list_table", !MySaveData.m_blnLoadXMLFromFile);

        loadedLangCode = newLang;

        // The temporary extraction folder is removed after every completed load, whether or not
        // extraction ran.
        DeleteExtractXMLFiles();
    }
    
    //	--------------------------------------------------------------------
    public static void CheckNewJobAndShop()
    {
        // check new career.
        g_CareerKindDataTable.CheckOpenNewCareer(MySaveData.GetMyLevel());

        // check new shop.
        g_ShopListDataTable.CheckOpenNewShop(MySaveData.GetMyLevel());

        // check new club.
        g_ClubListInfoDataTable.CheckOpenNewClub(MySaveData.GetMyLevel());
    }

    //	--------------------------------------------------------------------
    public static void CameraCircleFadeIn(bool enable)
    {
        // get camera.
        GameObject mainCamera = GameObject.FindWithTag("MainCamera");
        // The main camera's Fadeout component is enabled or disabled to match, if both exist.
        if (mainCamera != null)
        {
            Fadeout script = (Fadeout)mainCamera.GetComponent("Fadeout");
            if (script != null)
            {
                script.enabled = enable;
            }
        }

        // enable?
        if (enable)
        {
            // block ui input.
            Camera uiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
            // While the fade runs, an invisible full-screen UIButton blocks UI input. It is sized
            // from the GUI camera's view (orthographicSize 5 at aspect 1.5 gives 15 × 10),
            // parented to that camera at z -5, and named BlockInput so
            // OnCameraCircleFadeInFinished can find it.
            GameObject obj = new GameObject("BlockInput", new System.Type[] { typeof(UIButton) });
            UIButton btn = obj.GetComponent<UIButton>();
            float height = 2 * uiCamera.orthographicSize;
            float width = height * uiCamera.aspect;
            btn.SetSize(width, height);
            btn.renderer.material.shader = Shader.Find("Transparent/Diffuse");
            btn.renderer.material.color = new Color(1, 0, 0, 0);
            obj.transform.parent = uiCamera.transform;
            obj.transform.position = new Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y, -5);
        }
    }

    /// <summary>
    /// Removes the BlockInput object created by CameraCircleFadeIn. The float argument is not used.
    /// </summary>
    public void OnCameraCircleFadeInFinished(float fValue)
    {
        // delete block ui input.
        GameObject ObjInputBlock = GameObject.Find("BlockInput");
        DestroyImmediate(ObjInputBlock);
    }

    //	--------------------------------------------------------------------
    public static void ExtractXMLString()
    {

    }

    public static void ExtractXMLData()
    {

    }

    //	--------------------------------------------------------------------
    public static void DeleteExtractFile(string fileName)
    {
        // Drops the first four characters of fileName and deletes that name with .xml from the
        // extraction folder, if present. For example, "abcdItem" gives Item.xml. Names shorter
        // than four characters make Substring throw.
        string strFilePath = fileName.Substring(4);
        strFilePath = EnumList.GetFilePath() + MyUtil.EXTRACT_XML_FOLDER + strFilePath + ".xml";

        if (System.IO.File.Exists(strFilePath))
        {
            System.IO.File.Delete(strFilePath);
        }
    }

    //	--------------------------------------------------------------------
    public static void DeleteExtractXMLFiles()
    {
        // Deletes the temporary folder and everything under it, if it exists.
        if (System.IO.Directory.Exists(EnumList.GetFilePath() + "/tmp/temp"))
        {
            System.IO.Directory.Delete(EnumList.GetFilePath() + "/tmp/temp", true);
        }
    }


    //	--------------------------------------------------------------------
    public static void PlayBGMNormal()
    {
        PlayBGM(true, g_strNormalBGMName);
    }

    public static void PlayBGM(string changeBGMName)
    {
        PlayBGM(false, changeBGMName);
    }

    /// <summary>
    /// At zero volume, the current track is stopped and g_strNowBGMName is left unchanged. A
    /// request for the track already recorded as playing returns early. Otherwise the old track
    /// object is stopped and destroyed and the new one is loaded.
    /// </summary>
    public static void PlayBGM(bool IsNormal, string changeBGMName)
    {
        // off.
        if (Main.MySaveData.m_fOptionSoundBGMVolume == 0.0f)
        {
            if (g_AudioBGM != null)
            {
                g_AudioBGM.Stop();
            }

            return;
        }
        // on. same name is skip.
        else
        {
            // same name is not play.
            if (g_strNowBGMName == changeBGMName)
            {
                return;
            }
        }

        // off.
        if (g_AudioBGM)
        {
            g_AudioBGM.Stop();
        }
        if (ObjBGM != null)
        {
            Destroy(ObjBGM);
        }

        // The normal-track flag overrides the passed name with g_strNormalBGMName.
        changeBGMName = (IsNormal) ? g_strNormalBGMName : changeBGMName;

        //on.
        ObjBGM = (GameObject)Instantiate(Resources.Load("Sound/" + changeBGMName));
        if (ObjBGM)
        {
            DontDestroyOnLoad(ObjBGM);

            ObjBGM.tag = "BGM";
            g_AudioBGM = ObjBGM.GetComponent<AudioSource>();
            g_AudioBGM.volume = Main.MySaveData.m_fOptionSoundBGMVolume;
            g_AudioBGM.Play();

            g_strNowBGMName = changeBGMName;
        }
    }

    //	--------------------------------------------------------------------
    public static void GetPointAnim(EnumList.StatusPanelType type)
    {
        // Spawns the point-gain effect under the status bar icon that matches the panel type. It
        // does nothing if that icon is not found in the scene.
        string path = "Prefabs/Effect/eff_GetPoint";
        string findName = "UI_Main Panel/Main_Top/";

        switch (type)
        {
            case EnumList.StatusPanelType.Coin:
                findName += "icon_Coin";
                break;

            case EnumList.StatusPanelType.Cash:
                findName += "icon_Cash";
                break;

            case EnumList.StatusPanelType.Exp:
                findName += "icon_Lv";
                break;

            case EnumList.StatusPanelType.Energy:
                findName += "icon_Energy";
                break;
        }

        GameObject ObjGetPointEffect = GameObject.Find(findName);
        if (null != ObjGetPointEffect)
        {
            GameObject ObjGainPosition = (GameObject)Instantiate(Resources.Load(path));
            ObjGainPosition.transform.parent = ObjGetPointEffect.transform;
            // The prefab's own position is treated as an offset from the icon. A prefab at (0,
            // 0.5, 0) over an icon at (2, 3, 0) ends at (2, 3.5, 0).
            ObjGainPosition.transform.position = ObjGetPointEffect.transform.position + ObjGainPosition.transform.position;
        }
    }

    //	--------------------------------------------------------------------
    public static void ResetGame()
    {
        // Reloads the save, then reapplies its values to the character, volumes, push setting,
        // news banner and in-app state. The status panels are torn down. With no menu scene
        // active, the launcher step is rewound; otherwise the launcher scene is reloaded.
        ModulePlugin.ShowProgressIndicator(true);

        // 튜토리얼 초기화.
        g_bShowTutorialPopup = true;

        // save data reset.
        MySaveData.Load();

        // character reset.
        g_CharacterAnimator.removeAllCharacter();
        if (g_MyCharacter != null)
        {
            g_MyCharacter.Init(EnumList.Gender.Girl);
        }

        // volume.
        if (g_AudioBGM != null)
        {
            g_AudioBGM.volume = MySaveData.m_fOptionSoundBGMVolume;
        }
        AudioManager.m_Volume = MySaveData.m_fOptionSoundEffectVolume;

        // set push.
        ModulePlugin.g_script.SetPushEnable(MySaveData.g_bPushNoti);

        // news banner.
        ModulePlugin.g_NewsBanner.setHubUID(MySaveData.m_strHubUID);

        // reset cash shop ----------------------------
        // main information query task is sent effectively at launcher.
        ModulePlugin.g_script.EndGlobalInapp();

        // status bar reset.
        StreetMain.g_MenuPosition = EnumList.MenuDepth.Career;

        // destroy main panel.
        if (LoadTransition.loadStatusBar)
        {
            for (int i = 0; i < StatusBarPanel.m_ObjMainPanels.Length; ++i)
            {
                Destroy(StatusBarPanel.m_ObjMainPanels[i]);
            }
            LoadTransition.loadStatusBar = false;
        }

        if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Null)
        {
            ModulePlugin.ShowProgressIndicator(true);

            // check.
            if (LauncherMain.g_LaunchStep > 6)
            {
                // The launch step is capped at 6, so step 9 becomes 6 and step 4 stays 4.
                LauncherMain.g_LaunchStep = 6;
            }
        }
        else
        {
            StreetMain.m_IsFirstRun = true;
            LoadTransition.Load("TOPTALENT_Scene1", 0.5f, null, new Color(1, 1, 1), false);
        }
    }

    public void PlaySceneChangeSound()
    {
    }

    //	--------------------------------------------------------------------
    public static bool IsSaleTime()
    {
        // The sale runs through the whole hour whenever the in-game GlobalTime hour is a multiple
        // of 4, so 08:59 is a sale time and 09:00 is not.
        int hour = GlobalTime.Hour;

        // 게임 내 상점 세일 시간: 0시, 4시, 8시, 12시, 16시, 20시
        if (hour == 0 || hour == 4 || hour == 8 || hour == 12 || hour == 16 || hour == 20)
        {
            return true;
        }

        return false;
    }

    public static void GiftNewHubUser()
    {
        // The 50-cash gift is granted once. The same flag also stops CheckGlobalPopup from showing
        // the hub login popup again.
        if (!MySaveData.g_bClickHubLoginPopupYes)
        {
            MySaveData.ApplyReward(EnumList.RewardType.CASH, 50);
            MySaveData.g_bClickHubLoginPopupYes = true;
        }
    }
}

/// <summary>
/// Parallel two-entry arrays, with the Girl asset entry first and the Boy entry second, so their
/// order and length must stay matched.
/// </summary>
public class MeshFileName : MonoBehaviour
{
    public static string[] strResourcePath = new string[] { "Characters/Girl/Girl",
                                                            "Characters/Boy/Boy"
                                                            };

    public static string[] strResourceMaterialPath = new string[] { "Characters/Girl/Materials",
                                                                    "Characters/Boy/Materials"
                                                                    };
    public static string[] strResourceMaterialNamePrefix = new string[] { "Girl_",
                                                                          "Boy_"
                                                                          };
    public static string strResourceMaterialNameSuffix = "_tex";
}
