using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TopTalentPlayer;
using UnityEngine;
using Xunit;

// The launcher behind the licence check, the game start, the saves, the daily server sync and the hub account,
// driven as the Player drives them.
public class LaunchTests
{
	/// <summary>
	/// A property, not a field: every use reads Main.MySaveData as it stands after the latest
	/// Start, so asserts after a restart see the save that was reloaded.
	/// </summary>
	static SaveData Save { get { return Main.MySaveData; } }

	// A server with nothing stored, for the tests that sync: the hub gives the first account of every new data
	// folder the same id, so on a shared server one test's upload would reach the next test.
	static string s_strOwnServer;

	/// <summary>
	/// The address is kept in a static field, so every later Start with a server points at this
	/// server.
	/// </summary>
	static void NewServer()
	{
		GameTry.StartServer();
		// The new server gets a fresh folder of its own and GameTry.ServerTime; only its port is
		// kept.
		s_strOwnServer = "127.0.0.1:" + GameTry.NewServer(GameTry.NewFolder("server"), GameTry.ServerTime);
	}

	// A start of the Player on the data folder (a restart when it is the folder of an earlier start).
	static string Start(string dataDir = null, bool withServer = true)
	{
		// null makes a new folder, which is a new phone with nothing saved; passing the folder of
		// an earlier start restarts on its saves.
		dataDir = dataDir ?? GameTry.NewFolder("data");
		GameTry.Boot(withServer, dataDir);
		// Set after Boot, so this address is the one in place when the launcher's steps run;
		// without NewServer the address Boot leaves stays.
		if (withServer && s_strOwnServer != null) Environment.SetEnvironmentVariable("TOPTALENT_SERVER", s_strOwnServer);
		// Static state outlives a start within one process: the popup queue, the load transition
		// and the game-start flags are put back so each start begins as a fresh process would.
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		LoadTransition.IsLoad = LoadTransition.loadStatusBar = false;
		Main.IsGameStart = false;
		StreetMain.m_IsFirstRun = true;
		return dataDir;
	}

	// The launch steps as the launcher's frame runs them, past the check: each step when it is due, the waiting
	// steps (download, connect.php, guest-save delete) given frames, up to the title screen.
	static void Title()
	{
		// Capped at 300 passes, so a launcher stuck on one step fails the assert below instead of
		// looping forever.
		for (int i = 0; i < 300 && LauncherMain.g_LaunchStep != 12; i++)
		{
			int step = LauncherMain.g_LaunchStep;
			// 5, 8 and 10 are the waiting steps and only get frames; every other step is sent, and
			// sent again on each pass where it hasn't moved.
			if (step == 5 || step == 8 || step == 10) GameTry.Run("frames 3");
			else GameTry.Run("send ScriptObject_Scene1 DoLaunchStep " + step);
		}
		Assert.Equal(12, LauncherMain.g_LaunchStep);
	}

	// Game Start when signed out: the choice popup; Yes signs in on the hub's dashboard, No plays as a guest.
	static void SignIn(bool account)
	{
		GameTry.Run("send ScriptObject_Scene1 PressGameStart", "frames 3");
		Assert.Equal("POPUP_STR_CHOICELOGIN_YESNO", PopupTask.curTask.strIndex);
		// The answer is sent as a message, not tapped; 10 frames let the sign-in or the guest
		// setup answer.
		GameTry.Run("send UI_POPUP_Normal_Panel " + (account ? "ButtonInappClickYes" : "ButtonInappClickNo"), "frames 10");
		// As a guest, one more popup needs its OK before the launcher goes on.
		if (!account) GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK");
		// Either answer puts the launcher back into its steps, so the title has to be reached
		// again.
		Title();
	}

