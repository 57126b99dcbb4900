using System;
using UnityEngine;
using Xunit;

// Character creation, the dress room, the shops, the salon, the character model and items that run out, driven as the
// Player drives them, behind the licence check.
public class DressTests
{
	/// <summary>
	/// Statics survive from test to test in the same process, so these read the live save and model
	/// at each use rather than keeping a copy.
	/// </summary>
	static SaveData Save { get { return Main.MySaveData; } }
	/// <summary>
	/// Worn is the saved set. OnModel is what the character shows, which differs while trying on in
	/// the shop or previewing in the salon.
	/// </summary>
	static int[] Worn { get { return Main.MySaveData.m_nWearItemIndex; } }
	static int[] OnModel { get { return Main.g_MyCharacter.m_nCurItemIndex; } }

	// The game start behind the check (saves loaded, the body of the game start), at the character creation.
	static void StartInCreation()
	{
		// Boot leaves these statics as the last test left them. They are cleared here so a popup
		// queue, a load flag, a salon bill or a dress-room target cannot carry over.
		GameTry.Boot(true);
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		LoadTransition.IsLoad = LoadTransition.loadStatusBar = false;
		Main.IsGameStart = false;
		Main.g_MyCharacter = null;
		SalonMain.g_nAllPayValue = 0;
		ViewDressRoom.g_CurStyleTypeWillGo = EnumList.StyleType.WorkStyle;
		ViewDressRoom.g_bUnableOutDoor = false;
		GameTry.Launch();
		// The body of the game start, called in its own order.
		GameTry.Run("call Main.MySaveData.Load", "call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData",
			"call Main.MySaveData.GetGrade0Items", "call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter");
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date;
		// 10:00 falls between the sale hours (every fourth hour), so prices stay at list price
		// unless a test moves the clock.
		Main.GlobalTime = Main.GlobalTime.Date.AddHours(10);
		GameTry.Run("call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false", "frames 10");
		Assert.Equal("TOPTALENT_Scene2", Application.loadedLevelName);
	}

