using System;
using System.IO;
using UnityEngine;
using Xunit;

// The status bar, the quick menu, the popups, the daily bonus and the local pushes, driven as the Player drives
// them, behind the licence check.
public class UiTests
{
	static SaveData Save { get { return Main.MySaveData; } }

	// The game start behind the check: guest sign-in (which loads the saves), the body of the game start, a new
	// character in the starter top, bottoms and shoes, the street; today's daily bonus taken, no tutorial.
	static void StartOnStreet()
	{
		// Static state is reset after Boot and before Launch, so nothing left by an earlier test
		// is seen by the first frames.
		GameTry.Boot(true);
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		// a new start of the program: no scene change under way, the status bar not loaded yet, the street not seen
		LoadTransition.IsLoad = LoadTransition.loadStatusBar = false;
		StreetMain.m_IsFirstRun = true;
		GameTry.Launch();
		GameTry.Run("call LauncherMain.DoGuestLogin", "frames 20",
			"call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData",
			"call Main.MySaveData.GetGrade0Items", "call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter");
		// Marking today's bonus as taken keeps the daily panel shut on the street.
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date;
		GameTry.Run("call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false",
			"tap g_Button_Next", "tap UI_POPUP_Normal_Panel/Button_Yes", "tap 2001", "tap 4001", "tap 5001",
			"tap g_Button_Exit", "tap UI_POPUP_Normal_Panel/Button_OK", "frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		Settle();
		// The tutorial is ended after Settle because mission 1's intro is what starts the
		// tutorial.
		GameTry.Run("call Main.g_MissionCheck.EndTutorial");
	}

	// Waits for the street's first connect (its gift and event checks) to end, closing the network board the last
	// check leaves open and the first mission's intro (which starts the tutorial), until no popup is open or queued.
	static void Settle()
	{
		// quiet must reach 20 frames in a row with nothing going on, within 400 frames.
		for (int i = 0, quiet = 0; i < 400 && quiet < 20; i++)
		{
			GameTry.Run("frames 1");
			quiet++;
			// While a connect runs, its popup is due, or a popup is set to close, the loop waits
			// rather than tapping.
			if (NetworkMain.g_nNetState != NetworkMain.NetState.NULL || NetworkMain.m_bConnectPopupShow || PopupTask.g_bReservedToClose)
				quiet = 0;
			else if (PopupTask.g_IsPopupOpened || PopupTask.arrPopupTaskList.Count > 0)
			{
				quiet = 0;
				if (PopupTask.curTask.strIndex == "POPUP_STR_NETWORKUPDOWN_OK") PopupTask.CloseNowNormalPopup();
				else GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK");
			}
		}
		// The message is the key of the popup still open.
		Assert.False(PopupTask.g_IsPopupOpened, PopupTask.curTask.strIndex);
		// Mission 1 is no longer new once its intro has been answered.
		Assert.False(Save.m_MissionData.IsNew(1));
	}

	static StatusBarPanel Bar { get { return GameObject.Find("UI_Main Panel").GetComponent<StatusBarPanel>(); } }

	// Whether the object is there and active, as the Player's show command sees it.
	static bool Shown(string path) { return !GameTry.Run("show \"" + path + "\"").Contains("error: no active object"); }

	// What the game logs (plug-ins, pushes) while the commands run.
	static string Logged(Action act)
	{
		// Console.Out is put back in finally, so an action that throws does not leave later output
		// captured.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	// Player commands; "frames N" runs the frames at once (nothing here waits on the network).
	static string Run(params string[] lines)
	{
		string printed = "";
		foreach (string line in lines)
		{
			// "frames " is seven characters long, and the count follows it.
			if (line.StartsWith("frames ")) PlayerLoop.Frames(int.Parse(line.Substring(7)));
			else printed += GameTry.Run(line);
		}
		return printed;
	}

	/// <summary>
	/// The back key acts on the next frames, so two frames are run before anything is checked.
	/// </summary>
	static void PressBackKey() { Input.ReleaseKey(KeyCode.Escape); Run("frames 2"); }

	// Job 1: the bar shows level, exp, energy, closet, coin, cash and style points from the save, each frame; the
	// energy comes back on its timer, one for each refill time gone by, up to the maximum.
	[Fact]
	public void StatusBarShowsTheSaveAndRefillsEnergyOnItsTimer()
	{
		StartOnStreet();
		Save.IncomeCoin(500, false);
		Save.IncomeCash(7, false);
		Save.Energy = Save.MaxEnergy;
		// Full, then one spent: 28/29 shows a maximum of 29, and the refill timer starts. One
		// frame later it shows 04:59.
		Save.DecreaseEnergy(1);
		Run("frames 1");
		string bar = Run("show \"UI_Main Panel\"");
		Assert.Contains("Text_MyCoinObj (SpriteText) \"" + Save.Coin + "\"", bar);
		Assert.Contains("Text_MyCashObj (SpriteText) \"7\"", bar);
		Assert.Contains("Slider_MyEnergy (UISlider, Renderer, SpriteText) \"28/29\"", bar);
		Assert.Contains("Text_RefillEnergyRemainTime (SpriteText) \"04:59\"", bar);
		Assert.Contains("Text_MyClosetSizeObj (SpriteText) \"" + Save.GetMyClosetSize() + "/" + Save.MaxClosetSize + "\"", bar);
		Assert.Contains("Slider_MyLevel (UISlider, Renderer, SpriteText) \"1\"", bar);
		Assert.Contains("Text_MyExp (SpriteText) \"0%\"", bar);
		uint club = Main.g_ItemDataTable.GetStylePointFromItemList(Main.g_MyCharacter.m_nCurItemIndex, EnumList.StyleType.ClubStyle);
		Assert.True(club > 0);
		Assert.Equal(club.ToString(), Bar.g_StyleClubButton.Text);

		// two refill times and ten seconds past the due time: three more, and the timer keeps the rest of the fourth
		Save.DecreaseEnergy(3);
		Save.EnergyRefillTime = Main.GlobalTime.AddSeconds(-(2 * Save.MyEnergyRefillTimeSec + 10));
		Run("frames 2");
		Assert.Equal(Save.MaxEnergy - 1, Save.Energy);
		// The ten seconds past the due time are taken off the next refill, so
		// MyEnergyRefillTimeSec − 10 is left, give or take a second.
		Assert.InRange((Save.EnergyRefillTime - Main.GlobalTime).TotalSeconds, Save.MyEnergyRefillTimeSec - 11, Save.MyEnergyRefillTimeSec - 9);
		Assert.Contains("Slider_MyEnergy (UISlider, Renderer, SpriteText) \"28/29\"", Run("show \"UI_Main Panel\""));

		// an hour: never above the maximum; the timer gives way to the full mark
		Save.EnergyRefillTime = Main.GlobalTime.AddHours(-1);
		Run("frames 2");
		Assert.Equal(Save.MaxEnergy, Save.Energy);
		Assert.False(Shown("UI_Main Panel/Text_RefillEnergyRemainTime"));
		Assert.True(Shown("UI_Main Panel/Main_Top/Back_Time/eff_status_Energy_Full(Clone)"));
	}

	// The votes come back on their own ten-minute timer and stop it at ten; the audition-pass icon while a pass
	// from the audition prize runs; the sale icon in the sale hours.
	[Fact]
	public void VotesRefillOnTheirOwnTimerAndIconsFollowPassAndClock()
	{
		StartOnStreet();
		Save.Vote = 9;
		// Dropping below the maximum starts the timer at one refill time from now.
		Assert.Equal(Main.GlobalTime.AddSeconds(SaveData.VOTE_REFILL_TIME), Save.VoteRefillTime);
		Save.Vote = 5;
		// Due VOTE_REFILL_TIME + 100 seconds ago means one vote at the due time and one 600
		// seconds later, 100 seconds ago. That takes the votes from 5 to 7, with the next due in
		// 500 seconds.
		Save.VoteRefillTime = Main.GlobalTime.AddSeconds(-(SaveData.VOTE_REFILL_TIME + 100));
		Run("frames 1");
		Assert.Equal(7, Save.Vote);
		Assert.InRange((Save.VoteRefillTime - Main.GlobalTime).TotalSeconds, 499, 501);
		Save.VoteRefillTime = Main.GlobalTime.AddHours(-1);
		Run("frames 1");
		Assert.Equal(SaveData.VOTE_MAX_NUM, Save.Vote);
		// Full again, so the timer is stopped at DateTime.MaxValue.
		Assert.Equal(DateTime.MaxValue, Save.VoteRefillTime);

		// 13:00 falls outside the sale hours, while 16:00 below falls inside them.
		Main.GlobalTime = Main.GlobalTime.Date.AddHours(13);
		Run("frames 1");
		Assert.False(Bar.g_CareerRankIcon.active);
		Assert.False(Bar.g_ShopSaleIcon.active);
		CashItemData pass = null;
		Main.g_CashItemTable.LookupData(101, ref pass);
		// The duration is set on the table row itself, so the pass runs for seven days from now.
		pass.m_nDurationTimeDay = 7;
		Save.m_CareerSaveData.applyAuditionPass(pass);
		Main.GlobalTime = Main.GlobalTime.Date.AddHours(16);
		Run("frames 1");
		Assert.True(Bar.g_CareerRankIcon.active);
		Assert.True(Bar.g_ShopSaleIcon.active);
	}

	// Job 2: the quick menu and the icons take the player to each place through LoadTransition, with the bar's
	// Menu, Back and Exit for that place; Exit comes back to the street.
	[Fact]
	public void QuickMenuAndIconsTakeThePlayerToEachPlace()
	{
		StartOnStreet();
		Assert.True(Shown("UI_Main Panel/g_ButtonMenu"), StreetMain.menuState + " " + LoadTransition.IsLoad + Run("show \"UI_Main Panel\""));
		Assert.False(Shown("UI_Main Panel/g_ButtonExit"));
		// Each row holds the button, the scene it loads, and the menu name the bar must show.
		string[,] places =
		{
			{ "g_ButtonMenu_Career", "TOPTALENT_Scene7", "Career" }, { "g_ButtonMenu_Club", "TOPTALENT_Scene5", "Club" },
			{ "g_ButtonMenu_Salon", "TOPTALENT_Scene8", "Salon" },
		};
		for (int i = 0; i < places.GetLength(0); i++)
		{
			Run("tap \"UI_Main Panel/g_ButtonMenu\"", "tap \"UI_Main Panel/" + places[i, 0] + "\"", "frames 10");
			Assert.Equal(places[i, 1], Application.loadedLevelName);
			Assert.Equal(places[i, 2], StatusBarPanel.g_CurMenuScene.ToString());
			Assert.False(Shown("UI_Main Panel/g_ButtonMenu"));
			Assert.True(Shown("UI_Main Panel/g_ButtonExit"));
			Run("tap \"UI_Main Panel/g_ButtonExit\"", "frames 10");
			Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		}

		// Dress and Shop are panels of Scene4
		Run("tap \"UI_Main Panel/g_ButtonMenu\"", "tap \"UI_Main Panel/g_ButtonMenu_Dress\"", "frames 10");
		Assert.Equal("TOPTALENT_Scene4", Application.loadedLevelName);
		Assert.True(GameObject.Find("UI_DressRoom Panel").GetComponent<ViewDressRoom>().enabled);
		Run("tap \"UI_Main Panel/g_ButtonMenu_Shop\"", "frames 5");
		Assert.Equal("TOPTALENT_Scene4", Application.loadedLevelName);
		Assert.False(GameObject.Find("UI_DressRoom Panel").GetComponent<ViewDressRoom>().enabled);
		Assert.True(GameObject.Find("UI_ShopList Panel").GetComponent<ViewShopList>().enabled);
		Run("tap \"UI_Main Panel/g_ButtonExit\"", "frames 10");

		// the audition pages
		Run("call StatusBarPanel.GoQuickMenu Audition_Ranking", "frames 10");
		Assert.Equal("TOPTALENT_Scene9", Application.loadedLevelName);
		Run("tap \"UI_Main Panel/g_ButtonExit\"", "frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);

		// a touch on the energy icon: the cash shop on its energy page, with no Menu, Back or Exit
		Camera gui = GameObject.FindWithTag("GUICamera").GetComponent<Camera>();
		// The icon's world position is turned into screen coordinates through the GUI camera for
		// the touch.
		Input.ReleasePointer(gui.WorldToScreenPoint(GameObject.Find("UI_Main Panel/Main_Top/icon_Energy").transform.position));
		Run("frames 10");
		Assert.Equal("TOPTALENT_Scene6", Application.loadedLevelName);
		Assert.Equal(EnumList.CashItemShopType.ENERGY, Main.g_nCashReservedOpenpage);
		Assert.False(Shown("UI_Main Panel/g_ButtonExit") || Shown("UI_Main Panel/g_ButtonBack") || Shown("UI_Main Panel/g_ButtonMenu"));
	}

	// The guards: unpaid salon changes ask first (No undoes them and goes); an outfit unfit for the street keeps
	// the player in the dress room; the back key waits while a popup is open.
	[Fact]
	public void UnpaidSalonChangesUnfitOutfitsAndOpenPopupsHoldThePlayer()
	{
		StartOnStreet();
		// Tapping 102 changes the hair without paying, so Exit asks about the unpaid change before
		// leaving.
		Run("call StatusBarPanel.GoQuickMenu Salon", "frames 20", "tap 102", "frames 10", "tap \"UI_Main Panel/g_ButtonExit\"", "frames 5");
		Assert.Equal("TOPTALENT_Scene8", Application.loadedLevelName);
		Assert.Equal("POPUP_STR_REMAINITEM_YESNO", PopupTask.curTask.strIndex);
		Assert.True(SalonMain.g_nAllPayValue > 0);
		Run("tap UI_POPUP_Normal_Panel/Button_No", "frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		Assert.Equal(0u, SalonMain.g_nAllPayValue);
		// No undoes the change, and the hair is item 101 again.
		Assert.Equal(101, Save.m_nWearItemIndex[(int)EnumList.ItemGroup.Hair]);

		Run("call StatusBarPanel.GoQuickMenu Dress", "frames 10");
		// A copy of the worn items, so the outfit can be put back after the shoes are taken off.
		int[] worn = (int[])Main.g_MyCharacter.m_nCurItemIndex.Clone();
		Main.g_MyCharacter.UndressItem(EnumList.ItemGroup.Shoes);
		Run("tap \"UI_Main Panel/g_ButtonMenu_Career\"", "frames 5");
		Assert.Equal("TOPTALENT_Scene4", Application.loadedLevelName);
		Assert.Equal(EnumList.MenuDepth.Dress, StatusBarPanel.g_CurMenuScene);
		Assert.Equal("POPUP_STR_REQOUT_OK", PopupTask.curTask.strIndex);

		// The back key only closes the popup; the dress room stays.
		PressBackKey();
		Assert.False(PopupTask.g_IsPopupOpened);
		Assert.Equal("TOPTALENT_Scene4", Application.loadedLevelName);
		Run("tap \"UI_Main Panel/g_ButtonMenu_Dress\"");
		Main.g_MyCharacter.AllUndress();
		Main.g_MyCharacter.SetItemList(worn, -1, -1);
		// With the outfit back, the back key leaves the dress room for the street.
		PressBackKey();
		Run("frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
	}

	// Job 3: popups queue one after another; each kind lays out its key and its buttons do what the key says.
	[Fact]
	public void PopupsQueueAndEachKindLaysOutAndActs()
	{
		StartOnStreet();
		Run("call PopupTask.LoadPopup POPUP_STR_REQOUT_OK", "call PopupTask.LoadPopup POPUP_STR_NOTENOUGHENERGY_GOSTAY");
		// The second popup waits in the queue while the first is open.
		Assert.Single(PopupTask.arrPopupTaskList);
		Assert.Contains("Put on clothes and shoes", Run("show UI_POPUP_Normal_Panel/Text_Content"));
		Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 2");
		Assert.Empty(PopupTask.arrPopupTaskList);
		Assert.True(Shown("UI_POPUP_Normal_Panel/Button_Stay"));
		Run("tap UI_POPUP_Normal_Panel/Button_Go", "frames 10");
		Assert.Equal("TOPTALENT_Scene6", Application.loadedLevelName);
		Assert.Equal(EnumList.CashItemShopType.ENERGY, Main.g_nCashReservedOpenpage);

		Run("call PopupTask.LoadRewardPopup POPUP_STR_GIFTCOIN_OK Box COIN 300");
		string reward = Run("show UI_POPUP_Reward_Panel");
		Assert.Contains("Text_Reward_SubHead (SpriteText) \"Box\"", reward);
		Assert.Contains("Text_Reward_Value (SpriteText) \"300\"", reward);
		Assert.Contains("RewardTypeCoinObj", reward);
		Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 1");

		Run("call PopupTask.LoadRewardCareerResult Shoot 3 CASH 5");
		string career = Run("show UI_POPUP_Reward_Panel/PopupObjCareerResult");
		Assert.Contains("TEXT_RewardPay (SpriteText) \"5\"", career);
		Assert.Contains("icon_cost_cash", career);
		Assert.DoesNotContain("icon_cost_coin", career);
		Assert.Contains("TEXT_ResultMessage (SpriteText) \"You finished Shoot!\"", career);
		// three stars of five, each drawn in halves
		string stars = Run("show UI_POPUP_Reward_Panel/PopupObjCareerResult/Back_Star").Replace("\r", "");
		Assert.Equal(6, stars.Split("icon_ResultStar").Length - 1);
		// Five star slots, ending with Back_Star5.
		Assert.EndsWith("Back_Star5\n", stars);
		Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 1");

		// mission 4 pays an item: success, then the item shown
		Assert.True(PopupTask.LoadMissionSuccessPopup(4));
		// Mission 4 is already paid, so asking again opens nothing.
		Assert.False(PopupTask.LoadMissionSuccessPopup(4));
		Run("frames 2");
		Assert.Contains("Mission complete: ", Run("show UI_POPUP_Reward_Panel/Text_Content"));
		Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 2");
		Assert.Equal("RewardItem", PopupTask.curTask.strIndex);
		Assert.Contains("MissionItemName (UIButton, Renderer, SpriteText) \"" + Main.g_StringDataTable.GetItemName(7003) + "\"", Run("show UI_POPUP_Reward_Panel"));
		Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 1");

		// the item a mission pays, shown from its info button
		Run("call PopupTask.LoadMissionItemInfoPopup 4");
		Assert.Contains("7003(Clone)", Run("show UI_POPUP_Normal_Panel/MissionItemBack"));
		Assert.Contains("Clear the mission to get this item.", Run("show UI_POPUP_Normal_Panel/PopupObjGroupQuestItemInfo"));
		Run("tap UI_POPUP_Normal_Panel/Button_OK_QuestItem", "frames 1");
		Assert.False(PopupTask.g_IsPopupOpened);
	}

	// The in-app board: the review's reward read from its text, paid on Yes. The back key answers a popup as its
	// No, Stay or OK, an in-app board as its No; a key missing from the table closes at once and the next one shows.
	[Fact]
	public void InAppBoardPaysTheReviewAndTheBackKeyAnswersEachKind()
	{
		StartOnStreet();
		uint cash = Save.Cash;
		Run("call PopupTask.LoadPopup POPUP_STR_REVIEW_YESNO");
		Assert.Contains("TEXT_inAppMessage (SpriteText) \"Do you like the game? Write a review and get a gift!\"", Run("show UI_POPUP_Normal_Panel/PopupObjInapp"));
		Assert.Contains("browser opens", Logged(() => Run("tap UI_POPUP_Normal_Panel/PopupObjInapp/Button_InappYes")));
		// The reward of 10 is read from the review's text and paid only on Yes.
		Assert.Equal(cash + 10, Save.Cash);
		Assert.True(Save.g_bClickGoReviewPopupYes);
		Assert.False(PopupTask.g_IsPopupOpened);

		Save.m_MissionData.m_nTutorialCount = 5;
		Run("call PopupTask.LoadPopup POPUP_STR_TUTORIAL1_YESNO");
		PressBackKey();
		// The back key answers the tutorial question as No, and the tutorial count jumps to its
		// last step.
		Assert.Equal(TutorialGuide.m_TutorialStep.Length, Save.m_MissionData.m_nTutorialCount);

		Run("call PopupTask.LoadPopup POPUP_STR_NOTENOUGHCOIN_GOSTAY");
		PressBackKey();
		Assert.False(PopupTask.g_IsPopupOpened);
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);

		CashShopMain.g_CashItemWillBuyed = new CashItemData();
		Run("call PopupTask.LoadPopup POPUP_STR_BUYINAPP_YESNO Pack $1");
		PressBackKey();
		// As No on the buy board, the back key drops the pending purchase.
		Assert.Null(CashShopMain.g_CashItemWillBuyed);

		// The missing key closes at once, and the sound-off popup queued behind it shows.
		Run("call PopupTask.LoadPopup POPUP_STR_NO_SUCH_KEY", "call PopupTask.LoadPopup POPUP_STR_SOUNDOFF_OK", "frames 2");
		Assert.Equal("POPUP_STR_SOUNDOFF_OK", PopupTask.curTask.strIndex);
		Assert.True(PopupTask.g_IsPopupOpened);
		PressBackKey();
		Assert.False(PopupTask.g_IsPopupOpened);

		// the network board has no OK: the network closes it
		Run("call PopupTask.LoadPopup POPUP_STR_NETWORKUPDOWN_OK");
		Assert.False(Shown("UI_POPUP_Normal_Panel/Button_OK"));
		Assert.True(Shown("UI_POPUP_Normal_Panel/Net_Loading"));
		Run("call PopupTask.CloseNowNormalPopup", "frames 2");
		Assert.False(PopupTask.g_IsPopupOpened);
	}

	// Job 4: once a calendar day on the street, the panel pays the day of the streak; a missed day starts again,
	// and the eighth day is the first again.
	[Fact]
	public void DailyBonusPaysTheStreakDayOncePerDay()
	{
		StartOnStreet();
		uint coin = Save.Coin;
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date.AddDays(-1);
		// Last taken yesterday on day 1, so today is day 2, which pays 200.
		Save.m_nDailyRewardCount = 1;
		Run("frames 40");
		string panel = Run("show DeilyBonusPanel(Clone)");
		Assert.Contains("2dayValue (SpriteText) \"200\"", panel);
		Assert.Contains("TEXT_2day\n    2dayValue (SpriteText) \"200\"\n    icon_Reward_Check(Clone)", panel.Replace("\r", ""));
		Assert.Equal(2, Save.m_nDailyRewardCount);
		Assert.Equal(coin + 200, Save.Coin);
		Assert.Equal(Main.GlobalTime.Date, Save.m_DailyRewardRefillTime);
		Run("tap DeilyBonusPanel(Clone)/ButtonClose", "frames 40");
		Assert.False(Shown("DeilyBonusPanel(Clone)"));
		Assert.Equal(coin + 200, Save.Coin);

		// a day missed: day 1 again
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date.AddDays(-2);
		Run("frames 40", "tap DeilyBonusPanel(Clone)/ButtonClose");
		Assert.Equal(1, Save.m_nDailyRewardCount);
		Assert.Equal(coin + 300, Save.Coin);

		// after day 7, day 1; day 3 gives energy over the maximum
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date.AddDays(-1);
		// After day 7 the streak wraps to day 1.
		Save.m_nDailyRewardCount = 7;
		Run("frames 40", "tap DeilyBonusPanel(Clone)/ButtonClose");
		Assert.Equal(1, Save.m_nDailyRewardCount);
		Save.Energy = Save.MaxEnergy;
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date.AddDays(-1);
		Save.m_nDailyRewardCount = 2;
		Run("frames 40", "tap DeilyBonusPanel(Clone)/ButtonClose");
		// Day 3 adds 5 energy even from full.
		Assert.Equal(Save.MaxEnergy + 5, Save.Energy);
	}

	// The daily check runs on the street and in the cash shop only; closing the panel shows the cash shop's
	// running event (not in the tutorial), whose Go opens the sale page.
	[Fact]
	public void DailyBonusWaitsForItsPlacesThenTheEventNoticeLeadsToTheSale()
	{
		StartOnStreet();
		JSONObject ev = Save.m_EventSaveData.m_Json.GetField("CashShopEvent");
		ev.Clear();
		ev.Merge(new JSONObject("{\"eventId\":7,\"remainTime\":7200,\"info\":[{\"lang\":\"ENG\",\"notice\":\"[Big Sale]Half price!\"}]}"));
		// The event ends two hours from now, so it is running during the test.
		ev.AddField("dateEndOfEvent", Main.GlobalTime.AddHours(2).ToString());
		// The dress room is not one of the daily check's places.
		Run("call StatusBarPanel.GoQuickMenu Dress", "frames 10");
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date.AddDays(-1);
		Run("frames 40");
		Assert.False(Shown("DeilyBonusPanel(Clone)"));

		Run("call StatusBarPanel.GoQuickMenu CashShop", "frames 50");
		Assert.True(Shown("DeilyBonusPanel(Clone)"));
		Run("tap DeilyBonusPanel(Clone)/ButtonClose", "frames 2");
		Assert.Equal("POPUP_STR_SPECIALEVENT_GOSTAY", PopupTask.curTask.strIndex);
		Assert.Contains("Text_Head (SpriteText) \"Big Sale\"", Run("show UI_POPUP_Normal_Panel/Text_Head"));
		Assert.Contains("Half price!", Run("show UI_POPUP_Normal_Panel/Text_Content"));
		Run("tap UI_POPUP_Normal_Panel/Button_Go", "frames 5");
		Assert.Equal(EnumList.CashItemShopType.SALE, Main.g_nCashReservedOpenpage);

		// in the tutorial the notice waits
		Run("call StatusBarPanel.GoQuickMenu Street", "frames 10");
		// A tutorial count of 5 means the tutorial is under way, which holds the event notice
		// back.
		Save.m_MissionData.m_nTutorialCount = 5;
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date.AddDays(-1);
		Run("frames 40", "tap DeilyBonusPanel(Clone)/ButtonClose", "frames 2");
		Assert.False(PopupTask.g_IsPopupOpened);
	}

	// Job 5: the local pushes by key, through the code that sets and cancels them: energy full, mood, kiss,
	// self-development, comeback, the weekly hot items; none while the player turned pushes off.
	[Fact]
	public void LocalPushesAreSetAndCancelledByKey()
	{
		// Push 14000 is set during the game start.
		Assert.Contains("local push 14000 set", Logged(StartOnStreet));
		Save.Energy = Save.MaxEnergy;
		string log = Logged(() => Save.DecreaseEnergy(1));
		// due on the phone's clock when the energy is full again
		System.Text.RegularExpressions.Match push = System.Text.RegularExpressions.Regex.Match(log, "local push 10001 set for (.+): Top Talent / Your energy is full!");
		// The push is timed on DateTime.Now, not Main.GlobalTime, so the window around one refill
		// time is wide.
		Assert.InRange((DateTime.Parse(push.Groups[1].Value) - DateTime.Now).TotalSeconds, Save.MyEnergyRefillTimeSec - 120, Save.MyEnergyRefillTimeSec + 60);
		Assert.Contains("local push 10001 cancelled", Logged(() => Save.IncreaseEnergy(1)));

		Assert.Contains("local push 12002 set", Logged(() => Save.m_MyFriendData.m_nMoodValue = 50));
		Assert.Contains("local push 11002 set", Logged(() => PopupTask.RegistLocalPush("PUSH_COMSELFDEV", "Dance", "2", 600)));
		Assert.Contains("local push 12000 set", Logged(() => PopupTask.RegistLocalPush("PUSH_KISS", "", "", 5400)));
		Assert.Contains("local push 12000 cancelled", Logged(() => FriendInfoPopup.CancelKiss()));

		// With pushes off, spending energy sets no push. Pushes are turned back on for the rest of
		// the test.
		Save.g_bPushNoti = false;
		Assert.DoesNotContain("local push", Logged(() => Save.DecreaseEnergy(1)));
		Save.g_bPushNoti = true;

		// the weekly shop count moves on each Monday; the hot-items push is set once a day, not at every check
		DateTime monday = Main.GlobalTime.Date;
		while (monday.DayOfWeek != DayOfWeek.Monday) monday = monday.AddDays(-1);
		Main.GlobalTime = monday.AddDays(1).AddHours(10);
		Save.m_dateLastShopWeekCheck = monday;
		int count = Save.m_nShopWeekCount;
		Assert.Single(Logged(() => Run("frames 100")).Split('\n'), l => l.Contains("local push 0 set"));
		Assert.Equal(Main.GlobalTime.Date, Save.m_dateLastShopWeekCheck);
		Assert.Equal(count, Save.m_nShopWeekCount);

		// A week on, the count moves forward once and wraps past SHOP_WEEK_ROOF_MAX back to 1.
		Main.GlobalTime = monday.AddDays(7).AddHours(10);
		Run("frames 35");
		Assert.Equal(count % SaveData.SHOP_WEEK_ROOF_MAX + 1, Save.m_nShopWeekCount);
	}

	// The Player's add, as the editor adds a script: SliderResizeWithInerText on a slider with its text sizes the
	// slider to the text; a missing object is refused.
	[Fact]
	public void AddedSliderResizeSizesTheSliderToItsText()
	{
		StartOnStreet();
		Run("add \"UI_Main Panel/Slider_MyEnergy\" SliderResizeWithInerText", "frames 2");
		Assert.Empty(PlayerLoop.Exceptions);
		GameObject slider = GameObject.Find("UI_Main Panel/Slider_MyEnergy");
		Assert.True(slider.GetComponent<SpriteText>().TotalWidth > 0);
		// The slider is 36 wider than its text.
		Assert.Equal(slider.GetComponent<SpriteText>().TotalWidth + 36f, slider.GetComponent<UISlider>().width);
		Assert.Contains("error: no active object 'NoSuchObject'", Run("add NoSuchObject ScrollUV"));
	}
}