	// Game Start when signed in: the run steps (hub restore, connect.php, upload or download) up to the game start,
	// whose body behind the check the caller runs.
	static void RunSteps()
	{
		GameTry.Run("send ScriptObject_Scene1 PressGameStart");
		// Stops at 7, the game start reached, or at 0, the start given up (as when connect.php
		// fails); capped at 200 passes.
		for (int i = 0; i < 200 && LauncherMain.g_RunStep != 0 && LauncherMain.g_RunStep != 7; i++)
		{
			int step = LauncherMain.g_RunStep;
			// Step 2 waits for the hub's restore and only gets frames.
			if (step == 2) GameTry.Run("frames 3");
			else GameTry.Run("send ScriptObject_Scene1 DoRunStep " + step);
		}
	}

	/// <summary>
	/// curTask is read only while a popup is open; with none open this gives null.
	/// </summary>
	static string Popup { get { return PopupTask.g_IsPopupOpened ? PopupTask.curTask.strIndex : null; } }

	/// <summary>
	/// Flips bits of the middle byte, so the file always differs but keeps its length: a 200-byte
	/// file has byte 100 changed. The file must not be empty, since index 0 of no bytes throws.
	/// </summary>
	static void Damage(string file)
	{
		byte[] raw = File.ReadAllBytes(file);
		raw[raw.Length / 2] ^= 0x5a;
		File.WriteAllBytes(file, raw);
	}

	// A plain start: Main wakes, the launcher scene loads and holds at the licence check, whatever frames run.
	[Fact]
	public void PlainStartWaitsAtTheLicenceCheck()
	{
		Start(null, false);
		// Fifty frames show the hold isn't a matter of time: the step stays at 0.
		GameTry.Run("frames 50");
		Assert.Equal("TOPTALENT_Scene1", Application.loadedLevelName);
		Assert.Contains("ModulePlugin.m_bISDRM_OK = False", GameTry.Run("call ModulePlugin.m_bISDRM_OK                 # False: the launcher waits"));
		Assert.Equal(0, LauncherMain.g_LaunchStep);
		Assert.Contains("Ver.1.1.6", GameTry.Run("send ScriptObject_Scene1 ResetUI", "show TEXT_VerValue"));
	}

	// Job 1: the plug-ins answer, the steps load the tables and reach the title; signing in on the hub runs
	// connect.php and the title shows the welcome with the account's name and the Logout button.
	[Fact]
	public void LaunchWithHubSignInConnectsAndWelcomes()
	{
		Start();
		Title();
		// the plug-ins' start callbacks all came: modules, news banner, sign-in (none yet: the phone's own save), agreement
		Assert.Equal((int)(LauncherMain.LaunchState.INIT_BASE_MODULES | LauncherMain.LaunchState.INIT_NEWS
			| LauncherMain.LaunchState.LOGIN_HUB | LauncherMain.LaunchState.ACTIVEUSER_DONE), LauncherMain.g_LaunchState);
		Assert.NotNull(Main.g_StringDataTable.GetStringData(999));
		// Before signing in, no welcome panel is active.
		Assert.Contains("error: no active object", GameTry.Run("show objPanelRight/Back_Welcome(Clone)"));
		SignIn(true);
		Assert.True(ModulePlugin.IsHubLogin());
		Assert.Equal(100, (int)NetworkMain.g_script.m_jsonRet.GetField("runAccept").n);
		string welcome = GameTry.Run("show objPanelRight/Back_Welcome(Clone)", "show ButtonLogOut");
		Assert.Contains("TEXT_UserName (SpriteText) \"Player\"", welcome);
		Assert.Contains("TEXT_Welcome (SpriteText) \"" + Main.g_StringDataTable.GetStringData(999) + "\"", welcome);
		Assert.DoesNotContain("error", welcome);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 1: on a Korean phone the market's age-grade badge shows for four seconds before the launcher goes on;
	// elsewhere the step passes at once without a badge.
	[Fact]
	public void KoreanPhoneShowsTheGradeBadgeForFourSeconds()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
		// The culture is only needed while Start runs and is put back in finally, so a failing
		// Start can't leave later tests on Korean.
		try { Start(); }
		finally { CultureInfo.CurrentUICulture = culture; }
		GameTry.Run("send ScriptObject_Scene1 DoLaunchStep 0");
		// The badge must still be up after forty sends of step 1 and gone after one more.
		for (int i = 0; i < 40; i++) GameTry.Run("send ScriptObject_Scene1 DoLaunchStep 1");
		Assert.Equal(1, LauncherMain.g_LaunchStep);
		Assert.DoesNotContain("error", GameTry.Run("show ScriptObject_Scene1/ObjGameGrade12"));
		GameTry.Run("send ScriptObject_Scene1 DoLaunchStep 1");
		Assert.Equal(2, LauncherMain.g_LaunchStep);

		// A second start, with the culture put back, passes step 1 on its first send.
		Start();
		GameTry.Run("send ScriptObject_Scene1 DoLaunchStep 0", "send ScriptObject_Scene1 DoLaunchStep 1");
		Assert.Equal(2, LauncherMain.g_LaunchStep);
		Assert.Contains("error: no active object", GameTry.Run("show ScriptObject_Scene1/ObjGameGrade12"));
	}

