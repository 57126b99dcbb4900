/*
 * Holds the player's persistent state and reads and writes it as a set of encrypted files in one
 * save folder. Most scalar values live in the m_JsonNormal tree and are reached through properties
 * that read or write its fields directly. Dates, wear slots, vote UIDs and friend times are also
 * kept in typed members: ChangeDataTypeNormal fills them after a load, and SaveNormal copies them
 * back before each write. Load calls Init to build defaults and then overlays each file, while
 * each Save method rewrites one file from memory. Coin, Cash, Energy, MaxEnergy, Vote and VoteGift
 * keep a hash of their last set value and report 0 when the stored number no longer matches it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

//정수형 필드에는 모두 uint, ushort, int 선언할 것
public class SaveData
{
    /// <summary>
    /// Written as a version int into the item, mission, ability job, language, key and hub ID
    /// files, right after the marker string where there is one. The readers shown read that int
    /// into a local and never branch on it, so raising it changes no load path.
    /// </summary>
    public static int SAVEDATA_VER = 100;
    //json 으로만 저장됨
    public JSONObject m_JsonNormal;

    /// <summary>
    /// This file holds a small plain binary record (version, language, XML version, XML flag)
    /// outside the JSON. LoadLangCode and SaveLangCode must keep the same field order.
    /// </summary>
    private const string FILE_NAME_LANG_CODE = "lang.bin";
    /// <summary>
    /// Lives directly in the EnumList.GetFilePath folder, not in the per-ID subfolder, because it
    /// stores the subfolder name that GetSaveFilePath later appends.
    /// </summary>
    private const string FILE_NAME_HUB_ID = "hub.bin";
    public static string g_strSavePath = string.Empty;
    /// <summary>
    /// Holds m_JsonLog serialised as one length-prefixed JSON string, with no marker in front of
    /// it.
    /// </summary>
    public const string FILE_NAME_LOG = "save_l.bin";
    //json 으로만 저장됨
    public JSONObject m_JsonLog;

    /// <summary>
    /// Each name is appended to GetSaveFilePath, so these files land in the per-ID subfolder
    /// whenever m_strDirName is set. Normal, item and mission are the three files CheckFiles
    /// requires before Load reads anything.
    /// </summary>
    public const string FILE_NAME_NORMAL = "save_n.bin";
    public const string FILE_NAME_STREET = "save_s.bin";
    public const string FILE_NAME_ITEM = "save_i.bin";
    public const string FILE_NAME_MISSION = "save_m.bin";
    public const string FILE_NAME_ABILITYJOB = "save_j.bin";
    public const string FILE_NAME_CAREERJOB = "save_c.bin";
    public const string FILE_NAME_EVENT = "save_e.bin";

    /// <summary>
    /// Marker strings that the binary writers put first and the loaders compare. A mismatch makes a
    /// loader drop the file's contents and keep defaults. KEY_NORMAL is only ever compared on read,
    /// to spot the older binary layout of the normal file, because SaveNormal writes the JSON
    /// string with no marker.
    /// </summary>
    private const string KEY_NORMAL = "nORmaL";
    private const string KEY_STREET = "stREeT";
    private const string KEY_ITEM = "iTemlIst";
    private const string KEY_MISSION = "mIsSioN";
    private const string KEY_ABILITYJOB = "aBilItyjOb";

    private uint m_nStreetSize;
    /// <summary>
    /// Hashes of the last value written through the matching property setters. While a hash is
    /// null, that getter skips the check. InitNormal and the upgrade step set them to null, and
    /// loading a file does not set them, so values read from disk go unchecked until their first
    /// assignment.
    /// </summary>
    private string m_strCoinMD5;
    private string m_strCashMD5;
    private string m_strEnergyMD5;
    private string m_strEnergyMaxMD5;
    private string m_strVoteMD5;
    private string m_strVoteGiftMD5;

    /// <summary>
    /// These are kept as DateTime here and as strings in m_JsonNormal. SaveNormal copies them into
    /// the JSON with ToString, and ChangeDataTypeNormal parses them back with DateTime.Parse, both
    /// in the current culture.
    /// </summary>
    public DateTime VoteRefillTime;
    public DateTime VoteRejoinTime;
    /// <summary>
    /// This field is persisted only through lang.bin, by SaveLangCode and LoadLangCode, and not
    /// through the JSON.
    /// </summary>
    public uint m_nXMLVersion;
    /// <summary>
    /// Init creates a new instance on every call, so any reference taken before Load points at the
    /// discarded one.
    /// </summary>
    public CMyMissionData m_MissionData;

    /// <summary>
    /// Two entries, mirrored into the m_VoteRecordHubUIDs JSON object under the keys "0" and "1" by
    /// SaveNormal and read back by ChangeDataTypeNormal.
    /// </summary>
    public string[] VoteRecodeHubUIDs = new string[2];
    public DateTime m_DailyRewardRefillTime = new DateTime();
    public DateTime m_DailySaveServerSyncTime = new DateTime();
    /// <summary>
    /// Holds four AbilityJobSlotData entries after Init. LoadAbilityJob clears the list, re-reads
    /// the saved slots and pads back up to four when fewer were saved.
    /// </summary>
    public ArrayList a_AbilityJobData = new ArrayList();
    public CMyFriendData m_MyFriendData = new CMyFriendData();
    /// <summary>
    /// Indexed by (int)AbilityEnum.AbilityType. SaveAbilityJob writes the experience and lock flag
    /// for each index as a pair, and LoadAbilityJob reads them back in the same order.
    /// </summary>
    public uint[] m_nAbilityExp = new uint[4];
    public bool[] m_blnAbilityLevelLock = new bool[4];
    /// <summary>
    /// One worn item index per ItemGroup value from 0 to 18, with -1 meaning nothing is worn. In
    /// the JSON each slot is stored under its enum name rather than by position.
    /// </summary>
    public int[] m_nWearItemIndex = new int[19];
    public CMyItemListData m_ItemList = new CMyItemListData();
    /// <summary>
    /// Cache rebuilt by SortMyItemList. GetMyItemIndexFromOrderIndex walks m_sortList, so it only
    /// sees items that were owned at the last sort.
    /// </summary>
    private Dictionary<int, ItemData> m_arrayDict = new Dictionary<int, ItemData>();
    private List<KeyValuePair<int, ItemData>> m_sortList = new List<KeyValuePair<int, ItemData>>();
    public CareerSaveData m_CareerSaveData = new CareerSaveData();
    public CMyEventData m_EventSaveData = new CMyEventData();

    /// <summary>
    /// Number of seconds added to GlobalTime for VoteRefillTime when the vote count falls to
    /// exactly VOTE_MAX_NUM - 1.
    /// </summary>
    public static int VOTE_REFILL_TIME = 600;
    public static ushort VOTE_MAX_NUM = 10;
    /// <summary>
    /// Upper bound enforced by the VoteGift setter; a larger value is stored as this one.
    /// </summary>
    public static int VOTEGIFT_MAX_NUM = 15;

    //shopweek check
    public static int SHOP_WEEK_ROOF_MAX = 3;
    /// <summary>
    /// Persisted like the other dates: copied to a string by SaveNormal and parsed back by
    /// ChangeDataTypeNormal.
    /// </summary>
    public DateTime m_dateLastShopWeekCheck = new DateTime();
    public ushort m_nShopWeekCount
    {
        // The JSON keeps every number in one numeric member n. Each getter casts it back to the
        // property's type and each setter widens on the way in, so an out-of-range stored number
        // is truncated by the cast.
        get { return (ushort)m_JsonNormal.GetField("m_nShopWeekCount").n; }
        set { m_JsonNormal.GetField("m_nShopWeekCount").n = value; }
    }
    //user default
    public bool IsGuestID
    {
        get
        {
            return m_JsonNormal.GetField("IsGuestID").b;
        }
        set
        {
            m_JsonNormal.GetField("IsGuestID").b = value;
        }
    }

    //처음 와서 캐릭터 새로 만든 상태인지 확인
    public bool m_blnCreatedCharacter
    {
        get
        {
            return m_JsonNormal.GetField("m_blnCreatedCharacter").b;
        }
        set
        {
            m_JsonNormal.GetField("m_blnCreatedCharacter").b = value;
        }
    }

    public EnumList.Gender m_Gender
    {
        get
        {
            // The gender is stored as its integer value; the cast through int turns the JSON
            // number back into the enum.
            return (EnumList.Gender)(int)m_JsonNormal.GetField("m_Gender").n;
        }
        set
        {
            m_JsonNormal.GetField("m_Gender").n = (int)value;
        }
    }

    #region vote
    /// <summary>
    /// The getter returns 0 instead of the stored count when a hash exists and does not match. The
    /// setter stores the value, records its hash, and starts a new refill countdown only when the
    /// count lands exactly one below the maximum.
    /// </summary>
    public ushort Vote
    {
        get
        {
            //check crypted md5
            if (m_strVoteMD5 != null)
            {
                if (EncryptDecrypt.GetMD5HashCode16ByteString((uint)m_JsonNormal.GetField("m_nVote").n) != m_strVoteMD5)
                {
                    return 0;
                }
            }
            return (ushort)m_JsonNormal.GetField("m_nVote").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nVote").n = value;
            m_strVoteMD5 = EncryptDecrypt.GetMD5HashCode16ByteString(value);

            // With VOTE_MAX_NUM 10, setting 9 moves VoteRefillTime to GlobalTime plus 600 seconds.
            // Setting 8 or 10 leaves the timer where it is, so the countdown starts only on the
            // first vote taken from full.
            if (VOTE_MAX_NUM - 1 == m_JsonNormal.GetField("m_nVote").n)
            {
                VoteRefillTime = Main.GlobalTime.AddSeconds(VOTE_REFILL_TIME);
            }
        }
    }

    public ushort VoteGift
    {
        get
        {
            //check crypted md5
            if (m_strVoteGiftMD5 != null)
            {
                if (EncryptDecrypt.GetMD5HashCode16ByteString((uint)m_JsonNormal.GetField("m_nVoteGift").n) != m_strVoteGiftMD5)
                {
                    return 0;
                }
            }
            return (ushort)m_JsonNormal.GetField("m_nVoteGift").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nVoteGift").n = value;
            // The clamp runs before hashing, so the stored value and its hash always agree. For
            // example, setting 20 stores 15 and hashes 15.
            if (VOTEGIFT_MAX_NUM < m_JsonNormal.GetField("m_nVoteGift").n)
            {
                m_JsonNormal.GetField("m_nVoteGift").n = VOTEGIFT_MAX_NUM;
            }
            m_strVoteGiftMD5 = EncryptDecrypt.GetMD5HashCode16ByteString((uint)m_JsonNormal.GetField("m_nVoteGift").n);
        }
    }

    public string VoteRecordAuditionName
    {
        get
        {
            return m_JsonNormal.GetField("m_VoteRecordAuditionName").str;
        }
        set
        {
            m_JsonNormal.GetField("m_VoteRecordAuditionName").str = value;
        }
    }
    #endregion

    /// <summary>
    /// Backed by the JSON key m_nMoveEnergy, which ChangeBinToJsonNormal fills from the old binary
    /// layout.
    /// </summary>
    public int MovingType
    {
        get
        {
            return (int)m_JsonNormal.GetField("m_nMoveEnergy").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nMoveEnergy").n = value;
        }
    }

    public EnumList.LangCode m_LangCode
    {
        get
        {
            // The language is stored as the enum name and parsed without regard to case. A string
            // that names no LangCode makes Enum.Parse throw.
            return (EnumList.LangCode)Enum.Parse(typeof(EnumList.LangCode), m_JsonNormal.GetField("m_LangCode").str, true);
        }
        set
        {
            m_JsonNormal.GetField("m_LangCode").str = value.ToString();
        }
    }

    public bool m_blnLoadXMLFromFile
    {
        get
        {
            return m_JsonNormal.GetField("m_blnLoadXMLFromFile").b;
        }
        set
        {
            m_JsonNormal.GetField("m_blnLoadXMLFromFile").b = value;
        }
    }

    public ushort m_nDailyRewardCount
    {
        get
        {
            return (ushort)m_JsonNormal.GetField("m_nDailyRewardCount").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nDailyRewardCount").n = value;
        }
    }

    public uint m_nTotalGetCoin
    {
        get
        {
            return (uint)m_JsonNormal.GetField("m_nTotalGetCoin").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nTotalGetCoin").n = value;
        }
    }

    public uint m_nTotalGetCash
    {
        get
        {
            return (uint)m_JsonNormal.GetField("m_nTotalGetCash").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nTotalGetCash").n = value;
        }
    }

    public int m_nItemInnerUpIndex
    {
        get
        {
            return (int)m_JsonNormal.GetField("m_nItemInnerUpIndex").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nItemInnerUpIndex").n = value;
        }
    }

    public int m_nItemInnerDownIndex
    {
        get
        {
            return (int)m_JsonNormal.GetField("m_nItemInnerDownIndex").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nItemInnerDownIndex").n = value;
        }
    }

    /// <summary>
    /// Both volumes live in the JSON. LoadNormal pushes only the effect volume into
    /// AudioManager.m_Volume.
    /// </summary>
    public float m_fOptionSoundBGMVolume
    {
        get
        {
            return (float)m_JsonNormal.GetField("m_fOptionSoundBGMVolume").n;
        }
        set
        {
            m_JsonNormal.GetField("m_fOptionSoundBGMVolume").n = value;
        }
    }

    public float m_fOptionSoundEffectVolume
    {
        get
        {
            return (float)m_JsonNormal.GetField("m_fOptionSoundEffectVolume").n;
        }
        set
        {
            m_JsonNormal.GetField("m_fOptionSoundEffectVolume").n = value;
        }
    }

    public bool g_bClickHubLoginPopupYes
    {
        get
        {
            return m_JsonNormal.GetField("g_bClickHubLoginPopupYes").b;
        }
        set
        {
            m_JsonNormal.GetField("g_bClickHubLoginPopupYes").b = value;
        }
    }

    public bool g_bClickGoReviewPopupYes
    {
        get
        {
            return m_JsonNormal.GetField("g_bClickGoReviewPopupYes").b;
        }
        set
        {
            m_JsonNormal.GetField("g_bClickGoReviewPopupYes").b = value;
        }
    }

    public bool g_bPushNoti
    {
        get
        {
            return m_JsonNormal.GetField("g_bPushNoti").b;
        }
        set
        {
            m_JsonNormal.GetField("g_bPushNoti").b = value;
        }
    }

    #region coin
    /// <summary>
    /// If the hash check fails, the getter logs a CoinChange entry tagged LogActionInfo.Hacking and
    /// returns 0, leaving the stored number untouched. The entry's amount is the negative of the
    /// stored value: a stored 5000 logs amount -5000 with now 5000.
    /// </summary>
    public uint Coin
    {
        get 
        {
            //check crypted md5
            if (m_strCoinMD5 != null)
            {
                if (EncryptDecrypt.GetMD5HashCode16ByteString((uint)m_JsonNormal.GetField("m_nCoin").n) != m_strCoinMD5)
                {
                    int nNow = (int)m_JsonNormal.GetField("m_nCoin").n;
                    int nNowAmount = -nNow;
                    MyUtil.AddGMSLogAndSave(MyUtil.LogAction.CoinChange, nNowAmount, nNow, 0, MyUtil.LogActionInfo.Hacking, string.Empty);
                    return 0;
                }
            }
            return (uint)m_JsonNormal.GetField("m_nCoin").n;
        }

        set
        {
            m_JsonNormal.GetField("m_nCoin").n = value;
            m_strCoinMD5 = EncryptDecrypt.GetMD5HashCode16ByteString(value);
        }
    }
    #endregion

    #region cash
    /// <summary>
    /// Same hash check as Coin, logged as CashChange. On a mismatch every read returns 0 until the
    /// setter stores a new value and a new hash.
    /// </summary>
    public uint Cash
    {
        get 
        {
            //check crypted md5
            if (m_strCashMD5 != null)
            {
                if (EncryptDecrypt.GetMD5HashCode16ByteString((uint)m_JsonNormal.GetField("m_nCash").n) != m_strCashMD5)
                {
                    int nNow = (int)m_JsonNormal.GetField("m_nCash").n;
                    int nNowAmount = -nNow;
                    MyUtil.AddGMSLogAndSave(MyUtil.LogAction.CashChange, nNowAmount, nNow, 0, MyUtil.LogActionInfo.Hacking, string.Empty);
                    return 0;
                }
            }
            return (uint)m_JsonNormal.GetField("m_nCash").n;
        }

        set
        {
            m_JsonNormal.GetField("m_nCash").n = value;
            m_strCashMD5 = EncryptDecrypt.GetMD5HashCode16ByteString(value);
        }
    }
    #endregion

    #region energy
    /// <summary>
    /// Returns 0 on a hash mismatch. Energy's setter and IncreaseEnergy both read this value, so a
    /// mismatch changes their limits as well.
    /// </summary>
    public ushort MaxEnergy
    {
        get 
        {
            //check crypted md5
            if (m_strEnergyMaxMD5 != null)
            {
                if (EncryptDecrypt.GetMD5HashCode16ByteString((uint)m_JsonNormal.GetField("m_nMaxEnergy").n) != m_strEnergyMaxMD5)
                {
                    return 0;
                }
            }
            return (ushort)m_JsonNormal.GetField("m_nMaxEnergy").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nMaxEnergy").n = value;
            m_strEnergyMaxMD5 = EncryptDecrypt.GetMD5HashCode16ByteString(value);
        }
    }

    /// <summary>
    /// The getter adds the friend closet bonus to the stored base, and the setter writes only the
    /// base. For example, a base of 50 with a bonus of 5 reads as 55, and setting 60 then reads as
    /// 65 while the bonus lasts.
    /// </summary>
    public ushort MaxClosetSize
    {
        get
        {
            return (ushort)((ushort)m_JsonNormal.GetField("m_nMaxClosetSize").n + GetFriendRewardCloset());
        }
        set
        {
            m_JsonNormal.GetField("m_nMaxClosetSize").n = value;
        }
    }
    public void IncereaseMaxClosetSize(ushort incSize)
    {
        // Raises the stored base in memory only; it reaches disk at the next SaveNormal.
        // ApplyReward relies on this for CLOSET_SIZE rewards.
        m_JsonNormal.GetField("m_nMaxClosetSize").n += incSize;
    }

    public int EnergyRefillTimeAdd
    {
        get
        {
            // Flat seconds added to MyEnergyRefillTimeSec after any percentage reduction.
            return (int)m_JsonNormal.GetField("m_nEnergyRefillTimeAdd").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nEnergyRefillTimeAdd").n = value;
        }
    }

    /// <summary>
    /// Not stored in the JSON directly. SaveNormal writes it to the m_EnergyRefillTime string and
    /// ChangeDataTypeNormal parses it back.
    /// </summary>
    private DateTime m_EnergyRefillTime = new DateTime();
    public DateTime EnergyRefillTime
    {
        get
        {
            return m_EnergyRefillTime;
        }

        set
        {
            m_EnergyRefillTime = value;
        }
    }

    public ushort MyEnergyRefillTimeSec
    {
        get
        {
            //체력회복(1/MyEnergyRefillTimeSec)
            float nPerSec = (float)(uint)m_JsonNormal.GetField("m_nMyEnergyRefillTimeSec").n;
            ushort nPer = 0;
            if (IsFriendEnableBuff() && m_MyFriendData.m_NPCData.m_BuffRewardType == EnumList.RewardType.REFILL_TIME)
            {
                nPer += m_MyFriendData.m_NPCData.m_nBuffRewardValue;
            }
            if (IsFriendEnableIdealBuff(EnumList.RewardType.REFILL_TIME))
            {
                nPer += m_MyFriendData.m_NPCData.m_nBonusBuffRewardValue;
            }

            // The base is scaled only when some buff applies. For example, a base of 300 with a
            // buff of 10 and a bonus of 5 gives nPer 15 and 300 × 85 / 100 = 255. Adding an
            // EnergyRefillTimeAdd of 20 then gives 275, truncated to ushort.
            if (0 < nPer)
            {
                nPerSec *= 100 - nPer;
                nPerSec /= 100.0f;
            }

            nPerSec += (float)m_JsonNormal.GetField("m_nEnergyRefillTimeAdd").n;
            return (ushort)nPerSec;
        }

        set
        {
            // Writes only the base; buffs and the flat add are applied again on every read.
            m_JsonNormal.GetField("m_nMyEnergyRefillTimeSec").n = value;
        }
    }

    /// <summary>
    /// The getter returns 0 on a hash mismatch. The setter stores and hashes the value, then
    /// restarts the refill timer when energy lands exactly one below MaxEnergy.
    /// </summary>
    public ushort Energy
    {
        get
        {
            //check crypted md5
            if (m_strEnergyMD5 != null)
            {
                if (EncryptDecrypt.GetMD5HashCode16ByteString((uint)m_JsonNormal.GetField("m_nEnergy").n) != m_strEnergyMD5)
                {
                    return 0;
                }
            }

            return (ushort)m_JsonNormal.GetField("m_nEnergy").n;
        }

        set
        {
            m_JsonNormal.GetField("m_nEnergy").n = value;
            m_strEnergyMD5 = EncryptDecrypt.GetMD5HashCode16ByteString(value);

            // Compares against Main.MySaveData.MaxEnergy. For example, with a maximum of 38,
            // setting 37 sets EnergyRefillTime to GlobalTime plus the current
            // MyEnergyRefillTimeSec; setting 36 does not.
            if (Main.MySaveData.MaxEnergy - 1 == m_JsonNormal.GetField("m_nEnergy").n)
            {
                EnergyRefillTime = Main.GlobalTime.AddSeconds(MyEnergyRefillTimeSec);
            }
        }
    }
    #endregion

    #region exp

    public uint Exp
    {
        get
        {
            return (uint)m_JsonNormal.GetField("m_nExp").n;
        }

        set
        {
            m_JsonNormal.GetField("m_nExp").n = value;
        }
    }
    #endregion

    #region EarnCoin
    public ushort AdditionEarnCoin
    {
        get
        {
            return (ushort)m_JsonNormal.GetField("m_nAdditionEarnCoin").n;
        }
        set
        {
            m_JsonNormal.GetField("m_nAdditionEarnCoin").n = value;
        }
    }
    #endregion EarnCoin

    #region HUB ID
    public string m_strHubID
    {
        get
        {
            // The hub ID strings are stored as they are and start empty after InitNormal.
            return m_JsonNormal.GetField("m_strHubID").str;
        }
        set
        {
            m_JsonNormal.GetField("m_strHubID").str = value;
        }
    }

    public string m_strHubUID
    {
        get
        {
            return m_JsonNormal.GetField("m_strHubUID").str;
        }
        set
        {
            m_JsonNormal.GetField("m_strHubUID").str = value;
        }
    }

    public string m_strHubDID
    {
        get
        {
            return m_JsonNormal.GetField("m_strHubDID").str;
        }
        set
        {
            m_JsonNormal.GetField("m_strHubDID").str = value;
        }
    }

    public string m_strHubSessionKey
    {
        get
        {
            return m_JsonNormal.GetField("m_strHubSessionKey").str;
        }
        set
        {
            m_JsonNormal.GetField("m_strHubSessionKey").str = value;
        }
    }
    #endregion HUB ID

    ///////////////////////////////////////////////////////////
    public void Init()
    {
        // Resets every in-memory part to defaults and touches no file, apart from creating the
        // save folder when it is absent. Load calls this first, so any file that is absent or
        // unreadable leaves these defaults in place.
        string strPath = GetSaveFilePath();
        if (Directory.Exists(strPath) == false)
        {
            Directory.CreateDirectory(strPath);
        }

        // The normal tree must be built before anything reads a JSON-backed property, and
        // everything below reads its table sizes from Main.
        InitNormal();
        InitLog();

        a_AbilityJobData.Clear();
        // Four empty slots, matching the four per-ability entries in m_nAbilityExp and the padding
        // target in LoadAbilityJob.
        for (int i = 0; i < 4; i++)
        {
            AbilityJobSlotData data = new AbilityJobSlotData();
            a_AbilityJobData.Add(data);
        }

        for (int i = 0; i < 4; i++)
            m_nAbilityExp[i] = 0;

        m_ItemList.a_ItemList.Clear();
        m_ItemList.dic_NewItems.Clear();
        m_ItemList.dic_ExpireDate.Clear();
        m_ItemList.dic_ExpireCashItemsDate.Clear();
        
        ////////////////////////////////////////////
        m_MissionData = new CMyMissionData();
        // The size comes from the ability job table. When the table reports 0, for example before
        // it is loaded, 20 slots are used instead. LoadMission later copies only as many saved
        // counts as fit.
        m_MissionData.m_nAbilityJobLength = (ushort)Main.g_AbilityJobListTable.Count();
        if (0 >= m_MissionData.m_nAbilityJobLength)
        {
            m_MissionData.m_nAbilityJobLength = 20;
        }
        m_MissionData.m_nAbilityJobCount = new uint[m_MissionData.m_nAbilityJobLength];
        // Starts at -1. SaveMission writes it as a short and LoadMission reads it with ReadInt16,
        // so the negative value survives a round trip.
        m_MissionData.m_nTutorialCount = -1;
        m_MissionData.m_nTutorialClickCount = 0;
        m_MissionData.m_nTutorialClickCount = 0;
        m_MissionData.a_ClearedMissionNo.Clear();
        m_MissionData.a_NewCheckMissionNo.Clear();
        m_MissionData.a_ClearedInstantQuestNo.Clear();

        // Career and event data own their own Init, Load and Save methods; this class only
        // supplies their file paths.
        m_CareerSaveData.Init();

        m_EventSaveData.Init();
    }

    private void InitLog()
    {
        // Builds the log tree with a single empty logInfo array. LoadLog replaces the whole object
        // with the parsed file.
        m_JsonLog = new JSONObject();
        m_JsonLog.AddField("logInfo", new JSONObject(JSONObject.Type.ARRAY));
    }

    private void InitNormal()
    {
        //처음 접속하고 모든 기능이 오픈되기 까지 필요한 값들은 초기에 Save파일에 넣어 주어야 합니다.
        m_JsonNormal = new JSONObject();
        // Builds a fresh tree holding every field the properties read, tagged version 112 so
        // UpgradeDataNormal has nothing to do for it. Each hash is cleared next to its value, so
        // the first read of a guarded value skips the check.
        m_JsonNormal.AddField("Version", 112);
        m_JsonNormal.AddField("IsGuestID", false);
        m_JsonNormal.AddField("m_blnCreatedCharacter", false);

        m_JsonNormal.AddField("m_nCoin", 0);
        m_strCoinMD5 = null;
        m_JsonNormal.AddField("m_nCash", 0);
        m_strCashMD5 = null;
        m_JsonNormal.AddField("m_nTotalGetCoin", 0);
        m_JsonNormal.AddField("m_nTotalGetCash", 0);

        m_JsonNormal.AddField("m_nEnergy", 38);
        m_strEnergyMD5 = null;
        m_JsonNormal.AddField("m_nEnergyRefillTimeAdd", 0);
        m_JsonNormal.AddField("m_nMoveEnergy", 0);
        // Each date is added as a string and parsed straight back into its DateTime member, so the
        // JSON and the member start out equal.
        m_JsonNormal.AddField("m_EnergyRefillTime", Main.GlobalTime.ToString());
        m_EnergyRefillTime = DateTime.Parse(m_JsonNormal.GetField("m_EnergyRefillTime").str);

        m_JsonNormal.AddField("m_nVote", VOTE_MAX_NUM);
        m_strVoteMD5 = null;

        m_JsonNormal.AddField("m_VoteRefillTime", Main.GlobalTime.ToString());
        VoteRefillTime = DateTime.Parse(m_JsonNormal.GetField("m_VoteRefillTime").str);
        // Set to midnight ten days before the current GlobalTime date. For example, a GlobalTime
        // on the 20th gives the 10th at 00:00, so the value starts already in the past.
        m_JsonNormal.AddField("m_VoteRejoinTime", Main.GlobalTime.Date.AddDays(-10).ToString());
        VoteRejoinTime = DateTime.Parse(m_JsonNormal.GetField("m_VoteRejoinTime").str);

        m_JsonNormal.AddField("m_nVoteGift", 0);
        m_strVoteGiftMD5 = null;

        m_JsonNormal.AddField("m_VoteRecordAuditionName", string.Empty);
        m_JsonNormal.AddField("m_VoteRecordHubUIDs", new JSONObject(JSONObject.Type.ARRAY));
        JSONObject recordHubUIDs = m_JsonNormal.GetField("m_VoteRecordHubUIDs");
        for (int i = 0; i < 2; i++)
        {
            recordHubUIDs.AddField(i.ToString(), string.Empty);
            VoteRecodeHubUIDs[i] = string.Empty;
        }

        m_JsonNormal.AddField("m_DailyRewardRefillTime", Main.GlobalTime.Date.AddDays(-10).ToString());
        m_DailyRewardRefillTime = DateTime.Parse(m_JsonNormal.GetField("m_DailyRewardRefillTime").str);

        m_JsonNormal.AddField("m_nDailyRewardCount", 1);

        m_JsonNormal.AddField("m_dateLastShopWeekCheck", Main.GlobalTime.Date.ToString());
        m_dateLastShopWeekCheck = DateTime.Parse(m_JsonNormal.GetField("m_dateLastShopWeekCheck").str);

        m_JsonNormal.AddField("m_nShopWeekCount", 1);

        // DateTime.MinValue is written as a string and parsed back like the other dates.
        m_JsonNormal.AddField("m_DailySaveServerSyncTime", DateTime.MinValue.ToString());
        m_DailySaveServerSyncTime = DateTime.Parse(m_JsonNormal.GetField("m_DailySaveServerSyncTime").str);

        m_JsonNormal.AddField("m_nAdditionEarnCoin", 0);

        // Adds 19 fields named after ItemGroup values 0 to 18, all -1. ChangeDataTypeNormal and
        // SaveNormal look each slot up by that same name.
        m_JsonNormal.AddField("m_nWearItemIndexs", new JSONObject(JSONObject.Type.ARRAY));
        JSONObject build;
        build = m_JsonNormal.GetField("m_nWearItemIndexs");
        for (int i = 0; i < 19; i++)
        {
            EnumList.ItemGroup nIdx = (EnumList.ItemGroup)i;
            build.AddField(nIdx.ToString(), -1);
            m_nWearItemIndex[i] = -1;
        }

        m_JsonNormal.AddField("m_Gender", 0);

        // The starting closet size comes from Main.g_nCheatStartClostSize when g_Cheat is set, and
        // is 50 otherwise.
        if (Main.g_Cheat)
        {
            m_JsonNormal.AddField("m_nMaxClosetSize", Main.g_nCheatStartClostSize);
        }
        else
        {
            m_JsonNormal.AddField("m_nMaxClosetSize", 50);
        }
        m_JsonNormal.AddField("m_nMyEnergyRefillTimeSec", (int)Main.nInitEnergyRefillTimeSec);
        m_JsonNormal.AddField("m_nMaxEnergy", (int)Main.nInitEnergyFull);
        m_strEnergyMaxMD5 = null;
        m_JsonNormal.AddField("m_nExp", 0);
        m_JsonNormal.AddField("m_blnLoadXMLFromFile", false);
        m_JsonNormal.AddField("m_nItemInnerUpIndex", Character.GirlDefaultInnerUpIdx);
        m_JsonNormal.AddField("m_nItemInnerDownIndex", Character.GirlDefaultInnerDownIdx);

        m_JsonNormal.AddField("m_fOptionSoundBGMVolume", 0.6f);
        m_JsonNormal.AddField("m_fOptionSoundEffectVolume", 1.0f);

        m_JsonNormal.AddField("g_bClickHubLoginPopupYes", false);

        m_JsonNormal.AddField("g_bClickGoReviewPopupYes", false);

        m_JsonNormal.AddField("g_bPushNoti", true);

        #region HUB ID
        m_JsonNormal.AddField("m_strHubID", string.Empty);
        m_JsonNormal.AddField("m_strHubUID", string.Empty);
        m_JsonNormal.AddField("m_strHubDID", string.Empty);
        m_JsonNormal.AddField("m_strHubSessionKey", string.Empty);
        #endregion HUB ID

        #region MyFriendData
        // Creates a new friend object and hands it the subtree as MyFriendJson, so both refer to
        // the same object inside m_JsonNormal.
        m_MyFriendData = new CMyFriendData();
        m_JsonNormal.AddField("m_MyFriendData", new JSONObject(JSONObject.Type.OBJECT));
        JSONObject myFriendData = m_JsonNormal.GetField("m_MyFriendData");
        m_MyFriendData.MyFriendJson = myFriendData;

        myFriendData.AddField("IsEnabled", false);
        myFriendData.AddField("m_Gender", 0);
        myFriendData.AddField("m_nDataIndex", 0);
        myFriendData.AddField("m_nLookIndex", 0);
        myFriendData.AddField("m_nNameIndex", 0);
        // The low-mood time starts at DateTime.MaxValue, while the dating, kiss, chat and mood
        // check times start at the current GlobalTime.
        myFriendData.AddField("m_MoodLowTime", DateTime.MaxValue.ToString());
        m_MyFriendData.m_MoodLowTime = DateTime.Parse(myFriendData.GetField("m_MoodLowTime").str);
        myFriendData.AddField("m_DatingTime", Main.GlobalTime.ToString());
        m_MyFriendData.m_DatingTime = DateTime.Parse(myFriendData.GetField("m_DatingTime").str);
        myFriendData.AddField("m_KissTime", Main.GlobalTime.ToString());
        m_MyFriendData.m_KissTime = DateTime.Parse(myFriendData.GetField("m_KissTime").str);
        myFriendData.AddField("m_ChatTime", Main.GlobalTime.ToString());
        m_MyFriendData.m_ChatTime = DateTime.Parse(myFriendData.GetField("m_ChatTime").str);
        myFriendData.AddField("m_nMoodValue", 0);
        myFriendData.AddField("m_nLovelyValue", 0);
        myFriendData.AddField("m_MoodCheckTime", Main.GlobalTime.ToString());
        m_MyFriendData.m_MoodCheckTime = DateTime.Parse(myFriendData.GetField("m_MoodCheckTime").str);
        myFriendData.AddField("m_byGetRewardCount", 0);
        #endregion MyFriendData

        //객실탭 처음 클릭하는지
        m_JsonNormal.AddField("m_bFirstClickAccesoryTab", false);

        #region lang
        EnumList.LangCode defLang = GetDefaultLanguage();
        m_JsonNormal.AddField("m_LangCode", defLang.ToString());
        #endregion

        m_JsonNormal.AddField("Collections", new JSONObject(JSONObject.Type.ARRAY));

        // UpgradeDataNormal turns this 0 into 101 only on the version 101 path.
        m_JsonNormal.AddField("m_DummyJoin", 0);
    }

    private EnumList.LangCode GetDefaultLanguage()
    {
        // Maps the system language from Main to a LangCode. Korean and Japanese map directly.
        // Chinese becomes CHINESE_S only when the market name equals "ChinaMarket" and CHINESE_T
        // otherwise. Every other language falls to ENGLISH.
        EnumList.LangCode lang = EnumList.LangCode.ENGLISH;

        // 국가별 설정별 default은 무조건 PC이것이 아니라 중국지역만 china 나머지는 전부 engilsh
        lang = EnumList.LangCode.ENGLISH;
        switch (Main.g_SystemLanguage)
        {
            case SystemLanguage.Korean:
                lang = EnumList.LangCode.KOREAN;
                break;
            case SystemLanguage.Japanese:
                lang = EnumList.LangCode.JAPANESE;
                break;
            case SystemLanguage.Chinese:
                if (ModulePlugin.m_strMarketName == "ChinaMarket")
                {
                    lang = EnumList.LangCode.CHINESE_S;
                }
                else
                {
                    lang = EnumList.LangCode.CHINESE_T;
                }
                break;
        }
        return lang;
    }

    private void UpgradeDataNormal()
    {
        // Moves the JSON forward one version at a time. Each block ends by setting ver to the
        // version the next block tests, so a 101 file runs both blocks and a 110 file runs only
        // the second. Whatever the start, Collections is ensured and Version becomes 112. The file
        // is rewritten only when the version changed: a 111 load saves, a 112 load does not.
        int ver = (int)m_JsonNormal.GetField("Version").n;
        int oldVer = ver;

        //구버전의 옷 변경 준 옷들 세팅이 ItemGroup..Enum처럼 돼어 있다.
        if (ver == 101)
        {
            JSONObject build;
            build = m_JsonNormal.GetField("m_nWearItemIndexs");

            // The list is cloned before Clear so the old positional values can still be read while
            // the same object is refilled by name.
            ArrayList newBuild = (ArrayList)build.list.Clone();
            build.Clear();

            int nItemIndex = 0;
            build.AddField(EnumList.ItemGroup.Onepiece.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.Top.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.Jacket.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.Bottoms.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.Shoes.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.Bag.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);

            // The seventh old entry is looked up in the item table and filed under that item's own
            // group name, not under a fixed group.
            int nAccessoryItemIndex = (int)((JSONObject)newBuild[nItemIndex]).n;
            ItemData itemtmp = new ItemData();
            Main.g_ItemDataTable.LookupData(nAccessoryItemIndex, ref itemtmp);
            build.AddField(itemtmp.Group.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.InnerUp.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.InnerDown.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.Hair.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.Face.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.Body.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.BodyColor.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);
            build.AddField(EnumList.ItemGroup.HairColor.ToString(), (int)((JSONObject)newBuild[nItemIndex++]).n);

            // Adds -1 for any group name not written above, so all 19 names exist before
            // ChangeDataTypeNormal or SaveNormal looks them up.
            for (int i = 0; i < 19; i++)
            {
                EnumList.ItemGroup nItemGroup = (EnumList.ItemGroup)i;
                if (!build.HasField(nItemGroup.ToString()))
                {
                    build.AddField(nItemGroup.ToString(), -1);
                    m_nWearItemIndex[i] = -1;
                }
            }

            if (!m_JsonNormal.HasField("m_nVote"))
            {
                m_JsonNormal.AddField("m_nVote", VOTE_MAX_NUM);
            }
            // The vote hashes are cleared so the next getter reads the upgraded or newly added
            // counts without a check.
            m_strVoteMD5 = null;
            if (!m_JsonNormal.HasField("m_VoteRefillTime"))
            {
                m_JsonNormal.AddField("m_VoteRefillTime", Main.GlobalTime.ToString());
            }
            if (!m_JsonNormal.HasField("m_VoteRejoinTime"))
            {
                m_JsonNormal.AddField("m_VoteRejoinTime", Main.GlobalTime.ToString());
            }

            if (!m_JsonNormal.HasField("m_nVoteGift"))
            {
                m_JsonNormal.AddField("m_nVoteGift", 0);
            }
            m_strVoteGiftMD5 = null;
            if (!m_JsonNormal.HasField("m_VoteRecordAuditionName"))
            {
                m_JsonNormal.AddField("m_VoteRecordAuditionName", string.Empty);
            }
            if (!m_JsonNormal.HasField("m_VoteRecordHubUIDs"))
            {
                m_JsonNormal.AddField("m_VoteRecordHubUIDs", new JSONObject(JSONObject.Type.ARRAY));

                JSONObject recordHubUIDs = m_JsonNormal.GetField("m_VoteRecordHubUIDs");
                for (int i = 0; i < 2; i++)
                {
                    recordHubUIDs.AddField(i.ToString(), string.Empty);
                    VoteRecodeHubUIDs[i] = string.Empty;
                }
            }

            if (!m_JsonNormal.HasField("m_bFirstClickAccesoryTab"))
            {
                m_JsonNormal.AddField("m_bFirstClickAccesoryTab", false);
            }

            // The JSONObject is tested as a value here to guard the add; the next block reads n
            // from the field and needs it present.
            if (!m_JsonNormal.GetField("m_DummyJoin"))
            {
                m_JsonNormal.AddField("m_DummyJoin", 0);
            }

            // An existing nonzero value is kept, and only 0 becomes 101.
            if (m_JsonNormal.GetField("m_DummyJoin").n == 0)
            {
                m_JsonNormal.GetField("m_DummyJoin").n = 101;
            }

            if (!m_JsonNormal.GetField("m_DailySaveServerSyncTime"))
            {
                m_JsonNormal.AddField("m_DailySaveServerSyncTime", DateTime.MinValue.ToString());
            }

            ver = 110;
        }

        // Version 110 data gets a language field when it has none, taking the same default that
        // InitNormal would choose.
        if (ver == 110)
        {
            EnumList.LangCode lang = GetDefaultLanguage();
            if (!m_JsonNormal.GetField("m_LangCode"))
            {
                m_JsonNormal.AddField("m_LangCode", lang.ToString());
            }

            ver = 111;
        }

        // Runs for every version, including files already at 111 or 112, so GetCollectionState can
        // always fetch the array.
        if (!m_JsonNormal.HasField("Collections"))
        {
            m_JsonNormal.AddField("Collections", new JSONObject(JSONObject.Type.ARRAY));
        }

        ver = 112;
        m_JsonNormal.GetField("Version").n = ver;

        // Saving only on change avoids rewriting the normal file on every ordinary load.
        if (oldVer != ver)
        {
            SaveNormal();
        }
    }

    private JSONObject AddCollect(ref JSONObject jsonCollections, int nID)
    {
        // Appends a new entry with the given Index and State UNLOCK, and returns it so the caller
        // can read or change it right away.
        JSONObject jsonCollect = new JSONObject(JSONObject.Type.OBJECT);
        jsonCollect.AddField("Index", nID);
        jsonCollect.AddField("State", (int)EnumList.CollectionState.UNLOCK);
        jsonCollections.Add(jsonCollect);
        return jsonCollect;
    }
    
    private bool FindOrAdd(ref JSONObject jsonCollections, int nID, ref JSONObject jsonCollect)
    {
        // Scans for the first entry whose Index matches and returns false with that entry. If none
        // matches, jsonCollect is still null after the loop, so an entry is added and true is
        // returned. With duplicate Index values, the earliest one wins.
        jsonCollect = null;
        foreach (JSONObject json in jsonCollections.list)
        {
            if (nID == (int)json.GetField("Index").n)
            {
                jsonCollect = json;
                return false;
            }
        }

        if (jsonCollect == null)
        {
            jsonCollect = AddCollect(ref jsonCollections, nID);
            return true;
        }
        return false;
    }
    
    public EnumList.CollectionState GetCollectionState(int nID)
    {
        // Asking about an unknown ID creates its entry and writes the normal file at once, so a
        // plain read can cause a save.
        JSONObject jsonCollections = m_JsonNormal.GetField("Collections");
        JSONObject jsonCollect = null;

        bool blnSave = false;
        blnSave = FindOrAdd(ref jsonCollections, nID, ref jsonCollect);
        if (true == blnSave)
        {
            SaveNormal();
        }

        return (EnumList.CollectionState)(int)jsonCollect.GetField("State").n;
    }

    public void ChangeCollectionState(int nID, EnumList.CollectionState nState)
    {
        // The entry is created if needed and its state is set in memory only. Unlike
        // GetCollectionState, nothing is written until the next SaveNormal.
        JSONObject jsonCollections = m_JsonNormal.GetField("Collections");
        JSONObject jsonCollect = null;

        bool blnSave = false;
        blnSave = FindOrAdd(ref jsonCollections, nID, ref jsonCollect);
        jsonCollect.GetField("State").n = (int)nState;
    }

    public void CheckAllCollections()
    {
        // Makes sure every table collection has an entry. Any entry whose state number is 0 and
        // whose required items are all owned is moved to NEW. The file is saved once at the end if
        // anything was added or changed.
        bool blnSave = false;

        JSONObject jsonCollections = m_JsonNormal.GetField("Collections");
        JSONObject jsonCollect = null;

        foreach (CollectionData collData in Main.g_CollectionDataTable.GetValues())
        {
            int nID = (int)collData.m_nIndex;
            // The OR keeps blnSave true once any entry has been added, so a later match cannot
            // reset it.
            blnSave |= FindOrAdd(ref jsonCollections, nID, ref jsonCollect);
            if (0 == (int)jsonCollect.GetField("State").n && IsCompleteCollection(collData))
            {
                jsonCollect.GetField("State").n = (int)EnumList.CollectionState.NEW;
                blnSave = true;
            }
        }

        if (true == blnSave)
        {
            SaveNormal();
        }
    }

    private bool IsCompleteCollection(CollectionData data)
    {
        // Checks up to four required item IDs, skipping slots that hold 0. For example, {201, 305,
        // 0, 0} is complete when items 201 and 305 are both in Main.MySaveData's item list. An
        // all-zero entry counts as complete.
        for (int i = 0; i < 4; i++)
        {
            if (0 != data.m_nReqItemIDs[i] && false == Main.MySaveData.m_ItemList.IsExist((int)data.m_nReqItemIDs[i]))
            {
                return false;
            }
        }
        return true;
    }

    public bool IsNewCollection()
    {
        // Returns true as soon as any entry has state NEW, and false for an empty list.
        JSONObject jsonCollections = m_JsonNormal.GetField("Collections");
        foreach (JSONObject json in jsonCollections.list)
        {
            if (EnumList.CollectionState.NEW == (EnumList.CollectionState)(int)json.GetField("State").n)
            {
                return true;
            }
        }

        return false;
    }

    public void GetGrade0Items()
    {
        // Loads a separate copy of item_table rather than using Main.g_ItemDataTable. It walks the
        // Girl New_or_Hot items of any style at grade 0 by order index and adds those whose group
        // value is 0 to 11. AddItem adds to what is already owned without clearing the list first.
        ItemDataTable tempItemTable = new ItemDataTable();
        tempItemTable.Load("item_table", true);

        int nGroupCount = 0;
        nGroupCount = tempItemTable.GetItemGroupCountFromStyleType(EnumList.Gender.Girl, EnumList.ItemGroup.New_or_Hot, EnumList.StyleType.Max, 0);
        for (int i = 0; i < nGroupCount; i++)
        {
            int nItemIndex = tempItemTable.GetItemIndexFromOrderIndex(i, EnumList.Gender.Girl, EnumList.ItemGroup.New_or_Hot, EnumList.StyleType.Max, 0);
            ItemData tmp = null;
            tempItemTable.LookupData(nItemIndex, ref tmp);

            if (0 <= (int)tmp.Group &&
                (int)tmp.Group <= 11)
            {
                m_ItemList.AddItem(nItemIndex);
            }
        }
    }

    ////////////////////////// 스케줄에서 관리하는 파일데이터 로드 //////////////////////////
    public void LoadUserXMLData()
    {
        // Loads the cash item table, then fills the friend's NPC data from the club table using
        // DataIndex. The buff methods below read that NPC data.
        Main.g_CashItemTable.Load("Cashitem_table", true);
        Main.g_ClubNPCDataTable.LookupData(Main.MySaveData.m_MyFriendData.DataIndex, ref Main.MySaveData.m_MyFriendData.m_NPCData);
    }

    ////////////////////////// 파일로드 //////////////////////////
    public void Load()
    {
        // Init runs first, so an exception from any loader leaves the defaults, plus whatever
        // earlier loaders had already read. The remaining loaders are skipped. The tutorial setup
        // and the backup popup check run afterwards in every case.
        try
        {
            Init();

            // All eight loaders run only when the normal, item and mission files all exist.
            // Otherwise the whole state stays at its defaults and no file is created here.
            if (CheckFiles())
            {
                LoadNormal();
                LoadStreet();
                LoadItemList();
                LoadMission();
                LoadAbilityJob();
                LoadCareerJob();
                LoadEvent();
                LoadLog();
            }
        }
        catch (System.Exception e)
        {
            //만약 file load fail시? 다 뽀개지니 초기화를 하지 말아주세요
        }

        Main.g_MissionCheck.InitTutorial();

        // A character at level 1 with no experience in that level sets the flag that shows the
        // backup popup.
        if (1 == Main.MySaveData.GetMyLevel() && 0 == Main.MySaveData.GetExpInLevel())
        {
            Main.m_bShowMustBackupPopup = true;
        }
    }
    ////////////////////////// 파일 유무 체크 //////////////////////////
    public static string GetSaveFilePath()
    {
        // Builds the folder from EnumList.GetFilePath plus a trailing slash, inserting
        // m_strDirName when it is set. For example, a directory name of abc gives base/abc/; an
        // empty name gives base/.
        string strPath = string.Empty;
        if (m_strDirName == string.Empty)
        {
            strPath = EnumList.GetFilePath() + "/";
        }
        else
        {
            strPath = EnumList.GetFilePath() + "/" + m_strDirName + "/";
        }
        return strPath;
    }
    /// <summary>
    /// Set by SaveHubUniqueID and GetHubUniqueID, and cleared by DeleteHubUniqueID. Every save and
    /// load path built after a change points at the new folder.
    /// </summary>
    public static string m_strDirName = string.Empty;
    /// <summary>
    /// The archive sits in the base folder. CompressFolder skips it so the zip never includes
    /// itself.
    /// </summary>
    public static string FILE_NAME_HUB_ZIP = "save.zip";
    /// <summary>
    /// Only these three files decide whether Load reads anything. The other loaders create or
    /// default their own files when those are absent.
    /// </summary>
    private bool CheckFiles()
    {
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_NORMAL;
        FileInfo file = new FileInfo(strPath);
        if (null == file || false == file.Exists)
        {
            return false;
        }

        strPath = GetSaveFilePath();
        strPath += FILE_NAME_ITEM;
        file = new FileInfo(strPath);
        if (null == file || false == file.Exists)
        {
            return false;
        }

        strPath = GetSaveFilePath();
        strPath += FILE_NAME_MISSION;
        file = new FileInfo(strPath);
        if (null == file || false == file.Exists)
        {
            return false;
        }

        return true;
    }

    //LANG CODE
    public void LoadLangCode()
    {
        // Language data read here is stored in m_JsonNormal through m_LangCode, so it must run
        // after Init has built that tree.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_LANG_CODE;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null == file || false == file.Exists)
            {
                // Without a file, the current language reported by ModulePlugin is taken and
                // written to a new file straight away.
                m_LangCode = ModulePlugin.GetCurrentLanguage();
                SaveLangCode();
                return;
            }
            
            FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            // The record order is int version, ushort language, uint XML version, bool flag. The
            // version is read only to move past it. Any read error is caught and leaves the values
            // as they were.
            int nVer = br.ReadInt32();
            m_LangCode = (EnumList.LangCode)br.ReadUInt16();
            m_nXMLVersion = br.ReadUInt32();
            m_blnLoadXMLFromFile = br.ReadBoolean();
            br.Close();
            fs.Close();

        }
        catch (System.Exception)
        {

        }
    }

    //NORMAL
    public void LoadNormal()
    {
        // Save파일이 꼬이기 시작한 것은 Normal 버전이 올라간 뒤 새로운 값들이 추가되고 Load할 때 Datatype에 변경된 사항이 기존 Save파일과 맞지 않어 꼬이는 경향이 생김 Normal 값의 변경이 있을 경우 Load()를 재작성 해 주어야 합니다.
        string strPath = GetSaveFilePath() + FILE_NAME_NORMAL;
        // Decrypts the normal file into memory and reads one length-prefixed string. That string
        // is either the old binary marker or the whole JSON document. When the file is absent,
        // defaults are built and written. The date members are then parsed and the data upgraded,
        // in that order.
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null == file || false == file.Exists)
            {
                InitNormal();
                SaveNormal();
                return;
            }


            MemoryStream ms = new MemoryStream();
            // If decryption fails, the state is reset to defaults without saving, so the
            // unreadable file stays on disk until the next SaveNormal.
            bool bDecrypt = EncryptDecrypt.DecryptFile(strPath, ref ms);
            if (false == bDecrypt)
            {
                ms.Close();
                InitNormal();
                return;
            }

            bool bOld = false;
            BinaryReader br = new BinaryReader(ms);
            string strJson = br.ReadString();
            if (KEY_NORMAL != strJson)
            {
                bOld = false;
            }
            else
            {
                bOld = true;
            }


            // 사실 구버전을 쓸 일이 없다 다 뽀개져서... 그냥 진행해!
            if (true == bOld)
            {
                // The old binary path first builds a full default tree so every GetField below
                // finds its field. It then skips the version int and overwrites the fields from
                // the stream.
                InitNormal();
                int nVer = br.ReadInt32();
                ChangeBinToJsonNormal(br);
            }
            else
            {
                m_JsonNormal = new JSONObject(strJson);
            }

            // The dates and mirrors are parsed before the upgrade runs, so these fields must
            // already exist in any stored version.
            ChangeDataTypeNormal();
            UpgradeDataNormal();


            ms.Close();

            // Only the effect volume is applied to audio here; the BGM volume stays in the JSON.
            AudioManager.m_Volume = m_fOptionSoundEffectVolume;
        }
        catch (System.Exception)
        {
        }
    }

    private void ChangeDataTypeNormal()
    {
        // The reverse of SaveNormal's copy: parses the stored date strings and reloads the wear
        // slots by group name, the two vote UIDs and the friend times into their typed members.
        // Any absent or unparsable field throws, and LoadNormal's catch swallows the exception.
        m_EnergyRefillTime = DateTime.Parse(m_JsonNormal.GetField("m_EnergyRefillTime").str);
        VoteRefillTime = DateTime.Parse(m_JsonNormal.GetField("m_VoteRefillTime").str);
        VoteRejoinTime = DateTime.Parse(m_JsonNormal.GetField("m_VoteRejoinTime").str);
        m_DailyRewardRefillTime = DateTime.Parse(m_JsonNormal.GetField("m_DailyRewardRefillTime").str);
        m_dateLastShopWeekCheck = DateTime.Parse(m_JsonNormal.GetField("m_dateLastShopWeekCheck").str);
        m_DailySaveServerSyncTime = DateTime.Parse(m_JsonNormal.GetField("m_DailySaveServerSyncTime").str);

        JSONObject build;
        build = m_JsonNormal.GetField("m_nWearItemIndexs");
        for (int i = 0; i < 19; i++)
        {
            EnumList.ItemGroup nIdx = (EnumList.ItemGroup)i;
            m_nWearItemIndex[i] = (int)build.GetField(nIdx.ToString()).n;
        }

        JSONObject recordHubUIDs = m_JsonNormal.GetField("m_VoteRecordHubUIDs");
        for (int i = 0; i < 2; i++)
        {
            VoteRecodeHubUIDs[i] = recordHubUIDs.GetField(i.ToString()).str;
        }

        JSONObject myFriendData = m_JsonNormal.GetField("m_MyFriendData");
        // The friend object is pointed at the loaded subtree, replacing the one InitNormal had
        // attached.
        m_MyFriendData.MyFriendJson = myFriendData;
        m_MyFriendData.m_MoodLowTime = DateTime.Parse(myFriendData.GetField("m_MoodLowTime").str);
        m_MyFriendData.m_DatingTime = DateTime.Parse(myFriendData.GetField("m_DatingTime").str);
        m_MyFriendData.m_KissTime = DateTime.Parse(myFriendData.GetField("m_KissTime").str);
        m_MyFriendData.m_ChatTime = DateTime.Parse(myFriendData.GetField("m_ChatTime").str);
        m_MyFriendData.m_MoodCheckTime = DateTime.Parse(myFriendData.GetField("m_MoodCheckTime").str);
    }

    private void ChangeBinToJsonNormal(BinaryReader br)
    {
        // Reads the old fixed binary layout into the default tree. Version is set to 101 so
        // UpgradeDataNormal then rebuilds the wear slots and adds the vote fields. The read order
        // below must match the old writer exactly, or every later field shifts.
        m_JsonNormal.GetField("Version").n = 101;

        // Unlike the neighbouring fields, this one goes through the IsGuestID property, which
        // writes to the same JSON field.
        IsGuestID = br.ReadBoolean();
        m_JsonNormal.GetField("m_blnCreatedCharacter").b = br.ReadBoolean();
        m_JsonNormal.GetField("m_nCoin").n = br.ReadUInt32();
        m_JsonNormal.GetField("m_nCash").n = br.ReadUInt32();
        m_JsonNormal.GetField("m_nEnergy").n = br.ReadUInt16();

        m_JsonNormal.GetField("m_nEnergyRefillTimeAdd").n = br.ReadInt32();
        m_JsonNormal.GetField("m_nMoveEnergy").n = br.ReadInt32();
        // Dates were stored as DateTime.ToBinary values. They are converted back, stored as
        // strings, and parsed again into their members.
        m_JsonNormal.GetField("m_EnergyRefillTime").str = DateTime.FromBinary(br.ReadInt64()).ToString();
        EnergyRefillTime = DateTime.Parse(m_JsonNormal.GetField("m_EnergyRefillTime").str);
        m_JsonNormal.GetField("m_DailyRewardRefillTime").str = DateTime.FromBinary(br.ReadInt64()).ToString();
        m_DailyRewardRefillTime = DateTime.Parse(m_JsonNormal.GetField("m_DailyRewardRefillTime").str);

        m_JsonNormal.GetField("m_nDailyRewardCount").n = br.ReadUInt16();
        m_JsonNormal.GetField("m_dateLastShopWeekCheck").str = DateTime.FromBinary(br.ReadInt64()).ToString();
        m_dateLastShopWeekCheck = DateTime.Parse(m_JsonNormal.GetField("m_dateLastShopWeekCheck").str);
        m_JsonNormal.GetField("m_nShopWeekCount").n = br.ReadUInt16();

        m_JsonNormal.GetField("m_nAdditionEarnCoin").n = br.ReadUInt16();

        ArrayList build;
        int nItemIndex;
        // Writes by list position, not by name. Slots 0 to 6 and 12 to 18 are read, while slots 7
        // to 11 are absent from the old layout and keep the -1 from InitNormal.
        build = m_JsonNormal.GetField("m_nWearItemIndexs").list;
        //major
        nItemIndex = 0;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 1;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 2;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 3;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 4;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 5;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 6;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        //minor
        nItemIndex = 12;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 13;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 14;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 15;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 16;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 17;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();
        nItemIndex = 18;
        ((JSONObject)build[nItemIndex]).n = m_nWearItemIndex[nItemIndex] = br.ReadInt32();

        m_JsonNormal.GetField("m_Gender").n = br.ReadUInt16();
        m_JsonNormal.GetField("m_nMaxClosetSize").n = br.ReadUInt16();
        m_JsonNormal.GetField("m_nTotalGetCoin").n = br.ReadUInt32();
        m_JsonNormal.GetField("m_nTotalGetCash").n = br.ReadUInt32();
        m_JsonNormal.GetField("m_nMyEnergyRefillTimeSec").n = br.ReadUInt16();
        m_JsonNormal.GetField("m_nMaxEnergy").n = br.ReadUInt16();
        m_JsonNormal.GetField("m_nExp").n = br.ReadUInt32();
        m_JsonNormal.GetField("m_blnLoadXMLFromFile").b = br.ReadBoolean();
        m_JsonNormal.GetField("m_nItemInnerUpIndex").n = br.ReadInt32();
        m_JsonNormal.GetField("m_nItemInnerDownIndex").n = br.ReadInt32();

        // The low-mood time is absent from the old layout, so it keeps the DateTime.MaxValue that
        // InitNormal set.
        JSONObject myFriendData = m_JsonNormal.GetField("m_MyFriendData");
        myFriendData.GetField("IsEnabled").b = br.ReadBoolean();
        myFriendData.GetField("m_Gender").n = br.ReadUInt16();
        myFriendData.GetField("m_nDataIndex").n = br.ReadUInt32();
        myFriendData.GetField("m_nLookIndex").n = br.ReadUInt32();
        myFriendData.GetField("m_nNameIndex").n = br.ReadUInt32();
        myFriendData.GetField("m_DatingTime").str = DateTime.FromBinary(br.ReadInt64()).ToString();
        m_MyFriendData.m_DatingTime = DateTime.Parse(myFriendData.GetField("m_DatingTime").str);
        myFriendData.GetField("m_KissTime").str = DateTime.FromBinary(br.ReadInt64()).ToString();
        m_MyFriendData.m_KissTime = DateTime.Parse(myFriendData.GetField("m_KissTime").str);
        myFriendData.GetField("m_ChatTime").str = DateTime.FromBinary(br.ReadInt64()).ToString();
        m_MyFriendData.m_ChatTime = DateTime.Parse(myFriendData.GetField("m_ChatTime").str);
        myFriendData.GetField("m_nMoodValue").n = br.ReadUInt16();
        myFriendData.GetField("m_nLovelyValue").n = br.ReadUInt16();
        myFriendData.GetField("m_MoodCheckTime").str = DateTime.FromBinary(br.ReadInt64()).ToString();
        m_MyFriendData.m_MoodCheckTime = DateTime.Parse(myFriendData.GetField("m_MoodCheckTime").str);
        myFriendData.GetField("m_byGetRewardCount").n = br.ReadByte();

        m_JsonNormal.GetField("m_fOptionSoundBGMVolume").n = br.ReadSingle();
        m_JsonNormal.GetField("m_fOptionSoundEffectVolume").n = br.ReadSingle();
        m_JsonNormal.GetField("g_bClickHubLoginPopupYes").b = br.ReadBoolean();
        m_JsonNormal.GetField("g_bClickGoReviewPopupYes").b = br.ReadBoolean();
        m_JsonNormal.GetField("g_bPushNoti").b = br.ReadBoolean();
    }
    //STREET
    private void LoadStreet()
    {
        string strPath = GetSaveFilePath() + FILE_NAME_NORMAL;
    }

    //ItemList
    private void LoadItemList()
    {
        // When the file is absent, the grade 0 starter items are added and saved. A failed
        // decryption, a wrong marker or an exception also adds the starter items, but without
        // saving.
        string strPath = GetSaveFilePath() + FILE_NAME_ITEM;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null == file || false == file.Exists)
            {
                GetGrade0Items();
                SaveItemList();
                return;
            }

            MemoryStream ms = new MemoryStream();
            bool bDecrypt = EncryptDecrypt.DecryptFile(strPath, ref ms);
            if (false == bDecrypt)
            {
                ms.Close();
                GetGrade0Items();
                return;
            }

            BinaryReader br = new BinaryReader(ms);
            string strTmp = br.ReadString();
            if (KEY_ITEM != strTmp)
            {
                ms.Close();
                br.Close();
                GetGrade0Items();
                return;
            }

            // The version is read only to move past it; the layout after it is fixed.
            int nVer = br.ReadInt32();

            // Four sections follow, each a uint count and then that many entries. Owned items and
            // new items are ints; the two expiry maps are int index plus a DateTime.ToBinary long.
            uint nCount = br.ReadUInt32();
            m_ItemList.a_ItemList.Clear();
            for (int i = 0; i < nCount; i++)
            {
                m_ItemList.a_ItemList.Add(br.ReadInt32());
            }

            nCount = br.ReadUInt32();
            m_ItemList.dic_NewItems.Clear();
            for (int i = 0; i < nCount; i++)
            {
                int nIndex = br.ReadInt32();
                // Dictionary.Add throws on a duplicate index. The catch then adds the starter
                // items to whatever had been read up to that point.
                m_ItemList.dic_NewItems.Add(nIndex, true);
            }

            nCount = br.ReadUInt32();
            m_ItemList.dic_ExpireDate.Clear();
            for (int i = 0; i < nCount; i++)
            {
                int nIndex = br.ReadInt32();
                DateTime date = DateTime.FromBinary(br.ReadInt64());
                m_ItemList.dic_ExpireDate.Add(nIndex, date);
            }

            nCount = br.ReadUInt32();
            m_ItemList.dic_ExpireCashItemsDate.Clear();
            for (int i = 0; i < nCount; i++)
            {
                int nIndex = br.ReadInt32();
                DateTime date = DateTime.FromBinary(br.ReadInt64());
                m_ItemList.dic_ExpireCashItemsDate.Add(nIndex, date);
            }

            ms.Close();
        }
        catch (System.Exception e)
        {
            GetGrade0Items();
        }
    }

    //Mission
    private void LoadMission()
    {
        // When the file is absent, the defaults from Init are written. A failed decryption or a
        // wrong marker leaves those defaults without saving. The field order below must match
        // SaveMission exactly.
        string strPath = GetSaveFilePath() + FILE_NAME_MISSION;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null == file || false == file.Exists)
            {
                SaveMission();
                return;
            }

            MemoryStream ms = new MemoryStream();
            bool bDecrypt = EncryptDecrypt.DecryptFile(strPath, ref ms);
            if (false == bDecrypt)
            {
                ms.Close();
                return;
            }

            BinaryReader br = new BinaryReader(ms);
            string strTmp = br.ReadString();
            if (KEY_MISSION != strTmp)
            {
                ms.Close();
                return;
            }

            int nVer = br.ReadInt32();
            // Missions
            uint nCount = br.ReadUInt32();
            m_MissionData.a_ClearedMissionNo.Clear();
            for (int i = 0; i < nCount; i++)
            {
                m_MissionData.a_ClearedMissionNo.Add(br.ReadUInt32());
            }
            m_MissionData.m_nMakeFriendCount = br.ReadUInt16();
            m_MissionData.m_nReceiveGiftCount = br.ReadUInt16();
            m_MissionData.m_nPresentGiftCount = br.ReadUInt16();
            m_MissionData.m_nDateCount = br.ReadUInt16();
            m_MissionData.m_nKissCount = br.ReadUInt16();
            m_MissionData.m_nJoinAudtionCount = br.ReadUInt16();
            m_MissionData.m_nSuccessAudtionCount = br.ReadUInt16();
            m_MissionData.m_nHairChangeCount = br.ReadUInt16();
            m_MissionData.m_nJobMasterCount = br.ReadUInt16();
            m_MissionData.m_nTutorialCount = br.ReadInt16();

            nCount = br.ReadUInt32();
            m_MissionData.a_NewCheckMissionNo.Clear();
            for (int i = 0; i < nCount; i++)
            {
                m_MissionData.a_NewCheckMissionNo.Add(br.ReadUInt32());
            }
            
            nCount = br.ReadUInt32();
            m_MissionData.a_ClearedInstantQuestNo.Clear();
            for (int i = 0; i < nCount; i++)
            {
                m_MissionData.a_ClearedInstantQuestNo.Add(br.ReadInt16());
            }
            m_MissionData.m_nCurrentInstantQuestNo = br.ReadInt16();
            m_MissionData.m_InstantQuestStartDateTime = DateTime.FromBinary(br.ReadInt64());
            m_MissionData.m_nInstantQuestExpPoint = br.ReadUInt32();
            m_MissionData.m_IsStart = br.ReadBoolean();

            // The saved ability job count can differ from the current array size. For example, 25
            // saved counts with 20 slots reads all 25 and keeps the first 20, while 15 saved
            // counts leaves the last 5 slots at 0.
            ushort nMaxCount = br.ReadUInt16();
            for (int i = 0; i < nMaxCount; i++)
            {
                uint nAbilityJobCount = br.ReadUInt32();
                if (i < m_MissionData.m_nAbilityJobCount.Length)
                    m_MissionData.m_nAbilityJobCount[i] = nAbilityJobCount;
            }
            m_MissionData.m_bAbilityJobInstanceComplete = br.ReadBoolean();

            // These two arrays are read using their current lengths, with no count in the file, so
            // the file and the arrays must have the same lengths for the reads to line up.
            for (int i = 0; i < m_MissionData.m_nItemBuyCounts.Length; i++)
                m_MissionData.m_nItemBuyCounts[i] = br.ReadUInt16();

            for (int i = 0; i < m_MissionData.m_nStudioJobDoneCounts.Length; i++)
                m_MissionData.m_nStudioJobDoneCounts[i] = br.ReadUInt16();

            ms.Close();
        }
        catch (System.Exception e)
        {

        }
    }

    //AbilityJob
    private void LoadAbilityJob()
    {
        // Reads four pairs of experience and lock flag, then a slot list. An absent file writes
        // the defaults; a failed decryption or a wrong marker keeps them.
        string strPath = GetSaveFilePath() + FILE_NAME_ABILITYJOB;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null == file || false == file.Exists)
            {
                SaveAbilityJob();
                return;
            }

            MemoryStream ms = new MemoryStream();
            bool bDecrypt = EncryptDecrypt.DecryptFile(strPath, ref ms);
            if (false == bDecrypt)
            {
                ms.Close();
                return;
            }

            BinaryReader br = new BinaryReader(ms);
            string strTmp = br.ReadString();
            if (KEY_ABILITYJOB != strTmp)
            {
                ms.Close();
                return;
            }

            int nVer = br.ReadInt32();

            for (int i = 0; i < 4; i++)
            {
                m_nAbilityExp[i] = br.ReadUInt32();
                m_blnAbilityLevelLock[i] = br.ReadBoolean();
            }

            uint nCount = br.ReadUInt32();
            a_AbilityJobData.Clear();
            for (int i = 0; i < nCount; i++)
            {
                AbilityJobSlotData data = new AbilityJobSlotData();
                data.m_Status = (AbilityEnum.JobSlotStatus)br.ReadInt32();
                data.m_nDoingJobNo = br.ReadUInt32();
                data.m_dateStart = DateTime.FromBinary(br.ReadInt64());
                data.m_dateComplete = DateTime.FromBinary(br.ReadInt64());
                a_AbilityJobData.Add(data);
            }
            // Pads up to four slots. For example, two saved slots gain two default ones, while
            // four or more saved slots add nothing.
            for (int i = (int)nCount; i < 4; i++)
            {
                AbilityJobSlotData data = new AbilityJobSlotData();
                a_AbilityJobData.Add(data);
            }

            ms.Close();
        }
        catch (System.Exception e)
        {

        }
    }

    //CareerJob
    private void LoadCareerJob()
    {
        // Career data does its own file handling; only the path is supplied here.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_CAREERJOB;
        m_CareerSaveData.Load(strPath);
    }

    /// <summary>
    /// Creates the folder if needed and then writes each part in turn. The writers shown here catch
    /// their own exceptions, so one failed file does not stop the rest.
    /// </summary>
    public void SaveAll()
    {
        //if path is not exist Create
        string strPath = GetSaveFilePath();
        if (Directory.Exists(strPath) == false)
        {
            Directory.CreateDirectory(strPath);
        }
        
        SaveNormal();
        SaveStreet();
        SaveItemList();
        SaveMission();
        SaveAbilityJob();
        SaveCareerJob();
        SaveEvent();
        SaveLog();
    }

    //LANG CODE
    public void SaveLangCode()
    {
        // FileMode.Create replaces any existing file. The field order must match what LoadLangCode
        // reads.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_LANG_CODE;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
            }

            FileStream fs = new FileStream(strPath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(SAVEDATA_VER);
            bw.Write((ushort)m_LangCode);
            bw.Write(m_nXMLVersion);
            bw.Write(m_blnLoadXMLFromFile);

            bw.Close();
            fs.Close();
        }
        catch (System.Exception e)
        {

        }
    }

    //NORMAL
    public void SaveNormal()
    {
        // Copies every typed member back into the JSON first: dates as strings, wear slots by
        // group name, vote UIDs and friend times. It then writes the JSON as a single string with
        // no marker, which is what sends LoadNormal down its JSON branch. EncryptFile turns the
        // memory stream into the file.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_NORMAL;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            m_JsonNormal.GetField("m_EnergyRefillTime").str = m_EnergyRefillTime.ToString();
            m_JsonNormal.GetField("m_VoteRefillTime").str = VoteRefillTime.ToString();
            m_JsonNormal.GetField("m_VoteRejoinTime").str = VoteRejoinTime.ToString();
            m_JsonNormal.GetField("m_DailyRewardRefillTime").str = m_DailyRewardRefillTime.ToString();
            m_JsonNormal.GetField("m_dateLastShopWeekCheck").str = m_dateLastShopWeekCheck.ToString();
            m_JsonNormal.GetField("m_DailySaveServerSyncTime").str = m_DailySaveServerSyncTime.ToString();

            JSONObject build;
            build = m_JsonNormal.GetField("m_nWearItemIndexs");
            for (int i = 0; i < 19; i++)
            {
                EnumList.ItemGroup nIdx = (EnumList.ItemGroup)i;
                build.GetField(nIdx.ToString()).n = m_nWearItemIndex[i];
            }

            JSONObject recordHubUIDs = m_JsonNormal.GetField("m_VoteRecordHubUIDs");
            for (int i = 0; i < 2; i++)
            {
                recordHubUIDs.GetField(i.ToString()).str = VoteRecodeHubUIDs[i];
            }

            JSONObject myFriendData = m_JsonNormal.GetField("m_MyFriendData");
            myFriendData.GetField("m_MoodLowTime").str = m_MyFriendData.m_MoodLowTime.ToString();
            myFriendData.GetField("m_DatingTime").str = m_MyFriendData.m_DatingTime.ToString();
            myFriendData.GetField("m_KissTime").str = m_MyFriendData.m_KissTime.ToString();
            myFriendData.GetField("m_ChatTime").str = m_MyFriendData.m_ChatTime.ToString();
            myFriendData.GetField("m_MoodCheckTime").str = m_MyFriendData.m_MoodCheckTime.ToString();

            bw.Write(m_JsonNormal.ToString());
            EncryptDecrypt.EncryptFile(ms, strPath);
        }
        catch (System.Exception e)
        {

        }
    }

    //LOG
    public void SaveLog()
    {
        // Writes the log tree as one string with no marker, the form LoadLog expects.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_LOG;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(m_JsonLog.ToString());
            EncryptDecrypt.EncryptFile(ms, strPath);
        }
        catch (System.Exception e)
        {

        }
    }

    //STREET
    public void SaveStreet()
    {
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_STREET;
    }

    //ItemList
    public void SaveItemList()
    {
        // Writes the marker, the version and four counted sections in the order LoadItemList reads
        // them. Dates go through ToBinary so FromBinary can restore them.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_ITEM;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(KEY_ITEM);
            bw.Write(SAVEDATA_VER);

            // The count comes from m_ItemList.Count, while the entries come from a_ItemList. These
            // must be equal for the reader's loop to stay aligned with the entries that follow.
            bw.Write((uint)m_ItemList.Count);
            foreach (int nItemIndex in m_ItemList.a_ItemList)
            {
                bw.Write(nItemIndex);
            }

            bw.Write((uint)m_ItemList.dic_NewItems.Count);
            foreach (int nIndex in m_ItemList.dic_NewItems.Keys)
            {
                bw.Write(nIndex);
            }

            bw.Write((uint)m_ItemList.dic_ExpireDate.Count);
            foreach (int nIndex in m_ItemList.dic_ExpireDate.Keys)
            {
                bw.Write(nIndex);
                bw.Write(m_ItemList.dic_ExpireDate[nIndex].ToBinary());
            }

            bw.Write((uint)m_ItemList.dic_ExpireCashItemsDate.Count);
            foreach (int nIndex in m_ItemList.dic_ExpireCashItemsDate.Keys)
            {
                bw.Write(nIndex);
                bw.Write(m_ItemList.dic_ExpireCashItemsDate[nIndex].ToBinary());
            }

            EncryptDecrypt.EncryptFile(ms, strPath);
        }
        catch (System.Exception e)
        {
        }
    }

    //Mission
    public void SaveMission()
    {
        // Writes the mission fields in exactly the order LoadMission reads them. The tutorial
        // count is narrowed to short to match ReadInt16.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_MISSION;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(KEY_MISSION);
            bw.Write(SAVEDATA_VER);

            // Missions
            bw.Write((uint)m_MissionData.a_ClearedMissionNo.Count);
            foreach (uint ClearedMissionNo in m_MissionData.a_ClearedMissionNo)
            {
                bw.Write(ClearedMissionNo);
            }

            bw.Write(m_MissionData.m_nMakeFriendCount);
            bw.Write(m_MissionData.m_nReceiveGiftCount);
            bw.Write(m_MissionData.m_nPresentGiftCount);
            bw.Write(m_MissionData.m_nDateCount);
            bw.Write(m_MissionData.m_nKissCount);
            bw.Write(m_MissionData.m_nJoinAudtionCount);
            bw.Write(m_MissionData.m_nSuccessAudtionCount);
            bw.Write(m_MissionData.m_nHairChangeCount);
            bw.Write(m_MissionData.m_nJobMasterCount);
            bw.Write((short)m_MissionData.m_nTutorialCount);

            bw.Write((uint)m_MissionData.a_NewCheckMissionNo.Count);
            foreach (uint NewCheckMissionNo in m_MissionData.a_NewCheckMissionNo)
            {
                bw.Write(NewCheckMissionNo);
            }

            bw.Write((uint)m_MissionData.a_ClearedInstantQuestNo.Count);
            foreach (short ClearedInstantQuestNo in m_MissionData.a_ClearedInstantQuestNo)
            {
                bw.Write(ClearedInstantQuestNo);
            }
            bw.Write(m_MissionData.m_nCurrentInstantQuestNo);
            bw.Write(m_MissionData.m_InstantQuestStartDateTime.ToBinary());
            bw.Write(m_MissionData.m_nInstantQuestExpPoint);
            bw.Write(m_MissionData.m_IsStart);

            // m_nAbilityJobLength is refreshed from the table, but the count written is the actual
            // length of m_nAbilityJobCount. That written count is what LoadMission uses to decide
            // how many values to read.
            m_MissionData.m_nAbilityJobLength = (ushort)Main.g_AbilityJobListTable.Count();
            bw.Write((ushort)m_MissionData.m_nAbilityJobCount.Length);
            foreach (uint AbilityJobCount in m_MissionData.m_nAbilityJobCount)
            {
                bw.Write(AbilityJobCount);
            }
            bw.Write(m_MissionData.m_bAbilityJobInstanceComplete);

            for (int i = 0; i < m_MissionData.m_nItemBuyCounts.Length; i++)
                bw.Write(m_MissionData.m_nItemBuyCounts[i]);

            for (int i = 0; i < m_MissionData.m_nStudioJobDoneCounts.Length; i++)
                bw.Write(m_MissionData.m_nStudioJobDoneCounts[i]);

            EncryptDecrypt.EncryptFile(ms, strPath);
        }
        catch (System.Exception e)
        {

        }
    }

    //AbilityJob
    public void SaveAbilityJob()
    {
        // Writes four pairs of experience and lock flag, then a uint slot count and each slot's
        // status, job number and two ToBinary dates. This is the layout LoadAbilityJob reads.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_ABILITYJOB;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(KEY_ABILITYJOB);
            bw.Write(SAVEDATA_VER);

            for (int i = 0; i < 4; i++)
            {
                bw.Write(m_nAbilityExp[i]);
                bw.Write(m_blnAbilityLevelLock[i]);
            }

            // Ability Job Slot
            bw.Write((uint)a_AbilityJobData.Count);
            foreach (AbilityJobSlotData data in a_AbilityJobData)
            {
                bw.Write((int)data.m_Status);
                bw.Write(data.m_nDoingJobNo);
                bw.Write(data.m_dateStart.ToBinary());
                bw.Write(data.m_dateComplete.ToBinary());
            }
            
            EncryptDecrypt.EncryptFile(ms, strPath);
        }
        catch (System.Exception e)
        {

        }
    }

    //CareerJob
    public void SaveCareerJob()
    {
        // Career data writes its own file; only the path is supplied here.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_CAREERJOB;
        m_CareerSaveData.Save(strPath);
    }

    public void SaveEvent()
    {
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_EVENT;
        m_EventSaveData.Save(strPath);
    }

    //LOG
    public void LoadLog()
    {
        // Parses the whole decrypted string as JSON without checking for a marker. An absent file
        // is written fresh from the current log.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_LOG;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null == file || false == file.Exists)
            {
                SaveLog();
                return;
            }


            MemoryStream ms = new MemoryStream();
            bool bDecrypt = EncryptDecrypt.DecryptFile(strPath, ref ms);
            if (false == bDecrypt)
            {
                ms.Close();
                return;
            }


            BinaryReader br = new BinaryReader(ms);
            string strTmp = br.ReadString();
            m_JsonLog = new JSONObject(strTmp);



            ms.Close();
        }
        catch (System.Exception e)
        {
        }
    }

    public void LoadEvent()
    {
        // Event data reads its own file; only the path is supplied here.
        string strPath = GetSaveFilePath();
        strPath += FILE_NAME_EVENT;
        m_EventSaveData.Load(strPath);
    }
    ////////////////////////////////// 기능 //////////////////////////////////
    public void GetMyItems(EnumList.ItemGroup itemGroup, EnumList.StyleType styleType, ref ArrayList items)
    {
        // Filters owned items by group and inserts each one into items in descending StyleValue
        // order. New_or_Hot keeps only items flagged new, and Accessory keeps groups 6 to 11.
        // Whatever items already holds takes part in the ordering.
        bool bOK = false;
        ItemData item = null;

        foreach (int itemIndex in m_ItemList.a_ItemList)
        {
            Main.g_ItemDataTable.LookupData(itemIndex, ref item);

            // New 체크
            bOK = true;

            // 정렬을 하기위해 정렬할 요소가 되는지 체크를 한다.
            if (true == bOK)
            {
                bOK = false;
                if (EnumList.ItemGroup.New_or_Hot == itemGroup)
                {
                    if (m_ItemList.IsNew(itemIndex))
                    {

                        bOK = true;
                    }
                }
                else if (EnumList.ItemGroup.Accessory == itemGroup)
                {
                    if ((int)item.Group >= 6 &&
                        (int)item.Group <= 11)
                    {
                        bOK = true;
                    }
                }
                else if (itemGroup == item.Group)
                {
                    bOK = true;
                }
            }

            // 그룹별로 내림차순으로 정렬을 해놓는다.
            if (true == bOK)
            {
                int nIndex = 0;
                if (0 == items.Count)
                {
                    items.Add(item);
                }
                else
                {
                    // The loop stops only at a strictly lower StyleValue, so an equal value goes
                    // after the existing ones. For example, inserting 20 into [30, 20, 10] gives
                    // [30, 20, 20, 10].
                    foreach (ItemData orderItem in items)
                    {
                        if (item.StyleValue > orderItem.StyleValue)
                        {
                            break;
                        }
                        nIndex++;
                    }
                    items.Insert(nIndex, item);
                }
            }
        }
    }

    //orderindex -> itemIndex
    public int GetMyItemIndexFromOrderIndex(int index, EnumList.ItemGroup itemGroup, EnumList.StyleType styleType)
    {
        // Counts the matching entries of m_sortList in its sorted order and returns the item index
        // at the given position. New_or_Hot matches every group, and StyleType.Max or DualStyle
        // matches every style. When fewer entries match, it returns 0. SortMyItemList must run
        // first to fill the list.
        int nRet = 0;

        foreach (KeyValuePair<int, ItemData> kvp in m_sortList)
        {
            if (kvp.Value.Group == itemGroup ||
                itemGroup == EnumList.ItemGroup.New_or_Hot)
            {
                if (kvp.Value.StyleType == styleType || kvp.Value.StyleType == EnumList.StyleType.DualStyle || styleType == EnumList.StyleType.Max)
                {
                    if (nRet == index)
                    {
                        return kvp.Key;
                    }
                    nRet++;
                }
            }
        }

        return 0;
    }

    //주인공 탈의
    public int GetMyItemGroupCountFromStyleType(EnumList.ItemGroup itemGroup, EnumList.StyleType styleType = EnumList.StyleType.Max, int grade = -1)
    {
        // A grade of -1 accepts any grade. New_or_Hot counts every owned item that passes the
        // grade and style filters, without checking the new flag. Accessory counts groups 6 to 11.
        int nRet = 0;
        ItemData item = new ItemData();
        foreach (int itemIndex in m_ItemList.a_ItemList)
        {
            Main.g_ItemDataTable.LookupData(itemIndex, ref item);
            if (-1 == grade || item.Grade == grade)
            {
                if (item.StyleType == EnumList.StyleType.DualStyle || item.StyleType == styleType || styleType == EnumList.StyleType.Max)
                {
                    if (EnumList.ItemGroup.Accessory == itemGroup)
                    {
                        if ((int)item.Group >= 6 &&
                            (int)item.Group <= 11)
                        {
                            nRet++;
                        }
                    }
                    else if (EnumList.ItemGroup.New_or_Hot == itemGroup)
                    {
                        nRet++;
                    }
                    else if (item.Group == itemGroup)
                    {
                        nRet++;
                    }
                }
            }
        }
        item = null;
        return nRet;
    }

    //체크
    public bool CheckEnableBuyItem()
    {
        //넣는 순간 옷장이 maxCloset보다 넘어가(옷장이 꽉찬)상태인지 체크해준다
        if (GetMyClosetSize() + 1 <= MaxClosetSize)
        {
            // True while one more item still fits. For example, 54 owned items with a
            // MaxClosetSize of 55 passes, and 55 owned items does not.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rejects items already owned. Items with m_bChangeCostEnable take the coin path using the
    /// changed price, whatever their PayType. Funds are checked before closet space. After spending
    /// and logging, the item is added and the item list saved, so a true result means both files
    /// were written.
    /// </summary>
    public bool BuyItem(int itemIndex)
    {

        if (m_ItemList.IsExist(itemIndex))
        {
            return false;
        }

        ItemData item = new ItemData();
        Main.g_ItemDataTable.LookupData(itemIndex, ref item);
        uint nLevel = GetMyLevel();
        if (true == item.m_bChangeCostEnable || item.PayType == EnumList.PayType.Coin)
        {
            uint lPayCoin = item.PayValue;
            if (true == item.m_bChangeCostEnable)
            {
                lPayCoin = item.m_nPayValueChaged;
            }

            if (Coin < lPayCoin)
            {
                PopupTask.LoadPopup("POPUP_STR_NOTENOUGHCOIN_GOSTAY", lPayCoin.ToString());
                return false;
            }

            if (!CheckEnableBuyItem())
            {
                PopupTask.LoadPopup("POPUP_STR_NOTENOUGHCLOSET_GOSTAY");
                return false;
            }
            // The popup is turned off here because this method already showed its own message for
            // the failure cases above.
            SpendCoin(lPayCoin, false);
            AddGMSLog_BuyItem(MyUtil.LogAction.CoinChange, item);
        }
        else if (item.PayType == EnumList.PayType.Cash)
        {
            if (Cash < item.PayValue)
            {
                PopupTask.LoadPopup("POPUP_STR_NOTENOUGHCASH_GOSTAY", item.PayValue.ToString());
                return false;
            }
            if (!CheckEnableBuyItem())
            {
                PopupTask.LoadPopup("POPUP_STR_NOTENOUGHCLOSET_GOSTAY");
                return false;
            }
            SpendCash(item.PayValue, false);
            AddGMSLog_BuyItem(MyUtil.LogAction.CashChange, item);
        }
        else
        {
            return false;
        }


        m_ItemList.AddItem(itemIndex);

        SaveItemList();

        return true;
    }

    private void AddGMSLog_BuyItem(MyUtil.LogAction nAction, ItemData itemData)
    {
        // The log amount is the negative of the price paid, and now is the balance read after
        // spending. The after value is then now minus that negative amount. For example, a price
        // of 100 leaving 400 coins logs amount -100, before 400 and after 500.
        int nNow = 0;
        int nAfter = 0;
        int nBefore = 0;
        int nAmount = -(int)(itemData.m_bChangeCostEnable ? itemData.m_nPayValueChaged : itemData.PayValue);
        MyUtil.LogActionInfo nActionInfo = MyUtil.LogActionInfo.BuyItem;

        switch (nAction)
        {
            case MyUtil.LogAction.CashChange:
                nNow = (int)Main.MySaveData.Cash;
                break;
            case MyUtil.LogAction.CoinChange:
                nNow = (int)Main.MySaveData.Coin;
                break;
        }
        nBefore = nNow;
        nAfter = nNow - nAmount;
        MyUtil.AddGMSLogAndSave(nAction, nAmount, nAfter, nBefore, nActionInfo, itemData.ID.ToString());
    }

    //옷장 크기
    public int GetMyClosetSize()
    {
        // The closet size is the owned item count, which CheckEnableBuyItem compares with
        // MaxClosetSize.
        return m_ItemList.Count;
    }

    public void SetItemList(int[] indexes)
    {
        // Copies one value per wear slot, so indexes must have at least 19 entries or the loop
        // throws.
        for (int i = 0; i < m_nWearItemIndex.Length; i++)
        {
            m_nWearItemIndex[i] = indexes[i];
        }
    }

    /// <summary>
    /// Builds a dictionary from item index to ItemData, so a duplicate index in a_ItemList makes
    /// Dictionary.Add throw. The pairs are then sorted by StyleValue ascending and reversed, giving
    /// highest first.
    /// </summary>
    public void SortMyItemList()
    {
        ItemData item = new ItemData();

        m_arrayDict.Clear();
        foreach (int itemIndex in m_ItemList.a_ItemList)
        {
            Main.g_ItemDataTable.LookupData(itemIndex, ref item);
            m_arrayDict.Add(itemIndex, item);
        }

        m_sortList.Clear();
        m_sortList.AddRange(m_arrayDict);
        m_sortList.Sort((kvp1, kvp2) => Comparer<UInt32>.Default.Compare(kvp1.Value.StyleValue, kvp2.Value.StyleValue));
        //위에 함수가 낮은 스타일 값에서 높은값 순으로 정렬하기때문에 뒤집어준다
        m_sortList.Reverse();
    }

    //data
    public void ApplyReward(EnumList.RewardType nType, int nValue)
    {
        // Sends each reward type to its own method. Cash and coin save the normal file through
        // their income methods. An item is added and saved only when it is not already owned. A
        // closet size increase stays in memory until the next SaveNormal. Any other type does
        // nothing.
        if (nType == EnumList.RewardType.CASH)
        {
            Main.MySaveData.IncomeCash((uint)nValue);
        }
        else if (nType == EnumList.RewardType.COIN)
        {
            Main.MySaveData.IncomeCoin((uint)nValue);
        }
        else if (nType == EnumList.RewardType.ENERGY)
        {
            Main.MySaveData.IncreaseEnergyWithoutLimit((ushort)nValue);
        }
        else if (nType == EnumList.RewardType.ITEM)
        {
            if (Main.MySaveData.m_ItemList.IsExist(nValue) == false)
            {
                Main.MySaveData.m_ItemList.AddItem(nValue);
                Main.MySaveData.SaveItemList();
            }
        }
        else if (nType == EnumList.RewardType.CLOSET_SIZE)
        {
            Main.MySaveData.IncereaseMaxClosetSize((ushort)nValue);
        }
    }
    /// <summary>
    /// Zero returns 0 straight away with no bonus. Otherwise the flat AdditionEarnCoin and the
    /// friend coin bonus are added. For example, 100 + 5 + 10 credits 115, and 115 is also added to
    /// the lifetime total and returned.
    /// </summary>
    public uint IncomeCoin(uint coin, bool bSave = true)
    {
        if (0 == coin)
        {
            return 0;
        }
        uint lGetCoin = coin + Main.MySaveData.AdditionEarnCoin + GetFriendRewardCoin();
        // This reads Coin through its hash check, so on a mismatch the sum starts from 0. The
        // setter then stores and hashes the new total.
        Coin += lGetCoin;
        m_nTotalGetCoin += lGetCoin;
        
        if (true == bSave)
        {
            SaveNormal();
        }
        Main.GetPointAnim(EnumList.StatusPanelType.Coin);
        return lGetCoin;
    }

    /// <summary>
    /// Unlike coin, cash income gets no bonus. The returned value equals the input.
    /// </summary>
    public uint IncomeCash(uint cash, bool bSave = true)
    {
        if (0 == cash)
        {
            return 0;
        }
        Cash += cash;
        m_nTotalGetCash += cash;

        if (true == bSave)
        {
            SaveNormal();
        }
        Main.GetPointAnim(EnumList.StatusPanelType.Cash);
        return cash;
    }

    /// <summary>
    /// A failed check only shows the popup when asked to, and always returns false without touching
    /// the balance. On success it plays a sound, subtracts with a floor of 0 and writes the normal
    /// file.
    /// </summary>
    public bool SpendCoin(uint coin, bool IsLoadPopup = true)
    {
        if (Coin < coin)
        {
            if (true == IsLoadPopup)
            {
                PopupTask.LoadPopup("POPUP_STR_NOTENOUGHCOIN_GOSTAY", coin.ToString());
            }
            return false;
        }

        AudioManager.Play(EffectIndex.Index.BuyItem);
        Coin = (uint)Math.Max(0, (int)Coin - (int)coin);
        SaveNormal();
        return true;
    }

    /// <summary>
    /// Same flow as SpendCoin, for cash and with the Charge sound.
    /// </summary>
    public bool SpendCash(uint cash, bool IsLoadPopup = true)
    {
        if (Cash < cash)
        {
            if (true == IsLoadPopup)
            {
                PopupTask.LoadPopup("POPUP_STR_NOTENOUGHCASH_GOSTAY", cash.ToString());
            }
            return false;
        }

        AudioManager.Play(EffectIndex.Index.Charge);
        Cash = (uint)Math.Max(0, (int)Cash - (int)cash);
        SaveNormal();
        return true;
    }

    /// <summary>
    /// Levels and percentages come from the experience table using the raw Exp value.
    /// </summary>
    public uint GetMyLevel()
    {
        return Main.g_CharacterExpTable.GetLevel(Exp);
    }

    public float GetMyExpPercent()
    {
        return Main.g_CharacterExpTable.GetExpPercent(Exp);
    }

    public uint GetNextLevelupExp()
    {
        return Main.g_CharacterExpTable.GetNextLevelupExp(GetMyLevel());
    }

    /// <summary>
    /// Used by Load: level 1 with 0 here triggers the backup popup.
    /// </summary>
    public uint GetExpInLevel()
    {
        return Main.g_CharacterExpTable.GetExpInLevel(GetMyLevel(), Exp);
    }

    /// <summary>
    /// Adds experience and compares levels before and after. On a level-up it sets the effect flag
    /// and raises the hub login popup flag on even levels. It also fills energy, rechecks jobs and
    /// shop, and logs the new level. Zero does nothing, not even the point animation.
    /// </summary>
    public void IncreaseExp(uint value)
    {
        if (0 == value)
        {
            return;
        }

        uint lBeforeLevel = GetMyLevel();
        Exp += value;
        //lvup
        if (GetMyLevel() > lBeforeLevel)
        {
            Main.m_bShowLevelUpEffect = true;
            if (0 == GetMyLevel() % 2)
            {
                Main.m_bShowHubLoginPopup = true;
            }
            SetEnergyFull();

            Main.CheckNewJobAndShop();

            SendFlurryEvent_LevelUp(GetMyLevel());

        }

        Main.GetPointAnim(EnumList.StatusPanelType.Exp);
    }

    /// <summary>
    /// Logs a level-up analytics event with the new level as a label, such as 7Lv.
    /// </summary>
    public void SendFlurryEvent_LevelUp(uint nLevel)
    {
        string strCategory = "Game_CharacterLevel";
        string strAction = "Count";
        string strLabel = nLevel.ToString() + "Lv";
        ModulePlugin.g_flurry.logEvent(strCategory, strAction, strLabel);
    }

    // 어빌리티
    public void IncreaseAbilityExp(AbilityEnum.AbilityType abilType, uint value)
    {
        // The before level comes from GetAbilityLevel, which subtracts one for a locked ability,
        // while the after level is the raw table level of the new total. Anything above MAX_LEVEL
        // is left unchanged. At exactly MAX_LEVEL, a computed rise replaces the experience with
        // GetLevelMinExp of the new total instead of adding to it.
        int nBeforeAbilityLevel = GetAbilityLevel(abilType);
        int nAfterAbilityLevel = 0;
        
        if (nBeforeAbilityLevel > Main.g_AbilityExpTable.MAX_LEVEL)
        {
            return;
        }

        nAfterAbilityLevel = Main.g_AbilityExpTable.GetLevel(m_nAbilityExp[(int)abilType] + value);
        
        //lvup
        if (nAfterAbilityLevel > nBeforeAbilityLevel)
        {
            //lvup 처리
            SendFlurryEvent_LevelUpAbility(abilType, nAfterAbilityLevel);
        }

        if (nBeforeAbilityLevel == Main.g_AbilityExpTable.MAX_LEVEL)
        {
            if (nAfterAbilityLevel > nBeforeAbilityLevel)
            {
                m_nAbilityExp[(int)abilType] = Main.g_AbilityExpTable.GetLevelMinExp(m_nAbilityExp[(int)abilType] + value);
            }
            else
            {
                m_nAbilityExp[(int)abilType] += value;
            }
        }
        else
        {
            m_nAbilityExp[(int)abilType] += value;
        }

        // Picks the status panel animation that matches the ability; any other type shows none.
        switch (abilType)
        {
            case AbilityEnum.AbilityType.Acting:
                Main.GetPointAnim(EnumList.StatusPanelType.AbilityActing);
                break;
            case AbilityEnum.AbilityType.Charm:
                Main.GetPointAnim(EnumList.StatusPanelType.AbilityCharm);
                break;
            case AbilityEnum.AbilityType.Strength:
                Main.GetPointAnim(EnumList.StatusPanelType.AbilityStrength);
                break;
            case AbilityEnum.AbilityType.Talk:
                Main.GetPointAnim(EnumList.StatusPanelType.AbilityTalk);
                break;
        }
    }

    public uint GetAbillityNextLevelupExp(AbilityEnum.AbilityType abilType)
    {
        // Uses the lock-adjusted level from GetAbilityLevel, so a locked ability reports the
        // thresholds of the level below its raw one.
        uint nLevel = GetAbilityLevel(abilType);
        return Main.g_AbilityExpTable.GetNextLevelupExp(nLevel);
    }

    public uint GetAbillityExpInLevel(AbilityEnum.AbilityType abilType)
    {
        uint nLevel = GetAbilityLevel(abilType);
        return Main.g_AbilityExpTable.GetExpInLevel(nLevel, m_nAbilityExp[(int)abilType]);
    }

    private void SendFlurryEvent_LevelUpAbility(AbilityEnum.AbilityType nAbilType, int nLevel)
    {
        // Buckets the level into ranges for the label. For example, level 12 becomes 11-15Lv and
        // level 3 becomes under 5Lv.
        string strCategory = "Game_StatusLevel";
        string strAction = nAbilType.ToString(); //"Acting";"Charm";"Strength";"Talk";
        string strLabel = null;

        if(nLevel <= 5)
        {
            strLabel = "under 5Lv"; 
        }
        else if (6 <= nLevel && nLevel <= 10)
        {
            strLabel = "6-10Lv";
        }
        else if (11 <= nLevel && nLevel <= 15)
        {
            strLabel = "11-15Lv";
        }
        else if (16 <= nLevel && nLevel <= 20)
        {
            strLabel = "16-20Lv";
        }
        else if (21 <= nLevel)
        {
            strLabel = "over 21Lv";
        }

        ModulePlugin.g_flurry.logEvent(strCategory, strAction, strLabel);
    }

    public ushort GetAbilityLevel(AbilityEnum.AbilityType abilType)
    {
        // A set lock flag reports one level below the table level for the stored experience.
        ushort nLevel = Main.g_AbilityExpTable.GetLevel(m_nAbilityExp[(int)abilType]);
        if (m_blnAbilityLevelLock[(int)abilType])
        {
            return (ushort)(nLevel - 1);
        }
        return nLevel;
    }

    public float GetAbilityExpPercent(AbilityEnum.AbilityType abilType)
    {
        // Works from raw experience, without the lock adjustment that GetAbilityLevel applies.
        return Main.g_AbilityExpTable.GetExpPercent(m_nAbilityExp[(int)abilType]);
    }
    
    public void IncreaseEnergy(int value)
    {
        // Caps the result at MaxEnergy. For example, 35 + 5 with a maximum of 38 stores 38. The
        // push is then rescheduled for the new value.
        Energy = (ushort)Math.Min(MaxEnergy, Energy + value);

        Main.GetPointAnim(EnumList.StatusPanelType.Energy);

        setEnergyPush();
    }
    public void setEnergyPush()
    {
        // Schedules the full-energy push after the refill seconds times the missing energy, for
        // example 300 × 3 = 900 seconds. It cancels the push when energy is already at or above
        // the maximum.
        if (Main.MySaveData.Energy < Main.MySaveData.MaxEnergy)
        {
            PopupTask.RegistLocalPush("PUSH_ENERGYFULL", string.Empty, string.Empty, (Main.MySaveData.MyEnergyRefillTimeSec * (Main.MySaveData.MaxEnergy - Main.MySaveData.Energy)));
        }
        else
        {
            PopupTask.UnRegistLocalPush("PUSH_ENERGYFULL", string.Empty, string.Empty);
        }
    }

    public void IncreaseEnergyWithoutLimit(int value)
    {
        // Adds with no cap, so energy can go above MaxEnergy. The energy-full push is not
        // rescheduled here.
        Energy += (ushort)value;
        Main.GetPointAnim(EnumList.StatusPanelType.Energy);
    }

    public void DecreaseEnergy(int nValue)
    {
        // Floors the result at 0 before storing, then reschedules the push.
        Energy = (ushort)Math.Max(0, Energy - nValue);
        setEnergyPush();
    }

    public void SetEnergyFull()
    {
        // Acts only below the maximum. It then resets the refill time to now and writes the normal
        // file, so an already full bar triggers no save.
        if (Energy < MaxEnergy)
        {
            Energy = MaxEnergy;
            Main.MySaveData.EnergyRefillTime = Main.GlobalTime;
            SaveNormal();

            Main.GetPointAnim(EnumList.StatusPanelType.Energy);
        }
    }

    public uint GetFriendRewardCoin()
    {
        // Adds up the bonus values from the mood buff and the ideal buff when they target COIN.
        // IncomeCoin adds the result as flat coins.
        uint lPer = 0;
        if (true == IsFriendEnableBuff() && EnumList.RewardType.COIN == m_MyFriendData.m_NPCData.m_BuffRewardType)
        {
            lPer += m_MyFriendData.m_NPCData.m_nBuffRewardValue;
        }
        if (true == IsFriendEnableIdealBuff(EnumList.RewardType.COIN))
        {
            lPer += m_MyFriendData.m_NPCData.m_nBonusBuffRewardValue;
        }
        return lPer;
    }

    public uint GetFriendRewardCloset()
    {
        // Same summing as the coin bonus, for CLOSET_SIZE; MaxClosetSize adds the result to the
        // stored base.
        uint lPer = 0;
        if (true == IsFriendEnableBuff() && EnumList.RewardType.CLOSET_SIZE == m_MyFriendData.m_NPCData.m_BuffRewardType)
        {
            lPer += m_MyFriendData.m_NPCData.m_nBuffRewardValue;
        }
        if (true == IsFriendEnableIdealBuff(EnumList.RewardType.CLOSET_SIZE))
        {
            lPer += m_MyFriendData.m_NPCData.m_nBonusBuffRewardValue;
        }
        return lPer;
    }

    /// <summary>
    /// The mood buff needs an enabled friend and a mood value above 20; a mood of exactly 20 turns
    /// it off.
    /// </summary>
    public bool IsFriendEnableBuff()
    {
        if (false == m_MyFriendData.IsEnabled)
        {
            return false;
        }
        if (m_MyFriendData.m_nMoodValue <= 20) //무드수치가 20이하이면 무드버프 off
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The ideal buff needs an enabled friend and the player's level in the NPC's ideal ability at
    /// or above the required level.
    /// </summary>
    public bool IsFriendEnableIdealBuff()
    {
        if (false == m_MyFriendData.IsEnabled)
        {
            return false;
        }

        if (GetAbilityLevel(m_MyFriendData.m_NPCData.m_IdealAbilityType) < m_MyFriendData.m_NPCData.m_nIdealAbilityLevel)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Also requires the NPC's bonus buff type to equal the requested reward type before checking
    /// the ability level.
    /// </summary>
    public bool IsFriendEnableIdealBuff(EnumList.RewardType rewardType)
    {
        if (false == m_MyFriendData.IsEnabled)
        {
            return false;
        }
        if (rewardType != m_MyFriendData.m_NPCData.m_BonusBuffRewardType)
        {
            return false;
        }

        return IsFriendEnableIdealBuff();
    }
    ///////////////////////////////// HUB UNIQUE ID /////////////////////////////////
    public static string LoadFileKey()
    {
        // The key file sits one folder above EnumList.GetFilePath, because everything from the
        // last slash is removed. For example, /a/b/c gives /a/b/info.dat. An absent file or a read
        // error returns an empty string.
        string strData = string.Empty;

        string strPath = EnumList.GetFilePath();
        strPath = strPath.Remove(strPath.LastIndexOf('/'));
        strPath += "/info.dat";
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null == file || false == file.Exists)
            {
                strData = string.Empty;
                return strData;
            }

            FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            //savedata version
            int nVer = br.ReadInt32();
            strData = br.ReadString();

            br.Close();
            fs.Close();
        }
        catch (System.Exception e)
        {
        }
        return strData;
    }

    /// <summary>
    /// Writes the version and then the key string into the same parent-folder path that LoadFileKey
    /// reads, replacing any existing file.
    /// </summary>
    public static void saveFileKey(string strKey)
    {
        string strPath = EnumList.GetFilePath();
        strPath =strPath.Remove(strPath.LastIndexOf('/'));
        strPath += "/info.dat";
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
            }

            FileStream fs = new FileStream(strPath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            //savedata version
            bw.Write(SAVEDATA_VER);

            bw.Write(strKey);
            bw.Close();
            fs.Close();
        }
        catch (System.Exception e)
        {
        }
    }

    /// <summary>
    /// Writes the ID into hub.bin in the base folder and sets m_strDirName. From then on
    /// GetSaveFilePath points into a subfolder named after the ID.
    /// </summary>
    public void SaveHubUniqueID(string uniqueID)
    {
        string strPath = EnumList.GetFilePath();
        if (Directory.Exists(strPath) == false)
        {
            Directory.CreateDirectory(strPath);
        }
        strPath += "/" + FILE_NAME_HUB_ID;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
            }

            FileStream fs = new FileStream(strPath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            //savedata version
            bw.Write(SAVEDATA_VER);
            //savedata
            bw.Write(uniqueID);
            m_strDirName = uniqueID;

            bw.Close();
            fs.Close();
        }
        catch (System.Exception e)
        {
        }
    }

    /// <summary>
    /// Reads the subfolder name back from hub.bin into m_strDirName. It returns false when the file
    /// is absent or unreadable, leaving the name as it was.
    /// </summary>
    public bool GetHubUniqueID()
    {
        string strPath = EnumList.GetFilePath() + "/" + FILE_NAME_HUB_ID;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null == file || false == file.Exists)
            {
                return false;
            }

            FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            //savedata version
            int nVer = br.ReadInt32();
            //savedata
            m_strDirName = br.ReadString();

            br.Close();
            fs.Close();
            return true;
        }
        catch (System.Exception e)
        {
            return false;
        }
    }

    /// <summary>
    /// Clears m_strDirName in memory when hub.bin exists. The file itself stays, so a later
    /// GetHubUniqueID sets the name again.
    /// </summary>
    public void DeleteHubUniqueID()
    {
        string strPath = EnumList.GetFilePath();
        if (Directory.Exists(strPath) == false)
        {
            Directory.CreateDirectory(strPath);
        }
        strPath += "/" + FILE_NAME_HUB_ID;
        try
        {
            FileInfo file = new FileInfo(strPath);
            if (null != file && true == file.Exists)
            {
                m_strDirName = string.Empty;
            }
        }
        catch (System.Exception e)
        {
        }
    }
    
    /// <summary>
    /// Deletes every file under the base folder, subfolders included. If any file was found, it
    /// then removes the folder itself. The key file in the parent folder is outside this tree and
    /// stays. Errors are caught and ignored.
    /// </summary>
    public static void DeleteSaveFile()
    {
        try
        {
            string strPath = EnumList.GetFilePath();
            string[] files = Directory.GetFiles(strPath, "*.*", System.IO.SearchOption.AllDirectories);
            foreach (string file in files)
            {
                if (true == File.Exists(file))
                {
                    File.Delete(file);
                }
            }

            if (0 < files.Length)
            {
                Directory.Delete(strPath, true);
            }
        }
        catch (System.Exception e)
        {
        }
    }

    ///////////////////////////////// COMPRESS /////////////////////////////////
    //code from https://github.com/icsharpcode/SharpZipLib/wiki/Zip-Samples

    //compress hub uid save folder to zip file
    private static void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset, string strOutFilePath)
    {
        // Adds every file under the folder, subfolders included, to the zip, skipping the output
        // archive. Entry names are reduced to bare file names, so files from the per-ID subfolder
        // sit alongside top-level files in the archive.
        string[] files = System.IO.Directory.GetFiles(path, "*.*", System.IO.SearchOption.AllDirectories);

        foreach (string filename in files)
        {
            //"save.zip" ignore
            if (filename == strOutFilePath)
            {
                continue;
            }

            FileInfo fileInfo = new FileInfo(filename);
            string entryName = filename.Substring(folderOffset);
            entryName = Path.GetFileName(entryName);
            ZipEntry newEntry = new ZipEntry(entryName);
            newEntry.DateTime = fileInfo.LastWriteTime;

            newEntry.Size = fileInfo.Length;

            zipStream.PutNextEntry(newEntry);
            byte[] buffer = new byte[4096];
            using (FileStream streamReader = File.OpenRead(filename))
            {
                StreamUtils.Copy(streamReader, zipStream, buffer);
            }
            zipStream.CloseEntry();
        }
    }

    /// <summary>
    /// Extracts the archive in the base folder into that same folder. Because entry names are flat,
    /// the files land directly in the base folder.
    /// </summary>
    public static void UncompressSaveFiles()
    {
        string strOutFolderPath = EnumList.GetFilePath();
        string strArchiveFileName = strOutFolderPath + "/" + FILE_NAME_HUB_ZIP;
        ExtractZipFile(strArchiveFileName, null, strOutFolderPath);
    }

    /// <summary>
    /// Deletes any earlier archive first, then zips the whole base folder at compression level 3
    /// without a password.
    /// </summary>
    public static void CompressSaveFiles()
    {
        string strFolderName = EnumList.GetFilePath();

        string strOutFilePath = strFolderName + "/" + FILE_NAME_HUB_ZIP;
        if (File.Exists(strOutFilePath))
        {
            File.Delete(strOutFilePath);
        }
        
        FileStream fileStreamOut = File.Create(strOutFilePath);
        ZipOutputStream zipStream = new ZipOutputStream(fileStreamOut);

        zipStream.SetLevel(3); //0-9, 9 being the highest compression
        zipStream.Password = null;
        
        CompressFolder(strFolderName, zipStream, 0, strOutFilePath);

        // Setting IsStreamOwner before Close makes closing the zip stream also close the
        // underlying file stream.
        zipStream.IsStreamOwner = true;
        zipStream.Close();
    }

    /// <summary>
    /// Opens the archive and writes each file entry under its bare file name into outFolder,
    /// skipping directory entries. A password is applied only when one is given. The finally block
    /// closes the archive even when extraction throws.
    /// </summary>
    public static void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
    {
        ZipFile zf = null;

        try
        {
            FileStream fs = File.OpenRead(archiveFilenameIn);
            zf = new ZipFile(fs);
            if (!String.IsNullOrEmpty(password))
            {
                zf.Password = password;
            }

            foreach (ZipEntry zipEntry in zf)
            {
                if (!zipEntry.IsFile)
                {
                    continue;
                }

                String entryFileName = zipEntry.Name;
                entryFileName = Path.GetFileName(entryFileName);

                byte[] buffer = new byte[4096]; // 4K is optimum
                Stream zipStream = zf.GetInputStream(zipEntry);

                String fullZipToPath = Path.Combine(outFolder, entryFileName);
                string directoryName = Path.GetDirectoryName(fullZipToPath);
                // Path.Combine with a bare name puts every file directly into outFolder, so this
                // normally just ensures that folder exists.
                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(directoryName);
                }

                // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                // of the file, but does not waste memory.
                // The "using" will close the stream even if an exception occurs.
                using (FileStream streamWriter = File.Create(fullZipToPath))
                {
                    StreamUtils.Copy(zipStream, streamWriter, buffer);
                }
            }
        } finally
        {
            if (zf != null)
            {
                zf.IsStreamOwner = true;
                zf.Close();
            }
        }
    }
}
