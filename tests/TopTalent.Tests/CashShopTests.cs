using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The cash shop (TOPTALENT_Scene6): its tabs, buying with cash, timed items, the in-app purchase through the
// billing plug-in, and the server's sale event; driven as the Player drives it, behind the licence check.
public class CashShopTests
{
	static SaveData Save { get { return Main.MySaveData; } }

	// The game start behind the check: guest sign-in (which loads the saves), the body of the game start, a new
	// character in the starter top, bottoms and shoes, the street; no tutorial.
	// The daily bonus is taken unless the test wants it.
	static void StartOnStreet(string market = null, string dataDir = null, int serverPort = 0, bool dailyBonusDue = false)
	{
		// Null removes the variable, so a market left by an earlier test in this process does not
		// carry over.
		Environment.SetEnvironmentVariable("TOPTALENT_MARKET", market);
		GameTry.Boot(true, dataDir);
		if (serverPort != 0)
			Environment.SetEnvironmentVariable("TOPTALENT_SERVER", "127.0.0.1:" + serverPort);
		// Static state outlives a test, so a board queued or left open by an earlier one would be
		// the first Popup() seen here.
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		// a new start of the program: no scene change under way, no status bar, no purchase and no plug-in yet
		LoadTransition.IsLoad = LoadTransition.loadStatusBar = false;
		StreetMain.m_IsFirstRun = true;
		CashShopMain.g_CashItemWillBuyed = null;
		ModulePlugin.g_InApp = null;
		GameTry.Launch();
		GameTry.Run("call LauncherMain.DoGuestLogin", "frames 20",
			"call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData",
			"call Main.MySaveData.GetGrade0Items", "call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter");
		// the first mission's intro was seen (its board, opened on the street, would hold the connect board back)
		Save.m_MissionData.SetNewCheck(1);
		// Setting the refill time to today's date marks today's bonus as taken; with dailyBonusDue
		// it stays due and the bonus panel opens on the street.
		if (!dailyBonusDue)
			Save.m_DailyRewardRefillTime = Main.GlobalTime.Date;
		GameTry.Run("call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false",
			"tap g_Button_Next", "tap UI_POPUP_Normal_Panel/Button_Yes", "tap 2001", "tap 4001", "tap 5001",
			"tap g_Button_Exit", "tap UI_POPUP_Normal_Panel/Button_OK");
		GameTry.Run("call Main.g_MissionCheck.EndTutorial");
		BackOnStreet();
		// Only checked without the bonus, whose panel would be the open board.
		if (!dailyBonusDue)
			Assert.Null(Popup());
	}

	// Runs frames until the requests to the server (the street's connect and what follows it) are answered and
	// the connect board is closed.
	static void WaitForServer()
	{
		// At most 200 rounds of 10 ms. The sleep gives the server's answer time to arrive, which
		// frames alone may outrun. Only the connect step is asserted afterwards.
		for (int i = 0; i < 200 && (NetworkMain.m_bConnectStep || NetworkMain.g_nNetState != NetworkMain.NetState.NULL || PopupTask.g_bReservedToClose); i++)
		{
			Thread.Sleep(10);
			GameTry.Run("frames 1");
		}
		Assert.False(NetworkMain.m_bConnectStep);
	}

	// The status bar's icon (ButtonCash, ButtonCoin, ButtonEnergy) takes the player to the shop; its plug-in settles.
	static void OpenShop(string icon)
	{
		// "send" passes the icon's name to the status bar panel; the 20 frames let the scene
		// change begin before the wait.
		GameTry.Run("send \"UI_Main Panel\" " + icon, "frames 20");
		WaitForServer();
		GameTry.Run("frames 2");
		Assert.Equal("TOPTALENT_Scene6", Application.loadedLevelName);
		Assert.Equal(ModulePlugin.InappState.Done, ModulePlugin.g_InAppState);
	}

