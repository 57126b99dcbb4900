using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Careers (list, map, studio), levels and the scheduler, driven as the Player drives them, behind the licence check.
public class CareerTests
{
	// The game start behind the check: guest sign-in (which loads the saves), the body of the game start, a new
	// character in the starter top, bottoms (10 work-style points together) and shoes, the street; no tutorial.
	static void StartOnStreet()
	{
		// Statics outlive a test. A popup, a chosen career or a completion or restore flag left by
		// another test would act on this start.
		GameTry.Boot(true);
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		Main.g_CareerKindData = null;
		Main.g_bCareerDoComplete = Main.g_bCareerDoRestore = false;
		GameTry.Launch();
		GameTry.Run("call LauncherMain.DoGuestLogin", "frames 20",
			"call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData",
			"call Main.MySaveData.GetGrade0Items", "call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter",
			"call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false",
			"tap g_Button_Next", "tap UI_POPUP_Normal_Panel/Button_Yes", "tap 2001", "tap 4001", "tap 5001",
			"tap g_Button_Exit", "tap UI_POPUP_Normal_Panel/Button_OK", "frames 20",
			"call Main.g_MissionCheck.EndTutorial");
		// The street's scene.
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
	}

	// The career list, and career 1 (Model) chosen: the map is open.
	static void OpenMapOfModel()
	{
		GameTry.Run("call StatusBarPanel.GoQuickMenu Career", "frames 20", "tap JobSlot1/CareerSlot(Clone)/BTN_Career");
		Assert.Equal(1u, Main.g_CareerKindData.m_nIndex);
	}

	// No popup on screen: the start's own popups (the tutorial mission, the save sync) taken away.
	static void NoPopup()
	{
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
	}

	// The studio's act point N (it opens the job gauge) and the gauge of job N.
	static string ActPoint(int n) { return "tap ObjJobs[" + (n - 1) + "]"; }
	static string Job(int n) { return "tap ObjJobs[" + (n - 1) + "]/BTN_JobName" + n; }

	static SaveData Save { get { return Main.MySaveData; } }

	static Vector3 Position(string path) { return GameObject.Find(path).transform.position; }

