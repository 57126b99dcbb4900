// Stands in for the game's server: listens on 127.0.0.1:PORT and answers the POST data=base64(json) requests of NetworkMain.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int nPort;
			if (args.Length < 1 || !int.TryParse(args[0], out nPort) || nPort <= 0 || nPort > 65535)
			{
				Console.Error.WriteLine("usage: GameServer PORT   (data folder: env TOPTALENT_SERVER_DATA)");
				return 2;
			}

			string strDataDir = Environment.GetEnvironmentVariable("TOPTALENT_SERVER_DATA");
			if (string.IsNullOrEmpty(strDataDir))
				strDataDir = Path.Combine(Path.GetTempPath(), "toptalent-server");

			// 서버 시계를 옮겨서 주간 오디션을 확인할 때 사용 (초 단위, 음수 가능)
			double fShiftSec = 0;
			string strShift = Environment.GetEnvironmentVariable("TOPTALENT_SERVER_CLOCK_SHIFT");
			if (!string.IsNullOrEmpty(strShift))
				fShiftSec = double.Parse(strShift, System.Globalization.CultureInfo.InvariantCulture);

			ServerData data = ServerData.Load(AppContext.BaseDirectory);
			ServerStore store = ServerStore.Open(strDataDir);
			GameService game = new GameService(store, data, () => DateTime.UtcNow.AddSeconds(fShiftSec));

			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
			listener.Start();
			Console.WriteLine("game server on http://127.0.0.1:" + nPort + "/  data: " + strDataDir);

			while (listener.IsListening)
			{
				HttpListenerContext ctx = listener.GetContext();
				try
				{
					Serve(ctx, game);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
				}
			}
			return 0;
		}

		static void Serve(HttpListenerContext ctx, GameService game)
		{
			string strPath = ctx.Request.Url.AbsolutePath;
			string strName = strPath.Substring(strPath.LastIndexOf('/') + 1);
			string strHost = ctx.Request.Headers["Host"] ?? ctx.Request.Url.Authority;

			byte[] body;
			using (MemoryStream ms = new MemoryStream())
			{
				ctx.Request.InputStream.CopyTo(ms);
				body = ms.ToArray();
			}

			if (strPath.Contains("/bundles/"))
			{
				byte[] bundle = game.GetBundleFile(strName);
				Answer(ctx, bundle == null ? 404 : 200, "application/octet-stream", bundle ?? new byte[0]);
				Console.WriteLine("GET " + strPath + " -> " + (bundle == null ? 404 : 200));
				return;
			}

			if (!strName.EndsWith(".php") || !game.Knows(strName))
			{
				Answer(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("unknown command " + strPath));
				Console.WriteLine(ctx.Request.HttpMethod + " " + strPath + " -> 404");
				return;
			}

			JsonObject jsonReq = ReadData(ctx.Request, body);
			JsonObject jsonRet = jsonReq == null
				? new JsonObject { ["result"] = GameService.ERR_BAD_REQUEST }
				: game.Handle(strName, jsonReq, "http://" + strHost);

			string strRet = jsonRet.ToJsonString(GameService.JsonOut);
			Console.WriteLine("POST " + strName + " -> " + jsonRet["result"]);
			Answer(ctx, 200, "text/plain; charset=utf-8", Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(strRet))));
		}

		static void Answer(HttpListenerContext ctx, int nStatus, string strType, byte[] body)
		{
			ctx.Response.StatusCode = nStatus;
			ctx.Response.ContentType = strType;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		// WWWForm 의 "data" 필드: url-encoded 또는 multipart 본문, 없으면 query string
		static JsonObject ReadData(HttpListenerRequest req, byte[] body)
		{
			string strData = null;
			string strType = req.ContentType ?? string.Empty;
			int nBoundary = strType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (strType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && nBoundary >= 0)
				strData = MultipartField(Encoding.UTF8.GetString(body), strType.Substring(nBoundary + 9).Trim('"'), "data");
			else
				strData = UrlEncodedField(Encoding.UTF8.GetString(body), "data");
			if (strData == null && req.Url.Query.Length > 1)
				strData = UrlEncodedField(req.Url.Query.Substring(1), "data");
			if (string.IsNullOrEmpty(strData))
				return null;

			try
			{
				// '+' 가 이스케이프되지 않고 공백으로 풀린 경우를 되돌림
				byte[] raw = Convert.FromBase64String(strData.Trim().Replace(' ', '+'));
				return JsonNode.Parse(Encoding.UTF8.GetString(raw), null, GameService.JsonIn) as JsonObject;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("bad data field: " + e.Message);
				return null;
			}
		}

		static string UrlEncodedField(string strBody, string strKey)
		{
			foreach (string strPair in strBody.Split('&'))
			{
				int nEq = strPair.IndexOf('=');
				if (nEq > 0 && WebUtility.UrlDecode(strPair.Substring(0, nEq)) == strKey)
					return WebUtility.UrlDecode(strPair.Substring(nEq + 1));
			}
			return null;
		}

		static string MultipartField(string strBody, string strBoundary, string strKey)
		{
			foreach (string strPart in strBody.Split("--" + strBoundary))
			{
				int nHead = strPart.IndexOf("\r\n\r\n");
				if (nHead < 0)
					continue;
				string strHead = strPart.Substring(0, nHead);
				if (strHead.Contains("name=\"" + strKey + "\""))
					return strPart.Substring(nHead + 4).TrimEnd('\r', '\n');
			}
			return null;
		}
	}
}