	// The street loaded (after Close, the back key or the character creation) and the server answered.
	static void BackOnStreet()
	{
		for (int i = 0; i < 50 && (LoadTransition.IsLoad || Application.loadedLevelName != "TOPTALENT_Scene3"); i++) GameTry.Run("frames 1");
		WaitForServer();
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
	}

	static string Show(string path) { return GameTry.Run("show \"" + path + "\""); }
	/// <summary>
	/// Any output other than this error counts as shown, including other errors.
	/// </summary>
	static bool Shown(string path) { return !Show(path).Contains("error: no active object"); }
	/// <summary>
	/// Null whenever no board is open, whatever curTask still holds.
	/// </summary>
	static string Popup() { return PopupTask.g_IsPopupOpened ? PopupTask.curTask.strIndex : null; }
	/// <summary>
	/// GameObject.Find returns null for an inactive tab, so this throws rather than answering
	/// false.
	/// </summary>
	static bool TabSelected(string tab) { return GameObject.Find(tab).GetComponent<UIRadioBtn>().Value; }
	static bool PassIcon() { return GameObject.Find("UI_Main Panel").GetComponent<StatusBarPanel>().g_CareerRankIcon.active; }

	// Taps the item's buy button; a buy board, when one opens, is answered Yes.
	static void Buy(int index)
	{
		GameTry.Run("tap " + index + "/BTN_Buy", "frames 2");
		// Only the two buy boards are answered; any other board is left open for the test to
		// check.
		if (Popup() == "POPUP_STR_BUYCASHITEM_YESNO" || Popup() == "POPUP_STR_BUYCOINITEM_YESNO")
			GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes", "frames 2");
	}

