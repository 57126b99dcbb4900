using UnityEngine;
using System;

// Street (TOPTALENT_Scene3), on ScriptObject_Street.
public class StreetMain : MonoBehaviour
{
	public enum StreetMenuState
	{
		Normal = 0,
		Audition,
		Mission,
		Schedular,
		Collection,
	}

	public static StreetMenuState menuState = StreetMenuState.Normal;
	public static EnumList.MenuDepth g_MenuPosition = EnumList.MenuDepth.Career;
	public static bool m_IsFirstRun = true;
	public static bool ReopenFriendInfoPopup = false;
	public static Character m_MyFriendCharacter = null;

	public const string FRIEND_INFO_PANEL = "Prefabs/Club/Friend_InfoPanel";
	public const string FRIEND_INFO_PANEL_NAME = "ScriptObjectFriendPanel";
	public const string FRIEND_NOTHAVE_POPUP = "POPUP_STR_NOTHAVEFRIEND_GOSTAY";
	public const string COLLECTION_PANEL = "Prefabs/Collection/CollectionPanel";

	// the friend's anchor, the scene object CharacterMyBoyPoint (found in Awake)
	[HideInInspector]
	public GameObject characterMyBoyPointObj;
	public string strFriendAnimation = "NPC_Street01";

	// street menu buttons, hidden while the status bar menu is open
	public GameObject ObjLeftBottomButtons;
	public GameObject ObjCollectionNewMark;

	// building points, each named after the EnumList.MenuDepth it leads to
	public GameObject[] ObjMenuPositions;

	public AuditionMain ScriptAudition;

	public MissionMenu ScriptMissionMenu;
	public UIScrollList MissionScrollList;
	public GameObject PrefabMissionSlot;

	void Awake()
	{
		// the popups find the friend's anchor by this name
		GameObject point = GameObject.Find("CharacterMyBoyPoint");
		if (null != point)
		{
			characterMyBoyPointObj = point;
		}
	}

	void Start()
	{
		Main.AutoSetBloomEffect();
		Main.PlayBGMNormal();

		menuState = StreetMenuState.Normal;
		StatusBarPanel.m_LeftBottomButtons = ObjLeftBottomButtons;

		if (null != ScriptMissionMenu)
		{
			ScriptMissionMenu.gameObject.SetActiveRecursively(false);
		}

		// the first street of a game start: the scene change made her model bare, she goes out in her saved outfit
		if (m_IsFirstRun && null != Main.g_MyCharacter)
		{
			Main.g_MyCharacter.SetItemList(Main.MySaveData.m_nWearItemIndex, Main.MySaveData.m_nItemInnerUpIndex, Main.MySaveData.m_nItemInnerDownIndex);
		}

		SetStreetPosition();
		CreateMyFriend();

		if (ReopenFriendInfoPopup)
		{
			if (null != m_MyFriendCharacter)
			{
				OpenFriendInfoPopup();
			}
			else
			{
				ReopenFriendInfoPopup = false;
			}
		}
	}

	void OnDestroy()
	{
		if (null != m_MyFriendCharacter)
		{
			Main.g_CharacterAnimator.removeCharacter(m_MyFriendCharacter);
			m_MyFriendCharacter = null;
		}

		if (StatusBarPanel.m_LeftBottomButtons == ObjLeftBottomButtons)
		{
			StatusBarPanel.m_LeftBottomButtons = null;
		}
	}

	void Update()
	{
		if (LoadTransition.IsLoad)
		{
			return;
		}

		// first street visit of this game start: connect again, which runs the version check and the gift chain;
		// it goes on behind the street (its connecting board would take the place of the street's own popups), errors show
		if (m_IsFirstRun)
		{
			m_IsFirstRun = false;

			if (ModulePlugin.IsHubLogin())
			{
				NetworkMain.g_script.ReqeustData(NetworkMain.NetState.Connecting, null, NetworkMain.PopupVisible.Error);
			}
		}

		if (null != ObjCollectionNewMark)
		{
			bool bNew = Main.MySaveData.IsNewCollection();
			if (ObjCollectionNewMark.active != bNew)
			{
				ObjCollectionNewMark.SetActiveRecursively(bNew);
			}
		}

		if (PopupTask.g_IsPopupOpened || FriendInfoPopup.IsPopup || FriendInfoPopup.IsSubPopup)
		{
			return;
		}

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (StreetMenuState.Audition == menuState)
			{
				PressCloseAudition();
			}
			else if (StreetMenuState.Mission == menuState)
			{
				PressCloseMission();
			}
		}

