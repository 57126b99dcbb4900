/*
 * Queues popups so only one is shown at a time, and turns popup indices into local push
 * notifications. The Load methods build a PopupTaskData, and QueuePushTask either shows it at once
 * or appends it to a FIFO list. A popup waits in the list while one is already open or a scene
 * transition is loading. Showing a popup sets curTask and additively loads the popup scene for its
 * board type. RegistLocalPush and UnRegistLocalPush derive the same numeric push ID from the popup
 * index and parameters, so matching arguments address the same notification.
 */
using UnityEngine;
using System.Collections;

public class PopupTaskData
{
    public string				strIndex = string.Empty;
    public PopupData.BoardType	popupBoardType;
    public string				strParam1;
    public string				strParam2;
    public string				strRewardSubTitle;
    public EnumList.RewardType	eRewardType;
    public int					nRewardValue;
}


public class PopupTask
{
	/// <summary>
	/// Only ever set to true in this class.
	/// </summary>
	public static bool g_bReservedToClose = false;

	/// <summary>
	/// Only ever set to true in this class. It must be set back to false before
	/// GeneratePopTaskOnQueue will show the next queued task.
	/// </summary>
	public	static	bool			g_IsPopupOpened		= false;

	public  static	PopupTaskData	curTask = new PopupTaskData();
	public	static	ArrayList		arrPopupTaskList	= new ArrayList();

	
	private static void QueuePushTask(PopupTaskData pushTask)
	{
		if (Main.g_Cheat) Debug.Log("QueuePushTask : " + pushTask.strIndex);

		// While a popup is open or a transition loads, tasks wait in arrival order.
		if(g_IsPopupOpened || LoadTransition.IsLoad) {
			arrPopupTaskList.Add(pushTask);
		}
		else {
			g_IsPopupOpened = true;
			ShowPopup(pushTask);
		}
	}

	public static bool GeneratePopTaskOnQueue()
	{
		// Shows at most one queued task per call, taking the oldest first.
		if(g_IsPopupOpened || LoadTransition.IsLoad) return false;
		if(arrPopupTaskList.Count > 0) {
			g_IsPopupOpened = true;
			
			ShowPopup((PopupTaskData)arrPopupTaskList[0]);
			
			arrPopupTaskList.RemoveAt(0);
			arrPopupTaskList.TrimToSize();
			
			return true;
		}
		return false;
	}
	
	
	private static void ShowPopup(PopupTaskData popupTask)
	{
		curTask = popupTask;
		
		// Other board types load no scene, but g_IsPopupOpened has already been set.
		if(curTask.popupBoardType == PopupData.BoardType.Normal) {
			Application.LoadLevelAdditive("TOPTALENT_Scene_POPUP");
		}
		else if(curTask.popupBoardType == PopupData.BoardType.Reward) {
			Application.LoadLevelAdditive("TOPTALENT_Scene_POPUP_Reward");
		}
	}

	private static void OPENPopup(string strIndex)
	{
	}

	private static void OPENRewardPopup(string strIndex)
	{
	}

	private static void OPENTutorialPopup(uint index)
	{
	}

	private static void OPENMissionSuccessPopup(uint index)
	{
	}

	private static void OPENMissionItemInfoPopup(uint index)
	{
	}
	
	private static void OPENRewardItemPopup(int index)
	{
	}

	public static void LoadPopup(string strIndex)
	{
		// popupBoardType is left at its enum default, so the shown scene depends on which value
		// that is.
		PopupTaskData pushTask = new PopupTaskData();
		pushTask.strIndex		 	 = strIndex;
		pushTask.strParam1			 = null;
		pushTask.strParam2			 = null;
		QueuePushTask(pushTask);
	}
	public static void LoadPopup(string strIndex, string strParam1)
	{
		PopupTaskData pushTask   = new PopupTaskData();
		pushTask.strIndex		 = strIndex;
		pushTask.strParam1		 = strParam1;
		pushTask.strParam2		 = null;
		QueuePushTask(pushTask);
	}
	
	public static void LoadPopup(string strIndex, string strParam1, string strParam2)
	{
		PopupTaskData pushTask   = new PopupTaskData();
		pushTask.strIndex		 = strIndex;
		pushTask.strParam1		 = strParam1;
		pushTask.strParam2		 = strParam2;
		QueuePushTask(pushTask);
	}
	
	public static void LoadRewardItemPopup(int index)
	{
		PopupTaskData pushTask	   = new PopupTaskData();
		pushTask.strIndex		   = "RewardItem";
		pushTask.popupBoardType	   = PopupData.BoardType.Reward;
		pushTask.strParam1		   = index.ToString();
		pushTask.strParam2		   = null;
		QueuePushTask(pushTask);
	}

    public static void LoadRewardPopup(string strIndex, string subTitle, EnumList.RewardType rewardType, int rewardValue, string strParam1 = null, string strParam2 = null)
	{
		PopupTaskData pushTask	    = new PopupTaskData();
		pushTask.strIndex		    = strIndex;
		pushTask.popupBoardType	    = PopupData.BoardType.Reward;
		pushTask.strRewardSubTitle	= subTitle;
		pushTask.eRewardType		= rewardType;
		pushTask.nRewardValue   	= rewardValue;
		pushTask.strParam1		    = strParam1;
		pushTask.strParam2		    = strParam2;
		QueuePushTask(pushTask);
	}
	
