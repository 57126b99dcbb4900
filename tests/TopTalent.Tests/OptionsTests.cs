using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The options panel, the reset of the game, the scene change with its loading screen and the global checks of
// every frame, driven as the Player drives them, behind the licence check.
public class OptionsTests
{
	/// <summary>
	/// Read at each use rather than held, so a test always sees the save that Main holds after a
	/// boot or a reset.
	/// </summary>
	static SaveData Save { get { return Main.MySaveData; } }
	const string Panel = "PrefabOptionPanel(Clone)";

	// A start of the Player on the data folder, then a guest sign-in, up to the title screen.
	static string Title(string data = null)
	{
		// A null starts on a new data folder. Passing a folder back starts the Player again on the
		// same files, as the second start in the options test does.
		data = data ?? GameTry.NewFolder("data");
		// a new process: no music playing, no strings loaded, no scene change under way, no status bar
		Main.g_strNowBGMName = string.Empty;
		Main.loadedLangCode = EnumList.LangCode.Max;
		Main.IsGameStart = false;
		GameTry.Boot(true, data);
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		LoadTransition.IsLoad = LoadTransition.loadStatusBar = false;
		StreetMain.m_IsFirstRun = true;
		Steps();
		// A save that is already a guest skips the sign-in. Otherwise OK closes the popup the
		// guest sign-in leaves, and the launcher is run on to the title again.
		if (!Save.IsGuestID)
		{
			GameTry.Run("call LauncherMain.DoGuestLogin", "frames 20", "tap UI_POPUP_Normal_Panel/Button_OK");
			Steps();
		}
		return data;
	}

	// The launch steps from where the launcher stands to the title (5, 8 and 10 wait for the network).
	static void Steps()
	{
		// At most 300 passes, so a launcher that never reaches step 12 fails the assert below
		// instead of hanging the test.
		for (int i = 0; i < 300 && LauncherMain.g_LaunchStep != 12; i++)
		{
			int step = LauncherMain.g_LaunchStep;
			// Steps 5, 8 and 10 are left to move on by themselves over frames. Every other step is
			// driven by sending DoLaunchStep with the current step number.
			GameTry.Run(step == 5 || step == 8 || step == 10 ? "frames 3" : "send ScriptObject_Scene1 DoLaunchStep " + step);
		}
		Assert.Equal(12, LauncherMain.g_LaunchStep);
	}

