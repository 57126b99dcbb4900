// Stands in for the game's Android activity class: the build's settings (market, ids, the DRM flag), the device's MAC address, the progress spinner, the browser and local pushes.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;

namespace UnityEngine
{
	internal sealed class JavaActivity : JavaClass
	{
		public const string NAME = "com.galrarex.TT.TopTalentActivity";
		public const string PACKAGE = "com.galrarex.TT";
		public static readonly JavaActivity Instance = new JavaActivity();
		public static readonly ActivityObject Current = new ActivityObject();
		static readonly PushManager s_Push = new PushManager();

		// The store this build is for: the setting TOPTALENT_MARKET.
		const string MARKET_SETTING = "TOPTALENT_MARKET";
		const string DEFAULT_MARKET = "GlobalMarket";
		static readonly string[] MARKETS = { "GlobalMarket", "TStore", "UPlusMarket", "OllehMarket", "ChinaMarket", "AppleStore" };

		static bool s_bProgressIndicator;
		static string s_strMarketWarned;

		JavaActivity() : base(NAME) { }

		public static string MarketName
		{
			get
			{
				string market = Environment.GetEnvironmentVariable(MARKET_SETTING);
				if (string.IsNullOrEmpty(market))
					return DEFAULT_MARKET;
				if (Array.IndexOf(MARKETS, market) < 0)
				{
					if (s_strMarketWarned != market)
					{
						Debug.Log(MARKET_SETTING + "=" + market + " is no known store (" + string.Join(", ", MARKETS) + "); " + DEFAULT_MARKET + " is used");
						s_strMarketWarned = market;
					}
					return DEFAULT_MARKET;
				}
				return market;
			}
		}

		// The app's id in the store it is sold in.
		static string MarketId(string market)
		{
			switch (market)
			{
			case "TStore": return "0000301234";
			case "UPlusMarket": return "Q06010151234";
			case "OllehMarket": return "51200012345";
			case "ChinaMarket": return "1000012345";
			case "AppleStore": return "612345678";
			}
			return PACKAGE;
		}

		public override object GetStatic(string field)
		{
			switch (field)
			{
			case "GAMEINDEX": return "10035";
			case "MARKET_NAME": return MarketName;
			case "MARKET_ID": return MarketId(MarketName);
			// The store's licence check never passes here, and nothing can make it pass.
			case "m_bDRM_OK": return false;
			case "m_bTEST_MODE": return false;
			case "FLURRY_ID": return "TT_FLURRY_API_KEY";
			case "MOPUB_ID_320_50": return "TT_MOPUB_BANNER_320x50";
			case "MOPUB_ID_728_90": return "TT_MOPUB_BANNER_728x90";
			case "TAPJOY_APP_ID": return "TT_TAPJOY_APP_ID";
			case "TAPJOY_SECRET_KEY": return "TT_TAPJOY_SECRET_KEY";
			case "TAPJOY_ACTION_ID": return "TT_TAPJOY_CPA_ACTION";
			case "CHARTBOOST_APP_ID": return "TT_CHARTBOOST_APP_ID";
			case "CHARTBOOST_APP_SIGNATURE": return "TT_CHARTBOOST_APP_SIGNATURE";
			case "m_activity": return Current;
			case "m_c2dm": return s_Push;
			}
			return base.GetStatic(field);
		}

		public override object CallStatic(string method, object[] args)
		{
			switch (method + "/" + args.Length)
			{
			case "ShowProgressIndicator/1":
				bool show = (int)args[0] != 0;
				if (show != s_bProgressIndicator)
					Debug.Log("[Android] progress indicator " + (show ? "shown" : "hidden"));
				s_bProgressIndicator = show;
				return null;
			case "OpenWebBrowser/1":
				OpenBrowser((string)args[0]);
				return null;
			case "OpenURLwithWebBrowser/0":
				OpenBrowser(StorePageUrl(MarketName));
				return null;
			case "DoTnkAction/0":
				Current.ReportTnkAction();
				return null;
			}
			return base.CallStatic(method, args);
		}

		// The app's page in its store, where the player can review it.
		static string StorePageUrl(string market)
		{
			switch (market)
			{
			case "TStore": return "tstore://PRODUCT_VIEW/" + MarketId(market) + "/0";
			case "UPlusMarket": return "ozstore://STORE/PID=" + MarketId(market);
			case "OllehMarket": return "cheshirecat://detail/" + MarketId(market);
			case "AppleStore": return "itms-apps://itunes.apple.com/app/id" + MarketId(market);
			}
			return "market://details?id=" + PACKAGE;
		}

		static void OpenBrowser(string url)
		{
			Debug.Log("[Android] browser opens " + url);
		}

		// The running activity: the device's Wi-Fi MAC address, and the TNK ad network's action reports.
		internal sealed class ActivityObject : JavaObject
		{
			static string s_strMacAddress;
			int m_nTnkActionsWaiting;

			public override JavaClass Class { get { return Instance; } }

			public override object Call(string method, object[] args)
			{
				if (method == "GetMACAddress" && args.Length == 2)
					return GetMACAddress((int)args[0], (int)args[1]);
				return base.Call(method, args);
			}

			// Tries `tries` times, `waitMs` apart, to read the hardware address; a device that shows none answers 02:00:00:00:00:00, as Android does since 6.0.
			static string GetMACAddress(int tries, int waitMs)
			{
				if (s_strMacAddress != null)
					return s_strMacAddress;
				for (int i = 0; i < tries && s_strMacAddress == null; i++)
				{
					if (i > 0)
						Thread.Sleep(waitMs);
					s_strMacAddress = ReadMacAddress();
				}
				if (s_strMacAddress == null)
					s_strMacAddress = "02:00:00:00:00:00";
				return s_strMacAddress;
			}

			static string ReadMacAddress()
			{
				string found = null;
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
						continue;
					byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
					if (mac.Length != 6 || Array.TrueForAll(mac, x => x == 0))
						continue;
					string text = BitConverter.ToString(mac).Replace('-', ':').ToLowerInvariant();
					if (ni.OperationalStatus == OperationalStatus.Up)
						return text;
					if (found == null)
						found = text;
				}
				return found;
			}

			// The TNK SDK keeps each action until its server takes it; no TNK server is reachable here.
			public void ReportTnkAction()
			{
				m_nTnkActionsWaiting++;
				Debug.Log("[Android] TNK action kept for sending (" + m_nTnkActionsWaiting + " waiting)");
			}
		}

		// The push manager: local notifications the system shows after a delay, on while pushes are enabled.
		internal sealed class PushManager : JavaObject
		{
			const int PUSH_ON = 3;

			readonly Dictionary<int, DateTime> m_Pushes = new Dictionary<int, DateTime>();
			bool m_bEnabled = true;

			public override JavaClass Class { get { return Instance; } }

			public override object Call(string method, object[] args)
			{
				switch (method + "/" + args.Length)
				{
				case "registerLocalpush/9":
					int id = (int)args[0];
					DateTime due = DateTime.Now.AddSeconds((long)args[8]);
					m_Pushes[id] = due;
					Debug.Log("[Android] local push " + id + " set for " + due.ToString("yyyy-MM-dd HH:mm") + ": " + args[1] + " / " + args[2] + (m_bEnabled ? string.Empty : " (pushes are off)"));
					return null;
				case "unRegisterLocalpush/1":
					if (m_Pushes.Remove((int)args[0]))
						Debug.Log("[Android] local push " + args[0] + " cancelled");
					return null;
				case "setPush/1":
					m_bEnabled = (int)args[0] == PUSH_ON;
					return null;
				}
				return base.Call(method, args);
			}
		}
	}
}
