/*
 * Keeps event state in a JSONObject and stores it as an encrypted file whose payload starts with a
 * fixed header string. Update adds a default CashShopEvent entry with eventId and remainTime of -1
 * when it is missing. Init and Load both call Update, so that entry always exists afterward. Load
 * writes a fresh file when none exists. It keeps the current data when decryption fails or the
 * header does not match. Load and Save swallow all exceptions.
 */
using UnityEngine;
using System;
using System.IO;

public class CMyEventData {
	#region CONSTANTS
	private const string KEY_EVENT = "cEvent";
	#endregion
	#region DATA
	public JSONObject	m_Json;
	#endregion
	
	
	#region CONSTRUCTOR
	public CMyEventData()
	{
		m_Json			= new JSONObject(JSONObject.Type.OBJECT);
	}
	#endregion
	
	#region FUNCTIONS
	public void Init()
	{
		m_Json.Clear();
		Update();
	}
	
	public void Update()
	{
		if(false == m_Json.HasField("CashShopEvent")) {
			m_Json.AddField("CashShopEvent", new JSONObject(JSONObject.Type.OBJECT));
			JSONObject item 	= m_Json.GetField("CashShopEvent");
			item.AddField("eventId"			, -1);
			item.AddField("remainTime"		, -1);
			item.AddField("dateEndOfEvent"	, DateTime.MinValue.ToString());
		}
	}
	public void Load(string path)
	{
		try {
			FileInfo file = new FileInfo(path);
			if (null == file || false == file.Exists)	{ Save(path); return; }
		
			MemoryStream stream	= new MemoryStream();
			if(false == EncryptDecrypt.DecryptFile(path, ref stream)) {
				stream.Close(); return;
			}
			
			using (BinaryReader br = new BinaryReader(stream)) {
				// A wrong header leaves m_Json unchanged instead of parsing foreign data.
				if(br.ReadString() != KEY_EVENT) {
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
					bw.Write(KEY_EVENT);
					// BinaryWriter prefixes each string with its length, matching the two
					// ReadString calls in Load in the same order.
					bw.Write(m_Json.ToString());
				
					EncryptDecrypt.EncryptFile(stream, path);
				}
			}
		} catch (System.Exception) {
		}
	}
	#endregion
}
