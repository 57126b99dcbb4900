// Stands in for the Java in-app billing module (com.galrarex.module.inapp.unityplugin.InAppUnityPlugin): every purchase comes back unpaid, unless a test has asked for the next one to be paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using TNetSdk;

namespace UnityEngine
{
	internal sealed class JavaInAppBilling : JavaClass
	{
		public const string NAME = "com.galrarex.module.inapp.unityplugin.InAppUnityPlugin";
		public static readonly JavaInAppBilling Instance = new JavaInAppBilling();

		const int TARGET_GOOGLE = 1;
		const int TARGET_LEBI = 8;

		// Set only by DRATADEXInAppPluginInterface.SucceedNextPurchaseForTest; the next purchase uses it up.
		internal static bool s_bSucceedNextPurchase;

		// The store's record of paid purchases the game has not yet finished, by hub user.
		static readonly Dictionary<string, List<Purchase>> s_Unfinished = new Dictionary<string, List<Purchase>>();
		static int s_nLastTransaction;

		JavaInAppBilling() : base(NAME) { }

		public override JavaObject New(object[] args)
		{
			if (args.Length != 3)
				return base.New(args);
			return new Billing((bool)args[1], (string)args[2]);
		}

		sealed class Purchase
		{
			public string ProductId;
			public int Quantity;
			public string HubUid;
			public string OrderKey;
			public string TransactionId;
		}

		sealed class Billing : JavaObject
		{
			readonly string m_strObjectName;
			bool m_bLog;
			int m_nTarget = -1;
			string m_strAppId;
			bool m_bStarted;
			bool m_bTestServer;
			bool m_bPaused;
			// purchases answered as paid and not yet finished by iapBuyFinish, oldest first
			readonly List<Purchase> m_Delivered = new List<Purchase>();

			public Billing(bool log, string objectName)
			{
				m_bLog = log;
				m_strObjectName = objectName;
			}

			public override JavaClass Class { get { return Instance; } }

			public override object Call(string method, object[] args)
			{
				switch (method + "/" + args.Length)
				{
				case "iapInitialize/4":
					return Initialize((int)args[0], (string[])args[1], (string)args[2]);
				case "iapUninitialize/0":
					m_nTarget = -1;
					m_bStarted = false;
					return null;
				case "iapStoreStart/0":
					m_bStarted = m_nTarget >= 0;
					Log("store " + (m_bStarted ? "started" : "not started: not initialised"));
					return null;
				case "iapStoreEnd/0":
					m_bStarted = false;
					return null;
				case "iapRestoreItem/1":
					Restore((string)args[0]);
					return null;
				case "iapBuyItem/4":
					Buy((string)args[0], (int)args[1], (string)args[2], (string)args[3]);
					return null;
				case "iapUseTestServer/0":
					m_bTestServer = true;
					return null;
				case "iapBuyFinish/0":
					Finish();
					return null;
				case "iapRequestBalance/1":
					return RequestBalance((string)args[0]);
				case "iapAuthorizeLicense/0":
					// the store licence never checks out here, as the activity's DRM flag says
					NativeMessageQueue.Send(m_strObjectName, "setAUTHORIZE_LICENSE_FAILED", "LICENSE_NOT_AUTHORIZED");
					return null;
				case "iapSelectTarget/0":
					NativeMessageQueue.Send(m_strObjectName, "setTARGETING_SUCCESS", SelectTarget().ToString(CultureInfo.InvariantCulture));
					return null;
				case "setLogged/1":
					m_bLog = (bool)args[0];
					return null;
				case "onActivityResumed/0":
					m_bPaused = false;
					return null;
				case "onActivityPaused/0":
					m_bPaused = true;
					return null;
				}
				return base.Call(method, args);
			}

			int Initialize(int target, string[] pids, string appId)
			{
				if (pids == null || string.IsNullOrEmpty(appId))
					return -1;
				m_nTarget = target;
				m_strAppId = appId;
				Log("initialised for store " + target + ", app " + appId);
				return 0;
			}

			// Google Play, or the Lebi wallet (EPG) for a device in mainland China.
			static int SelectTarget()
			{
				try
				{
					return RegionInfo.CurrentRegion.TwoLetterISORegionName == "CN" ? TARGET_LEBI : TARGET_GOOGLE;
				}
				catch (ArgumentException)
				{
					return TARGET_GOOGLE;
				}
			}

