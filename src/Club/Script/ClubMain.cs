/*
 * Runs a club scene. Start builds the random NPCs through ClubData and loads the backdrop set for
 * the current level from the club asset bundle. It then places the NPCs on distinct random spawn
 * points and puts the player character on its own point. A tap on a spawn point opens
 * ClubFlirtPopup. The drink popup later sets nFlirtDrinkIndex and invokes EventFlirt, which
 * switches to the flirt camera and starts a timer. Once FlirtingTimeSec has passed, Update calls
 * EventFlirtResult. That method rolls the success chance, stores the new friend or shows failure,
 * and resets nFlirtDrinkIndex to -1.
 */
using System;
using UnityEngine;

public class ClubMain : MonoBehaviour
{
	private ClubData m_Data;
	
	/// <summary>
	/// Set by EventFlirt and cleared by EndFlirt; while it is set, Update watches the flirt timer
	/// each frame.
	/// </summary>
	public static bool IsFlirtEvent;

	/// <summary>
	/// Read once in Start, so it has to be set before this component starts. Grade 5 picks the
	/// summer music, and every grade goes to ClubData to choose the NPCs.
	/// </summary>
	public static UInt16 grade = 0;
	public EnumList.Gender ClubFriendGender = EnumList.Gender.Boy;

	public Camera CharacterCamera;
	public GameObject characterPointObj;
	public GameObject[] ObjNPCPoints;
	/// <summary>
	/// The spawn points actually used, chosen at random from ObjNPCPoints; entry i pairs with NPC i
	/// in m_Data.
	/// </summary>
	private GameObject[] ObjNPCPointsMixed;

	public string strMyCharacterAnimation;

	public GameObject ObjFlirtCamera;
	public GameObject ObjFlirtCharacterPoint;
	public GameObject ObjFlirtNPCPoint;

	public string strFlirtCharacterAnimation;
	public string strFlirtNPCAnimation;
	
	/// <summary>
	/// ObjNPCPoints index of each chosen point, reused to pick that NPC's idle animation, so
	/// strNPCAnimations needs an entry for every spawn point index that can be drawn.
	/// </summary>
	private int[] nNPCAniNums = new int[2];
	public string[] strNPCAnimations = new string[2];
	
	public string BGMName = "BGM_Club";

	public float FlirtingTimeSec = 3.0f;

	/// <summary>
	/// The tapped NPC slot; SetFlirt, EndFlirt and EventFlirtResult all act on this one.
	/// </summary>
	private int nFlirtingCharacterIndex;
	private float FlirtTimeSecCount = 0;

	/// <summary>
	/// Together with FlirtTimeDotCount, drives the one-second dot cycle of the flirting text.
	/// </summary>
	private float loadTimeCount = 0.0f;
	private int FlirtTimeDotCount = 0;
	private SpriteText TextFlirting;

	/// <summary>
	/// -1 means no drink has been chosen. 0 and 1 are the coin drinks and 2 is the cash drink.
	/// Update only takes taps while it is -1.
	/// </summary>
	public static int nFlirtDrinkIndex = -1;
	
	void Start()
	{
		Main.AutoSetBloomEffect();
		
		IsFlirtEvent = false;
		// Static fields keep their values across scene loads, so both are reset here before any
		// tap is handled.
		nFlirtDrinkIndex = -1;

		m_Data = new ClubData(grade, ClubFriendGender);

		Main.g_MyCharacter.SetVisibleWearItem(EnumList.ItemGroup.Bag, false);

        // Grade 5 has its own music; every other grade uses BGMName.
        if(grade == 5)
        {
            Main.PlayBGM("BGM_Club_Summer");
        }
        else
        {
            Main.PlayBGM(BGMName);
        }
		
		// Every backdrop branch below loads from this one bundle, taken from the club slot of the
		// shared loader table.
		AssetBundle bundle = BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Club].assetBundle;
	
