// Stands in for the DRATADEX hub SDK (sign-in, guest play, dashboard, player info, cloud game data); the hub keeps its accounts and saves in a folder under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TNetSdk;
using UnityEngine;

public static class DRATADEXHubAndroid
{
	public class DRATADEXHub
	{
		public const string RET_RESULT = "result";
		public const string RET_RESULT_SUCCESS = "success";
		public const string RET_MESSAGE = "message";
		public const string RET_MESSAGE_EVENT_DASHBOARD_LOGIN = "event_dashboard_login";
		public const string RET_MESSAGE_EVENT_JOIN_AS_GUEST = "event_join_as_guest";
		public const string RET_MESSAGE_EVENT_DASHBOARD_LOGOUT = "event_dashboard_logout";
		public const string RET_USER_INFO_UID = "uid";
		public const string RET_USER_INFO_NICK_NAME = "nickname";
		public const string RET_GAMEDATA_CHECK = "gamedata_check";
		public const string RET_GAMEDATA_CHECK_EXIST = "exist";
		public const string PROPERTY_UDID = "udid";
		public const string PROPERTY_SESSION_KEY = "session_key";

		const string RET_RESULT_FAIL = "fail";
		const string RET_GAMEDATA_CHECK_NONE = "none";

		// The account the player signs in with on the dashboard: the setting TOPTALENT_HUB_USER.
		const string ACCOUNT_SETTING = "TOPTALENT_HUB_USER";
		const string DEFAULT_ACCOUNT = "Player";
		const string FOLDER = "DRATADEXHub";
		const string DEVICE_FILE = "device.json";
		const string GAMEDATA_FOLDER = "gamedata";
		const int FIRST_UID = 10000001;
		const int PAGE_LOGIN = 0;
		const int PAGE_MORE_GAMES = 2;

		// The signed-in player of this run, in the data folder it signed in for.
		sealed class SignIn
		{
			public string Folder;
			public string Uid;
			public string NickName;
			public bool Guest;
			public string Key;
		}

		// What the hub remembers on this device and, standing in for its server, of its accounts.
		sealed class Device
		{
			public string Udid;
			public int NextUid = FIRST_UID;
			public Dictionary<string, string> Accounts = new Dictionary<string, string>();
			public string GuestUid = string.Empty;
			public string LoginUid = string.Empty;
			public string LoginNickName = string.Empty;
			public bool LoginGuest;
		}

		static string s_strEventObject;
		static string s_strEventMethod;
		static SignIn s_SignIn;
		static byte[] s_Downloaded;

		// The SDK starts: the device gets its hub id on first use.
		public DRATADEXHub()
		{
			LoadDevice();
		}

		public static void SetEventCallbackFunction(GameObject obj, string method)
		{
			s_strEventObject = obj.name;
			s_strEventMethod = method;
		}

		public static void UnsetEventCallbackFunction()
		{
			s_strEventObject = null;
			s_strEventMethod = null;
		}

		// Signs in again with the account this device last signed in with.
		public static void AutoLogin(GameObject obj, string method)
		{
			Device device = LoadDevice();
			if (device.LoginUid.Length == 0 || device.LoginGuest)
			{
				Answer(obj, method, Fail("no saved sign-in on this device"));
				return;
			}
			SignInAs(device, device.LoginUid, device.LoginNickName, false);
			Answer(obj, method, Success());
		}

		// Plays as this device's guest account, made on first use.
		public static void GuestLogin(GameObject obj, string method)
		{
			Device device = LoadDevice();
			if (device.GuestUid.Length == 0)
				device.GuestUid = NewUid(device);
			SignInAs(device, device.GuestUid, "Guest" + device.GuestUid.Substring(device.GuestUid.Length - 4), true);
			Answer(obj, method, Success());
		}

		public static void Logout(GameObject obj, string method)
		{
			if (CurrentSignIn() == null)
			{
				Answer(obj, method, Fail("not signed in"));
				return;
			}
			Device device = LoadDevice();
			device.LoginUid = string.Empty;
			device.LoginNickName = string.Empty;
			device.LoginGuest = false;
			SaveDevice(device);
			s_SignIn = null;
			s_Downloaded = null;
			Answer(obj, method, Success());
		}