			void Restore(string hubUid)
			{
				if (!m_bStarted)
				{
					Answer("BUY_FAILED", string.Empty, 0, hubUid, string.Empty, "STORE_NOT_STARTED|" + m_nTarget + "|The store has not been started.");
					return;
				}
				List<Purchase> unfinished;
				if (!s_Unfinished.TryGetValue(hubUid ?? string.Empty, out unfinished) || unfinished.Count == 0)
				{
					Answer("BUY_FAILED", string.Empty, 0, hubUid, string.Empty, "NO_ITEM_TO_RESTORE|0|There is no purchase to restore.");
					return;
				}
				foreach (Purchase p in unfinished)
				{
					if (!m_Delivered.Contains(p))
						m_Delivered.Add(p);
					Answer("RESTORE_SUCCESS", p.ProductId, p.Quantity, p.HubUid, p.OrderKey, p.ProductId + "|" + p.OrderKey + "|" + p.TransactionId);
				}
			}

			void Buy(string pid, int quantity, string hubUid, string orderKey)
			{
				if (!m_bStarted || m_bPaused)
				{
					Answer("BUY_FAILED", pid, quantity, hubUid, orderKey, "STORE_NOT_STARTED|" + m_nTarget + "|The store is not open.");
					return;
				}
				if (string.IsNullOrEmpty(pid) || pid == "Nothing" || quantity <= 0)
				{
					Answer("BUY_FAILED", pid, quantity, hubUid, orderKey, "ITEM_UNAVAILABLE|" + pid + "|The store does not sell this item.");
					return;
				}
				if (!s_bSucceedNextPurchase)
				{
					Log("purchase of " + pid + " not paid" + (m_bTestServer ? " (test server)" : string.Empty));
					Answer("BUY_FAILED", pid, quantity, hubUid, orderKey, "PAYMENT_NOT_COMPLETED|" + pid + "|The payment was not completed.");
					return;
				}

				s_bSucceedNextPurchase = false;
				Purchase p = new Purchase { ProductId = pid, Quantity = quantity, HubUid = hubUid ?? string.Empty, OrderKey = orderKey, TransactionId = m_strAppId + "." + (++s_nLastTransaction).ToString(CultureInfo.InvariantCulture) };
				List<Purchase> unfinished;
				if (!s_Unfinished.TryGetValue(p.HubUid, out unfinished))
				{
					unfinished = new List<Purchase>();
					s_Unfinished[p.HubUid] = unfinished;
				}
				unfinished.Add(p);
				m_Delivered.Add(p);
				Log("purchase of " + pid + " paid, transaction " + p.TransactionId);
				Answer("BUY_SUCCESS", p.ProductId, p.Quantity, p.HubUid, p.OrderKey, p.ProductId + "|" + p.OrderKey + "|" + p.TransactionId);
			}

			// The game has granted the oldest delivered purchase: the store forgets it.
			void Finish()
			{
				if (m_Delivered.Count == 0)
					return;
				Purchase p = m_Delivered[0];
				m_Delivered.RemoveAt(0);
				List<Purchase> unfinished;
				if (s_Unfinished.TryGetValue(p.HubUid, out unfinished))
					unfinished.Remove(p);
				Log("transaction " + p.TransactionId + " finished");
			}

			// The Lebi wallet of a signed-in user: empty, as nothing can be paid into it here; -1 when the store cannot ask.
			int RequestBalance(string hubUid)
			{
				if (!m_bStarted || string.IsNullOrEmpty(hubUid))
					return -1;
				return 0;
			}

			// Java sets each part of the answer on the game's object, then names the answer.
			void Answer(string state, string pid, int quantity, string hubUid, string orderKey, string stateValue)
			{
				NativeMessageQueue.Send(m_strObjectName, "setPid", pid);
				NativeMessageQueue.Send(m_strObjectName, "setQuantity", quantity.ToString(CultureInfo.InvariantCulture));
				NativeMessageQueue.Send(m_strObjectName, "setUid", hubUid);
				NativeMessageQueue.Send(m_strObjectName, "setOrderKey", orderKey);
				NativeMessageQueue.Send(m_strObjectName, "setStateValue", stateValue);
				NativeMessageQueue.Send(m_strObjectName, "sendCallback", state);
			}

			void Log(string text)
			{
				if (m_bLog)
					Debug.Log("[InApp] " + text);
			}
		}
	}
}
