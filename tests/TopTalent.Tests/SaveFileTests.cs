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
		string dir = Path.Combine(Path.GetTempPath(), "toptalent-save-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "save_n.bin");
		EncryptDecrypt.SetPassword("0123456789ab");
		byte[] content = Encoding.UTF8.GetBytes("{\"m_nCoin\":1200,\"m_nLevel\":3}");
		MemoryStream input = new MemoryStream();
		input.Write(content, 0, content.Length);
		Assert.True(EncryptDecrypt.EncryptFile(input, file));

		MemoryStream output = new MemoryStream();
		Assert.True(EncryptDecrypt.DecryptFile(file, ref output));
		Assert.Equal(content, output.ToArray());

		byte[] raw = File.ReadAllBytes(file);
		raw[raw.Length / 2] ^= 0x5a;
		File.WriteAllBytes(file, raw);
		MemoryStream damaged = new MemoryStream();
		Assert.False(EncryptDecrypt.DecryptFile(file, ref damaged));
		Directory.Delete(dir, true);
	}
}
