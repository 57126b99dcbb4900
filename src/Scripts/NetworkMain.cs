/*
 * Sends the game's JSON requests to its server, one at a time, and applies each reply to the save
 * data, the audition and cash-shop screens and the launcher. ReqeustData starts a coroutine that
 * waits until g_nNetState is NULL, claims it through makeWWWData, posts the Base64-wrapped JSON
 * and hands the decoded reply to processFromWWWData, or shows an error popup on failure or
 * timeout. Replies that succeed can chain the next request, so connecting can go on to fetch
 * gifts, audition prizes and the cash-shop event. Some replies leave a Check_ state that
 * CheckNetState applies later, once no popup is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.IO;

public class NetworkMain : MonoBehaviour
{
	/// <summary>
	/// Set in Start to the live component so static code can reach it; null until Start has run.
	/// </summary>
	public static NetworkMain g_script = null;

	/// <summary>
	/// User data taken from server replies: nUserExp and nAuditionControl from a successful
	/// Connecting reply, bUserAuditionRegisted from Audition_Enter.
	/// </summary>
	public class UserInfo
	{
		public int nUserExp;
		public bool bUserAuditionRegisted;
		public AuditionControl nAuditionControl;

		public UserInfo()
		{}
	}

    /// <summary>
    /// Request and target hub ids and session keys for SaveData_DeleteGuestSave; they must be
    /// filled before that request is made, because makeWWWData and both reply paths read them.
    /// </summary>
    public class DelSaveFileInfo
    {
        public string m_strHubReqUID;
        public string m_strHubReqSessionKey;
        public string m_strHubTargetUID;
        public string m_strHubTargetSessionKey;

        public DelSaveFileInfo()
        { }
    }

    /// <summary>
    /// Works as a lock and a hand-off. Anything other than NULL makes makeWWWData refuse a new
    /// request, and the Check_ states stay set after a reply until CheckNetState consumes them.
    /// </summary>
    public static NetState g_nNetState = NetState.NULL;
	/// <summary>
	/// True while the connect popup opened by OpenConnectPopup is up; it keeps makeWWWData from
	/// opening a second one and lets RequestCloseConnectPopup close it only once.
	/// </summary>
	public static bool m_bConnectPopupShow = false;
	/// <summary>
	/// Set when a Connecting request is built, and cleared when the connect sequence ends, whether
	/// it fails, stops at version check or launcher, or finishes in EndOfConnectNormal.
	/// </summary>
	public static bool m_bConnectStep = false;
	/// <summary>
	/// Cleared when a request is claimed and set by ShowErrorPopup, even when the error popup
	/// itself is suppressed.
	/// </summary>
	public static bool m_bNowOnError = false;
	public static UserInfo m_UserInfo = new UserInfo();

    public static DelSaveFileInfo m_DelSaveFileInfo = new DelSaveFileInfo();

    public enum AuditionControl : int
    {
        Enable = 0,
        Disable_Wait = 1,
        Disable_Update = 2
    }

	/// <summary>
	/// Each request kind maps to one server script in makeWWWData. Check_Version, Check_Present and
	/// Check_AuditionPresent are never sent; processFromWWWData sets them for CheckNetState.
	/// </summary>
	public enum NetState : int
	{
		NULL = 0,
		Check_AssetBundles,
		Reset_Time,
		Connecting,
		Check_Version,
		Ask_Present,
		Check_Present,
		Answer_Present,
        Ask_AuditionPresent,
        Check_AuditionPresent,
        Answer_AuditionPresent,
		Audition_Enter,
		Audition_Ranking,
		Audition_RankingNowWeek,
		Audition_RankingChracter,
		Audition_Vote,
		Audition_NewPaticipant,
		Audition_Joining,
		SaveData_Upload,
		SaveData_Download,
        SaveData_DeleteGuestSave,
		CashShop_Event,
		CashShop_Event_List,
		Max
	};

	/// <summary>
	/// Bit flags tested with &amp;: Connect shows the waiting popup, Error allows error popups, and
	/// All (3) sets both.
	/// </summary>
	public enum PopupVisible : int
	{
		Nothing = 0,
		Connect = 1,
		Error = 2,
		All = 3,
	};

	/// <summary>
	/// Matches the numeric "type" field of a gift reply; CheckNetState adds currency for Present
	/// and takes it back for ReFund.
	/// </summary>
	private enum PresentType : int
	{
		Present = 1,
		ReFund = 2,
	};

	/// <summary>
	/// Deadline for the current request, Main.GlobalTime plus Main.g_ServerWaitSec; requestWWWData
	/// stops waiting once GlobalTime reaches it.
	/// </summary>
	private DateTime s_timeNetWait;
	private DateTime s_timeNetStart;
	/// <summary>
	/// Script name of the last request built, kept for the second analytics event in
	/// SendFlurry_OnNetwork.
	/// </summary>
	private string s_ReqNetURLName;
	/// <summary>
	/// Popup flags of the current request; chained requests pass it on so a whole sequence keeps
	/// the caller's choice.
	/// </summary>
	private PopupVisible m_bNetStateVisible = PopupVisible.All;

	private NetState g_nNetStateWillGoAfterConnect;

	/// <summary>
	/// Parsed body of the last reply, or null if it had no "result". processFromWWWData, CheckError
	/// and CheckNetState read it, and so do the Answer_ requests, which must be built before the
	/// next reply overwrites it.
	/// </summary>
	public JSONObject m_jsonRet;

    // 0.save_n.bin
    // 1.save_i.bin
    // 2.save_m.bin
    // 3.save_j.bin
    // 4.save_c.bin
    // 5.save_e.bin
    private static string[] g_strSaveFileKeys = { "Normal", "ItemList", "Mission", "AbilityJob", "CareerJob", "Event" };
    /// <summary>
    /// Matched by index with g_strSaveFileKeys: entry i of each array names the same file, so both
    /// must keep the same length and order.
    /// </summary>
    private static string[] g_strSaveFileName = { "save_n.bin", "save_i.bin",
                                                      "save_m.bin", "save_j.bin",
                                                      "save_c.bin", "save_e.bin"};

    // Use this for initialization
    void Start()
    {
        // Resets the shared static user state each time the component starts; audition control
        // stays Disable_Wait until a Connecting reply sets it.
        g_script = this;
		m_UserInfo.nUserExp = 0;
		m_UserInfo.bUserAuditionRegisted = false;
		m_UserInfo.nAuditionControl = AuditionControl.Disable_Wait;
        m_DelSaveFileInfo.m_strHubTargetUID = null;
    }

    /// <summary>
    /// Reads each of the six save files whole, turns it into a string through
    /// MyUtil.BinaryFileToString and adds it to json under the matching key. FileMode.Open throws
    /// if any file is missing, which stops the upload before it is sent.
    /// </summary>
    public void SetSaveDataToJson(SaveData data, JSONObject json)
    {
        for (int i = 0; i < g_strSaveFileKeys.Length; i++)
        {
            string strPath = SaveData.GetSaveFilePath() + g_strSaveFileName[i];
            FileStream file = new FileStream(strPath, FileMode.Open);
            long infoLength = new FileInfo(strPath).Length;
            string strEncodedKey = MyUtil.BinaryFileToString(file, infoLength);

            json.AddField(g_strSaveFileKeys[i], strEncodedKey);
            file.Close();
        }
    }

    /// <summary>
    /// Reverse of SetSaveDataToJson: writes each key's string back, as bytes from
    /// MyUtil.StringToByte, into its save file. The reply must contain all six keys.
    /// </summary>
    public void RecoverSaveDataFromJson(JSONObject json)
    {
        for (int i = 0; i < g_strSaveFileKeys.Length; i++)
        {
            string strKey = json.GetField(g_strSaveFileKeys[i]).str;
            string strPath = SaveData.GetSaveFilePath() + g_strSaveFileName[i];
            // FileMode.Create replaces any existing file, so the local save is overwritten file by
            // file.
            FileStream file = new FileStream(strPath, FileMode.Create);
            byte[] bData = MyUtil.StringToByte(strKey);

            file.Write(bData, 0, bData.Length);
            file.Close();
        }
    }
    
    /// <summary>
    /// Request bodies are UTF-8 JSON sent as Base64 in the form field "data", and replies arrive
    /// Base64-encoded as well.
    /// </summary>
    public static string Base64Encode(string src, Encoding enc)
    {
        byte[] data = enc.GetBytes(src);
        return Convert.ToBase64String(data);
    }

    /// <summary>
    /// Convert.FromBase64String throws FormatException on text that is not Base64; requestWWWData
    /// catches it.
    /// </summary>
    public static string Base64Decode(string src, Encoding enc)
    {
        byte[] data = Convert.FromBase64String(src);
        return enc.GetString(data);
    }
	
	/// <summary>
	/// Public entry point for every request. An empty strMsg is replaced by string 188 from the
	/// string table before the coroutine starts.
	/// </summary>
	public void ReqeustData(NetState nReqState, JSONObject jsonSend = null, PopupVisible bNetStateVisible = PopupVisible.All, string strMsg = "")
	{
		if(string.Empty == strMsg)
		{
			strMsg = Main.g_StringDataTable.GetStringData(188);
		}

		// Unity runs a coroutine up to its first yield right away, so makeWWWData has already
		// tried to claim g_nNetState when this call returns.
		StartCoroutine(requestWWWData(nReqState, jsonSend, bNetStateVisible, strMsg));
	}

	/// <summary>
	/// Attaches a "log" object holding logCount and, only when that count is above zero, the stored
	/// logInfo list. It is used only for Connecting, and a successful connect clears the stored
	/// logs.
	/// </summary>
	private void AddGMSLog(JSONObject jsonSend)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		jsonSend.AddField("log", json);

		JSONObject jsonLog = Main.MySaveData.m_JsonLog.GetField("logInfo");
		int nCount = jsonLog.list.Count;
		json.AddField("logCount", nCount);
		if(0 < nCount)
		{
			json.AddField("logInfo", jsonLog);
		}
	}

	/// <summary>
	/// Builds the URL and JSON for one request and claims g_nNetState. It returns false and changes
	/// neither ref argument while another request holds the state, so the caller retries.
	/// </summary>
	private bool makeWWWData(NetState nReqState, JSONObject jsonSend, PopupVisible bNetStateVisible, string strMsg, ref string strUrl, ref JSONObject jsonReq)
	{
		m_bNetStateVisible = bNetStateVisible;
		// Runs before the busy check, so a request that is still queued already shows the waiting
		// popup.
		if((m_bNetStateVisible & PopupVisible.Connect) > 0 && PopupTask.g_bReservedToClose == false && m_bConnectPopupShow == false)
		{
			OpenConnectPopup(strMsg);
		}

		// Single-flight rule: only one request may be outstanding, or the reply would be handled
		// under the wrong state.
		if(NetState.NULL != g_nNetState)
		{
			return false;
		}
		
		// Main.g_CheatServer chooses between the two server bases; every case adds its script name
		// to this base.
		strUrl = "https://game-server.example/game/app/game/";
		if(Main.g_CheatServer)
		{
			strUrl = "https://game-server-dev.example/game/app/game/";
		}

		m_bNowOnError = false;
		jsonReq = jsonSend;

		// A null jsonSend is replaced by an empty object; a given one is changed in place by the
		// AddField calls below.
		if(null == jsonReq)
		{
			jsonReq = new JSONObject(JSONObject.Type.OBJECT);
		}
		switch(nReqState)
		{
			case NetState.Check_AssetBundles:
			case NetState.Reset_Time:
				s_ReqNetURLName = "asset_path.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("appId", ModulePlugin.m_strAppID);
				jsonReq.AddField("appVersion", Main.APP_VERSION);
				break;
			case NetState.Connecting:
				s_ReqNetURLName = "connect.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubDid", Main.MySaveData.m_strHubDID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				jsonReq.AddField("gameIndex", ModulePlugin.m_strDRATADEXAppIndex);
				jsonReq.AddField("appId", ModulePlugin.m_strAppID);
				jsonReq.AddField("appVersion", Main.APP_VERSION);
				jsonReq.AddField("osVersion", Main.g_OSVersion);
				jsonReq.AddField("device", string.Empty);
				jsonReq.AddField("macAddress", ModulePlugin.m_strMacAdress);

				AddGMSLog(jsonReq);

				// Marks the start of the connect sequence that the chained replies finish.
				m_bConnectStep = true;
				break;
			case NetState.Ask_Present:
				s_ReqNetURLName = "my_gift_step1.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				jsonReq.AddField("level", (float)Main.MySaveData.GetMyLevel());
				jsonReq.AddField("cash", (float)Main.MySaveData.Cash);
				jsonReq.AddField("coin", (float)Main.MySaveData.Coin);
				break;
			// Reads playerSeq, type and giftSeq from m_jsonRet, so this must be asked while it
			// still holds the Ask_Present reply.
			case NetState.Answer_Present:
				s_ReqNetURLName = "my_gift_step2.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("playerSeq", (int)m_jsonRet.GetField("playerSeq").n);
				jsonReq.AddField("type", (int)m_jsonRet.GetField("type").n);
				jsonReq.AddField("giftSeq", (int)m_jsonRet.GetField("giftSeq").n);
				break;
            case NetState.Ask_AuditionPresent:
                s_ReqNetURLName = "my_audition_prize_step1.php";
                strUrl += s_ReqNetURLName;
                jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
                jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
                break;
            // Same rule as Answer_Present: giftType, playerSeq and giftSeq come from the last
            // Ask_AuditionPresent reply.
            case NetState.Answer_AuditionPresent:
                s_ReqNetURLName = "my_audition_prize_step2.php";
                strUrl += s_ReqNetURLName;
                jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
                jsonReq.AddField("giftType", m_jsonRet.GetField("giftType").str);
                jsonReq.AddField("playerSeq", (int)m_jsonRet.GetField("playerSeq").n);
                jsonReq.AddField("giftSeq", (int)m_jsonRet.GetField("giftSeq").n);
                break;
			case NetState.Audition_Enter:
				s_ReqNetURLName = "audition_enter.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				break;
			case NetState.Audition_Ranking:
				s_ReqNetURLName = "audition_show_result.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				break;
			case NetState.Audition_RankingNowWeek:
				s_ReqNetURLName = "audition_current_rank.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				break;
			case NetState.Audition_RankingChracter:
				s_ReqNetURLName = "audition_show_player.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				break;
			case NetState.Audition_Joining:
				s_ReqNetURLName = "audition_regist.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				break;
			case NetState.Audition_Vote:
				s_ReqNetURLName = "audition_vote.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				break;
			case NetState.Audition_NewPaticipant:
				s_ReqNetURLName = "audition_show_participant.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				break;
			case NetState.SaveData_Upload:
				s_ReqNetURLName = "upload_savedata.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				jsonReq.AddField("myExp", (int)Main.MySaveData.Exp);
                SetSaveDataToJson(Main.MySaveData, jsonReq);
				break;
			case NetState.SaveData_Download:
				s_ReqNetURLName = "download_savedata.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				break;
            // Sends both the requesting account and the guest account being deleted, taken from
            // m_DelSaveFileInfo rather than the current save.
            case NetState.SaveData_DeleteGuestSave:
                s_ReqNetURLName = "delete_savedata_v2.php";
                strUrl += s_ReqNetURLName;
                jsonReq.AddField("hubUid", m_DelSaveFileInfo.m_strHubReqUID);
                jsonReq.AddField("hubSessionKey", m_DelSaveFileInfo.m_strHubReqSessionKey);
                jsonReq.AddField("guest_hubUid", m_DelSaveFileInfo.m_strHubTargetUID);
                jsonReq.AddField("guest_hubSessionKey", m_DelSaveFileInfo.m_strHubTargetSessionKey);
                break;
			case NetState.CashShop_Event:
				s_ReqNetURLName = "shop_event_notice.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				jsonReq.AddField("appVersion", Main.APP_VERSION);
				break;
			case NetState.CashShop_Event_List:
				s_ReqNetURLName = "shop_event_item.php";
				strUrl += s_ReqNetURLName;
				jsonReq.AddField("hubUid", Main.MySaveData.m_strHubUID);
				jsonReq.AddField("hubSessionKey", Main.MySaveData.m_strHubSessionKey);
				break;
		}
		// Claims the lock; processFromWWWData later gets this value as the state of the reply.
		g_nNetState = nReqState;

		return true;
	}

	/// <summary>
	/// Coroutine behind ReqeustData: it waits for the lock, posts, waits until the deadline, then
	/// goes to one of three outcomes, which are a transport error, a finished reply or a timeout.
	/// </summary>
	private IEnumerator requestWWWData(NetState nReqState, JSONObject jsonSend, PopupVisible bNetStateVisible, string strMsg)
	{
		JSONObject jsonReq = null;
		string strUrl = string.Empty;

		bool bMakeWWDataDone = false;
		// Polls every 0.1 s until makeWWWData claims the lock, so overlapping calls run one after
		// another.
		while(false == bMakeWWDataDone)
		{
			bMakeWWDataDone = makeWWWData(nReqState, jsonSend, bNetStateVisible, strMsg, ref strUrl, ref jsonReq);

			yield return new WaitForSeconds(0.1f);
		}

		WWWForm form = new WWWForm();
		form.AddField("data", Base64Encode(jsonReq.ToString(), Encoding.UTF8));

		s_timeNetStart = Main.GlobalTime;
		// Example: with g_ServerWaitSec at 60, a request started at GlobalTime T gives up at T+60
		// s.
		s_timeNetWait = Main.GlobalTime.AddSeconds(Main.g_ServerWaitSec);
		WWW www = new WWW(strUrl, form);
		// Yields once per frame; the loop leaves either when the download ends or when GlobalTime
		// passes the deadline.
		while(false == www.isDone)
		{
			if(s_timeNetWait > Main.GlobalTime)
			{
				yield return null;
			}
			else
			{
				break;
			}
		}

		// On any transport error the lock is released here, so the next queued request can go
		// ahead.
		if (www.error != null)
		{
			RequestCloseConnectPopup();
			// A deadline already passed counts as a timeout and gets popup "2" and a timeout log;
			// otherwise it is a plain failure with popup "1".
			if(s_timeNetWait < Main.GlobalTime)
			{
				ShowErrorPopup("2");
				SendFlurry_OnNetwork("Time out");
			}
			else
			{
				ShowErrorPopup("1");
			}
			g_nNetState = NetState.NULL;
		}
		else if (www.isDone)
		{
			string strReturn = string.Empty;
			try
			{
				// A body that is not Base64 leaves strReturn empty, and processFromWWWData
				// receives that empty text.
				strReturn = Base64Decode(www.text, Encoding.UTF8);
			}
			catch(FormatException)
			{
			}

			// g_nNetState still holds the state claimed in makeWWWData here; processFromWWWData
			// clears it or moves it on.
			processFromWWWData(g_nNetState, strReturn);
			SendFlurry_OnNetwork(null);
		}
		else
		{
			// Reached when the deadline passed before the download ended and no error was
			// reported.
			RequestCloseConnectPopup();
			ShowErrorPopup("2");
			SendFlurry_OnNetwork("Time out");
			g_nNetState = NetState.NULL;
		}

		yield return null;
	}

	/// <summary>
	/// Logs two analytics events for a request. The first has parameter "Total" set to the duration
	/// bucket on success, or null on error; the second uses the bucket, or the error text, as
	/// parameter name and the script name as value.
	/// </summary>
	private void SendFlurry_OnNetwork(string strError)
	{
		string eventName = "System_NetRevState";
		string paramName = "Total";
		string paramValue = null;
		string strTimeSpanTotal = string.Empty;
		TimeSpan timeSpanTotal = Main.GlobalTime - s_timeNetStart;
		// Example: a reply after 1.5 s falls in "1sec ~ 2sec"; one after 45 s with g_ServerWaitSec
		// at 60 gets the "10sec ~ 60sec" label.
		if(0 <= timeSpanTotal.TotalSeconds && timeSpanTotal.TotalSeconds < 1)
		{
			strTimeSpanTotal = "0sec ~ 1sec";
		}
		else if(1 < timeSpanTotal.TotalSeconds && timeSpanTotal.TotalSeconds <= 2)
		{
			strTimeSpanTotal = "1sec ~ 2sec";
		}
		else if(2 < timeSpanTotal.TotalSeconds && timeSpanTotal.TotalSeconds <= 5)
		{
			strTimeSpanTotal = "2sec ~ 5sec";
		}
		else if(5 < timeSpanTotal.TotalSeconds && timeSpanTotal.TotalSeconds <= 10)
		{
			strTimeSpanTotal = "5sec ~ 10sec";
		}
		else if(10 < timeSpanTotal.TotalSeconds && timeSpanTotal.TotalSeconds <= 30)
		{
			strTimeSpanTotal = "10sec ~ 30sec";
		}
		else if(30 < timeSpanTotal.TotalSeconds && timeSpanTotal.TotalSeconds <= Main.g_ServerWaitSec)
		{
			strTimeSpanTotal = "10sec ~ " + Main.g_ServerWaitSec.ToString() + "sec";
		}
		else if(Main.g_ServerWaitSec < timeSpanTotal.TotalSeconds)
		{
			strTimeSpanTotal = "Wait Over Time";
		}

		// 성공시에
		if(null == strError)
		{
			paramValue = strTimeSpanTotal;
		}

		ModulePlugin.g_flurry.logEvent(eventName, paramName, paramValue);

		if(null == strError)
			paramName = strTimeSpanTotal;
		else
			paramName = strError;
		paramValue = s_ReqNetURLName;

		ModulePlugin.g_flurry.logEvent(eventName, paramName, paramValue);
	}

	/// <summary>
	/// Handles a reply that arrived. Any reply without a "result" of exactly 100 goes to
	/// CheckError; otherwise the lock is released and the per-state branch may chain a request or
	/// leave a Check_ state.
	/// </summary>
	private void processFromWWWData(NetState nReqState, string strReturn)
	{
		m_jsonRet = new JSONObject(strReturn);
		// A missing "result" nulls m_jsonRet, which CheckError reads as code -1.
		if(false == m_jsonRet.HasField("result"))
		{
			m_jsonRet = null;
		}
		if(null == m_jsonRet || 100.0d != m_jsonRet.GetField("result").n)
		{
			RequestCloseConnectPopup();
			CheckError(nReqState);
			g_nNetState = NetState.NULL;
		}
		else
		{
			// Released before the switch so that the chained ReqeustData calls below can claim the
			// lock at once.
			g_nNetState = NetState.NULL;
			bool bNeedMoreData = false;
			switch(nReqState)
			{
				case NetState.Check_AssetBundles:
				case NetState.Reset_Time:
					// GlobalTime comes as six dash-separated integers in the order year, month,
					// day, hour, minute, second, read as UTC and turned into local time. With
					// Main.g_CheatTimer set, the device clock is used instead.
					string[] str = m_jsonRet.GetField("GlobalTime").str.Split('-');
					DateTime time = new DateTime(int.Parse(str[0]), int.Parse(str[1]), int.Parse(str[2])
						, int.Parse(str[3]), int.Parse(str[4]), int.Parse(str[5]), DateTimeKind.Utc);
					if(Main.g_CheatTimer)
					{
						Main.GlobalTime = DateTime.Now;
					}
					else
					{
						Main.GlobalTime = time.ToLocalTime();
					}
					break;
				case NetState.Connecting:
					// In the Street scene any runAccept other than 100 stops the sequence and
					// leaves Check_Version, so CheckNetState can show the matching update popup.
					if(m_jsonRet.GetField("runAccept").n != 100d && StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Street)
					{
						m_bConnectStep = false;
						g_nNetState = NetState.Check_Version;
						RequestCloseConnectPopup();
					}
					else
					{
						m_UserInfo.nUserExp = (int)m_jsonRet.GetField("myExp").n;
						m_UserInfo.nAuditionControl = (AuditionControl)((int)m_jsonRet.GetField("Audition_Control").n);

						// In the launcher (scene Null) a successful connect only moves the launch
						// step on from 8 to 9; elsewhere it goes on to ask for gifts.
						if(StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Null)
						{
							m_bConnectStep = false;
							if(8 == LauncherMain.g_LaunchStep)
							{
								LauncherMain.g_LaunchStep++;
							}
						}
						else
						{
							ReqeustData(NetState.Ask_Present, null, m_bNetStateVisible, string.Empty);
						}

						// The logs sent with AddGMSLog in this connect request have been accepted,
						// so they are removed and the save is written.
						MyUtil.RemoveAllLogAndSave();
					}
					break;
				case NetState.Ask_Present:
					// The gift stays in m_jsonRet, and the state stays set until CheckNetState
					// applies it.
					g_nNetState = NetState.Check_Present;
					RequestCloseConnectPopup();
					break;
				case NetState.Answer_Present:
					// After a gift is confirmed the server is asked again, so gifts are drained
					// one per round trip until Ask_Present fails (see CheckError).
					ReqeustData(NetState.Ask_Present, null, m_bNetStateVisible, string.Empty);
					break;
                case NetState.Ask_AuditionPresent:
                    g_nNetState = NetState.Check_AuditionPresent;
					RequestCloseConnectPopup();
                    break;
                case NetState.Answer_AuditionPresent:
                    ReqeustData(NetState.Ask_AuditionPresent, null, m_bNetStateVisible, string.Empty);
                    break;
				case NetState.Audition_Enter:
					m_UserInfo.bUserAuditionRegisted = (m_jsonRet.GetField("isRegisted").n == 1) ? true : false;
					AuditionMain.Reset(m_jsonRet);
					break;
				case NetState.Audition_Ranking:
					// One reply feeds two screens: the ranking screen stores last week and then
					// asks for this week, while the best-dress screen uses it directly. Other
					// scenes ignore it.
					switch(StatusBarPanel.g_CurMenuScene)
					{
						case EnumList.MenuDepth.Audition_Ranking:
							AuditionSubRanking.SetDataLastWeek(m_jsonRet);
							ReqeustData(NetState.Audition_RankingNowWeek, null, m_bNetStateVisible, string.Empty);
							break;
						case EnumList.MenuDepth.Audition_BestDress:
							AuditionSubBestDress.SetRankingData(m_jsonRet);
							AuditionSub.RequestUpdateUI();
							break;
					}

					break;
				case NetState.Audition_RankingNowWeek:
					AuditionSubRanking.SetDataNowWeek(m_jsonRet);
					AuditionSub.RequestUpdateUI();
					break;
				case NetState.Audition_RankingChracter:
					bNeedMoreData = false;
					AuditionSub.SetCharacterData(m_jsonRet, ref bNeedMoreData);
					AuditionSub.RequestUpdateCharacter();
					break;
				case NetState.Audition_Vote:
					AuditionSubVote.RequestCharacterData();
					break;
				case NetState.Audition_NewPaticipant:
					bNeedMoreData = false;
					// SetCharacterData reports through bNeedMoreData whether to ask for more
					// participants instead of redrawing.
					AuditionSub.SetCharacterData(m_jsonRet, ref bNeedMoreData);
					if(true == bNeedMoreData)
					{
						AuditionSubVote.RequestCharacterData();
					}
					else
					{
						AuditionSub.RequestUpdateCharacter();
					}
					break;

				case NetState.Audition_Joining:
					ViewDressRoom.ShowAuditionJoining();
					break;
				case NetState.SaveData_Upload:
					break;
				case NetState.SaveData_Download:
                    RecoverSaveDataFromJson(m_jsonRet);
					break;
                case NetState.SaveData_DeleteGuestSave:
                    // Points SaveData.g_strSavePath at the guest id so that DeleteSaveFile removes
                    // the guest's files, then points it back at the current user before saving.
                    SaveData.g_strSavePath = m_DelSaveFileInfo.m_strHubTargetUID;
                    SaveData.DeleteSaveFile();
                    SaveData.g_strSavePath = Main.MySaveData.m_strHubUID;

                    Main.GiftNewHubUser();
                    Main.MySaveData.SaveAll();
                    
                    if (StatusBarPanel.g_CurMenuScene == EnumList.MenuDepth.Null)
                    {
                        // In the launcher this moves the launch step on from 10 to 11.
                        if (LauncherMain.g_LaunchStep == 10)
                            LauncherMain.g_LaunchStep++;
                    }

                    break;
				case NetState.CashShop_Event:
					bool bNeedList = false;

					// Asks for the item list only when the eventId differs from the stored one;
					// otherwise the sequence ends here.
					ResetCashShopNoticeEvent(m_jsonRet, ref bNeedList);
					if(true == bNeedList)
					{
						JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
						json.AddField("eventId", (int)m_jsonRet.GetField("eventId").n);
						ReqeustData(NetState.CashShop_Event_List, json, m_bNetStateVisible, string.Empty);
					}
					else
					{
						EndOfConnectNormal();
						CashShopMain.m_bRecreateScrollListReservedOnEvent = true;
					}
					break;
				case NetState.CashShop_Event_List:
					ResetCashShopItemList(m_jsonRet);
					EndOfConnectNormal();
					CashShopMain.m_bRecreateScrollListReservedOnEvent = true;
					break;
			}

			// Closes the popup only when no chained request or Check_ state has taken the lock.
			if(NetState.NULL == g_nNetState)
			{
				RequestCloseConnectPopup();
			}
		}
	}

	/// <summary>
	/// Compares the reply's eventId with the stored CashShopEvent. If it is new, it replaces the
	/// stored object, adds dateEndOfEvent as GlobalTime plus remainTime seconds, saves, and sets
	/// bNeedList.
	/// </summary>
	private void ResetCashShopNoticeEvent(JSONObject json, ref bool bNeedList)
	{
		JSONObject target = Main.MySaveData.m_EventSaveData.m_Json.GetField("CashShopEvent");
		if(json.GetField("eventId").n == target.GetField("eventId").n)
		{
			bNeedList = false;
		}
		else
		{
			target.Clear();
			target.Merge(json);

			// Example: a remainTime of 3600 gives an end one hour after the current GlobalTime.
			DateTime dateRemain = Main.GlobalTime.AddSeconds(target.GetField("remainTime").n);
			target.AddField("dateEndOfEvent", dateRemain.ToString());
			Main.MySaveData.SaveEvent();

			bNeedList = true;
		}
	}

	/// <summary>
	/// Stores the reply's "info" under itemList of the stored cash-shop event and saves.
	/// </summary>
	private void ResetCashShopItemList(JSONObject json)
	{
		JSONObject target = Main.MySaveData.m_EventSaveData.m_Json.GetField("CashShopEvent");
		target.AddField("itemList", new JSONObject(json.GetField("info").ToString()));
		Main.MySaveData.SaveEvent();
	}

	/// <summary>
	/// Handles a failed reply. Some states turn a given code into the next step of the sequence and
	/// return early; the rest fall through to a generic popup chosen by code, and then
	/// m_bConnectStep is cleared.
	/// </summary>
	private void CheckError(NetState nReqState)
	{
		// Stays -1 when no "result" was parsed, which maps to popup "3" below.
		int nError = -1;
		if(null != m_jsonRet)
		{
			nError = (int)m_jsonRet.GetField("result").n;
		}

		switch(nReqState)
		{
			case NetState.Check_AssetBundles:
				BaseAssetBundleManager.g_ErrorMsg = "Version Request Error";
				break;
			// Result 600 here moves the connect sequence on to audition prizes, and 460 on
			// Ask_AuditionPresent moves it on to the cash-shop event. These returns show no popup
			// and leave m_bConnectStep set.
			case NetState.Ask_Present:
				if(nError == 600)
				{
					ReqeustData(NetState.Ask_AuditionPresent, null, m_bNetStateVisible, string.Empty);
				}
				return;
            case NetState.Ask_AuditionPresent:
				if(nError == 460)
				{
					ReqeustData(NetState.CashShop_Event, null, m_bNetStateVisible, string.Empty);
				}
                return;
			// Codes 420 and 400 still carry data the screen shows, and the return keeps the
			// generic popup from appearing.
			case NetState.Audition_RankingNowWeek:
				if(nError == 420 || nError == 400)
				{
					AuditionSubRanking.SetDataNowWeek(m_jsonRet);
					AuditionSub.RequestUpdateUI();
				}
				return;
            // On failure the requester's save files are deleted, the save path, save key and
            // password switch to the guest id, and the hub session logs out with callback
            // OnHubLogoutCB.
            case NetState.SaveData_DeleteGuestSave:
                SaveData.g_strSavePath = m_DelSaveFileInfo.m_strHubReqUID;
                SaveData.DeleteSaveFile();
                SaveData.g_strSavePath = m_DelSaveFileInfo.m_strHubTargetUID;
                SaveData.saveFileKey(SaveData.g_strSavePath);
                EncryptDecrypt.SetPassword(SaveData.g_strSavePath);
                DRATADEXHubAndroid.DRATADEXHub.Logout(gameObject, "OnHubLogoutCB");
                break;
			// 700 and 600 end the cash-shop step quietly, and 600 also stores the notice. Any
			// other code falls through to the generic popup.
			case NetState.CashShop_Event:
				if(nError == 700 || nError == 600)
				{
					if(nError == 600)
					{
						bool bDummy = false;
						ResetCashShopNoticeEvent(m_jsonRet, ref bDummy);
					}

					EndOfConnectNormal();
					return;
				}
				break;
			case NetState.CashShop_Event_List:
				if(nError == 700)
				{
					ResetCashShopItemList(m_jsonRet);
				}
				CashShopMain.m_bRecreateScrollListReservedOnEvent = true;
				break;
		}

		// Codes not listed show no popup; codes 200 to 450 add the code to a string-table message.
		switch(nError)
		{
			case -1:
				ShowErrorPopup("3");
				break;
			case 200:
			case 210:
				ShowErrorPopup(Main.g_StringDataTable.GetStringData(183), nError);
				break;
			case 300:
			case 310:
				ShowErrorPopup(Main.g_StringDataTable.GetStringData(184), nError);
				break;
			case 400:
				ShowErrorPopup(Main.g_StringDataTable.GetStringData(185), nError);
				break;
			case 410:
				ShowErrorPopup("4");
				break;
			case 420:
				ShowErrorPopup("5");
				break;
			case 430:
				ShowErrorPopup("6");
				break;
			case 440: case 450:
				ShowErrorPopup(Main.g_StringDataTable.GetStringData(186), nError);
				break;
		}

		m_bConnectStep = false;
	}

	/// <summary>
	/// Normal end of the connect sequence: it clears the flag and calls
	/// ModulePlugin.CheckTapjoyReward.
	/// </summary>
	private void EndOfConnectNormal()
	{
		m_bConnectStep = false;
		ModulePlugin.CheckTapjoyReward();
	}

	/// <summary>
	/// An empty message is swapped for a placeholder before the popup loads, and the popup is
	/// marked as shown.
	/// </summary>
	public static void OpenConnectPopup(string strMsg)
	{
		if(string.Empty == strMsg)
		{
			strMsg = "(Dummy String)";
		}
		PopupTask.LoadPopup("POPUP_STR_NETWORKUPDOWN_OK", strMsg);
		m_bConnectPopupShow = true;
	}

	public static bool IsRequestCloseConnectPopup()
	{
		return m_bConnectPopupShow;
	}

	/// <summary>
	/// Safe to call more than once; only the first call after opening closes a popup.
	/// </summary>
	public static void RequestCloseConnectPopup()
	{
		if(m_bConnectPopupShow)
		{
			PopupTask.CloseNowNormalPopup();
			m_bConnectPopupShow = false;
		}
	}

	/// <summary>
	/// Always marks m_bNowOnError, but shows a popup only when the current request allows errors.
	/// Audition scenes get their own popup.
	/// </summary>
	private void ShowErrorPopup(string str, int nCode = 0)
	{
		m_bNowOnError = true;

		if(0 == (m_bNetStateVisible & PopupVisible.Error))
		{
			return;
		}

		switch(StatusBarPanel.g_CurMenuScene)
		{
			case EnumList.MenuDepth.Audition_Joining:
			case EnumList.MenuDepth.Audition_Vote:
			case EnumList.MenuDepth.Audition_Ranking:
			case EnumList.MenuDepth.Audition_BestDress:
				PopupTask.LoadPopup("POPUP_STR_AUDITIONFAILNETWORK_OK", str);
				break;
			default:
				PopupTask.LoadPopup("POPUP_STR_FAILNETWORK_OK", str);
				break;
		}
	}

	/// <summary>
	/// Logs a server-driven currency change, reading the balance after the change and taking the
	/// change back out. Example: coin at 150 after a +50 gift logs before 100 and after 150; a -30
	/// refund leaving 70 logs before 100. Other actions keep the value at 0.
	/// </summary>
	public void AddGMSLog_ServerControl(MyUtil.LogAction nAction, int nChangeValue, bool bRefund)
	{
		int nBeforceValue = 0, nValue = 0, nAfterValue = 0;
		MyUtil.LogActionInfo nActionInfo = MyUtil.LogActionInfo.ServerGift;
		if(true == bRefund)
		{
			nActionInfo = MyUtil.LogActionInfo.ServerRefund;
		}

		switch(nAction)
		{
			case MyUtil.LogAction.CashChange:
				nValue = (int)Main.MySaveData.Cash;
				break;
			case MyUtil.LogAction.CoinChange:
				nValue = (int)Main.MySaveData.Coin;
				break;
		}

		nAfterValue = nValue;
		nBeforceValue = nValue - nChangeValue;

		MyUtil.AddGMSLogAndSave(nAction, nChangeValue, nBeforceValue, nAfterValue, nActionInfo, string.Empty);
	}

	/// <summary>
	/// Applies a deferred Check_ state set by processFromWWWData. It does nothing while a popup is
	/// open or no state is pending, and each case clears the state first so it runs only once.
	/// </summary>
	public void CheckNetState()
	{
		EnumList.RewardType nType = EnumList.RewardType.COIN;
		uint nValue = 0;
		
		if(true == PopupTask.g_IsPopupOpened || NetState.NULL == g_nNetState)
		{
			return;
		}

		switch(g_nNetState)
		{
			case NetState.Check_Version:
				g_nNetState = NetState.NULL;
				// runAccept 200 and 300 load different update popups; other values load nothing.
				if(m_jsonRet.GetField("runAccept").n == 200d)
				{
					PopupTask.LoadPopup("POPUP_STR_VERSIONUPDATE_GOSTAY");
				}
				else if(m_jsonRet.GetField("runAccept").n == 300d)
				{
					PopupTask.LoadPopup("POPUP_STR_VERSIONCHECK_GOSTAY");
				}
				break;
			case NetState.Check_Present:
				g_nNetState = NetState.NULL;
				PresentType nPresentType = (PresentType)((int)m_jsonRet.GetField("type").n);
				// Enum.Parse matches giftType to a RewardType name ignoring case and throws if
				// none matches.
				nType = (EnumList.RewardType)((int)Enum.Parse(typeof(EnumList.RewardType), m_jsonRet.GetField("giftType").str, true));
				nValue = (uint)m_jsonRet.GetField("amount").n;
				switch(nPresentType)
				{
					case PresentType.Present:
						switch(nType)
						{
							case EnumList.RewardType.CASH:
								Main.MySaveData.IncomeCash(nValue);
								AddGMSLog_ServerControl(MyUtil.LogAction.CashChange, (int)nValue, false);
								break;
							case EnumList.RewardType.COIN:
								Main.MySaveData.IncomeCoin(nValue);
								AddGMSLog_ServerControl(MyUtil.LogAction.CoinChange, (int)nValue, false);
								break;
						}
						PopupTask.LoadRewardPopup("POPUP_STR_CSREWARD_OK", string.Empty, nType, (int)nValue);
						break;
					case PresentType.ReFund:
						switch(nType)
						{
							case EnumList.RewardType.CASH:
								// A refund larger than the balance is dropped: the state is
								// already NULL, and nothing is spent or shown.
								if(Main.MySaveData.Cash < nValue)
								{
									return;
								}
								Main.MySaveData.SpendCash(nValue);
								AddGMSLog_ServerControl(MyUtil.LogAction.CashChange, -(int)nValue, true);
								break;
							case EnumList.RewardType.COIN:
								if(Main.MySaveData.Coin < nValue)
								{
									return;
								}
								Main.MySaveData.SpendCoin(nValue);
								AddGMSLog_ServerControl(MyUtil.LogAction.CoinChange, -(int)nValue, true);
								break;
						}
						PopupTask.LoadPopup("POPUP_STR_REFUND_OK", nType.ToString(), nValue.ToString());
						break;
				}
				break;
            // Pays an audition prize with its audition number and rank. CASH and COIN work like a
            // gift, while ITEM treats amount as a duration in seconds.
            case NetState.Check_AuditionPresent:
                g_nNetState = NetState.NULL;
                nType = (EnumList.RewardType)((int)Enum.Parse(typeof(EnumList.RewardType), m_jsonRet.GetField("giftType").str, true));
                nValue = (uint)m_jsonRet.GetField("amount").n;
                int nAuditionNum = (int)m_jsonRet.GetField("auditoinNum").n;
                int nAuditionRank = (int)m_jsonRet.GetField("rankNum").n;
                int nItemIndex = (int)m_jsonRet.GetField("itemIndex").n;
                switch(nType)
                {
                    case EnumList.RewardType.CASH:
                        Main.MySaveData.IncomeCash(nValue);
                        AddGMSLog_ServerControl(MyUtil.LogAction.CashChange, (int)nValue, false);
                        PopupTask.LoadRewardPopup("POPUP_STR_AUDITIONPRIZE_OK", 
                                                  string.Empty, 
                                                  EnumList.RewardType.CASH,
                                                  (int)nValue,
                                                  nAuditionNum.ToString(),
                                                  nAuditionRank.ToString());
                        break;
                    case EnumList.RewardType.COIN:
                        Main.MySaveData.IncomeCoin(nValue);
                        AddGMSLog_ServerControl(MyUtil.LogAction.CoinChange, (int)nValue, false);
                        PopupTask.LoadRewardPopup("POPUP_STR_AUDITIONPRIZE_OK", 
                                                  string.Empty, 
                                                  EnumList.RewardType.COIN,
                                                  (int)nValue,
                                                  nAuditionNum.ToString(),
                                                  nAuditionRank.ToString());
                        break;
                    case EnumList.RewardType.ITEM:
                        // 00시 ~ 24시 초로 체크
                        bool bDurationDayCalc = true;
                        ushort nValueDay = 0;
                        if (0 > nValue)
                        {
                            nValueDay = 0;
                        }
                        else
                        {
                            // Example: an amount of 172800 gives 2 days; anything under 86400
                            // gives 0, and then nothing is granted.
                            nValueDay = (ushort)(nValue / 86400);
                            if (nValueDay == 0)
                                bDurationDayCalc = false;
                        }
                            
                        if (bDurationDayCalc)
                        {
                            // Only index ranges 17077–17079 and 101–103 are handled. The first
                            // sets DurationDay on the looked-up item, adds it to the item list and
                            // saves; any other index is ignored.
                            if (17077 <= nItemIndex && nItemIndex <= 17079) // 아이템
                            {
                                // 바로 사용 아이템.
                                ItemData itemTarget = null;
                                Main.g_ItemDataTable.LookupData(nItemIndex, ref itemTarget);

                                itemTarget.DurationDay = nValueDay;
                                Main.MySaveData.m_ItemList.AddItem(nItemIndex);
                                Main.MySaveData.SaveItemList();
                                AddGMSLog_ServerControl(MyUtil.LogAction.ItemChange, nItemIndex, false);
                                PopupTask.LoadRewardPopup("POPUP_STR_AUDITIONTIARA_OK", 
                                                          string.Empty, 
                                                          EnumList.RewardType.ITEM,
                                                          nItemIndex,
                                                          nAuditionNum.ToString(),
                                                          nAuditionRank.ToString());
                            }
                            else if (101 <= nItemIndex && nItemIndex <= 103)
                            {
                                // Sets the day count on the looked-up cash item, applies it as an
                                // audition pass to the career data and saves the career file.
                                CashItemData cashitemTarget = null;
                                Main.g_CashItemTable.LookupData(nItemIndex, ref cashitemTarget);

                                cashitemTarget.m_nDurationTimeDay = nValueDay;
                                Main.MySaveData.m_CareerSaveData.applyAuditionPass(cashitemTarget);
                                Main.MySaveData.SaveCareerJob();
                                AddGMSLog_ServerControl(MyUtil.LogAction.AuditionPassChange, nItemIndex, false);
                                PopupTask.LoadPopup("POPUP_STR_AUDITIONPASS_OK", nAuditionRank.ToString());
                            }
                        }
                        break;
                }
                break;
		}
	}
}
