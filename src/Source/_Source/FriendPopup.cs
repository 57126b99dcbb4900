/*
 * Shows one of two friend confirmation popups, either the breakup question or a not-have message,
 * chosen by a popup key. The static Load stores the key and instantiates the matching prefab, and
 * that prefab's Start reads the key back from strPopupIndex, so Load must run before the instance
 * starts. Confirming a breakup ends the relationship, tears down the friend info screen and the
 * character, cancels the friend pushes and loads the breakup scene.
 */
using UnityEngine;
using System;

public class FriendPopup : MonoBehaviour
{
	public UIButton ButtonYesOrGo;
	public UIButton ButtonNoOrStay;
	public UIButton ButtonClose;
	
	public SpriteText TextTitle;
	public SpriteText TextMessage;
	
	/// <summary>
	/// Shared between Load and the new instance's Start; a second Load before that Start would
	/// overwrite it.
	/// </summary>
	public static string strPopupIndex = null;
	
	public static void Load(string strIndex)
	{
		strPopupIndex = strIndex;
		
		if(strPopupIndex == "POPUP_STR_BREAKUP_YESNO")
			Instantiate(Resources.Load("Prefabs/Club/Friend_BreakUpPanel"));
		else
			Instantiate(Resources.Load("Prefabs/Club/Friend_NotHavePanel"));

		// Set right away so FriendInfoPopup stops reacting before the prefab starts; OnDestroy
		// clears it again.
		FriendInfoPopup.IsSubPopup = true;
	}
	
	void Start()
	{
		PopupData pdata = new PopupData();
		Main.g_PopupDataTable.LookupData(strPopupIndex, ref pdata);
		
		if(strPopupIndex == "POPUP_STR_BREAKUP_YESNO")
		{
			// The breakup text is a format string that takes the friend's name as its first
			// argument.
			TextMessage.Text = string.Format(pdata.m_strContent, Main.g_ClubNPCNameTable.GetName((int)Main.MySaveData.m_MyFriendData.m_nNameIndex));
		}
		else
		{
			TextMessage.Text = pdata.m_strContent;
		}
		
		TextTitle.Text = pdata.m_strHead;
		
		ButtonYesOrGo.SetValueChangedDelegate(PressYesOrGo);
		ButtonNoOrStay.SetValueChangedDelegate(PressNoOrStay);
	}
	
	void Update()
	{
		OnPressBackKey();
	}
	
	void OnPressBackKey()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape counts as declining.
			PressNoOrStay(null);
		}
	}

    void OnDestroy()
    {
		FriendInfoPopup.IsSubPopup = false;
    }
	
	void PressClose()
	{
        Destroy(gameObject);
	}
	
	void PressYesOrGo(IUIObject obj)
	{
		UIButton btn = (UIButton)obj;
		
		// Only a button whose name contains YES ends the relationship; any other button closes the
		// popup and opens the club quick menu.
		if(btn.name.IndexOf("YES") > -1)
		{
			{
				Main.MySaveData.m_MyFriendData.FlirtEnd();
				Main.MySaveData.SaveNormal();
				
		        GameObject FriendPanel = GameObject.Find("ScriptObjectFriendPanel");
		        if(FriendPanel)
		        {
		            FriendInfoPopup info = FriendPanel.GetComponent<FriendInfoPopup>();
		            info.DestroyPanel();
		        }

		        GameObject myfriend = GameObject.Find("CharacterMyBoyPoint");
		        if(myfriend)
		        {
                    Main.g_CharacterAnimator.removeCharacter(StreetMain.m_MyFriendCharacter);
		            // The character is first taken out of the animator's list, then removed at
		            // once, so later Find calls in this frame no longer see it.
		            DestroyImmediate(myfriend);
		        }
				
				PressClose();
				
				// Flurry Log
				SendFlurryEvent_Breakup(false);

				// Push Cancel
				PopupTask.UnRegistLocalPush("PUSH_MOODLOW", string.Empty, string.Empty);
				PopupTask.UnRegistLocalPush("PUSH_MOODZERO", string.Empty, string.Empty);
				PopupTask.UnRegistLocalPush("PUSH_KISS", string.Empty, string.Empty);
				
				LoadTransition.Load("TOPTALENT_Scene_BreakUp", 0.5f, null, new Color(1.0f,1.0f,1.0f), false);
			}
		}
		else
		{
			PressClose();
			
			// 만약 헤어지지 않았으면 상점으로 이동..
			{
				StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Club);
			}
		}
	}

	public static void SendFlurryEvent_Breakup(bool bIsTimeEnd)
	{
		string strEvent		= "Game_BreakUp_BoyFriend";
		string strParameter = "Count";
		
		// The breakup button passes false and logs BreakUP; true logs TimeLimit_BreakUp instead.
		string strText_1	= "BreakUP";
		//Value Separation
		if(bIsTimeEnd)
			strText_1	= "TimeLimit_BreakUp";
		
		ModulePlugin.g_flurry.logEvent(strEvent, strParameter, strText_1);
	}
	
	void PressNoOrStay(IUIObject obj)
	{
		PressClose();
	}
}
