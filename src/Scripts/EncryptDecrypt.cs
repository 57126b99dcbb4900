/*
 * Encrypts a memory stream to a file and back with Rijndael, using a 16-byte MD5 trailer as an
 * integrity check. SetPassword must run first, because it derives the shared key that both
 * directions use as key and IV. EncryptFile appends the plaintext's MD5 before encrypting.
 * DecryptFile decrypts, recomputes the MD5 over everything except the last 16 bytes, and keeps the
 * result only when the two match.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class EncryptDecrypt
{
	public static string salt = "SALT_KEY";
	static RijndaelManaged RMCrypto = new RijndaelManaged();
	/// <summary>
	/// Set by SetPassword and null until then, so the file methods fail inside their try blocks if
	/// it has not run.
	/// </summary>
	static byte[] key;

	/// <summary>
	/// Encrypts the password's UTF-16 bytes with the salt bytes as both key and IV, then hashes the
	/// ciphertext with MD5, giving a 16-byte key. The salt's byte length must therefore be a valid
	/// Rijndael key size that also matches the block size.
	/// </summary>
	public static void SetPassword(string str)
	{
		byte[] passByte = Encoding.Unicode.GetBytes(str);
		byte[] saltByte = Encoding.Unicode.GetBytes(salt);
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, RMCrypto.CreateEncryptor(saltByte, saltByte), CryptoStreamMode.Write);
		cryptoStream.Write(passByte, 0, passByte.Length);
		cryptoStream.FlushFinalBlock();
		passByte = memoryStream.ToArray();
		memoryStream.Close();
		cryptoStream.Close();
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		key = md5.ComputeHash(passByte);
	}

	/// <summary>
	/// The caller's stream grows by the 16 hash bytes. Any exception, including a failure to open
	/// the file, returns false.
	/// </summary>
	public static bool EncryptFile(MemoryStream inputStream, string outputFile)
	{
		try
		{
			using (FileStream fileStream = new FileStream(outputFile, FileMode.Create))
			{
				using (CryptoStream cs = new CryptoStream(fileStream, RMCrypto.CreateEncryptor(key, key), CryptoStreamMode.Write))
				{
					inputStream.Seek(0, SeekOrigin.Begin);
					byte[] streamMD5Bytes = GetMD5HashCode16Bytes(inputStream);
					
					inputStream.Seek(0 , SeekOrigin.End);
					inputStream.Write(streamMD5Bytes, 0, streamMD5Bytes.Length);
					
					inputStream.Seek(0 , SeekOrigin.Begin);
					cs.Write(inputStream.ToArray(), 0, (int)inputStream.Length);
					cs.Close();
					fileStream.Close();
				}
			}
		}
		catch(Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Expects an empty output stream, since the trailer is read from its end and the hash covers
	/// all of its bytes.
	/// </summary>
	public static bool DecryptFile(string inputFile, ref MemoryStream outputStream)
	{
		try
		{
			using (FileStream original = new FileStream(inputFile, FileMode.Open))
			using (CryptoStream cs = new CryptoStream(original, RMCrypto.CreateDecryptor(key, key), CryptoStreamMode.Read))
			{
				int data;
				while((data = cs.ReadByte()) != -1)
				{
					outputStream.WriteByte((byte)data);
				}

				// The last 16 decrypted bytes are the hash EncryptFile appended.
				outputStream.Seek(-16, SeekOrigin.End);
				byte[] readMd5Bytes = new byte[ 16];
				outputStream.Read(readMd5Bytes, 0, 16);
				
				MemoryStream onlyContentStream = new MemoryStream();
				outputStream.Seek(0,SeekOrigin.Begin);
				onlyContentStream.Write(outputStream.ToArray(), 0, (int )(outputStream.Length - 16));
				onlyContentStream.Seek(0, SeekOrigin.Begin);
				
				byte[] calculateMd5Bytes = GetMD5HashCode16Bytes(onlyContentStream);

				original.Close();
				
				// Latin1 maps each byte to one character, so string equality here is byte-for-byte
				// equality.
				if(System.Text.Encoding.Latin1.GetString(readMd5Bytes) != System.Text.Encoding.Latin1.GetString(calculateMd5Bytes))
				{
					return false;
				}
				
				
				
				// Strips the trailer only on success. On a mismatch, the stream keeps the trailer
				// and false is returned.
				outputStream.SetLength(outputStream.Length - 16);
				
			}
		}
		catch(Exception)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Hashes from the stream's current position to its end, which is why both callers seek to the
	/// start first.
	/// </summary>
	public static byte[]  GetMD5HashCode16Bytes(Stream stream)
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] md5ByteSmall = md5.ComputeHash(stream);
		
		
		
		if(md5ByteSmall.Length < 16)
		{
			int loopCnt = md5ByteSmall.Length;
			for(int i = loopCnt ; i < 16; i++)
			{
				md5ByteSmall[i] = 0;
			}
		}		
		
		return md5ByteSmall;
	}
	
	/// <summary>
	/// Hashes the value's four BitConverter bytes and returns the digest as a 16-character Latin1
	/// string, one character per byte.
	/// </summary>
	public static string GetMD5HashCode16ByteString(uint value)
	{
		MD5 md5 = new MD5CryptoServiceProvider();

		byte[] valueByte = System.BitConverter.GetBytes(value);
		
		
		byte[] md5ByteSmall = md5.ComputeHash(valueByte);

		if(md5ByteSmall.Length < 16)
		{
			int loopCnt = md5ByteSmall.Length;
			for(int i = loopCnt ; i < 16; i++)
			{
				md5ByteSmall[i] = 0;
			}
		}		
		
		Encoding encoding = Encoding.Latin1;

		return encoding.GetString(md5ByteSmall);
	}	
}