	// A new character in the starter top, bottoms and shoes on the street, the mission popups closed and the guided
	// tutorial over (it pins the dress room to its first tab).
	static void StartOnStreet()
	{
		StartInCreation();
		// 2001, 4001 and 5001 are the starter top, bottoms and shoes. Without the shoes the street
		// refuses the outfit.
		GameTry.Run("tap g_Button_Next", "tap UI_POPUP_Normal_Panel/Button_Yes", "frames 20", "tap 2001", "tap 4001", "tap 5001",
			"tap g_Button_Exit", "tap UI_POPUP_Normal_Panel/Button_OK", "frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		Save.m_MissionData.m_blnVisitDress = true;
		GameTry.Run("frames 5");
		CloseRewardPopups();
		// Per the comment above, the tutorial pins the dress room to its first tab, and the tab
		// tests need it ended.
		Main.g_MissionCheck.EndTutorial();
	}

	static void CloseRewardPopups()
	{
		// At most ten popups are closed, so a popup that keeps coming back fails the assert
		// instead of looping.
		for (int i = 0; i < 10 && PopupTask.g_IsPopupOpened; i++)
			GameTry.Run("tap UI_POPUP_Reward_Panel/Button_OK", "frames 5");
		Assert.False(PopupTask.g_IsPopupOpened);
	}

	static string Show(string path) { return GameTry.Run("show \"" + path + "\""); }
	/// <summary>
	/// "none" lets a test compare the popup key as a string when nothing is open.
	/// </summary>
	static string Popup() { return PopupTask.g_IsPopupOpened ? PopupTask.curTask.strIndex : "none"; }
	static string PopupText() { return Show("UI_POPUP_Normal_Panel/Text_Content"); }

	// Opens a shop of the shop list (slot 1: grade 1) from the street.
	static void OpenShop()
	{
		GameTry.Run("tap g_ButtonMenu_Shop", "frames 20", "tap \"Slot1/m_ObjShopSlots[0](Clone)\"", "frames 20");
		Assert.Equal(EnumList.MenuDepth.ShopSub, StatusBarPanel.g_CurMenuScene);
	}

	// Job 1: hair, hair colour and skin, then a starter outfit; the outfit must be street-ready; the save keeps it all.
	[Fact]
	public void CreationSavesTheLookAndOutfitAndGoesToTheStreet()
	{
		StartInCreation();
		Assert.Contains("101 (UIRadioBtn, Renderer) value=True", Show("m_ScrollList"));
		GameTry.Run("tap 102", "tap BTN_Color", "frames 20", "tap 3", "tap BTN_Skin", "frames 20", "tap 2");
		Assert.Contains("\"Tan skin\"", Show("g_Text_ItemName"));
		// From index 14: hair 102, face 51, -1, skin 2, hair colour 3. These are the taps above,
		// shown on the model before anything is saved.
		Assert.Equal(new[] { 102, 51, -1, 2, 3 }, OnModel[14..19]);

		GameTry.Run("tap g_Button_Next");
		Assert.Contains("\"Start with this look?\"", PopupText());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes", "frames 20", "tap 2001", "tap 4001", "tap g_Button_Exit");
		// Top and bottoms without shoes are refused, and the character is not yet marked created.
		Assert.Equal("POPUP_STR_REQOUT_OK", Popup());
		Assert.False(Save.m_blnCreatedCharacter);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "tap 5001", "tap g_Button_Exit");
		Assert.Equal("POPUP_STR_INGAME_OK", Popup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 10");
		Assert.Equal("TOPTALENT_Scene3", Application.loadedLevelName);
		Assert.True(Main.IsGameStart);

		// Reads the save back, so the asserts check what was written rather than what is in
		// memory.
		Save.Load();
		Assert.True(Save.m_blnCreatedCharacter);
		Assert.Equal(new[] { -1, 2001, -1, 4001, 5001 }, Worn[0..5]);
		Assert.Equal(new[] { -1, -1, 102, 51, -1, 2, 3 }, Worn[12..19]);
	}

	// Job 2: the owned items by tab, worn and taken off (the inner wear comes back), saved at each change; the street
	// refuses an outfit without clothes and shoes; the closet board opens the cash shop's upgrades.
	[Fact]
	public void DressRoomWearsTakesOffAndSavesTheWornSet()
	{
		StartOnStreet();
		Save.ApplyReward(EnumList.RewardType.ITEM, 7004);
		GameTry.Run("tap g_ButtonMenu_Dress", "frames 30");
		Assert.Equal(EnumList.MenuDepth.Dress, StatusBarPanel.g_CurMenuScene);
		// 50 is the closet limit. The shop test sets MaxClosetSize back to it.
		Assert.Contains("\"6/50\"", Show("UI_DressRoom Panel/Text_ClosetSize"));
		Assert.Contains("7004 (UIRadioBtn", Show("UI_DressRoom Panel/m_ScrollList"));  // New: the reward

		GameTry.Run("tap BTN_Top", "frames 10");
		Assert.Contains("2001 (UIRadioBtn", Show("UI_DressRoom Panel/m_ScrollList"));
		GameTry.Run("tap 2001");
		// Taking the top off puts the inner top 301 on, and LoadNormal below shows it was saved at
		// once.
		Assert.Equal(-1, Worn[(int)EnumList.ItemGroup.Top]);
		Assert.Equal(301, Worn[(int)EnumList.ItemGroup.InnerUp]);
		Save.LoadNormal();
		Assert.Equal(301, Worn[(int)EnumList.ItemGroup.InnerUp]);

		GameTry.Run("tap g_ButtonMenu_Shop");
		// With only inner wear on top, the street menus are refused and the dress room stays open.
		Assert.Equal("POPUP_STR_REQOUT_OK", Popup());
		Assert.Equal(EnumList.MenuDepth.Dress, StatusBarPanel.g_CurMenuScene);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "tap 2001");
		Save.LoadNormal();
		Assert.Equal(new[] { -1, 2001, -1, 4001, 5001 }, Worn[0..5]);
		Assert.Equal(-1, Worn[(int)EnumList.ItemGroup.InnerUp]);

		// the shoes tab lists the bags after the shoes: a bag is worn and taken off there
		GameTry.Run("tap BTN_Shoes", "frames 10");
		Assert.Contains("6001 (UIRadioBtn", Show("UI_DressRoom Panel/m_ScrollList"));
		GameTry.Run("tap 6001");
		Assert.Equal(6001, Worn[(int)EnumList.ItemGroup.Bag]);
		GameTry.Run("tap 6001");
		Assert.Equal(-1, Worn[(int)EnumList.ItemGroup.Bag]);

		// the Club style tab lists the club-style items: the starter dress is worn from there
		GameTry.Run("tap StyleTabs/BTN_Club", "frames 10", "tap BTN_Dress", "frames 10");
		Assert.Contains("1001 (UIRadioBtn", Show("UI_DressRoom Panel/m_ScrollList"));
		GameTry.Run("tap 1001");
		Assert.Equal(1001, Worn[(int)EnumList.ItemGroup.Onepiece]);
		GameTry.Run("tap StyleTabs/BTN_Work", "frames 10");

		// the accessory tab: its first tap tells of Accessory Mania; a second accessory takes the first off
		GameTry.Run("tap BTN_Acc", "frames 10");
		Assert.Equal("POPUP_STR_ACCESSORYMANIA_GOSTAY", Popup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Stay", "tap 7004");
		Assert.Equal(7004, Worn[(int)EnumList.ItemGroup.LeftHandA]);

		// The closet board is pressed by its screen position, got through the GUI camera.
		Camera gui = GameObject.FindWithTag("GUICamera").GetComponent<Camera>();
		Vector3 board = gui.WorldToScreenPoint(GameObject.Find("Back_ClosetSize").transform.position);
		GameTry.Run("call Input.ReleasePointer " + board.x + "," + board.y + ",0", "frames 20");
		// It leads to the cash shop (Scene6) opened at its upgrade page.
		Assert.Equal(EnumList.CashItemShopType.UPGRADE, Main.g_nCashReservedOpenpage);
		Assert.Equal("TOPTALENT_Scene6", Application.loadedLevelName);
	}

	// A tab pressed while the list is still being built is not taken: the list holds the one tab's slots.
	[Fact]
	public void TabPressedWhileTheListIsBuiltLeavesOneTabsSlots()
	{
		StartOnStreet();
		Save.ApplyReward(EnumList.RewardType.ITEM, 5002);
		Save.ApplyReward(EnumList.RewardType.ITEM, 6002);
		GameTry.Run("tap g_ButtonMenu_Dress", "frames 30");
		// Tapped directly with one frame between, so the second tab comes while the shoes list is
		// still being built.
		GameObject.Find("BTN_Shoes").GetComponent<UIRadioBtn>().Tap();
		TopTalentPlayer.Commands.RunFrames(1);
		GameObject.Find("BTN_Top").GetComponent<UIRadioBtn>().Tap();
		string list = GameTry.Run("frames 10", "show \"UI_DressRoom Panel/m_ScrollList\"");
		// The shoes list is kept and the top list never appears: the late tab was not taken.
		Assert.Contains("5001 (UIRadioBtn", list);
		Assert.DoesNotContain("2001 (UIRadioBtn", list);
	}

	// Undress takes everything off down to the inner wear.
	[Fact]
	public void UndressLeavesTheInnerWearAndKeepsThePlayerIn()
	{
		StartOnStreet();
		GameTry.Run("tap g_ButtonMenu_Dress", "frames 30", "tap Button_Dress_Undress", "frames 2");
		// All twelve outer groups are off and the inner wear 301 and 302 stays on. That still
		// fails CheckStreetOut, so the salon is refused.
		Assert.Equal(new[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 301, 302 }, Worn[0..14]);
		Assert.False(Main.g_MyCharacter.CheckStreetOut());
		GameTry.Run("tap g_ButtonMenu_Salon");
		Assert.Equal("POPUP_STR_REQOUT_OK", Popup());
	}

	// Job 3: the shop list by grade (a locked shop), try on, buy with coin, the closet limit, not enough cash; leaving the
	// shop puts the saved outfit back.
	[Fact]
	public void ShopTriesOnAndBuysWithCoinAndRefusesWithoutMoney()
	{
		StartOnStreet();
		Save.IncomeCoin(1000);
		uint coin = Save.Coin;
		GameTry.Run("tap g_ButtonMenu_Shop", "frames 20");
		string list = Show("UI_ShopList Panel/m_ScrollList");
		// Shop 2 needs 3 and shows a lock. Tapping it gives the level popup, not the shop.
		Assert.Contains("Shop_Req_Size (SpriteText) \"3\"", list);
		Assert.Contains("m_ObjLock(Clone)", list);
		GameTry.Run("tap \"Slot2/m_ObjShopSlots[1](Clone)\"");
		Assert.Equal("POPUP_STR_NOTENOUGHLevel_OK", Popup());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "tap \"Slot1/m_ObjShopSlots[0](Clone)\"", "frames 20");
		Assert.Equal(1, ViewDressRoom.g_ShopGrade);
		Assert.Contains("3001 (UIRadioBtn", Show("UI_DressRoom Panel/m_ScrollList"));  // Hot
		// In the shop the model starts bare in the outfit groups, while the worn set stays in the
		// save.
		Assert.Equal(new[] { -1, -1, -1, -1, -1 }, OnModel[0..5]);

		GameTry.Run("tap BTN_Outer", "frames 10", "tap 3001");
		Assert.Equal(3001, OnModel[(int)EnumList.ItemGroup.Jacket]);
		// The limit is set to the current count, so the purchase is refused as full and no coin is
		// taken.
		Save.MaxClosetSize = (ushort)Save.GetMyClosetSize();
		// A second tap on the item being tried on asks to buy it.
		GameTry.Run("tap 3001");
		Assert.Contains("\"Buy Office jacket for 500 coins?\"", PopupText());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes");
		Assert.Equal("POPUP_STR_NOTENOUGHCLOSET_GOSTAY", Popup());
		Assert.Equal(coin, Save.Coin);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Stay");
		Save.MaxClosetSize = 50;
		GameTry.Run("tap 3001", "tap UI_POPUP_Normal_Panel/Button_Yes", "frames 5");
		Assert.Equal(coin - 500, Save.Coin);
		Assert.True(Save.m_ItemList.IsExist(3001));
		Assert.True(Save.m_ItemList.IsNew(3001));
		GameTry.Run("frames 20", "tap 3001");                          // owned: no second purchase
		Assert.Equal("none", Popup());

		// 5002 is tapped twice, to try on and then to buy. It costs cash, which the new save does
		// not hold.
		GameTry.Run("frames 20", "tap BTN_Shoes", "frames 10", "tap 5002", "tap 5002");
		Assert.Contains("\"Buy Pumps for 5 cash?\"", PopupText());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes", "frames 5");
		Assert.Equal("POPUP_STR_NOTENOUGHCASH_GOSTAY", Popup());
		Assert.False(Save.m_ItemList.IsExist(5002));
		// Escape goes back to the shop list, and the model gets the saved outfit back.
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Stay", "call Input.ReleaseKey Escape", "frames 20");
		Assert.Equal(EnumList.MenuDepth.Shop, StatusBarPanel.g_CurMenuScene);
		Assert.Equal(new[] { -1, 2001, -1, 4001, 5001 }, OnModel[0..5]);
	}

