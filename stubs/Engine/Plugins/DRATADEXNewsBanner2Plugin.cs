// Stands in for the DRATADEX news-banner plug-in: it fetches the maker's notices from its server, which is not reachable here, and reports each step to the notifier.
using TNetSdk;
using UnityEngine;

public class DRATADEXNewsBanner2Plugin
{
	const string BANNER_NOOP = "2";
	const string BANNER_FETCH_FAIL = "-1";

	string m_strObjectName;
	string m_strMethodName;
	bool m_bInitialised;
	bool m_bShowWanted;
	bool m_bSuspended;
	string m_strHubUID = string.Empty;

	public void setNotifier(string objectName, string methodName)
	{
		m_strObjectName = objectName;
		m_strMethodName = methodName;
	}

	// Starts the fetch of the notices (game, display and test-mode arguments as the maker's server takes them).
	public void init(int gameType, int displayType, int testMode)
	{
		m_bInitialised = true;
		Debug.Log("[NewsBanner] fetching notices (" + gameType + "," + displayType + "," + testMode + ") for hub user " + (m_strHubUID.Length > 0 ? m_strHubUID : "-") + ": the notice server is not reachable");
		Notify(BANNER_FETCH_FAIL);
	}

	public void show()
	{
		m_bShowWanted = true;
		Display();
	}

	public void hide()
	{
		m_bShowWanted = false;
	}

	public void resume()
	{
		m_bSuspended = false;
		if (m_bShowWanted)
			Display();
	}

	public void suspend()
	{
		m_bSuspended = true;
	}

	public void destroy()
	{
		m_bInitialised = false;
		m_bShowWanted = false;
	}

	// Notices can be aimed at a hub user.
	public void setHubUID(string hubUID)
	{
		m_strHubUID = hubUID ?? string.Empty;
	}

	// No notice was fetched, so there is none to show, and the banner says so.
	void Display()
	{
		if (!m_bInitialised || m_bSuspended)
			return;
		Notify(BANNER_NOOP);
	}

	void Notify(string code)
	{
		if (m_strObjectName != null)
			NativeMessageQueue.Send(m_strObjectName, m_strMethodName, code);
	}
}