	// Job 1: without the server the download board says so and Retry runs the step again; connect.php failing
	// shows the network popup, and its OK sends the request again.
	[Fact]
	public void NetworkErrorsShowTheirBoardAndRetryTriesAgain()
	{
		Start();
		string server = Environment.GetEnvironmentVariable("TOPTALENT_SERVER");
		// Cleared to make the download fail; the old value is kept to put back.
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER", null);
		// Steps are sent one by one instead of through Title, which would keep giving frames at
		// step 5 and fail its assert.
		GameTry.Run("send ScriptObject_Scene1 DoLaunchStep 0", "send ScriptObject_Scene1 DoLaunchStep 1",
			"send ScriptObject_Scene1 DoLaunchStep 2", "send ScriptObject_Scene1 DoLaunchStep 3",
			"send ScriptObject_Scene1 DoLaunchStep 4", "frames 20");
		Assert.Equal(5, LauncherMain.g_LaunchStep);
		Assert.Contains("\"DOWNLOAD FAILD!\"", GameTry.Run("show ObjGameLoadUI(Clone)/TEXT_Loading"));
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER", server);
		// Retry goes back to step 4, the download, now with the address back.
		GameTry.Run("tap ObjGameLoadUI(Clone)/Button_Retry");
		Assert.Equal(4, LauncherMain.g_LaunchStep);
		Title();
		Assert.Contains("error: no active object", GameTry.Run("show ObjGameLoadUI(Clone)"));

		GameTry.Run("send ScriptObject_Scene1 PressGameStart", "frames 3", "send UI_POPUP_Normal_Panel ButtonInappClickYes", "frames 10");
		// Signed in with the server reachable, then cut off before step 7 sends connect.php.
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER", null);
		GameTry.Run("send ScriptObject_Scene1 DoLaunchStep 6", "send ScriptObject_Scene1 DoLaunchStep 7", "frames 10");
		Assert.Equal(8, LauncherMain.g_LaunchStep);
		Assert.Equal("POPUP_STR_FAILNETWORK_OK", Popup);
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER", server);
		// The OK sends the request again, and with the server back the launcher passes the waiting
		// step 8.
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 10");
		Assert.Equal(9, LauncherMain.g_LaunchStep);
	}

	// Job 1: a guest who signs in to an account keeps the guest's progress under the account; the launcher asks the
	// server to forget the guest, deletes the guest's folder and gives the new account its gift.
	[Fact]
	public void GuestLinkedToAnAccountHasItsSaveMovedAndDeleted()
	{
		string data = Start();
		Title();
		SignIn(false);
		// The guest's folder name: the server is told to forget it and it must be gone afterwards.
		string guest = SaveData.g_strSavePath;
		Assert.True(Save.IsGuestID);
		Save.IncomeCoin(120);
		GameTry.Run("send ScriptObject_Scene1 PressHubButton", "frames 10");
		Assert.Equal(guest, NetworkMain.m_DelSaveFileInfo.m_strHubTargetUID);
		Title();
		// The account gets a folder of its own, and the guest's coins moved into it.
		Assert.NotEqual(guest, SaveData.g_strSavePath);
		Assert.False(Save.IsGuestID);
		Assert.Equal(120u, Save.Coin);
		Assert.Equal(50u, Save.Cash);
		Assert.False(Directory.Exists(Path.Combine(data, guest)));
		Assert.True(NetworkMain.g_script.m_jsonRet.GetField("deleted").b);
	}

