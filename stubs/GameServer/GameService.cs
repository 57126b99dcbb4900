// Stands in for the game's server: one answer per NetworkMain command, computed from the request and what the server keeps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class GameService
	{
		public const int OK = 100;
		public const int ERR_BAD_REQUEST = 200;     // hubUid 나 필드가 없음
		public const int ERR_NO_SAVE = 300;         // 받은 세이브 없음
		public const int ERR_NO_ENTRY = 410;        // 그 참가자가 없음
		public const int ERR_RANK_CLOSED = 420;     // 이번 주 순위를 볼 수 없는 단계
		public const int ERR_AUDITION_CLOSED = 430; // 참가/투표를 받지 않는 단계
		public const int ERR_NO_PARTICIPANT = 440;  // 보여줄 다른 참가자가 없음
		public const int ERR_NO_PRIZE = 460;        // 남은 오디션 상품 없음
		public const int ERR_NO_GIFT = 600;         // 남은 선물 없음 / 이 버전은 이벤트 상품 제외
		public const int ERR_NO_EVENT = 700;        // 진행 중인 상점 이벤트 없음

		public static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		public static readonly JsonDocumentOptions JsonIn = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		static readonly string[] g_strSaveFileKeys = { "Normal", "ItemList", "Mission", "AbilityJob", "CareerJob", "Event" };
		const int MAX_LOG = 1000;
		const long EVENT_ID_STEP = 100000;

		readonly ServerStore m_Store;
		readonly ServerData m_Data;
		readonly AuditionClock m_Clock;
		readonly Func<DateTime> m_Now;
		readonly Dictionary<string, Func<JsonObject, string, JsonObject>> m_Commands;
		readonly Dictionary<string, byte[]> m_Bundles = new Dictionary<string, byte[]>();
		readonly Random m_Random = new Random();

		public GameService(ServerStore store, ServerData data, Func<DateTime> now)
		{
			m_Store = store;
			m_Data = data;
			m_Clock = new AuditionClock(data.audition);
			m_Now = now;
			m_Commands = new Dictionary<string, Func<JsonObject, string, JsonObject>>
			{
				["asset_path.php"] = AssetPath,
				["connect.php"] = (req, url) => Connect(req),
				["my_gift_step1.php"] = (req, url) => GiftStep1(req),
				["my_gift_step2.php"] = (req, url) => GiftStep2(req),
				["my_audition_prize_step1.php"] = (req, url) => PrizeStep1(req),
				["my_audition_prize_step2.php"] = (req, url) => PrizeStep2(req),
				["audition_enter.php"] = (req, url) => AuditionEnter(req),
				["audition_regist.php"] = (req, url) => AuditionRegist(req),
				["audition_vote.php"] = (req, url) => AuditionVote(req),
				["audition_show_participant.php"] = (req, url) => ShowParticipant(req),
				["audition_show_player.php"] = (req, url) => ShowPlayer(req),
				["audition_show_result.php"] = (req, url) => Ranking(req, m_Clock.RoundAt(m_Now()) - 1, true),
				["audition_current_rank.php"] = (req, url) => CurrentRank(req),
				["upload_savedata.php"] = (req, url) => UploadSave(req),
				["download_savedata.php"] = (req, url) => DownloadSave(req),
				["delete_savedata_v2.php"] = (req, url) => DeleteGuestSave(req),
				["shop_event_notice.php"] = (req, url) => ShopEventNotice(req),
				["shop_event_item.php"] = (req, url) => ShopEventItem(req),
				["give_gift.php"] = (req, url) => GiveGift(req),
			};

			foreach (BundleData bundle in data.assetBundles)
			{
				JsonObject content = new JsonObject { ["name"] = bundle.name, ["assets"] = new JsonArray(bundle.assets.Select(a => (JsonNode)a).ToArray()) };
				m_Bundles[bundle.name + ".unity3d"] = Encoding.UTF8.GetBytes(content.ToJsonString(JsonOut));
			}
		}

		public bool Knows(string strCommand) { return m_Commands.ContainsKey(strCommand); }

		public byte[] GetBundleFile(string strFile)
		{
			byte[] data;
			return m_Bundles.TryGetValue(strFile, out data) ? data : null;
		}

		public JsonObject Handle(string strCommand, JsonObject req, string strBaseUrl)
		{
			JsonObject ret = m_Commands[strCommand](req, strBaseUrl);
			if (strCommand != "asset_path.php")
				m_Store.Save();
			return ret;
		}

		#region request fields
		static string Str(JsonObject req, string strKey)
		{
			JsonNode node = req[strKey];
			if (node == null)
				return string.Empty;
			JsonValue v = node as JsonValue;
			string s;
			if (v != null && v.TryGetValue(out s))
				return s ?? string.Empty;
			return node.ToJsonString();
		}

		static double Num(JsonObject req, string strKey)
		{
			JsonValue v = req[strKey] as JsonValue;
			double f;
			string s;
			if (v == null)
				return 0;
			if (v.TryGetValue(out f))
				return f;
			if (v.TryGetValue(out s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				return f;
			return 0;
		}

		static JsonObject Result(int nResult) { return new JsonObject { ["result"] = nResult }; }

		Player RequirePlayer(JsonObject req, out JsonObject error)
		{
			string strUid = Str(req, "hubUid");
			error = string.IsNullOrEmpty(strUid) ? Result(ERR_BAD_REQUEST) : null;
			return error == null ? m_Store.GetOrAddPlayer(strUid) : null;
		}
		#endregion

		#region start-up: server time, asset bundles, connect
		JsonObject AssetPath(JsonObject req, string strBaseUrl)
		{
			JsonObject ret = Result(OK);
			ret["GlobalTime"] = m_Now().ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture);
			JsonArray list = new JsonArray();
			foreach (BundleData bundle in m_Data.assetBundles.OrderBy(b => b.index))
			{
				byte[] data = m_Bundles[bundle.name + ".unity3d"];
				list.Add(new JsonObject
				{
					["index"] = bundle.index,
					["name"] = bundle.name,
					["url"] = strBaseUrl + "/bundles/" + bundle.name + ".unity3d",
					["version"] = BitConverter.ToInt32(SHA256.HashData(data), 0) & 0x7fffffff,
					["size"] = data.Length,
				});
			}
			ret["assetBundleCount"] = list.Count;
			ret["assetBundles"] = list;
			return ret;
		}

		JsonObject Connect(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;

			p.hubDid = Str(req, "hubDid");
			p.hubSessionKey = Str(req, "hubSessionKey");
			p.macAddress = Str(req, "macAddress");
			p.appVersion = Str(req, "appVersion");
			p.osVersion = Str(req, "osVersion");
			p.lastConnectUtc = m_Now();

			// 클라이언트는 접속 성공 후 로그를 지우므로 서버가 보관
			JsonObject log = req["log"] as JsonObject;
			JsonArray logInfo = log == null ? null : log["logInfo"] as JsonArray;
			if (logInfo != null)
			{
				foreach (JsonNode item in logInfo)
					p.log.Add(item == null ? null : item.DeepClone());
				if (p.log.Count > MAX_LOG)
					p.log.RemoveRange(0, p.log.Count - MAX_LOG);
			}

			int nRunAccept = 100;
			if (ServerData.CompareVersion(p.appVersion, m_Data.appVersion.minimum) < 0)
				nRunAccept = 200;   // 업데이트 필요
			else if (ServerData.CompareVersion(p.appVersion, m_Data.appVersion.latest) < 0)
				nRunAccept = 300;   // 새 버전 있음

			int nState = m_Clock.StateAt(m_Now());
			JsonObject ret = Result(OK);
			ret["runAccept"] = nRunAccept;
			ret["myExp"] = p.myExp;
			ret["Audition_Control"] = (nState == AuditionClock.Joinning || nState == AuditionClock.Running) ? 0 : 1;
			ret["playerSeq"] = p.playerSeq;
			return ret;
		}
		#endregion

		#region gifts and refunds
		JsonObject GiftStep1(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			p.level = (int)Num(req, "level");
			p.cash = (long)Num(req, "cash");
			p.coin = (long)Num(req, "coin");

			// 환불은 가진 만큼만 (모자라면 클라이언트가 처리하지 않으므로 다음 것을 줌)
			Gift gift = p.gifts.FirstOrDefault(g => g.doneUtc == null &&
				(g.type != 2 || g.amount <= (g.giftType == "CASH" ? p.cash : p.coin)));
			if (gift == null)
				return Result(ERR_NO_GIFT);

			JsonObject ret = Result(OK);
			ret["playerSeq"] = p.playerSeq;
			ret["giftSeq"] = gift.giftSeq;
			ret["type"] = gift.type;
			ret["giftType"] = gift.giftType;
			ret["amount"] = gift.amount;
			return ret;
		}

		JsonObject GiftStep2(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			Gift gift = p.gifts.FirstOrDefault(g => g.doneUtc == null && g.giftSeq == (long)Num(req, "giftSeq")
				&& g.type == (int)Num(req, "type") && p.playerSeq == (long)Num(req, "playerSeq"));
			if (gift == null)
				return Result(ERR_NO_GIFT);
			gift.doneUtc = m_Now();
			return Result(OK);
		}

		// 운영자가 선물/환불을 넣는 명령 (게임은 보내지 않음)
		JsonObject GiveGift(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			int nType = (int)Num(req, "type");
			string strGiftType = Str(req, "giftType").ToUpperInvariant();
			long nAmount = (long)Num(req, "amount");
			if ((nType != 1 && nType != 2) || (strGiftType != "CASH" && strGiftType != "COIN") || nAmount <= 0)
				return Result(ERR_BAD_REQUEST);

			Gift gift = new Gift { giftSeq = m_Store.State.nextGiftSeq++, type = nType, giftType = strGiftType, amount = nAmount, givenUtc = m_Now() };
			p.gifts.Add(gift);
			JsonObject ret = Result(OK);
			ret["giftSeq"] = gift.giftSeq;
			ret["playerSeq"] = p.playerSeq;
			return ret;
		}
		#endregion

		#region audition prizes
		JsonObject PrizeStep1(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;

			// 끝난 오디션마다 한 번, 순위에 맞는 상품을 만든다
			int nNow = m_Clock.RoundAt(m_Now());
			foreach (AuditionRound round in m_Store.State.auditions.Values.Where(r => r.auditionNum < nNow).OrderBy(r => r.auditionNum))
			{
				if (p.prizedAuditions.Contains(round.auditionNum))
					continue;
				int nRank = RankOf(round, p.hubUid);
				if (nRank == 0)
					continue;
				p.prizedAuditions.Add(round.auditionNum);
				foreach (PrizeData prize in m_Data.audition.prizes.Where(z => z.fromRank <= nRank && nRank <= z.toRank))
				{
					p.auditionPrizes.Add(new Gift
					{
						giftSeq = m_Store.State.nextGiftSeq++, type = 1, giftType = prize.giftType, amount = prize.amount,
						itemIndex = prize.itemIndex, auditionNum = round.auditionNum, rankNum = nRank, givenUtc = m_Now(),
					});
				}
			}

			Gift gift = p.auditionPrizes.FirstOrDefault(g => g.doneUtc == null);
			if (gift == null)
				return Result(ERR_NO_PRIZE);
			JsonObject ret = Result(OK);
			ret["playerSeq"] = p.playerSeq;
			ret["giftSeq"] = gift.giftSeq;
			ret["giftType"] = gift.giftType;
			ret["amount"] = gift.amount;
			ret["itemIndex"] = gift.itemIndex;
			ret["auditoinNum"] = gift.auditionNum;   // NetworkMain 이 읽는 철자
			ret["auditionNum"] = gift.auditionNum;
			ret["rankNum"] = gift.rankNum;
			return ret;
		}

		JsonObject PrizeStep2(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			Gift gift = p.auditionPrizes.FirstOrDefault(g => g.doneUtc == null && g.giftSeq == (long)Num(req, "giftSeq")
				&& g.giftType == Str(req, "giftType") && p.playerSeq == (long)Num(req, "playerSeq"));
			if (gift == null)
				return Result(ERR_NO_PRIZE);
			gift.doneUtc = m_Now();
			return Result(OK);
		}
		#endregion

		#region audition
		AuditionRound PeekRound(int nNum)
		{
			AuditionRound round;
			return m_Store.State.auditions.TryGetValue(nNum, out round) ? round : null;
		}

		// 득표순, 같으면 먼저 참가한 순
		static List<Entry> Ordered(AuditionRound round)
		{
			return round == null ? new List<Entry>()
				: round.entries.OrderByDescending(e => e.votes).ThenBy(e => e.registUtc).ToList();
		}

		static int RankOf(AuditionRound round, string strHubUid)
		{
			int nIdx = Ordered(round).FindIndex(e => e.hubUid == strHubUid);
			return nIdx + 1;
		}

		long NumericUid(string strHubUid)
		{
			Player p = m_Store.FindPlayer(strHubUid);
			long n;
			return p != null ? p.NumericUid() : (long.TryParse(strHubUid, out n) ? n : 0);
		}

		Entry FindEntry(AuditionRound round, string strUid)
		{
			if (round == null || string.IsNullOrEmpty(strUid))
				return null;
			return round.entries.FirstOrDefault(e => e.hubUid == strUid || NumericUid(e.hubUid).ToString(CultureInfo.InvariantCulture) == strUid);
		}

		JsonObject CharacterJson(AuditionRound round, Entry entry)
		{
			JsonObject ret = (JsonObject)entry.outfit.DeepClone();
			ret["result"] = OK;
			ret["hubUid"] = NumericUid(entry.hubUid);
			ret["hubNickname"] = entry.hubUid;
			ret["rankNum"] = RankOf(round, entry.hubUid);
			ret["voteCount"] = entry.votes;
			ret["auditionNum"] = round.auditionNum;
			return ret;
		}

		JsonObject AuditionEnter(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			DateTime now = m_Now();
			int nNum = m_Clock.RoundAt(now);
			AuditionRound round = PeekRound(nNum);

			JsonObject ret = Result(OK);
			ret["auditionNum"] = nNum;
			ret["dressCode"] = m_Clock.DressCode(nNum);
			ret["auditionState"] = m_Clock.StateAt(now);
			ret["peopleCnt"] = round == null ? 0 : round.entries.Count;
			ret["isRegisted"] = FindEntry(round, p.hubUid) != null ? 1 : 0;
			ret["remainNextBeginTime"] = Math.Floor(m_Clock.SecondsToNextRunning(now));
			ret["remainTime"] = Math.Floor(m_Clock.SecondsToClose(now));
			return ret;
		}

		JsonObject AuditionRegist(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			DateTime now = m_Now();
			int nState = m_Clock.StateAt(now);
			if (nState != AuditionClock.Joinning && nState != AuditionClock.Running)
				return Result(ERR_AUDITION_CLOSED);

			JsonObject outfit = (JsonObject)req.DeepClone();
			outfit.Remove("hubUid");
			outfit.Remove("hubSessionKey");

			int nNum = m_Clock.RoundAt(now);
			AuditionRound round = m_Store.GetRound(nNum, m_Clock.DressCode(nNum));
			Entry entry = FindEntry(round, p.hubUid);
			if (entry == null)
			{
				entry = new Entry { hubUid = p.hubUid, registUtc = now };
				round.entries.Add(entry);
			}
			entry.outfit = outfit;   // 다시 참가하면 옷만 바뀌고 득표는 유지
			entry.updateUtc = now;

			JsonObject ret = Result(OK);
			ret["auditionNum"] = nNum;
			ret["isRegisted"] = 1;
			ret["peopleCnt"] = round.entries.Count;
			return ret;
		}

		JsonObject AuditionVote(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			DateTime now = m_Now();
			if (m_Clock.StateAt(now) != AuditionClock.Running)
				return Result(ERR_AUDITION_CLOSED);

			AuditionRound round = PeekRound(m_Clock.RoundAt(now));
			Entry entry = FindEntry(round, ((long)Num(req, "voteHubUid")).ToString(CultureInfo.InvariantCulture));
			if (entry == null || entry.hubUid == p.hubUid)
				return Result(ERR_NO_ENTRY);
			entry.votes++;

			JsonObject ret = Result(OK);
			ret["voteCount"] = entry.votes;
			return ret;
		}

		// type 1 아무나, 2 기록된 targetHubUid, 3 targetHubUid 가 아닌 새 상대
		JsonObject ShowParticipant(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			AuditionRound round = PeekRound(m_Clock.RoundAt(m_Now()));
			int nType = (int)Num(req, "type");
			string strTarget = Str(req, "targetHubUid");

			Entry chosen = nType == 2 ? FindEntry(round, strTarget) : null;
			if (chosen == null || chosen.hubUid == p.hubUid)
			{
				List<Entry> others = round == null ? new List<Entry>() : round.entries.Where(e => e.hubUid != p.hubUid).ToList();
				Entry exclude = FindEntry(round, nType == 3 ? strTarget : p.lastShownUid);
				List<Entry> fresh = others.Where(e => e != exclude).ToList();
				if (fresh.Count == 0 && nType != 3)
					fresh = others;
				if (fresh.Count == 0)
					return Result(ERR_NO_PARTICIPANT);
				chosen = fresh[m_Random.Next(fresh.Count)];
			}
			p.lastShownUid = chosen.hubUid;
			return CharacterJson(round, chosen);
		}

		// showType 1 이번 주, 2 지난 주
		JsonObject ShowPlayer(JsonObject req)
		{
			int nNum = m_Clock.RoundAt(m_Now()) - ((int)Num(req, "showType") == 2 ? 1 : 0);
			AuditionRound round = PeekRound(nNum);
			Entry entry = FindEntry(round, ((long)Num(req, "showHubUid")).ToString(CultureInfo.InvariantCulture));
			return entry == null ? Result(ERR_NO_ENTRY) : CharacterJson(round, entry);
		}

		JsonObject CurrentRank(JsonObject req)
		{
			DateTime now = m_Now();
			int nState = m_Clock.StateAt(now);
			if (nState != AuditionClock.Joinning && nState != AuditionClock.Running)
			{
				JsonObject closed = Result(ERR_RANK_CLOSED);
				closed["auditionState"] = nState;
				return closed;
			}
			return Ranking(req, m_Clock.RoundAt(now), false);
		}

		JsonObject Ranking(JsonObject req, int nNum, bool bWithBefore)
		{
			string strUid = Str(req, "hubUid");
			List<Entry> ordered = Ordered(PeekRound(nNum));
			AuditionRound before = bWithBefore ? PeekRound(nNum - 1) : null;

			JsonObject ret = Result(OK);
			ret["auditionNum"] = nNum;
			ret["dressCode"] = m_Clock.DressCode(nNum);
			ret["myRankNum"] = ordered.FindIndex(e => e.hubUid == strUid) + 1;
			ret["myHubNickname"] = strUid;
			if (bWithBefore)
				ret["beforeMyRankNum"] = RankOf(before, strUid);

			JsonArray info = new JsonArray();
			for (int i = 0; i < ordered.Count && i < m_Data.audition.rankingSize; i++)
			{
				JsonObject slot = new JsonObject
				{
					["hubUid"] = NumericUid(ordered[i].hubUid),
					["hubNickname"] = ordered[i].hubUid,
					["rankNum"] = i + 1,
					["voteCount"] = ordered[i].votes,
				};
				if (bWithBefore)
					slot["beforeRankNum"] = RankOf(before, ordered[i].hubUid);
				info.Add(slot);
			}
			ret["infoCount"] = info.Count;
			ret["info"] = info;
			return ret;
		}
		#endregion

		#region save data
		JsonObject UploadSave(JsonObject req)
		{
			JsonObject error;
			Player p = RequirePlayer(req, out error);
			if (p == null)
				return error;
			foreach (string strKey in g_strSaveFileKeys)
				if (!(req[strKey] is JsonValue))
					return Result(ERR_BAD_REQUEST);

			foreach (string strKey in g_strSaveFileKeys)
				p.saveFiles[strKey] = Str(req, strKey);
			p.myExp = (int)Num(req, "myExp");
			p.saveUtc = m_Now();

			JsonObject ret = Result(OK);
			ret["myExp"] = p.myExp;
			return ret;
		}

		JsonObject DownloadSave(JsonObject req)
		{
			Player p = m_Store.FindPlayer(Str(req, "hubUid"));
			if (p == null || p.saveFiles.Count == 0)
				return Result(ERR_NO_SAVE);
			JsonObject ret = Result(OK);
			ret["myExp"] = p.myExp;
			foreach (string strKey in g_strSaveFileKeys)
				ret[strKey] = p.saveFiles[strKey];
			return ret;
		}

		// 게스트가 계정에 연결된 뒤 게스트의 서버 기록을 지움
		JsonObject DeleteGuestSave(JsonObject req)
		{
			string strUid = Str(req, "hubUid"), strGuest = Str(req, "guest_hubUid");
			if (string.IsNullOrEmpty(strUid) || string.IsNullOrEmpty(strGuest) || strUid == strGuest)
				return Result(ERR_BAD_REQUEST);
			JsonObject ret = Result(OK);
			ret["deleted"] = m_Store.State.players.Remove(strGuest);
			return ret;
		}
		#endregion

		#region cash shop events
		// 지금 진행 중인 회차: eventId = id * EVENT_ID_STEP + 회차
		bool FindEvent(DateTime now, Func<ShopEventData, long, bool> match, out ShopEventData found, out long nEventId, out double fRemainSec)
		{
			foreach (ShopEventData ev in m_Data.shopEvents)
			{
				if (now < ev.firstStartUtc)
					continue;
				long nTurn = ev.repeatDays > 0 ? (long)Math.Floor((now - ev.firstStartUtc).TotalDays / ev.repeatDays) : 0;
				DateTime end = ev.firstStartUtc.AddDays(ev.repeatDays * nTurn).AddHours(ev.durationHours);
				long nId = ev.id * EVENT_ID_STEP + nTurn;
				if (now < end && match(ev, nId))
				{
					found = ev;
					nEventId = nId;
					fRemainSec = Math.Floor((end - now).TotalSeconds);
					return true;
				}
			}
			found = null;
			nEventId = -1;
			fRemainSec = 0;
			return false;
		}

		JsonObject ShopEventNotice(JsonObject req)
		{
			ShopEventData ev;
			long nEventId;
			double fRemain;
			if (!FindEvent(m_Now(), (e, id) => true, out ev, out nEventId, out fRemain))
				return Result(ERR_NO_EVENT);

			// 이 버전이 이벤트 상품을 모르면 공지만 (600)
			bool bOld = ServerData.CompareVersion(Str(req, "appVersion"), ev.minAppVersion) < 0;
			JsonObject ret = Result(bOld ? ERR_NO_GIFT : OK);
			ret["eventId"] = nEventId;
			ret["remainTime"] = fRemain;
			ret["info"] = ev.info.DeepClone();
			return ret;
		}

		JsonObject ShopEventItem(JsonObject req)
		{
			ShopEventData ev;
			long nEventId;
			double fRemain;
			long nWanted = (long)Num(req, "eventId");
			if (!FindEvent(m_Now(), (e, id) => id == nWanted, out ev, out nEventId, out fRemain))
			{
				JsonObject none = Result(ERR_NO_EVENT);
				none["info"] = new JsonArray();
				return none;
			}
			JsonObject ret = Result(OK);
			ret["eventId"] = nEventId;
			ret["remainTime"] = fRemain;
			ret["info"] = ev.items.DeepClone();
			return ret;
		}
		#endregion
	}
}
