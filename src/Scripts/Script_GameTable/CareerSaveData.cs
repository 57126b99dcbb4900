/*
 * Keeps career progress and audition passes in one JSON tree and stores it encrypted in a file.
 * Load decrypts, checks the leading key string, parses the JSON and runs Update so both top-level
 * objects exist; any exception is swallowed. The getters create missing career, studio and action
 * records as they go, so reads change m_Json too, and nothing reaches the file until Save. Pass
 * expiry dates are round-trip strings compared against Main.GlobalTime.
 */
using UnityEngine;
using System;
using System.IO;
using System.Globalization;

// save_c.bin : key string + JSON
// { "Careers" : { "<kind>" : { "CompleteCount", "Rewards" : { "<star>" : true }, "PassDate",
//                              "Studios" : { "<setNo>" : { "CompleteCount", "Actions" : [ { "Job", "CompleteCount" } ] } } } },
//   "AuditionPass" : { "<cash item 101..103>" : expire date } }
public class CareerSaveData {
	#region CONSTANTS
	/// <summary>
	/// Written before the JSON; Load drops a file whose first string differs and keeps m_Json as it
	/// was.
	/// </summary>
	private const string KEY_CAREER = "cArEeRjOb";
	#endregion
	#region DATA
	public JSONObject	m_Json;
	#endregion


	#region CONSTRUCTOR
	public CareerSaveData()
	{
		m_Json			= new JSONObject(JSONObject.Type.OBJECT);
	}
	#endregion

	#region FUNCTIONS
	public void Init()
	{
		m_Json			= new JSONObject(JSONObject.Type.OBJECT);
		Update();
	}

	/// <summary>
	/// Adds only the top-level objects that are missing and keeps existing ones, so a file saved
	/// without one of them still loads into a usable tree.
	/// </summary>
	public void Update()
	{
		if(false == m_Json.HasField("Careers")) {
			m_Json.AddField("Careers", new JSONObject(JSONObject.Type.OBJECT));
		}
		if(false == m_Json.HasField("AuditionPass")) {
			m_Json.AddField("AuditionPass", new JSONObject(JSONObject.Type.OBJECT));
		}
	}

	public void Load(string path)
	{
		try {
			FileInfo file = new FileInfo(path);
			// With no file yet, the current m_Json is written out and kept.
			if (null == file || false == file.Exists)	{ Save(path); return; }

			MemoryStream stream	= new MemoryStream();
			if(false == EncryptDecrypt.DecryptFile(path, ref stream)) {
				stream.Close(); return;
			}

			// Reads in the order Save writes: the length-prefixed key string, then the JSON text.
			using (BinaryReader br = new BinaryReader(stream)) {
				if(br.ReadString() != KEY_CAREER) {
					stream.Close(); return;
				}

				m_Json	= new JSONObject(br.ReadString());
				Update();
			}
			stream.Close();
		} catch (System.Exception) {
		}
	}

	public void Save(string path)
	{
		try {
			using (MemoryStream stream = new MemoryStream()) {
				using (BinaryWriter bw = new BinaryWriter(stream)) {
					bw.Write(KEY_CAREER);
					bw.Write(m_Json.ToString());

					EncryptDecrypt.EncryptFile(stream, path);
				}
			}
		} catch (System.Exception) {
		}
	}

	/// <summary>
	/// Needs the "Careers" object that Init, Update or Load provide. Kind 12 gives key "12"; a new
	/// record starts with CompleteCount 0 and empty Rewards and Studios, and an existing one is
	/// returned as is.
	/// </summary>
	public JSONObject AddCareer(uint kind)
	{
		JSONObject careers	= m_Json.GetField("Careers");
		string key			= kind.ToString();

		if(false == careers.HasField(key)) {
			JSONObject career	= new JSONObject(JSONObject.Type.OBJECT);
			career.AddField("CompleteCount", 0);
			career.AddField("Rewards", new JSONObject(JSONObject.Type.OBJECT));
			career.AddField("Studios", new JSONObject(JSONObject.Type.OBJECT));
			careers.AddField(key, career);
		}

		return careers.GetField(key);
	}

	// the career record, made on first use.
	public JSONObject GetCareer(uint kind)
	{
		return AddCareer(kind);
	}