	// Job 2: a new player's start syncs (upload, nothing on the server), gets the grade-0 items and a first save,
	// and goes to character creation; making the character in the starter clothes leads to the street.
	[Fact]
	public void NewPlayerGetsStarterItemsAndCreatesTheCharacter()
	{
		NewServer();
		string data = Start();
		Title();
		SignIn(true);
		RunSteps();
		Assert.Equal(7, LauncherMain.g_RunStep);
		Assert.False(NetworkMain.g_script.m_jsonRet.HasField("Normal"));
		Assert.False(Save.m_blnCreatedCharacter);
		// The body of the game start in the game's order: the grade-0 items come after
		// LoadUserXMLData and before the first save, which writes save_i.bin.
		GameTry.Run("call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData",
			"call Main.MySaveData.GetGrade0Items", "call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter",
			"call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false");
		Assert.Equal("TOPTALENT_Scene2", Application.loadedLevelName);
		// The five grade-0 starter items, compared sorted so that the list's order doesn't matter.
		Assert.Equal(new[] { 1001, 2001, 4001, 5001, 6001 }, Save.m_ItemList.a_ItemList.Cast<int>().OrderBy(x => x));
		Assert.True(File.Exists(Path.Combine(data, SaveData.g_strSavePath, "save_i.bin")));
		GameTry.Run("tap g_Button_Next", "tap UI_POPUP_Normal_Panel/Button_Yes", "tap 2001", "tap 4001", "tap 5001",
			"tap g_Button_Exit", "tap UI_POPUP_Normal_Panel/Button_OK");
		Assert.True(Save.m_blnCreatedCharacter);
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
	}

