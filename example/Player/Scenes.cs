// The scenes and prefabs of the build, as the editor saved them: for each scene the code loads, the objects
// the code finds by name and the game scripts on them; for each prefab the code loads by name, its scripts.
// Inspector fields of these scripts are filled by the engine with scene-made children named after the field;
// where a script indexes an inspector array, Arrays gives its length. A child path "Object/Field" names the
// object an inspector field holds, when that object needs a script or a tag of its own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TopTalentPlayer
{
	/// <summary>
	/// Publishes, through Install, what each scene and each loaded prefab holds.
	/// </summary>
	public static class GameScenes
	{
		// The first scene of the build (build index 0). Nothing loads it by name.
		public const string FirstScene = "TOPTALENT_Scene0";

		/// <summary>
		/// Scene name to the objects saved in that scene. The "[key] = value" initializer calls the
		/// indexer, so a repeated scene name silently replaces the earlier entry instead of
		/// throwing. Keep every key distinct.
		/// </summary>
		public static readonly Dictionary<string, SceneObject[]> Scenes = new Dictionary<string, SceneObject[]>
		{
			// Boot: Main loads the launcher at once; these three objects are kept for the whole game.
			[FirstScene] = Join(
				new[]
				{
					new SceneObject("Main", typeof(Main), typeof(CharacterFaceAnimator)),
					new SceneObject("PluginModule", typeof(ModulePlugin), typeof(NetworkMain), typeof(InAppUnityPlugin)),
				},
				Model("Girl",
					"Girl_body", "Girl_body_hide", "Girl_body_hide2",
					"Girl_face_51", "Girl_face_52", "Girl_hair_101", "Girl_hair_102", "Girl_innerup_301", "Girl_innerdown_302",
					"Girl_onepiece_1001", "Girl_onepiece_1002", "Girl_onepiece_9001",
					"Girl_top_2001", "Girl_top_2001_hide", "Girl_top_2002", "Girl_top_2301", "Girl_jacket_3001",
					"Girl_bottoms_4001", "Girl_bottoms_4002", "Girl_shoes_5001", "Girl_shoes_5002",
					"Girl_bag_6001", "Girl_bag_6002",
					"Girl_accessory_7001", "Girl_accessory_7002", "Girl_accessory_7003", "Girl_accessory_7004",
					"Girl_accessory_17077", "Girl_accessory_17078", "Girl_accessory_17079")),

			// Launcher. Its field PrefabOptionPanel holds the option panel prefab, whose script (OptionPanel) runs on
			// the copy the Option button makes.
			["TOPTALENT_Scene1"] = new[]
			{
				new SceneObject("ScriptObject_Scene1", typeof(LauncherMain)),
				new SceneObject("ScriptObject_Scene1/PrefabOptionPanel", typeof(OptionPanel)) { Prefab = true },
				// The panel's buttons: push on/off, the language list (one radio per language), help, terms, hub save and load.
				new SceneObject("ScriptObject_Scene1/PrefabOptionPanel/ButtonOptionPushNoti", typeof(UIRadioBtn))
				{
					Values = { ["scriptWithMethodToInvoke"] = "ScriptObject_Scene1/PrefabOptionPanel", ["methodToInvoke"] = "PressButtonPushNoti" },
				},
				OptionLanguage("BTN_Korea", "Kor"), OptionLanguage("BTN_English", "Eng"), OptionLanguage("BTN_Japan", "Jpn"),
				OptionLanguage("BTN_ChinaKan", "Chs"), OptionLanguage("BTN_ChinaBun", "Cht"),
				Press("ScriptObject_Scene1/PrefabOptionPanel/BTN_Help", "ScriptObject_Scene1/PrefabOptionPanel", "PressButtonHelp"),
				Press("ScriptObject_Scene1/PrefabOptionPanel/BTN_Terms", "ScriptObject_Scene1/PrefabOptionPanel", "PressTermButton"),
				Press("ScriptObject_Scene1/PrefabOptionPanel/BTN_Save", "ScriptObject_Scene1/PrefabOptionPanel", "PressButtonSave"),
				Press("ScriptObject_Scene1/PrefabOptionPanel/BTN_Load", "ScriptObject_Scene1/PrefabOptionPanel", "PressButtonLoad"),
				new SceneObject("ScriptObject_Scene1/PrefabOptionPanel/ObjHelpPage/TEXT_Terms", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene1/PrefabOptionPanel/ObjHelpPage/TEXT_Title", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene1/PrefabOptionPanel/ObjHelpPage/TEXT_Value_Email", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene1/PrefabOptionPanel/ObjHelpPage/TEXT_Value_HomePage", typeof(SpriteText)),
				// The age-grade badges, saved hidden: the launcher shows the market's one on a Korean phone.
				new SceneObject("ScriptObject_Scene1/ObjGameGradeALL") { Active = false },
				new SceneObject("ScriptObject_Scene1/ObjGameGrade15") { Active = false },
				new SceneObject("ScriptObject_Scene1/ObjGameGrade12") { Active = false },
				// The asset-bundle download board: its progress bar, its message and the Retry button shown after a failure.
				new SceneObject("ScriptObject_Scene1/ObjGameLoadUI") { Prefab = true },
				new SceneObject("ScriptObject_Scene1/ObjGameLoadUI/Slider_Loading", typeof(UISlider)),
				new SceneObject("ScriptObject_Scene1/ObjGameLoadUI/TEXT_Loading", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene1/ObjGameLoadUI/Button_Retry", typeof(UIButton)),
			},

			// Character creation: body select (g_Panel_2), then starter outfit (g_Panel_3).
			["TOPTALENT_Scene2"] = new[]
			{
				new SceneObject("ScriptObject_Scene2", typeof(CustomizeMain)) { Arrays = { ["TextHeadline"] = 3 } },
				new SceneObject("ScriptObject_Scene2/g_Panel_2", typeof(ViewBodySelect))
				{
					Enabled = false,
					Names = { ["g_ButtonGroup_Style"] = "BTN_Style", ["g_ButtonGroup_Color"] = "BTN_Color", ["g_ButtonGroup_Skin"] = "BTN_Skin" },
				},
				new SceneObject("ScriptObject_Scene2/g_Panel_3", typeof(ViewCustomItemSelect)) { Enabled = false },
				new SceneObject("ScriptObject_Scene2/CharacterCamera") { Tag = "MainCamera" },
			},

			// Street: the street script with the audition lobby and the mission menu it holds, the friend's anchor
			// that the friend popups find by name (tapped to open his panel), and the scheduler (4 job slots, one per ability).
			["TOPTALENT_Scene3"] = new[]
			{
				new SceneObject("ScriptObject_Street", typeof(StreetMain))
				{
					// The string is the path of the icon_New object added further down this scene.
					// If that object is renamed or moved, this value must change with it.
					Values = { ["ObjCollectionNewMark"] = "ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection/icon_New" },
				},
				new SceneObject("CharacterMyBoyPoint", typeof(BoxCollider)) { Position = new Vector3(3, 0, 5) },
				new SceneObject("ScriptObject_Street/ScriptAudition", typeof(AuditionMain)),
				// The audition lobby: its title, and the Join, Vote and Ranking boards with their texts and the Lock over each.
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjTitle/TEXT_Title", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjTitle/TEXT_Value", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjTitle/TEXT_DressCode", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjJoining/TEXT_Massage", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjJoining/TEXT_Name", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjJoining/TEXT_Day", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjJoining/TEXT_DayValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjJoining/Lock"),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjVote/TEXT_Massage", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjVote/TEXT_Name", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjVote/TEXT_Day", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjVote/TEXT_DayValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjVote/Lock/TEXT_Massage", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjRanking/TEXT_Massage", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjRanking/TEXT_Name", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/ScriptAudition/m_ObjRanking/Lock"),
				// Its boards are buttons (Join opens the dress room in sign-up mode, Vote and Ranking the stage); Close shuts it.
				Press("ScriptObject_Street/ScriptAudition/m_ObjJoining", "ScriptObject_Street/ScriptAudition", "OnPressJoining"),
				Press("ScriptObject_Street/ScriptAudition/m_ObjVote", "ScriptObject_Street/ScriptAudition", "OnPressVote"),
				Press("ScriptObject_Street/ScriptAudition/m_ObjRanking", "ScriptObject_Street/ScriptAudition", "OnPressRanking"),
				Press("ScriptObject_Street/ScriptAudition/BTN_Close", "ScriptObject_Street", "PressCloseAudition"),
				new SceneObject("ScriptObject_Street/ScriptMissionMenu", typeof(MissionMenu)),
				// The street's buttons at the bottom left (hidden while the status bar menu is open): the mission list and the
				// collection board, with its NEW mark. A mission slot is a button with its title and new mark.
				Press("ScriptObject_Street/ObjLeftBottomButtons/BTN_Mission", "ScriptObject_Street", "PressMission"),
				Press("ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection", "ScriptObject_Street", "PressCollection"),
				Press("ScriptObject_Street/ObjLeftBottomButtons/BTN_Friend", "ScriptObject_Street", "PressFriend"),
				Press("ScriptObject_Street/ObjLeftBottomButtons/BTN_Audition", "ScriptObject_Street", "PressAudition"),
				Press("ScriptObject_Street/ObjLeftBottomButtons/BTN_BestDress", "ScriptObject_Street", "PressBestDress"),
				new SceneObject("ScriptObject_Street/ObjLeftBottomButtons/BTN_Collection/icon_New"),
				Press("ScriptObject_Street/ScriptMissionMenu/BTN_Close", "ScriptObject_Street", "PressCloseMission"),
				new SceneObject("ScriptObject_Street/PrefabMissionSlot", typeof(UIButton)) { Prefab = true },
				new SceneObject("ScriptObject_Street/PrefabMissionSlot/TEXT_Title", typeof(SpriteText)),
				new SceneObject("ScriptObject_Street/PrefabMissionSlot/icon_New"),
				new SceneObject("ScriptObject_Schedular", typeof(SchedularMain))
				{
					Arrays = { ["ObjJobSlots"] = 4, ["SliderTypeValue"] = 4, ["ObjTypeMax"] = 4 },
					Names = { ["PrefabMainSlotDoing"] = "Schedular_Status_Doing", ["PrefabMainComplete"] = "Schedular_Complete" },
				},
				// Its button on the street (its label: jobs running/slots in use) and the Close buttons of its main panel and its shop.
				Press("ScriptObject_Schedular/ButtonSchedular", "ScriptObject_Schedular", "SchedularButtonPress"),
				Press("ScriptObject_Schedular/PanelSchedularMain/BTN_Close", "ScriptObject_Schedular", "SchedularMainClosePress"),
				Press("ScriptObject_Schedular/PanelSchedularShop/BTN_Close", "ScriptObject_Schedular", "SchedularShopClosePress"),
				// Its slots show the time left and the ability exp; the shop slot prefab shows the running job's time and cost.
				new SceneObject("ScriptObject_Schedular/ObjJobSlots[0]/Complete_TimeValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/ObjJobSlots[0]/TEXT_EXPValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/ObjJobSlots[1]/Complete_TimeValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/ObjJobSlots[1]/TEXT_EXPValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/ObjJobSlots[2]/Complete_TimeValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/ObjJobSlots[2]/TEXT_EXPValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/ObjJobSlots[3]/Complete_TimeValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/ObjJobSlots[3]/TEXT_EXPValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PanelSchedularMain/TEXT_Name_Str", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PanelSchedularMain/TEXT_Name_Act", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PanelSchedularMain/TEXT_Name_Spe", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PanelSchedularMain/TEXT_Name_Cha", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/Schedular_Status_Doing") { Prefab = true },
				new SceneObject("ScriptObject_Schedular/Schedular_Complete") { Prefab = true },
				new SceneObject("ScriptObject_Schedular/PrefabShopSlotLock") { Prefab = true },
				new SceneObject("ScriptObject_Schedular/PrefabShopSlotDisable") { Prefab = true },
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot", typeof(UIButton)) { Prefab = true },
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot/Text_Status_Name", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot/Text_CostValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot/Text_TimeValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot/Text_LvValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot/Status_item_info/BTN_FinishNow", typeof(UIButton)),
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot/Status_item_info/Text_CashValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot/Status_item_info/Text_ProgressTime", typeof(SpriteText)),
				new SceneObject("ScriptObject_Schedular/PrefabShopSlot/Status_item_info/Gauge_Time", typeof(UISlider)),
				new SceneObject("ScriptObject_Schedular/PrefabInstantProgressBar") { Prefab = true, Tag = "SchedularInstantProgressBar" },
				new SceneObject("ScriptObject_Schedular/PrefabInstantProgressBar/Gauge", typeof(UISlider)),
				new SceneObject("ScriptObject_Schedular/PrefabInstantProgressBar_Complete") { Prefab = true, Tag = "SchedularInstantProgressBar" },
				new SceneObject("ScriptObject_Schedular/PrefabInstantProgressBar_Complete/Gauge", typeof(UISlider)),
			},

			// Dress room, shop list and shop (panels switched by the status bar). The dress room's camera positions
			// are arrays of x, y, z and depth; the shop list has a slot prefab for each shop of the shop table.
			["TOPTALENT_Scene4"] = Join(new[]
			{
				new SceneObject("ScriptObject_Scene4", typeof(DressRoomMain)),
				new SceneObject("ScriptObject_Scene4/CharacterCamera", typeof(Fadeout)) { Tag = "MainCamera" },
				new SceneObject("UI_DressRoom Panel", typeof(ViewDressRoom))
				{
					Enabled = false,
					Names =
					{
						["g_ButtonHot"] = "BTN_Hot", ["g_ButtonNew"] = "BTN_New", ["g_ButtonDress"] = "BTN_Dress", ["g_ButtonTop"] = "BTN_Top",
						["g_ButtonJacket"] = "BTN_Outer", ["g_ButtonBottom"] = "BTN_Bottom", ["g_ButtonShoes"] = "BTN_Shoes",
						["g_ButtonAccessory"] = "BTN_Acc",
						// the style tabs, a radio group of their own
						["g_ButtonStyleWork"] = "StyleTabs/BTN_Work", ["g_ButtonStyleClub"] = "StyleTabs/BTN_Club",
						["Button_Joining"] = "g_ButtonAuditionJoin/Button_Joining",
					},
					Arrays =
					{
						["g_strBuyAnimationNames"] = 1,
						["g_CameraPositionTop_XYZ_Depth"] = 4,
						["g_CameraPositionBottom_XYZ_Depth"] = 4,
						["g_CameraPositionShoes_XYZ_Depth"] = 4,
					},
				},
				new SceneObject("UI_ShopList Panel", typeof(ViewShopList)) { Enabled = false, Arrays = { ["m_ObjShopSlots"] = ShopCount } },
				// The character turns when dragged on its stand; the closet size board opens the cash shop's upgrades.
				new SceneObject("ScriptObject_Scene4/characterPointObj", typeof(BoxCollider)),
				new SceneObject("UI_DressRoom Panel/Obj_ClosetSize/Back_ClosetSize", typeof(BoxCollider)) { Position = new Vector3(-7f, 4f, 5f) },
				new SceneObject("UI_DressRoom Panel/g_ItemSlotPrefabSale/CostValue", typeof(SpriteText)),
				new SceneObject("UI_DressRoom Panel/g_ItemSlotTimeIconPrefab/TimeValue", typeof(SpriteText)),
				// The sale mark over a shop in its sale hour: the time left.
				new SceneObject("UI_DressRoom Panel/g_ObjSaleMark/TEXT_TimeValue", typeof(SpriteText)),
				// Audition sign-up: the week's tip over the room and the join button (shown in sign-up mode only) with its label.
				new SceneObject("UI_DressRoom Panel/g_ButtonAuditionTopMassage/TEXT_Tip", typeof(SpriteText)),
				Press("UI_DressRoom Panel/g_ButtonAuditionJoin/Button_Joining", "UI_DressRoom Panel", "PressAuditionJoining"),
				new SceneObject("UI_DressRoom Panel/g_ButtonAuditionJoin/Button_Joining/TEXT_Name", typeof(SpriteText)),
				Press("UI_DressRoom Panel/Button_Dress_Undress", "UI_DressRoom Panel", "UndressButton"),
			}, ShopSlots()),

			// Club list: one slot prefab per club (clubs 1..6) with its required level and style, and the lock mark.
			["TOPTALENT_Scene5"] = ClubList(),
			["TOPTALENT_Scene5_Club1"] = Club(),
			["TOPTALENT_Scene5_Club2"] = Club(),
			["TOPTALENT_Scene5_Club3"] = Club(),
			["TOPTALENT_Scene5_Club4"] = Club(),
			["TOPTALENT_Scene5_Club5"] = Club(),
			["TOPTALENT_Scene5_Club6"] = Club(),

			// Cash shop: six tab buttons (one radio group, each with its label, pressing tab N calls OnPressTabN), the
			// Close button, the item slot prefab (its buy button first, then its texts), the marks copied onto slots,
			// and the Lebi balance board (China's wallet) saved hidden.
			["TOPTALENT_Scene6"] = Join(
				new[]
				{
					new SceneObject("ScriptObject_Scene6", typeof(CashShopMain)),
					Tab("BTN_ATM", 1), Tab("BTN_Upgrade", 2), Tab("BTN_Energy", 3), Tab("BTN_Bonus", 4), Tab("BTN_Sale", 5), Tab("BTN_Ticket", 6),
					Press("ScriptObject_Scene6/BTN_Close", "ScriptObject_Scene6", "OnPressClose"),
					new SceneObject("ScriptObject_Scene6/ObjLebi") { Active = false },
					new SceneObject("ScriptObject_Scene6/ObjLebi/Text_Name", typeof(SpriteText)),
					new SceneObject("ScriptObject_Scene6/ObjLebi/Text_LebiValue", typeof(SpriteText)),
					new SceneObject("ScriptObject_Scene6/ObjCashItemSlot/BTN_Buy", typeof(UIButton)),
				},
				Texts("ScriptObject_Scene6/ObjCashItemSlot", "TEXT_itemName", "TEXT_type", "Text_PayValue", "TEXT_TimeValue",
					"CostValue", "SaleValue", "BonusValue", "BonusPercent", "TEXT_Description"),
				Texts("ScriptObject_Scene6", "BTN_ATM/Label", "BTN_Upgrade/Label", "BTN_Energy/Label", "BTN_Bonus/Label",
					"BTN_Sale/Label", "BTN_Ticket/Label"),
				HeldPrefabs("ScriptObject_Scene6", "ObjCashItemSlot", "ObjCashItemSlotLock", "ObjCashItemPayedCheck",
					"ObjMarkCash", "ObjMarkCoin", "ObjMarkHot", "ObjMarkSale", "ObjMarkBonus")),

			// Career list, with the career map panel (7 studios, goals 0..7, 7 road paths).
			["TOPTALENT_Scene7"] = new[]
			{
				new SceneObject("ScriptObject_Scene7", typeof(CarrerRoomMain)),
				new SceneObject("ScriptObject_Scene7/CharacterCamera") { Tag = "MainCamera" },
				new SceneObject("ScriptObject_Scene7/CareerMap", typeof(CarrerMapControl))
				{
					Arrays = { ["ObjStudios"] = 7, ["ObjGoals"] = 8, ["ObjPaths"] = 7 },
				},
				// The road on the map: goal 0 is the start, goals 1..7 the studios; the paths are its crossings.
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjGoals[0]") { Position = new Vector3(-4, 0, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjGoals[1]") { Position = new Vector3(-4, -2, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjGoals[2]") { Position = new Vector3(2, -4, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjGoals[3]") { Position = new Vector3(-2, -4, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjGoals[4]") { Position = new Vector3(0, 4, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjGoals[5]") { Position = new Vector3(-2, 2, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjGoals[6]") { Position = new Vector3(0, -4, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjGoals[7]") { Position = new Vector3(4, 0, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjPaths[0]") { Position = new Vector3(-2, 0, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjPaths[1]") { Position = new Vector3(0, 0, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjPaths[2]") { Position = new Vector3(0, 2, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjPaths[3]") { Position = new Vector3(2, 0, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjPaths[4]") { Position = new Vector3(0, -2, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjPaths[5]") { Position = new Vector3(-2, -2, 0) },
				new SceneObject("ScriptObject_Scene7/CareerMap/ObjPaths[6]") { Position = new Vector3(2, -2, 0) },
				// The studio icons on the map: icon k is set k+1, whose road GoPath_N drives (its collider is off while the set is
				// locked or done).
				MapStudio(0, 1), MapStudio(1, 5), MapStudio(2, 0), MapStudio(3, 3), MapStudio(4, 4), MapStudio(5, 2), MapStudio(6, 6),
				new SceneObject("ScriptObject_Scene7/CareerSlot") { Prefab = true },
				new SceneObject("ScriptObject_Scene7/CareerSlot/Slider_Complete", typeof(UISlider)),
				new SceneObject("ScriptObject_Scene7/CareerSlot/BTN_Career", typeof(UIButton)),
				new SceneObject("ScriptObject_Scene7/CareerSlot/TEXT_CareerName", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene7/CareerSlot/Text_LvValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene7/CareerSlot/Text_WorkValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene7/CareerSlot/Text_StrValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene7/CareerSlot/Back_Time/Text_onair", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene7/CareerLockMark") { Prefab = true },
				new SceneObject("ScriptObject_Scene7/CareerLockMark/Back_Rank/Text_RankValue", typeof(SpriteText)),
			},

			// Career studio: one set and one pose per studio (sets 1..7), five job points.
			// Each job point holds its gauge BTN_JobName1..5 (name, clicks left, slider); the reward marks are prefabs.
			["TOPTALENT_Scene7_Studio"] = Join(new[]
			{
				new SceneObject("ScriptObject_Scene7_Studio", typeof(CareerRoomStudio))
				{
					// ObjSets and strAnimationNames are one per studio, so both stay at 7. ObjJobs
					// must equal the loop bound in StudioJobPoints, which builds ObjJobs[0]
					// through ObjJobs[4].
					Arrays = { ["ObjSets"] = 7, ["ObjJobs"] = 5, ["strAnimationNames"] = 7 },
				},
				new SceneObject("ScriptObject_Scene7_Studio/CharacterCamera", typeof(Fadeout)) { Tag = "MainCamera" },
				new SceneObject("ScriptObject_Scene7_Studio/ObjEffectJobRewardCoin", typeof(UIInteractivePanel)) { Prefab = true },
				new SceneObject("ScriptObject_Scene7_Studio/ObjEffectJobRewardCoin/Text_RewardValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene7_Studio/ObjEffectJobRewardCash", typeof(UIInteractivePanel)) { Prefab = true },
				new SceneObject("ScriptObject_Scene7_Studio/ObjEffectJobRewardCash/Text_RewardValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene7_Studio/ObjEffectJobComplete") { Prefab = true },
			}, StudioJobPoints()),

			// Salon.
			["TOPTALENT_Scene8"] = new[]
			{
				new SceneObject("UI_Salon Panel", typeof(SalonMain))
				{
					// Same three button groups as the body select of TOPTALENT_Scene2, plus
					// BTN_Face for g_ButtonGroup_Face.
					Names =
					{
						["g_ButtonGroup_Style"] = "BTN_Style", ["g_ButtonGroup_Color"] = "BTN_Color", ["g_ButtonGroup_Skin"] = "BTN_Skin",
						["g_ButtonGroup_Face"] = "BTN_Face",
					},
				},
				new SceneObject("UI_Salon Panel/CharacterCamera") { Tag = "MainCamera" },
				// Undo the changes; pay for them all.
				Press("UI_Salon Panel/BTN_Undo", "UI_Salon Panel", "UndoButton"),
				Press("UI_Salon Panel/BTN_AllBuy", "UI_Salon Panel", "AllBuyButton"),
			},

			// Audition stage: vote, ranking or best dress, by the menu.
			["TOPTALENT_Scene9"] = new[]
			{
				new SceneObject("ScriptObject_Scene9", typeof(AuditionSub))
				{
					// Each length covers the indexed children listed below. g_ButtonVoteChoiceds
					// has [0] and [1], g_objRankMarks has [0] through [3], and g_objRankingUIs has
					// [0]. An indexed child path must stay below the length given here.
					Arrays =
					{
						["g_CharacterPoints"] = 2,
						["g_objVoteUIs"] = 3,
						["g_ButtonVoteChoiceds"] = 2,
						["g_objRankingUIs"] = 1,
						["g_objRankMarks"] = 4,
						["g_objBestDressUIs"] = 1,
					},
					Names = { ["g_ButtonNowWeek"] = "BTN_RankGroup_A", ["g_ButtonLastWeek"] = "BTN_RankGroup_B" },
				},
				new SceneObject("ScriptObject_Scene9/m_Animator", typeof(AuditionCharacterAnimater)),
				// Vote: the gift gauge's count; the chosen marks are prefabs copied over the choice buttons.
				new SceneObject("ScriptObject_Scene9/g_objVoteUIs[0]/Choice_Gift/Gauge_Choice/ChoiceValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_ButtonVoteChoiceds[0]", typeof(UIRadioBtn)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ButtonVoteChoiceds[1]", typeof(UIRadioBtn)) { Prefab = true },
				// Ranking: the page's texts, my rank's slot, the winner's and the other slots (prefabs) and the rank
				// movement marks Up, Down (with the difference), New, Stay.
				new SceneObject("ScriptObject_Scene9/g_objRankingUIs[0]/TEXT_Title", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_objRankingUIs[0]/TEXT_Value", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_objRankingUIs[0]/TEXT_Message", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_objRankingUIs[0]/TEXT_RankAName", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_objRankingUIs[0]/TEXT_RankBName", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_ButtonMyRank/RankValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_ButtonMyRank/TEXT_HubName", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_ButtonWinner", typeof(UIRadioBtn)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ButtonWinner/RankValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_ButtonWinner/TEXT_HubName", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_ButtonNormal", typeof(UIRadioBtn)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ButtonNormal/RankValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_ButtonNormal/TEXT_HubName", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_objRankMarks[0]") { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_objRankMarks[0]/DifferenceValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_objRankMarks[1]") { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_objRankMarks[1]/DifferenceValue", typeof(SpriteText)),
				new SceneObject("ScriptObject_Scene9/g_objRankMarks[2]") { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_objRankMarks[3]") { Prefab = true },
				// Best dress: the item slot and the marks and prices copied onto it, all prefabs.
				new SceneObject("ScriptObject_Scene9/g_ItemSlotPrefab", typeof(UIRadioBtn)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotStypePrefabWork", typeof(UIListItem)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotStypePrefabClub", typeof(UIListItem)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotStypePrefabDual", typeof(UIListItem)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotPrefabCostCash", typeof(UIListItem)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotPrefabCostCoin", typeof(UIListItem)) { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotPrefabCashMark") { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotTimeIconPrefab") { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotSelect") { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotPrefabBuy") { Prefab = true },
				new SceneObject("ScriptObject_Scene9/g_ItemSlotPrefabPayCheck") { Prefab = true },
			},

			// Dates with the boyfriend.
			["TOPTALENT_Scene_Date_Dinner1"] = Date(),
			["TOPTALENT_Scene_Date_Dinner2"] = Date(),
			["TOPTALENT_Scene_Date_Movies1"] = Date(),
			["TOPTALENT_Scene_Date_Movies2"] = Date(),
			["TOPTALENT_Scene_Date_Vacation1"] = Date(),
			["TOPTALENT_Scene_Date_Vacation2"] = Date(),

			// Break-up scene: the parting is played by the date scene's script (the two posed for a while, then back to
			// the street, whose friend panel stays shut without a friend).
			["TOPTALENT_Scene_BreakUp"] = new[] { new SceneObject("ScriptObject_BreakUp", typeof(FriendDateEvent)) },

			// Popups, loaded additively over the scene. The panel is the popup's own object, so closing it ends the popup;
			// the reward sub-title has a box of its own; the in-app board's Yes and No and the launcher's More Games
			// button call the popup by name; the item-info and career-result boxes the popup finds by name.
			["TOPTALENT_Scene_POPUP"] = new[]
			{
				Popup("UI_POPUP_Normal_Panel"),
				Press("UI_POPUP_Normal_Panel/PopupObjInapp/Button_InappYes", "UI_POPUP_Normal_Panel", "ButtonInappClickYes"),
				Press("UI_POPUP_Normal_Panel/PopupObjInapp/Button_InappNo", "UI_POPUP_Normal_Panel", "ButtonInappClickNo"),
				Press("UI_POPUP_Normal_Panel/BTN_MoreGames", "UI_POPUP_Normal_Panel", "PressHubMoreGamesButton"),
				new SceneObject("UI_POPUP_Normal_Panel/PopupObjGroupQuestItemInfo/TEXT_ItemInfo", typeof(SpriteText)),
				// The network mark and the club-style mark, which the popup finds by path for a normal message.
				new SceneObject("UI_POPUP_Normal_Panel/Net_Loading"),
				new SceneObject("UI_POPUP_Normal_Panel/icon_ClubStyle"),
			},
			["TOPTALENT_Scene_POPUP_Reward"] = Join(new[] { Popup("UI_POPUP_Reward_Panel") },
				Texts("UI_POPUP_Reward_Panel/PopupObjCareerResult", "TEXT_RewardPay", "TEXT_ResultTitle", "TEXT_ResultMessage"),
				new[]
				{
					new SceneObject("UI_POPUP_Reward_Panel/PopupObjCareerResult/icon_cost_coin"),
					new SceneObject("UI_POPUP_Reward_Panel/PopupObjCareerResult/icon_cost_cash"),
				}),

			// Status bar, loaded additively once and kept: wide screens, and 4:3 screens.
			["TOPTALENT_Scene_StatusBar"] = Join(StatusBar(), new[] { new SceneObject("UI_Wide Panel") }),
			["TOPTALENT_Scene_StatusBar_4by3"] = StatusBar(),
		};

		/// <summary>
		/// Resource path to the objects of the prefab loaded from it. As with Scenes, a repeated
		/// key replaces the earlier entry. Child paths here are relative to the prefab, and ""
		/// stands for the prefab's own object, so Press(..., "", ...) targets the prefab's root
		/// script.
		/// </summary>
		public static readonly Dictionary<string, SceneObject[]> Prefabs = new Dictionary<string, SceneObject[]>
		{
			// The hub welcome on the title screen: the account's name and the welcome line.
			["Prefabs/Art_Title/Back_Welcome"] = new[]
			{
				new SceneObject("TEXT_UserName", typeof(SpriteText)),
				new SceneObject("TEXT_Welcome", typeof(SpriteText)),
			},

			// Daily bonus board, shown by the status bar.
			["Prefabs/DeilyBonus/DeilyBonusPanel"] = new[] { new SceneObject("", typeof(DailyReward)) },

			// Club: flirt panel (the NPC's skills shown by the same object) with Flirt and Close, and the drink menu
			// (3 drinks, drink n calls Selectn) with Close.
			["Prefabs/Club/Mate_FlirtPanel"] = new[]
			{
				new SceneObject("", typeof(ClubFlirtPopup), typeof(FriendSkillInfo)),
				Press("ButtonFlirt", "", "Flirt"), Press("ButtonClose", "", "Close"),
			},
			["Prefabs/Club/Mate_FlirtMenuPanel"] = new[]
			{
				new SceneObject("", typeof(ClubFlirtDrinkSelectPopup)) { Arrays = { ["ButtonSelect"] = 3, ["TextValue"] = 3 } },
				Press("ButtonSelect[0]", "", "Select0"), Press("ButtonSelect[1]", "", "Select1"), Press("ButtonSelect[2]", "", "Select2"),
				Press("ButtonClose", "", "Close"),
			},

			// Boyfriend: info panel (opened by the street), gift shop (6 gifts), date list (3 dates), break-up and
			// no-friend boards, and the reward box board (8 boxes, also the audition vote gift).
			[StreetMain.FRIEND_INFO_PANEL] = FriendInfoPanel(),
			["Prefabs/Club/Friend_GiftShopPanel"] = Join(
				new[] { new SceneObject("", typeof(FriendGiftPopup)) { Arrays = { ["TextCashValue"] = 6, ["TextHeartValue"] = 6 } } },
				Choices("BTN_Gift", "PressGift", 6), new[] { Press("ButtonClose", "", "PressButtonClose") }),
			["Prefabs/Club/Friend_DateListPanel"] = Join(
				new[] { new SceneObject("", typeof(FriendDatePopup)) { Arrays = { ["TextNeedStyle"] = 3, ["TextCostValue"] = 3 } } },
				Choices("BTN_Date", "PressDate", 3), new[] { Press("ButtonClose", "", "PressButtonClose") }),
			["Prefabs/Club/Friend_BreakUpPanel"] = new[]
			{
				new SceneObject("", typeof(FriendPopup)) { Names = { ["ButtonYesOrGo"] = "BTN_YES" } }, Press("ButtonClose", "", "PressClose"),
			},
			["Prefabs/Club/Friend_NotHavePanel"] = new[] { new SceneObject("", typeof(FriendPopup)), Press("ButtonClose", "", "PressClose") },
			["Prefabs/Club/Friend_RewardPanel"] = new[]
			{
				new SceneObject("", typeof(SelectRandomGiftPopup))
				{
					// ButtonGifts has an entry in both Arrays and Names. Renaming the field means
					// changing both keys. The 8 matches the eight boxes counted above.
					Arrays = { ["ButtonGifts"] = 8 },
					Names = { ["ButtonGifts"] = "ButtonGiftBox_" },
				},
				new SceneObject("ObjIconItem") { Prefab = true },
				new SceneObject("ObjIconDurationItem") { Prefab = true },
				new SceneObject("ObjIconCoin") { Prefab = true },
				new SceneObject("ObjIconCash") { Prefab = true },
				new SceneObject("ObjIconEnergy") { Prefab = true },
			},

			// Collection board, opened by the street: one reward mark per reward type, one style mark per style. The board is
			// its own panel (closing it ends it); its set slot, gift button, opening effect and the cash and coin marks are
			// prefabs it copies, with the texts it fills.
			[StreetMain.COLLECTION_PANEL] = new[]
			{
				new SceneObject("", typeof(Collection))
				{
					// PopupPanelObj points at the board itself, as Popup does with its panel path.
					// The two array lengths follow the enum member counts, so a new reward type or
					// style grows them with no edit here. The indexed children below use the
					// enums' int values, and each of those must stay below these counts.
					Values = { ["PopupPanelObj"] = "" },
					Names = { ["g_ItemSlotPrefabGiftOpenEff"] = "eff_Collection_Gift" },
					Arrays =
					{
						["g_ItemSlotPrefabRewardNoItems"] = Enum.GetValues(typeof(EnumList.RewardType)).Length,
						["g_ItemSlotPrefabRewardItemStyleMarks"] = Enum.GetValues(typeof(EnumList.StyleType)).Length,
					},
				},
				new SceneObject("TEXT_Title", typeof(SpriteText)),
				new SceneObject("TEXT_DressName", typeof(SpriteText)),
				new SceneObject("g_ItemSlotPrefab") { Prefab = true },
				new SceneObject("g_ItemSlotPrefab/TEXT_CollectName", typeof(SpriteText)),
				new SceneObject("g_ItemSlotPrefabItemSubSlotBlank") { Prefab = true },
				new SceneObject("g_ItemSlotPrefabItemSubSlotBuyed") { Prefab = true },
				new SceneObject("g_ItemSlotPrefabGiftBtn", typeof(UIButton)) { Prefab = true },
				new SceneObject("g_ItemSlotPrefabGiftBtn/TEXT_Name", typeof(SpriteText)),
				new SceneObject("g_ItemSlotPrefabGiftOpened", typeof(UIRadioBtn)) { Prefab = true },
				new SceneObject("eff_Collection_Gift", typeof(PackedSprite)) { Prefab = true, Arrays = { ["textureAnimations"] = 1 } },
				Press("BTN_Close", "", "OnPressClose"),
				new SceneObject("g_ItemSlotPrefabRewardNoItems[" + (int)EnumList.RewardType.CASH + "]") { Prefab = true },
				new SceneObject("g_ItemSlotPrefabRewardNoItems[" + (int)EnumList.RewardType.CASH + "]/Value", typeof(SpriteText)),
				new SceneObject("g_ItemSlotPrefabRewardNoItems[" + (int)EnumList.RewardType.COIN + "]") { Prefab = true },
				new SceneObject("g_ItemSlotPrefabRewardNoItems[" + (int)EnumList.RewardType.COIN + "]/Value", typeof(SpriteText)),
			},

			// The boy model (club NPCs and the boyfriend).
			["Characters/Boy/Boy"] = Model("",
				"Boy_body", "Boy_body_hide", "Boy_body_hide2",
				"Boy_face_76", "Boy_hair_201", "Boy_innerdown_401",
				"Boy_top_2101", "Boy_top_2102", "Boy_bottoms_4101", "Boy_shoes_5101"),
		};

		// Clubs of the club table (scenes TOPTALENT_Scene5_Club1..6); shops of the shop table (indexes 1..8).
		const int ClubCount = 6;
		/// <summary>
		/// Both counts are const, so the Scenes initializer and the helpers it calls can read them
		/// even though they are declared below. As static readonly fields they would still hold 0
		/// when Scenes is built, because static fields start in text order. ShopSlots would then
		/// build no slots, and the slot arrays would get length 0.
		/// </summary>
		const int ShopCount = 8;

		/// <summary>
		/// Copies both tables and the first scene into SceneTable through the indexer. Keys already
		/// there under other names are kept, a key present in both is overwritten, and a second
		/// call writes the same values again. The arrays are reference types, so SceneTable holds
		/// these same arrays.
		/// </summary>
		public static void Install()
		{
			foreach (var scene in Scenes)
				SceneTable.Scenes[scene.Key] = scene.Value;
			foreach (var prefab in Prefabs)
				SceneTable.Prefabs[prefab.Key] = prefab.Value;
			SceneTable.FirstScene = FirstScene;
		}

		/// <summary>
		/// The club list. Slots 0..ClubCount-1 match the m_ObjClubSlots length, so both follow
		/// ClubCount. Each slot is a prefab button with its two text boxes.
		/// </summary>
		static SceneObject[] ClubList()
		{
			var objects = new List<SceneObject>
			{
				new SceneObject("ScriptObject_Scene5", typeof(ClubSelect)) { Arrays = { ["m_ObjClubSlots"] = ClubCount } },
				new SceneObject("ScriptObject_Scene5/CharacterCamera") { Tag = "MainCamera" },
				new SceneObject("ScriptObject_Scene5/m_ObjLock") { Prefab = true },
			};
			// Six passes add 18 objects. For example, i = 0 adds m_ObjClubSlots[0], its
			// Shop_Req_Lv_Size and its Shop_Req_Style_Size.
			for (int i = 0; i < ClubCount; i++)
			{
				string slot = "ScriptObject_Scene5/m_ObjClubSlots[" + i + "]";
				objects.Add(new SceneObject(slot, typeof(UIButton)) { Prefab = true });
				objects.Add(new SceneObject(slot + "/Shop_Req_Lv_Size", typeof(SpriteText)));
				objects.Add(new SceneObject(slot + "/Shop_Req_Style_Size", typeof(SpriteText)));
			}
			return objects.ToArray();
		}

		// The shop list's slot prefabs, one a shop: the required level and the sale hour's time left.
		static SceneObject[] ShopSlots()
		{
			var texts = new List<SceneObject>();
			// Two texts per shop, 16 in all. i = 0 gives "UI_ShopList
			// Panel/m_ObjShopSlots[0]/Shop_Req_Size" and
			// ".../m_ObjShopSlots[0]/Sale_Time/TEXT_Sale_TimeValue".
			for (int i = 0; i < ShopCount; i++)
				texts.AddRange(Texts("UI_ShopList Panel/m_ObjShopSlots[" + i + "]", "Shop_Req_Size", "Sale_Time/TEXT_Sale_TimeValue"));
			return texts.ToArray();
		}

		// The boyfriend's info panel: ten hearts (Heart1..Heart10) and three reward marks, saved hidden.
		static SceneObject[] FriendInfoPanel()
		{
			// ObjRewardCount has length 3, matching the loop below that adds ObjRewardCount[0]
			// through [2].
			var objects = new List<SceneObject>
			{
				new SceneObject("", typeof(FriendInfoPopup)) { Arrays = { ["ObjRewardCount"] = 3 } },
				new SceneObject("ObjMainPanel", typeof(FriendSkillInfo)),
				// its buttons: kiss, chat, the gift shop, the date list, break up, Close
				Press("BTN_Kiss", "", "PressButtonKiss"), Press("BTN_Chat", "", "PressButtonChat"), Press("BTN_Gift", "", "PressButtonGift"),
				Press("BTN_Date", "", "PressButtonDate"), Press("BTN_BreakUp", "", "PressButtonBreakup"), Press("ButtonClose", "", "PressButtonClose"),
			};
			// The bound 3 must equal the ObjRewardCount length above.
			for (int i = 0; i < 3; i++)
				objects.Add(new SceneObject("ObjRewardCount[" + i + "]") { Active = false });
			// The hearts are named from 1 (Heart1..Heart10) and are children of ObjHeartPanel, not
			// elements of an inspector array. That is why no Arrays entry covers them.
			for (int i = 1; i <= 10; i++)
				objects.Add(new SceneObject("ObjHeartPanel/Heart" + i) { Active = false });
			return objects.ToArray();
		}

		// A club: the camera looks down +z at the two NPC points, each with a collider to tap.
		static SceneObject[] Club()
		{
			// Shared by the six club scenes. Each call builds a new array of new objects, so no
			// two club scenes share a SceneObject. The NPC points sit at x = -2 and x = 2 on the
			// plane z = 5. ObjNPCPoints has length 2, matching the two indexed children.
			return new[]
			{
				new SceneObject("ScriptObject_Club", typeof(ClubMain)) { Arrays = { ["ObjNPCPoints"] = 2 } },
				new SceneObject("ScriptObject_Club/CharacterCamera") { Tag = "MainCamera" },
				new SceneObject("ScriptObject_Club/ObjNPCPoints[0]", typeof(BoxCollider)) { Position = new Vector3(-2, 0, 5) },
				new SceneObject("ScriptObject_Club/ObjNPCPoints[1]", typeof(BoxCollider)) { Position = new Vector3(2, 0, 5) },
			};
		}

		/// <summary>
		/// One act point and one gauge per job. The ObjJobs index counts from 0, but the button and
		/// method names count from 1. For example, i = 0 gives ObjJobs[0] calling OnActpoint_1, and
		/// its gauge BTN_JobName1 calling OnActJobDo_1. Five objects per point, 25 in all.
		/// </summary>
		static SceneObject[] StudioJobPoints()
		{
			var points = new List<SceneObject>();
			// The bound 5 must match ObjJobs = 5 in the studio script's Arrays; change both
			// together.
			for (int i = 0; i < 5; i++)
			{
				// the act point opens its job gauge; a press on the gauge works the job once
				string gauge = "ScriptObject_Scene7_Studio/ObjJobs[" + i + "]/BTN_JobName" + (i + 1);
				points.Add(Press("ScriptObject_Scene7_Studio/ObjJobs[" + i + "]", "ScriptObject_Scene7_Studio", "OnActpoint_" + (i + 1)));
				points.Add(Press(gauge, "ScriptObject_Scene7_Studio", "OnActJobDo_" + (i + 1)));
				points.Add(new SceneObject(gauge + "/TEXT_JobName", typeof(SpriteText)));
				points.Add(new SceneObject(gauge + "/Text_EnergyValue", typeof(SpriteText)));
				points.Add(new SceneObject(gauge + "/Gauge", typeof(UISlider)));
			}
			return points.ToArray();
		}

		/// <summary>
		/// Shared by the six date scenes. Each call returns a new object. The break-up scene puts
		/// the same script on an object named differently.
		/// </summary>
		static SceneObject[] Date()
		{
			return new[] { new SceneObject("ScriptObject_Date", typeof(FriendDateEvent)) };
		}

		// The status bar sits on UI_Main Panel, which it keeps; its quick-menu toggle and its Dress and Shop
		// buttons carry the tags the code finds them by; its coin, cash and energy icons along the top are
		// colliders the bar finds under a touch.
		static SceneObject[] StatusBar()
		{
			// Used by both status bar scenes, with a new array each call. Only the wide version
			// joins UI_Wide Panel after these. The three top icons are spaced 2 apart along x at y
			// = 4.
			return new[]
			{
				new SceneObject("UI_Main Panel", typeof(StatusBarPanel)),
				new SceneObject("UI_Main Panel/g_ButtonMenu") { Tag = "QuickMenu" },
				new SceneObject("UI_Main Panel/g_ButtonMenu_Dress") { Tag = "QuickMenu_DRESS" },
				new SceneObject("UI_Main Panel/g_ButtonMenu_Shop") { Tag = "QuickMenu_SHOP" },
				new SceneObject("UI_Main Panel/Main_Top/icon_Coin", typeof(BoxCollider)) { Position = new Vector3(-2, 4, 1) },
				new SceneObject("UI_Main Panel/Main_Top/icon_Cash", typeof(BoxCollider)) { Position = new Vector3(0, 4, 1) },
				new SceneObject("UI_Main Panel/Main_Top/icon_Energy", typeof(BoxCollider)) { Position = new Vector3(2, 4, 1) },
			};
		}

		// A character model: its root, and one skinned mesh per body part and per item of the item table
		// (the mesh names are the items' mesh column: Gender_group_number).
		static SceneObject[] Model(string root, params string[] meshes)
		{
			// The root comes first, then one mesh per name in the given order. Model("Girl",
			// "Girl_body") gives "Girl" and "Girl/Girl_body". With an empty root, Model("",
			// "Boy_body") gives "" and "Boy_body", without a leading "/", matching how the other
			// prefab paths are written.
			var parts = new List<SceneObject> { new SceneObject(root) };
			foreach (string mesh in meshes)
				parts.Add(new SceneObject(root == "" ? mesh : root + "/" + mesh, typeof(SkinnedMeshRenderer)));
			return parts.ToArray();
		}

		// A popup board: its script sits on the panel that closing destroys; the reward sub-title has a box of its own.
		static SceneObject Popup(string panel)
		{
			// PopupPanelObj holds the panel's own path, so the object the script sits on is also
			// the one that closing removes. The Names entry gives Text_Reward_SubHead a nested
			// path, not a direct child named after the field.
			return new SceneObject(panel, typeof(PopupScene))
			{
				Values = { ["PopupPanelObj"] = panel },
				Names = { ["Text_Reward_SubHead"] = "PopupObjGroupRewardAndTutorial/Back_SubHead/Text_Reward_SubHead" },
			};
		}

		// A button whose press calls a method of the script on another object of the scene.
		static SceneObject Press(string button, string target, string method)
		{
			// The two Values keys pair a target path with a method name. OptionLanguage, Tab and
			// the push button of the option panel write the same keys by hand, but on a
			// UIRadioBtn. Keep the key spelling identical in all of them.
			return new SceneObject(button, typeof(UIButton)) { Values = { ["scriptWithMethodToInvoke"] = target, ["methodToInvoke"] = method } };
		}

		// A studio icon on the career map, whose press sends the car down its road (GoPath_N).
		static SceneObject MapStudio(int studio, int path)
		{
			// The studio index and the path number are independent. MapStudio(0, 1) makes
			// ObjStudios[0] call GoPath_1, and MapStudio(2, 0) makes ObjStudios[2] call GoPath_0.
			// The studio index must stay below 7, the ObjStudios length set for the career map.
			return Press("ScriptObject_Scene7/CareerMap/ObjStudios[" + studio + "]", "ScriptObject_Scene7/CareerMap", "GoPath_" + path);
		}

		// The choices of a board, one button each: NAME0.. calling METHOD0.. of the board.
		static SceneObject[] Choices(string name, string method, int count)
		{
			// Names and methods are numbered from 0. Choices("BTN_Gift", "PressGift", 6) gives
			// BTN_Gift0..BTN_Gift5 calling PressGift0..PressGift5. The count should equal the
			// board's array lengths: 6 for gifts, 3 for dates. A count of 0 gives an empty array.
			var buttons = new List<SceneObject>();
			for (int i = 0; i < count; i++)
				buttons.Add(Press(name + i, "", method + i));
			return buttons.ToArray();
		}

		// A language of the option panel's list: a radio button whose press calls PressOptionLanguageButtonXxx.
		static SceneObject OptionLanguage(string name, string language)
		{
			// OptionLanguage("BTN_Korea", "Kor") makes ".../ObjLangList/BTN_Korea" call
			// PressOptionLanguageButtonKor.
			return new SceneObject("ScriptObject_Scene1/PrefabOptionPanel/ObjLangList/" + name, typeof(UIRadioBtn))
			{
				Values = { ["scriptWithMethodToInvoke"] = "ScriptObject_Scene1/PrefabOptionPanel", ["methodToInvoke"] = "PressOptionLanguageButton" + language },
			};
		}

		// A cash shop tab: a radio button of the shop's group whose press calls OnPressTabN of the shop.
		static SceneObject Tab(string name, int n)
		{
			// n counts from 1, unlike Choices. Tab("BTN_ATM", 1) makes
			// "ScriptObject_Scene6/BTN_ATM" call OnPressTab1.
			return new SceneObject("ScriptObject_Scene6/" + name, typeof(UIRadioBtn))
			{
				Values = { ["scriptWithMethodToInvoke"] = "ScriptObject_Scene6", ["methodToInvoke"] = "OnPressTab" + n },
			};
		}

		// Text boxes under a parent, by their paths.
		static SceneObject[] Texts(string parent, params string[] names)
		{
			// Names are appended after a single "/", so a name may itself hold a deeper path, such
			// as "BTN_ATM/Label" or "Sale_Time/TEXT_Sale_TimeValue".
			var texts = new List<SceneObject>();
			foreach (string name in names)
				texts.Add(new SceneObject(parent + "/" + name, typeof(SpriteText)));
			return texts.ToArray();
		}

		// Prefabs a script holds in its fields.
		static SceneObject[] HeldPrefabs(string parent, params string[] names)
		{
			// Each name becomes a prefab with no script type of its own.
			var prefabs = new List<SceneObject>();
			foreach (string name in names)
				prefabs.Add(new SceneObject(parent + "/" + name) { Prefab = true });
			return prefabs.ToArray();
		}

		/// <summary>
		/// Concatenates the parts in the order given, keeping each part's own order. Empty parts
		/// add nothing, and no parts at all give an empty array. A null part makes AddRange throw
		/// ArgumentNullException.
		/// </summary>
		static SceneObject[] Join(params SceneObject[][] parts)
		{
			var all = new List<SceneObject>();
			foreach (SceneObject[] part in parts)
				all.AddRange(part);
			return all.ToArray();
		}
	}
}