	// Sale hours: every fourth hour one grade's sale items cost their sale price, shown on the slot and in the buy
	// popup and charged; when the hour starts while the shop is open, its list is rebuilt with the sale marks.
	[Fact]
	public void SaleHourShowsAndChargesTheSalePrice()
	{
		StartOnStreet();
		Save.IncomeCoin(1000);
		uint coin = Save.Coin;
		OpenShop();
		// Two seconds before 16:00, a sale hour. The list built now has no sale price, and the 30
		// frames below carry the clock past the hour.
		Main.GlobalTime = Main.GlobalTime.Date.AddHours(15).AddMinutes(59).AddSeconds(58);
		GameTry.Run("tap BTN_Outer", "frames 10");
		Assert.DoesNotContain("CostValue", Show("UI_DressRoom Panel/m_ScrollList"));
		GameTry.Run("frames 30");
		Assert.True(Main.IsSaleTime());
		Assert.Equal(1, ViewShopList.s_nSaledGrade);
		// 250 is the sale price of the 500-coin jacket, shown on its slot once the list is
		// rebuilt.
		Assert.Contains("CostValue (SpriteText) \"250\"", Show("UI_DressRoom Panel/m_ScrollList"));
		// Minutes and seconds left of the sale hour, so just after 16:00 it reads 59:5x.
		Assert.Contains("TEXT_TimeValue (SpriteText) \"59:5", Show("UI_DressRoom Panel/g_ObjSaleMark"));   // left of the hour
		// Exceptions thrown during frames are collected here, and the rebuild while open must add
		// none.
		Assert.Empty(PlayerLoop.Exceptions);

		GameTry.Run("tap 3001", "tap 3001");
		Assert.Contains("\"Buy Office jacket for 250 coins?\"", PopupText());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes", "frames 5");
		Assert.Equal(coin - 250, Save.Coin);

		// At 17:00 no grade is on sale (-1) and the jacket's sale price is off.
		Main.GlobalTime = Main.GlobalTime.Date.AddHours(17);
		int item = 0, grade = 0;
		Main.g_ItemDataTable.CheckSaleItem(ref item, ref grade);
		Assert.Equal(-1, grade);
		ItemData jacket = null;
		Main.g_ItemDataTable.LookupData(3001, ref jacket);
		Assert.False(jacket.m_bChangeCostEnable);
	}