		// Each club level gets its flirt backdrop plus its own map pieces; a level name that
		// matches no branch instantiates nothing.
		if (Application.loadedLevelName == "TOPTALENT_Scene5_Club1")
		{
			// 플러팅씬 배경
			Instantiate(bundle.Load("Flirt_Map_DanceFloor", typeof(GameObject)));

			// 나이트 클럽씬에 나오는 배경.
			Instantiate(bundle.Load("Map_DanceBack", typeof(GameObject)));
			Instantiate(bundle.Load("Map_DanceFloor", typeof(GameObject)));
		}
		else if (Application.loadedLevelName == "TOPTALENT_Scene5_Club2")
		{
			Instantiate(bundle.Load("Flirt_Map_LoungeBack", typeof(GameObject)));

			Instantiate(bundle.Load("Map_LoungeBack", typeof(GameObject)));
			Instantiate(bundle.Load("Map_LoungeFloor", typeof(GameObject)));
			Instantiate(bundle.Load("Map_LoungeObj", typeof(GameObject)));
			Instantiate(bundle.Load("Map_LoungeObj01", typeof(GameObject)));
			Instantiate(bundle.Load("Map_LoungeObj02", typeof(GameObject)));
			Instantiate(bundle.Load("Map_LoungeObj03", typeof(GameObject)));
		}
		else if (Application.loadedLevelName == "TOPTALENT_Scene5_Club3")
		{
			Instantiate(bundle.Load("Flirt_Map_JazzBack", typeof(GameObject)));

			Instantiate(bundle.Load("Map_JazzBack", typeof(GameObject)));
			Instantiate(bundle.Load("Map_JazzFloor", typeof(GameObject)));
			Instantiate(bundle.Load("Map_JazzObj01", typeof(GameObject)));
			Instantiate(bundle.Load("Map_JazzObj02", typeof(GameObject)));
		}
		else if (Application.loadedLevelName == "TOPTALENT_Scene5_Club4")
		{
			Instantiate(bundle.Load("Flirt_Map_VIPBack", typeof(GameObject)));
			Instantiate(bundle.Load("Flirt_Map_VIPFloor", typeof(GameObject)));

			Instantiate(bundle.Load("Map_VIPBack", typeof(GameObject)));
			Instantiate(bundle.Load("Map_VIPFloor", typeof(GameObject)));
		}
        else if (Application.loadedLevelName == "TOPTALENT_Scene5_Club5")
        {
            Instantiate(bundle.Load("Flirt_Map_SummerBack", typeof(GameObject)));
            Instantiate(bundle.Load("Map_SummerBack", typeof(GameObject)));
            Instantiate(bundle.Load("Map_SummerFloor", typeof(GameObject)));
            Instantiate(bundle.Load("Map_SummerObj", typeof(GameObject)));
            Instantiate(bundle.Load("Map_SummerObj01", typeof(GameObject)));
        }
        else if (Application.loadedLevelName == "TOPTALENT_Scene5_Club6")
        {
            Instantiate(bundle.Load("Flirt_Map_Club5FBack", typeof(GameObject)));
            Instantiate(bundle.Load("Map_Club5F_Back", typeof(GameObject)));
            Instantiate(bundle.Load("Map_Club5F_Obj01", typeof(GameObject)));
            Instantiate(bundle.Load("Map_Club5F_Obj02", typeof(GameObject)));
            Instantiate(bundle.Load("Map_Club5F_Obj03", typeof(GameObject)));
        }

		ObjNPCPointsMixed = new GameObject[ClubData.SIZE];
		for (int i = 0; i < ClubData.SIZE; i++)
		{
			ObjNPCPointsMixed[i] = null;
		}

		int index = 0;
		int num = 0;

		// Counts the spawn points, which gives the same result as ObjNPCPoints.Length.
		foreach (GameObject obj in ObjNPCPoints)
		{
			num++;
		}

		int count = 0;

		// Draws random indices until ClubData.SIZE distinct points are collected, rejecting any
		// point already stored. This needs at least SIZE spawn points, or the loop cannot finish.
		// For example, with four points, draws 2, 2, 0 give points [2, 0] and animation indices
		// [2, 0].
		while (true)
		{
			index = UnityEngine.Random.Range(0, num);

			bool bUnused = true;

			for (int i = 0; i < ClubData.SIZE; i++)
			{
				if (ObjNPCPointsMixed[i] == ObjNPCPoints[index])
				{
					bUnused = false;
					break;
				}
			}

			if (bUnused == true)
			{
				ObjNPCPointsMixed[count] = ObjNPCPoints[index];
				nNPCAniNums[count] = index;
				count++;

				if (count == ClubData.SIZE)
				{
					break;
				}
			}
		}

		// 팝업 스크립트에서 인보크 해줘야 하는게 많아서 씬스크립트에 저장 해놓는것이 좋은데..
		// 씬스크립트는 Destroy해서는 안되는(비추) ScriptObject인 선택상태의 xml을 가지고 있었다.
		// 그래서 씬스크립트를 빼내오기 보다는 인스턴스만 빼오도록 셋팅해서 코딩함.
		ClubFlirtDrinkSelectPopup.scriptClubMainToInvoke = this;
		
