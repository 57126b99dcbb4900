// Stands in for the game's server: the settings it ships (server_data.json) and its sale events (shop_event.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class PhaseData { public int state { get; set; } public double hours { get; set; } }

	public class PrizeData
	{
		public int fromRank { get; set; }
		public int toRank { get; set; }
		public string giftType { get; set; }
		public int itemIndex { get; set; }
		public long amount { get; set; }
	}

	public class AuditionData
	{
		public DateTime weekStartUtc { get; set; }
		public List<PhaseData> phases { get; set; }
		public List<int> dressCodes { get; set; }
		public int rankingSize { get; set; }
		public List<PrizeData> prizes { get; set; }
	}

	public class BundleData
	{
		public int index { get; set; }
		public string name { get; set; }
		public List<string> assets { get; set; }
	}

	public class AppVersionData { public string latest { get; set; } public string minimum { get; set; } }

	public class ShopEventData
	{
		public int id { get; set; }
		public DateTime firstStartUtc { get; set; }
		public double repeatDays { get; set; }
		public double durationHours { get; set; }
		public string minAppVersion { get; set; }
		public JsonArray info { get; set; }
		public JsonArray items { get; set; }
	}

	public class ServerData
	{
		public AppVersionData appVersion { get; set; }
		public AuditionData audition { get; set; }
		public List<BundleData> assetBundles { get; set; }
		public List<ShopEventData> shopEvents { get; set; }

		public static ServerData Load(string strDir)
		{
			ServerData data = Read<ServerData>(Path.Combine(strDir, "server_data.json"));
			data.shopEvents = Read<ShopEventList>(Path.Combine(strDir, "shop_event.json")).events;

			double fWeek = 0;
			foreach (PhaseData phase in data.audition.phases)
				fWeek += phase.hours;
			if (Math.Abs(fWeek - 168.0) > 1e-6)
				throw new InvalidDataException("server_data.json: audition phases must fill one week (168 hours), not " + fWeek);
			return data;
		}

		class ShopEventList { public List<ShopEventData> events { get; set; } }

		static T Read<T>(string strPath)
		{
			JsonSerializerOptions opt = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			return JsonSerializer.Deserialize<T>(File.ReadAllText(strPath), opt);
		}

		// "1.1.6" 형식의 버전 비교
		public static int CompareVersion(string a, string b)
		{
			string[] pa = (a ?? "0").Split('.'), pb = (b ?? "0").Split('.');
			for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
			{
				int na = 0, nb = 0;
				if (i < pa.Length) int.TryParse(pa[i], out na);
				if (i < pb.Length) int.TryParse(pb[i], out nb);
				if (na != nb)
					return na.CompareTo(nb);
			}
			return 0;
		}
	}
}
