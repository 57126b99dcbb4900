/*
 * Plays a short date scene with the player's friend. Start builds the friend's character from save
 * data and the looked-up outfit, places it at the NPC point, and moves the player's character to
 * its own point. It then picks a map from the already loaded object asset bundle by scene name.
 * After ShowTime seconds, a coroutine flags the friend info popup to reopen and transitions to the
 * main street scene. OnDestroy removes the friend from the shared animator.
 */
using UnityEngine;
using System.Collections;

public class FriendDateEvent : MonoBehaviour {

	public GameObject characterPointObj;
	public GameObject ObjNPCPoints;
	/// <summary>
	/// Seconds the date plays before returning.
	/// </summary>
	public float ShowTime = 4.0f;

	public string BGMName = "BGM_Club";
	public string strMyCharacterAnimation;
	public string strNPCAnimation;

	Character  myFriend;

	void Start () 
	{
		Main.AutoSetBloomEffect();

		Main.PlayBGM (BGMName);
		
        ClubNPCLook   lookData = new ClubNPCLook();
		// The friend's outfit comes from the club NPC look table, keyed by the look index stored
		// in the save data.
		Main.g_ClubNPCLookTable.LookupData(Main.MySaveData.m_MyFriendData.m_nLookIndex, ref lookData);

		myFriend = new Character(Main.MySaveData.m_MyFriendData.m_Gender, false);

		myFriend.m_ObjCharacter.transform.parent = ObjNPCPoints.transform;
		myFriend.m_ObjCharacter.transform.position = ObjNPCPoints.transform.position;
		myFriend.m_ObjCharacter.transform.rotation = ObjNPCPoints.transform.rotation;
		// An empty animation name falls back to a default clip, as it does for the player's
		// character below.
		myFriend.m_ObjCharacter.animation.Play(strNPCAnimation==string.Empty?"NPC_Street01":strNPCAnimation);
		myFriend.SetItemList(lookData.m_nWearItemIndex);

		Main.g_MyCharacter.m_ObjCharacter.transform.parent = characterPointObj.transform;
		Main.g_MyCharacter.m_ObjCharacter.transform.position = characterPointObj.transform.position;
		Main.g_MyCharacter.m_ObjCharacter.transform.rotation = characterPointObj.transform.rotation;
		Main.g_MyCharacter.m_ObjCharacter.animation.Play(strMyCharacterAnimation==string.Empty?EnumList.strCharacterDefaultAnimationName:strMyCharacterAnimation);


		// Maps are loaded from the object loader's bundle. A scene name not listed below loads no
		// map, and the date still runs.
		AssetBundle Bundle = BaseAssetBundleManager.m_wwwLoaders[(int)EnumList.LoaderKind.Object].assetBundle;

		if (Application.loadedLevelName == "TOPTALENT_Scene_Date_Dinner1")
		{
			GameObject.Instantiate(Bundle.Load("Map_DateDinner1", typeof(GameObject)) as GameObject);
		}
		else if (Application.loadedLevelName == "TOPTALENT_Scene_Date_Dinner2")
		{
			GameObject.Instantiate(Bundle.Load("Map_DateDinner2", typeof(GameObject)) as GameObject);
		}
		else if (Application.loadedLevelName == "TOPTALENT_Scene_Date_Movies1")
		{
			GameObject.Instantiate(Bundle.Load("Map_DateMovies1", typeof(GameObject)) as GameObject);
		}
		else if (Application.loadedLevelName == "TOPTALENT_Scene_Date_Movies2")
		{
			GameObject.Instantiate(Bundle.Load("Map_DateMovies2", typeof(GameObject)) as GameObject);
		}
		else if (Application.loadedLevelName == "TOPTALENT_Scene_Date_Vacation1")
		{
			GameObject.Instantiate(Bundle.Load("Map_DateVacation1", typeof(GameObject)) as GameObject);
		}
		else if (Application.loadedLevelName == "TOPTALENT_Scene_Date_Vacation2")
		{
			GameObject.Instantiate(Bundle.Load("Map_DateVacation2", typeof(GameObject)) as GameObject);
		}
		StartCoroutine(PlayDate());
	}

	void OnDestroy ()
	{
		// Removes the friend from the shared animator list when the scene object goes away.
		Main.g_CharacterAnimator.removeCharacter(myFriend);
	}

	IEnumerator PlayDate()
	{

		yield return new WaitForSeconds(ShowTime);
		// Set before loading, so the next scene sees the flag and reopens the friend info popup.
		StreetMain.ReopenFriendInfoPopup = true;
		LoadTransition.Load("TOPTALENT_Scene3", 0.5f, (Texture)null, new Color(1, 1, 1), true);
	}
	
	void Update () 
	{

	}
}
