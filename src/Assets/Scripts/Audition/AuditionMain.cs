/*
 * Drives the audition menu panel. StartEnterServer flags a wait and asks the network layer for
 * audition data. Reset stores a received JSON and flags a refresh, which the next Update consumes
 * by running UpdateUI once, revealing the panel and setting the street menu to Audition. UpdateUI
 * reads the server's audition state and timers, fills the title, joining, vote and ranking
 * sections, shifts each section's Lock child 1000 units on z to park or restore it, and schedules
 * local pushes. Afterwards Update keeps the joining lock and its rejoin countdown in step with the
 * player's level and rejoin time, and counts down to the next audition while Complete.
 */
using UnityEngine;
using System;

public class AuditionMain : MonoBehaviour {
    public enum ServerState
    {
        NULL = -1,
        Joinning = 0,
        Running,
        Caculating,
        Complete,
        Max,
    }

    private enum NetState
    {
        NULL = 0,
        WaitSeverEnter,
        UpdateUI,
        Done,
        
        Max,
    }

    /// <summary>
    /// Static so the static StartEnterServer and Reset can hand work to the instance's Update;
    /// UpdateUI triggers a one-time refresh and Done marks it consumed.
    /// </summary>
    private static NetState s_nState = NetState.NULL;

    /// <summary>
    /// Last payload passed to Reset; UpdateUI reads auditionState, peopleCnt, remainNextBeginTime,
    /// auditionNum, dressCode and remainTime from it.
    /// </summary>
    public static JSONObject s_Json = null;

    public UIInteractivePanel s_selfPanel;

    public GameObject m_ObjTitle;

    public GameObject m_ObjJoining;

    public GameObject m_ObjRanking;

    public GameObject m_ObjVote;

    /// <summary>
    /// Lock children found by UpdateUI; they stay null until then, and Update's switch skips them
    /// only because m_nState starts as NULL and matches none of its cases.
    /// </summary>
    GameObject m_ObjJoiningLock = null;
    GameObject m_ObjVoteLock = null;
    

    /// <summary>
    /// Server state as shown to the player; starts NULL so the per-frame switch in Update does
    /// nothing before the first UpdateUI.
    /// </summary>
    ServerState m_nState = ServerState.NULL;

