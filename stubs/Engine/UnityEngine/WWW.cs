// Stands in for the Unity engine: WWW and WWWForm, real HTTP; the game's server names reach the host the setting TOPTALENT_SERVER gives.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly System.Threading.CancellationTokenSource m_Cancel = new System.Threading.CancellationTokenSource();
		readonly Task m_Task;
		byte[] m_Bytes;
		AssetBundle m_Bundle;
		bool m_bDisposed;

		public string url { get; private set; }
		public string error { get; private set; }
		readonly int m_nStartFrame;

		// The answer is seen from the frame after the request at the earliest.
		public bool isDone { get { return m_Task.IsCompleted && Loop.m_nFrame > m_nStartFrame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return m_Bytes == null ? "" : System.Text.Encoding.UTF8.GetString(m_Bytes); } }
		public AssetBundle assetBundle { get { if (m_Bundle == null && !m_bDisposed && isDone && error == null) m_Bundle = new AssetBundle { name = url }; return m_Bundle; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_nStartFrame = Loop.m_nFrame;
			m_Task = Fetch(url, form);
		}

		// As a hosts-file entry would: the game's host names lead to the address of the setting; without it there is no network.
		static Uri Map(string url)
		{
			string server = Environment.GetEnvironmentVariable("TOPTALENT_SERVER");
			if (string.IsNullOrEmpty(server)) return null;
			Uri uri = new Uri(url);
			return new Uri("http://" + server + uri.PathAndQuery);
		}

		// Requests on their way: while any is, the player loop keeps game time to the clock.
		internal static int s_nPending;

		async Task Fetch(string url, WWWForm form)
		{
			System.Threading.Interlocked.Increment(ref s_nPending);
			try
			{
				Uri target = Map(url);
				if (target == null) throw new HttpRequestException("Could not resolve host: " + new Uri(url).Host);
				HttpResponseMessage response = form == null ? await s_Client.GetAsync(target, m_Cancel.Token)
					: await s_Client.PostAsync(target, new FormUrlEncodedContent(form.m_Fields), m_Cancel.Token);
				m_Bytes = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref s_nPending);
			}
		}

		// Stops a request still on its way and lets go of what came.
		public void Dispose()
		{
			m_bDisposed = true;
			m_Cancel.Cancel();
			m_Bytes = null;
			m_Bundle = null;
		}
	}
}
