using UnityEngine;

// Enums and small functions shared by every scene.
public static class EnumList
{
	// idle clip of the characters' Animation
	public const string strCharacterDefaultAnimationName = "W_idle01";

	// the save folder of the signed-in player: <persistent data>/<hub uid or mac>, without a trailing '/'
	public static string GetFilePath()
	{
		return Application.persistentDataPath + "/" + SaveData.g_strSavePath;
	}

	// menus shown as a panel of TOPTALENT_Scene4 (DressRoomMain opens them)
	public static bool IsScene4(MenuDepth menu)
	{
		switch (menu)
		{
		case MenuDepth.Dress:
		case MenuDepth.Shop:
		case MenuDepth.Audition_Joining:
			return true;
		}

		return false;
	}

	public enum Gender
	{
		Girl = 0,
		Boy = 1,
	}

	// 0..18 are the wear slots (int[19] in SaveData, Character and the audition data); their names are
	// the save keys, the mesh-name tokens and the server keys, so every slot has one name only.
	public enum ItemGroup
	{
		NULL = -1,

		Onepiece = 0,
		Top,
		Jacket,
		Bottoms,
		Shoes,
		Bag,

		// accessory slots 6..11; their meshes are all tagged "accessory"
		Accessory = 6,
		Accessory_Necklace = 7,		// second accessory; row 7 of the dress room lists is the All/New/Hot tab
		Head = 8,
		LeftHandA = 11,

		InnerUp = 12,
		InnerDown,
		Hair,
		Face,
		Body,
		BodyColor,
		HairColor,

		Max,						// 19 wear slots

		// body meshes hidden under long clothes (mesh groups only)
		HideBody,
		HideBody2,

		// every group (lists, counts)
		New_or_Hot,
	}

	public enum StyleType
	{
		WorkStyle = 0,
		ClubStyle = 1,
		DualStyle,
		Max,						// any style
	}

	public enum PayType
	{
		Coin,
		Cash,
		MONEY,						// in-app purchase
	}

	public enum RewardType
	{
		CASH,
		COIN,
		ITEM,
		ENERGY,
		CLOSET_SIZE,
		MAX_ENERGY,
		REFILL_TIME,
	}

	// (int) indexes the launcher's title tiles
	public enum LangCode
	{
		KOREAN = 0,
		ENGLISH,
		JAPANESE,
		CHINESE_S,
		CHINESE_T,
		GERMAN,
		FRANCH,
		Max,						// none loaded
	}

	public enum MenuDepth
	{
		Null,						// outside the game (launcher)
		Street,
		Dress,
		Career,
		CareerMap,
		CareerSub,
		Shop,
		ShopSub,
		Club,
		ClubSub,
		CashShop,
		Salon,
		Audition_Joining,
		Audition_Vote,
		Audition_Ranking,
		Audition_BestDress,
		Schedular,
		Friend,
		Collection,
		HELP,
		Setting,
		GalrarexHub,
		MoreGame,
	}

	public enum CashItemType
	{
		CASH,
		COIN,
		MAXENERGY,
		MAXCLOSET,
		ENERGYREFILL,
		RECENERGY,
		MOVEENERGY,
		EARNCOIN,
		DEVSLOT,
		EXTENDACCESSORY,
		LOVEMETER,
		LOVEMETERINITIALIZE,
		ANTIBREAKUP,
		AUDITIONPASS,
		MEMBER,
		DAILYMEMBER,
	}

	// cash shop tabs 1..6
	public enum CashItemShopType
	{
		NULL = 0,
		ATM,
		UPGRADE,
		ENERGY,
		BONUS,
		SALE,
		TICKET,
	}

	// -1 (no name): no event mark
	public enum CashItemEventType
	{
		HOT,
		SALE,
		BONUS,
	}

	public enum RandomGiftType
	{
		Cash,
		Coin,
		DurationItem,
		Item,
		Energy,
	}

	public enum CollectionState
	{
		UNLOCK = 0,					// not all items owned yet
		NEW,						// complete, gift not opened
		OpenGift,
	}

	public enum StatusPanelType
	{
		Coin,
		Cash,
		Exp,
		Energy,
		AbilityStrength,
		AbilityActing,
		AbilityTalk,
		AbilityCharm,
	}

	// the audition passes (cash items 101..103) a career may require
	public enum AuditionDataType
	{
		Newbie = 101,
		Assistent = 102,
		Reporter = 103,
	}

	public enum CAREER_DATA
	{
		CAREER_DATA_STAR_MAX = 5,
	}

	// tutorial step the career room guides to: its first career slot
	public enum NetCommand
	{
		TutorialNext = 2,
	}

	// Ingame_word_table ids of the cash shop
	public enum StringID
	{
		STRID_ATM = 31,
		STRID_UPGRADE = 1101,
		STRID_ENERGY = 1102,
		STRID_BONUS = 1103,
		STRID_SALE = 1104,
		STRID_TICKET = 1105,
		STRID_LEBI = 1106,
		STRID_H_LEBI = 1107,
		STRID_ONCE = 1108,
		STRID_WON = 1109,
	}

	// BaseAssetBundleManager.m_wwwLoaders index, in the order of the server's bundle list; 0 is the base bundle (fonts, Main)
	public enum LoaderKind
	{
		Object = 1,					// room and studio floors, date maps
		Club = 2,					// club maps
		Event = 3,					// cash shop room
		Max,
	}
}