		public static void GetPlayerInfo(GameObject obj, string method)
		{
			SignIn signIn = CurrentSignIn();
			if (signIn == null)
			{
				Answer(obj, method, Fail("not signed in"));
				return;
			}
			JSONObject json = Success();
			json.AddField(RET_USER_INFO_UID, signIn.Uid);
			json.AddField(RET_USER_INFO_NICK_NAME, signIn.NickName);
			Answer(obj, method, json);
		}

		// The device's hub id, and the key of the current sign-in (empty when signed out).
		public static string GetProperty(string key)
		{
			switch (key)
			{
			case PROPERTY_UDID:
				return LoadDevice().Udid;
			case PROPERTY_SESSION_KEY:
				SignIn signIn = CurrentSignIn();
				return signIn == null ? string.Empty : signIn.Key;
			}
			return string.Empty;
		}

		public static void DashboardOpen()
		{
			OpenDashboardPage(PAGE_LOGIN);
		}

		// The dashboard: signed out or playing as a guest, the player signs in there with the account of the setting and the hub reports the sign-in to the event callback.
		internal static bool OpenDashboardPage(int page)
		{
			if (page == PAGE_MORE_GAMES)
			{
				Debug.Log("[Hub] dashboard shows the maker's other games");
				return true;
			}
			if (page != PAGE_LOGIN)
				return false;

			SignIn signIn = CurrentSignIn();
			if (signIn != null && !signIn.Guest)
			{
				Debug.Log("[Hub] dashboard: signed in as " + signIn.NickName + " (" + signIn.Uid + ")");
				return true;
			}

			string nickName = Environment.GetEnvironmentVariable(ACCOUNT_SETTING);
			if (string.IsNullOrEmpty(nickName))
				nickName = DEFAULT_ACCOUNT;
			Device device = LoadDevice();
			string uid;
			if (!device.Accounts.TryGetValue(nickName, out uid))
			{
				uid = NewUid(device);
				device.Accounts[nickName] = uid;
			}
			SignInAs(device, uid, nickName, false);
			Debug.Log("[Hub] dashboard: " + nickName + " (" + uid + ") signs in");

			if (s_strEventObject != null)
			{
				JSONObject json = Success();
				json.GetField(RET_MESSAGE).str = RET_MESSAGE_EVENT_DASHBOARD_LOGIN;
				NativeMessageQueue.Send(s_strEventObject, s_strEventMethod, json.ToString());
			}
			return true;
		}

		public static void GameDataCheck(GameObject obj, string method)
		{
			SignIn signIn = CurrentSignIn();
			if (signIn == null)
			{
				Answer(obj, method, Fail("not signed in"));
				return;
			}
			JSONObject json = Success();
			json.AddField(RET_GAMEDATA_CHECK, File.Exists(GameDataPath(signIn)) ? RET_GAMEDATA_CHECK_EXIST : RET_GAMEDATA_CHECK_NONE);
			Answer(obj, method, json);
		}