	// Jobs 2 and 3: what the player had (coins, items, level, friend, outfit) is back after a restart, from the
	// encrypted files under the data folder; within ten minutes of the last sync the start goes without the server.
	[Fact]
	public void SaveSurvivesARestartAndAReturningPlayerStartsDressed()
	{
		NewServer();
		string data = Start();
		Title();
		SignIn(true);
		RunSteps();
		// The state a returning player needs for the street: created, with top, bottoms and shoes
		// on, no inner wear (-1) and hair colour 3.
		Save.m_blnCreatedCharacter = true;
		Save.m_nWearItemIndex[(int)EnumList.ItemGroup.Top] = 2001;
		Save.m_nWearItemIndex[(int)EnumList.ItemGroup.Bottoms] = 4001;
		Save.m_nWearItemIndex[(int)EnumList.ItemGroup.Shoes] = 5001;
		Save.m_nWearItemIndex[(int)EnumList.ItemGroup.HairColor] = 3;
		Save.m_nWearItemIndex[(int)EnumList.ItemGroup.InnerUp] = Save.m_nWearItemIndex[(int)EnumList.ItemGroup.InnerDown] = -1;
		Save.IncomeCoin(700, false);
		// 300 exp makes level 3, which is asserted after the restart.
		Save.IncreaseExp(300);
		Save.m_ItemList.AddItem(1002);
		Save.m_MyFriendData.FlirtStart(EnumList.Gender.Boy, 1, 1, 1);
		Save.SaveAll();
		string uid = SaveData.g_strSavePath;
		Assert.True(File.Exists(Path.Combine(data, "info.dat")));
		// None of the seven files has the field name in clear text, so none is written as plain
		// text.
		foreach (string name in new[] { "n", "i", "m", "j", "c", "e", "l" })
			Assert.DoesNotContain("m_nCoin", File.ReadAllText(Path.Combine(data, uid, "save_" + name + ".bin")));

		Start(data);
		Title();
		Assert.Equal(uid, SaveData.g_strSavePath);
		Assert.Equal(700u, Save.Coin);
		Assert.Equal(3u, Save.GetMyLevel());
		Assert.Contains(1002, Save.m_ItemList.a_ItemList.Cast<int>());
		Assert.True(Save.m_MyFriendData.IsEnabled);
		Assert.Equal(1u, Save.m_MyFriendData.DataIndex);
		// Within ten minutes of the last sync, step 1 goes straight to 6, without connect.php.
		GameTry.Run("send ScriptObject_Scene1 PressGameStart", "send ScriptObject_Scene1 DoRunStep 1");
		Assert.Equal(6, LauncherMain.g_RunStep);
		// the game start's choice: created, no inner wear, shoes on -> the street
		Assert.True(Save.m_blnCreatedCharacter);
		// [4] is the shoes slot, which holds 5001 in the outfit below.
		Assert.Equal(new[] { -1, -1 }, new[] { Save.m_nWearItemIndex[12], Save.m_nWearItemIndex[13] });
		Assert.NotEqual(-1, Save.m_nWearItemIndex[4]);

		// the body of the game start behind the check, typed as a try types it: the street, in the saved outfit
		GameTry.Run("call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData",
			"call StatusBarPanel.g_CurMenuScene Street", "call LoadTransition.Load TOPTALENT_Scene3 0.5 null 1,1,1 true",
			"call Main.IsGameStart true", "call LauncherMain.IsPressGameStartButton true", "frames 30");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		Assert.True(Main.IsGameStart);
		// Slots 0 to 4: 1 is the top, 3 the bottoms, 4 the shoes; 0 and 2 stay empty.
		int[] outfit = { -1, 2001, -1, 4001, 5001 };
		Assert.Equal(outfit, Main.g_MyCharacter.m_nCurItemIndex[0..5]);
		Assert.Equal(3, Main.g_MyCharacter.m_nCurItemIndex[(int)EnumList.ItemGroup.HairColor]);
		// Mission popups come up on the street; they are closed, up to ten, before the Dress
		// button is tapped.
		for (int i = 0; i < 10 && PopupTask.g_IsPopupOpened; i++) GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
		GameTry.Run("tap g_ButtonMenu_Dress", "frames 30");
		Assert.Equal("TOPTALENT_Scene4", Application.loadedLevelName);
		Assert.Equal(outfit, Save.m_nWearItemIndex[0..5]);
		Assert.Equal(3, Save.m_nWearItemIndex[(int)EnumList.ItemGroup.HairColor]);
	}

	// Job 3: a damaged item file gives back the starter items while the launcher signs in (before the tables are
	// loaded) and the files after it still load; a damaged main file starts over instead of stopping the launcher.
	[Fact]
	public void DamagedSaveFilesTakeTheirOwnPath()
	{
		string data = Start();
		Title();
		SignIn(true);
		string dir = Path.Combine(data, SaveData.g_strSavePath);
		Save.IncomeCoin(300, false);
		Save.m_ItemList.AddItem(1002);
		Save.IncreaseAbilityExp(AbilityEnum.AbilityType.Charm, 40);
		Save.SaveAll();
		// A copy, because the save's own array is compared after the reload.
		uint[] abilities = (uint[])Save.m_nAbilityExp.Clone();

		Damage(Path.Combine(dir, "save_i.bin"));
		Start(data);
		Main.g_ItemDataTable = new ItemDataTable();   // a new process: the item table loads at launch step 7
		Title();
		// Only the item file fell back to the starter items; the coins and abilities come from
		// other files.
		Assert.Equal(new[] { 1001, 2001, 4001, 5001, 6001 }, Save.m_ItemList.a_ItemList.Cast<int>().OrderBy(x => x));
		Assert.Equal(abilities, Save.m_nAbilityExp);
		Assert.Equal(300u, Save.Coin);

		Damage(Path.Combine(dir, "save_n.bin"));
		Start(data);
		// A damaged main file doesn't stop step 0.
		GameTry.Run("send ScriptObject_Scene1 DoLaunchStep 0");
		Assert.Equal(1, LauncherMain.g_LaunchStep);
		Title();
		// The main file started over with no coins and no character, while the hub id and the
		// ability exp are read again.
		Assert.Equal(0u, Save.Coin);
		Assert.False(Save.m_blnCreatedCharacter);
		Assert.Equal("Player", Save.m_strHubID);
		Assert.Equal(abilities, Save.m_nAbilityExp);
	}

