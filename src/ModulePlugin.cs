/*
 * Connects a Unity game to its native side through Java classes and plugin wrappers. Start reads
 * market and service IDs from static fields of a Java activity class, and InitGlobalModulePlugin
 * then sets up the hub, news banner, Chartboost, Tapjoy, Flurry, InstallCube and active-user
 * plugins, choosing which ones by m_strMarketName. Almost all state is static, so static methods
 * and native callbacks reach the live component through g_script and g_GameObject. In-app purchase
 * setup runs through StartGlobalInapp and is tracked in g_InAppState. Hub login replies end in
 * InitGameAfterLogin, and OnGameDataCheck steps the save-zip upload and download through
 * g_nHubDataNetState.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class ModulePlugin : MonoBehaviour
{
    /// <summary>
    /// Same value as the game item ID that GetInAppItemCode handles with no store code, so that ID
    /// returns "Nothing".
    /// </summary>
    public const int TAPJOY_FREE_CASH_IDX = 21;

    /// <summary>
    /// Fully qualified Java class name read from the hub controller in Start. Every later
    /// AndroidJavaClass lookup on the activity uses it, so it must be set before any of them run.
    /// </summary>
    static public string m_strActivityID = "Dummy";
    /// <summary>
    /// Package part of m_strActivityID, cut at the last dot in Start. It stays "Dummy" if the class
    /// name has no dot, or has one only at index 0.
    /// </summary>
    static public string m_strAppID = "Dummy";
    static public string m_strDRATADEXAppIndex = "Dummy";
    /// <summary>
    /// Market selector compared by exact string all through the class ("GlobalMarket", "TStore",
    /// "UPlusMarket", "OllehMarket", "ChinaMarket", "AppleStore"). Any other value turns off every
    /// market-specific branch.
    /// </summary>
    static public string m_strMarketName = "Dummy";
    static public string m_strMarketAppID = "Dummy";
    static public string m_strFlurryID = "Dummy";
    static public string m_strMopubConversionTrackingID = "Dummy";
    static public string m_strMopubID_320_50 = "Dummy";
    static public string m_strMopubID_728_90 = "Dummy";
    static public string m_strMopubID = "Dummy";
    static public string m_strTapjoyAppID = "Dummy";
    static public string m_strTapjoySecretKey = "Dummy";
    static public string m_strTapjoyCPAID = "Dummy";
    static public string m_strChartboostAppID = "Dummy";
    static public string m_strChartboostAppSignature = "Dummy";
    /// <summary>
    /// MAC string as returned by native code, colons included. LoadBasicData and InitGameAfterLogin
    /// strip the colons and use the result as the fallback save key.
    /// </summary>
    static public string m_strMacAdress = "Dummy";

    /// <summary>
    /// Must run before any other member that touches m_jc, m_strActivityID, g_script or
    /// g_GameObject. Those stay null or "Dummy" until this method has finished.
    /// </summary>
    void Start()
    {
        // The hub controller's static mAppID holds the name of the activity class, and all other
        // config fields are read from that class.
        AndroidJavaClass jcHUB = new AndroidJavaClass("com.galrarex.TT.HubUnityController");
        m_strActivityID = jcHUB.GetStatic<string>("mAppID");

        m_jc = new AndroidJavaClass(m_strActivityID);
        m_strDRATADEXAppIndex = m_jc.GetStatic<string>("GAMEINDEX");
        m_strMarketName = m_jc.GetStatic<string>("MARKET_NAME");
        m_strMarketAppID = m_jc.GetStatic<string>("MARKET_ID");

        m_bISDRM_OK = m_jc.GetStatic<bool>("m_bDRM_OK");
        m_bISTestMode = m_jc.GetStatic<bool>("m_bTEST_MODE");

        m_strFlurryID = m_jc.GetStatic<string>("FLURRY_ID");
        m_strMopubID_320_50 = m_jc.GetStatic<string>("MOPUB_ID_320_50");
        m_strMopubID_728_90 = m_jc.GetStatic<string>("MOPUB_ID_728_90");
        // Tapjoy credentials are read only for three markets. Elsewhere they keep "Dummy".
        if (m_strMarketName == "GlobalMarket" ||
            m_strMarketName == "TStore" ||
            m_strMarketName == "ChinaMarket")
        {
            m_strTapjoyAppID = m_jc.GetStatic<string>("TAPJOY_APP_ID");
            m_strTapjoySecretKey = m_jc.GetStatic<string>("TAPJOY_SECRET_KEY");
        }
        // Only GlobalMarket reads the Tapjoy action ID and the Chartboost credentials that
        // InitGlobalModulePlugin and DoTapjoyAction later pass on.
        if (m_strMarketName == "GlobalMarket")
        {
            m_strTapjoyCPAID = m_jc.GetStatic<string>("TAPJOY_ACTION_ID");
            m_strChartboostAppID = m_jc.GetStatic<string>("CHARTBOOST_APP_ID");
            m_strChartboostAppSignature = m_jc.GetStatic<string>("CHARTBOOST_APP_SIGNATURE");
        }

        // Example: "a.b.MainActivity" has its last dot at index 3, and Remove(3) leaves "a.b".
        int nMPos = m_strActivityID.LastIndexOf('.');
        if (0 < nMPos)
        {
            m_strAppID = m_strActivityID.Remove(nMPos);
        }

        m_strMacAdress = ModulePlugin.GetMacAddress();

        // Start
        g_script = this;
        g_GameObject = this.gameObject;
        InitGlobalModulePlugin();

        // Launch progress is a bit set, so each stage ORs in its own flag without clearing the
        // others.
        LauncherMain.g_LaunchState |= (int)LauncherMain.LaunchState.INIT_BASE_MODULES;
    }

    //--------------------------------------------------------------

    void Update()
    {
        if (0 < g_IndicatorDepth)
        {
            if (g_bShowIndicatorState == false)
            {
                ShowProgressIndicator_Inner(true);
                g_bShowIndicatorState = true;
            }
        }
        else if (g_bShowIndicatorState == true)
        {
            ShowProgressIndicator_Inner(false);
            g_bShowIndicatorState = false;
        }
    }

    /// <summary>
    /// Re-reads the DRM flag from the Java activity class. It does nothing if Start has not yet set
    /// m_jc.
    /// </summary>
    static public void ResetDRMCheck()
    {
        if (m_jc != null)
        {
            m_bISDRM_OK = m_jc.GetStatic<bool>("m_bDRM_OK");
        }
    }

    void OnDestroy()
    {
        // Teardown is skipped unless initialization was marked done. Otherwise the plugin objects
        // it touches may be null.
        if (m_bDoneInit == false)
        {
            return;
        }
        DRATADEXHubAndroid.DRATADEXHub.UnsetEventCallbackFunction();
        g_flurry.onEndSession();
        g_NewsBanner.destroy();
        // m_nMopubSize tells the MoPub plugin which banner slot to destroy.
        g_Mopub.destroy(m_nMopubSize);
        g_InApp.iapUninitialize();
    }

    /// <summary>
    /// Static entry point that creates the MoPub banner only once, guarded by the null check. For
    /// AppleStore it also starts in-app purchases through g_script, so Start must already have run.
    /// </summary>
    public static void InitPluginOnGameStart()
    { 
		// mopub
        if (g_Mopub == null)
        {
			g_Mopub = new DRATADEXMopubPlugin();
            g_Mopub.conversionTracking(m_strMopubConversionTrackingID);
            g_Mopub.setNotifier("PluginModule", "MopubCallback");
			// Slot 0 receives the 320x50 ID read in Start.
			g_Mopub.setMopubID(0, m_strMopubID_320_50);
			g_Mopub.create(0);
        }
		if (m_strMarketName == "AppleStore")
        {
			g_script.StartGlobalInapp();
        }    
    }

    /// <summary>
    /// Resets in-app state, creates the store plugin once, and builds a fresh m_productIdList for
    /// the current market. It then starts the store, or hands off to targeting for GlobalMarket and
    /// to the Lebi flow for ChinaMarket.
    /// </summary>
    public void StartGlobalInapp()
    {
        g_InAppState = InappState.NULL;
        g_InAppType = -1;

        if (null == g_InApp)
        {
            inappcb = new InAppCB();
            // The same InAppCB instance is kept in inappcb, because the GlobalMarket branch below
            // also passes it to iapSelectTarget.
            g_InApp = InAppUnityPlugin.GetGlobalInAppUnityPlugin(inappcb, m_bISTestMode, "PluginModule");
            g_InApp.setLogged(m_bISTestMode);
        }

        // Keys are EItemName values. The TStore, UPlusMarket and OllehMarket tables have no
        // COIN_224000 (key 5) or CASH_11200 (key 11), which is why GetCashItemID checks those two
        // keys with ContainsKey.
        m_productIdList = new Dictionary<int, string>();
        if (m_strMarketName == "TStore")
        {
            m_productIdList.Add((int)EItemName.COIN_3200, "0900555000");
            m_productIdList.Add((int)EItemName.COIN_8400, "0900555001");
            m_productIdList.Add((int)EItemName.COIN_17600, "0900555002");
            m_productIdList.Add((int)EItemName.COIN_46000, "0900555003");
            m_productIdList.Add((int)EItemName.COIN_96000, "0900555004");
            m_productIdList.Add((int)EItemName.CASH_160, "0900555006");
            m_productIdList.Add((int)EItemName.CASH_420, "0900555027");
            m_productIdList.Add((int)EItemName.CASH_880, "0900555028");
            m_productIdList.Add((int)EItemName.CASH_2300, "0900555029");
            m_productIdList.Add((int)EItemName.CASH_4800, "0900555030");
        }
        else if (m_strMarketName == "UPlusMarket")
        {
            m_productIdList.Add((int)EItemName.COIN_3200, "Q02D10198844");
            m_productIdList.Add((int)EItemName.COIN_8400, "Q02D10198846");
            m_productIdList.Add((int)EItemName.COIN_17600, "Q02D10198850");
            m_productIdList.Add((int)EItemName.COIN_46000, "Q02D10198851");
            m_productIdList.Add((int)EItemName.COIN_96000, "Q02D10198852");
            m_productIdList.Add((int)EItemName.CASH_160, "Q02D10198853");
            m_productIdList.Add((int)EItemName.CASH_420, "Q02D10198854");
            m_productIdList.Add((int)EItemName.CASH_880, "Q02D10198856");
            m_productIdList.Add((int)EItemName.CASH_2300, "Q02D10198858");
            m_productIdList.Add((int)EItemName.CASH_4800, "Q02D10198859");
        }
        else if (m_strMarketName == "OllehMarket")
        {
            m_productIdList.Add((int)EItemName.COIN_3200, "8101099401");
            m_productIdList.Add((int)EItemName.COIN_8400, "8101099402");
            m_productIdList.Add((int)EItemName.COIN_17600, "8101099403");
            m_productIdList.Add((int)EItemName.COIN_46000, "8101099404");
            m_productIdList.Add((int)EItemName.COIN_96000, "8101099405");
            m_productIdList.Add((int)EItemName.CASH_160, "8101099406");
            m_productIdList.Add((int)EItemName.CASH_420, "8101099407");
            m_productIdList.Add((int)EItemName.CASH_880, "8101099408");
            m_productIdList.Add((int)EItemName.CASH_2300, "8101099409");
            m_productIdList.Add((int)EItemName.CASH_4800, "8101099410");
        }
        else if (m_strMarketName == "GlobalMarket" || m_strMarketName == "ChinaMarket")
        {
        }
        else if (m_strMarketName == "AppleStore")
        {
            m_productIdList.Add((int)EItemName.COIN_3200, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.fewcoins");
            m_productIdList.Add((int)EItemName.COIN_8400, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.bunchcoins");
            m_productIdList.Add((int)EItemName.COIN_17600, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.stackcoins");
            m_productIdList.Add((int)EItemName.COIN_46000, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.coinwallet");
            m_productIdList.Add((int)EItemName.COIN_96000, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.fatwallet");
            m_productIdList.Add((int)EItemName.COIN_224000, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.piggybank");
            m_productIdList.Add((int)EItemName.CASH_160, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.littlecash");
            m_productIdList.Add((int)EItemName.CASH_420, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.bunchcash");
            m_productIdList.Add((int)EItemName.CASH_880, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.bigstack");
            m_productIdList.Add((int)EItemName.CASH_2300, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.fatwad");
            m_productIdList.Add((int)EItemName.CASH_4800, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.bagcash");
            m_productIdList.Add((int)EItemName.CASH_11200, "com.galrarex.dreamgirl.normal.freefull.apple.global.ios.universal.cashsafe");

            // The array is indexed by key. This works because the Apple table holds all twelve
            // keys 0 through 11, so Count is 12 and every key is a valid index.
            int nCnt = m_productIdList.Count;
            m_applePIDList = new string[nCnt];
            foreach (KeyValuePair<int, string> kvp in m_productIdList)
            {
                m_applePIDList[kvp.Key] = kvp.Value;
            }
        }

        // start inapp
        if (null != g_InApp)
        {
            string[] productIdArr = { "a", "b", "c" };

            // g_InAppType records the store code given to iapInitialize: 2 TStore, 4 UPlusMarket,
            // 3 OllehMarket, 0 AppleStore, 8 ChinaMarket. TARGETING_SUCCESS uses 1. A value of -1
            // means no store has been chosen yet.
            if (m_strMarketName == "TStore")
            {
                g_InAppType = 2;
                g_InApp.iapInitialize(2, productIdArr, m_strMarketAppID, true);
            }
            else if (m_strMarketName == "UPlusMarket")
            {
                g_InAppType = 4;
                g_InApp.iapInitialize(4, productIdArr, m_strMarketAppID, true);
            }
            else if (m_strMarketName == "OllehMarket")
            {
                g_InAppType = 3;
                g_InApp.iapInitialize(3, productIdArr, m_strMarketAppID, true);
            }
            else if (m_strMarketName == "GlobalMarket")
            {
                // GlobalMarket stops here in state Init. InAppCB.TARGETING_SUCCESS or
                // TARGETING_FAILED continues the flow once the native side picks a target.
                g_InAppState = InappState.Init;
                g_InApp.iapSelectTarget(inappcb);
            }
            else if (m_strMarketName == "ChinaMarket")
            {
                g_InAppType = 8;
                StartInappLebi();
            }
            else if (m_strMarketName == "AppleStore")
            {
                g_InAppType = 0;
                // Apple is the only market that initializes with the real product ID array and the
                // package-derived m_strAppID instead of m_strMarketAppID.
                g_InApp.iapInitialize(0, m_applePIDList, m_strAppID, true);
            }

            // Every market except GlobalMarket, ChinaMarket included, goes on to start the store
            // and restore purchases here. GlobalMarket does this later from TARGETING_SUCCESS.
            if (m_strMarketName != "GlobalMarket")
            {
                StartAndRestoreInapp();
            }
        }
        else
        {
            // Reached only if the plugin factory returned null.
            g_InAppState = InappState.Error;
        }
    }

    /// <summary>
    /// Starts the store session and, except on AppleStore, asks the store to restore items for the
    /// saved hub UID. Restore ends when InAppCB.RESTORE_SUCCESS or BUY_FAILED sees state
    /// RestoreItem and sets Done.
    /// </summary>
    public void StartAndRestoreInapp()
    {
        // The test-server switch has to be set before iapStoreStart so it applies to the session
        // being started.
        if (Main.g_CheatInappTestServer)
        {
            g_InApp.iapUseTestServer();
        }
        g_InApp.iapStoreStart();

        if (m_strMarketName == "AppleStore")
        {
            g_InAppState = InappState.Done;
        }
        else
        {
            // RESTORE_ITEM
            g_InApp.iapRestoreItem(Main.MySaveData.m_strHubUID);
            g_InAppState = InappState.RestoreItem;
        }
    }

    /// <summary>
    /// Fills the table with the Google product IDs. It expects m_productIdList to be empty, because
    /// Dictionary.Add throws ArgumentException on a duplicate key, so it must run only once after
    /// StartGlobalInapp.
    /// </summary>
    public void SetGoogleInappCode()
    {
        m_productIdList.Add((int)EItemName.COIN_3200, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.coin1");
        m_productIdList.Add((int)EItemName.COIN_8400, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.coin2");
        m_productIdList.Add((int)EItemName.COIN_17600, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.coin3");
        m_productIdList.Add((int)EItemName.COIN_46000, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.coin4");
        m_productIdList.Add((int)EItemName.COIN_96000, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.coin5");
        m_productIdList.Add((int)EItemName.COIN_224000, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.coin6");
        m_productIdList.Add((int)EItemName.CASH_160, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.cash1");
        m_productIdList.Add((int)EItemName.CASH_420, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.cash2");
        m_productIdList.Add((int)EItemName.CASH_880, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.cash3");
        m_productIdList.Add((int)EItemName.CASH_2300, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.cash4");
        m_productIdList.Add((int)EItemName.CASH_4800, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.cash5");
        m_productIdList.Add((int)EItemName.CASH_11200, "com.galrarex.dreamgirl.normal.freefull.google.global.android.common.cash6");
    }

    /// <summary>
    /// Fills the table with Lebi product IDs, which differ between GlobalMarket and ChinaMarket.
    /// For any other market it adds nothing. The same rule on duplicate keys applies as in
    /// SetGoogleInappCode.
    /// </summary>
    public void SetLebiInappCode()
    {
        if (m_strMarketName == "GlobalMarket")
        {
            m_productIdList.Add((int)EItemName.COIN_3200, "020101110001");
            m_productIdList.Add((int)EItemName.COIN_8400, "020101110002");
            m_productIdList.Add((int)EItemName.COIN_17600, "020101110003");
            m_productIdList.Add((int)EItemName.COIN_46000, "020101110004");
            m_productIdList.Add((int)EItemName.COIN_96000, "020101110005");
            m_productIdList.Add((int)EItemName.COIN_224000, "020101110006");
            m_productIdList.Add((int)EItemName.CASH_160, "020101110007");
            m_productIdList.Add((int)EItemName.CASH_420, "020101110008");
            m_productIdList.Add((int)EItemName.CASH_880, "020101110009");
            m_productIdList.Add((int)EItemName.CASH_2300, "020101110010");
            m_productIdList.Add((int)EItemName.CASH_4800, "020101110011");
            m_productIdList.Add((int)EItemName.CASH_11200, "020101110012");
        }
        else if (m_strMarketName == "ChinaMarket")
        {
            m_productIdList.Add((int)EItemName.COIN_3200, "010302080001");
            m_productIdList.Add((int)EItemName.COIN_8400, "010302080002");
            m_productIdList.Add((int)EItemName.COIN_17600, "010302080003");
            m_productIdList.Add((int)EItemName.COIN_46000, "010302080004");
            m_productIdList.Add((int)EItemName.COIN_96000, "010302080005");
            m_productIdList.Add((int)EItemName.COIN_224000, "010302080006");
            m_productIdList.Add((int)EItemName.CASH_160, "010302080007");
            m_productIdList.Add((int)EItemName.CASH_420, "010302080008");
            m_productIdList.Add((int)EItemName.CASH_880, "010302080009");
            m_productIdList.Add((int)EItemName.CASH_2300, "010302080010");
            m_productIdList.Add((int)EItemName.CASH_4800, "010302080011");
            m_productIdList.Add((int)EItemName.CASH_11200, "010302080012");
        }
    }

    /// <summary>
    /// Ends and uninitializes the store only if a plugin exists. In either case it resets
    /// g_InAppState so that the next StartGlobalInapp begins clean.
    /// </summary>
    public void EndGlobalInapp()
    {
        if (null != g_InApp)
        {
            g_InApp.iapStoreEnd();
            g_InApp.iapUninitialize();
        }
        g_InAppState = InappState.NULL;
    }

    /// <summary>
    /// One-time setup of the plugins that do not wait for the game-start button. Everything that
    /// registers a callback passes "PluginModule" together with a method name on this class as the
    /// receiver.
    /// </summary>
    public void InitGlobalModulePlugin()
    {
        if (m_bDoneInit == true)
        {
            return;
        }

        // push disable for save load process
        SetPushEnable(false);

        g_Hub = new DRATADEXHubAndroid.DRATADEXHub();
        // Hub events arrive later as OnHubEventCallbackFunction on g_GameObject, so g_GameObject
        // must already be assigned.
        DRATADEXHubAndroid.DRATADEXHub.SetEventCallbackFunction(g_GameObject, "OnHubEventCallbackFunction");
        g_NewsBanner = new DRATADEXNewsBanner2Plugin();
        g_NewsBanner.setNotifier("PluginModule", "NewsBanner2Callback");
        g_NewsBanner.init(3, 1, 0);
        // google / apple market chartboost plugin init
        if (m_strMarketName == "GlobalMarket" || m_strMarketName == "AppleStore")
        {
            m_ModuleChartBoost = new DRATADEXChartboostPlugin();
            m_ModuleChartBoost.setNotifier("PluginModule", "ChartboostCallback");
            if (m_bISTestMode == true)
            {
                // Test mode passes these literal strings in place of the credentials read in
                // Start.
                m_ModuleChartBoost.install("CHARTBOOST_TEST_APP_ID", "CHARTBOOST_TEST_APP_SIGNATURE");
            }
            else
            {
                m_ModuleChartBoost.install(m_strChartboostAppID, m_strChartboostAppSignature);
            }

            m_ModuleChartBoost.loadInterstitial();
        }

        // The Tapjoy object is created for every market, but it is given a notifier and connected
        // only in the four markets listed. Calls such as getPoints elsewhere go to an unconnected
        // instance.
        m_ModuleTapjoy = new DRATADEXTapjoyPlugin();
        if (m_strMarketName == "GlobalMarket" || m_strMarketName == "AppleStore" || m_strMarketName == "TStore" || m_strMarketName == "ChinaMarket")
        {
            m_ModuleTapjoy.setNotifier("PluginModule", "TapjoyCallback");
            m_ModuleTapjoy.setConnectInfo(m_strTapjoyAppID, m_strTapjoySecretKey);
            m_ModuleTapjoy.tapjoyConnect();
        }

        g_flurry = new FlurryAgent();
        g_flurry.onStartSession(m_strFlurryID, m_strActivityID);

        // InstallCube applies its own market filter internally.
        InitInstallCube();

        m_ModuleActiveUser = new DRATADEXActiveUserPlugin();
        m_ModuleActiveUser.setUserAgreeCallback("PluginModule", "ActiveUserFinishCallback");
    }

    //--------------------------------------------------------------

    void OnApplicationPause(bool pause)
    {
	    // On resume it restarts or resumes the services that were created; on pause it mirrors the
	    // same steps in reverse roles. Everything is skipped until m_bDoneInit is true.
	    if (pause == false)
        {
	        if (m_bDoneInit == true)
            {
		        g_flurry.onStartSession(m_strFlurryID, m_strActivityID);

                g_NewsBanner.resume();
		        // g_Mopub and g_InApp are not created by InitGlobalModulePlugin. They are touched
		        // only once LauncherMain.IsPressGameStartButton is set.
		        if (LauncherMain.IsPressGameStartButton == true)
                {
			        g_Mopub.resume();
			        g_InApp.onActivityResumed();
                }

		        // The Chartboost object exists only for these two markets, so the same market test
		        // guards every use of it.
		        if (m_strMarketName == "GlobalMarket" || m_strMarketName == "AppleStore")
                {
			        m_ModuleChartBoost.resume();
                }
	        }
        }
	    else
        {
            if (m_bDoneInit == true)
            {
		        g_flurry.onEndSession();

                g_NewsBanner.suspend();

                if (LauncherMain.IsPressGameStartButton == true)
                {
                    g_Mopub.pause();
                    g_InApp.onActivityPaused();               
                }
                if (m_strMarketName == "GlobalMarket" || m_strMarketName == "AppleStore")
                {
                    m_ModuleChartBoost.pause();
                }
            }
         }
    }

    //--------------------------------------------------------------

    static public bool IsMusicPlaying()
    {
        return false;
    }

    /// <summary>
    /// Returns KOREAN whenever the language is neither "ko" nor "ja". Off iPhone the language stays
    /// "en", so Android and the editor always get KOREAN.
    /// </summary>
    static public EnumList.LangCode GetCurrentLanguage()
    {
        string language = "en";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Calls a native function linked into the iOS player; the DllImport uses "__Internal".
            language = _getCurrentLanguage();
        }
        if (language == "ko")
        {
            return EnumList.LangCode.KOREAN;
        }
        else if (language == "ja")
        {
            return EnumList.LangCode.JAPANESE;
        }
        return EnumList.LangCode.KOREAN;
    }

	//--------------------------------------------------------------

	public void HubOpenLogin()
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.galrarex.hub.api.ui.Dashboard");
		jc.CallStatic<bool>("open", 0);
	}

	public void HubOpenMoreGames()
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.galrarex.hub.api.ui.Dashboard");
		jc.CallStatic<bool>("open", 2);
	}

    /// <summary>
    /// Runs only for GlobalMarket, TStore and AppleStore. It registers the callback and sets the
    /// connection info, and ConnectInstallCube later calls connect.
    /// </summary>
    private void InitInstallCube()
    {
        if (m_strMarketName != "GlobalMarket" && m_strMarketName != "TStore" && m_strMarketName != "AppleStore")
        {
            return;
        }

        m_ModuleInstallCubePlugin = new InstallCubePlugin();
        m_ModuleInstallCubePlugin.setCallback("PluginModule", "InstallCubeCallback");

        // Local constant that is always false, so the test branch is never taken.
        bool isTestMode = false;
        if (isTestMode)
        {
            m_ModuleInstallCubePlugin.setTestMode();
            m_ModuleInstallCubePlugin.allowGlobalLocale();
            m_ModuleInstallCubePlugin.setConnectInfo(1, 1);
        }
        else
        {
            // 1 is the fallback, but the market filter at the top means one of the three specific
            // IDs always replaces it.
            int nOfferWallID = 1;

            if (m_strMarketName == "GlobalMarket")
            {
                nOfferWallID = 30;
            }
            else if (m_strMarketName == "TStore")
            {
                nOfferWallID = 29;
            }
            else if (m_strMarketName == "AppleStore")
            {
                nOfferWallID = 31;
            }

            // Apple uses the two-argument overload with 0 as its second value.
            if (m_strMarketName == "AppleStore")
            {
                m_ModuleInstallCubePlugin.setConnectInfo(nOfferWallID, 0);
            }
            else
            {
                m_ModuleInstallCubePlugin.setConnectInfo(nOfferWallID);
            }
        }
    }

    /// <summary>
    /// Uses the same market filter as InitInstallCube, so m_ModuleInstallCubePlugin has been
    /// created whenever this reaches connect, provided InitGlobalModulePlugin ran.
    /// </summary>
    public void ConnectInstallCube()
    {
        if (m_strMarketName != "GlobalMarket" && m_strMarketName != "TStore" && m_strMarketName != "AppleStore")
        {
            return;
        }
        m_ModuleInstallCubePlugin.connect();
    }
	
    /// <summary>
    /// Forwards all arguments unchanged to the Java object held in the activity class's static
    /// m_c2dm field. The Java object is looked up fresh on each call.
    /// </summary>
    public void RegisterLocalPush(int pushID, string title, string msg, string ticker, string type, string icon, string sound, string active, long after)
    {
        AndroidJavaObject jo = m_jc.GetStatic<AndroidJavaObject>("m_c2dm");
        jo.Call("registerLocalpush", pushID, title, msg, ticker, type, icon, sound, active, after);
    }

    /// <summary>
    /// Maps the flag to the integer code passed to Java setPush: 3 when enabling, 2 when disabling.
    /// </summary>
    public void SetPushEnable(bool bEnable)
    {
        AndroidJavaObject jo = m_jc.GetStatic<AndroidJavaObject>("m_c2dm");
        long type = 0;
        if (bEnable == true)
        {
            type = 3;
        }
        else
        {
            type = 2;
        }
        jo.Call("setPush", (int)type);
    }

    public void unRegisterLocalpush(int pushID)
    {
        AndroidJavaObject jo = m_jc.GetStatic<AndroidJavaObject>("m_c2dm");
        jo.Call("unRegisterLocalpush", pushID);
    }
	
	//--------------------------------------------------------------

    private static bool g_bShowIndicatorState = false;

    /// <summary>
    /// Nesting form: each true must be balanced by a false. Depth can go below zero, and Update
    /// treats any value of 0 or less as hidden.
    /// </summary>
    public static void ShowProgressIndicator_AddDepth(bool bShow)
    {
        if (bShow == true)
        {
            g_IndicatorDepth++;
        }
        else
        {
            g_IndicatorDepth--;
        }
    }

    /// <summary>
    /// Override form: it sets depth to exactly 1 or 0 and discards any nesting built up by
    /// ShowProgressIndicator_AddDepth.
    /// </summary>
    public static void ShowProgressIndicator(bool bShow)
    {
        if (bShow == true)
        {
            g_IndicatorDepth = 1;
        }
        else
        {
            g_IndicatorDepth = 0;
        }
    }

    /// <summary>
    /// Direct native call, made only from Update. The Java method takes 1 to show and 0 to hide.
    /// </summary>
    public void ShowProgressIndicator_Inner(bool bShow)
    {
		AndroidJavaClass jc = new AndroidJavaClass(m_strActivityID);
        jc.CallStatic("ShowProgressIndicator", (bShow == true) ? 1 : 0);
    }

    /// <summary>
    /// Asks Java for the store code of a game item index. GetInAppItemCode below answers the same
    /// question from the managed table instead.
    /// </summary>
    public string GetInAppItem(int nInGameItemIndex)
    {
        string strInAppItem = null;
		AndroidJavaClass jc = new AndroidJavaClass(m_strActivityID);
        strInAppItem = jc.CallStatic<string>("GetInAppItemCode", nInGameItemIndex);
        return strInAppItem;
    }

    public void OpenWebPage(string strURL)
    {
		AndroidJavaClass jc = new AndroidJavaClass(m_strActivityID);
        jc.CallStatic("OpenWebBrowser", strURL);
    }

    public void OpenReviewWebPage()
    {
		AndroidJavaClass jc = new AndroidJavaClass(m_strActivityID);
        jc.CallStatic("OpenURLwithWebBrowser");
    }

    /// <summary>
    /// Static and runs inside Start, so it depends only on m_strActivityID, which Start sets
    /// earlier. The two integer arguments are passed to Java as they are.
    /// </summary>
    static public string GetMacAddress()
    {
		AndroidJavaClass jc = new AndroidJavaClass(m_strActivityID);
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("m_activity");
        string macAddr = currentActivity.Call<string>("GetMACAddress", 7, 500);
        return macAddr;
    }
    
    //--------------------------------------------------------------

    private void OnHubEventCallbackFunction(string strJSON)
	{
		JSONObject json = new JSONObject(strJSON);
		
		if (json.type == JSONObject.Type.OBJECT)
		{
			string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;
			
			if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
			{
				string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
                // Any successful hub event clears the auto-login mark before InitGameAfterLogin
                // reads it.
                s_bAutoLogin = false;

                // first login
				if (strMessage.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE_EVENT_DASHBOARD_LOGIN))
				{
                    s_bGuestLogin = false;
                    
					// Returns early so LOGIN_HUB is not set here. OnHubGetPlayerInfo sets it after
					// the player info arrives.
					DRATADEXHubAndroid.DRATADEXHub.GetPlayerInfo(g_GameObject, "OnHubGetPlayerInfo");
                    return;
				}
				else if (strMessage.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE_EVENT_JOIN_AS_GUEST))
				{
					// Guest joins go through a logout first, and OnHubLogoutCB then restarts the
					// game without a login.
					DRATADEXHubAndroid.DRATADEXHub.Logout(this.gameObject, "OnHubLogoutCB");
				}
				else if (strMessage.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE_EVENT_DASHBOARD_LOGOUT))
				{
                    InitGameAfterLogin(false);
                }
                else
                {
					PopupTask.LoadPopup("POPUP_STR_FAILNETWORK_OK", string.Empty);
				}
			}
		}

        LauncherMain.g_LaunchState |= (int)LauncherMain.LaunchState.LOGIN_HUB;
    }
	
	/// <summary>
	/// Reply to a guest login. On success it marks the session as guest and fetches player info,
	/// which leads to InitGameAfterLogin. On failure it shows the guest-failure popup and sets
	/// LOGIN_HUB.
	/// </summary>
	private void OnHubGuestLoginCB(string strJSON)
	{
		JSONObject json = new JSONObject(strJSON);

		if (json.type == JSONObject.Type.OBJECT)
		{
			string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;
			
			if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
			{
                s_bGuestLogin = true;
				DRATADEXHubAndroid.DRATADEXHub.GetPlayerInfo(g_GameObject, "OnHubGetPlayerInfo");
                return;
			}
			else
			{
				string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
				PopupTask.LoadPopup("POPUP_STR_GUESTFAIL_OK", string.Empty);
			}
		}

        LauncherMain.g_LaunchState |= (int)LauncherMain.LaunchState.LOGIN_HUB;
	}
	
	/// <summary>
	/// Reply to an account login. On success it fetches player info. On failure it restarts the
	/// game without a login through InitGameAfterLogin(false).
	/// </summary>
	private void OnHubLoginCB(string strJSON)
	{
        JSONObject json = new JSONObject(strJSON);

        if (json.type == JSONObject.Type.OBJECT)
        {
            string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;

            if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
            {
                DRATADEXHubAndroid.DRATADEXHub.GetPlayerInfo(g_GameObject, "OnHubGetPlayerInfo");
                return;
            }
            else
            {
                string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
                InitGameAfterLogin(false);
            }
        }

        LauncherMain.g_LaunchState |= (int)LauncherMain.LaunchState.LOGIN_HUB;
	}

	/// <summary>
	/// Unlike the other hub callbacks, this one never sets the LOGIN_HUB launch flag.
	/// </summary>
	private void OnHubLogoutCB(string strJSON)
	{
		JSONObject json = new JSONObject(strJSON);

		if (json.type == JSONObject.Type.OBJECT)
		{
			string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;
			
			if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
			{
                InitGameAfterLogin(false);
			}
			else
			{
				string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
				PopupTask.LoadPopup("POPUP_STR_FAILNETWORK_OK", string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Final step of every successful login path. It hands the player-info JSON and the guest and
	/// auto-login marks to InitGameAfterLogin.
	/// </summary>
	private void OnHubGetPlayerInfo(string strJSON)
	{
        JSONObject json = new JSONObject(strJSON);
        if (json.type == JSONObject.Type.OBJECT)
        {
            string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;
            if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
            {
                InitGameAfterLogin(true, s_bAutoLogin, s_bGuestLogin, json);
            }
            else
            {
                string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
                PopupTask.LoadPopup("POPUP_STR_FAILNETWORK_OK", string.Empty);
            }
        }

        LauncherMain.g_LaunchState |= (int)LauncherMain.LaunchState.LOGIN_HUB;
	}

    /// <summary>
    /// Selects the save key and encryption password, then loads only the normal save part. The
    /// stored key wins; the MAC with colons removed is the fallback, for example "AA:BB:CC" becomes
    /// "AABBCC".
    /// </summary>
    public void LoadBasicData()
    {
        string strLocalMac = (m_strMacAdress ?? string.Empty).Replace(":", string.Empty);
        SaveData.g_strSavePath = SaveData.LoadFileKey();

        if (string.Empty == SaveData.g_strSavePath)
        {
            SaveData.g_strSavePath = strLocalMac; // 기본값으로 맥어드레스값
        }
        EncryptDecrypt.SetPassword(SaveData.g_strSavePath);

        Main.MySaveData.LoadNormal();
    }

    /// <summary>
    /// Picks the save location after a hub reply and restarts the game. Without a login it only
    /// reloads the local save. With a login it switches the save key to the hub UID and decides to
    /// LOAD the hub save, MOVE current data into it, or start NEW. It then stores the hub identity.
    /// strJsonHubUserInfo must be non-null whenever bLoginOK is true.
    /// </summary>
    public void InitGameAfterLogin(bool bLoginOK, bool bAutoLogin = false, bool bGuest = false, JSONObject strJsonHubUserInfo = null)
    {
        // 세이브 파일 경로 결정 및 초기화
        string strLocalMac = (m_strMacAdress ?? string.Empty).Replace(":", string.Empty);
        SaveData.g_strSavePath = SaveData.LoadFileKey();
        
        if (string.Empty == SaveData.g_strSavePath)
        {
            SaveData.g_strSavePath = strLocalMac; // 기본값으로 맥어드레스값
        }
        EncryptDecrypt.SetPassword(SaveData.g_strSavePath);

        // 이전 맥용 파일 로드
        Main.MySaveData.Load();

        // hub save upload process
        NetworkMain.m_DelSaveFileInfo.m_strHubTargetUID = null;

        if (bLoginOK == true)
		{
            LoginType eLoginType = LoginType.LOAD;
            string strHubReqUID = strJsonHubUserInfo.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_USER_INFO_UID).str;
            string strHubDID = DRATADEXHubAndroid.DRATADEXHub.GetProperty(DRATADEXHubAndroid.DRATADEXHub.PROPERTY_UDID);
            string strNickName = strJsonHubUserInfo.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_USER_INFO_NICK_NAME).str;
            string strHubSessionKey = DRATADEXHubAndroid.DRATADEXHub.GetProperty(DRATADEXHubAndroid.DRATADEXHub.PROPERTY_SESSION_KEY);

            bool bReqDirExist = false;

            // EnumList.GetFilePath() builds the path from g_strSavePath, so the key is swapped to
            // the hub UID just for the existence test and then restored.
            string strPrevSavePath = SaveData.g_strSavePath;
            SaveData.g_strSavePath = strHubReqUID;
            bReqDirExist = Directory.Exists(EnumList.GetFilePath());
            SaveData.g_strSavePath = strPrevSavePath;

            // Guest cases: the hub folder exists, so LOAD; the current key is the device MAC, so
            // MOVE; the current key belongs to a save that was once linked, so NEW. If none match,
            // the default LOAD stays, for example with no hub folder, a non-MAC key and IsGuestID
            // already true.
            if (bGuest == true)
            {
                if (bReqDirExist == true)
                {
                    // HUB SAVE 파일이 존재한다 -> LOAD
                    eLoginType = LoginType.LOAD;
                }
                else if (strLocalMac == SaveData.g_strSavePath)
                {
                    // 기기 저장파일이면서 세이브 파일 존재하지 않고, 게스트 로그인이면 HubUID로 MOVE한다
                    // 일단 이동해서 플레이하면 임지 HubUID가 생기므로 나중에 계정 연동시에는 원복 처리한다
                    eLoginType = LoginType.MOVE;
                }
                else if (strLocalMac != SaveData.g_strSavePath && Main.MySaveData.IsGuestID == false)
                {
                    // 만약 게스트가 연동 후 -> 추방 이렇게 되었을 때 게스트 ID는 로컬ID로 하고(최근 게임종료 시점은 연동 시점이지만)
                    // Main.MySaveData.IsGuestID==false(연동이 되었던 상태저장) 다시 게스트로 들어온다면 새 세이브 파일로 간주해서 변경하도록 한다
                    eLoginType = LoginType.NEW;
                }
            }
            else
            {
                // Account cases: a MAC-keyed save is MOVEd. A save that was a guest is MOVEd
                // unless a hub folder already exists. A save that was already linked starts NEW
                // unless a hub folder exists. In both of the last two cases an existing folder
                // means LOAD.
                if (strLocalMac == SaveData.g_strSavePath)
                {
                    // 기기 저장파일이면서 MySaveData.IsGuestID == false(게스트계정에서 연동이 되었던 상태저장) 에는 MOVE가 필요하다
                    // 게스트계정에서 연동이 되었던 상태저장이고 로컬에는 전에 저장된 세이브 파일이 그냥 남아있는 경우 이게 탈 수 있다
                    eLoginType = LoginType.MOVE;
                }
                else if (Main.MySaveData.IsGuestID == true)
                {
                    // 게스트계정에서 연동이 되었던 상태저장이면 MOVE
                    eLoginType = LoginType.MOVE;

                    // 세이브 파일이 있으면 다시 읽기
                    if (bReqDirExist == true)
                    {
                        eLoginType = LoginType.LOAD;
                    }
                }
                else if (Main.MySaveData.IsGuestID == false)
                {
                    // 계정연결 후 추방 후 재로그인의 경우.
                    eLoginType = LoginType.NEW;

                    // 세이브 파일이 있으면 다시 읽기
                    if (bReqDirExist == true)
                    {
                        eLoginType = LoginType.LOAD;
                    }
                }
            }

            // prev value
            bool bPrevIsGuestID = Main.MySaveData.IsGuestID;
            string strPrevValuePath = SaveData.g_strSavePath;
            string strPrevHubUID = Main.MySaveData.m_strHubUID;
            string strPrevHubSessionKey = Main.MySaveData.m_strHubSessionKey;

            // new req info value
            SaveData.g_strSavePath = strHubReqUID;
            // The key is persisted and the password changed before any load or save, so every
            // following file operation targets the hub UID's encrypted save.
            SaveData.saveFileKey(SaveData.g_strSavePath);
            EncryptDecrypt.SetPassword(SaveData.g_strSavePath);

            if (eLoginType == LoginType.LOAD)
            {
                Main.MySaveData.Load();
            }
            else if (eLoginType == LoginType.NEW ||
                eLoginType == LoginType.MOVE)
            {
                if (eLoginType == LoginType.MOVE)
                {
                    // MOVE first writes the data already in memory, loaded from the old key, under
                    // the hub UID, so the Load that follows reads it back from there.
                    Main.MySaveData.SaveAll();
                }
                Main.MySaveData.Load();

                if (bGuest == true)
                {
                    PopupTask.LoadPopup("POPUP_STR_GUESTSUCCESS_OK", strNickName);
                }
                else if (bPrevIsGuestID == true)
                {
                    // server upload save data
                    NetworkMain.m_DelSaveFileInfo.m_strHubReqUID = strHubReqUID;
                    NetworkMain.m_DelSaveFileInfo.m_strHubReqSessionKey = strHubSessionKey;
                    NetworkMain.m_DelSaveFileInfo.m_strHubTargetUID = strPrevHubUID;
                    NetworkMain.m_DelSaveFileInfo.m_strHubTargetSessionKey = strPrevHubSessionKey;
                }
                else
                {
                    if (strLocalMac == strPrevValuePath)
                    {
                        SaveData.g_strSavePath = strPrevValuePath;
                        SaveData.DeleteSaveFile();
                    }

                    Main.GiftNewHubUser();
                }
            }

            // 로그인 허브 정보 세팅
            Main.MySaveData.IsGuestID = bGuest;
            Main.MySaveData.m_strHubID = strNickName;
            Main.MySaveData.m_strHubUID = strHubReqUID;
            Main.MySaveData.m_strHubDID = strHubDID;
            Main.MySaveData.m_strHubSessionKey = strHubSessionKey;
            SaveData.g_strSavePath = strHubReqUID;

            // 게스트계정에서 연동이 되었던 상태저장이 아직 완료되지 않은 상태라면 NEW와 같이 시작한다
            if (eLoginType == LoginType.MOVE)
            {
                // Setting the sync time to DateTime.MinValue makes a moved save look as if it has
                // never synced to the server.
                Main.MySaveData.m_DailySaveServerSyncTime = DateTime.MinValue;
            }

            Main.MySaveData.SaveAll();
		}

        // Runs on every path, logged in or not.
        Main.ResetGame();
	}
	
	//-----------	

    void OnGameDataCheck(string strJSON)
    {
        JSONObject json = new JSONObject(strJSON);

        if (json.type == JSONObject.Type.OBJECT)
        {
            string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;

            if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
            {
                string strCheck = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_GAMEDATA_CHECK).str;

                if (g_nHubDataNetState == HubDataNetState.SAVE_RQUEST)
                {
                    if (strCheck.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_GAMEDATA_CHECK_EXIST))
                    {
                        // A save already exists on the hub, so the user is asked to confirm before
                        // it is overwritten. The upload does not start from here in that case.
                        PopupTask.LoadPopup("POPUP_STR_RENEWALSAVE_YESNO");
                    }
                    else
                    {
                        RequestUploadSaveDataToHub();
                    }
                }
                else if (g_nHubDataNetState == HubDataNetState.SAVE_COMPLETE_CHECK)
                {
                    // Hub ID and UID are carried across the reload so the reloaded data keeps the
                    // current hub identity before SaveAll writes it.
                    SaveData.DeleteSaveFile();

                    string hubID = Main.MySaveData.m_strHubID;
                    string hubUID = Main.MySaveData.m_strHubUID;
                    Main.MySaveData.Load();
                    Main.MySaveData.m_strHubID = hubID;
                    Main.MySaveData.m_strHubUID = hubUID;
                    Main.MySaveData.SaveAll();

                    g_nHubDataNetState = HubDataNetState.NULL;
                    PopupTask.LoadPopup("POPUP_STR_COMPLETESAVE_OK");
                }
                else if (g_nHubDataNetState == HubDataNetState.LOAD_REQUEST)
                {
                    if (strCheck.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_GAMEDATA_CHECK_EXIST))
                    {
                        RequestDownloadSaveDataFromHub();
                    }
                    else
                    {
                        // Nothing on the hub to load, so the launcher simply moves to its next
                        // step.
                        LauncherMain.g_RunStep++;
                    }
                }
                else if (g_nHubDataNetState == HubDataNetState.LOAD_COMPLETE_CHECK)
                {
                    // The downloaded zip replaces the local save files before they are reloaded.
                    SaveData.UncompressSaveFiles();   // original save file overwrite

                    string hubID = Main.MySaveData.m_strHubID;
                    string hubUID = Main.MySaveData.m_strHubUID;
                    Main.MySaveData.Load();
                    Main.MySaveData.m_strHubID = hubID;
                    Main.MySaveData.m_strHubUID = hubUID;

                    // Sound volumes are forced to zero on low-end phones even when the downloaded
                    // save had other values.
                    if (Main.g_IsLowLevelPhone == true)
                    {
                        Main.MySaveData.m_fOptionSoundBGMVolume = 0.0f;
                        Main.MySaveData.m_fOptionSoundEffectVolume = 0.0f;
                    }

                    Main.MySaveData.SaveAll();

                    g_nHubDataNetState = HubDataNetState.NULL;

                    // Session key and device ID come from the live hub rather than the downloaded
                    // save.
                    refreshHubInfo();

                    LauncherMain.g_RunStep++;
                }
            }
            else
            {
                LauncherMain.g_RunStep = 0;

                string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
                PopupTask.LoadPopup("POPUP_STR_FAILSAVE_OK");
            }
        }
    }

    /// <summary>
    /// Compresses the save files into the hub zip and reads the whole zip into memory. It then
    /// uploads it, and the reply comes back in OnGameDataUpload.
    /// </summary>
    public void RequestUploadSaveDataToHub()
    {
        // 1. 압축 → zip 생성
        SaveData.CompressSaveFiles();

        // 2. zip byte[] 얻어오기
        byte[] data = null;

        string strFilePath = EnumList.GetFilePath();
        string fullPath = strFilePath + "/" + SaveData.FILE_NAME_HUB_ZIP;

        FileStream fs = new FileStream(fullPath, FileMode.Open);
        BinaryReader br = new BinaryReader(fs);
        // Convert.ToInt32 throws OverflowException if the file is larger than int.MaxValue bytes.
        data = br.ReadBytes(Convert.ToInt32(fs.Length));
        fs.Close();
        br.Close();

        DRATADEXHubAndroid.DRATADEXHub.GameDataUpload(g_GameObject, "OnGameDataUpload", true, data);
    }
    
    /// <summary>
    /// On success it moves to SAVE_COMPLETE_CHECK and asks the hub to check again, so
    /// OnGameDataCheck finishes the save. On failure it only shows a popup and leaves
    /// g_nHubDataNetState unchanged.
    /// </summary>
    void OnGameDataUpload(string strJSON)
    {
        JSONObject json = new JSONObject(strJSON);

        if (json.type == JSONObject.Type.OBJECT)
        {
            string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;
            if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
            {
                g_nHubDataNetState = HubDataNetState.SAVE_COMPLETE_CHECK;
                DRATADEXHubAndroid.DRATADEXHub.GameDataCheck(g_GameObject, "OnGameDataCheck");
            }
            else
            {
                string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
                PopupTask.LoadPopup("POPUP_STR_FAILNETWORK_OK", string.Empty);
            }
        }
    }

    public void RequestDownloadSaveDataFromHub()
    {
        DRATADEXHubAndroid.DRATADEXHub.GameDataDownload(g_GameObject, "OnGameDataDownload");
    }

    /// <summary>
    /// Writes the downloaded bytes to the hub zip path, moves to LOAD_COMPLETE_CHECK, and confirms
    /// completion with the hub. OnGameDataDownloadComplete then triggers the final check.
    /// </summary>
    void OnGameDataDownload(string strJSON)
    {
        JSONObject json = new JSONObject(strJSON);

        if (json.type == JSONObject.Type.OBJECT)
        {
            string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;
            if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
            {
                byte[] data = DRATADEXHubAndroid.DRATADEXHub.GameDataGetDonwloadedData();

                // data register to file
                MakeStringToSaveZipFile(data);

                g_nHubDataNetState = HubDataNetState.LOAD_COMPLETE_CHECK;
                DRATADEXHubAndroid.DRATADEXHub.GameDataDownloadComplete(g_GameObject, "OnGameDataDownloadComplete");
            }
            else
            {
                LauncherMain.g_RunStep = 0;

                string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
                PopupTask.LoadPopup("POPUP_STR_FAILSAVE_OK");
            }
        }
    }

    /// <summary>
    /// FileMode.Create truncates any existing zip, so a shorter download leaves no stale bytes
    /// behind. Only the raw bytes are written, with no length prefix.
    /// </summary>
    void MakeStringToSaveZipFile(byte[] data)
    {
        string strFilePath = EnumList.GetFilePath();
        string fullPath = strFilePath + "/" + SaveData.FILE_NAME_HUB_ZIP;

        FileStream fs = new FileStream(fullPath, FileMode.Create);
        BinaryWriter w = new BinaryWriter(fs);
        w.Write(data);
        fs.Close();
        w.Close();
    }

    /// <summary>
    /// Second step of the load path. The hub's confirmation triggers the GameDataCheck that
    /// OnGameDataCheck handles in state LOAD_COMPLETE_CHECK.
    /// </summary>
    void OnGameDataDownloadComplete(string strJSON)
    {
        JSONObject json = new JSONObject(strJSON);

        if (json.type == JSONObject.Type.OBJECT)
        {
            string str = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT).str;
            if (str.Equals(DRATADEXHubAndroid.DRATADEXHub.RET_RESULT_SUCCESS))
            {
                DRATADEXHubAndroid.DRATADEXHub.GameDataCheck(g_GameObject, "OnGameDataCheck");
            }
            else
            {
                LauncherMain.g_RunStep = 0;

                string strMessage = json.GetField(DRATADEXHubAndroid.DRATADEXHub.RET_MESSAGE).str;
                PopupTask.LoadPopup("POPUP_STR_FAILSAVE_OK");
            }
        }
    }
    //-----------

    static public void setTapjoyCheckRewardState(bool state)
    {
        if (m_strMarketName == "GlobalMarket" || m_strMarketName == "TStore" || m_strMarketName == "AppleStore" || m_strMarketName == "ChinaMarket")
        {
            m_bIsTapjoyRewardCheck = state;
        }
    }

    /// <summary>
    /// Asks Tapjoy for the point balance. The answer comes back through TapjoyCallback.
    /// </summary>
    static public void CheckTapjoyReward()
    {
        if (m_bIsTapjoyRewardCheck == true)
        { 
            m_ModuleTapjoy.getPoints();
        }
    }

    /// <summary>
    /// Grants any pending points as in-game cash, saves, clears the count and turns checking off.
    /// Turning checking off makes TapjoyCallback drop the reply that follows spendPoints.
    /// </summary>
    private void ShowTapjoyRewardPopup(bool isReward)
    {
        if (m_strMarketName == "GlobalMarket" || m_strMarketName == "TStore" || m_strMarketName == "AppleStore" || m_strMarketName == "ChinaMarket")
        {
            if (m_nTapjoyPoints > 0)
            {
                string strGetCash = string.Format("{0}", m_nTapjoyPoints);
                PopupTask.LoadPopup("POPUP_STR_TAPJOY_OK", strGetCash);
                Main.MySaveData.ApplyReward(EnumList.RewardType.CASH, m_nTapjoyPoints);
                Main.MySaveData.SaveNormal();
                m_nTapjoyPoints = 0;

                setTapjoyCheckRewardState(false);
            }
        }
    }

    static public void ShowTapjoyOfferWall()
    {
        if (m_strMarketName == "GlobalMarket" || m_strMarketName == "TStore" || m_strMarketName == "AppleStore" || m_strMarketName == "ChinaMarket")
        {
            m_ModuleTapjoy.showOffers();
        }
    }

    static public void ShowChartboost()
    {
        if (m_strMarketName == "GlobalMarket" || m_strMarketName == "AppleStore")
        {
            m_ModuleChartBoost.showInterstitial();
        }
    }
    
    /// <summary>
    /// Marks the active-user step as done whatever value comes back. Convert.ToInt32 throws
    /// FormatException if the message is not an integer.
    /// </summary>
    public void ActiveUserFinishCallback(string callbackMsg)
    {
        int nSelectState = System.Convert.ToInt32(callbackMsg);

        LauncherMain.g_LaunchState |= (int)LauncherMain.LaunchState.ACTIVEUSER_DONE;
    }

    /// <summary>
    /// Codes 1 to 5 and -1 to -4 are status messages that grant nothing. Any other value is read as
    /// a point total and divided by 100. Example: "2500" gives 25 points, spendPoints(25) runs, and
    /// ShowTapjoyRewardPopup immediately grants 25 cash. Values from 6 to 99, or negative totals,
    /// give 0 or less and grant nothing.
    /// </summary>
    void TapjoyCallback(string callbackMsg)
    {
        if (m_bIsTapjoyRewardCheck == false)
        {
            return;
        }

        string returnMsg = null;
        int parseCallBack = System.Convert.ToInt32(callbackMsg);
        switch (parseCallBack)
        {
            case 1:
                returnMsg = "TAPJOY_GETPOINTS";
                break;
            case 2:
                returnMsg = "TAPJOY_FEATUREDAPP";
                break;
            case 3:
                returnMsg = "TAPJOY_SPENDPOINTS";
                break;
            case 4:
                returnMsg = "TAPJOY_AWARDPOINTS";
                break;
            case -1:
                returnMsg = "TAPJOY_GETPOINTS_FAILED";
                break;
            case -2:
                returnMsg = "TAPJOY_FEATUREDAPP_FAILED";
                break;
            case -3:
                returnMsg = "TAPJOY_SPENDPOINTS_FAILED";
                break;
            case -4:
                returnMsg = "TAPJOY_AWARDPOINTS_FAILED";
                break;
            case 5: 
                returnMsg = "TAPJOY_CLOSE";
                break;
            default:
                {
                    // mPoint parse
                    m_nTapjoyPoints = parseCallBack / 100;
                    if (m_nTapjoyPoints > 0)
                    {
                        m_ModuleTapjoy.spendPoints(m_nTapjoyPoints);
                    }
                }
                break;
        }
        // Runs for every accepted message. Because m_nTapjoyPoints is nonzero only after the
        // default branch, only that branch leads to a grant.
        ShowTapjoyRewardPopup((parseCallBack == 3) ? true : false);
    }

    /// <summary>
    /// Parses the code and takes no action for any value; unknown codes fall through the switch.
    /// </summary>
    void ChartboostCallback(string callbackMsg)
    {
        int parseCallBack = System.Convert.ToInt32(callbackMsg);
        switch (parseCallBack)
        { 
            case 0: // "CHARTBOOST_INSTALLED"
                break;
            case 1: // "CHARTBOOST_INTERSTITIAL_LOAD_SUCCESS"
                break;
            case 2: // "CHARTBOOST_INTERSTITIAL_LOAD_FAILED"
                break;
            case 3: // "CHARTBOOST_INTERSTIIAL_SHOW"
                break;
            case 4: // "CHARTBOOST_MORE_APPS_LOAD_SUCCESS"
                break;
            case 5: // "CHARTBOOST_MORE_APPS_LOAD_FAILED"
                break;
            case 6: // "CHARTBOOST_MORE_APPS_OPEN_SEC"
                break;
        }
    }   
   
    /// <summary>
    /// Any banner outcome, failures included, counts as the news step being finished for the
    /// launcher.
    /// </summary>
    void NewsBanner2Callback(string callbackMsg)
    { 
        int parseCallBack = System.Convert.ToInt32(callbackMsg);
        switch (parseCallBack)
        { 
            case 0: // "BANNER_CLOSE"
                break;
            case 1: // "BANNER_MORE"
                break;
            case 2: // "BANNER_NOOP"
                break;
            case -1: // "BANNER_FETCH_FAIL"
                break;
            case -2: // "BANNER_SECURE_FAIL"
                break;
            case -3: // "BANNER_RENDER_FAIL"
                break;
            case -4: //"BANNER_RESIZE_FAIL"
                break;
        }
        LauncherMain.g_LaunchState |= (int)LauncherMain.LaunchState.INIT_NEWS;
    }

    /// <summary>
    /// Only builds a log string from the code, with no other effect. Codes not listed give "Mopub
    /// Log : " with an empty tail.
    /// </summary>
    void MopubCallback(string callbackMsg)
    { 
        string returnMsg = null;
        int parseCallBack = System.Convert.ToInt32(callbackMsg);
        switch (parseCallBack)
        { 
            case 0:
                returnMsg = "AD_BANNER_ID";
                break;
            case 1:
                returnMsg = "AD_RECT_ID";
                break;
            case 2:
                returnMsg = "AD_PAD_ID";
                break;
            case 3:
                returnMsg = "AD_FULL_ID";
                break;
            case 4:
                returnMsg = "AD_FULL_LOADED";
                break;
            case 21:
                returnMsg = "AD_DEFAULT_BANNER_ID";
                break;
            case 22:
                returnMsg = "AD_DEFAULT_RECT_ID";
                break;
            case 23:
                returnMsg = "AD_DEFAULT_PAD_ID";
                break;
            case 24:
                returnMsg = "AD_DEFAULT_FULL_ID";
                break;
            case 26:
                returnMsg = "AD_NETWORK_DISCONNECT_BANNER";
                break;
            case 27:
                returnMsg = "AD_NETWORK_DISCONNECT_RECT";
                break;
            case 28:
                returnMsg = "AD_NETWORK_DISCONNECT_FULL";
                break;
            case 29:
                returnMsg = "AD_NETWORK_DISCONNECT_PAD";
                break;
            case 30:
                returnMsg = "AD_FULL_FAILED";
                break;
            default:
                break;
        }
        returnMsg = "Mopub Log : " + returnMsg;
    }

	//-------------------------------------

	public static bool IsHubLogin()
	{
        string strHubSessionKey = DRATADEXHubAndroid.DRATADEXHub.GetProperty(DRATADEXHubAndroid.DRATADEXHub.PROPERTY_SESSION_KEY);
        if (strHubSessionKey == string.Empty || strHubSessionKey == null)
        {
            return false;
        }

        return true;
	}

    public bool IsAutoTime()
    {
        return true;
    }

    public void OpenTNK()
    {
        AndroidJavaClass jc = new AndroidJavaClass(m_strActivityID);
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("m_activity");
        currentActivity.Call("OpenTNK");
    }

    /// <summary>
    /// Maps game item IDs to store codes: 22 to 32 select keys 0 to 10 and 49 selects key 11.
    /// Example: 26 gives key 4, COIN_96000. The key must exist in m_productIdList, because the
    /// Dictionary indexer throws KeyNotFoundException otherwise. Any unmapped ID returns "Nothing".
    /// </summary>
    public string GetInAppItemCode(int nGameItemID)
    {
        switch (nGameItemID)
        {
            case 21: break;
            case 22: return m_productIdList[0];
            case 23: return m_productIdList[1];
            case 24: return m_productIdList[2];
            case 25: return m_productIdList[3];
            case 26: return m_productIdList[4];
            case 27: return m_productIdList[5];
            case 28: return m_productIdList[6];
            case 29: return m_productIdList[7];
            case 30: return m_productIdList[8];
            case 31: return m_productIdList[9];
            case 32: return m_productIdList[10];
            case 49: return m_productIdList[11];
            default: break;
        }
        return "Nothing";
    }

    /// <summary>
    /// Inverse of GetInAppItemCode: the first table value equal to strPID decides the ID, and 0
    /// means no match. Keys 5 and 11 are checked with ContainsKey, because the TStore, UPlusMarket
    /// and OllehMarket tables leave them out.
    /// </summary>
    public int GetCashItemID(string strPID)
    {
        if (strPID == m_productIdList[0])
        {
            return 22;
        }
        else if (strPID == m_productIdList[1])
        {
            return 23;
        }
        else if (strPID == m_productIdList[2])
        {
            return 24;
        }
        else if (strPID == m_productIdList[3])
        {
            return 25;
        }
        else if (strPID == m_productIdList[4])
        {
            return 26;
        }
        else if (m_productIdList.ContainsKey(5) && strPID == m_productIdList[5])
        {
            return 27;
        }
        else if (strPID == m_productIdList[6])
        {
            return 28;
        }
        else if (strPID == m_productIdList[7])
        {
            return 29;
        }
        else if (strPID == m_productIdList[8])
        {
            return 30;
        }
        else if (strPID == m_productIdList[9])
        {
            return 31;
        }
        else if (strPID == m_productIdList[10])
        {
            return 32;
        }
        else if (m_productIdList.ContainsKey(11) && strPID == m_productIdList[11])
        {
            return 49;
        }
        return 0;
    }

    /// <summary>
    /// The Lebi store needs a real hub account. A guest or logged-out user gets a prompt and state
    /// WaitUserHubLogin. Otherwise it loads the Lebi product codes, starts the store with code 8
    /// and queries the balance in a coroutine run on g_script.
    /// </summary>
    private static void StartInappLebi()
    {
        if (Main.MySaveData.IsGuestID || !IsHubLogin())
        {
            PopupTask.LoadPopup("POPUP_STR_LEBIHUB_YESNO");
            Main.m_bShowHubLoginPopup = false;
            g_InAppState = InappState.WaitUserHubLogin;
        }
        else
        {
            string[] productIdArr = { "a", "b", "c" };
            g_script.SetLebiInappCode();
            g_InApp.iapInitialize(8, productIdArr, m_strAppID, true);

            if (Main.g_CheatInappTestServer)
            {
                g_InApp.iapUseTestServer();
            }

            g_InApp.iapStoreStart();
            g_script.StartCoroutine(requestInappBalance());
        }
    }

    /// <summary>
    /// Coroutine that sets ReqBalance, waits 0.1 s and then fetches the balance for the hub UID. A
    /// balance of 0 or more starts restore in state RestoreItem. A negative result means failure:
    /// state Error and a popup. The cash shop list is flagged for rebuild in both cases.
    /// </summary>
    static IEnumerator requestInappBalance()
    {
        g_InAppBalance = 0;
        g_InAppState = InappState.ReqBalance;

        // balance 조회 RPC 호출 후 넣으면 대기 UI가 보이므로 미리 호출해 준다
        yield return new WaitForSeconds(0.1f);

        g_InAppBalance = g_InApp.iapRequestBalance(Main.MySaveData.m_strHubUID);
        if (0 <= g_InAppBalance)
        {
            // EPG Lebi
            g_InApp.iapRestoreItem(Main.MySaveData.m_strHubUID);
            g_InAppState = InappState.RestoreItem;
        }
        else
        {
            g_InAppState = InappState.Error;
            PopupTask.LoadPopup("POPUP_STR_LEBIFAIL_OK");
        }
        CashShopMain.m_bRecreateScrollListReservedOnEvent = true;
    }

    /// <summary>
    /// Buys one unit of the item in CashShopMain.g_CashItemWillBuyed. With the cheat flag set it
    /// reports success at once without calling the store. The user ID sent is the hub UID when
    /// logged in and empty otherwise.
    /// </summary>
    public static void BuyInappSelectItem()
    {
        if (Main.g_CheatInapp)
        {
            CashShopMain.OnBuyDone();
            return;
        }

        // New orderKey
        string strOrderKey = string.Empty;
        string itemCode = g_script.GetInAppItemCode(CashShopMain.g_CashItemWillBuyed.m_nIndex);
        string userGameID = string.Empty;

        // hub UID check
        if (IsHubLogin())
        {
            userGameID = Main.MySaveData.m_strHubUID;
        }

        makeOrderKey(ref strOrderKey);
        g_InApp.iapBuyItem(itemCode, 1, userGameID, strOrderKey);
    }

    /// <summary>
    /// Example: m_strMarketAppID "ABC" with GlobalTime.Ticks 1000 gives "ABC/1000". Two buys made
    /// within the same tick would get the same key.
    /// </summary>
    private static void makeOrderKey(ref string strKey)
    {
        strKey = m_strMarketAppID + "/";
        strKey = strKey + Main.GlobalTime.Ticks.ToString();
    }

	public static void DoTNKAction()
	{
		AndroidJavaClass jc = new AndroidJavaClass(m_strActivityID);
		jc.CallStatic("DoTnkAction");
	}

	public static void DoTapjoyAction()
    {
        m_ModuleTapjoy.setActionID(m_strTapjoyCPAID);
	}

	private void InstallCubeCallback(string callback)
    {
    }

	/// <summary>
	/// Copies the hub's current device ID and session key into the save data; OnGameDataCheck calls
	/// it after a download.
	/// </summary>
	public static void refreshHubInfo()
    {
		Main.MySaveData.m_strHubDID = DRATADEXHubAndroid.DRATADEXHub.GetProperty(DRATADEXHubAndroid.DRATADEXHub.PROPERTY_UDID);
        Main.MySaveData.m_strHubSessionKey = DRATADEXHubAndroid.DRATADEXHub.GetProperty(DRATADEXHubAndroid.DRATADEXHub.PROPERTY_SESSION_KEY);
	}

    //--------------------------------------------------------------
    
    public GameObject       g_ObjEditorIndicator = null;
    /// <summary>
    /// Nesting count read by Update. Any value above zero shows the progress indicator.
    /// </summary>
    public static int       g_IndicatorDepth = 0;

    /// <summary>
    /// Read by OnGameDataCheck to decide which step of the save transfer a hub reply belongs to.
    /// </summary>
    public static HubDataNetState g_nHubDataNetState = HubDataNetState.NULL;
    private static string   g_strHubSendData = null;

    /// <summary>
    /// Purchase setup phase. RestoreItem is the only state that BUY_FAILED and RESTORE_SUCCESS
    /// treat as the end of a restore.
    /// </summary>
    public static InappState g_InAppState = InappState.NULL;
    public static int       g_InAppType = -1;
    public static int       g_InAppBalance = 0;
    public static InAppUnityPlugin g_InApp = null;
    private static InAppCB  inappcb = null;

    /// <summary>
    /// Set in Start. Static code and InAppCB reach the live component, its coroutines and its
    /// instance tables through this reference.
    /// </summary>
    public static ModulePlugin g_script = null;
    public static GameObject g_GameObject = null;

    public static FlurryAgent               g_flurry = null;
    public static DRATADEXHubAndroid.DRATADEXHub      g_Hub = null;
    public static DRATADEXNewsBanner2Plugin      g_NewsBanner = null;
    public static DRATADEXMopubPlugin			g_Mopub = null;						//모펍 배너
    public static DRATADEXActiveUserPlugin       m_ModuleActiveUser = null;          // 유저 활성화체크
    private static DRATADEXChartboostPlugin      m_ModuleChartBoost = null;
    private static DRATADEXTapjoyPlugin          m_ModuleTapjoy = null;
    private static InstallCubePlugin        m_ModuleInstallCubePlugin = null;

    /// <summary>
    /// Guard read by OnDestroy, OnApplicationPause and InitGlobalModulePlugin. While it is false
    /// those three methods do nothing.
    /// </summary>
    public static bool m_bDoneInit = false;
    public static bool m_bISTestMode = false;
    public static bool m_bISDRM_OK = false;
    public static int m_nMopubSize = 0; //320x50 .. 728x90
    public enum ADBANNER_SIZE { MEDIUM_RECTANGLE } // g_Mopub.getScreenSize
    public enum VISIBLE_COMMAND { VISIBLE_ON = 0, VISIBLE_OFF } // g_Mopub.setVisible

    private static bool m_bIsTapjoyRewardCheck = false;
    private int m_nTapjoyPoints = 0;

    /// <summary>
    /// Keyed by EItemName value. StartGlobalInapp rebuilds it, and SetGoogleInappCode or
    /// SetLebiInappCode fills it for the markets that choose a store later.
    /// </summary>
    public static Dictionary<int, string> m_productIdList = null;      // 인앱결제용 ID 모음
    public static string[] m_applePIDList = null;
    public static AndroidJavaClass m_jc = null;

    // hub login setting
    private static bool s_bGuestLogin = false;
    public static bool s_bAutoLogin = false;

    /// <summary>
    /// "__Internal" binds to native code linked into the iOS player; GetCurrentLanguage calls this
    /// only on iPhone.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_getCurrentLanguage")]
    private static extern string _getCurrentLanguage();

    [DllImport("__Internal", EntryPoint = "getMacAddressForDreamGirl")]
    public static extern System.IntPtr getMacAddressForDreamGirl();

    //--------------------------------------------------------------

    private class InAppCB : IInAppCallback, ILicenseCallback, ISelectTargetCallback
    {
        public void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            // Casts the state object to an item array. Nothing further is done with it.
            ItemList[] itemList = (ItemList[])stateValue;
        }

        /// <summary>
        /// Completes the purchase in the shop before finishing the transaction in the store. For
        /// the Lebi store (type 8) it also refreshes the balance.
        /// </summary>
        public void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            CashShopMain.OnBuyDone();
            ModulePlugin.g_InApp.iapBuyFinish();

            // EPG Lebi
            if (ModulePlugin.g_InAppType == 8)
            {
                ModulePlugin.g_script.StartCoroutine(ModulePlugin.requestInappBalance());
            }
        }

        public void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            // Clears the pending item whether the failure came from a purchase or from a restore.
            CashShopMain.g_CashItemWillBuyed = null;

            // A failure during restore is taken as the end of the restore and shows no payment
            // popup.
            if (ModulePlugin.g_InAppState == InappState.RestoreItem)
            {
                ModulePlugin.g_InAppState = InappState.Done;
                return;
            }

            ErrorStateValue errorState = (ErrorStateValue)stateValue;
            string strError = errorState.errorCode + "," + errorState.errorValue + "," + errorState.errorMsg;

            // Only OllehMarket shows the store's state object text in the failure popup.
            if (ModulePlugin.m_strMarketName == "OllehMarket")
            {
                PopupTask.LoadPopup("POPUP_STR_PAYMENTFAIL_OK", stateValue.ToString());
            }
            else
            {
                PopupTask.LoadPopup("POPUP_STR_PAYMENTFAIL_OK", string.Empty);
            }
        }

        public void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            CashShopMain.g_CashItemWillBuyed = null;
        }

        /// <summary>
        /// Replays a restored purchase: the store ID is mapped back to a cash item, which is looked
        /// up into the pending slot and completed as if just bought. Unknown IDs, where
        /// GetCashItemID returns 0, are ignored.
        /// </summary>
        public void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            int nCashItemID = ModulePlugin.g_script.GetCashItemID(pid);
            if (nCashItemID == 0)
            {
                return;
            }

            Main.g_CashItemTable.LookupData(nCashItemID, ref CashShopMain.g_CashItemWillBuyed);
            CashShopMain.OnBuyDone();
            ModulePlugin.g_InApp.iapBuyFinish();

            if (ModulePlugin.g_InAppState == InappState.RestoreItem)
            {
                ModulePlugin.g_InAppState = InappState.Done;
            }
        }

        public void AUTHORIZE_LICENSE_SUCCESS(object stateValue)
        {
        }

        public void AUTHORIZE_LICENSE_FAILED(object stateValue)
        {
        }

        /// <summary>
        /// Target 8 starts the Lebi flow. Any other value sets up the Google table, initializes
        /// with code 1 and then starts the store with restore, the step StartGlobalInapp skips for
        /// GlobalMarket.
        /// </summary>
        public void TARGETING_SUCCESS(int target)
        {
            if (target == 8)
            {
                // EPG Lebi
                ModulePlugin.g_InAppType = 8;
                ModulePlugin.StartInappLebi();
            }
            else
            {
                // google
                string[] productIdArr = { "a", "b", "c" };
                ModulePlugin.g_InAppType = 1;
                ModulePlugin.g_script.SetGoogleInappCode();
                ModulePlugin.g_InApp.iapInitialize(1, productIdArr, ModulePlugin.m_strAppID, true);
                ModulePlugin.g_script.StartAndRestoreInapp();
                CashShopMain.m_bRecreateScrollListReservedOnEvent = true;
            }
        }

        public void TARGETING_FAILED(int error)
        {
            PopupTask.LoadPopup("POPUP_STR_FAILNETWORK_OK", "Inapp Targeting Error");
            ModulePlugin.g_InAppState = InappState.Error;
        }
    }

    /// <summary>
    /// The values are both the dictionary keys and indexes into m_applePIDList. They must stay 0 to
    /// 11 with no gaps for the Apple array copy to fit.
    /// </summary>
    private enum EItemName
    {
        COIN_3200 = 0,
        COIN_8400 = 1,
        COIN_17600 = 2,
        COIN_46000 = 3,
        COIN_96000 = 4,
        COIN_224000 = 5,
        CASH_160 = 6,
        CASH_420 = 7,
        CASH_880 = 8,
        CASH_2300 = 9,
        CASH_4800 = 10,
        CASH_11200 = 11,
    }

    /// <summary>
    /// Steps of the hub save transfer. A REQUEST state tells OnGameDataCheck to check first; a
    /// COMPLETE_CHECK state tells it to finish.
    /// </summary>
    public enum HubDataNetState
    {
        NULL = 0,
        SAVE_RQUEST = 1,
        SAVE_COMPLETE_CHECK = 2,
        LOAD_REQUEST = 3,
        LOAD_COMPLETE_CHECK = 4,
    }

    public enum InappState
    {
        NULL = 0,
        Init = 1,
        WaitUserHubLogin = 2,
        ReqBalance = 3,
        RestoreItem = 4,
        Done = 5,
        Error = 6,
    }

    /// <summary>
    /// Result of InitGameAfterLogin: LOAD reads the hub-UID save, MOVE carries current data into
    /// it, NEW reads it without carrying anything over.
    /// </summary>
    private enum LoginType
    {
        LOAD = 0,
        MOVE = 1,
        NEW = 2,
    }
}