    /// <summary>
    /// Seconds until the next audition begins, loaded from remainNextBeginTime and reduced by frame
    /// time while Complete.
    /// </summary>
    double m_nRemainTimeToRunning;
    
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () 
    {

        // One-shot refresh: after Reset, the next frame rebuilds the panel and sets Done, so later
        // frames skip this until Reset runs again.
        if (s_nState == NetState.UpdateUI)
        {
            UpdateUI();

            s_selfPanel.Reveal();

            StreetMain.menuState = StreetMain.StreetMenuState.Audition;

            s_nState = NetState.Done;
        }

        switch(m_nState)
        {
            case ServerState.Joinning:
            case ServerState.Running:
            {
                // Positive while the rejoin time still lies ahead; UpdateUI sets VoteRejoinTime to
                // the current time for an unregistered user, which makes this zero or less.
                TimeSpan tm = (Main.MySaveData.VoteRejoinTime - Main.GlobalTime);

                // Joining stays locked below level 10 or during the rejoin wait. The z checks make
                // each 1000-unit move happen once, since the lock sits below -900 only when
                // parked. E.g. level 12 with 30 s left restores the lock, and when the wait runs
                // out it is parked again.
                if (Main.MySaveData.GetMyLevel() < 10 || 0.0 < tm.TotalMilliseconds)
                {
                    if (m_ObjJoiningLock.transform.position.z < -900.0f)
                    {
                        m_ObjJoiningLock.transform.Translate(new Vector3(0.0f, 0.0f, 1000.0f));
                    }
                }
                else
                {
                    if (m_ObjJoiningLock.transform.position.z > -900.0f)
                    {
                        m_ObjJoiningLock.transform.Translate(new Vector3(0.0f, 0.0f, -1000.0f));
                    }
                }

                SpriteText[] spTextArr = m_ObjJoining.GetComponentsInChildren<SpriteText>(true);
                foreach (SpriteText spText in spTextArr)
                {
                    // Below level 10 the message states the level rule, during the wait it shows
                    // the rejoin text, and otherwise it keeps what UpdateUI wrote.
                    if (spText.name == "TEXT_Massage")
                    {
                        if (Main.MySaveData.GetMyLevel() < 10)
                        {
                            spText.Text = Main.g_StringDataTable.GetStringData(175);
                        }
                        else if (0.0 < tm.TotalMilliseconds)
                        {
                            spText.Text = Main.g_StringDataTable.GetStringData(182);
                        }
                    }
                    else if (spText.name == "TEXT_Day")
                    {
                        if (0.0 < tm.TotalMilliseconds)
                        {
                            spText.Text = Main.g_StringDataTable.GetStringData(161);
                        }
                        else
                        {
                            spText.Text = string.Empty;
                        }
                    }
                    else if (spText.name == "TEXT_DayValue")
                    {
                        if (Main.MySaveData.GetMyLevel() < 10)
                        {
                            spText.Text = string.Empty;
                        }
                        else if (0.0 < tm.TotalMilliseconds)
                        {
                            // Only the minutes and seconds components of the span are shown, so a
                            // wait of 1 h 2 min 5 s reads 02:05.
                            spText.Text = string.Format("{0:00}:{1:00}", tm.Minutes, tm.Seconds);
                        }
                        else
                        {
                            spText.Text = Main.g_StringDataTable.GetStringData(174);
                        }
                    }
                }
            }
            break;
        
            case ServerState.Complete:
            {
                SpriteText[] spTextArr = m_ObjVoteLock.GetComponentsInChildren<SpriteText>(true);
                foreach (SpriteText spText in spTextArr)
                {
                    if (spText.name == "TEXT_Massage")
                    {
                        // Counts down in frame time between server refreshes. The hour field folds
                        // days in, so 90061 s left reads 25:01:01.
                        m_nRemainTimeToRunning -= Time.deltaTime;
                        int nDay = 0, nHour = 0, nMin = 0, nSec = 0;
                        ChageSecToTime(m_nRemainTimeToRunning, ref nDay, ref nHour, ref nMin, ref nSec);

                        spText.Text = string.Format("{0:00}:{1:00}:{2:00}", nDay * 24 + nHour, nMin, nSec);
                    }
                }
            }
            break;
        }
	}   
        
	/// <summary>
	/// Marks the wait for the server reply and sends the Audition_Enter request; nothing refreshes
	/// until Reset is called.
	/// </summary>
	public static void StartEnterServer()
	{
        s_nState = NetState.NULL;
        s_nState = NetState.WaitSeverEnter;
		NetworkMain.g_script.ReqeustData( NetworkMain.NetState.Audition_Enter, null, NetworkMain.PopupVisible.All );
	}

    /// <summary>
    /// Stores a copy of the received payload and flags the refresh that Update performs on its next
    /// frame.
    /// </summary>
    public static void Reset(JSONObject jsonRecv)
    {
        s_Json = jsonRecv.Copy();
        s_nState = NetState.UpdateUI;
    }