	// Job 4: the side with more exp wins: an account that played on one phone uploads; on a new phone (nothing
	// local) the start downloads that save. A failing connect.php stops the start with the save-failed popup.
	[Fact]
	public void DailySyncUploadsOrDownloadsTheSaveWithMoreExp()
	{
		NewServer();
		Start();
		Title();
		SignIn(true);
		Save.IncomeCoin(450, false);
		Save.IncreaseExp(300);
		Save.SaveAll();
		RunSteps();
		Assert.False(NetworkMain.g_script.m_jsonRet.HasField("Normal"));
		Assert.Equal(300, (int)NetworkMain.g_script.m_jsonRet.GetField("myExp").n);
		// The next sync is more than nine minutes off, inside the ten-minute window.
		Assert.True(Save.m_DailySaveServerSyncTime > Main.GlobalTime.AddMinutes(9));

		// A new data folder with the same hub account, because the own server gives it the same
		// id: a new phone.
		Start();
		Title();
		SignIn(true);
		Assert.Equal(0u, Save.Coin);
		RunSteps();
		Assert.Equal(7, LauncherMain.g_RunStep);
		Assert.True(NetworkMain.g_script.m_jsonRet.HasField("Normal"));
		Assert.Equal(300u, Save.Exp);
		Assert.Equal(450u, Save.Coin);

		Start();
		Title();
		SignIn(true);
		// Cut off after signing in, so that of the run steps only connect.php fails.
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER", null);
		RunSteps();
		// 0 means the start was given up.
		Assert.Equal(0, LauncherMain.g_RunStep);
		GameTry.Run("frames 3");
		Assert.Equal("POPUP_STR_FAILNETWORK_OK", Popup);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 3");
		Assert.Equal("POPUP_STR_FAILSAVE_OK", Popup);
	}

	// Job 5: Save in the options stores the zipped save on the hub and starts the local one over; the next start
	// restores it from the hub before syncing. Load in the options brings the hub's copy back.
	[Fact]
	public void HubCloudSaveAndLoadFromTheOptions()
	{
		NewServer();
		string data = Start();
		Title();
		SignIn(true);
		Save.IncomeCoin(640, false);
		Save.SaveAll();
		GameTry.Run("send ScriptObject_Scene1 PressOptionButton", "send PrefabOptionPanel(Clone) PressButtonSave", "frames 3");
		Assert.Equal("POPUP_STR_HUBSAVE_YESNO", Popup);
		GameTry.Run("send UI_POPUP_Normal_Panel ButtonInappClickYes", "frames 10");
		Assert.Equal("POPUP_STR_COMPLETESAVE_OK", Popup);
		Assert.Equal(0u, Save.Coin);
		// The zipped save is a single file in the hub's gamedata folder.
		Assert.Single(Directory.GetFiles(Path.Combine(data, "DRATADEXHub", "gamedata")));
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK");
		Title();

		GameTry.Run("send ScriptObject_Scene1 PressGameStart", "send ScriptObject_Scene1 DoRunStep 1", "frames 10");
		// Step 1 and the restore's frames end at step 3, with the hub's copy back.
		Assert.Equal(3, LauncherMain.g_RunStep);
		Assert.Equal(640u, Save.Coin);
		Assert.Equal("Player", Save.m_strHubID);
		RunSteps();
		Assert.Equal(7, LauncherMain.g_RunStep);

		Start(data);
		Title();
		// 640 less 600 leaves 40, so the load's 640 can only come from the hub.
		Save.SpendCoin(600);
		Save.SaveAll();
		GameTry.Run("send ScriptObject_Scene1 PressOptionButton", "send PrefabOptionPanel(Clone) PressButtonLoad", "frames 3");
		Assert.Equal("POPUP_STR_HUBLOAD_YESNO", Popup);
		GameTry.Run("send UI_POPUP_Normal_Panel ButtonInappClickYes", "frames 10");
		Assert.Equal(640u, Save.Coin);
	}

