using System;
using System.IO;
using System.Text;
using Xunit;

public class SaveFileTests
{
	// A save stream written encrypted with its MD5 trailer reads back whole; a changed byte makes the file read as damaged.
	[Fact]
	public void EncryptedSaveFileReadsBackAndRejectsTampering()
	{
		// A fresh folder for each run, so no other run's file is read.
		string dir = Path.Combine(Path.GetTempPath(), "toptalent-save-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "save_n.bin");
		// Writing and reading must use the same password.
		EncryptDecrypt.SetPassword("0123456789ab");
		byte[] content = Encoding.UTF8.GetBytes("{\"m_nCoin\":1200,\"m_nLevel\":3}");
		MemoryStream input = new MemoryStream();
		input.Write(content, 0, content.Length);
		Assert.True(EncryptDecrypt.EncryptFile(input, file));

		MemoryStream output = new MemoryStream();
		Assert.True(EncryptDecrypt.DecryptFile(file, ref output));
		Assert.Equal(content, output.ToArray());

		byte[] raw = File.ReadAllBytes(file);
		// Flipping bits in the byte halfway through the file must make the MD5 check fail.
		raw[raw.Length / 2] ^= 0x5a;
		File.WriteAllBytes(file, raw);
		MemoryStream damaged = new MemoryStream();
		Assert.False(EncryptDecrypt.DecryptFile(file, ref damaged));
		Directory.Delete(dir, true);
	}

	// The hub id file is read back past the version number written before the id.
	[Fact]
	public void HubIdFileReadsBack()
	{
		Environment.SetEnvironmentVariable("TOPTALENT_DATA", GameTry.NewFolder("data"));
		Main.MySaveData.SaveHubUniqueID("hub42");
		// Cleared before the read, so the id can only come from the file. It is cleared again
		// afterwards because the field is static.
		SaveData.m_strDirName = string.Empty;
		bool read = Main.MySaveData.GetHubUniqueID();
		string dir = SaveData.m_strDirName;
		SaveData.m_strDirName = string.Empty;
		Assert.True(read);
		Assert.Equal("hub42", dir);
	}

	// A mission save from a time of fewer ability jobs loads whole, the counts after the jobs' included.
	[Fact]
	public void MissionSaveWithFewerAbilityJobsLoadsWhole()
	{
		GameTry.Boot(true);
		GameTry.Launch();
		GameTry.Run("call Main.MySaveData.Load");
		SaveData save = Main.MySaveData;
		// 18 counts, two fewer than the 20 a load gives. Index 17, the last of the short array,
		// and the item count saved after the array must both come back.
		save.m_MissionData.m_nAbilityJobCount = new uint[18];
		save.m_MissionData.m_nAbilityJobCount[17] = 9;
		save.m_MissionData.m_nItemBuyCounts[6] = 4;
		save.SaveAll();
		save.Load();
		Assert.Equal(20, save.m_MissionData.m_nAbilityJobCount.Length);
		Assert.Equal(9u, save.m_MissionData.m_nAbilityJobCount[17]);
		Assert.Equal(4, save.m_MissionData.m_nItemBuyCounts[6]);
	}
}
