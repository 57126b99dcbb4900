// Stands in for the DRATADEX MoPub plug-in: banners placed and shown by the game, their ads coming from the MoPub network, which is not reachable here; each request is reported to the notifier.
using System;
using System.Collections.Generic;
using System.Globalization;
using TNetSdk;
using UnityEngine;

public class DRATADEXMopubPlugin
{
	// banner slots: 0 is the 320x50 phone banner, 1 the 728x90 pad banner
	const int SLOT_PAD = 1;
	const int AD_NETWORK_DISCONNECT_BANNER = 26;
	const int AD_NETWORK_DISCONNECT_PAD = 29;
	// what VISIBLE_COMMAND.VISIBLE_ON is worth
	const int VISIBLE_ON = 0;

	sealed class Banner
	{
		public string AdUnitID;
		public bool Created;
		public int X;
		public int Y;
		public int Align;
		public bool Visible;
	}

	readonly Dictionary<int, Banner> m_Banners = new Dictionary<int, Banner>();
	string m_strObjectName;
	string m_strMethodName;
	string m_strConversionID;
	bool m_bPaused;

	// Reports the install to MoPub once it can be reached.
	public void conversionTracking(string conversionID)
	{
		m_strConversionID = conversionID;
	}

	public void setNotifier(string objectName, string methodName)
	{
		m_strObjectName = objectName;
		m_strMethodName = methodName;
	}

	public void setMopubID(int slot, string adUnitID)
	{
		Slot(slot).AdUnitID = adUnitID;
	}

	public void create(int slot)
	{
		Slot(slot).Created = true;
		RequestAd(slot);
	}

	public void destroy(int slot)
	{
		m_Banners.Remove(slot);
	}

	public void resume()
	{
		m_bPaused = false;
	}

	public void pause()
	{
		m_bPaused = true;
	}

	// The screen height, in the units ads are placed in, less the height of an ad of this size: the lowest place such an ad fits.
	public int getScreenSize(Enum adSize)
	{
		int adHeight;
		switch (adSize.ToString())
		{
		case "BANNER": adHeight = 50; break;
		case "MEDIUM_RECTANGLE": adHeight = 250; break;
		case "LEADERBOARD": adHeight = 90; break;
		case "SKYSCRAPER": adHeight = 600; break;
		default: throw new ArgumentException("no MoPub ad size " + adSize);
		}
		return Screen.height - adHeight;
	}

	public void setAdProperty(int slot, int x, int y, int align)
	{
		Banner banner = Slot(slot);
		banner.X = x;
		banner.Y = y;
		banner.Align = align;
	}

	public void setVisible(int slot, int command)
	{
		Slot(slot).Visible = command == VISIBLE_ON;
	}

	public void refreshAdBanner(int slot)
	{
		if (Slot(slot).Created)
			RequestAd(slot);
	}

	Banner Slot(int slot)
	{
		Banner banner;
		if (!m_Banners.TryGetValue(slot, out banner))
		{
			banner = new Banner();
			m_Banners[slot] = banner;
		}
		return banner;
	}

	// A created banner asks MoPub for an ad; the network is not reachable, and the banner says so.
	void RequestAd(int slot)
	{
		if (m_bPaused)
			return;
		Banner banner = Slot(slot);
		Debug.Log("[MoPub] ad request for " + banner.AdUnitID + " at " + banner.X + "," + banner.Y + " (align " + banner.Align + (banner.Visible ? ", shown" : ", hidden")
			+ (m_strConversionID != null ? ", conversion " + m_strConversionID + " not yet reported" : string.Empty) + "): the ad network is not reachable");
		int code = slot == SLOT_PAD ? AD_NETWORK_DISCONNECT_PAD : AD_NETWORK_DISCONNECT_BANNER;
		if (m_strObjectName != null)
			NativeMessageQueue.Send(m_strObjectName, m_strMethodName, code.ToString(CultureInfo.InvariantCulture));
	}
}