	// The body of the game start, then the new character in the starter clothes, on the street with nothing open.
	static void StartOnStreet()
	{
		Title();
		GameTry.Run("call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData",
			"call Main.MySaveData.GetGrade0Items", "call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter");
		// Marking today's daily bonus as taken keeps the bonus panel from opening on the street.
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date;
		// Scene2 builds the character: Next, Yes, the starter items 2001, 4001 and 5001, then Exit
		// and OK lead to the street.
		GameTry.Run("call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false",
			"tap g_Button_Next", "tap UI_POPUP_Normal_Panel/Button_Yes", "tap 2001", "tap 4001", "tap 5001",
			"tap g_Button_Exit", "tap UI_POPUP_Normal_Panel/Button_OK", "frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		// the street's first connect, its network board and mission 1's intro
		for (int i = 0, quiet = 0; i < 400 && quiet < 10; i++, quiet++)
		{
			GameTry.Run("frames 1");
			// The network board has no OK, so it is closed directly. Any other popup is answered
			// through the reward panel's OK.
			if (NetworkMain.g_nNetState != NetworkMain.NetState.NULL) quiet = 0;
			else if (Popup != null) { quiet = 0; if (Popup == "POPUP_STR_NETWORKUPDOWN_OK") PopupTask.CloseNowNormalPopup(); else GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK"); }
		}
		Assert.Null(Popup);
	}

	/// <summary>
	/// Null while nothing is open, so the key of a popup that has already closed is never reported.
	/// </summary>
	static string Popup { get { return PopupTask.g_IsPopupOpened ? PopupTask.curTask.strIndex : null; } }

	static GameObject Root(string name) { return PlayerLoop.Roots().FirstOrDefault(g => g.name == name); }

	// Job 6: the launcher's Option button opens the panel over the title; the sliders set the music and effect
	// volumes, the radio turns the pushes off, a new language reloads the strings and starts the launcher again at
	// its tables; the save keeps all of it for the next start.
	[Fact]
	public void OptionsSetVolumesPushAndLanguageAndTheSaveKeepsThem()
	{
		string data = Title();
		GameTry.Run("send ScriptObject_Scene1 PressOptionButton");
		Assert.True(PopupTask.g_IsPopupOpened);
		// Setting the values alone plays nothing. The tap on the effect slider makes the effect
		// sound play, and the isPlaying check needs that sound.
		GameTry.Run("send " + Panel + "/SliderOptionBGM set_Value 0.25", "send " + Panel + "/SliderOptionEffect set_Value 0.5",
			"tap " + Panel + "/SliderOptionEffect");
		Assert.Equal(0.25f, Main.g_AudioBGM.volume);
		AudioSource effect = Root("Sound_Sound_Effect").GetComponent<AudioSource>();
		Assert.True(effect.isPlaying);
		Assert.Equal(0.5f, effect.volume);

		GameTry.Run("tap " + Panel + "/ButtonOptionPushNoti");
		Assert.False(Save.g_bPushNoti);
		GameTry.Run("tap " + Panel + "/ButtonOptionLanguage", "tap " + Panel + "/ObjLangList/BTN_Japan",
			"tap " + Panel + "/ButtonOptionClose");
		Assert.Null(Root(Panel));
		Assert.False(PopupTask.g_IsPopupOpened);
		Assert.Equal(EnumList.LangCode.JAPANESE, Save.m_LangCode);
		// String 1022 comes back in Japanese only after the tables are loaded again for the new
		// language.
		Assert.Equal("ヘルプ", Main.g_StringDataTable.GetStringData(1022));
		// The language change leaves the launcher at step 6, where its tables load. Steps 6 and 7
		// must set no local push while pushes are off.
		Assert.Equal(6, LauncherMain.g_LaunchStep);
		Assert.DoesNotContain("local push", GameTry.Logged("send ScriptObject_Scene1 DoLaunchStep 6", "send ScriptObject_Scene1 DoLaunchStep 7"));
		Steps();
		// The Japanese title is brought forward to z 0, and the English one is pushed back to 5.5.
		Assert.Equal(0f, GameObject.Find("Title_Japan").transform.position.z);
		Assert.Equal(5.5f, GameObject.Find("Title_English").transform.position.z);

		// A second start on the same folder, so every value below can only come from the save.
		Title(data);
		Assert.Equal(EnumList.LangCode.JAPANESE, Save.m_LangCode);
		Assert.Equal("ヘルプ", Main.g_StringDataTable.GetStringData(1022));
		Assert.Equal(0.25f, Save.m_fOptionSoundBGMVolume);
		// m_Volume holds the effect volume: the 0.5 set on the slider.
		Assert.Equal(0.5f, AudioManager.m_Volume);
		Assert.False(Save.g_bPushNoti);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 6, Reset game from the game: the hub's nag (a guest at an even level) answered Yes reads the save again,
	// drops the status bar and takes the player through the loading screen to the launcher, which starts again at
	// step 6; the next start on the street brings a new status bar.
	[Fact]
	public void HubNagYesResetsTheGameToTheLauncher()
	{
		StartOnStreet();
		// The tutorial is ended and 100 exp takes the guest to level 2, the even level the hub nag
		// needs. SaveNormal writes this so the reset can read it back.
		GameTry.Run("call Main.g_MissionCheck.EndTutorial");
		Save.IncreaseExp(100);
		Save.SaveNormal();
		// Changed in memory only. The reset reads the save again, which brings the effect volume
		// back to 1.
		Save.m_fOptionSoundEffectVolume = 0.1f;
		// Reward popups ahead of the nag are answered with OK, for 20 frames at most.
		for (int i = 0; i < 20 && Popup != "POPUP_STR_HUB_YESNO"; i++)
			GameTry.Run("frames 1", Popup != null ? "tap UI_POPUP_Reward_Panel/Button_OK" : "frames 1");
		Assert.Equal("POPUP_STR_HUB_YESNO", Popup);
		GameTry.Run("send UI_POPUP_Normal_Panel ButtonInappClickYes");
		Assert.Equal("TOPTALENT_Scene1", Application.loadedLevelName);
		Assert.Equal(EnumList.MenuDepth.Null, StatusBarPanel.g_CurMenuScene);
		Assert.Equal(6, LauncherMain.g_LaunchStep);
		Assert.Null(Root("UI_Main Panel"));
		Assert.Equal(1f, AudioManager.m_Volume);
		Assert.Equal(2u, Save.GetMyLevel());
		Steps();
		// A change made with the status bar flag true after a reset must build the bar again, and
		// exactly one of it.
		GameTry.Run("call LoadTransition.Load TOPTALENT_Scene3 0.5 null 1,1,1 true", "frames 5");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		Assert.Single(PlayerLoop.Roots(), g => g.name == "UI_Main Panel");
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// A low-end phone plays no sound: the sliders do nothing, and closing the panel says so and sets both volumes to 0.
	[Fact]
	public void LowEndPhoneIgnoresTheSlidersAndTurnsTheSoundOff()
	{
		Title();
		// The flag is static, so it is put back in finally whatever the asserts do.
		Main.g_IsLowLevelPhone = true;
		try
		{
			GameTry.Run("send ScriptObject_Scene1 PressOptionButton", "send " + Panel + "/SliderOptionBGM set_Value 0.9",
				"tap " + Panel + "/SliderOptionEffect");
			// The music volume stays at 0.6, not the 0.9 the slider was moved to.
			Assert.Equal(0.6f, Save.m_fOptionSoundBGMVolume);
			Assert.Null(Root("Sound_Sound_Effect"));
			GameTry.Run("tap " + Panel + "/ButtonOptionClose");
			Assert.Equal("POPUP_STR_SOUNDOFF_OK", Popup);
			Assert.Equal(0f, Save.m_fOptionSoundBGMVolume);
			Assert.Equal(0f, AudioManager.m_Volume);
		}
		finally { Main.g_IsLowLevelPhone = false; }
	}

	// The back key closes the panel and saves what it changed; the hub's Save asks a guest to sign in first, and
	// the dashboard's sign-in takes the guest's progress to the account.
	[Fact]
	public void BackKeyClosesAndSavesAndHubSaveAsksAGuestToSignIn()
	{
		Title();
		// Coins earned as a guest, which must reach the account after the sign-in.
		Save.IncomeCoin(70);
		GameTry.Run("send ScriptObject_Scene1 PressOptionButton", "send " + Panel + "/SliderOptionEffect set_Value 0.3");
		Input.ReleaseKey(KeyCode.Escape);
		GameTry.Run("frames 2");
		Assert.Null(Root(Panel));
		// Loading the save back shows that the back key wrote the 0.3, not just that it was held
		// in memory.
		Save.LoadNormal();
		Assert.Equal(0.3f, Save.m_fOptionSoundEffectVolume);

		GameTry.Run("send ScriptObject_Scene1 PressOptionButton", "tap " + Panel + "/BTN_Save");
		Assert.Equal("POPUP_STR_HUBSAVE_YESNO", Popup);
		// The first Yes answers the save question, and the second asks to sign in. After the
		// sign-in the launcher runs again, so Steps takes it to the title.
		GameTry.Run("send UI_POPUP_Normal_Panel ButtonInappClickYes", "frames 2");
		Assert.Equal("POPUP_STR_HUBLOGIN_YESNO", Popup);
		GameTry.Run("send UI_POPUP_Normal_Panel ButtonInappClickYes", "frames 10");
		Steps();
		Assert.False(Save.IsGuestID);
		Assert.Equal("Player", Save.m_strHubID);
		Assert.Equal(70u, Save.Coin);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	/// <summary>
	/// The name of the loading screen's image, or null while no loading screen object is loaded.
	/// </summary>
	static string Loading { get { GameObject go = Root("loadTransition"); return go != null ? go.GetComponent<LoadTransition>().image.name : null; } }

	// Job 7: a scene change shows the loading screen while the next scene loads, with Main's checks held (a popup
	// asked for meanwhile waits for the new scene); the status bar stays, the only one; in the new scene the global
	// checks run on: a mission clears, a timed item runs out, the energy comes back.
	[Fact]
	public void SceneChangeShowsTheLoadingScreenThenTheChecksRunInTheNewScene()
	{
		StartOnStreet();
		GameObject bar = Root("UI_Main Panel");
		// The change to the club starts here. The popup asked for in the same frame must not show
		// until Scene5 is in.
		StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Club);
		PopupTask.LoadPopup("POPUP_STR_REQOUT_OK");
		PlayerLoop.Frames(2);
		Assert.True(LoadTransition.IsLoad);
		Assert.Equal("loading", Loading);
		Assert.Null(Popup);
		// Two frames plus these six are enough for the whole change to finish.
		PlayerLoop.Frames(6);
		Assert.Equal("TOPTALENT_Scene5", Application.loadedLevelName);
		Assert.False(LoadTransition.IsLoad);
		Assert.Null(Loading);
		Assert.Equal("POPUP_STR_REQOUT_OK", Popup);
		// The same bar object carries over; it is not built again.
		Assert.Same(bar, PlayerLoop.Roots().Single(g => g.name == "UI_Main Panel"));
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK");

		// Setting the dress-visit flag lets the global mission check clear that mission within
		// three frames.
		Save.m_MissionData.m_blnVisitDress = true;
		GameTry.Run("frames 3");
		Assert.Equal("MissionSuccess", Popup);
		GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 3");
		while (Popup != null) GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 3");
		// Three days on outlast item 7002 and every energy refill, so a single check runs the item
		// out and fills the energy to the maximum.
		Save.ApplyReward(EnumList.RewardType.ITEM, 7002);
		Save.Energy = 20;
		Save.EnergyRefillTime = Main.GlobalTime.AddSeconds(-1);
		Main.GlobalTime = Main.GlobalTime.AddDays(3);
		GameTry.Run("frames 3");
		Assert.Equal("POPUP_STR_DURATIONTIME_OK", Popup);
		Assert.False(Save.m_ItemList.IsExist(7002));
		Assert.Equal(Save.MaxEnergy, Save.Energy);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// One change at a time: a second one asked for while the first loads is dropped. A low-end phone shows the light
	// loading screen; a change without the status bar hides it until one with it.
	[Fact]
	public void ChangeUnderWayDropsASecondAndTheBarFollowsTheFlag()
	{
		StartOnStreet();
		Main.g_IsLowLevelPhone = true;
		// Low-end only for the first change, whose loading image must be the light one. The change
		// to Scene5 asked for right after it is dropped.
		try { LoadTransition.Load("TOPTALENT_Scene7", 0.5f, null, Color.white, false); }
		finally { Main.g_IsLowLevelPhone = false; }
		LoadTransition.Load("TOPTALENT_Scene5", 0.5f);
		Assert.Equal("loading_Low", Loading);
		PlayerLoop.Frames(8);
		Assert.Equal("TOPTALENT_Scene7", Application.loadedLevelName);
		// Scene7 was loaded with the status bar flag false, which parks the bar at y -10000.
		Assert.Equal(-10000f, Root("UI_Main Panel").transform.position.y);
		// The default change shows the bar, and it is back at y 0.
		LoadTransition.Load("TOPTALENT_Scene3", 0.5f);
		PlayerLoop.Frames(8);
		Assert.Equal(0f, Root("UI_Main Panel").transform.position.y);
	}

	// The friend's mood falls on the street only: half an hour and more spent elsewhere counts when the player is
	// back on the street.
	[Fact]
	public void FriendMoodFallsOnTheStreetOnly()
	{
		StartOnStreet();
		Save.m_MyFriendData.FlirtStart(EnumList.Gender.Boy, 1, 1, 1);
		Save.m_MyFriendData.m_MoodLowTime = DateTime.MaxValue;
		GameTry.Run("tap \"UI_Main Panel/g_ButtonMenu\"", "tap \"UI_Main Panel/g_ButtonMenu_Career\"", "frames 10");
		Assert.Equal("TOPTALENT_Scene7", Application.loadedLevelName);
		// Forty minutes pass in Scene7, and the mood must stay at 100 there.
		Main.GlobalTime = Main.GlobalTime.AddMinutes(40);
		GameTry.Run("frames 5");
		Assert.Equal(100, Save.m_MyFriendData.m_nMoodValue);
		GameTry.Run("tap \"UI_Main Panel/g_ButtonExit\"", "frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		// three points for each half hour away (forty minutes and the frames since)
		Assert.InRange(Save.m_MyFriendData.m_nMoodValue, 95, 96);
	}
}