		// npc
		for (int i = 0; i < ClubData.SIZE; i++)
		{
			// Each NPC becomes a child of its spawn point and copies its pose; Update's raycast is
			// matched against the point object itself, not the character.
			m_Data.m_Character[i].m_ObjCharacter.transform.parent = ObjNPCPointsMixed[i].transform;
			m_Data.m_Character[i].m_ObjCharacter.transform.position = ObjNPCPointsMixed[i].transform.position;
			m_Data.m_Character[i].m_ObjCharacter.transform.rotation = ObjNPCPointsMixed[i].transform.rotation;

			// Plays the idle animation tied to the point's original index, so the same point
			// always gets the same animation.
			m_Data.m_Character[i].m_ObjCharacter.animation.Play(strNPCAnimations[nNPCAniNums[i]]);
		}

		// my character
		Main.g_MyCharacter.m_ObjCharacter.transform.parent = characterPointObj.transform;
		// The player character is moved onto its own point the same way.
		Main.g_MyCharacter.m_ObjCharacter.transform.position = characterPointObj.transform.position;
		Main.g_MyCharacter.m_ObjCharacter.transform.rotation = characterPointObj.transform.rotation;

		Main.g_MyCharacter.m_ObjCharacter.animation.Play(strMyCharacterAnimation);
	}

	void OnDestroy()
	{
		for (int i = 0; i < ClubData.SIZE; i++)
		{
			// Removes each NPC Character from the shared animator when the scene ends.
			Main.g_CharacterAnimator.removeCharacter(m_Data.m_Character[i]);
		}
	}

	void Update()
	{
		// Taps are ignored while any popup is open or a drink is pending, so only one flirt flow
		// runs at a time.
		if (!PopupTask.g_IsPopupOpened && nFlirtDrinkIndex == -1 && !ClubFlirtPopup.IsOpened && !ClubFlirtDrinkSelectPopup.IsOpened && Input.GetButtonDown("Fire1"))
		{
			RaycastHit hit;

			Ray ray = CharacterCamera.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit))
			{
				for(int i = 0; i < ClubData.SIZE; ++i)
				{
					// Only a hit on one of the chosen spawn points counts, and i records which NPC
					// slot to flirt with.
					if (hit.collider.gameObject == ObjNPCPointsMixed[i])
					{
						nFlirtingCharacterIndex = i;
						
						UnityEngine.Object popupObj = Instantiate(Resources.Load("Prefabs/Club/Mate_FlirtPanel"));
						ClubFlirtPopup popup = ((GameObject) popupObj).GetComponent<ClubFlirtPopup>();
					
						popup.SetData(m_Data.m_NPCData[i], m_Data.m_NPCName[i]);

						break;
					}
				}
			}
		}

		string flirtText = "Flirting...";

		loadTimeCount += Time.deltaTime;
		FlirtTimeSecCount += Time.deltaTime;

		// Substring(0, 9 + n) keeps 9, 10 or 11 characters of "Flirting...", so it shows zero, one
		// or two dots.
		flirtText = flirtText.Substring(0, 9 + FlirtTimeDotCount);

		// The dot count steps up once loadTimeCount passes one second and wraps from 2 back to 0.
		if (loadTimeCount > 1.0f)
		{
			loadTimeCount = 0.0f;

			if (++FlirtTimeDotCount >= 3)
			{
				FlirtTimeDotCount = 0;
			}
		}

		// FlirtTimeSecCount grows every frame but is zeroed by EventFlirt, so the result comes
		// FlirtingTimeSec seconds after the drink is bought.
		if (IsFlirtEvent && FlirtTimeSecCount >= FlirtingTimeSec)
		{
			EventFlirtResult();
		}
	}

	// 칵테일 버튼 선택시 호출되는 함수. (이벤트 이름이 Event를 붙여서 왜 이런지는 모르겠음.ㅡ.ㅡ;;)
	void SetFlirt()
	{
		// Switches from the club camera to the flirt camera. When lens flares are off, the flirt
		// camera's BloomAndLensFlares component is destroyed.
		CharacterCamera.gameObject.active = false;
		ObjFlirtCamera.active = true;

        if(Main.g_bLenseFlaresEnable == false && null != ObjFlirtCamera)
        {
            BloomAndLensFlares lensFlare = ObjFlirtCamera.GetComponent<BloomAndLensFlares>();
            Destroy(lensFlare);
        }		
		
		// Moves the chosen NPC and then the player onto the flirt points and plays the flirt
		// animations.
		m_Data.m_Character[nFlirtingCharacterIndex].m_ObjCharacter.transform.parent = ObjFlirtNPCPoint.transform;
		m_Data.m_Character[nFlirtingCharacterIndex].m_ObjCharacter.transform.position = ObjFlirtNPCPoint.transform.position;
		m_Data.m_Character[nFlirtingCharacterIndex].m_ObjCharacter.transform.rotation = ObjFlirtNPCPoint.transform.rotation;

		m_Data.m_Character[nFlirtingCharacterIndex].m_ObjCharacter.animation.Play(strFlirtNPCAnimation);

		Main.g_MyCharacter.m_ObjCharacter.transform.parent = ObjFlirtCharacterPoint.transform;
		Main.g_MyCharacter.m_ObjCharacter.transform.position = ObjFlirtCharacterPoint.transform.position;
		Main.g_MyCharacter.m_ObjCharacter.transform.rotation = ObjFlirtCharacterPoint.transform.rotation;

		Main.g_MyCharacter.m_ObjCharacter.animation.Play(strFlirtCharacterAnimation);

		// Hidden for the flirt view; EndFlirt shows it again.
		StatusBarPanel.SetVisible(false);
	}
	
	void EndFlirt()
	{
		// Reverses SetFlirt: the club camera comes back, and the NPC returns to its spawn point
		// with its original idle animation. The player returns to its own point.
		CharacterCamera.gameObject.active = true;
		ObjFlirtCamera.active = false;

		m_Data.m_Character[nFlirtingCharacterIndex].m_ObjCharacter.transform.parent = ObjNPCPointsMixed[nFlirtingCharacterIndex].transform;
		m_Data.m_Character[nFlirtingCharacterIndex].m_ObjCharacter.transform.position = ObjNPCPointsMixed[nFlirtingCharacterIndex].transform.position;
		m_Data.m_Character[nFlirtingCharacterIndex].m_ObjCharacter.transform.rotation = ObjNPCPointsMixed[nFlirtingCharacterIndex].transform.rotation;

		m_Data.m_Character[nFlirtingCharacterIndex].m_ObjCharacter.animation.Play(strNPCAnimations[nNPCAniNums[nFlirtingCharacterIndex]]);

		Main.g_MyCharacter.m_ObjCharacter.transform.parent = characterPointObj.transform;
		Main.g_MyCharacter.m_ObjCharacter.transform.position = characterPointObj.transform.position;
		Main.g_MyCharacter.m_ObjCharacter.transform.rotation = characterPointObj.transform.rotation;

		Main.g_MyCharacter.m_ObjCharacter.animation.Play(strMyCharacterAnimation);
		
		IsFlirtEvent = false;

		StatusBarPanel.SetVisible(true);
	}

	// 플러팅 텍스트가 애니메이션 되는것 초기화?
	public void EventFlirt()
	{
		// Invoked by the drink popup after payment; zeroing the counter starts the FlirtingTimeSec
		// wait that Update checks.
		IsFlirtEvent = true;
		FlirtTimeSecCount = 0;

		SetFlirt();
	}

	// 여기에서 애니메이션들 초기화하고 팝업 띄우는등의 이벤트를 처리함.
	public void EventFlirtResult()
	{
		// 함수 최종 호출은 칵테일을 선택하는 팝업에서 상태를 선택하고나서 호출됨.
		int successPercent = 60;

		// Base chance by drink: 0 gives 65, 1 gives 85, and 2 sets 100. Any other value, including
		// -1, returns without a roll.
		if (nFlirtDrinkIndex == 0)
		{
			successPercent += 5;
		}
		else if (nFlirtDrinkIndex == 1)
		{
			successPercent += 25;
		}
		else if (nFlirtDrinkIndex == 2)
		{
			successPercent = 100;
		}
		else
		{
			return; // 이럴 경우는 잘못된 값인것.. 무조건 문제인 상황임. 에러로 빼버린다.
		}

		// 칵테일을 사용한 경우에는 레벨의 영향을 받지 않는다. (무조건 친구가 되고 보네?)
		if (nFlirtDrinkIndex < 2)
		{
			// NPC level minus player level. The unsigned difference wraps, and the int cast turns
			// it back into a negative gap. For example, an NPC at 12 against a player at 9 gives
			// 3, so drink 1 drops from 85 to 70. An NPC at 7 against a player at 9 gives -2, so
			// drink 1 rises to 95.
			int levelData = (int)(m_Data.m_NPCData[nFlirtingCharacterIndex].m_nLevel - Main.MySaveData.GetMyLevel());

			if(5 <= levelData)
			{
				successPercent += -30;
			}
			else if(4 == levelData)
			{
				successPercent += -25;
			}
			else if (3 == levelData)
			{
				successPercent += -15;
			}
			else if (2 == levelData)
			{
				successPercent += -10;
			}
			else if (1 == levelData)
			{
				successPercent += -10;
			}
			else if (0 == levelData)
			{
				successPercent += 0;
			}
			else if (-1 == levelData)
			{
				successPercent += 5;
			}
			else if (-2 >= levelData)
			{
				successPercent += 10;
			}
		}

		// Cleared before the roll, so any later call returns early, and Update accepts taps again.
		nFlirtDrinkIndex = -1;

		// Range(0, 100) yields 0 to 99, so a chance of 100 always succeeds and a chance of 65
		// succeeds on 65 of the 100 values.
		if (UnityEngine.Random.Range(0, 100) < successPercent)
		{
			// 잘 되고 있다가 첫 절친을 만든거면.. paramType = False, 
			if (Main.MySaveData.m_MyFriendData.IsEnabled == true)
			{
				FriendPopup.SendFlurryEvent_Breakup(false);
			}

			Main.MySaveData.m_MyFriendData.FlirtStart(ClubFriendGender, m_Data.m_NPCData[nFlirtingCharacterIndex].m_nIndex,
				m_Data.m_NPCLook[nFlirtingCharacterIndex].m_nIndex, (uint)m_Data.m_NPCName[nFlirtingCharacterIndex].m_nIndex);

			// 최초 1회 친구 생성시에만 호감도 보너스 가능
			if (0 == Main.MySaveData.m_MissionData.m_nMakeFriendCount)
			{
				// Bonus only for the very first friend, because the count is checked before the
				// increment below.
				Main.MySaveData.m_MyFriendData.IncreaseLovely(9);
			}

			// The normal save is written and the user XML reloaded before the mission count is
			// raised and saved on its own.
			Main.MySaveData.SaveNormal();
			Main.MySaveData.LoadUserXMLData();
			Main.MySaveData.m_MissionData.m_nMakeFriendCount++;
			Main.MySaveData.SaveMission();

			PopupTask.LoadPopup("POPUP_STR_FLIRTSUCCESS_OK");

			SendFlurryEvent_FLIRTSUCCESS();
		}
		else
		{
			PopupTask.LoadPopup("POPUP_STR_FLIRTFAIL_OK");

			// 실패한 경우에만 여기서 Idle로 돌려줌
			EndFlirt();
		}
	}

    // NEW_FRIEND_SUCCESS
    // AgeAct = 2세그먼트
    private void SendFlurryEvent_FLIRTSUCCESS()
    {
        // Buckets the player level and friend count into labels, then logs the event twice: once
        // with the level bucket and once under "Total". For example, level 17 with 35 friends
        // gives "16-18Lv" and "31-40".
        string eventName = "Game_MakeBoyFriends";
        string ageAct = null;
        string friendCount = null;

        // 1세그먼트
        uint level = Main.MySaveData.GetMyLevel();
        if (10 >= level)
        {
            ageAct = "under 10Lv";
        }
        else if (11 <= level && level <= 15)
        {
            ageAct = "11-15Lv";
        }
        else if (16 <= level && level <= 18)
        {
            ageAct = "16-18Lv";
        }
        else if (19 <= level)
        {
            ageAct = "over 19Lv";
        }

        // 2세그먼트
        uint count = Main.MySaveData.m_MissionData.m_nMakeFriendCount;
        // The count is read after EventFlirtResult has raised it, so the first friend falls in
        // "under 20".
        if (20 >= count)
        {
            friendCount = "under 20";
        }
        else if (21 <= count && count <= 30)
        {
            friendCount = "21-30";
        }
        else if (31 <= count && count <= 40)
        {
            friendCount = "31-40";
        }
        else if (41 <= count && count <= 50)
        {
            friendCount = "41-50";
        }
        else if (51 <= count && count <= 60)
        {
            friendCount = "51-60";
        }
        else if (61 <= count && count <= 70)
        {
            friendCount = "61-70";
        }
        else if (71 <= count && count <= 80)
        {
            friendCount = "71-80";
        }
        else if (81 <= count && count <= 90)
        {
            friendCount = "81-90"; 
        }
        else if (91 <= count && count <= 100)
        {
            friendCount = "91-100";
        }
        else if (101 <= count)
        {
            friendCount = " over 101";
        }

        ModulePlugin.g_flurry.logEvent(eventName, ageAct, friendCount);
        ModulePlugin.g_flurry.logEvent(eventName, "Total", friendCount);
    }
}
