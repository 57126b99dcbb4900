using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

public class TableTests
{
	/// <summary>
	/// CallerFilePath fills in the path of this file at compile time. The source folder is src, two
	/// folders above it.
	/// </summary>
	static string SourceText([CallerFilePath] string self = "")
	{
		string src = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(self), "..", "..", "src"));
		return string.Join("\n", Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText));
	}

	// The launcher's table loading over the shipped files: every popup and push the code opens, and every
	// string it asks for by number, is there in the player's language, and so are the starter items.
	[Fact]
	public void LauncherLoadsEveryTableTheJobsLookUp()
	{
		GameTry.Boot(true);
		GameTry.Launch();
		string code = SourceText();
		// Every quoted POPUP_STR_ or PUSH_ key in the source, each checked once. The key is also
		// the failure message.
		foreach (string key in Regex.Matches(code, "\"((POPUP_STR|PUSH)_[A-Z0-9_]+)\"").Select(m => m.Groups[1].Value).Distinct())
		{
			PopupData data = null;
			Assert.True(Main.g_PopupDataTable.LookupData(key, ref data), key);
		}
		// Every literal number passed to GetStringData must give a non-empty string.
		foreach (int id in Regex.Matches(code, @"GetStringData\((\d+)\)").Select(m => int.Parse(m.Groups[1].Value)).Distinct())
			Assert.False(string.IsNullOrEmpty(Main.g_StringDataTable.GetStringData(id)), "string " + id);
		ItemData item = null;
		// The grade-0 starter items the game start hands out must all be in the item table.
		foreach (int grade0 in new[] { 1001, 2001, 4001, 5001, 6001 })
			Assert.True(Main.g_ItemDataTable.LookupData(grade0, ref item), "item " + grade0);
	}

	// A collection whose reward is an item id past 16 bits loads with the rest of its table.
	[Fact]
	public void CollectionRewardPastSixteenBitsLoads()
	{
		System.Environment.SetEnvironmentVariable("TOPTALENT_DATA", GameTry.NewFolder("data"));
		string path = EnumList.GetFilePath() + MyUtil.EXTRACT_XML_FOLDER + "collection_big.xml";
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		// 70001 is above 65535, so the reward value must be read wider than 16 bits.
		File.WriteAllText(path, "<table><collection><index>7</index><rewardvalue>70001</rewardvalue></collection></table>");
		CollectionDataTable table = new CollectionDataTable();
		table.Load("collection_big", false);
		CollectionData data = null;
		Assert.True(table.LookupData(7, ref data));
		Assert.Equal(70001u, data.m_nRewardValue);
	}
}