		public static void GameDataUpload(GameObject obj, string method, bool overwrite, byte[] data)
		{
			SignIn signIn = CurrentSignIn();
			if (signIn == null)
			{
				Answer(obj, method, Fail("not signed in"));
				return;
			}
			if (data == null || data.Length == 0)
			{
				Answer(obj, method, Fail("no game data given"));
				return;
			}
			string path = GameDataPath(signIn);
			if (!overwrite && File.Exists(path))
			{
				Answer(obj, method, Fail("game data already stored"));
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
			Answer(obj, method, Success());
		}

		public static void GameDataDownload(GameObject obj, string method)
		{
			SignIn signIn = CurrentSignIn();
			if (signIn == null)
			{
				Answer(obj, method, Fail("not signed in"));
				return;
			}
			string path = GameDataPath(signIn);
			if (!File.Exists(path))
			{
				Answer(obj, method, Fail("no game data stored"));
				return;
			}
			s_Downloaded = File.ReadAllBytes(path);
			Answer(obj, method, Success());
		}

		public static byte[] GameDataGetDonwloadedData()
		{
			return s_Downloaded;
		}

		// The game has written the downloaded data: the hub lets it go.
		public static void GameDataDownloadComplete(GameObject obj, string method)
		{
			if (s_Downloaded == null)
			{
				Answer(obj, method, Fail("nothing downloaded"));
				return;
			}
			s_Downloaded = null;
			Answer(obj, method, Success());
		}

		static JSONObject Success()
		{
			JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
			json.AddField(RET_RESULT, RET_RESULT_SUCCESS);
			json.AddField(RET_MESSAGE, string.Empty);
			return json;
		}

		static JSONObject Fail(string message)
		{
			JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
			json.AddField(RET_RESULT, RET_RESULT_FAIL);
			json.AddField(RET_MESSAGE, message);
			return json;
		}

		static void Answer(GameObject obj, string method, JSONObject json)
		{
			NativeMessageQueue.Send(obj.name, method, json.ToString());
		}

		static string HubFolder()
		{
			return Path.Combine(Application.persistentDataPath, FOLDER);
		}

		static string GameDataPath(SignIn signIn)
		{
			return Path.Combine(HubFolder(), GAMEDATA_FOLDER, signIn.Uid + ".dat");
		}

		// A sign-in lasts for this run and only for the data folder it was made in.
		static SignIn CurrentSignIn()
		{
			if (s_SignIn != null && s_SignIn.Folder != HubFolder())
				s_SignIn = null;
			return s_SignIn;
		}

		static void SignInAs(Device device, string uid, string nickName, bool guest)
		{
			device.LoginUid = uid;
			device.LoginNickName = nickName;
			device.LoginGuest = guest;
			SaveDevice(device);
			s_SignIn = new SignIn { Folder = HubFolder(), Uid = uid, NickName = nickName, Guest = guest, Key = Guid.NewGuid().ToString("N") };
			s_Downloaded = null;
		}

		static string NewUid(Device device)
		{
			string uid = device.NextUid.ToString(CultureInfo.InvariantCulture);
			device.NextUid++;
			return uid;
		}

		static Device LoadDevice()
		{
			Device device = new Device();
			string path = Path.Combine(HubFolder(), DEVICE_FILE);
			JSONObject json = File.Exists(path) ? new JSONObject(File.ReadAllText(path)) : new JSONObject();
			if (json.type == JSONObject.Type.OBJECT && json.HasField("udid"))
			{
				device.Udid = json.GetField("udid").str;
				device.NextUid = (int)json.GetField("nextUid").n;
				JSONObject accounts = json.GetField("accounts");
				for (int i = 0; i < accounts.list.Count; i++)
					device.Accounts[(string)accounts.keys[i]] = ((JSONObject)accounts.list[i]).str;
				device.GuestUid = json.GetField("guestUid").str;
				device.LoginUid = json.GetField("loginUid").str;
				device.LoginNickName = json.GetField("loginNickName").str;
				device.LoginGuest = json.GetField("loginGuest").b;
				return device;
			}
			device.Udid = Guid.NewGuid().ToString("N");
			SaveDevice(device);
			return device;
		}

		static void SaveDevice(Device device)
		{
			JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
			json.AddField("udid", device.Udid);
			json.AddField("nextUid", device.NextUid);
			JSONObject accounts = new JSONObject(JSONObject.Type.OBJECT);
			foreach (KeyValuePair<string, string> account in device.Accounts)
				accounts.AddField(account.Key, account.Value);
			json.AddField("accounts", accounts);
			json.AddField("guestUid", device.GuestUid);
			json.AddField("loginUid", device.LoginUid);
			json.AddField("loginNickName", device.LoginNickName);
			json.AddField("loginGuest", device.LoginGuest);
			Directory.CreateDirectory(HubFolder());
			File.WriteAllText(Path.Combine(HubFolder(), DEVICE_FILE), json.ToString());
		}
	}
}