	// Job 4: a previewed change is paid on the second tap; undo puts the paid look back; buy all pays the previews and
	// keeps them in the save; leaving with unpaid changes asks, and No undoes them.
	[Fact]
	public void SalonChargesForChangesUndoesAndAsksOnLeaving()
	{
		StartOnStreet();
		Save.IncomeCoin(5000);
		uint coin = Save.Coin;
		GameTry.Run("tap g_ButtonMenu_Salon", "frames 30");
		Assert.Equal("TOPTALENT_Scene8", Application.loadedLevelName);
		GameTry.Run("tap BTN_Face", "frames 15", "tap 52", "frames 10");
		Assert.Equal(52, OnModel[(int)EnumList.ItemGroup.Face]);
		// The preview shows its price in the total but is not charged until the second tap.
		Assert.Contains("\"1000\"", Show("g_Text_AllPay"));
		GameTry.Run("tap 52");
		Assert.Contains("\"Buy Cool face for 1000 coins?\"", PopupText());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes", "frames 15");
		Assert.Equal(coin - 1000, Save.Coin);
		Assert.Equal(52, Worn[(int)EnumList.ItemGroup.Face]);

		GameTry.Run("tap BTN_Color", "frames 15", "tap 3", "frames 10");
		Assert.Contains("\"1800\"", Show("g_Text_AllPay"));
		// Undo puts back the paid colour 1 and clears the bill.
		GameTry.Run("tap BTN_Undo", "frames 15");
		Assert.Equal(1, OnModel[(int)EnumList.ItemGroup.HairColor]);
		Assert.Equal(0u, SalonMain.g_nAllPayValue);

		GameTry.Run("tap 3", "frames 10", "tap BTN_Style", "frames 15", "tap 102", "frames 10",
			"tap BTN_AllBuy");
		Assert.Contains("\"Buy Bob cut, Blonde for 3300 coins?\"", PopupText());
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_Yes", "frames 15");
		// 4300 = 1000 for the face + 3300 for the colour and the cut.
		Assert.Equal(coin - 4300, Save.Coin);
		Assert.Equal(1, Save.m_MissionData.m_nHairChangeCount);
		Save.LoadNormal();
		// Face 52, skin 1 and colour 3 were saved by the purchases.
		Assert.Equal(new[] { 102, 52, -1, 1, 3 }, Worn[14..19]);

		GameTry.Run("tap BTN_Color", "frames 15", "tap 2", "frames 10", "tap g_ButtonMenu_Dress");
		Assert.Equal("POPUP_STR_REMAINITEM_YESNO", Popup());
		Assert.Equal("TOPTALENT_Scene8", Application.loadedLevelName);
		// No drops the unpaid colour 2: the paid colour 3 is back, nothing is charged, and the
		// dress room (Scene4) opens.
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_No", "frames 30");
		Assert.Equal("TOPTALENT_Scene4", Application.loadedLevelName);
		Assert.Equal(3, OnModel[(int)EnumList.ItemGroup.HairColor]);
		Assert.Equal(coin - 4300, Save.Coin);
	}

