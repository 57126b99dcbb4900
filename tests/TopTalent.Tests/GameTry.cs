using System;
using System.IO;
using System.Threading;
using TopTalentPlayer;
using UnityEngine;
using Xunit;

// Runs the game as the Player does, with a fresh data folder, and drives it with the Player's typed commands.
// Tries begin behind the licence check: the DRM flag stays false, so they call the code that follows it.
public static class GameTry
{
	/// <summary>
	/// 0 means this process has started no server yet.
	/// </summary>
	static int s_nPort;

	// The server time every test starts from: a Wednesday at 10:00 on this machine's clock, away from the weekend
	// sale (Friday to Sunday, UTC) and the shop's sale hours (0, 4, 8, ... o'clock). A test that needs another day,
	// hour or week starts a server of its own shifted from here.
	public static readonly DateTime ServerTime = new DateTime(2026, 12, 9, 10, 0, 0, DateTimeKind.Local).ToUniversalTime();

	// The game-server stand-in, started once in this process on a free port of this machine.
	public static void StartServer()
	{
		if (s_nPort != 0) return;
		s_nPort = NewServer(NewFolder("server"), ServerTime);
	}

	// A game-server stand-in of its own on a free port, its clock standing at the given time (UTC) through the
	// stand-in's TOPTALENT_SERVER_CLOCK_SHIFT; returns its port once it listens.
	public static int NewServer(string dataDir, DateTime at)
	{
		// Binding port 0 lets the system pick a free port, which is read and released for the
		// server.
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER_DATA", dataDir);
		// The shift is in whole seconds from now to the wanted time. The variables are
		// process-wide, so they are set before the server thread starts.
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER_CLOCK_SHIFT", ((long)(at - DateTime.UtcNow).TotalSeconds).ToString());
		new Thread(() => GameServer.Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
		// watched without connecting: a connection that comes while HttpListener starts can bring the process down
		var tcp = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
		// It waits at most 200 × 25 ms = 5 s for the port to listen, then 100 ms more.
		for (int i = 0; i < 200 && !Array.Exists(tcp.GetActiveTcpListeners(), e => e.Port == port); i++) Thread.Sleep(25);
		Thread.Sleep(100);
		return port;
	}

	public static string NewFolder(string kind)
	{
		string dir = Path.Combine(Path.GetTempPath(), "toptalent-test-" + kind + "-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new start of the Player: the first scene, then the launcher waiting at the licence check.
	public static void Boot(bool withServer, string dataDir = null)
	{
		if (withServer) StartServer();
		// Null removes the variable, so the game runs with no server.
		Environment.SetEnvironmentVariable("TOPTALENT_SERVER", withServer ? "127.0.0.1:" + s_nPort : null);
		// Each boot gets a new data folder unless one is given, so saves do not carry from test to
		// test.
		Environment.SetEnvironmentVariable("TOPTALENT_DATA", dataDir ?? NewFolder("data"));
		PlayerLoop.Reset();
		// Launcher state is static and would otherwise keep the last test's step.
		LauncherMain.g_LaunchStep = 0;
		LauncherMain.g_RunStep = 0;
		LauncherMain.g_LaunchState = 0;
		// a new process: the plug-ins start again (the hub's event callback, the news banner, ...)
		ModulePlugin.m_bDoneInit = false;
		GameScenes.Install();
		PlayerLoop.Start();
		Commands.RunFrames(Program.FramesAtStart);
	}

	// The launcher's steps behind the check, up to the title screen with Game Start.
	public static void Launch()
	{
		Run("send ScriptObject_Scene1 DoLaunchStep 0", "send ScriptObject_Scene1 DoLaunchStep 1",
			"send ScriptObject_Scene1 DoLaunchStep 2", "send ScriptObject_Scene1 DoLaunchStep 3",
			"send ScriptObject_Scene1 DoLaunchStep 4");
		// It waits up to 100 × 5 = 500 frames for the launcher to reach step 6.
		for (int i = 0; i < 100 && LauncherMain.g_LaunchStep < 6; i++) Commands.RunFrames(5);
		Assert.Equal(6, LauncherMain.g_LaunchStep);
		Run("send ScriptObject_Scene1 DoLaunchStep 6", "send ScriptObject_Scene1 DoLaunchStep 7",
			"send ScriptObject_Scene1 DoLaunchStep 11");
	}

	// What the game logs (plug-ins, pushes) while the commands run.
	public static string Logged(params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		// The console is restored even when a command throws.
		try { Run(lines); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	// Runs Player commands; returns what they printed.
	public static string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		// All commands write to one buffer, returned as a whole.
		foreach (string line in lines) Commands.Run(line, output);
		return output.ToString();
	}
}
