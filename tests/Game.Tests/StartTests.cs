/*
 * Checks a first run: level one, coins growing per second, and the language popup shown.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunStartsWithAMillionCoinsAtLevelOneAndGrowsCoinsEverySecond()
	{
		// With no prefs path, Start uses a fresh temp file, so nothing is saved yet.
		Play.Start();
		string shown = Play.Do("wait 3", "show PANEL_TOP");
		// 1,000,000 + 3 s × 60 (level 1's coin growth)
		Assert.Contains("TEXT_COIN \"1,000,180\"", shown);
		Assert.Contains("TEXT_LEVEL_VALUE \"1\"", shown);
		Assert.True(Play.Active("Canvas/PANEL_POPUP/PANEL_LANGUAGE"));
	}
}
