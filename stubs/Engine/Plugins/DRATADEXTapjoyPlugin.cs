// Stands in for the DRATADEX Tapjoy plug-in: offers and points live on the Tapjoy server, which is not reachable here; each request is answered to the notifier with Tapjoy's failure codes.
using TNetSdk;
using UnityEngine;

public class DRATADEXTapjoyPlugin
{
	const string TAPJOY_GETPOINTS_FAILED = "-1";
	const string TAPJOY_SPENDPOINTS_FAILED = "-3";
	const string TAPJOY_CLOSE = "5";

	string m_strObjectName;
	string m_strMethodName;
	string m_strAppID;
	string m_strSecretKey;
	int m_nActionsWaiting;

	public void setNotifier(string objectName, string methodName)
	{
		m_strObjectName = objectName;
		m_strMethodName = methodName;
	}

	public void setConnectInfo(string appID, string secretKey)
	{
		m_strAppID = appID;
		m_strSecretKey = secretKey;
	}

	public void tapjoyConnect()
	{
		Debug.Log("[Tapjoy] connect " + m_strAppID + (string.IsNullOrEmpty(m_strSecretKey) ? " (no secret key)" : string.Empty) + ": the Tapjoy server is not reachable");
	}

	// The player's points are kept by Tapjoy, so asking for them fails.
	public void getPoints()
	{
		Notify(TAPJOY_GETPOINTS_FAILED);
	}

	public void spendPoints(int points)
	{
		Debug.Log("[Tapjoy] spending " + points + " points: the Tapjoy server is not reachable");
		Notify(TAPJOY_SPENDPOINTS_FAILED);
	}

	// The offer wall cannot load its offers and closes.
	public void showOffers()
	{
		Debug.Log("[Tapjoy] offer wall has no offers: the Tapjoy server is not reachable");
		Notify(TAPJOY_CLOSE);
	}

	// A pay-per-action event, kept until Tapjoy takes it.
	public void setActionID(string actionID)
	{
		m_nActionsWaiting++;
		Debug.Log("[Tapjoy] action " + actionID + " kept for sending (" + m_nActionsWaiting + " waiting)");
	}

	void Notify(string code)
	{
		if (m_strObjectName != null)
			NativeMessageQueue.Send(m_strObjectName, m_strMethodName, code);
	}
}
