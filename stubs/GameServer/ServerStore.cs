// Stands in for the game's server: what it keeps (players, saves, gifts, audition rounds), in memory and in server.json of its data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Gift
	{
		public long giftSeq { get; set; }
		public int type { get; set; }            // 1 선물, 2 환불
		public string giftType { get; set; }     // CASH, COIN (오디션 상품은 ITEM 도)
		public long amount { get; set; }
		public int auditionNum { get; set; }     // 오디션 상품만
		public int rankNum { get; set; }
		public int itemIndex { get; set; }
		public DateTime givenUtc { get; set; }
		public DateTime? doneUtc { get; set; }
	}

	public class Player
	{
		public long playerSeq { get; set; }
		public string hubUid { get; set; }
		public string hubDid { get; set; }
		public string hubSessionKey { get; set; }
		public string macAddress { get; set; }
		public string appVersion { get; set; }
		public string osVersion { get; set; }
		public DateTime lastConnectUtc { get; set; }
		public int level { get; set; }
		public long cash { get; set; }
		public long coin { get; set; }
		public int myExp { get; set; }
		public Dictionary<string, string> saveFiles { get; set; } = new Dictionary<string, string>();
		public DateTime? saveUtc { get; set; }
		public List<JsonNode> log { get; set; } = new List<JsonNode>();
		public List<Gift> gifts { get; set; } = new List<Gift>();
		public List<Gift> auditionPrizes { get; set; } = new List<Gift>();
		public List<int> prizedAuditions { get; set; } = new List<int>();
		public string lastShownUid { get; set; }

		// 랭킹과 투표에서 쓰는 숫자 hubUid (숫자가 아닌 id 는 playerSeq)
		public long NumericUid()
		{
			long n;
			return long.TryParse(hubUid, out n) ? n : playerSeq;
		}
	}

	public class Entry
	{
		public string hubUid { get; set; }
		public DateTime registUtc { get; set; }
		public DateTime updateUtc { get; set; }
		public int votes { get; set; }
		public JsonObject outfit { get; set; }   // audition_regist 로 받은 myExp, 능력치, 착용 아이템
	}

	public class AuditionRound
	{
		public int auditionNum { get; set; }
		public int dressCode { get; set; }
		public List<Entry> entries { get; set; } = new List<Entry>();
	}

	public class ServerState
	{
		public long nextPlayerSeq { get; set; } = 1;
		public long nextGiftSeq { get; set; } = 1;
		public Dictionary<string, Player> players { get; set; } = new Dictionary<string, Player>();
		public Dictionary<int, AuditionRound> auditions { get; set; } = new Dictionary<int, AuditionRound>();
	}

	public class ServerStore
	{
		public ServerState State;
		readonly string m_strFile;

		ServerStore(string strFile, ServerState state)
		{
			m_strFile = strFile;
			State = state;
		}

		public static ServerStore Open(string strDir)
		{
			Directory.CreateDirectory(strDir);
			string strFile = Path.Combine(strDir, "server.json");
			ServerState state = File.Exists(strFile)
				? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(strFile))
				: new ServerState();
			return new ServerStore(strFile, state);
		}

		public void Save()
		{
			string strTmp = m_strFile + ".tmp";
			File.WriteAllText(strTmp, JsonSerializer.Serialize(State, GameService.JsonOut));
			File.Move(strTmp, m_strFile, true);
		}

		public Player FindPlayer(string strHubUid)
		{
			Player p;
			return (!string.IsNullOrEmpty(strHubUid) && State.players.TryGetValue(strHubUid, out p)) ? p : null;
		}

		public Player GetOrAddPlayer(string strHubUid)
		{
			Player p = FindPlayer(strHubUid);
			if (p == null)
			{
				p = new Player { hubUid = strHubUid, playerSeq = State.nextPlayerSeq++ };
				State.players[strHubUid] = p;
			}
			return p;
		}

		public AuditionRound GetRound(int nNum, int nDressCode)
		{
			AuditionRound round;
			if (!State.auditions.TryGetValue(nNum, out round))
			{
				round = new AuditionRound { auditionNum = nNum, dressCode = nDressCode };
				State.auditions[nNum] = round;
			}
			return round;
		}
	}
}