		// a tap on the friend opens his info panel
		if (StreetMenuState.Normal == menuState && null != m_MyFriendCharacter && Input.GetButtonDown("Fire1"))
		{
			GameObject mainCamera = GameObject.FindWithTag("MainCamera");
			if (null != mainCamera)
			{
				Ray ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == characterMyBoyPointObj)
				{
					PressFriend();
				}
			}
		}
	}

	void SetStreetPosition()
	{
		GameObject mainCamera = GameObject.FindWithTag("MainCamera");
		if (null == mainCamera || null == ObjMenuPositions)
		{
			return;
		}

		foreach (GameObject point in ObjMenuPositions)
		{
			if (null != point && point.name == g_MenuPosition.ToString())
			{
				Vector3 pos = mainCamera.transform.position;
				mainCamera.transform.position = new Vector3(point.transform.position.x, pos.y, pos.z);
				break;
			}
		}
	}

	void CreateMyFriend()
	{
		m_MyFriendCharacter = null;

		if (!Main.MySaveData.m_MyFriendData.IsEnabled || null == characterMyBoyPointObj)
		{
			return;
		}

		ClubNPCLook lookData = new ClubNPCLook();
		Main.g_ClubNPCLookTable.LookupData(Main.MySaveData.m_MyFriendData.m_nLookIndex, ref lookData);

		Character friend = new Character(Main.MySaveData.m_MyFriendData.m_Gender, false);
		friend.SetItemList(lookData.m_nWearItemIndex, Character.BoyDefaultInnerUpIdx, Character.BoyDefaultInnerDownIdx);

		friend.m_ObjCharacter.transform.parent = characterMyBoyPointObj.transform;
		friend.m_ObjCharacter.transform.position = characterMyBoyPointObj.transform.position;
		friend.m_ObjCharacter.transform.rotation = characterMyBoyPointObj.transform.rotation;
		friend.m_ObjCharacter.animation.Play(strFriendAnimation);

		m_MyFriendCharacter = friend;
	}

	public Character GetMyFriendCharacter()
	{
		return m_MyFriendCharacter;
	}

	void OpenFriendInfoPopup()
	{
		GameObject panel = (GameObject)Instantiate(Resources.Load(FRIEND_INFO_PANEL));
		panel.name = FRIEND_INFO_PANEL_NAME;
	}

	// Friend button (and a tap on the friend)
	void PressFriend()
	{
		if (StreetMenuState.Normal != menuState || FriendInfoPopup.IsPopup || FriendInfoPopup.IsSubPopup)
		{
			return;
		}

		AudioManager.Play(EffectIndex.Index.BTN_Common);
		StatusBarPanel.SendFlurryEvent_SelectMemu(EnumList.MenuDepth.Friend);

		if (null != m_MyFriendCharacter)
		{
			OpenFriendInfoPopup();
		}
		else
		{
			FriendPopup.Load(FRIEND_NOTHAVE_POPUP);
		}
	}

	// Audition button: the lobby panel reveals itself when the server answers
	void PressAudition()
	{
		if (StreetMenuState.Normal != menuState)
		{
			return;
		}

		AudioManager.Play(EffectIndex.Index.BTN_Common);
		AuditionMain.StartEnterServer();
	}

	void PressCloseAudition()
	{
		if (null != ScriptAudition)
		{
			ScriptAudition.s_selfPanel.Hide();
		}
		menuState = StreetMenuState.Normal;
	}

	// Best dress board: the outfits of last week's winners, on the audition stage (TOPTALENT_Scene9)
	void PressBestDress()
	{
		if (StreetMenuState.Normal != menuState)
		{
			return;
		}

		AudioManager.Play(EffectIndex.Index.BTN_Common);
		StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Audition_BestDress);
	}

	// Mission button: the list of open missions, each slot opens its info in MissionMenu
	void PressMission()
	{
		if (StreetMenuState.Normal != menuState || null == ScriptMissionMenu)
		{
			return;
		}

		AudioManager.Play(EffectIndex.Index.BTN_Common);
		ScriptMissionMenu.gameObject.SetActiveRecursively(true);

		MissionScrollList.ClearList(true);

		int nCount = 0;
		foreach (uint key in Main.g_MissionCheck.m_Table.Keys)
		{
			if (Main.MySaveData.m_MissionData.IsCleared(key) || !Main.g_MissionCheck.IsEnableMission(key))
			{
				continue;
			}

			GameObject objSlotParent = new GameObject("MissionSlot" + nCount.ToString());
			UIListItemContainer item = objSlotParent.AddComponent<UIListItemContainer>();
			GameObject objSlot = (GameObject)Instantiate(PrefabMissionSlot);

			foreach (SpriteText text in objSlot.GetComponentsInChildren<SpriteText>(true))
			{
				if ("TEXT_Title" == text.name)
				{
					text.Text = Main.g_MissionStringTable.GetTitle(key);
				}
			}

			Transform newMark = objSlot.transform.FindChild("icon_New");
			if (null != newMark)
			{
				newMark.gameObject.SetActiveRecursively(Main.MySaveData.m_MissionData.IsNew(key));
			}

			UIButton btn = objSlot.GetComponentInChildren<UIButton>();
			btn.data = key;
			btn.SetValueChangedDelegate(ScriptMissionMenu.OpenMoreInfoWindow);

			item.MakeChild(objSlot);
			MissionScrollList.AddItem(objSlotParent);
			nCount++;
		}

		MissionScrollList.ScrollPosition = 0;
		menuState = StreetMenuState.Mission;
	}

	void PressCloseMission()
	{
		if (null != ScriptMissionMenu)
		{
			ScriptMissionMenu.gameObject.SetActiveRecursively(false);
		}
		menuState = StreetMenuState.Normal;
	}

	// Collection button: the popup sets the menu back to Normal when it closes
	void PressCollection()
	{
		if (StreetMenuState.Normal != menuState)
		{
			return;
		}

		AudioManager.Play(EffectIndex.Index.BTN_Common);
		StatusBarPanel.SendFlurryEvent_SelectMemu(EnumList.MenuDepth.Collection);

		Instantiate(Resources.Load(COLLECTION_PANEL));
		menuState = StreetMenuState.Collection;
	}
}