	public JSONObject GetStudio(uint kind, ushort setNo)
	{
		JSONObject studios	= GetCareer(kind).GetField("Studios");
		string key			= setNo.ToString();

		if(false == studios.HasField(key)) {
			JSONObject studio	= new JSONObject(JSONObject.Type.OBJECT);
			studio.AddField("CompleteCount", 0);
			studio.AddField("Actions", new JSONObject(JSONObject.Type.ARRAY));
			studios.AddField(key, studio);
		}

		JSONObject ret = studios.GetField(key);
		if(null == ret.GetField("Actions")) {
			ret.AddField("Actions", new JSONObject(JSONObject.Type.ARRAY));
		}
		return ret;
	}

	// the progress of one job in the current round of a studio set.
	public JSONObject GetAction(uint kind, ushort setNo, uint jobIndex)
	{
		JSONObject actions	= GetStudio(kind, setNo).GetField("Actions");

		// This is a linear search on Job. The first call for job 3 appends {Job: 3, CompleteCount:
		// 0}, and later calls return that same object, so edits to it change m_Json.
		foreach(JSONObject action in actions.list) {
			if((uint)action.GetField("Job").n == jobIndex) {
				return action;
			}
		}

		JSONObject newAction	= new JSONObject(JSONObject.Type.OBJECT);
		newAction.AddField("Job", (int)jobIndex);
		newAction.AddField("CompleteCount", 0);
		actions.Add(newAction);

		return newAction;
	}

	public bool HasRewardRecord(uint kind, uint star)
	{
		return GetCareer(kind).GetField("Rewards").HasField(star.ToString());
	}

	public void AddRewardRecord(uint kind, uint star)
	{
		JSONObject rewards	= GetCareer(kind).GetField("Rewards");
		if(false == rewards.HasField(star.ToString())) {
			rewards.AddField(star.ToString(), true);
		}
	}

	// the career was completed : the date it was passed, after that it needs no audition pass.
	public void MakeAuditionPassOver(JSONObject career)
	{
		// Round-trip "o" text, the format TryGetDate reads back.
		string strDate	= Main.GlobalTime.ToString("o", CultureInfo.InvariantCulture);
		if(career.HasField("PassDate")) {
			career.GetField("PassDate").str	= strDate;
		} else {
			career.AddField("PassDate", strDate);
		}
	}

	// an audition pass given by the server, for m_nDurationTimeDay days more.
	public void applyAuditionPass(CashItemData item)
	{
		JSONObject passes	= m_Json.GetField("AuditionPass");
		string key			= item.m_nIndex.ToString();

		DateTime dateStart	= Main.GlobalTime;
		DateTime dateExpire;
		// An unexpired pass is extended from its end, otherwise from now. With 2 days left and a
		// 30-day item, the new end is now plus 32 days; an expired or unreadable date gives now
		// plus 30.
		if(passes.HasField(key) && TryGetDate(passes.GetField(key).str, out dateExpire) && dateExpire > dateStart) {
			dateStart	= dateExpire;
		}

		string strExpire	= dateStart.AddDays(item.m_nDurationTimeDay).ToString("o", CultureInfo.InvariantCulture);
		if(passes.HasField(key)) {
			passes.GetField(key).str	= strExpire;
		} else {
			passes.AddField(key, strExpire);
		}

		// the pass is a cash item with a duration too: the status bar shows it, the item list ends it and pushes its end.
		Main.MySaveData.m_ItemList.AddUnStackCashItem(item);
		// Only the item list is saved here; the new expiry in m_Json reaches the file only when
		// Save is called.
		Main.MySaveData.SaveItemList();
	}

	public bool HasAuditionPass(int passIndex)
	{
		JSONObject passes	= m_Json.GetField("AuditionPass");
		string key			= passIndex.ToString();

		DateTime dateExpire;
		// An expiry equal to Main.GlobalTime already counts as over, and an unparsable date counts
		// as no pass.
		return passes.HasField(key) && TryGetDate(passes.GetField(key).str, out dateExpire) && dateExpire > Main.GlobalTime;
	}

	private static bool TryGetDate(string str, out DateTime date)
	{
		return DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date);
	}
	#endregion
}