    /// <summary>
    /// Rebuilds every section from s_Json. It must run before Update's per-frame logic, because it
    /// sets m_nState and the lock references that logic uses.
    /// </summary>
    void UpdateUI()
    {
        string strVote = string.Empty;
        string strRanking = string.Empty;
        string strJoinningDc = string.Empty;

        // auditionState maps onto ServerState by value: 0 Joinning, 1 Running, 2 Caculating, 3
        // Complete.
        m_nState = (ServerState)((int)s_Json.GetField("auditionState").n);

        if (m_nState == ServerState.Running)
        {
            // A running audition with fewer than 20 entrants is shown as still joining, e.g.
            // peopleCnt 12 turns Running into Joinning.
            if (20.0 > s_Json.GetField("peopleCnt").n)
            {
                m_nState = ServerState.Joinning;
            }
        }

        
        m_nRemainTimeToRunning = s_Json.GetField("remainNextBeginTime").n;
        // Registration flag of the user; used below to reset the rejoin time for users who are not
        // registered.
        bool bVoterest = NetworkMain.m_UserInfo.bUserAuditionRegisted;
        
        // Title Part
        SpriteText[] spTextArr = m_ObjTitle.GetComponentsInChildren<SpriteText>(true);
        foreach(SpriteText spText in spTextArr)
        {
            if (spText.name == "TEXT_Title")
            {
                spText.Text = Main.g_StringDataTable.GetStringData(157);
            }
            else if(spText.name == "TEXT_Value")
            {
                spText.Text = s_Json.GetField("auditionNum").n.ToString() + Main.g_StringDataTable.GetStringData(2);
            }
            else if(spText.name == "TEXT_DressCode")
            {
                // The dress code is shown only while joining or running; other states show string
                // 181.
                switch(m_nState)
                {
                    case ServerState.Joinning:
                    case ServerState.Running:
                    {
                        spText.Text = Main.g_StringDataTable.GetStringDressCode((int)s_Json.GetField("dressCode").n);
                    }
                    break;

                    default:
                    {
                        spText.Text = Main.g_StringDataTable.GetStringData(181);
                    }
                    break;
                }
            }
        }

        // Section messages by state: strVote fills the joining section, strRanking the vote
        // section and strJoinningDc the ranking section. Any string a state does not set stays
        // empty.
        switch(m_nState)
        {
            case ServerState.Running:
            {
                strVote = Main.g_StringDataTable.GetStringData(167);
            }
            break;
            
            case ServerState.Joinning:
            {
                strRanking = Main.g_StringDataTable.GetStringData(180);
                strJoinningDc = Main.g_StringDataTable.GetStringData(180);
            }
            break;

            case ServerState.Caculating:
            {
                strVote = Main.g_StringDataTable.GetStringData(168);
                strJoinningDc = Main.g_StringDataTable.GetStringData(168);

                strRanking = Main.g_StringDataTable.GetStringData(168);
            }
            break;
            
            case ServerState.Complete:
            {
                strVote = Main.g_StringDataTable.GetStringData(181);

                strRanking = Main.g_StringDataTable.GetStringData(181);
            }
            break;
        }
        
        // JoinningPart
        GameObject oJoinning = m_ObjJoining;

        // Each Lock child is first moved to its parked position (z below -900), so the single
        // +1000 shift below restores it only in the states that lock that section, and repeated
        // refreshes stay consistent.
        GameObject oLockJoinning = oJoinning.transform.FindChild("Lock").gameObject;
        if (oLockJoinning.transform.position.z > -900.0f)
            oLockJoinning.transform.Translate(new Vector3(0.0f, 0.0f, -1000.0f));
        m_ObjJoiningLock = oLockJoinning;

        // Joining is locked while calculating or complete. In other states, an unregistered user
        // gets the rejoin time set to now, which clears any wait shown by Update.
        switch(m_nState)
        {
            case ServerState.Caculating:
            case ServerState.Complete:
            {
                oLockJoinning.transform.Translate(new Vector3(0.0f, 0.0f, 1000.0f));
            }
            break;

            default:
            {
                if (!bVoterest)
                {
                    Main.MySaveData.VoteRejoinTime = Main.GlobalTime;
                }
            }
            break;
        }


        spTextArr = oJoinning.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText spText in spTextArr)
        {
            if (spText.name == "TEXT_Massage")
            {
                spText.Text = strVote;  // Content (오디션이... 상태...)
            }
            else if (spText.name == "TEXT_Name")
            {
                spText.Text = Main.g_StringDataTable.GetStringData(158);   // 참가하기
            }
            else if (spText.name == "TEXT_Day")
            {
                spText.Text = Main.g_StringDataTable.GetStringData(161); // 보류            
            }
        }

        ////Vote Part
        GameObject oVote = m_ObjVote;

        GameObject oLockVote = oVote.transform.FindChild("Lock").gameObject;
        if (oLockVote.transform.position.z > -900.0f)
            oLockVote.transform.Translate(new Vector3(0.0f, 0.0f, -1000.0f));
        m_ObjVoteLock = oLockVote;

        // Voting is open only in Running; every other state restores the vote lock.
        if (ServerState.Running != m_nState)
        {
            oLockVote.transform.Translate(new Vector3(0.0f, 0.0f, 1000.0f));
        }