	// Salon: not enough coins for all the previews opens its popup and charges nothing.
	[Fact]
	public void SalonBuyAllWithoutEnoughCoinsChargesNothing()
	{
		StartOnStreet();
		// The new save's coins do not cover the colour preview.
		uint coin = Save.Coin;
		GameTry.Run("tap g_ButtonMenu_Salon", "frames 30", "tap BTN_Color", "frames 15", "tap 3", "frames 10",
			"tap BTN_AllBuy");
		Assert.Equal("POPUP_STR_NOTENOUGHCOIN_GOSTAY", Popup());
		Assert.Equal(coin, Save.Coin);
		Assert.Equal(1, Worn[(int)EnumList.ItemGroup.HairColor]);
	}

	// Job 5: the model's dressing rules, the face sheet and the drag that turns the character.
	[Fact]
	public void CharacterDressesByItsRulesBlinksAndTurns()
	{
		StartOnStreet();
		GameTry.Run("tap g_ButtonMenu_Dress", "frames 30");
		Character girl = Main.g_MyCharacter;
		ItemData item = null;
		// Item sets the captured item as well, which the line after Item(2) reads.
		Func<int, ItemData> Item = id => { Main.g_ItemDataTable.LookupData(id, ref item); return item; };
		// Show marks a disabled renderer with " off)".
		Func<string, bool> Shown = mesh => !Show(mesh).Contains(" off)");

		girl.ChangeItem(Item(1001));                                   // one-piece: top, bottoms, inner wear off
		Assert.Equal(new[] { 1001, -1, -1, -1 }, OnModel[0..4]);
		Assert.Equal(new[] { -1, -1 }, OnModel[12..14]);
		Assert.False(Shown("Girl_body_hide"));                         // long dress hides the legs
		girl.ChangeItem(Item(2001));                                   // a top takes the one-piece off, the skirt's place gets inner wear
		Assert.Equal(new[] { -1, 2001, -1, -1 }, OnModel[0..4]);
		Assert.Equal(302, OnModel[(int)EnumList.ItemGroup.InnerDown]);
		Assert.True(Shown("Girl_body_hide"));
		girl.ChangeItem(Item(3001));                                   // a jacket hides the top's hidden part
		Assert.True(Shown("Girl_top_2001"));
		Assert.False(Shown("Girl_top_2001_hide"));
		Assert.False(Shown("Girl_body_hide2"));
		girl.ChangeItem(Item(2301));                                   // a 23xx top takes the jacket off
		Assert.Equal(-1, OnModel[(int)EnumList.ItemGroup.Jacket]);
		girl.UndressItem(EnumList.ItemGroup.Top);
		girl.NonNude();
		Assert.Equal(301, OnModel[(int)EnumList.ItemGroup.InnerUp]);
		girl.SetBodyColor(2);
		Item(2);
		// The skin's first table colour sets the body material's red channel.
		Assert.Equal(item.GetColor(0), GameObject.Find("Girl_body").GetComponent<SkinnedMeshRenderer>().material.color.r);

		Material face = GameObject.Find("Girl_face_51").GetComponent<SkinnedMeshRenderer>().material;
		Main.g_CharacterAnimator.SetAniState(girl, CharacterFaceAnimator.AniState.Win);
		GameTry.Run("frames 1");
		// The face sheet is cut into quarters: win at (0, 0.5), lose at (0.5, 0.5). A blink moves
		// x to 0.5, and one comes within 40 frames.
		Assert.Equal(new Vector2(0f, 0.5f), face.mainTextureOffset);
		Main.g_CharacterAnimator.SetAniState(girl, CharacterFaceAnimator.AniState.Lose);
		GameTry.Run("frames 1");
		Assert.Equal(new Vector2(0.5f, 0.5f), face.mainTextureOffset);
		Main.g_CharacterAnimator.SetAniState(girl, CharacterFaceAnimator.AniState.Normal);
		bool closed = false;
		for (int i = 0; i < 40 && !closed; i++)
		{
			GameTry.Run("frames 1");
			closed = face.mainTextureOffset.x == 0.5f;
		}
		Assert.True(closed);

		// This is the quaternion's y, not an angle. A 100-pixel drag to the left turns it past
		// 0.5.
		Assert.Equal(0f, girl.m_ObjCharacter.transform.rotation.y);
		GameTry.Run("call Input.PressPointer 400,240,0", "frames 3", "call Input.MovePointer 300,240,0", "frames 3",
			"call Input.ReleasePointer 300,240,0", "frames 3");
		Assert.True(girl.m_ObjCharacter.transform.rotation.y > 0.5f);
		Input.PressPointer(new Vector3(400, 240, 0));                  // a flick: moved and let go in the next frame
		TopTalentPlayer.Commands.RunFrames(1);
		Input.ReleasePointer(new Vector3(300, 240, 0));
		TopTalentPlayer.Commands.RunFrames(1);
		float flicked = girl.m_ObjCharacter.transform.rotation.y;
		GameTry.Run("frames 3");                                       // it goes on turning
		Assert.NotEqual(flicked, girl.m_ObjCharacter.transform.rotation.y);

		GameObject model = new GameObject("Model"), mesh = new GameObject("Girl_Jacket_3001");
		mesh.AddComponent<SkinnedMeshRenderer>();
		mesh.transform.parent = model.transform;
		// The item group and number are read from the mesh name, Girl_Jacket_3001.
		CharMeshInfo info = CharMeshInfo.Load(model);
		Assert.Equal(new[] { (int)EnumList.ItemGroup.Jacket, 3001 }, new[] { info.m_nItemGroup[0], info.m_nItemNo[0] });
	}

