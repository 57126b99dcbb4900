// Stands in for the Flurry analytics agent: events are kept on the device, in a file under Application.persistentDataPath, as Flurry keeps them until it can send them.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class FlurryAgent
{
	const string FOLDER = "FlurryAgent";

	string m_strApiKey;
	string m_strStarted;

	public void onStartSession(string apiKey, string activity)
	{
		m_strApiKey = apiKey;
		m_strStarted = DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		Write("start " + activity);
	}

	public void onEndSession()
	{
		if (m_strStarted == null)
			return;
		Write("end");
		m_strStarted = null;
	}

	public void logEvent(string eventName, string paramName, string paramValue)
	{
		Write("event " + eventName + " " + paramName + "=" + paramValue);
	}

	// Events before the start or after the end are dropped, as Flurry drops them.
	void Write(string line)
	{
		if (m_strStarted == null)
			return;
		string folder = Path.Combine(Application.persistentDataPath, FOLDER);
		Directory.CreateDirectory(folder);
		File.AppendAllText(Path.Combine(folder, m_strApiKey + ".log"), DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) + " " + m_strStarted + " " + line + Environment.NewLine);
	}
}