	// Job 1: each tab lists its rows of Cashitem_table with name, amount, price, description, icon and marks;
	// the radio button of the open tab is selected.
	[Fact]
	public void TabsListTheirItemsWithPricesIconsAndMarks()
	{
		StartOnStreet();
		OpenShop("ButtonCoin");
		Assert.True(TabSelected("BTN_ATM"));
		string coins = Show("ObjScrollList/ItemSlot/22");
		Assert.Contains("TEXT_itemName (SpriteText) \"Coin Pack S\"", coins);
		Assert.Contains("TEXT_type (SpriteText) \"3200\"", coins);
		Assert.Contains("Text_PayValue (SpriteText) \"0.99$\"", coins);
		Assert.Contains("TEXT_Description (SpriteText) \"Coins for your shopping.\"", coins);
		// The icon's clone is named after the item's row index.
		Assert.Contains("22(Clone)", coins);
		Assert.True(Shown("24/ObjMarkHot(Clone)"));
		foreach (int pack in new[] { 21, 23, 25, 26, 27, 28, 29, 30, 31, 32, 49 })
			Assert.True(Shown(pack + "/BTN_Buy"), "pack " + pack);
		Assert.Contains("Label (SpriteText) \"Upgrade\"", Show("BTN_Upgrade"));

		GameTry.Run("tap BTN_Upgrade", "frames 1");
		Assert.True(TabSelected("BTN_Upgrade"));
		Assert.False(Shown("22"));
		string closet = Show("40");
		Assert.Contains("TEXT_itemName (SpriteText) \"Closet +10\"", closet);
		Assert.Contains("CostValue (SpriteText) \"20\"", closet);
		Assert.Contains("ObjMarkCash(Clone)", closet);
		Assert.Contains("TEXT_type (SpriteText) \"+10\"", Show("41"));

		GameTry.Run("tap BTN_Energy", "frames 1");
		Assert.Contains("TEXT_type (SpriteText) \"-60\"", Show("46"));
		GameTry.Run("tap BTN_Bonus", "frames 1");
		Assert.Contains("BonusValue (SpriteText) \"+5000\"", Show("50"));
		Assert.True(Shown("50/ObjMarkBonus(Clone)"));
		GameTry.Run("tap BTN_Sale", "frames 1");
		Assert.True(Shown("51/ObjMarkSale(Clone)"));
		GameTry.Run("tap BTN_Ticket", "frames 1");
		foreach (int ticket in new[] { 52, 53, 101 })
			Assert.True(Shown(ticket + "/BTN_Buy"), "ticket " + ticket);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 1: the status-bar icons and the not-enough boards open the tab they name; Close and the back key go
	// back to the street, and end the store.
	[Fact]
	public void IconsAndBoardsOpenTheirTabAndCloseOrBackLeaves()
	{
		StartOnStreet();
		OpenShop("ButtonEnergy");
		Assert.True(TabSelected("BTN_Energy"));
		Assert.True(Shown("45"));
		GameTry.Run("tap BTN_Close");
		BackOnStreet();
		Assert.Equal(ModulePlugin.InappState.NULL, ModulePlugin.g_InAppState);

		OpenShop("ButtonCash");
		Assert.True(TabSelected("BTN_ATM"));
		Assert.Equal(1f, GameObject.Find("ObjScrollList").GetComponent<UIScrollList>().ScrollPosition);
		// A released Escape is the back key.
		Input.ReleaseKey(KeyCode.Escape);
		BackOnStreet();

		string[,] boards = { { "POPUP_STR_NOTENOUGHCLOSET_GOSTAY", "BTN_Upgrade", "40" }, { "POPUP_STR_LOVESHACKLE_GOSTAY", "BTN_Ticket", "53" },
			{ "POPUP_STR_NOTENOUGHENERGY_GOSTAY", "BTN_Energy", "45" } };
		for (int i = 0; i < boards.GetLength(0); i++)
		{
			PopupTask.LoadPopup(boards[i, 0], "10");
			Assert.Equal(boards[i, 0], Popup());
			GameTry.Run("frames 2", "tap UI_POPUP_Normal_Panel/Button_Go", "frames 20");
			Assert.Equal("TOPTALENT_Scene6", Application.loadedLevelName);
			Assert.True(TabSelected(boards[i, 1]), boards[i, 0]);
			Assert.True(Shown(boards[i, 2] + "/BTN_Buy"), boards[i, 0]);
			GameTry.Run("tap BTN_Close");
			BackOnStreet();
		}
	}

	// Job 2: items bought with cash take effect, are saved (a new load of the save has them) and shown: closet,
	// maximum energy (the bag carried), energy, refill time, coins with their bonus, the love meter reset, the
	// anti-break-up and the audition pass; items kept once show their check and their time left.
	[Fact]
	public void BuyingWithCashTakesEffectIsSavedAndShown()
	{
		StartOnStreet();
		Save.IncomeCash(500, false);
		// Item 52 resets the love meter and needs a friend, so one is started with five hearts.
		Save.m_MyFriendData.FlirtStart(EnumList.Gender.Boy, 1, 1, 1);
		Save.m_MyFriendData.IncreaseLovely(5);
		uint coin = Save.Coin;
		ushort energy = Save.Energy, maxEnergy = Save.MaxEnergy, closet = Save.MaxClosetSize, refill = Save.MyEnergyRefillTimeSec;
		OpenShop("ButtonCash");

		GameTry.Run("tap BTN_Upgrade", "frames 1");
		Buy(40);
		GameTry.Run("tap BTN_Energy", "frames 1");
		Buy(42);
		Buy(45);
		Buy(46);
		GameTry.Run("tap BTN_Bonus", "frames 1");
		Buy(50);
		GameTry.Run("tap BTN_Ticket", "frames 1");
		Buy(52);
		Buy(53);
		// Logged gives what was logged while its commands ran; this buy of 101 must log this line.
		Assert.Contains("Top Talent / Newbie Pass has run out.", GameTry.Logged("tap 101/BTN_Buy", "frames 2", "tap UI_POPUP_Normal_Panel/Button_Yes", "frames 2"));

		// Prices in buy order: 40 costs 20, 42 costs 20, 45 costs 5, 46 costs 25, 50 costs 50, 52
		// costs 10, 53 costs 10 and 101 costs 30. That makes 500 - 170 = 330.
		Assert.Equal(500u - 20 - 20 - 5 - 25 - 50 - 10 - 10 - 30, Save.Cash);
		// Item 50's coins, with the +5000 bonus shown on its row included in the 25000.
		Assert.Equal(coin + 25000, Save.Coin);
		Assert.Equal(closet + 10, Save.MaxClosetSize);
		Assert.Equal(maxEnergy + 5, Save.MaxEnergy);
		// The bag carried becomes the item bought, 42.
		Assert.Equal(42, Save.MovingType);
		Assert.Equal(energy + 10, Save.Energy);
		// Item 46's "-60" shortens the refill by 60 seconds.
		Assert.Equal(refill - 60, Save.MyEnergyRefillTimeSec);
		Assert.Equal(0, Save.m_MyFriendData.m_nLovelyValue);
		Assert.True(Save.m_ItemList.HasSameTypeDulationUnStackCashItem(EnumList.CashItemType.ANTIBREAKUP));
		Assert.True(Save.m_ItemList.HasSameTypeDulationUnStackCashItem(EnumList.CashItemType.AUDITIONPASS));
		Assert.Contains("TEXT_TimeValue (SpriteText) \"7Days\"", Show("53"));
		Assert.True(Shown("101/ObjCashItemPayedCheck(Clone)"));
		// Item 52 is spent on the buy, so it has no kept check, unlike 101.
		Assert.False(Shown("52/ObjCashItemPayedCheck(Clone)"));
		GameTry.Run("tap BTN_Energy", "frames 2");
		Assert.Contains("TEXT_TimeValue (SpriteText) \"Once\"", Show("42"));
		string bar = Show("UI_Main Panel");
		Assert.Contains("Text_MyCashObj (SpriteText) \"" + Save.Cash + "\"", bar);
		Assert.Contains("Text_MyCoinObj (SpriteText) \"" + Save.Coin + "\"", bar);
		Assert.True(PassIcon());

		uint cash = Save.Cash;
		// Reads the save again; what follows holds only if the buys were written out.
		Save.Load();
		Assert.Equal(cash, Save.Cash);
		Assert.Equal(closet + 10, Save.MaxClosetSize);
		Assert.Equal(maxEnergy + 5, Save.MaxEnergy);
		Assert.Equal(-60, Save.EnergyRefillTimeAdd);
		Assert.True(Save.m_ItemList.HasUnStackCashItem(53));
		Assert.True(Save.m_ItemList.HasUnStackCashItem(101));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 2: short of cash, the buy charges and grants nothing and opens its board, whose Go shows the ATM tab.
	[Fact]
	public void NotEnoughCashOpensItsBoardAndGrantsNothing()
	{
		StartOnStreet();
		OpenShop("ButtonEnergy");
		ushort maxEnergy = Save.MaxEnergy;
		// Item 43 costs 40, more than the new save holds.
		Buy(43);
		Assert.Equal("POPUP_STR_NOTENOUGHCASH_GOSTAY", Popup());
		Assert.Contains("You need 40 cash", Show("UI_POPUP_Normal_Panel/Text_Content"));
		Assert.Equal(maxEnergy, Save.MaxEnergy);
		Assert.False(Save.m_ItemList.HasUnStackCashItem(43));
		Assert.Null(CashShopMain.g_CashItemWillBuyed);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Go", "frames 3");
		Assert.True(TabSelected("BTN_ATM"));
		Assert.True(Shown("28/BTN_Buy"));
	}

	// The rules before a buy: an item kept once is not sold again, a second timed item of a running kind is
	// refused, friend items need a friend; No forgets the item chosen, so the next choice opens its board.
	[Fact]
	public void BuyRulesRefuseRepeatsAndFriendItemsWithoutAFriend()
	{
		StartOnStreet();
		Save.IncomeCash(100, false);
		OpenShop("ButtonCash");
		GameTry.Run("tap BTN_Ticket", "frames 1");
		// Without a friend the love reset is refused with its board.
		Buy(52);
		Assert.Equal("POPUP_STR_NEWHEATRT_OK", Popup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 1");
		Buy(53);
		Assert.Equal("POPUP_STR_WARNINGLOVESHACKLE_OK", Popup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 1");
		Assert.Equal(100u, Save.Cash);

		// No must clear the chosen item, or the next tap would buy without asking.
		GameTry.Run("tap BTN_Upgrade", "frames 1", "tap 41/BTN_Buy", "frames 2", "tap UI_POPUP_Normal_Panel/Button_No", "frames 1");
		Assert.Null(CashShopMain.g_CashItemWillBuyed);
		// Item 41 costs 30: 100 - 30 = 70.
		Buy(41);
		Assert.Equal(70u, Save.Cash);
		// Item 41 is kept once: a second tap opens no board and charges nothing.
		Buy(41);
		Assert.Null(Popup());
		Assert.Equal(70u, Save.Cash);

		// another pass while the audition prize's pass runs: the board says so, nothing is charged
		CashItemData prizePass = null;
		Main.g_CashItemTable.LookupData(102, ref prizePass);
		// The prize pass is added directly, without a buy, as the audition would add it.
		Save.m_ItemList.AddUnStackCashItem(prizePass);
		GameTry.Run("tap BTN_Ticket", "frames 1");
		Buy(101);
		Assert.Equal("POPUP_STR_CASHDURATION_OK", Popup());
		Assert.Equal(70u, Save.Cash);
	}

	// Job 3: at their end the timed items give back what they gave (coin bonus, refill time), the accessory mania
	// says so on its board, the status bar drops the pass icon and the shop sells them again.
	[Fact]
	public void TimedItemsRunOutWithTheirBoard()
	{
		StartOnStreet();
		Save.IncomeCash(200, false);
		OpenShop("ButtonCash");
		GameTry.Run("tap BTN_Upgrade", "frames 1");
		Buy(41);
		Buy(44);
		GameTry.Run("tap BTN_Energy", "frames 1");
		Buy(46);
		GameTry.Run("tap BTN_Ticket", "frames 1");
		Buy(101);
		// Item 44 adds 10 to the coins earned, and item 46 takes 60 seconds off the refill.
		Assert.Equal(10, Save.AdditionEarnCoin);
		Assert.Equal(-60, Save.EnergyRefillTimeAdd);
		Assert.True(PassIcon());

		// Seven days and a minute pass the end of every seven-day item bought above. Today's bonus
		// is marked taken again, so its panel does not cover the warning board.
		Main.GlobalTime = Main.GlobalTime.AddDays(7).AddMinutes(1);
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date;
		GameTry.Run("frames 5");
		Assert.Equal(0, Save.AdditionEarnCoin);
		Assert.Equal(0, Save.EnergyRefillTimeAdd);
		Assert.Empty(Save.m_ItemList.dic_ExpireCashItemsDate);
		Assert.Equal("POPUP_STR_WARNINGACCESSORYMANIA_OK", Popup());
		Assert.False(PassIcon());
		Assert.False(Shown("101/ObjCashItemPayedCheck(Clone)"));
		Save.Load();
		Assert.False(Save.m_ItemList.HasUnStackCashItem(41));
		Assert.Equal(0, Save.AdditionEarnCoin);
	}

	// Job 4: the store is chosen (Google), started and asked for unfinished purchases through the plug-in; the
	// billing stand-in answers unpaid, so the payment-failed board opens and nothing is granted. In Korean the
	// in-app board asks first, and its Yes buys.
	[Fact]
	public void UnpaidPurchaseShowsPaymentFailedAndGrantsNothing()
	{
		StartOnStreet();
		string log = GameTry.Logged("send \"UI_Main Panel\" ButtonCash", "frames 20");
		// The store type chosen when no market is set.
		Assert.Equal(1, ModulePlugin.g_InAppType);
		Assert.NotNull(ModulePlugin.g_InApp);
		Assert.Contains("NO_ITEM_TO_RESTORE", log);
		uint cash = Save.Cash;
		log = GameTry.Logged("tap 28/BTN_Buy", "frames 3");
		// The result, then the pack's product id as sent to the store.
		Assert.Contains("PAYMENT_NOT_COMPLETED|com.galrarex.dreamgirl.normal.freefull.google.global.android.common.cash1", log);
		Assert.Equal("POPUP_STR_PAYMENTFAIL_OK", Popup());
		Assert.Equal(cash, Save.Cash);
		Assert.Null(CashShopMain.g_CashItemWillBuyed);

		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 1");
		Save.m_LangCode = EnumList.LangCode.KOREAN;
		// In Korean the in-app board asks before the store is called.
		GameTry.Run("tap 22/BTN_Buy", "frames 1");
		Assert.Equal("POPUP_STR_BUYINAPP_YESNO", Popup());
		log = GameTry.Logged("tap Button_InappYes", "frames 3");
		Assert.Contains("PAYMENT_NOT_COMPLETED", log);
		Assert.Equal("POPUP_STR_PAYMENTFAIL_OK", Popup());
		Assert.Equal(cash, Save.Cash);
	}

	// Job 4: the one purchase a test makes paid is granted by OnBuyDone once; the store is told it is finished,
	// so the next visit restores nothing.
	[Fact]
	public void PaidPurchaseIsGrantedOnce()
	{
		StartOnStreet();
		OpenShop("ButtonCash");
		uint cash = Save.Cash;
		// Only the next purchase succeeds: the second tap of 28 fails again.
		DRATADEXInAppPluginInterface.SucceedNextPurchaseForTest();
		GameTry.Run("tap 28/BTN_Buy", "frames 3");
		// Pack 28 grants 160 cash.
		Assert.Equal(cash + 160, Save.Cash);
		Assert.Null(Popup());
		GameTry.Run("tap BTN_Close");
		BackOnStreet();
		string log = GameTry.Logged("send \"UI_Main Panel\" ButtonCash", "frames 20");
		Assert.Contains("NO_ITEM_TO_RESTORE", log);
		Assert.Equal(cash + 160, Save.Cash);
		GameTry.Run("tap 28/BTN_Buy", "frames 3");
		Assert.Equal("POPUP_STR_PAYMENTFAIL_OK", Popup());
		Assert.Equal(cash + 160, Save.Cash);
	}

	// Job 4, restore: a cash pack paid on T store while the game went away before it heard of it is granted once
	// by the restore at the next start's shop visit.
	[Fact]
	public void PaidPurchaseTheGameMissedIsRestoredAtTheNextStart()
	{
		string data = GameTry.NewFolder("data");
		try
		{
			StartOnStreet("TStore", data);
			OpenShop("ButtonCash");
			Assert.False(Shown("27"));                                 // not offered on T store
			// the 420-cash pack is chosen and bought; the program ends before the store's answer arrives, and the
			// next start finds the save and the store's record
			uint cash = Save.Cash;
			// The choice is written where the shop's tap would put it. The restart follows before
			// any frame runs, so the store's answer is never heard by this start.
			Main.g_CashItemTable.LookupData(29, ref CashShopMain.g_CashItemWillBuyed);
			DRATADEXInAppPluginInterface.SucceedNextPurchaseForTest();
			ModulePlugin.BuyInappSelectItem();
			StartOnStreet("TStore", data);
			// The start alone grants nothing; the restore runs at the shop visit.
			Assert.Equal(cash, Save.Cash);
			OpenShop("ButtonCash");
			Assert.Equal(cash + 420, Save.Cash);
			Assert.Empty(PlayerLoop.Exceptions);
			GameTry.Run("tap BTN_Close");
			BackOnStreet();
			OpenShop("ButtonCash");
			Assert.Equal(cash + 420, Save.Cash);
		}
		finally
		{
			// Cleared even when an assert fails, so later tests see the default store.
			Environment.SetEnvironmentVariable("TOPTALENT_MARKET", null);
		}
	}

	// A server of our own whose clock stands in the weekend sale of its shop_event.json (Friday to Sunday, UTC).
	static int s_nSalePort;
	static int SaleServer()
	{
		// One sale server per process, shared by every test that asks.
		if (s_nSalePort != 0) return s_nSalePort;
		GameTry.StartServer();
		// Days to the next Saturday: (6 - day + 7) % 7. A Wednesday (3) gives 3, and a Saturday
		// gives 0, the same day; then noon is added.
		DateTime saturdayNoon = GameTry.ServerTime.Date.AddDays(((int)DayOfWeek.Saturday - (int)GameTry.ServerTime.DayOfWeek + 7) % 7).AddHours(12);
		s_nSalePort = GameTry.NewServer(GameTry.NewFolder("sale-server"), saturdayNoon);
		return s_nSalePort;
	}

	// Job 5: on the street the game connects, the gift and prize answers lead to shop_event_notice.php and then
	// shop_event_item.php; closing the daily bonus shows the notice, whose Go opens the Sale tab with the event's
	// rows at their event prices and the time left on the tab. When the event ends the rows go back.
	[Fact]
	public void ShopEventFillsTheSaleTabAndTheNotice()
	{
		StartOnStreet(serverPort: SaleServer(), dailyBonusDue: true);
		// The game's clock follows the server's.
		Assert.Equal(DayOfWeek.Saturday, Main.GlobalTime.ToUniversalTime().DayOfWeek);
		// The bonus panel comes only after the server's answers, up to 40 × 5 frames.
		for (int i = 0; i < 40 && !Shown("DeilyBonusPanel(Clone)"); i++) GameTry.Run("frames 5");
		JSONObject shopEvent = Save.m_EventSaveData.m_Json.GetField("CashShopEvent");
		Assert.NotNull(shopEvent.GetField("itemList"));
		Assert.Equal(3, shopEvent.GetField("itemList").list.Count);
		GameTry.Run("tap DeilyBonusPanel(Clone)/ButtonClose", "frames 2");
		Assert.Equal("POPUP_STR_SPECIALEVENT_GOSTAY", Popup());
		Assert.Contains("Weekend Special Sale", Show("UI_POPUP_Normal_Panel/Text_Head"));
		Assert.Contains("Bonus packs and discounts", Show("UI_POPUP_Normal_Panel/Text_Content"));

		Save.IncomeCash(50, false);
		uint cash = Save.Cash;
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Go", "frames 20");
		Assert.True(TabSelected("BTN_Sale"));
		// During the event pack 22 carries a +640 bonus and item 42 costs 14 instead of 20.
		Assert.Contains("BonusValue (SpriteText) \"+640\"", Show("22"));
		Assert.True(Shown("28/ObjMarkBonus(Clone)"));
		Assert.Contains("CostValue (SpriteText) \"14\"", Show("42"));
		Assert.True(Shown("42/ObjMarkSale(Clone)"));
		Assert.True(Shown("ScriptObject_Scene6/ObjMarkEventIng"));
		// Time left such as "05H30M(1D)".
		Assert.Matches("^\\d\\dH\\d\\dM\\(\\dD\\)$", GameObject.Find("BTN_Sale/Label").GetComponent<SpriteText>().Text);
		Buy(42);
		Assert.Equal(cash - 14, Save.Cash);

		// The end is read from the event data the game saved; one minute past it ends the event.
		Main.GlobalTime = DateTime.Parse(shopEvent.GetField("dateEndOfEvent").str).AddMinutes(1);
		GameTry.Run("frames 3");
		Assert.False(Shown("22"));
		Assert.False(Shown("ScriptObject_Scene6/ObjMarkEventIng"));
		GameTry.Run("tap BTN_ATM", "frames 1");
		Assert.DoesNotContain("+640", Show("22"));
	}
}