	// Job 6: a timed item runs out: it leaves the closet and the worn set, and its popup leads to the dress room.
	[Fact]
	public void TimedItemRunsOutIsTakenOffAndShowsItsPopup()
	{
		StartOnStreet();
		Save.ApplyReward(EnumList.RewardType.ITEM, 7002);
		// 72 hours is shown as "3Days".
		Assert.Equal(72, Save.m_ItemList.GetRemainTime(7002));
		// Stay closes the Accessory Mania popup that the tab's first tap opens.
		GameTry.Run("tap g_ButtonMenu_Dress", "frames 30", "tap BTN_Acc", "frames 10", "tap UI_POPUP_Normal_Panel/Button_Stay");
		Assert.Contains("TimeValue (SpriteText) \"3Days\"", Show("UI_DressRoom Panel/m_ScrollList"));
		GameTry.Run("tap 7002");
		Assert.Equal(7002, Worn[(int)EnumList.ItemGroup.Accessory]);

		// Three days later the item has run out within five frames. Load below shows the removal
		// was saved.
		Main.GlobalTime = Main.GlobalTime.AddDays(3);
		GameTry.Run("frames 5");
		Assert.Equal("POPUP_STR_DURATIONTIME_OK", Popup());
		Assert.False(Save.m_ItemList.IsExist(7002));
		Assert.Equal(-1, Worn[(int)EnumList.ItemGroup.Accessory]);
		Save.Load();
		Assert.False(Save.m_ItemList.IsExist(7002));
		Assert.Equal(-1, Worn[(int)EnumList.ItemGroup.Accessory]);
		GameTry.Run("tap UI_POPUP_Normal_Panel/Button_OK", "frames 20");
		Assert.Equal("TOPTALENT_Scene4", Application.loadedLevelName);
		Assert.Equal(EnumList.MenuDepth.Dress, StatusBarPanel.g_CurMenuScene);
	}
}
