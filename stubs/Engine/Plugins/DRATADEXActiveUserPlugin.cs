// Stands in for the DRATADEX active-user plug-in: where the agreement screen is on, the player agrees to the terms before play; either way the plug-in then reports to the callback.
using TNetSdk;
using UnityEngine;

public class DRATADEXActiveUserPlugin
{
	const string AGREEMENT_NOT_ASKED = "0";
	const string AGREED = "1";

	string m_strObjectName;
	string m_strMethodName;
	bool m_bUserAgreeUI;
	static bool s_bAgreed;

	public void setUserAgreeCallback(string objectName, string methodName)
	{
		m_strObjectName = objectName;
		m_strMethodName = methodName;
	}

	// Korean players see the agreement screen.
	public void setEnableUserAgreeUI()
	{
		m_bUserAgreeUI = true;
	}

	public void start()
	{
		string answer = AGREEMENT_NOT_ASKED;
		if (m_bUserAgreeUI)
		{
			if (!s_bAgreed)
				Debug.Log("[ActiveUser] the player agrees to the terms of use and the collection of personal data");
			s_bAgreed = true;
			answer = AGREED;
		}
		if (m_strObjectName != null)
			NativeMessageQueue.Send(m_strObjectName, m_strMethodName, answer);
	}

	public void showUserAgreeTerms()
	{
		Debug.Log("[ActiveUser] terms of use shown" + (s_bAgreed ? " (agreed)" : string.Empty));
	}
}