	public static void LoadRewardCareerResult(string subTitle, int nOverLevel, EnumList.RewardType rewardType, int rewardValue)
	{
		PopupTaskData pushTask	   = new PopupTaskData();
		pushTask.strIndex		   = "CareerResult";
		pushTask.popupBoardType	   = PopupData.BoardType.Reward;
		pushTask.strRewardSubTitle = subTitle;
		pushTask.eRewardType	   = rewardType;
		pushTask.nRewardValue	   = rewardValue;
		pushTask.strParam1		   = nOverLevel.ToString();
		pushTask.strParam2		   = null;
		QueuePushTask(pushTask);
	}
	
	public static bool LoadMissionSuccessPopup(uint index)
	{
		//이미 팝업이 떠있는 경우에는 MissionSuccess 팝업을 호출하지 않는다.
		if(g_IsPopupOpened) return false;

		PopupTaskData pushTask	   = new PopupTaskData();
		pushTask.strIndex		   = "MissionSuccess";
		pushTask.popupBoardType	   = PopupData.BoardType.Reward;
		pushTask.strParam1		   = index.ToString();
		pushTask.strParam2		   = null;
		QueuePushTask(pushTask);
		return true;
	}
	
	public static void LoadMissionItemInfoPopup(uint index)
	{
		PopupTaskData pushTask	   = new PopupTaskData();
		pushTask.strIndex		   = "MissionItemInfo";
		pushTask.popupBoardType	   = PopupData.BoardType.Normal;
		pushTask.strParam1		   = index.ToString();
		pushTask.strParam2		   = null;
		QueuePushTask(pushTask);
	}

	public static void LoadTutorialPopup(uint index)
	{
		PopupTaskData pushTask	    = new PopupTaskData();
		pushTask.strIndex		    = "Tutorial";
		pushTask.popupBoardType	    = PopupData.BoardType.Reward;
		pushTask.strParam1		    = index.ToString();
		pushTask.strParam2		    = null;
		QueuePushTask(pushTask);
	}
	
	public static void CloseNowNormalPopup()
	{
		// Only sets a flag for other code to act on; nothing here closes a popup.
		g_bReservedToClose = true;
	}

	public static void PushPopup(string strIndex)
	{
		PopupTaskData pushTask	    = new PopupTaskData();
		pushTask.popupBoardType	    = PopupData.BoardType.Normal;
		pushTask.strIndex		    = strIndex;
		pushTask.strParam1		    = null;
		pushTask.strParam2		    = null;
		QueuePushTask(pushTask);
	}
	
	
	public static bool IsContains(string strIndex)
	{
		// Searches only waiting tasks, not the one currently shown in curTask.
		foreach(PopupTaskData td in arrPopupTaskList) {
			if( td.strIndex == strIndex ) return true;
		}
		return false;
	}
	

	// 푸시팝업인덱스 + p1, p2 로 푸시 ID 반환
	static int GetPushIDfromPopupIndex(string strIndex, string strParam1, string strParam2)
	{
		int nID = 0;
		if("PUSH_ENERGYFULL" == strIndex) {
			nID = 10001;
		} else if("PUSH_COMSELFDEV" == strIndex) {
			nID = 11000;
			// The self-development and item-duration pushes add the parsed second parameter to
			// their base ID, so item 25 gets 13025. A non-numeric parameter makes int.Parse throw.
			// Unknown indices all map to 0.
			nID += int.Parse(strParam2);
		} else if ("PUSH_KISS" == strIndex) {
			nID = 12000;
		} else if ("PUSH_CHAT" == strIndex) {
			nID = 12001;
		} else if ("PUSH_MOODLOW" == strIndex) {
			nID = 12002;
		} else if ("PUSH_MOODZERO" == strIndex) {
			nID = 12003;
		} else if ("PUSH_COMEBACK" == strIndex) {
			nID = 14000;
		} else if ("PUSH_ITEMDURATION" == strIndex) {
			nID = 13000;
			nID += int.Parse(strParam2);
		}
		return nID;
	}

	public static void RegistLocalPush(string strIndex, string strParam1, string strParam2, long lDelayTime)
	{
		// 로컬 푸시 미사용 설정일 경우는 불리지 말자
		if (!Main.MySaveData.g_bPushNoti) return;

		int pushId = GetPushIDfromPopupIndex(strIndex, strParam1, strParam2);
		string strContent = null; 
		PopupData data = null;
		Main.g_PopupDataTable.LookupData(strIndex, ref data);
		// The first parameter fills the {0} placeholder of the popup table's content text, which
		// is used as both message texts.
		strContent = string.Format(data.m_strContent, strParam1);
		ModulePlugin.g_script.RegisterLocalPush(pushId, Main.g_StringDataTable.GetStringData(55), strContent, strContent, "bar", string.Empty, string.Empty, "app", lDelayTime);
	}
	
	public static void UnRegistLocalPush(string strIndex, string strParam1, string strParam2)
	{
		// Must be given the same index and second parameter used at registration, or the computed
		// ID will not match.
		int nID = GetPushIDfromPopupIndex(strIndex, strParam1, strParam2);
		ModulePlugin.g_script.unRegisterLocalpush(nID);
	}
	
}
