/*
 * Plays sailing and combat in the main scene by waiting in game time, and checks the outcomes: km
 * and the boss start, victory, defeat and retry, enemy planes, the attack button, the B52 strike,
 * stat caps at huge levels and the ending. Tests that change level set it on Play.GM, then call
 * refreshLevel or refreshDamageAndCapacity so the change takes effect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// 메인 씬 1: 항해, 보스전 승리/패배, 적 비행기, 공격, B52 핵, 엔딩
public class BattleTests
{
	static void Sail()
	{
		Play.Start();
		Play.Do("call language ko-KR", "call selfClose PANEL_LANGUAGE");
	}

	[Fact]
	public void SailingGrowsKmAndStartsTheBossAtTheLevelsKm()
	{
		Sail();
		// At 11 knots, 10 seconds give 0.7 to 0.8 km; the boss appears by 45 seconds with 3,000
		// defense, damaged but not sunk.
		Play.Do("wait 10");
		Assert.Equal("11.00", Play.Text("TEXT_KNOT_VALUE"));
		Assert.Equal(Play.GM.fKm.ToString("N2"), Play.Text("PANEL_TOP/TEXT_NAVY"));
		Assert.InRange(Play.GM.fKm, 0.7f, 0.8f);
		Assert.False(Play.GM.isBattle);
		Play.Do("wait 35");
		Assert.True(Play.GM.isBattle);
		Assert.True(Play.Active("ENEMY/ENEMY_SHIP"));
		EnergyBar bossBar = Engine.Path("CanvasBack/EnergyBar_ENEMY_SHIP").GetComponent<EnergyBar>();
		Assert.Equal(3000, bossBar.valueMax);
		Assert.InRange(bossBar.valueCurrent, 1, 2999);
	}

	[Fact]
	public void WinningTheBossLevelsUpAndClosingTheVictoryPanelSailsOn()
	{
		Sail();
		// By 70 seconds the level 1 boss is beaten, giving level 2 and 24,000 coins.
		Play.Do("wait 70");
		Assert.True(Play.Active("Canvas/PANEL_VICTORY"));
		Assert.Equal("함대레벨  1 → 2", Play.Text("Canvas/PANEL_VICTORY/TEXT_LEVEL_UP"));
		Assert.Equal("리워드 코인 24,000", Play.Text("Canvas/PANEL_VICTORY/TEXT_REWARD_UP"));
		float km = Play.GM.fKm;
		Play.Do("call eventClick PANEL_VICTORY_CLOSE", "wait 5");
		Assert.False(Play.Active("Canvas/PANEL_VICTORY"));
		Assert.Equal(2, Play.GM.level);
		Assert.True(Play.GM.fKm > km);
	}

	[Fact]
	public void LosingTheBossSinksTheShipSendsKmBackAndRetriesAfterTheReload()
	{
		Sail();
		Script__GameManager gm = Play.GM;
		// At level 4 the boss wins; the loop waits up to 120 seconds for defeat.
		gm.level = 4;
		gm.refreshLevel(4);
		gm.refreshDamageAndCapacity(true);
		for (int i = 0; i < 120 && !Play.Active("Canvas/PANEL_DEFEAT"); i++) Play.Do("wait 1");
		Assert.True(Play.Active("Canvas/PANEL_DEFEAT"));
		Assert.Equal(1, gm.nLoseCount);
		// Defeat counts one loss and sets km to (11 + 17) × 0.5 = 14.
		Assert.Equal((11 + 17) * 0.5f, gm.fKm);
		Play.Do("wait 1", "call eventClick PANEL_DEFEAT_CLOSE", "wait 2");
		// Closing defeat reloads with a new game manager that keeps the loss count, and the retry
		// message follows.
		Assert.NotSame(gm, Play.GM);
		Assert.Equal(1, Play.GM.nLoseCount);
		Play.Do("wait 1.5", "call eventClick PANEL_GUIDE_CLOSE");
		Assert.Contains("1차 재도전 !", Play.Do("wait 60"));
	}

	[Fact]
	public void PastTheIntRangeTheShipAndBossDefenseArePinned()
	{
		Sail();
		PlayerPrefs.SetInt("ENDING", 1);
		Script__GameManager gm = Play.GM;
		var ship = Engine.Path("BATTLE_SHIP/SHIP1").GetComponent<Script__ObjectControl>();
		gm.level = 6600;
		gm.refreshLevel(6600);
		// Past the int range, ship and boss defense are pinned to 2,000,000,000, and a later
		// refresh keeps them there.
		Assert.Equal(2000000000, ship.defenseMax);
		gm.refreshDamageAndCapacity(true);
		Assert.Equal(2000000000, ship.defenseMax);
		gm.level = 6950;
		gm.refreshLevel(6950);
		Assert.Equal(2000000000, gm.nEnemyDefenseMax);
	}

	[Fact]
	public void EnemyPlanesAttackAndPayCoinsWhenShotDown()
	{
		Sail();
		Play.Do("wait 11");
		Assert.True(Play.Active("ENEMY_PLANE/MIG25"));
		// A MIG25 shows by 11 seconds and is shot down within 8 more, paying 6,000.
		string shown = Play.Do("wait 8");
		Assert.Contains("» MIG25→ 6,000", shown);
		Assert.False(Play.Active("ENEMY_PLANE/MIG25"));
	}

	[Fact]
	public void AttackButtonNeedsATargetThenFiresEveryOwnedPlane()
	{
		Sail();
		Assert.Contains("» 공격대상이 없습니다.", Play.Do("call eventClick BUTTON_ATTACK"));
		Play.Do("wait 44");
		Assert.True(Play.GM.isBattle);
		Play.Do("tap 150 -20");
		// F14 한 대: 1 × 10
		Assert.Contains(Engine.SceneObjects(), go => go.activeInHierarchy && go.TryGetComponent(out Script__Missile m) && m.damage == "10" && m.targetTag == "ENEMY");
		// 다시 쓰는 미사일도 신관 시간 동안은 표적 없이 난다
		var missiles = Engine.SceneObjects().Select(go => go.GetComponent<Script__Missile>()).Where(m => m != null).ToList();
		// With a one-second fuse, missiles reused for the second volley must fly without a target.
		missiles.ForEach(m => m.fuseDelay = 1);
		Play.Do("wait 3", "tap 150 -20");
		Assert.All(missiles.Where(m => m.gameObject.activeInHierarchy && m.damage == "10"), m => Assert.Null(m.target));
	}

	[Fact]
	public void NuclearStrikeNeedsAFullGaugeThenHitsEveryEnemy()
	{
		Sail();
		Play.GM.autoBuyFlight("B52", 1);
		Play.Do("wait 60");
		// After 60 seconds with a B52 the gauge is 0.3 to 0.4 full, and a click before full
		// changes nothing.
		Assert.True(Play.Active("PANEL_ATTACK/IMG_NUCLEAR"));
		var gauge = Engine.Path("PANEL_ATTACK/IMG_NUCLEAR").GetComponent<UnityEngine.UI.Image>();
		Assert.InRange(gauge.fillAmount, 0.3f, 0.4f);
		Play.Do("call eventClick NUCLEAR");
		Assert.InRange(gauge.fillAmount, 0.3f, 0.4f);
		Play.Do("wait 125");
		// 125 seconds later the gauge is full; the click empties it and the strike lands within
		// 3.5 seconds.
		Play.Do("call eventClick NUCLEAR");
		Assert.InRange(gauge.fillAmount, 0f, 0.01f);
		Assert.Contains("NUCLEAR 10000 Attack", Play.Do("wait 3.5"));
	}

	[Fact]
	public void PastLevelNinetyTheEndingShowsTheCreditsAndReturnsToMain()
	{
		Sail();
		// Level 91 loads the end scene; returning loads main and sets ENDING to 1.
		Play.GM.level = 91;
		Play.GM.refreshDamageAndCapacity(true);
		Play.Do("wait 2");
		Assert.Equal("end", Engine.LoadedScene);
		Play.Do("wait 5");
		Assert.Contains(Play.Texts("PF_CANVAS_END"), t => t.StartsWith("당신의 열정에"));
		Play.Do("call returnGame", "wait 2");
		Assert.Equal("main", Engine.LoadedScene);
		Assert.Equal(1, PlayerPrefs.GetInt("ENDING"));
	}
}
