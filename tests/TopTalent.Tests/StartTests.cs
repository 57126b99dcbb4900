using UnityEngine;
using Xunit;

public class StartTests
{
	// A plain start: Main wakes, the launcher scene loads and holds at the licence check, whatever frames run.
	[Fact]
	public void PlainStartWaitsAtTheLicenceCheck()
	{
		GameTry.Boot(false);
		GameTry.Run("frames 50");
		Assert.Equal("TOPTALENT_Scene1", Application.loadedLevelName);
		Assert.False(ModulePlugin.m_bISDRM_OK);
		Assert.Equal(0, LauncherMain.g_LaunchStep);
		Assert.Contains("Ver.1.1.6", GameTry.Run("send ScriptObject_Scene1 ResetUI", "show TEXT_VerValue"));
	}

	// Behind the check: the launcher's steps load the tables, strings and fonts and reach the title screen.
	[Fact]
	public void LaunchStepsReachTheTitleScreen()
	{
		GameTry.Boot(true);
		GameTry.Launch();
		Assert.Equal(12, LauncherMain.g_LaunchStep);
		Assert.NotNull(Main.g_ItemDataTable);
		Assert.Empty(PlayerLoop.Exceptions);
	}
}
