// Stands in for the DRATADEX Chartboost plug-in: full-screen ads come from the Chartboost network, which is not reachable here; each step is reported to the notifier.
using TNetSdk;
using UnityEngine;

public class DRATADEXChartboostPlugin
{
	const string CHARTBOOST_INSTALLED = "0";
	const string CHARTBOOST_INTERSTITIAL_LOAD_FAILED = "2";

	string m_strObjectName;
	string m_strMethodName;
	string m_strAppID;
	bool m_bPaused;

	public void setNotifier(string objectName, string methodName)
	{
		m_strObjectName = objectName;
		m_strMethodName = methodName;
	}

	public void install(string appID, string appSignature)
	{
		m_strAppID = appID;
		Debug.Log("[Chartboost] installed for " + appID);
		Notify(CHARTBOOST_INSTALLED);
	}

	public void loadInterstitial()
	{
		Notify(CHARTBOOST_INTERSTITIAL_LOAD_FAILED);
	}

	// No ad could be cached, so showing one loads again, and fails again.
	public void showInterstitial()
	{
		if (m_bPaused)
			return;
		Debug.Log("[Chartboost] no interstitial for " + m_strAppID + ": the ad network is not reachable");
		Notify(CHARTBOOST_INTERSTITIAL_LOAD_FAILED);
	}

	public void resume()
	{
		m_bPaused = false;
	}

	public void pause()
	{
		m_bPaused = true;
	}

	void Notify(string code)
	{
		if (m_strObjectName != null)
			NativeMessageQueue.Send(m_strObjectName, m_strMethodName, code);
	}
}