	// Job 1: each career shows its level, work-style and ability requirements, a lock with the audition it asks
	// for; a refused choice opens its popup, an allowed one opens the map.
	[Fact]
	public void CareerListShowsRequirementsAndRefusedChoicesOpenTheirPopups()
	{
		StartOnStreet();
		GameTry.Run("call StatusBarPanel.GoQuickMenu Career", "frames 20");
		Assert.Equal("TOPTALENT_Scene7", Application.loadedLevelName);
		string model = GameTry.Run("show JobSlot1"), star = GameTry.Run("show JobSlot2"), host = GameTry.Run("show JobSlot3");
		Assert.Contains("TEXT_CareerName (SpriteText) \"Model\"", model);
		Assert.Contains("Text_LvValue (SpriteText) \"1\"", model);
		Assert.Contains("Text_WorkValue (SpriteText) \"10\"", model);
		Assert.Contains("Text_StrValue (SpriteText) \"Lv.5\"", model);
		Assert.DoesNotContain("CareerLockMark", model);
		// The start's popups are taken away so the taps below open their own.
		NoPopup();
		Assert.Contains("Text_RankValue (SpriteText) \"Newbie audition\"", star);
		Assert.Contains("Text_LvValue (SpriteText) \"3\"", star);
		Assert.Contains("CareerLockMark", host);

		GameTry.Run("tap JobSlot2/CareerSlot(Clone)/BTN_Career");
		Assert.Equal("POPUP_STR_WARNINGAUDITIONPASS_OK", PopupTask.curTask.strIndex);
		GameTry.Run("tap JobSlot3/CareerSlot(Clone)/BTN_Career");
		Assert.True(PopupTask.IsContains("POPUP_STR_NOTENOUGHLevel_OK"));
		Assert.Null(Main.g_CareerKindData);

		GameTry.Run("tap JobSlot1/CareerSlot(Clone)/BTN_Career");
		Assert.Equal(1u, Main.g_CareerKindData.m_nIndex);
		Assert.True(Main.g_bCareerMapOpen);
		Assert.Equal(EnumList.MenuDepth.CareerMap, StatusBarPanel.g_CurMenuScene);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// A career asking for more work style than the outfit has sends to the dress room's work styles; an audition
	// pass, or having passed the career once, opens an audition career, the level still counts.
	[Fact]
	public void StyleAuditionPassAndLevelDecideTheChoice()
	{
		StartOnStreet();
		int[] items = Main.g_MyCharacter.m_nCurItemIndex;
		// The bottoms picked at the start are taken off, which brings work style under Model's 10.
		// IndexOf gives -1 when 4001 is not worn, and the write then throws.
		items[Array.IndexOf(items, 4001)] = -1;
		GameTry.Run("call StatusBarPanel.GoQuickMenu Career", "frames 20");
		NoPopup();
		GameTry.Run("tap JobSlot1/CareerSlot(Clone)/BTN_Career");
		Assert.Equal("POPUP_STR_NOTENOUGHSTYLE_GOSTAY", PopupTask.curTask.strIndex);
		Assert.Equal(EnumList.StyleType.WorkStyle, ViewDressRoom.g_CurStyleTypeWillGo);
		Assert.Null(Main.g_CareerKindData);

		CareerKindData star = null;
		Main.g_CareerKindDataTable.LookupData(2, ref star);
		JSONObject career = Save.m_CareerSaveData.GetCareer(2);
		// 250 exp is 100 to level 2 and 150 to level 3, the level career 2 asks for, so only the
		// audition still locks it.
		Save.IncreaseExp(250);
		Assert.True(Main.g_CareerKindDataTable.isLocked(star, career));
		CashItemData pass = new CashItemData { m_nIndex = 101, m_nDurationTimeDay = 7 };
		Save.m_CareerSaveData.applyAuditionPass(pass);
		Assert.False(Main.g_CareerKindDataTable.isLocked(star, career));
		// Eight days runs past the pass's 7.
		Main.GlobalTime = Main.GlobalTime.AddDays(8);
		Assert.True(Main.g_CareerKindDataTable.isLocked(star, career));
		// Having passed the career once opens it with no pass.
		Save.m_CareerSaveData.MakeAuditionPassOver(career);
		Assert.False(Main.g_CareerKindDataTable.isLocked(star, career));
	}

	// Job 2: a studio icon sends the car along the road, a tween to each crossing whose end moves it on, to the
	// studio's scene; the status bar's Back from the studio brings the map back with the car at that studio.
	[Fact]
	public void CarDrivesAlongTheRoadToTheStudioAndBackRestoresTheMap()
	{
		StartOnStreet();
		OpenMapOfModel();
		Vector3 goal = Position("CareerMap/ObjGoals[2]");
		List<Vector3> passed = new List<Vector3>();
		GameTry.Run("tap CareerMap/ObjStudios[0]");
		Assert.True(CarrerMapControl.IsCarMoving);
		// One frame at a time while the map's scene stays, at most 60. Each new car position is
		// kept, so the tween's ends at the crossings are caught.
		for (int i = 0; i < 60 && Application.loadedLevelName == "TOPTALENT_Scene7"; i++)
		{
			GameObject car = GameObject.Find("CareerMap/ObjCar");
			if (car != null && !passed.Contains(car.transform.position)) passed.Add(car.transform.position);
			GameTry.Run("frames 1");
		}
		foreach (Vector3 crossing in new[] { new Vector3(-2, 0, 0), new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(2, -2, 0), goal })
			Assert.Contains(crossing, passed);
		// A crossing off the route to studio 1 is never passed.
		Assert.DoesNotContain(new Vector3(0, 2, 0), passed);
		GameTry.Run("frames 10");
		Assert.Equal("TOPTALENT_Scene7_Studio", Application.loadedLevelName);
		Assert.Equal(1, Main.g_nCareerSetNo);
		Assert.Equal(2, Main.g_nCareerMapCarStopSetNum);

		// At most 5 reward popups are closed, so a popup that stays cannot hold the test.
		for (int i = 0; i < 5 && PopupTask.g_IsPopupOpened; i++) GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
		GameTry.Run("call Main.g_MissionCheck.EndTutorial");   // mission 1 started the tutorial over
		GameTry.Run("call Input.ReleaseKey Escape", "frames 20");   // the phone's Back key: the global market has no Back button
		Assert.Equal("TOPTALENT_Scene7", Application.loadedLevelName);
		Assert.True(Main.g_bCareerMapOpen);
		Assert.Equal(EnumList.MenuDepth.CareerMap, StatusBarPanel.g_CurMenuScene);
		// Back puts the car at the studio it drove to, stop set 2.
		Assert.Equal(goal, Position("CareerMap/ObjCar"));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 3: each tap of a job costs one energy and pays the job's coin and exp, the last one its completion
	// reward; rounds follow each other, a finished set goes back to the map, the last set completes the career:
	// the first time at a star level pays that star's reward and shows the result.
	[Fact]
	public void StudioJobsPayTheirRewardsAndTheLastSetCompletesTheCareer()
	{
		StartOnStreet();
		OpenMapOfModel();
		GameTry.Run("tap CareerMap/ObjStudios[0]", "frames 40");
		Assert.Equal("TOPTALENT_Scene7_Studio", Application.loadedLevelName);
		uint energy = Save.Energy, coin = Save.Coin, exp = Save.Exp;

		GameTry.Run(ActPoint(1), Job(1));
		// A tap pays 20 coin and 5 exp, so the second, last tap pays 70 coin and 25 exp: the job's
		// 20 and 5 plus a completion reward of 50 and 20.
		Assert.Equal(new uint[] { energy - 1, coin + 20, exp + 5 }, new uint[] { Save.Energy, Save.Coin, Save.Exp });
		GameTry.Run(Job(1));
		Assert.Equal(new uint[] { energy - 2, coin + 90, exp + 30 }, new uint[] { Save.Energy, Save.Coin, Save.Exp });

		// the second job of the set stands at act point 3; its end completes the set
		Assert.Contains("\"Pose practice\"", GameTry.Run(ActPoint(3), "show ObjJobs[2]"));
		GameTry.Run(Job(3), Job(3), "frames 20");
		Assert.Equal("TOPTALENT_Scene7", Application.loadedLevelName);
		Assert.True(Main.g_bCareerMapOpen);
		Assert.Equal(1f, Main.g_CareerKindDataTable.getStudioCompleteRatio(Main.g_CareerKindData, 1));
		// A finished studio no longer takes taps; the next one does.
		Assert.False(GameObject.Find("CareerMap/ObjStudios[0]").collider.enabled);
		Assert.True(GameObject.Find("CareerMap/ObjStudios[1]").collider.enabled);

		GameTry.Run("tap CareerMap/ObjStudios[1]", "frames 60");
		Assert.Equal(2, Main.g_nCareerSetNo);
		uint cash = Save.Cash;
		GameTry.Run(ActPoint(2), Job(2), Job(2), Job(2), "frames 20");
		// Set 2's completion pays 1 cash.
		Assert.Equal(cash + 1, Save.Cash);
		Assert.Equal("TOPTALENT_Scene7", Application.loadedLevelName);

		// the last set completes the career
		GameTry.Run("tap CareerMap/ObjStudios[2]", "frames 60");
		Assert.Equal(3, Main.g_nCareerSetNo);
		cash = Save.Cash;
		GameTry.Run(ActPoint(4), Job(4), Job(4));
		Assert.Equal(cash + 20, Save.Cash);
		// Nine taps in all, one energy each: job 1 twice, job 3 twice, job 2 three times, job 4
		// twice.
		Assert.Equal(energy - 9, Save.Energy);
		coin = Save.Coin;
		GameTry.Run("frames 20");
		Assert.Equal("TOPTALENT_Scene7", Application.loadedLevelName);
		// The career's completion pays its coin only after the frames that bring the map back,
		// hence the coin taken just before them.
		Assert.Equal(coin + 200, Save.Coin);
		Assert.Equal("CareerResult", PopupTask.curTask.strIndex);
		// The Acting level is not raised here, so the career completes at 0 stars.
		Assert.Equal("0", PopupTask.curTask.strParam1);
		Assert.Contains("\"1 times\"", GameTry.Run("show JobSlot1"));
		JSONObject career = Save.m_CareerSaveData.GetCareer(1);
		Assert.Equal(1, (int)career.GetField("CompleteCount").n);
		Assert.True(Save.m_CareerSaveData.HasRewardRecord(1, 0));
		// The studio's count is back at 0 once the career completes.
		Assert.Equal(0, (int)Save.m_CareerSaveData.GetStudio(1, 1).GetField("CompleteCount").n);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Stars are the required ability's level over the requirement, 0..4; a star level reached before pays the
	// base coin reward instead of its own.
	[Fact]
	public void CareerCompletionPaysTheStarRewardOnceThenTheBaseReward()
	{
		StartOnStreet();
		CareerKindData model = null;
		Main.g_CareerKindDataTable.LookupData(1, ref model);
		Main.g_CareerKindData = model;
		Save.IncreaseAbilityExp(AbilityEnum.AbilityType.Acting, 120);
		Assert.Equal(3, Save.GetAbilityLevel(AbilityEnum.AbilityType.Acting));
		uint coin = Save.Coin, cash = Save.Cash;

		Main.g_bCareerDoComplete = true;
		GameTry.Run("call StatusBarPanel.GoQuickMenu Career", "frames 20");
		// First completion at 2 stars pays that star's 500.
		Assert.Equal(coin + 500, Save.Coin);
		Assert.Equal("2", PopupTask.curTask.strParam1);
		Main.g_bCareerDoComplete = true;
		GameTry.Run("call StatusBarPanel.GoQuickMenu Street", "frames 20", "call StatusBarPanel.GoQuickMenu Career", "frames 20");
		// The second completion at 2 stars pays only the base 100 (600 - 500).
		Assert.Equal(coin + 600, Save.Coin);

		// With 1000 more Acting exp the stars reach 4, the highest, whose reward is 5 cash.
		Save.IncreaseAbilityExp(AbilityEnum.AbilityType.Acting, 1000);
		Main.g_bCareerDoComplete = true;
		GameTry.Run("call StatusBarPanel.GoQuickMenu Street", "frames 20", "call StatusBarPanel.GoQuickMenu Career", "frames 20");
		Assert.Equal(cash + 5, Save.Cash);
		Assert.True(Save.m_CareerSaveData.HasRewardRecord(1, 4));
	}

	// Without energy a job is not worked: the energy popup, nothing paid, the job's count unchanged.
	[Fact]
	public void StudioWithoutEnergyOpensTheEnergyPopupAndPaysNothing()
	{
		StartOnStreet();
		OpenMapOfModel();
		GameTry.Run("tap CareerMap/ObjStudios[0]", "frames 40", ActPoint(1));
		// Energy is drained to 0; NoPopup makes the energy popup the current task.
		Save.DecreaseEnergy(Save.Energy);
		NoPopup();
		uint coin = Save.Coin, exp = Save.Exp;
		GameTry.Run(Job(1));
		Assert.Equal("POPUP_STR_NOTENOUGHENERGY_GOSTAY", PopupTask.curTask.strIndex);
		Assert.Equal(new uint[] { coin, exp }, new uint[] { Save.Coin, Save.Exp });
		// The job's count stays at 0: the refused tap is not counted.
		Assert.Equal(0, (int)Save.m_CareerSaveData.GetAction(1, 1, 1).GetField("CompleteCount").n);
	}

	// Job 4: exp raises the level by characterEXP_table with the level-up effect, and a level opens what asks for
	// it; ability exp raises each ability by statusEXP_table up to its highest level.
	[Fact]
	public void ExpRaisesTheLevelsByTheTables()
	{
		StartOnStreet();
		CareerKindData host = null;
		Main.g_CareerKindDataTable.LookupData(3, ref host);
		AbilityJobListData pushUps2 = null;
		Main.g_AbilityJobListTable.LookupData(2, ref pushUps2);
		Assert.True(Main.g_AbilityJobListTable.isLocked(pushUps2));

		GameTry.Run("call Main.MySaveData.IncreaseExp 120");
		Assert.Equal(2u, Save.GetMyLevel());
		// Level 1 takes 100 exp, so 120 leaves 20 in level 2, with 150 to the next.
		Assert.Equal(20u, Save.GetExpInLevel());
		Assert.Equal(150u, Save.GetNextLevelupExp());
		Assert.Contains(PlayerLoop.Roots(), g => g.name == "ObjLevelUpEffect(Clone)");
		Assert.False(Main.g_AbilityJobListTable.isLocked(pushUps2));
		Assert.True(Main.g_CareerKindDataTable.isLocked(host, null));
		// 700 exp in all reaches level 5, the host career's level.
		GameTry.Run("call Main.MySaveData.IncreaseExp 580");
		Assert.Equal(5u, Save.GetMyLevel());
		Assert.False(Main.g_CareerKindDataTable.isLocked(host, null));

		GameTry.Run("call Main.MySaveData.IncreaseAbilityExp Talk 130");
		Assert.Equal(3, Save.GetAbilityLevel(AbilityEnum.AbilityType.Talk));
		// 130 ability exp takes 120 to reach level 3, leaving 10 of the next 90.
		Assert.Equal(10u, Save.GetAbillityExpInLevel(AbilityEnum.AbilityType.Talk));
		Assert.Equal(90u, Save.GetAbillityNextLevelupExp(AbilityEnum.AbilityType.Talk));
		GameTry.Run("call Main.MySaveData.IncreaseAbilityExp Talk 5000");
		Assert.Equal(Main.g_AbilityExpTable.MAX_LEVEL, Save.GetAbilityLevel(AbilityEnum.AbilityType.Talk));
		// Ability exp goes only to the named ability: Charm stays at 1.
		Assert.Equal(1, Save.GetAbilityLevel(AbilityEnum.AbilityType.Charm));
	}

	// Job 5: the street's scheduler sells a self-development job for coin, registers its push, finishes it on
	// the clock; collecting pays coin, exp and ability exp. A running job finishes now for cash, less as it runs.
	[Fact]
	public void SchedulerJobRunsOnTheClockPaysOutAndFinishesNowForCash()
	{
		StartOnStreet();
		Save.IncomeCoin(500, true);
		GameTry.Run("tap ScriptObject_Schedular/ButtonSchedular", "frames 30");
		Assert.Contains("\"Push-ups\"", GameTry.Run("show ShopScrollList/ItemSlot1"));
		uint coin = Save.Coin, exp = Save.Exp;
		string log = GameTry.Logged("tap ShopScrollList/ItemSlot1/PrefabShopSlot(Clone)", "frames 30");
		Assert.Contains("local push 11000 set", log);
		Assert.Equal(coin - 50, Save.Coin);
		Assert.Equal(AbilityEnum.JobSlotStatus.Doing, SchedularMain.JobSlotDatas[0].m_Status);
		// Push-ups run 5 minutes. A moment after the start the clock shows 00:04:5x, and only that
		// prefix is checked.
		Assert.Contains("\"00:04:5", GameTry.Run("show ObjJobSlots[0]/Complete_TimeValue"));

		Main.GlobalTime = Main.GlobalTime.AddMinutes(5);
		// The frames let the scheduler see the clock past the job's end.
		GameTry.Run("frames 2");
		Assert.Equal(AbilityEnum.JobSlotStatus.Complete, SchedularMain.JobSlotDatas[0].m_Status);
		log = GameTry.Logged("tap ObjJobSlots[0]", "frames 30");
		Assert.Contains("local push 11000 cancelled", log);
		Assert.Equal(AbilityEnum.JobSlotStatus.Wait, SchedularMain.JobSlotDatas[0].m_Status);
		// The job cost 50 and collecting paid 20, hence coin - 30.
		Assert.Equal(new uint[] { coin - 30, exp + 5, 10 }, new uint[] { Save.Coin, Save.Exp, Save.m_nAbilityExp[0] });
		// 10 ability exp of the 50 the next ability level asks for.
		Assert.Contains("\"10/50\"", GameTry.Run("show ObjJobSlots[0]/TEXT_EXPValue"));

		GameTry.Run("tap ObjJobSlots[1]", "frames 30", "tap ShopScrollList/ItemSlot1/PrefabShopSlot(Clone)", "frames 40");
		Assert.Equal(6u, SchedularMain.JobSlotDatas[1].m_nDoingJobNo);
		Main.GlobalTime = Main.GlobalTime.AddMinutes(2.5);
		GameTry.Run("tap ObjJobSlots[1]", "frames 30");
		// Halfway through the 5 minutes, finishing now costs 10 cash, where it costs 20 just after
		// the start.
		Assert.Contains("Text_CashValue (SpriteText) \"10\"", GameTry.Run("show ShopScrollList/ItemSlot1"));
		// Cash enough for the 10, whatever the start gave.
		Save.IncomeCash(30, true);
		uint cash = Save.Cash;
		GameTry.Run("tap ShopScrollList/ItemSlot1/PrefabShopSlot(Clone)/Status_item_info/BTN_FinishNow");
		Assert.Equal(cash - 10, Save.Cash);
		Assert.Equal(AbilityEnum.JobSlotStatus.Complete, SchedularMain.JobSlotDatas[1].m_Status);
		// A fresh SaveData read from storage shows the finish is saved, not only held in memory.
		SaveData saved = new SaveData();
		saved.Load();
		Assert.Equal(AbilityEnum.JobSlotStatus.Complete, ((AbilityJobSlotData)saved.a_AbilityJobData[1]).m_Status);
		GameTry.Run("tap ObjJobSlots[1]", "frames 30");
		Assert.Equal(10u, Save.m_nAbilityExp[1]);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// A job above the level, or dearer than the coin, is not started; finishing now without the cash keeps it running.
	[Fact]
	public void SchedulerRefusesLockedJobsAndMissingCoinOrCash()
	{
		StartOnStreet();
		GameTry.Run("tap ScriptObject_Schedular/ButtonSchedular", "frames 30");
		NoPopup();
		GameTry.Run("tap ShopScrollList/ItemSlot2/PrefabShopSlot(Clone)");
		Assert.Equal("POPUP_STR_NOTENOUGHLevel_OK", PopupTask.curTask.strIndex);
		GameTry.Run("tap ShopScrollList/ItemSlot1/PrefabShopSlot(Clone)", "frames 30");
		Assert.True(PopupTask.IsContains("POPUP_STR_NOTENOUGHCOIN_GOSTAY"));
		Assert.Equal(AbilityEnum.JobSlotStatus.Wait, SchedularMain.JobSlotDatas[0].m_Status);

		// Exactly the price of push-ups, so coin ends at 0.
		Save.IncomeCoin(50, true);
		GameTry.Run("tap ShopScrollList/ItemSlot1/PrefabShopSlot(Clone)", "frames 30", "tap ObjJobSlots[0]", "frames 40");
		Assert.Equal(0u, Save.Coin);
		Assert.Contains("Text_CashValue (SpriteText) \"20\"", GameTry.Run("show ShopScrollList/ItemSlot1"));
		GameTry.Run("tap ShopScrollList/ItemSlot1/PrefabShopSlot(Clone)/Status_item_info/BTN_FinishNow");
		Assert.True(PopupTask.IsContains("POPUP_STR_NOTENOUGHCASH_GOSTAY"));
		Assert.Equal(AbilityEnum.JobSlotStatus.Doing, SchedularMain.JobSlotDatas[0].m_Status);
	}
}
