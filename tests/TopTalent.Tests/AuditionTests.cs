using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using TopTalentPlayer;
using UnityEngine;
using Xunit;

// The weekly audition against the game-server stand-in: the lobby on the street, the sign-up in the dress room, the
// vote, the rankings, the best dress and the prize; driven as the Player drives it, behind the licence check.
public class AuditionTests
{
	const string Me = "10000001";   // the hub's first guest account on a new data folder

	static SaveData Save { get { return Main.MySaveData; } }

	// A server of our own whose clock stands on a Wednesday noon (UTC) of the audition calendar: voting is open.
	// weeksBack 1 is the week before. Several servers may share one data folder, one after the other.
	static int Server(string dataDir, int weeksBack)
	{
		GameTry.StartServer();
		// 1970-01-05 was a Monday, so whole weeks counted from it always end on a Monday at 00:00
		// UTC.
		DateTime monday = new DateTime(1970, 1, 5, 0, 0, 0, DateTimeKind.Utc);
		// Counts the whole weeks from that Monday to the server time, steps back weeksBack, then
		// adds 2.5 days. If the time is 10.3 weeks on and weeksBack is 0: 70 days + 2.5 days lands
		// on a Wednesday at 12:00.
		int port = GameTry.NewServer(dataDir, monday.AddDays(7 * (Math.Floor((GameTry.ServerTime - monday).TotalDays / 7) - weeksBack) + 2.5));
		// Polls up to 100 × 50 ms, about 5 s, because the new server may not be listening yet.
		// Post gives null until it is.
		for (int i = 0; i < 100 && Post(port, "audition_enter.php", "{\"hubUid\":\"probe\"}") == null; i++) Thread.Sleep(50);
		return port;
	}