	// Job 5: Logout keeps the account's save where it is; a guest then starts fresh in a folder of its own, and
	// signing in to the account again loads the account's save.
	[Fact]
	public void LogoutThenGuestThenSignInAgainFindsTheAccountSave()
	{
		Start();
		Title();
		SignIn(true);
		string account = SaveData.g_strSavePath;
		Save.IncomeCoin(230);
		GameTry.Run("send ScriptObject_Scene1 PressHubLogoutButton", "frames 10");
		Assert.False(ModulePlugin.IsHubLogin());
		// Logout puts the launcher back at step 6.
		Assert.Equal(6, LauncherMain.g_LaunchStep);
		Title();
		Assert.Contains("error: no active object", GameTry.Run("show ButtonLogOut"));
		Assert.Equal(230u, Save.Coin);

		SignIn(false);
		Assert.NotEqual(account, SaveData.g_strSavePath);
		Assert.True(Save.IsGuestID);
		Assert.Equal(0u, Save.Coin);

		GameTry.Run("send ScriptObject_Scene1 PressHubButton", "frames 10");
		Title();
		Assert.Equal(account, SaveData.g_strSavePath);
		Assert.False(Save.IsGuestID);
		Assert.Equal(230u, Save.Coin);
		// An account with its own save takes nothing from the guest, so no guest folder is marked
		// to delete.
		Assert.Null(NetworkMain.m_DelSaveFileInfo.m_strHubTargetUID);
	}

	// Job 1: a phone whose address can't be read goes through the launcher to the popup that says so.
	[Fact]
	public void UnreadableDeviceAddressShowsItsPopup()
	{
		Start();
		// Cleared after Start, before the launch steps read it.
		ModulePlugin.m_strMacAdress = null;
		Title();
		Assert.Equal("POPUP_STR_MACADDFAIL_OK", Popup);
	}

	// Job 1: an answer that is no base64 (an error page) fails the request; the download board says so.
	[Fact]
	public void AnswerThatIsNoBase64FailsTheRequest()
	{
		Start();
		// Port 0 makes the system pick a free port, which is freed again for HttpListener.
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		string host = "127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var page = new System.Net.HttpListener();
		page.Prefixes.Add("http://" + host + "/");
		page.Start();
		// One request is answered, with a page that isn't base64.
		page.BeginGetContext(r =>
		{
			var ctx = page.EndGetContext(r);
			byte[] body = System.Text.Encoding.ASCII.GetBytes("<html>502</html>");
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}, null);
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER", host);
		GameTry.Run("send ScriptObject_Scene1 DoLaunchStep 0", "send ScriptObject_Scene1 DoLaunchStep 1",
			"send ScriptObject_Scene1 DoLaunchStep 2", "send ScriptObject_Scene1 DoLaunchStep 3",
			"send ScriptObject_Scene1 DoLaunchStep 4", "frames 20");
		page.Stop();
		// The failed request leaves the network state at NULL.
		Assert.Equal(NetworkMain.NetState.NULL, NetworkMain.g_nNetState);
		Assert.Contains("\"DOWNLOAD FAILD!\"", GameTry.Run("show ObjGameLoadUI(Clone)/TEXT_Loading"));
	}
}
