using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

public class TableTests
{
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
		foreach (string key in Regex.Matches(code, "\"((POPUP_STR|PUSH)_[A-Z0-9_]+)\"").Select(m => m.Groups[1].Value).Distinct())
		{
			PopupData data = null;
			Assert.True(Main.g_PopupDataTable.LookupData(key, ref data), key);
		}
		foreach (int id in Regex.Matches(code, @"GetStringData\((\d+)\)").Select(m => int.Parse(m.Groups[1].Value)).Distinct())
			Assert.False(string.IsNullOrEmpty(Main.g_StringDataTable.GetStringData(id)), "string " + id);
		ItemData item = null;
		foreach (int grade0 in new[] { 1001, 2001, 4001, 5001, 6001 })
			Assert.True(Main.g_ItemDataTable.LookupData(grade0, ref item), "item " + grade0);
	}
}
