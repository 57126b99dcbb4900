using System;
using System.IO;
using TopTalentPlayer;
using UnityEngine;
using Xunit;

// The game these tests share, started once: behind the licence check, the launcher's steps, its save load, the
// game start's body and the character creation in the starter club dress and shoes, then the street. Missions
// and the tutorial are done, so no board of another job comes up in between.
public class ClubGame
{
	/// <summary>
	/// xUnit builds this fixture once for all of ClubTests, so every test shares this game and its
	/// static state.
	/// </summary>
	public ClubGame()
	{
		GameTry.Boot(true);
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		LoadTransition.IsLoad = LoadTransition.loadStatusBar = false;
		Main.g_MyCharacter = null;
		GameTry.Launch();
		GameTry.Run("call Main.MySaveData.Load", "call Main.MySaveData.LoadUserXMLData", "call Main.MySaveData.GetGrade0Items");
		// All missions are cleared and the tutorial is ended before the creation, so none of their
		// boards opens during the tests.
		foreach (uint mission in Main.g_MissionCheck.m_Table.Keys)
			Main.MySaveData.m_MissionData.SetClear(mission);
		Main.g_MissionCheck.EndTutorial();
		GameTry.Run("call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter", "call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false",
			"tap g_Button_Next", "tap UI_POPUP_Normal_Panel/Button_Yes", "tap 1001", "tap 5001", "tap g_Button_Exit",
			"tap UI_POPUP_Normal_Panel/Button_OK");
		ClubTests.WaitFor("TOPTALENT_Scene3");
	}
}

// Clubs, flirting, the boyfriend on the street, gifts, dates and the break-up.
public class ClubTests : IClassFixture<ClubGame>
{
	static SaveData Save { get { return Main.MySaveData; } }
	static CMyFriendData Friend { get { return Main.MySaveData.m_MyFriendData; } }

	// Each test begins on the street in the starter club dress and shoes (8 + 3 club style points), with no
	// money, no open board, today's daily bonus taken, and the friend given (none when dataIndex is 0).
	static void OnStreet(uint dataIndex = 0, ushort love = 0, ushort mood = 100)
	{
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		// Panel flags are static and would survive a previous test's open panel.
		FriendInfoPopup.IsPopup = FriendInfoPopup.IsSubPopup = false;
		ClubFlirtPopup.IsOpened = ClubFlirtDrinkSelectPopup.IsOpened = false;
		StreetMain.ReopenFriendInfoPopup = false;
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date;
		Save.Coin = Save.Cash = 0;
		// Zeroed so a test can count the friends made in it alone.
		Save.m_MissionData.m_nMakeFriendCount = 0;
		// The starter dress and shoes give 8 + 3 club style points. Taking the dress off leaves 3,
		// below club 1's 5 and date 0's 6.
		Wear(1001);
		Wear(5001);
		// Ends any friend left by an earlier test before the requested one is started.
		Friend.FlirtEnd();
		if (dataIndex != 0)
		{
			Friend.FlirtStart(EnumList.Gender.Boy, dataIndex, 1, 1);
			Friend.m_nLovelyValue = love;
			Friend.m_nMoodValue = mood;
		}
		Save.LoadUserXMLData();
		// Written out so that a Save.Load in a test starts from this state.
		Save.SaveNormal();
		StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.Street;
		GameTry.Run("load TOPTALENT_Scene3");
		WaitFor("TOPTALENT_Scene3");
	}

	static void Wear(int item)
	{
		ItemData data = null;
		Main.g_ItemDataTable.LookupData(item, ref data);
		Main.g_MyCharacter.ChangeItem(data);
	}