        spTextArr = oVote.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText spText in spTextArr)
        {
            if (spText.name == "TEXT_Massage")
            {
                spText.Text = strRanking;  // Content (오디션이... 상태...)
            }
            else if (spText.name == "TEXT_Name")
            {
                spText.Text = Main.g_StringDataTable.GetStringData(159);   // 투표하기
            }
            else if (spText.name == "TEXT_Day")
            {
                spText.Text = Main.g_StringDataTable.GetStringData(161); // 보류            
            }
            else if (spText.name == "TEXT_DayValue")
            {
                // remainTime is read as seconds. E.g. 100000 s gives 1 day 3 hours and shows 1D
                // 3H; 11 days or more show only days; under a day with hours left shows hours;
                // under an hour falls through to 0D 0H.
                double nRemainTime = s_Json.GetField("remainTime").n;

                int nDay = 0, nHour = 0, nMin = 0, nSec = 0;
                ChageSecToTime(nRemainTime, ref nDay, ref nHour, ref nMin, ref nSec);

                if(10 < nDay)
                {
                    spText.Text = string.Format("{0}Days", nDay);
                }
                else if(0 == nDay && 0 < nHour)
                {
                    spText.Text = string.Format("{0}Hours", nHour);
                }
                else
                {
                    spText.Text = string.Format("{0}D {1}H", nDay, nHour);
                }
            }
        }

        // Ranking Part
        GameObject oRanking = m_ObjRanking;

        GameObject oLockRanking = oRanking.transform.FindChild("Lock").gameObject;
        if (oLockRanking.transform.position.z > -900.0f)
            oLockRanking.transform.Translate(new Vector3(0.0f, 0.0f, -1000.0f));

        // The ranking section is locked only while results are being calculated.
        switch (m_nState)
        {
            case ServerState.Caculating:
            {
                oLockRanking.transform.Translate(new Vector3(0.0f, 0.0f, 1000.0f));
            }
            break;
        }

        spTextArr = oRanking.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText spText in spTextArr)
        {
            if (spText.name == "TEXT_Massage")
            {
                spText.Text = strJoinningDc;  // Content (오디션이... 상태...)
            }
            else if (spText.name == "TEXT_Name")
            {
                spText.Text = Main.g_StringDataTable.GetStringData(165);   // 중간발표
            }
        }

        // The opening push is scheduled in every state, with remainNextBeginTime cast to long. The
        // closing push, from remainTime, is added only while joining or running.
        PopupTask.RegistLocalPush("PUSH_AUITIONOPEN", string.Empty, string.Empty, (long)s_Json.GetField("remainNextBeginTime").n);

        switch (m_nState)
        {
            case ServerState.Joinning:
            case ServerState.Running:
                {
                    PopupTask.RegistLocalPush("PUSH_AUITIONCLOSE", string.Empty, string.Empty, (long)s_Json.GetField("remainTime").n);
                }
                break;
        }
    }

    void OnPressJoining()
    {
        StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Audition_Joining);
    }

    void OnPressVote()
    {
        StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Audition_Vote);
    }

    void OnPressRanking()
    {
        StatusBarPanel.GoQuickMenu(EnumList.MenuDepth.Audition_Ranking);
    }

    /// <summary>
    /// Splits a second count into days, hours, minutes and seconds by truncation, e.g. 90061 gives
    /// 1, 1, 1, 1. Seconds come from the modulo, and casts truncate toward zero, so a negative
    /// total yields zero or negative parts.
    /// </summary>
    void ChageSecToTime(double nTotalSec, ref int nDay, ref int nHour, ref int nMin, ref int nSec)
    {
        //초 --> 일단위 변환
        nDay = (int)(nTotalSec / (60.0 * 60.0 * 24.0));

        //초 --> 시간단위 변환
        nHour = (int)((nTotalSec - ((nDay) * (3600 * 24))) / 3600);

        //초 --> 분단위 변환
        nMin = (int)((nTotalSec - (nDay * 3600 * 24) - (nHour * 3600)) / 60);

        //초
        nSec = (int)(nTotalSec % 60.0);
    }
}
