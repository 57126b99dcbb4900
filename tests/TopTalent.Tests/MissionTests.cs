using System.Linq;
using UnityEngine;
using Xunit;

// Missions, the guided tutorial, the collection board and the random gift boxes, driven as the Player drives them,
// behind the licence check.
public class MissionTests
{
	/// <summary>
	/// Properties, so each use reads the save as the latest start left it.
	/// </summary>
	static SaveData Save { get { return Main.MySaveData; } }
	static CMyMissionData Missions { get { return Main.MySaveData.m_MissionData; } }

	// The game start behind the check: the saves loaded (as the run steps do), the body of the game start, a new
	// character in the starter top, bottoms and shoes, the street; today's daily bonus already taken. Mission 1's
	// intro is up.
	static void StartOnStreet()
	{
		// Each test boots the Player anew; the statics below outlive a boot and are put back by
		// hand.
		GameTry.Boot(true);
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		LoadTransition.IsLoad = LoadTransition.loadStatusBar = false;
		Main.IsGameStart = false;
		// The tutorial popup and the tutorial's auto-check are on, as at a fresh start.
		Main.g_bShowTutorialPopup = true;
		Main.g_bAutoCheck = true;
		FriendInfoPopup.IsSubPopup = false;
		GameTry.Launch();
		// The saves load before the plug-ins and the user XML, as the run steps leave them; the
		// grade-0 items and a first save come before the character.
		GameTry.Run("call Main.MySaveData.Load", "call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData", "call Main.MySaveData.GetGrade0Items",
			"call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter");
		// Today's date marks the daily bonus as taken, so its board can't come up over mission 1's
		// intro.
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date;
		// Character creation in the starter top 2001, bottoms 4001 and shoes 5001.
		GameTry.Run("call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false",
			"tap g_Button_Next", "tap UI_POPUP_Normal_Panel/Button_Yes", "tap 2001", "tap 4001", "tap 5001",
			"tap g_Button_Exit", "tap UI_POPUP_Normal_Panel/Button_OK", "frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
	}

	// The street with mission 1 cleared and every intro seen: nothing open.
	static void StartPastMissionOne()
	{
		StartOnStreet();
		// The visit is set directly instead of going to the dress room.
		Missions.m_blnVisitDress = true;
		// The first OK closes the intro; the loop then closes the success popup and the intros it
		// opened.
		GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
		while (PopupTask.g_IsPopupOpened) GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
		Assert.True(Missions.IsCleared(1));
	}

	/// <summary>
	/// The path is quoted because paths hold spaces, as in "UI_Main Panel".
	/// </summary>
	static string Show(string path) { return GameTry.Run("show \"" + path + "\""); }
	/// <summary>
	/// False both when the object is missing and when it is inactive.
	/// </summary>
	static bool Shown(string path) { return !Show(path).Contains("error: no active object"); }

	// The popup up now: its key and first parameter.
	static string Popup() { return PopupTask.g_IsPopupOpened ? PopupTask.curTask.strIndex + " " + PopupTask.curTask.strParam1 : "none"; }

	// Job 1: the check opens mission 1's intro; the other missions wait for it (their open condition); visiting the
	// dress room clears it: the success popup, the reward paid once, and the intros of the missions it opened.
	[Fact]
	public void MissionIntroThenSuccessPaysTheRewardOnce()
	{
		StartOnStreet();
		Assert.Equal("Tutorial 1", Popup());
		string intro = Show("UI_POPUP_Reward_Panel");
		Assert.Contains("Text_Content (SpriteText) \"Open your dress room and try on your clothes.\"", intro);
		Assert.Contains("Text_Reward_Value (SpriteText) \"100\"", intro);
		// The intro is the only popup; nothing waits in the queue behind it.
		Assert.Empty(PopupTask.arrPopupTaskList);
		GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
		Assert.False(Missions.IsNew(1));
		Assert.Equal("none", Popup());

		uint coin = Save.Coin;
		// Through the shop first, then the dress room; only the dress room clears mission 1.
		GameTry.Run("tap \"UI_Main Panel/g_ButtonMenu\"", "tap \"UI_Main Panel/g_ButtonMenu_Shop\"", "frames 30",
			"tap \"UI_Main Panel/g_ButtonMenu_Dress\"", "frames 10");
		Assert.Equal("MissionSuccess 1", Popup());
		Assert.Contains("\"Mission complete: Closet visit\"", Show("UI_POPUP_Reward_Panel/Text_Content"));
		Assert.Equal(coin + 100, Save.Coin);
		Assert.True(Missions.IsCleared(1));

		string intros = "";
		// Each OK brings the next intro, so four OKs give missions 2 to 5.
		for (int i = 0; i < 4; i++)
		{
			GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
			intros += Popup() + ";";
		}
		Assert.Equal("Tutorial 2;Tutorial 3;Tutorial 4;Tutorial 5;", intros);
		GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 20");
		Assert.Equal("none", Popup());
		// Still only 100 more: closing the popups paid nothing again.
		Assert.Equal(coin + 100, Save.Coin);
	}

	// Job 1: the street's Mission button lists the open, uncleared missions; a slot opens the detail window with the
	// progress from the save, a second press closes it, and so does the close button.
	[Fact]
	public void MissionPanelListsOpenMissionsAndShowsTheirProgress()
	{
		StartPastMissionOne();
		GameTry.Run("tap ScriptObject_Street/ObjLeftBottomButtons/BTN_Mission", "frames 2");
		Assert.Equal(StreetMain.StreetMenuState.Mission, StreetMain.menuState);
		string list = Show("ScriptObject_Street/MissionScrollList");
		// The cleared mission 1 is left out of the list.
		Assert.DoesNotContain("Closet visit", list);
		Assert.Contains("MissionSlot3", list);
		Assert.Contains("TEXT_Title (SpriteText) \"Top collector\"", list);

		// Slot 1 holds mission 3.
		GameTry.Run("tap \"MissionScrollList/MissionSlot1/PrefabMissionSlot(Clone)\"", "frames 2");
		string info = Show("ScriptObject_Street/ScriptMissionMenu");
		Assert.Contains("TextMoreInfoTitle (SpriteText) \"Top collector\"", info);
		Assert.Contains("TextMoreInfoMessage (SpriteText) \"Own two tops. (1/2)\"", info);
		Assert.Contains("TextMoreInfoRewardValue (SpriteText) \"200\"", info);
		Assert.Contains("ObjMoreInfoRewardCoin", info);
		Assert.Equal(3u, MissionMenu.nMissionMoreInfoIndex);

		// progress is clamped at the target; the item reward shows 1
		Save.m_ItemList.AddItem(2002);
		// 2002 and 2301 join the starter top 2001, going past the target of two.
		Save.m_ItemList.AddItem(2301);
		GameTry.Run("tap \"MissionScrollList/MissionSlot2/PrefabMissionSlot(Clone)\"", "frames 2");
		Assert.Equal(4u, MissionMenu.nMissionMoreInfoIndex);
		Assert.Contains("TextMoreInfoRewardValue (SpriteText) \"1\"", Show("ScriptObject_Street/ScriptMissionMenu"));
		// The message is built from the save when asked, so it shows the clamp without reopening
		// the window.
		Assert.Equal("Own two tops. (2/2)", Main.g_MissionStringTable.GetMessage(3));
		// Pressing the open slot again closes the window and sets the index to 0.
		GameTry.Run("tap \"MissionScrollList/MissionSlot2/PrefabMissionSlot(Clone)\"", "frames 2");
		Assert.Equal(0u, MissionMenu.nMissionMoreInfoIndex);

		GameTry.Run("tap ScriptObject_Street/ScriptMissionMenu/BTN_Close", "frames 2");
		Assert.Equal(StreetMain.StreetMenuState.Normal, StreetMain.menuState);
		Assert.False(Shown("ScriptObject_Street/ScriptMissionMenu"));
	}

	// The check waits while a popup is open, and pays an item reward only when the item is not owned yet.
	[Fact]
	public void MissionSuccessWaitsForOpenPopupsAndGivesAnItemOnce()
	{
		StartPastMissionOne();
		// The reward item of mission 4 is owned before the mission clears, so the closet size must
		// not change.
		Save.m_ItemList.AddItem(7003);
		int items = Save.GetMyClosetSize();
		// An open popup holds the check: mission 4's condition is met while the popup is up.
		PopupTask.LoadPopup("POPUP_STR_REQOUT_OK");
		GameTry.Run("frames 2");
		Missions.m_nMakeFriendCount = 1;
		GameTry.Run("frames 10");
		// After ten frames with the popup open, mission 4 is still uncleared.
		Assert.False(Missions.IsCleared(4));
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 5");
		Assert.Equal("MissionSuccess 4", Popup());
		Assert.True(Missions.IsCleared(4));
		Assert.Equal(items, Save.GetMyClosetSize());
		// the OK shows the item it gave
		GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
		// Compared by its first 11 characters, since the parameter after the key is the item.
		Assert.Equal("RewardItem ", Popup().Substring(0, 11));
	}

	// A mission paying energy: the success popup shows it and the save gets it (mission 5, a gift from the friend).
	[Fact]
	public void MissionRewardOfEnergyIsPaid()
	{
		StartPastMissionOne();
		int energy = Save.Energy;
		Missions.m_nReceiveGiftCount = 1;
		GameTry.Run("frames 5");
		Assert.Equal("MissionSuccess 5", Popup());
		Assert.True(Shown("UI_POPUP_Reward_Panel/RewardTypeMaxEnergyObj"));
		Assert.Contains("\"10\"", Show("UI_POPUP_Reward_Panel/Text_Reward_Value"));
		Assert.Equal(energy + 10, Save.Energy);
		// Reloaded from the files, so the energy and the clear were saved, not only held in
		// memory.
		Save.Load();
		Assert.Equal(energy + 10, Save.Energy);
		Assert.True(Save.m_MissionData.IsCleared(5));
	}

	// Job 2: mission 1's intro starts the tutorial: the input hole goes over each step's object, a click where the
	// code counts it moves on, and the last step ends it with the energy refilled and the end popup.
	[Fact]
	public void TutorialStartsWithMissionOneAndEndsWithFullEnergy()
	{
		StartOnStreet();
		Assert.Equal(0, Missions.m_nTutorialCount);
		GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 15");
		Vector3 menu = GameObject.Find("UI_Main Panel/g_ButtonMenu").transform.position;
		// The same x and y as the menu button, with z at -9.
		Assert.Equal(new Vector3(menu.x, menu.y, -9f), Main.g_ObjInputHole.transform.position);
		GameTry.Run("tap \"UI_Main Panel/g_ButtonMenu\"", "frames 15");
		Assert.Equal(1, Missions.m_nTutorialCount);
		Assert.Equal(1, Main.g_nTutorialTargetIndex);

		// on the street during the career steps the menu guides back to the career button, keeping the step
		Missions.m_nTutorialCount = Main.g_nTutorialTargetIndex = 5;
		GameTry.Run("tap \"UI_Main Panel/g_ButtonMenu\"", "frames 2");
		Assert.Equal(5, Missions.m_nTutorialCount);
		Assert.Equal(1, Main.g_nTutorialTargetIndex);
		// Guiding back turns off the auto-check; it is turned on again for the next part.
		Assert.False(Main.g_bAutoCheck);
		Main.g_bAutoCheck = true;

		// From step 32, one click ends the tutorial.
		Missions.m_nTutorialCount = Main.g_nTutorialTargetIndex = 32;
		// Energy is lowered first so the refill at the end can be seen.
		Save.DecreaseEnergy(10);
		Assert.True(Save.Energy < Save.MaxEnergy);
		GameTry.Run("tap \"UI_Main Panel/g_ButtonMenu\"", "frames 5");
		Assert.Equal(TutorialGuide.m_TutorialStep.Length, Missions.m_nTutorialCount);
		Assert.Equal(Save.MaxEnergy, Save.Energy);
		Assert.Equal("POPUP_STR_ENDTUTORIAL_OK ", Popup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 15");
		Assert.False(Main.g_MissionCheck.CheckInTutorial());
		// Once the tutorial is over, the hole is parked at y 10000.
		Assert.Equal(10000f, Main.g_ObjInputHole.transform.position.y);
	}

	// Job 1, played: the player presses what the input hole is over, through the career (three studios), the dress
	// room, the shop and the scheduler; besides the steps only the boards that come up, the Club style tab (the
	// tutorial's dress is club style) and the way from the dress room and the shop's items to the shop list.
	[Fact]
	public void TutorialIsPlayedToItsEndByPressingWhatTheHoleIsOver()
	{
		StartOnStreet();
		string studio = "ScriptObject_Scene7_Studio/ObjJobs";
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date.AddDays(-10);   // a new player's first day: the daily bonus
		GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 15");
		// Up to 40 times five frames for the bonus board to come up.
		for (int i = 0; i < 40 && !Shown("DeilyBonusPanel(Clone)"); i++) GameTry.Run("frames 5");
		GameTry.Run("tap DeilyBonusPanel(Clone)/ButtonClose", "frames 15");
		Assert.Equal(0, Missions.m_nTutorialCount);
		GameTry.Run("tap \"UI_Main Panel/g_ButtonMenu\"", "frames 15",
			"tap \"UI_Main Panel/g_ButtonMenu_Career\"", "frames 30", "tap JobSlot1/CareerSlot(Clone)/BTN_Career", "frames 15");
		// The counts after each part are checkpoints: a click that isn't counted shows up at the
		// next one.
		Assert.Equal(3, Missions.m_nTutorialCount);
		GameTry.Run("tap ScriptObject_Scene7/CareerMap/ObjStudios[0]", "frames 40", "tap " + studio + "[0]", "frames 15",
			"tap " + studio + "[0]/BTN_JobName1", "frames 15", "tap " + studio + "[0]/BTN_JobName1", "frames 15",
			"tap " + studio + "[2]", "frames 15", "tap " + studio + "[2]/BTN_JobName3", "frames 3", "tap " + studio + "[2]/BTN_JobName3", "frames 30");
		Assert.Equal(9, Missions.m_nTutorialCount);
		GameTry.Run("tap ScriptObject_Scene7/CareerMap/ObjStudios[1]", "frames 40", "tap " + studio + "[1]", "frames 15",
			"tap " + studio + "[1]/BTN_JobName2", "frames 15", "tap " + studio + "[1]/BTN_JobName2", "frames 3",
			"tap " + studio + "[1]/BTN_JobName2", "frames 30", "tap UI_POPUP_Normal_Panel/PopupObjInapp/Button_InappNo", "frames 15");
		Assert.Equal(13, Missions.m_nTutorialCount);
		GameTry.Run("tap ScriptObject_Scene7/CareerMap/ObjStudios[2]", "frames 40", "tap " + studio + "[3]", "frames 15",
			"tap " + studio + "[3]/BTN_JobName4", "frames 15", "tap " + studio + "[3]/BTN_JobName4", "frames 30",
			"tap UI_POPUP_Reward_Panel/Button_OK", "frames 15");
		Assert.Equal(17, Missions.m_nTutorialCount);
		GameTry.Run("tap \"UI_Main Panel/g_ButtonExit\"", "frames 30");
		Assert.Equal(18, Missions.m_nTutorialCount);
		GameTry.Run("tap \"UI_Main Panel/g_ButtonMenu\"", "frames 15", "tap \"UI_Main Panel/g_ButtonMenu_Dress\"", "frames 30",
			"tap \"UI_DressRoom Panel/StyleTabs/BTN_Club\"", "frames 15", "tap ItemSlot0/1001", "frames 15");
		Assert.Equal(21, Missions.m_nTutorialCount);
		for (int i = 0; i < 10 && PopupTask.g_IsPopupOpened; i++) GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 10");
		GameTry.Run("tap \"UI_Main Panel/g_ButtonMenu_Shop\"", "frames 30", "tap Slot1/m_ObjShopSlots[0](Clone)", "frames 30",
			"tap ItemSlot0/9001", "frames 15", "tap ItemSlot0/9001", "frames 10", "tap UI_POPUP_Normal_Panel/Button_Yes", "frames 15",
			"tap ItemSlot0/9001", "frames 15", "tap \"UI_Main Panel/g_ButtonMenu_Shop\"", "frames 30", "tap \"UI_Main Panel/g_ButtonExit\"", "frames 30");
		Assert.Equal(27, Missions.m_nTutorialCount);
		GameTry.Run("tap ScriptObject_Schedular/ButtonSchedular", "frames 30", "tap ItemSlot1/PrefabShopSlot(Clone)", "frames 40",
			"tap ItemSlot1/PrefabShopSlot(Clone)/Status_item_info/BTN_FinishNow", "frames 20", "tap ScriptObject_Schedular/ObjJobSlots[0]", "frames 40",
			"tap ScriptObject_Schedular/ObjJobSlots[1]", "frames 40", "tap ItemSlot1/PrefabShopSlot(Clone)", "frames 20");
		Assert.Equal(TutorialGuide.m_TutorialStep.Length, Missions.m_nTutorialCount);
		Assert.Equal("POPUP_STR_ENDTUTORIAL_OK ", Popup());
		Assert.Equal(Save.MaxEnergy, Save.Energy);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 2: back on the street after a new start, an unfinished tutorial asks again, by the part it stopped in; Yes
	// guides from the start of that part, No ends it without the refill.
	[Fact]
	public void TutorialAgainPopupsFollowTheStepAndYesOrNo()
	{
		StartPastMissionOne();
		string keys = "";
		// One step from each part: 5, 20, 24 and 30 give the four parts' popups.
		foreach (short step in new short[] { 5, 20, 24, 30 })
		{
			Missions.m_nTutorialCount = step;
			Main.g_bShowTutorialPopup = true;
			GameTry.Run("frames 2");
			keys += PopupTask.curTask.strIndex.Replace("POPUP_STR_", "") + ";";
			// Yes for the first three; the popup at step 30 stays open for the No below.
			if (step != 30) GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes", "frames 2");
		}
		Assert.Equal("TUTORIAL1_YESNO;TUTORIAL2_YESNO;TUTORIAL3_YESNO;TUTORIAL4_YESNO;", keys);
		Assert.Contains("\"Learn how the scheduler works?\"", Show("UI_POPUP_Normal_Panel/Text_Content"));
		// 23 is left by the Yes at step 24, the start of that part.
		Assert.Equal(23, Main.g_nTutorialTargetIndex);
		Assert.False(Main.g_bAutoCheck);

		int energy = Save.Energy;
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_No", "frames 2");
		Assert.Equal(TutorialGuide.m_TutorialStep.Length, Missions.m_nTutorialCount);
		// No ends the tutorial without the refill.
		Assert.Equal(energy, Save.Energy);
		Save.Load();
		Assert.Equal(TutorialGuide.m_TutorialStep.Length, Save.m_MissionData.m_nTutorialCount);

		// Yes at step 24 (after the last tap) guided to 23: the next click moves on from the step reached, not back
		Missions.m_nTutorialCount = 24;
		// The state the Yes at step 24 left: target 23, with the auto-check off.
		Main.DisableTutorialAutoCheckOnOneClick(23);
		Main.g_MissionCheck.GoNextStepTutorialClick();
		Assert.Equal(24, Missions.m_nTutorialCount);
		Assert.True(Main.g_bAutoCheck);
	}

	// Job 3: owning every item of a set makes it NEW (the street's mark shows); the street's Collection button opens
	// the board, its gift pays once and marks the set opened; closing hands the street back.
	[Fact]
	public void CollectionSetBecomesNewAndPaysOnce()
	{
		StartPastMissionOne();
		// Mission 3 is set cleared before the items are added.
		Missions.SetClear(3);
		Save.m_ItemList.AddItem(2002);
		Save.m_ItemList.AddItem(4002);
		GameTry.Run("frames 5");
		Assert.Equal(EnumList.CollectionState.UNLOCK, Save.GetCollectionState(1));
		Assert.False(Shown("ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection/icon_New"));
		// 5002 is the set's last item; the state turns NEW only now.
		Save.m_ItemList.AddItem(5002);
		GameTry.Run("frames 5");
		Assert.Equal(EnumList.CollectionState.NEW, Save.GetCollectionState(1));
		Assert.True(Shown("ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection/icon_New"));

		uint cash = Save.Cash;
		GameTry.Run("tap ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection", "frames 5");
		Assert.Equal(StreetMain.StreetMenuState.Collection, StreetMain.menuState);
		string board = Show("CollectionPanel(Clone)");
		Assert.Contains("TEXT_Title (SpriteText) \"Collections\"", board);
		Assert.Contains("TEXT_CollectName (SpriteText) \"Collection 1\"", board);
		Assert.Contains("TEXT_CollectName (SpriteText) \"Collection 2\"", board);
		// Only collection 1 has a gift to open.
		Assert.Single(board.Split('\n'), l => l.Contains("g_ItemSlotPrefabGiftBtn(Clone)"));
		// the gift opens with its effect's animation
		Assert.DoesNotContain("out of bounds", GameTry.Logged("tap \"1/Dummy_itemSlot_Gift/g_ItemSlotPrefabGiftBtn(Clone)\"", "frames 2"));
		// The set's gift is 10 cash.
		Assert.Equal(cash + 10, Save.Cash);
		Assert.Equal(EnumList.CollectionState.OpenGift, Save.GetCollectionState(1));
		GameTry.Run("tap \"CollectionPanel(Clone)/BTN_Close\"", "frames 2");
		Assert.False(Shown("CollectionPanel(Clone)"));
		Assert.Equal(StreetMain.StreetMenuState.Normal, StreetMain.menuState);
		Assert.False(Shown("ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection/icon_New"));

		GameTry.Run("tap ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection", "frames 5");
		Assert.DoesNotContain("g_ItemSlotPrefabGiftBtn(Clone)", Show("CollectionPanel(Clone)"));
		// Reloaded from the files, so the paid gift and the opened state were saved.
		Save.Load();
		Assert.Equal(cash + 10, Save.Cash);
		Assert.Equal(EnumList.CollectionState.OpenGift, Save.GetCollectionState(1));
	}

	// An item reward needs a free closet place: with the closet full the gift stays NEW (the closet popup), with a
	// place free the item is given.
	[Fact]
	public void CollectionItemGiftWaitsForClosetSpace()
	{
		StartPastMissionOne();
		Missions.SetClear(3);
		// The three items that complete collection 2.
		foreach (int item in new[] { 1002, 2301, 6002 }) Save.m_ItemList.AddItem(item);
		GameTry.Run("frames 5");
		Assert.Equal(EnumList.CollectionState.NEW, Save.GetCollectionState(2));
		ushort closet = Save.MaxClosetSize;
		// The closet's limit is set to what it holds, so it is full.
		Save.MaxClosetSize = (ushort)Save.GetMyClosetSize();
		GameTry.Run("tap ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection", "frames 5",
			"tap \"2/Dummy_itemSlot_Gift/g_ItemSlotPrefabGiftBtn(Clone)\"", "frames 2");
		Assert.Equal("POPUP_STR_NOTENOUGHCLOSET_GOSTAY ", Popup());
		// 7004 is collection 2's gift; it isn't given while the closet is full.
		Assert.False(Save.m_ItemList.IsExist(7004));
		Assert.Equal(EnumList.CollectionState.NEW, Save.GetCollectionState(2));
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Stay", "frames 2");

		Save.MaxClosetSize = closet;
		GameTry.Run("tap \"2/Dummy_itemSlot_Gift/g_ItemSlotPrefabGiftBtn(Clone)\"", "frames 2");
		Assert.True(Save.m_ItemList.IsExist(7004));
		Assert.Equal(EnumList.CollectionState.OpenGift, Save.GetCollectionState(2));
	}

	// What one opened box paid: the change of cash, coin, energy and items, as "Type value".
	static string Paid(uint cash, uint coin, int energy, int items, int newItem)
	{
		// Cash is checked first and the first change found is returned, since one box pays one
		// thing. With nothing changed this gives "nothing".
		if (Save.Cash != cash) return "Cash " + (Save.Cash - cash);
		if (Save.Coin != coin) return "Coin " + (Save.Coin - coin);
		if (Save.Energy != energy) return "Energy " + (Save.Energy - energy);
		// 7002 is reported as a duration item, every other item as an item.
		if (Save.GetMyClosetSize() != items) return (newItem == 7002 ? "DurationItem " : "Item ") + newItem;
		return "nothing";
	}

	/// <summary>
	/// The first candidate owned now, or 0 when none is; candidates must not be owned before the
	/// box opens, or an old item is reported.
	/// </summary>
	static int NewItem(int[] candidates) { return candidates.FirstOrDefault(i => Save.m_ItemList.IsExist(i)); }

	// Job 4: the friend's reward box board (love full): one of the eight boxes pays one gift of the NPC grade's table,
	// the others show what they held; it counts for the gift missions and the friend's rewards.
	[Fact]
	public void FriendGiftBoxPaysOneGiftAndCountsIt()
	{
		StartPastMissionOne();
		Save.m_MyFriendData.FlirtStart(EnumList.Gender.Boy, 1, 1, 1);
		// 10 fills the love, which opens the reward board on the Friend button.
		Save.m_MyFriendData.IncreaseLovely(10);
		GameTry.Run("call LoadTransition.Load TOPTALENT_Scene3 0.5 null 1,1,1 true", "frames 20",
			"tap ScriptObject_Street/ObjLeftBottomButtons/BTN_Friend", "frames 5");
		Assert.True(FriendInfoPopup.IsSubPopup);
		Assert.Contains("TextMessage (SpriteText) \"Pick one gift box!\"", Show("Friend_RewardPanel(Clone)"));
		// No close button until a box is picked.
		Assert.False(Shown("Friend_RewardPanel(Clone)/ButtonClose"));

		uint cash = Save.Cash, coin = Save.Coin;
		int energy = Save.Energy, items = Save.GetMyClosetSize();
		GameTry.Run("tap \"Friend_RewardPanel(Clone)/ButtonGiftBox_3\"", "frames 2");
		string paid = Paid(cash, coin, energy, items, NewItem(new[] { 7002, 7003, 7004 }));
		Assert.Contains(paid, new[] { "Coin 200", "Coin 500", "Cash 1", "Cash 3", "Energy 5", "Energy 10", "DurationItem 7002", "Item 7003", "Item 7004" });
		Assert.Equal(paid.StartsWith("Cash") ? "POPUP_STR_GIFTCASH_OK" : paid.StartsWith("Coin") ? "POPUP_STR_GIFTCOIN_OK"
			: paid.StartsWith("Energy") ? "POPUP_STR_GIFTENERGY_OK" : "RewardItem", PopupTask.curTask.strIndex);
		string board = Show("Friend_RewardPanel(Clone)");
		// After the pick, all eight boxes show their icons and no box button is left.
		Assert.Equal(8, board.Split('\n').Count(l => l.Contains("ObjIcon")));
		Assert.DoesNotContain("ButtonGiftBox_", board);
		Assert.Equal(1, Missions.m_nReceiveGiftCount);
		Assert.Equal(1, Save.m_MyFriendData.m_byGetRewardCount);
		// The love goes back to 0 after the reward.
		Assert.Equal(0, Save.m_MyFriendData.m_nLovelyValue);

		GameTry.Run("tap \"Friend_RewardPanel(Clone)/ButtonClose\"", "frames 2");
		Assert.False(Shown("Friend_RewardPanel(Clone)"));
		Assert.False(FriendInfoPopup.IsSubPopup);
		// Item and gift popups come first; the loop closes them until mission 5's success.
		while (PopupTask.g_IsPopupOpened && PopupTask.curTask.strIndex != "MissionSuccess")
			GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
		Assert.Equal("MissionSuccess 5", Popup());
		Save.Load();
		Assert.Equal(1, Save.m_MissionData.m_nReceiveGiftCount);
	}

	// Job 4: the audition vote's gift (the vote gauge full) draws from votegift_table by the player's level and leaves
	// the friend's counts alone.
	[Fact]
	public void VoteGiftBoxPaysFromTheVoteTable()
	{
		StartPastMissionOne();
		// The Audition_Vote scene makes the same panel draw from the vote table.
		StatusBarPanel.g_CurMenuScene = EnumList.MenuDepth.Audition_Vote;
		// The panel is put up directly, without filling the vote gauge.
		Object.Instantiate(Resources.Load("Prefabs/Club/Friend_RewardPanel"));
		GameTry.Run("frames 2");
		uint cash = Save.Cash, coin = Save.Coin;
		int energy = Save.Energy, items = Save.GetMyClosetSize();
		GameTry.Run("tap \"Friend_RewardPanel(Clone)/ButtonGiftBox_0\"", "frames 2");
		string paid = Paid(cash, coin, energy, items, NewItem(new[] { 7002 }));
		Assert.Contains(paid, new[] { "Coin 100", "Coin 200", "Coin 300", "Cash 1", "Cash 2", "Energy 3", "Energy 5", "DurationItem 7002" });
		GameTry.Run("tap \"Friend_RewardPanel(Clone)/ButtonClose\"", "frames 2");
		Assert.False(Shown("Friend_RewardPanel(Clone)"));
		// The vote gift leaves the gift missions' count and the friend's count at 0.
		Assert.Equal(0, Missions.m_nReceiveGiftCount);
		Assert.Equal(0, Save.m_MyFriendData.m_byGetRewardCount);
	}
}