	// A request as NetworkMain sends it (data=base64(json)); the answer, or null while the server is not up.
	static JSONObject Post(int port, string command, string json)
	{
		// Only the AggregateException from .Result, as when the connection is refused, becomes
		// null. Any other error, such as a body that is not base64, still reaches the test.
		try
		{
			using (var http = new HttpClient())
			{
				var form = new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("data", Convert.ToBase64String(Encoding.UTF8.GetBytes(json))) });
				string body = http.PostAsync("http://127.0.0.1:" + port + "/game/app/game/" + command, form).Result.Content.ReadAsStringAsync().Result;
				// The answer comes back as base64 of UTF-8 JSON, the same encoding the request
				// used.
				return new JSONObject(Encoding.UTF8.GetString(Convert.FromBase64String(body)));
			}
		}
		catch (AggregateException) { return null; }
	}

	// Other players enter, each with all the fields RequestAuditionJoining sends; odd ones wear the jacket too.
	static void Entrants(int port, int count, int first = 20000000)
	{
		// hubUids run first, first+1, …. Each sign-up must answer result 100. Odd positions wear
		// jacket 3001, so 20000001 has it and 20000000 does not; the best dress test relies on
		// that.
		for (int i = 0; i < count; i++)
			Assert.Equal(100, (int)Post(port, "audition_regist.php", "{\"hubUid\":\"" + (first + i) + "\",\"myExp\":5000,\"strength\":10,\"acting\":10,\"talk\":10,\"charm\":10," +
				"\"onepiece\":-1,\"top\":2002,\"jacket\":" + (i % 2 == 1 ? 3001 : -1) + ",\"bottoms\":4002,\"shoes\":5002,\"bag\":6002,\"accessory\":7001," +
				"\"accessory_necklace\":-1,\"head\":-1,\"9\":-1,\"10\":-1,\"lefthanda\":-1,\"innerup\":301,\"innerdown\":302,\"hair\":102,\"face\":52," +
				"\"body\":-1,\"bodycolor\":1,\"haircolor\":1}").GetField("result").n);
	}

	static void Votes(int port, long uid, int count)
	{
		// Each vote comes from its own voter hubUid, so no two votes share a voter.
		for (int i = 0; i < count; i++)
			Post(port, "audition_vote.php", "{\"hubUid\":\"voter" + uid + "_" + i + "\",\"voteHubUid\":" + uid + "}");
	}

	// This week's entry of that player, as the server keeps it.
	static JSONObject Entry(int port, long uid)
	{
		return Post(port, "audition_show_player.php", "{\"showType\":1,\"showHubUid\":" + uid + "}");
	}

	// The game start behind the check against the given server: guest sign-in, the body of the game start, a new
	// character in the starter dress and shoes who is past the tutorial, the street.
	static void StartOnStreet(int port, bool level10 = true, bool settle = true)
	{
		GameTry.Boot(true);
		// Set after Boot and before Launch, so the game's network requests go to this port.
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER", "127.0.0.1:" + port);
		// a new start of the program
		PopupTask.arrPopupTaskList.Clear();
		PopupTask.g_IsPopupOpened = false;
		LoadTransition.IsLoad = LoadTransition.loadStatusBar = false;
		NetworkMain.g_nNetState = NetworkMain.NetState.NULL;
		NetworkMain.m_bConnectPopupShow = false;
		FriendInfoPopup.IsSubPopup = false;
		StreetMain.m_IsFirstRun = true;
		GameTry.Launch();
		GameTry.Run("call LauncherMain.DoGuestLogin", "frames 20",
			"call ModulePlugin.InitPluginOnGameStart", "call Main.MySaveData.LoadUserXMLData",
			"call Main.MySaveData.GetGrade0Items", "call Main.MySaveData.SaveAll", "call Main.CreateMyCharacter");
		// Later server posts use Me, so the guest sign-in must have produced that uid.
		Assert.Equal(Me, Save.m_strHubUID);
		Save.m_DailyRewardRefillTime = Main.GlobalTime.Date;
		GameTry.Run("call LoadTransition.Load TOPTALENT_Scene2 0.5 null 1,1,1 false");
		WaitFor(() => Application.loadedLevelName == "TOPTALENT_Scene2" && !LoadTransition.IsLoad);
		GameTry.Run("tap g_Button_Next");
		Tap("UI_POPUP_Normal_Panel/Button_Yes");
		GameTry.Run("tap 1001", "tap 5001", "call Main.g_MissionCheck.EndTutorial", "call Main.MySaveData.m_MissionData.SetNewCheck 1",
			"tap g_Button_Exit");
		Tap("UI_POPUP_Normal_Panel/Button_OK");
		WaitFor(() => Application.loadedLevelName == "TOPTALENT_Scene3" && !LoadTransition.IsLoad);
		// The prize test returns here so it can catch the boards of the first connect instead of
		// waiting them out.
		if (!settle) return;
		// the first street visit connects: gifts, prizes, the shop event
		WaitFor(() => NetworkMain.g_nNetState == NetworkMain.NetState.NULL && !PopupTask.g_IsPopupOpened, 60);
		// 3200 experience is level 10, the level at which Join opens.
		if (level10) Save.Exp = 3200;
	}

	static void WaitFor(Func<bool> done, int rounds = 40)
	{
		// Each round runs 2 frames, so the default 40 rounds give 80 frames. On failure, the
		// message names the popup, network state and scene.
		for (int i = 0; i < rounds && !done(); i++) Commands.RunFrames(2);
		Assert.True(done(), "popup " + Popup() + ", network " + NetworkMain.g_nNetState + ", scene " + Application.loadedLevelName);
	}

	static string Popup() { return PopupTask.g_IsPopupOpened ? PopupTask.curTask.strIndex : null; }

	// Taps a control of a popup once the popup board has come up and set its buttons.
	static void Tap(string button)
	{
		GameTry.Run("frames 5", "tap " + button);
	}

	static string Show(string path) { return GameTry.Run("show \"" + path + "\""); }
	/// <summary>
	/// In these tests, a Lock below z -900 means the board is open. At or above it, the lock is
	/// shown.
	/// </summary>
	static float LockZ(string board) { return GameObject.Find("ScriptAudition/" + board + "/Lock").transform.position.z; }

	static void OpenLobby()
	{
		GameTry.Run("tap ScriptObject_Street/ObjLeftBottomButtons/BTN_Audition");
		WaitFor(() => StreetMain.menuState == StreetMain.StreetMenuState.Audition);
		Settle();
	}

	// No request on its way, no network board up or to be closed, as when a player looks at the screen.
	static void Settle()
	{
		WaitFor(() => NetworkMain.g_nNetState == NetworkMain.NetState.NULL && !PopupTask.g_bReservedToClose && Popup() != "POPUP_STR_NETWORKUPDOWN_OK");
	}

	// Opens a page of the audition stage from the lobby's Vote or Ranking board or the street's Best dress button.
	static void OpenStage(string button)
	{
		GameTry.Run("tap " + button);
		WaitFor(() => Application.loadedLevelName == "TOPTALENT_Scene9" && !LoadTransition.IsLoad);
	}

	static AuditionCharacterAnimater.CharAniState Side(int side) { return AuditionCharacterAnimater.s_Script.GetAniState((AuditionSub.CharSide)side); }

	static long Shown(int side) { return (long)AuditionSub.m_jsonCharacterDatas[side].GetField("hubUid").n; }

	// Job 1: audition_enter.php fills the lobby with the week's number and dress code; with 20 entrants voting is
	// open, and the Join board opens at level 10.
	[Fact]
	public void LobbyShowsTheWeeksAuditionAndItsLocks()
	{
		// Each test uses a new data folder, so entrants and votes never carry over from another
		// test.
		int port = Server(GameTry.NewFolder("audition-server"), 0);
		Entrants(port, 20);
		StartOnStreet(port, level10: false);
		OpenLobby();
		JSONObject week = Post(port, "audition_enter.php", "{\"hubUid\":\"" + Me + "\"}");
		Assert.Equal(week.GetField("auditionNum").n, AuditionMain.s_Json.GetField("auditionNum").n);
		Assert.Equal(1, (int)AuditionMain.s_Json.GetField("auditionState").n);
		Assert.Contains("\"" + (int)week.GetField("auditionNum").n + " times\"", Show("m_ObjTitle/TEXT_Value"));
		Assert.Contains("\"" + Main.g_StringDataTable.GetStringDressCode((int)week.GetField("dressCode").n) + "\"", Show("m_ObjTitle/TEXT_DressCode"));
		// With 20 entrants, Vote and Ranking are both open.
		Assert.True(LockZ("m_ObjVote") < -900 && LockZ("m_ObjRanking") < -900);
		// below level 10 the Join board stays locked, with its message; at level 10 it opens
		Assert.True(LockZ("m_ObjJoining") > -900);
		Assert.Contains(Main.g_StringDataTable.GetStringData(175), Show("m_ObjJoining/TEXT_Massage"));
		Save.Exp = 3200;
		GameTry.Run("frames 2");
		Assert.True(LockZ("m_ObjJoining") < -900);
		// refreshed once the votes are being counted: every board locks
		AuditionMain.Reset(AuditionMain.s_Json);
		AuditionMain.s_Json.GetField("auditionState").n = 2;
		GameTry.Run("frames 2");
		Assert.True(LockZ("m_ObjJoining") > -900 && LockZ("m_ObjVote") > -900 && LockZ("m_ObjRanking") > -900);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// A running week with fewer than 20 entrants still counts as joining: Vote is locked and the ranking page opens
	// on last week's tab with this week's tab locked; once the 20th enters, both open on this week.
	[Fact]
	public void RunningWeekUnderTwentyEntrantsCountsAsJoining()
	{
		int port = Server(GameTry.NewFolder("audition-server"), 0);
		Entrants(port, 19);
		StartOnStreet(port);
		OpenLobby();
		Assert.True(LockZ("m_ObjVote") > -900);
		Assert.Contains(Main.g_StringDataTable.GetStringData(180), Show("m_ObjVote/TEXT_Massage"));
		// nobody entered last week: the page asks for no one, and the server's error leads back to the street
		OpenStage("ScriptAudition/m_ObjRanking");
		// Last week has no round on this server, so the page's request fails and the error board
		// comes up.
		WaitFor(() => Popup() == "POPUP_STR_AUDITIONFAILNETWORK_OK");
		Assert.True(GameObject.Find("BTN_RankGroup_B").GetComponent<UIRadioBtn>().Value);
		Assert.Contains(Main.g_StringDataTable.GetStringData(180), Show("BTN_RankGroup_A/RankGroup_Lock"));

		// 20000019 follows the 19 entrants 20000000–20000018 and makes 20.
		Entrants(port, 1, 20000019);
		Tap("UI_POPUP_Normal_Panel/Button_OK");
		WaitFor(() => Application.loadedLevelName == "TOPTALENT_Scene3" && !LoadTransition.IsLoad);
		OpenLobby();
		Assert.True(LockZ("m_ObjVote") < -900);
		OpenStage("ScriptAudition/m_ObjRanking");
		WaitFor(() => AuditionSub.m_jsonCharacterDatas[1] != null);
		Assert.True(GameObject.Find("BTN_RankGroup_A").GetComponent<UIRadioBtn>().Value);
		// No votes are cast, so the ranking shows the first entrant.
		Assert.Equal(20000000, Shown(1));
	}

	// Job 2: Join opens the dress room in sign-up mode; Yes sends the worn outfit to audition_regist.php, the OK
	// leads back to the street, and Join waits five minutes. Not dressed to go out, the game warns and sends nothing.
	[Fact]
	public void SignUpRegistersTheWornOutfit()
	{
		int port = Server(GameTry.NewFolder("audition-server"), 0);
		StartOnStreet(port);
		OpenLobby();
		GameTry.Run("tap ScriptAudition/m_ObjJoining");
		WaitFor(() => Application.loadedLevelName == "TOPTALENT_Scene4" && !LoadTransition.IsLoad);
		Settle();
		Assert.Equal(EnumList.MenuDepth.Audition_Joining, StatusBarPanel.g_CurMenuScene);
		Assert.Contains("dress code", Show("g_ButtonAuditionTopMassage/TEXT_Tip"));

		// With the shoes off, the character is not dressed to go out.
		Main.g_MyCharacter.UndressItem(EnumList.ItemGroup.Shoes);
		GameTry.Run("tap Button_Joining");
		Assert.Equal("POPUP_STR_WARNINGAUDITIONJOIN_OK", Popup());
		Tap("UI_POPUP_Normal_Panel/Button_OK");
		// The server still has no entry for Me, so the refused sign-up sent nothing.
		Assert.Equal(410, (int)Entry(port, long.Parse(Me)).GetField("result").n);

		ItemData shoes = null;
		Main.g_ItemDataTable.LookupData(5001, ref shoes);
		Main.g_MyCharacter.ChangeItem(shoes);
		GameTry.Run("tap Button_Joining");
		Assert.Equal("POPUP_STR_AUDITIONJOIN_YESNO", Popup());
		Tap("UI_POPUP_Normal_Panel/Button_Yes");
		WaitFor(() => Popup() == "POPUP_STR_AUDITIONJOIN_OK");
		JSONObject entry = Entry(port, long.Parse(Me));
		// These are the starter dress and shoes tapped in StartOnStreet.
		Assert.Equal(1001, (int)entry.GetField("onepiece").n);
		Assert.Equal(5001, (int)entry.GetField("shoes").n);
		Assert.Equal(3200, (int)entry.GetField("myExp").n);
		// The range allows for the frames that pass between the sign-up and this check.
		Assert.InRange((Save.VoteRejoinTime - Main.GlobalTime).TotalMinutes, 4.9, 5.0);

		Tap("UI_POPUP_Normal_Panel/Button_OK");
		WaitFor(() => Application.loadedLevelName == "TOPTALENT_Scene3" && !LoadTransition.IsLoad);
		OpenLobby();
		Assert.True(NetworkMain.m_UserInfo.bUserAuditionRegisted);
		Assert.True(LockZ("m_ObjJoining") > -900);
		// A countdown under five minutes starts with "04:".
		Assert.Contains("04:", Show("m_ObjJoining/TEXT_DayValue"));
	}

	// Job 3: the vote page dresses and shows two entrants; choosing one votes for it on the server, spends a vote,
	// fills the gift gauge by one, and the other side brings a new rival.
	[Fact]
	public void VoteCountsTheChoiceAndBringsANewRival()
	{
		int port = Server(GameTry.NewFolder("audition-server"), 0);
		Entrants(port, 20);
		StartOnStreet(port);
		OpenLobby();
		OpenStage("ScriptAudition/m_ObjVote");
		WaitFor(() => Side(0) == AuditionCharacterAnimater.CharAniState.WaitUserInput && Side(1) == AuditionCharacterAnimater.CharAniState.WaitUserInput);
		long left = Shown(0), right = Shown(1);
		Assert.NotEqual(left, right);
		Assert.Contains("\"" + left + "\"", Show("HubName01/TEXT_HubName"));
		Assert.Contains("\"" + right + "\"", Show("HubName02/TEXT_HubName"));
		// the entrant on the left wears her own top on the girl made for the stage
		Assert.True(GameObject.Find("g_CharacterPoints[0]/Girl(Clone)/Girl_top_2002").GetComponent<SkinnedMeshRenderer>().enabled);
		Assert.True(AuditionSubVote.m_bEnableChoice);

		GameTry.Run("tap BTN_Choice_Normal_Left");
		// Up to 80 rounds, because the new rival has to be fetched and dressed first.
		WaitFor(() => AuditionSub.m_jsonCharacterDatas[1] != null && Side(1) == AuditionCharacterAnimater.CharAniState.WaitUserInput, 80);
		Assert.Equal(1, (int)Entry(port, left).GetField("voteCount").n);
		Assert.Equal(0, (int)Entry(port, right).GetField("voteCount").n);
		Assert.Equal(SaveData.VOTE_MAX_NUM - 1, Save.Vote);
		Assert.Equal(1, Save.VoteGift);
		Assert.Contains("\"1/" + SaveData.VOTEGIFT_MAX_NUM + "\"", Show("Gauge_Choice/ChoiceValue"));
		Assert.Equal(left, Shown(0));
		Assert.NotEqual(left, Shown(1));
		// The voted uid is kept in the save's vote record.
		Assert.Equal(left.ToString(), Save.VoteRecodeHubUIDs[0]);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Without votes the choice is refused with a warning and nothing is sent; the vote that fills the gauge opens
	// the vote gift (SelectRandomGiftPopup over votegift_table) and empties the gauge.
	[Fact]
	public void EmptyVotesAreRefusedAndAFullGaugeOpensTheGift()
	{
		int port = Server(GameTry.NewFolder("audition-server"), 0);
		Entrants(port, 20);
		StartOnStreet(port);
		OpenLobby();
		OpenStage("ScriptAudition/m_ObjVote");
		WaitFor(() => AuditionSubVote.m_bEnableChoice);
		long left = Shown(0);

		Save.Vote = 0;
		GameTry.Run("tap BTN_Choice_Normal_Left");
		Assert.Equal("POPUP_STR_WARNINGVOTE_OK", Popup());
		Assert.Equal(0, (int)Entry(port, left).GetField("voteCount").n);
		Tap("UI_POPUP_Normal_Panel/Button_OK");

		Save.Vote = 1;
		// The gauge stands one short of full, so this single vote fills it.
		Save.VoteGift = (ushort)(SaveData.VOTEGIFT_MAX_NUM - 1);
		GameTry.Run("tap BTN_Choice_Normal_Left", "frames 5");
		Assert.Equal(1, (int)Entry(port, left).GetField("voteCount").n);
		Assert.True(FriendInfoPopup.IsSubPopup);
		Assert.Equal(0, Save.VoteGift);
		SelectRandomGiftPopup gift = GameObject.Find("Friend_RewardPanel(Clone)").GetComponent<SelectRandomGiftPopup>();
		Assert.Contains(Main.g_StringDataTable.GetStringData(1008), gift.TextMessage.Text);
		// a box opens on one of votegift_table's gifts and pays it
		uint coin = Save.Coin, cash = Save.Cash;
		GameTry.Run("tap ButtonGiftBox_3");
		Assert.Contains(Popup(), new[] { "POPUP_STR_GIFTCOIN_OK", "POPUP_STR_GIFTCASH_OK", "POPUP_STR_GIFTENERGY_OK", "RewardItem" });
		// Any of the four boards is accepted. The box either pays coins or cash, gives energy, or
		// adds item 7002.
		Assert.True(Save.Coin > coin || Save.Cash > cash || Popup() == "POPUP_STR_GIFTENERGY_OK" || Save.m_ItemList.IsExist(7002));
		// a gift whose every box is an item the player owns still opens
		GameObject panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Club/Friend_RewardPanel"));
		GameTry.Run("frames 1");
		var lists = (RandomGiftLists)typeof(SelectRandomGiftPopup).GetField("randomGiftLists", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel.GetComponent<SelectRandomGiftPopup>());
		// Fills all 8 boxes with items whose only candidate is 1001, the starter dress the player
		// already owns.
		for (int i = 0; i < 8; i++) lists.m_Datas[i] = new RandomGiftData { m_Type = EnumList.RandomGiftType.Item };
		lists.m_CandidateItems.Add(1001);
		Assert.True(Save.m_ItemList.IsExist(1001));
		// Runs on a task with a 5 s limit, so an OpenBox that never settles fails the test instead
		// of hanging it.
		Assert.True(System.Threading.Tasks.Task.Run(() => panel.SendMessage("OpenBox", 5)).Wait(5000));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 4: the ranking page reads last week's (audition_show_result.php) and this week's (audition_current_rank.php)
	// ranks, ordered by votes; a tapped rank is shown on the stage (audition_show_player.php); last week's tab marks
	// my rank and whether each rank rose, fell or is new.
	[Fact]
	public void RankingShowsBothWeeksAndTheChosenEntrant()
	{
		string data = GameTry.NewFolder("audition-server");
		// Last week: Me has 2 votes and 20000002 has 1, so they rank 1 and 2.
		int last = Server(data, 1);
		Entrants(last, 3);
		Post(last, "audition_regist.php", "{\"hubUid\":\"" + Me + "\",\"onepiece\":1001,\"shoes\":5001}");
		Votes(last, long.Parse(Me), 2);
		Votes(last, 20000002, 1);
		// The same folder keeps last week's round, so this server can answer for both weeks.
		int port = Server(data, 0);
		Entrants(port, 20);
		// This week: 20000007 has 3 votes and ranks first, and 20000004 has 2 and ranks second.
		Votes(port, 20000007, 3);
		Votes(port, 20000004, 2);
		StartOnStreet(port);
		OpenLobby();
		OpenStage("ScriptAudition/m_ObjRanking");
		WaitFor(() => AuditionSub.m_jsonCharacterDatas[1] != null);
		Assert.True(GameObject.Find("BTN_RankGroup_A").GetComponent<UIRadioBtn>().Value);
		Assert.Contains("\"20000007\"", Show("Slot1/20000007/TEXT_HubName"));
		Assert.Contains("\"20000004\"", Show("Slot2/20000004/TEXT_HubName"));
		Assert.Equal(20000007, Shown(1));
		// Me did not enter this week, so there is no own rank to show.
		Assert.Contains("\"----\"", Show("g_ButtonMyRank/RankValue"));

		GameTry.Run("tap 20000004");
		WaitFor(() => AuditionSub.m_jsonCharacterDatas[1] != null && Shown(1) == 20000004);
		Assert.Equal(2, (int)AuditionSub.m_jsonCharacterDatas[1].GetField("voteCount").n);

		GameTry.Run("tap BTN_RankGroup_B");
		WaitFor(() => AuditionSub.m_jsonCharacterDatas[1] != null);
		Assert.Equal(long.Parse(Me), Shown(1));
		Assert.Contains("\"1\"", Show("g_ButtonMyRank/RankValue"));
		Assert.Contains("\"" + Me + "\"", Show("Slot1/" + Me + "/TEXT_HubName"));
		Assert.Contains("\"20000002\"", Show("Slot2/20000002/TEXT_HubName"));
		// nobody entered the week before last: every rank is new (mark 2 of Up, Down, New, Stay)
		Assert.Contains("g_objRankMarks[2](Clone)", Show("Slot1"));
		// ranked on a list that came empty: the own rank can still be tapped
		AuditionSubRanking.SetDataNowWeek(new JSONObject("{\"auditionNum\":1,\"dressCode\":1,\"myRankNum\":3,\"myHubNickname\":\"" + Me + "\",\"infoCount\":0}"));
		Assert.DoesNotContain("exception", GameTry.Run("tap BTN_RankGroup_A", "tap g_ButtonMyRank"));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 5: the best dress page dresses last week's winners in turn and lists their items; an item not owned is
	// bought through the shop's buy path (SaveData.BuyItem) after a second tap and Yes.
	[Fact]
	public void BestDressSellsAWinnersItem()
	{
		string data = GameTry.NewFolder("audition-server");
		int last = Server(data, 1);
		Entrants(last, 3);
		// 20000001 has 2 votes and wins, and 20000000 has 1 and comes second. Nobody enters this
		// week, so the page shows last week.
		Votes(last, 20000001, 2);
		Votes(last, 20000000, 1);
		int port = Server(data, 0);
		StartOnStreet(port);
		// Coins for the purchase below, which costs 300.
		Save.IncomeCoin(1000);
		OpenStage("ScriptObject_Street/ObjLeftBottomButtons/BTN_BestDress");
		WaitFor(() => AuditionSub.m_jsonCharacterDatas[0] != null && Side(0) == AuditionCharacterAnimater.CharAniState.WaitUserInput, 80);
		Assert.Equal(20000001, Shown(0));
		Assert.Contains("\"20000001\"", Show("HubName01/TEXT_HubName"));
		// 20000001 is an odd position and wears jacket 3001. The check at 765 shows the list
		// changes with the winner.
		Assert.Contains("3001 (UIRadioBtn", Show("g_objBestDressUIs[0]/ScrollList"));

		GameTry.Run("tap BTN_BestDress2");
		WaitFor(() => AuditionSub.m_jsonCharacterDatas[0] != null && Shown(0) == 20000000 && Side(0) == AuditionCharacterAnimater.CharAniState.WaitUserInput, 80);
		Assert.Contains("\"20000000\"", Show("HubName01/TEXT_HubName"));
		Assert.DoesNotContain("3001 (UIRadioBtn", Show("g_objBestDressUIs[0]/ScrollList"));

		uint coin = Save.Coin;
		// The first tap only selects the item and shows its name. The second tap asks to buy.
		GameTry.Run("tap 2002");
		Assert.Contains("\"Sequin top\"", Show("TEXT_Dress_Name"));
		Assert.Null(Popup());
		GameTry.Run("tap 2002");
		Assert.Equal("POPUP_STR_BUYCOINITEM_YESNO", Popup());
		Tap("UI_POPUP_Normal_Panel/Button_Yes");
		Assert.True(Save.m_ItemList.IsExist(2002));
		Assert.Equal(coin - 300, Save.Coin);
		Assert.Contains("g_ItemSlotPrefabPayCheck(Clone)", Show("ItemSlot0/2002"));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	// Job 6: on the first street visit the connect chain asks my_audition_prize_step1.php; last week's winner gets
	// the tiara, shown, then the audition pass; each OK sends step 2, and the chain ends when none is left.
	[Fact]
	public void PrizeIsPaidAndShownOnTheStreet()
	{
		string data = GameTry.NewFolder("audition-server");
		int last = Server(data, 1);
		Entrants(last, 3);
		// Me is last week's only entrant with votes, so Me takes rank 1 and the prize.
		Post(last, "audition_regist.php", "{\"hubUid\":\"" + Me + "\",\"onepiece\":1001,\"shoes\":5001}");
		Votes(last, long.Parse(Me), 2);
		int port = Server(data, 0);
		// Not settled, so the tiara board is still up when the wait starts.
		StartOnStreet(port, settle: false);
		WaitFor(() => Popup() == "POPUP_STR_AUDITIONTIARA_OK", 60);
		GameTry.Run("frames 5");
		string board = Show("UI_POPUP_Reward_Panel/Text_Content");
		Assert.True(board.Contains("rank 1! Here is your tiara."), board);
		Assert.True(Save.m_ItemList.IsExist(17077));

		Tap("UI_POPUP_Reward_Panel/Button_OK");
		Assert.Equal("RewardItem", Popup());
		Tap("UI_POPUP_Reward_Panel/Button_OK");
		WaitFor(() => Popup() == "POPUP_STR_AUDITIONPASS_OK");
		Assert.True(Save.m_CareerSaveData.HasAuditionPass(101));
		Tap("UI_POPUP_Normal_Panel/Button_OK");
		WaitFor(() => NetworkMain.g_nNetState == NetworkMain.NetState.NULL && Popup() != "POPUP_STR_AUDITIONPASS_OK", 60);
		// Asked again once the chain has ended, the server answers 460: nothing is left to pay.
		Assert.Equal(460, (int)Post(port, "my_audition_prize_step1.php", "{\"hubUid\":\"" + Me + "\"}").GetField("result").n);
		Assert.Empty(PlayerLoop.Exceptions);
	}

}
