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
	public static class GameScenes
	{
		// The first scene of the build (build index 0). Nothing loads it by name.
		public const string FirstScene = "TOPTALENT_Scene0";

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
					"Girl_top_2001", "Girl_top_2002", "Girl_top_2301", "Girl_jacket_3001",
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
			},

			// Character creation: body select (g_Panel_2), then starter outfit (g_Panel_3).
			["TOPTALENT_Scene2"] = new[]
			{
				new SceneObject("ScriptObject_Scene2", typeof(CustomizeMain)) { Arrays = { ["TextHeadline"] = 3 } },
				new SceneObject("ScriptObject_Scene2/g_Panel_2", typeof(ViewBodySelect)) { Enabled = false },
				new SceneObject("ScriptObject_Scene2/g_Panel_3", typeof(ViewCustomItemSelect)) { Enabled = false },
				new SceneObject("ScriptObject_Scene2/CharacterCamera") { Tag = "MainCamera" },
			},

			// Street: the street script with the audition lobby and the mission menu it holds, the friend's anchor
			// that the friend popups find by name, and the scheduler (4 job slots, one per ability).
			["TOPTALENT_Scene3"] = new[]
			{
				new SceneObject("ScriptObject_Street", typeof(StreetMain)),
				new SceneObject("CharacterMyBoyPoint"),
				new SceneObject("ScriptObject_Street/ScriptAudition", typeof(AuditionMain)),
				new SceneObject("ScriptObject_Street/ScriptMissionMenu", typeof(MissionMenu)),
				new SceneObject("ScriptObject_Schedular", typeof(SchedularMain))
				{
					Arrays = { ["ObjJobSlots"] = 4, ["SliderTypeValue"] = 4, ["ObjTypeMax"] = 4 },
				},
			},

			// Dress room, shop list and shop (panels switched by the status bar). The dress room's camera positions
			// are arrays of x, y, z and depth; the shop list has a slot prefab for each shop of the shop table.
			["TOPTALENT_Scene4"] = new[]
			{
				new SceneObject("ScriptObject_Scene4", typeof(DressRoomMain)),
				new SceneObject("ScriptObject_Scene4/CharacterCamera", typeof(Fadeout)) { Tag = "MainCamera" },
				new SceneObject("UI_DressRoom Panel", typeof(ViewDressRoom))
				{
					Enabled = false,
					Arrays =
					{
						["g_strBuyAnimationNames"] = 1,
						["g_CameraPositionTop_XYZ_Depth"] = 4,
						["g_CameraPositionBottom_XYZ_Depth"] = 4,
						["g_CameraPositionShoes_XYZ_Depth"] = 4,
					},
				},
				new SceneObject("UI_ShopList Panel", typeof(ViewShopList)) { Enabled = false, Arrays = { ["m_ObjShopSlots"] = ShopCount } },
			},

			// Club list: one slot prefab per club (clubs 1..6).
			["TOPTALENT_Scene5"] = new[]
			{
				new SceneObject("ScriptObject_Scene5", typeof(ClubSelect)) { Arrays = { ["m_ObjClubSlots"] = ClubCount } },
				new SceneObject("ScriptObject_Scene5/CharacterCamera") { Tag = "MainCamera" },
			},
			["TOPTALENT_Scene5_Club1"] = Club(),
			["TOPTALENT_Scene5_Club2"] = Club(),
			["TOPTALENT_Scene5_Club3"] = Club(),
			["TOPTALENT_Scene5_Club4"] = Club(),
			["TOPTALENT_Scene5_Club5"] = Club(),
			["TOPTALENT_Scene5_Club6"] = Club(),

			// Cash shop.
			["TOPTALENT_Scene6"] = new[]
			{
				new SceneObject("ScriptObject_Scene6", typeof(CashShopMain)),
			},

			// Career list, with the career map panel (7 studios, goals 0..7, 7 road paths).
			["TOPTALENT_Scene7"] = new[]
			{
				new SceneObject("ScriptObject_Scene7", typeof(CarrerRoomMain)),
				new SceneObject("ScriptObject_Scene7/CharacterCamera") { Tag = "MainCamera" },
				new SceneObject("ScriptObject_Scene7/CareerMap", typeof(CarrerMapControl))
				{
					Arrays = { ["ObjStudios"] = 7, ["ObjGoals"] = 8, ["ObjPaths"] = 7 },
				},
			},

			// Career studio: one set and one pose per studio (sets 1..7), five job points.
			["TOPTALENT_Scene7_Studio"] = new[]
			{
				new SceneObject("ScriptObject_Scene7_Studio", typeof(CareerRoomStudio))
				{
					Arrays = { ["ObjSets"] = 7, ["ObjJobs"] = 5, ["strAnimationNames"] = 7 },
				},
				new SceneObject("ScriptObject_Scene7_Studio/CharacterCamera", typeof(Fadeout)) { Tag = "MainCamera" },
			},

			// Salon.
			["TOPTALENT_Scene8"] = new[]
			{
				new SceneObject("UI_Salon Panel", typeof(SalonMain)),
				new SceneObject("UI_Salon Panel/CharacterCamera") { Tag = "MainCamera" },
			},

			// Audition stage: vote, ranking or best dress, by the menu.
			["TOPTALENT_Scene9"] = new[]
			{
				new SceneObject("ScriptObject_Scene9", typeof(AuditionSub))
				{
					Arrays =
					{
						["g_CharacterPoints"] = 2,
						["g_objVoteUIs"] = 3,
						["g_ButtonVoteChoiceds"] = 2,
						["g_objRankingUIs"] = 1,
						["g_objRankMarks"] = 4,
						["g_objBestDressUIs"] = 1,
					},
				},
				new SceneObject("ScriptObject_Scene9/m_Animator", typeof(AuditionCharacterAnimater)),
			},

			// Dates with the boyfriend.
			["TOPTALENT_Scene_Date_Dinner1"] = Date(),
			["TOPTALENT_Scene_Date_Dinner2"] = Date(),
			["TOPTALENT_Scene_Date_Movies1"] = Date(),
			["TOPTALENT_Scene_Date_Movies2"] = Date(),
			["TOPTALENT_Scene_Date_Vacation1"] = Date(),
			["TOPTALENT_Scene_Date_Vacation2"] = Date(),

			// Break-up scene: loaded after a break-up; no script of the game belongs to it.
			["TOPTALENT_Scene_BreakUp"] = new SceneObject[0],

			// Popups, loaded additively over the scene.
			["TOPTALENT_Scene_POPUP"] = new[]
			{
				new SceneObject("UI_POPUP_Normal_Panel", typeof(PopupScene)),
			},
			["TOPTALENT_Scene_POPUP_Reward"] = new[]
			{
				new SceneObject("UI_POPUP_Reward_Panel", typeof(PopupScene)),
			},

			// Status bar, loaded additively once and kept: wide screens, and 4:3 screens.
			["TOPTALENT_Scene_StatusBar"] = Join(StatusBar(), new[] { new SceneObject("UI_Wide Panel") }),
			["TOPTALENT_Scene_StatusBar_4by3"] = StatusBar(),
		};

		public static readonly Dictionary<string, SceneObject[]> Prefabs = new Dictionary<string, SceneObject[]>
		{
			// Daily bonus board, shown by the status bar.
			["Prefabs/DeilyBonus/DeilyBonusPanel"] = new[] { new SceneObject("", typeof(DailyReward)) },

			// Club: flirt panel (the NPC's skills shown by the same object) and the drink menu (3 drinks).
			["Prefabs/Club/Mate_FlirtPanel"] = new[] { new SceneObject("", typeof(ClubFlirtPopup), typeof(FriendSkillInfo)) },
			["Prefabs/Club/Mate_FlirtMenuPanel"] = new[]
			{
				new SceneObject("", typeof(ClubFlirtDrinkSelectPopup)) { Arrays = { ["ButtonSelect"] = 3, ["TextValue"] = 3 } },
			},

			// Boyfriend: info panel (opened by the street), gift shop (6 gifts), date list (3 dates), break-up and
			// no-friend boards, and the reward box board (8 boxes, also the audition vote gift).
			[StreetMain.FRIEND_INFO_PANEL] = new[]
			{
				new SceneObject("", typeof(FriendInfoPopup)) { Arrays = { ["ObjRewardCount"] = 3 } },
				new SceneObject("ObjMainPanel", typeof(FriendSkillInfo)),
			},
			["Prefabs/Club/Friend_GiftShopPanel"] = new[]
			{
				new SceneObject("", typeof(FriendGiftPopup)) { Arrays = { ["TextCashValue"] = 6, ["TextHeartValue"] = 6 } },
			},
			["Prefabs/Club/Friend_DateListPanel"] = new[]
			{
				new SceneObject("", typeof(FriendDatePopup)) { Arrays = { ["TextNeedStyle"] = 3, ["TextCostValue"] = 3 } },
			},
			["Prefabs/Club/Friend_BreakUpPanel"] = new[] { new SceneObject("", typeof(FriendPopup)) },
			["Prefabs/Club/Friend_NotHavePanel"] = new[] { new SceneObject("", typeof(FriendPopup)) },
			["Prefabs/Club/Friend_RewardPanel"] = new[]
			{
				new SceneObject("", typeof(SelectRandomGiftPopup)) { Arrays = { ["ButtonGifts"] = 8 } },
			},

			// Collection board, opened by the street: one reward mark per reward type, one style mark per style.
			[StreetMain.COLLECTION_PANEL] = new[]
			{
				new SceneObject("", typeof(Collection))
				{
					Arrays =
					{
						["g_ItemSlotPrefabRewardNoItems"] = Enum.GetValues(typeof(EnumList.RewardType)).Length,
						["g_ItemSlotPrefabRewardItemStyleMarks"] = Enum.GetValues(typeof(EnumList.StyleType)).Length,
					},
				},
			},

			// The boy model (club NPCs and the boyfriend).
			["Characters/Boy/Boy"] = Model("",
				"Boy_body", "Boy_body_hide", "Boy_body_hide2",
				"Boy_face_76", "Boy_hair_201", "Boy_innerdown_401",
				"Boy_top_2101", "Boy_top_2102", "Boy_bottoms_4101", "Boy_shoes_5101"),
		};

		// Clubs of the club table (scenes TOPTALENT_Scene5_Club1..6); shops of the shop table (indexes 1..8).
		const int ClubCount = 6;
		const int ShopCount = 8;

		public static void Install()
		{
			foreach (var scene in Scenes)
				SceneTable.Scenes[scene.Key] = scene.Value;
			foreach (var prefab in Prefabs)
				SceneTable.Prefabs[prefab.Key] = prefab.Value;
			SceneTable.FirstScene = FirstScene;
		}

		static SceneObject[] Club()
		{
			return new[]
			{
				new SceneObject("ScriptObject_Club", typeof(ClubMain)) { Arrays = { ["ObjNPCPoints"] = 2 } },
				new SceneObject("ScriptObject_Club/CharacterCamera") { Tag = "MainCamera" },
			};
		}

		static SceneObject[] Date()
		{
			return new[] { new SceneObject("ScriptObject_Date", typeof(FriendDateEvent)) };
		}

		// The status bar sits on UI_Main Panel, which it keeps; its quick-menu toggle and its Dress and Shop
		// buttons carry the tags the code finds them by.
		static SceneObject[] StatusBar()
		{
			return new[]
			{
				new SceneObject("UI_Main Panel", typeof(StatusBarPanel)),
				new SceneObject("UI_Main Panel/g_ButtonMenu") { Tag = "QuickMenu" },
				new SceneObject("UI_Main Panel/g_ButtonMenu_Dress") { Tag = "QuickMenu_DRESS" },
				new SceneObject("UI_Main Panel/g_ButtonMenu_Shop") { Tag = "QuickMenu_SHOP" },
			};
		}

		// A character model: its root, and one skinned mesh per body part and per item of the item table
		// (the mesh names are the items' mesh column: Gender_group_number).
		static SceneObject[] Model(string root, params string[] meshes)
		{
			var parts = new List<SceneObject> { new SceneObject(root) };
			foreach (string mesh in meshes)
				parts.Add(new SceneObject(root == "" ? mesh : root + "/" + mesh, typeof(SkinnedMeshRenderer)));
			return parts.ToArray();
		}

		static SceneObject[] Join(params SceneObject[][] parts)
		{
			var all = new List<SceneObject>();
			foreach (SceneObject[] part in parts)
				all.AddRange(part);
			return all.ToArray();
		}
	}
}