	static void EnterClub1()
	{
		StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Club);
		WaitFor("TOPTALENT_Scene5");
		GameTry.Run("tap \"Slot1/m_ObjClubSlots[0](Clone)\"");
		WaitFor("TOPTALENT_Scene5_Club1");
	}

	// Runs frames until the scene (or, with prefix, one whose name begins so) is loaded and its transition over.
	public static void WaitFor(string scene, bool prefix = false)
	{
		// The prefix form matches date scenes whose names go on past the given text.
		Func<bool> there = () => prefix ? Application.loadedLevelName.StartsWith(scene) : Application.loadedLevelName == scene;
		for (int i = 0; i < 100 && (!there() || LoadTransition.IsLoad); i++)
			Commands.RunFrames(1);
		Assert.True(there(), Application.loadedLevelName);
		// Two more frames after the load, so the new scene's start has run.
		Commands.RunFrames(2);
	}

	// An active object by name or path, without making a missing one as GameObject.Find does for a scene.
	static GameObject Active(string path)
	{
		string[] parts = path.Split('/');
		foreach (GameObject root in PlayerLoop.Roots())
			foreach (Transform t in root.GetComponentsInChildren<Transform>(false))
			{
				Transform at = t;
				bool match = true;
				// Matches the path against the object and its parents from the last part up, so a
				// path may start at any depth. A path with more parts than ancestors fails at the
				// null parent. The first active match in root order wins.
				for (int i = parts.Length - 1; i >= 0 && match; i--, at = at?.parent)
					match = at != null && at.name == parts[i];
				if (match && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
		return null;
	}

	static string Text(string path) { return Active(path).GetComponent<SpriteText>().Text; }

	static string OpenPopup() { return PopupTask.g_IsPopupOpened ? PopupTask.curTask.strIndex : null; }

	// A finger on the object, seen through the camera.
	static void Touch(GameObject target, Camera camera)
	{
		Input.PressPointer(camera.WorldToScreenPoint(target.transform.position));
		Commands.RunFrames(3);
	}

	static ClubMain Club { get { return Active("ScriptObject_Club").GetComponent<ClubMain>(); } }

	// Taps the NPC on the club's point and opens the drink menu; returns his level from the flirt panel.
	static uint OpenDrinks(int point)
	{
		Touch(Club.ObjNPCPoints[point], Club.CharacterCamera);
		uint level = uint.Parse(Text("Mate_FlirtPanel(Clone)/TextNPCLevel"));
		GameTry.Run("tap Mate_FlirtPanel(Clone)/ButtonFlirt");
		return level;
	}

	static void OpenFriendPanel()
	{
		Touch(Active("CharacterMyBoyPoint"), GameObject.FindWithTag("MainCamera").GetComponent<Camera>());
		Assert.NotNull(Active("ScriptObjectFriendPanel"));
	}

	// What the game printed while the action ran (the Android side reports pushes there).
	static string Printed(Action action)
	{
		TextWriter before = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { action(); }
		finally { Console.SetOut(before); }
		return printed.ToString();
	}

	static void NoClubFaults()
	{
		// Only faults whose stack names Club, Friend or StreetMain fail the test; others are
		// ignored.
		Assert.DoesNotContain(PlayerLoop.Exceptions, e => e.StackTrace != null &&
			(e.StackTrace.Contains("Club") || e.StackTrace.Contains("Friend") || e.StackTrace.Contains("StreetMain")));
	}

	// J1: the club list from club_table; a club above the level is refused, then one above the club style, and
	// in enough club style the club's scene loads with its grade.
	[Fact]
	public void ClubListChecksLevelAndClubStyleThenLoadsTheClub()
	{
		OnStreet();
		// 3 club style points remain, above nothing and below club 1's 5.
		Main.g_MyCharacter.UndressItem(EnumList.ItemGroup.Onepiece);
		StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Club);
		WaitFor("TOPTALENT_Scene5");
		Assert.Equal("5", Text("Slot1/m_ObjClubSlots[0](Clone)/Shop_Req_Style_Size"));
		Assert.Equal("4", Text("Slot2/m_ObjClubSlots[1](Clone)/Shop_Req_Lv_Size"));
		Assert.NotNull(Active("Slot2/m_ObjClubSlots[1](Clone)/m_ObjLock(Clone)"));
		Assert.Null(Active("Slot1/m_ObjClubSlots[0](Clone)/m_ObjLock(Clone)"));

		GameTry.Run("tap \"Slot2/m_ObjClubSlots[1](Clone)\"");
		Assert.Equal("POPUP_STR_NOTENOUGHLevel_OK", OpenPopup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "tap \"Slot1/m_ObjClubSlots[0](Clone)\"");
		Assert.Equal("POPUP_STR_NOTENOUGHSTYLE_GOSTAY", OpenPopup());
		// The not-enough-style board leaves the dress room set to club style for its Go.
		Assert.Equal(EnumList.StyleType.ClubStyle, ViewDressRoom.g_CurStyleTypeWillGo);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Stay");
		Assert.Equal("TOPTALENT_Scene5", Application.loadedLevelName);

		Wear(1001);
		GameTry.Run("tap \"Slot1/m_ObjClubSlots[0](Clone)\"");
		WaitFor("TOPTALENT_Scene5_Club1");
		Assert.Equal(1, ClubMain.grade);
		Assert.Equal(EnumList.MenuDepth.ClubSub, StatusBarPanel.g_CurMenuScene);
		NoClubFaults();
	}

	// J2: two NPCs of the club's grade stand on the club's points; a tap on one opens the flirt panel with his
	// level, name and skills, and no second panel opens over it.
	[Fact]
	public void ClubNPCsStandOnThePointsAndATapOpensTheFlirtPanel()
	{
		OnStreet();
		EnterClub1();
		foreach (GameObject point in Club.ObjNPCPoints)
			Assert.Single(point.GetComponentsInChildren<Animation>(true));
		Touch(Club.ObjNPCPoints[1], Club.CharacterCamera);
		Assert.True(ClubFlirtPopup.IsOpened);
		Assert.Contains(Text("Mate_FlirtPanel(Clone)/TextNPCLevel"), new[] { "1", "3" });
		Assert.Contains(Text("Mate_FlirtPanel(Clone)/TextNPCName"), new[] { "Daniel", "Lucas", "Ethan", "Noah" });
		Assert.NotNull(Active("Mate_FlirtPanel(Clone)/ObjPositionIdealType"));
		Touch(Club.ObjNPCPoints[0], Club.CharacterCamera);
		Assert.Single(PlayerLoop.Roots(), r => r.name == "Mate_FlirtPanel(Clone)");
		GameTry.Run("tap Mate_FlirtPanel(Clone)/ButtonClose");
		Assert.False(ClubFlirtPopup.IsOpened);
		NoClubFaults();
	}

	// J3: the cash drink always wins him; the drink prices follow his level, the cash is spent, and the new
	// friend is saved (a first friend starts at nine hearts); OK leads to the street.
	[Fact]
	public void CashDrinkMakesTheNPCYourSavedFriend()
	{
		OnStreet();
		Save.Cash = 100;
		EnterClub1();
		uint level = OpenDrinks(0);
		// Drink prices by level. Level 1 costs 200 and 300 coins, or 30 cash; level 3 costs 360
		// and 540 coins, or 70 cash.
		Assert.Equal(((level * 8 + 12) * 10).ToString(), Text("Mate_FlirtMenuPanel(Clone)/TextValue[0]"));
		Assert.Equal(((level * 8 + 12) * 15).ToString(), Text("Mate_FlirtMenuPanel(Clone)/TextValue[1]"));
		Assert.Equal(((level * 2 + 1) * 10).ToString(), Text("Mate_FlirtMenuPanel(Clone)/TextValue[2]"));
		GameTry.Run("tap Mate_FlirtMenuPanel(Clone)/ButtonSelect[2]");
		Assert.Equal(100 - (level * 2 + 1) * 10, Save.Cash);
		Assert.True(ClubMain.IsFlirtEvent);
		// The flirt's result comes after its scene, within 35 frames.
		GameTry.Run("frames 35");
		Assert.Equal("POPUP_STR_FLIRTSUCCESS_OK", OpenPopup());
		Assert.Equal(1u, Save.m_MissionData.m_nMakeFriendCount);

		Save.Load();
		Assert.True(Friend.IsEnabled);
		// A first friend is saved with nine hearts.
		Assert.Equal(9, Friend.m_nLovelyValue);
		Assert.Equal(100, Friend.m_nMoodValue);
		ClubNPCData saved = null;
		Assert.True(Main.g_ClubNPCDataTable.LookupData(Friend.DataIndex, ref saved));
		Assert.Equal(level, saved.m_nLevel);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK");
		WaitFor("TOPTALENT_Scene3");
		NoClubFaults();
	}

	// J3: a coin drink without the coins is refused and no flirt starts; a failed flirt (tried until one fails,
	// each try at least a one in three chance), chosen after some seconds in the club, shows its result and leaves
	// the flirt scene, Back shown again.
	[Fact]
	public void CoinDrinkIsRefusedWithoutCoinsAndAFailedFlirtEndsTheFlirt()
	{
		OnStreet();
		EnterClub1();
		OpenDrinks(0);
		GameTry.Run("tap Mate_FlirtMenuPanel(Clone)/ButtonSelect[0]");
		Assert.Equal("POPUP_STR_NOTENOUGHCOIN_GOSTAY", OpenPopup());
		Assert.False(ClubMain.IsFlirtEvent);
		Assert.Equal(-1, ClubMain.nFlirtDrinkIndex);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Stay");

		// With at least a one in three chance of failing, 30 tries all succeed at most (2/3)^30 ≈
		// 0.000005 of the time.
		for (int i = 0; i < 30; i++)
		{
			// Coins are reset each try, so the price of this try alone is checked.
			Save.Coin = 1000;
			GameTry.Run("frames 35");
			uint level = OpenDrinks(0);
			GameTry.Run("tap Mate_FlirtMenuPanel(Clone)/ButtonSelect[0]", "frames 35");
			Assert.Equal(1000 - (level * 8 + 12) * 10, Save.Coin);
			if (OpenPopup() == "POPUP_STR_FLIRTFAIL_OK")
			{
				Assert.False(ClubMain.IsFlirtEvent);
				Assert.False(Friend.IsEnabled);
				Assert.True(Club.CharacterCamera.gameObject.activeSelf);
				Assert.False(Club.ObjFlirtCamera.activeSelf);
				GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 3");
				Assert.True(Active("UI_Main Panel/g_ButtonBack").activeSelf);
				NoClubFaults();
				return;
			}
			Assert.Equal("POPUP_STR_FLIRTSUCCESS_OK", OpenPopup());
			GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK");
			WaitFor("TOPTALENT_Scene3");
			// The won friend is let go, so the next try can win a new one.
			Friend.FlirtEnd();
			EnterClub1();
		}
		Assert.Fail("no flirt failed in 30 tries");
	}

	// J4: the friend stands at CharacterMyBoyPoint; a tap opens his panel (level, name, hearts, mood, buffs, time
	// together) and Close puts him back. Without a friend the Friend button opens the not-have board, whose Go
	// leads to the clubs.
	[Fact]
	public void FriendStandsOnTheStreetAndHisPanelShowsHim()
	{
		// Friend data 1 with three hearts and mood 50: Heart3 shows, Heart4 does not, and the
		// slider reads "50/100".
		OnStreet(1, 3, 50);
		GameObject point = Active("CharacterMyBoyPoint");
		Assert.Same(point.transform, StreetMain.m_MyFriendCharacter.m_ObjCharacter.transform.parent);
		Assert.Null(Active("ScriptObject_Street/characterMyBoyPointObj"));
		OpenFriendPanel();
		Assert.Equal("1", Text("ScriptObjectFriendPanel/TextLevel"));
		Assert.Equal("Daniel", Text("ScriptObjectFriendPanel/TextName"));
		Assert.NotNull(Active("ObjHeartPanel/Heart3"));
		Assert.Null(Active("ObjHeartPanel/Heart4"));
		Assert.Equal("50/100", Text("ScriptObjectFriendPanel/SliderMood"));
		Assert.Equal("10", Text("ObjPositionBuffValue/icon_FlirtCoin(Clone)"));
		Assert.StartsWith("00:00:", Text("ScriptObjectFriendPanel/TextDatingTime"));
		GameTry.Run("tap ScriptObjectFriendPanel/ButtonClose");
		Assert.Null(Active("ScriptObjectFriendPanel"));
		Assert.Same(point.transform, StreetMain.m_MyFriendCharacter.m_ObjCharacter.transform.parent);

		OnStreet();
		Assert.Null(StreetMain.m_MyFriendCharacter);
		GameTry.Run("tap ScriptObject_Street/ObjLeftBottomButtons/BTN_Friend");
		Assert.NotNull(Active("Friend_NotHavePanel(Clone)"));
		GameTry.Run("tap Friend_NotHavePanel(Clone)/ButtonYesOrGo");
		WaitFor("TOPTALENT_Scene5");
		NoClubFaults();
	}

	// J5: a kiss gives a heart and a chat five mood, each once per cooldown (90 and 30 minutes), and each sets
	// its push (the kiss, the low mood).
	[Fact]
	public void KissAndChatGiveLoveAndMoodOncePerCooldown()
	{
		OnStreet(1, 0, 50);
		OpenFriendPanel();
		string pushes = Printed(() => GameTry.Run("tap ScriptObjectFriendPanel/BTN_Kiss"));
		Assert.Contains("local push 12000 set", pushes);
		Assert.Equal(1, Friend.m_nLovelyValue);
		Assert.Equal(1u, Save.m_MissionData.m_nKissCount);
		// Rounded, since frames have passed since the kiss; the timer likewise shows 01:29 and not
		// 01:30.
		Assert.Equal(90, (int)Math.Round((Friend.m_KissTime - Main.GlobalTime).TotalMinutes));
		Assert.StartsWith("01:29:", Text("ScriptObjectFriendPanel/TextKissRefillTime"));
		GameTry.Run("tap ScriptObjectFriendPanel/BTN_Kiss");
		Assert.Equal(1, Friend.m_nLovelyValue);

		pushes = Printed(() => GameTry.Run("tap ScriptObjectFriendPanel/BTN_Chat"));
		Assert.Contains("local push 12002 set", pushes);
		Assert.Equal(55, Friend.m_nMoodValue);
		GameTry.Run("tap ScriptObjectFriendPanel/BTN_Chat");
		Assert.Equal(55, Friend.m_nMoodValue);
		// The mood check time moves with the clock, so the 31 minutes bring no mood loss. The
		// chat's 30 minutes are over; the kiss's 90 are not.
		Main.GlobalTime = Friend.m_MoodCheckTime = Main.GlobalTime.AddMinutes(31);
		GameTry.Run("tap ScriptObjectFriendPanel/BTN_Chat", "tap ScriptObjectFriendPanel/BTN_Kiss");
		Assert.Equal(60, Friend.m_nMoodValue);
		Assert.Equal(1, Friend.m_nLovelyValue);
		NoClubFaults();
	}

	// J6: a gift costs its coins and gives its hearts; one that would pass ten asks first; at ten hearts the
	// reward boxes open, a box pays its prize and starts the hearts again; after three rewards no gift is sold.
	[Fact]
	public void GiftsGiveHeartsAndTenHeartsOpenTheRewardBoxesThreeTimesAtMost()
	{
		// Gift 0 costs 100 coins for one heart: 8 → 9 and 1000 → 900. Gift 2 then costs 400 (900 →
		// 500) and stops at ten hearts.
		OnStreet(1, 8, 100);
		Save.Coin = 1000;
		OpenFriendPanel();
		GameTry.Run("tap ScriptObjectFriendPanel/BTN_Gift");
		Assert.Equal("100", Text("Friend_GiftShopPanel(Clone)/TextCashValue[0]"));
		GameTry.Run("tap Friend_GiftShopPanel(Clone)/BTN_Gift0");
		Assert.Equal(9, Friend.m_nLovelyValue);
		Assert.Equal(900u, Save.Coin);
		Assert.Equal(1u, Save.m_MissionData.m_nPresentGiftCount);
		Assert.False(FriendInfoPopup.IsSubPopup);

		GameTry.Run("tap ScriptObjectFriendPanel/BTN_Gift", "tap Friend_GiftShopPanel(Clone)/BTN_Gift2");
		Assert.Equal("POPUP_STR_OVERLOVE_YESNO", OpenPopup());
		Assert.Equal(9, Friend.m_nLovelyValue);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes", "frames 3");
		Assert.Equal(10, Friend.m_nLovelyValue);
		Assert.Equal(500u, Save.Coin);

		Assert.NotNull(Active("Friend_RewardPanel(Clone)"));
		uint coin = Save.Coin, cash = Save.Cash;
		int energy = Save.Energy, items = Save.m_ItemList.a_ItemList.Count;
		GameTry.Run("tap Friend_RewardPanel(Clone)/ButtonGiftBox_2");
		Assert.True(Save.Coin > coin || Save.Cash > cash || Save.Energy > energy || Save.m_ItemList.a_ItemList.Count > items);
		Assert.Equal(1, Friend.m_byGetRewardCount);
		// Hearts start again from zero after a reward.
		Assert.Equal(0, Friend.m_nLovelyValue);
		GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "tap Friend_RewardPanel(Clone)/ButtonClose");
		Assert.NotNull(Active("ScriptObjectFriendPanel/ObjRewardCount[0]"));

		// Three rewards taken: at ten hearts neither the boxes nor the gift shop open.
		Friend.m_byGetRewardCount = 3;
		Friend.m_nLovelyValue = 10;
		GameTry.Run("frames 3", "tap ScriptObjectFriendPanel/BTN_Gift");
		Assert.Null(Active("Friend_RewardPanel(Clone)"));
		Assert.Null(Active("Friend_GiftShopPanel(Clone)"));
		Assert.Equal("POPUP_STR_USEDBOYFRIEND_GOSTAY", OpenPopup());
		NoClubFaults();
	}

	// J7: a date needs club style and its price; then it raises the mood, plays a date scene and comes back to
	// the street with the friend's panel open again.
	[Fact]
	public void DateChecksStyleAndCostThenPlaysTheDateAndReopensThePanel()
	{
		OnStreet(1, 0, 50);
		Main.g_MyCharacter.UndressItem(EnumList.ItemGroup.Onepiece);
		OpenFriendPanel();
		GameTry.Run("tap ScriptObjectFriendPanel/BTN_Date");
		// Date 0 needs 6 club style and costs 150 coins. The undressed 3 points fail first, then
		// the 0 coins.
		Assert.Equal("6", Text("Friend_DateListPanel(Clone)/TextNeedStyle[0]"));
		Assert.Equal("150", Text("Friend_DateListPanel(Clone)/TextCostValue[0]"));
		GameTry.Run("tap Friend_DateListPanel(Clone)/BTN_Date0");
		Assert.Equal("POPUP_STR_NOTENOUGHSTYLE_GOSTAY", OpenPopup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Stay");
		Wear(1001);
		GameTry.Run("tap Friend_DateListPanel(Clone)/BTN_Date0");
		Assert.Equal("POPUP_STR_NOTENOUGHCOIN_GOSTAY", OpenPopup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Stay");
		Assert.Equal(50, Friend.m_nMoodValue);

		Save.Coin = 200;
		GameTry.Run("tap Friend_DateListPanel(Clone)/BTN_Date0");
		// 200 - 150 = 50 coins; the mood goes from 50 up by 20 to 70.
		Assert.Equal(50u, Save.Coin);
		Assert.Equal(70, Friend.m_nMoodValue);
		Assert.Equal(1u, Save.m_MissionData.m_nDateCount);
		WaitFor("TOPTALENT_Scene_Date_Dinner", true);
		Assert.NotNull(Active("ScriptObject_Date/ObjNPCPoints/Boy(Clone)"));
		WaitFor("TOPTALENT_Scene3");
		Assert.NotNull(Active("ScriptObjectFriendPanel"));
		Assert.False(StreetMain.ReopenFriendInfoPopup);
		NoClubFaults();
	}

	// J8: the break-up by choice: Yes ends the friendship and plays the break-up scene, which returns to the street
	// with no friend and no panel. At mood zero the street asks: Yes pays 100 cash for mood 30, No breaks up.
	[Fact]
	public void BreakUpByChoiceOrAtMoodZeroReturnsToTheStreetWithoutFriend()
	{
		OnStreet(1, 5, 80);
		OpenFriendPanel();
		GameTry.Run("tap ScriptObjectFriendPanel/BTN_BreakUp");
		Assert.Contains("Daniel", Text("Friend_BreakUpPanel(Clone)/TextMessage"));
		GameTry.Run("tap Friend_BreakUpPanel(Clone)/BTN_YES");
		Assert.False(Friend.IsEnabled);
		WaitFor("TOPTALENT_Scene_BreakUp");
		WaitFor("TOPTALENT_Scene3");
		Assert.Null(StreetMain.m_MyFriendCharacter);
		Assert.Null(Active("ScriptObjectFriendPanel"));
		Assert.False(StreetMain.ReopenFriendInfoPopup);

		OnStreet(1, 5, 100);
		Save.Cash = 150;
		// Twenty hours without a check drain mood 100 to zero.
		Friend.m_MoodCheckTime = Main.GlobalTime.AddHours(-20);
		GameTry.Run("frames 3");
		Assert.Equal(0, Friend.m_nMoodValue);
		Assert.Equal("POPUP_STR_MOODZERO_YESNO", OpenPopup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes");
		Assert.Equal(30, Friend.m_nMoodValue);
		// Yes pays 100 of the 150 cash for mood 30.
		Assert.Equal(50u, Save.Cash);

		Friend.m_nMoodValue = 0;
		GameTry.Run("frames 3");
		Assert.Equal("POPUP_STR_MOODZERO_YESNO", OpenPopup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_No");
		Assert.False(Friend.IsEnabled);
		WaitFor("TOPTALENT_Scene_BreakUp");
		WaitFor("TOPTALENT_Scene3");
		Assert.Null(StreetMain.m_MyFriendCharacter);
		NoClubFaults();
	}
}
