using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;

// Functions shared by the scenes: data files, the GMS log sent to the server, save-file strings, objects.
public class MyUtil
{
	public enum LogAction
	{
		NULL,
		CashChange,
		CoinChange,
		ItemChange,
		EnergyChange,
		HeartChange,
		AuditionPassChange,
	}

	public enum LogActionInfo
	{
		NULL,
		Hacking,
		BuyItem,
		BuyShopItem,
		BuyBodyColor,
		BuyBodyHair,
		BuyBodyHairColor,
		BuyBodyface,
		BuyDrink,
		BuyDate,
		BuyGift,
		Kiss,
		RecoverMoodDlg,
		GetFriendGift,
		SelfDevStart,
		SelfDevDone,
		ServerGift,
		ServerRefund,
	}

	// folder of the data files extracted from a patch (see Main.DeleteExtractXMLFiles)
	public const string EXTRACT_XML_FOLDER = "/tmp/temp/";

	// the text of the XML data file <strFileName>: a TextAsset of Resources, or the extracted file
	public static string LoadXMLFile(string strFileName, bool fromResouces)
	{
		if (fromResouces)
		{
			TextAsset textAsset = Resources.Load(strFileName) as TextAsset;
			if (null == textAsset)
			{
				Debug.Log("LoadXMLFile : no data file " + strFileName);
				return string.Empty;
			}

			return textAsset.text;
		}

		string strPath = EnumList.GetFilePath() + EXTRACT_XML_FOLDER + strFileName + ".xml";
		if (false == File.Exists(strPath))
		{
			Debug.Log("LoadXMLFile : no data file " + strPath);
			return string.Empty;
		}

		return File.ReadAllText(strPath);
	}

	// GMS log: one entry per change of cash, coin, item, energy, heart or audition pass,
	// sent with connect.php (NetworkMain.AddGMSLog) and cleared once the server has it
	public static void AddGMSLogAndSave(LogAction nAction, int nChangeValue, int nBeforeValue, int nAfterValue, LogActionInfo nActionInfo, string strSubInfo = "")
	{
		JSONObject jsonLog = Main.MySaveData.m_JsonLog.GetField("logInfo");

		JSONObject logData = new JSONObject(JSONObject.Type.OBJECT);
		logData.AddField("action", nAction.ToString());
		logData.AddField("actionInfo", nActionInfo.ToString());
		logData.AddField("change", nChangeValue);
		logData.AddField("before", nBeforeValue);
		logData.AddField("after", nAfterValue);
		logData.AddField("subInfo", strSubInfo);
		logData.AddField("time", Main.GlobalTime.ToString("yyyy-MM-dd HH:mm:ss"));
		jsonLog.Add(logData);

		Main.MySaveData.SaveLog();
	}

	public static void RemoveAllLogAndSave()
	{
		Main.MySaveData.m_JsonLog.GetField("logInfo").list.Clear();

		Main.MySaveData.SaveLog();
	}

	// save file <-> the string sent to the server (upload / download)
	public static string BinaryFileToString(FileStream file, long nLength)
	{
		byte[] bData = new byte[nLength];
		int nRead = 0;
		while (nRead < nLength)
		{
			int n = file.Read(bData, nRead, (int)(nLength - nRead));
			if (n <= 0)
			{
				break;
			}
			nRead += n;
		}

		return Convert.ToBase64String(bData, 0, nRead);
	}

	public static byte[] StringToByte(string strData)
	{
		return Convert.FromBase64String(strData);
	}

	// a colour code of a server text (#RRGGBB, also written <#RRGGBB>, {#RRGGBB} or (#RRGGBB)) -> SpriteText's [#RRGGBB]
	public static string AdjustHexIncludeString(string strText)
	{
		if (null == strText)
		{
			return string.Empty;
		}

		return Regex.Replace(strText, @"[<{(\[]?#([0-9A-Fa-f]{6})[>})\]]?", m => "[#" + m.Groups[1].Value.ToUpper() + "]");
	}

	// a copy of the prefab, or null when there is none
	public static GameObject CreateGameObject(UnityEngine.Object prefab)
	{
		if (null == prefab)
		{
			return null;
		}

		return UnityEngine.Object.Instantiate(prefab) as GameObject;
	}

	public static void DeleteObject(GameObject obj)
	{
		if (null != obj)
		{
			UnityEngine.Object.Destroy(obj);
		}
	}

	// where a prefab's copy sits under its new parent: the prefab's own local position
	public static Vector3 GetObjectPosition(GameObject obj)
	{
		return obj.transform.localPosition;
	}
}
