// One short test a menu job: the shop, upgrades, packs, settings, records, tutorial, quit, redeem, ads,
// profile, audio, effects and the tools scene, driven through the typed commands a player uses.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test seeds a temporary profile file, starts the whole program on it through TestHost, and
/// drives it with text commands (click, wait, key, type, swipe, tap, tilt, slide, look). It then
/// checks what is shown and what DataEncry reads back from the profile.
/// </summary>
public class JobTestsMenu
{
	/// <summary>
	/// All tests share this path. Tests in one xUnit class run one at a time, and Seed empties the
	/// file first, so no test sees another's values.
	/// </summary>
	static readonly string Prefs = Path.Combine(Path.GetTempPath(), "JobTestsMenu.prefs");

	// Writes a fresh profile file holding these saved values ("KEY", int, ...).
	static void Seed(object[] saved)
	{
		// Emptying the file before SetPrefsFile means every key not passed in is absent, and Saved
		// then reads it as -1.
		File.WriteAllText(Prefs, "");
		Host.SetPrefsFile(Prefs);
		// Arguments are read in pairs; a trailing key without a value is skipped by the i + 1
		// bound.
		for (int i = 0; i + 1 < saved.Length; i += 2)
			DataEncry.PrefsIntSet((string)saved[i], (int)saved[i + 1]);
	}

	// Starts the program on a profile holding these saved values and waits until the settings are applied.
	static Commands Begin(params object[] saved)
	{
		Seed(saved);
		// The profile must be written before the program starts, so start-up reads the seeded
		// values.
		return Restart();
	}

	// As Begin, with the program's "billing" start option: the shop's pack buttons then go to billing, which
	// answers unpaid.
	static Commands BeginWithBilling(params object[] saved)
	{
		Seed(saved);
		return Restart(true);
	}

	// The program started again on the same profile file.
	static Commands Restart(bool billing = false)
	{
		// The one-second wait lets the settings land before the first command.
		Commands c = TestHost.Start(Prefs, billing);
		c.Run("wait 1");
		return c;
	}

	static GameObject Obj(string name)
	{
		// First throws when no object has the name. When several share it, the first in
		// Host.AllObjects wins.
		return Host.AllObjects.First(g => g.name == name);
	}

	// Seen by the player: active, and drawn when it has a renderer.
	static bool Shown(string name)
	{
		GameObject g = Obj(name);
		Renderer r = g.GetComponent<Renderer>();
		// An inactive object is never shown. An active one without a Renderer counts as shown.
		return g.activeInHierarchy && (r == null || r.enabled);
	}

	static string Text(string name)
	{
		return Obj(name).GetComponent<SpriteText>().Text;
	}

	static string Panel()
	{
		return GameUIController.m_pIns.m_PanelManager.CurrentPanel.name;
	}

	static string Tips(Commands c)
	{
		return Line(c, "tips:");
	}

	// The line of "look" that starts so.
	static string Line(Commands c, string head)
	{
		// First throws when no line of the look output starts with head, which fails the test at
		// that point.
		return c.Run("look").Split('\n').First(l => l.StartsWith(head));
	}

	static int Saved(string key)
	{
		// -1 stands for a key that was never written, since Seed starts from an empty file; tests
		// use it to prove a refused action saved nothing.
		return DataEncry.PrefsIntGet(key, -1);
	}

	static void NoExceptions()
	{
		// Only error lines that mention an exception fail the test; warnings and other errors
		// pass.
		Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("[error]") && l.Contains("Exception"));
	}

	// Runs frames until the condition holds, one "wait" a frame: while the redeem dialog waits on the server a
	// frame takes its 1/30 s of the clock, so the answer comes within the game's time limit as on a device.
	static bool WaitFor(Commands c, System.Func<bool> done, float seconds)
	{
		// The bound is seconds * 30 waits of 0.03, for example up to 300 for 10 seconds, and the
		// loop stops early once done holds. The final check is returned, so a timeout gives false
		// to the caller's Assert.True.
		for (int i = 0; i < seconds * 30 && !done(); i++)
			c.Run("wait 0.03");
		return done();
	}

	[Fact]
	public void ShopCarouselUnlocksAndEquipsHeroesAndRefusesWithoutCoins()
	{
		// 10000 coins cover the 7000 unlock below and leave 3000, which is too little for the next
		// hero.
		Commands c = Begin("TOTAL_MONEY", 10000);
		c.Run("click _invoke_MainToShop");
		c.Run("wait 0.5");
		Assert.Equal("ShopPanel", Panel());
		Assert.True(Shown("roleModel0") && Shown("m_BtnHeroEquip"));
		// The hero on show tells a joke after 3 s, plays it through, and waits for the next.
		Animator hero = Obj("roleModel0").GetComponent<Animator>();
		// Maps the animator's current state hash to one of three names. First throws if the state
		// is none of them, so this also checks that the hero is in one of these states.
		System.Func<string> state = () => new[] { "Idle", "joke1", "joke2" }.First(n => Animator.StringToHash("Base Layer." + n) == hero.GetCurrentAnimatorStateInfo(0).nameHash);
		c.Run("wait 2.8");
		Assert.StartsWith("joke", state());
		// 2.6 s after the joke began the hero is back to Idle, and 1 s later it is still Idle, so
		// a new joke does not follow at once.
		c.Run("wait 2.6");
		Assert.Equal("Idle", state());
		c.Run("wait 1");
		Assert.Equal("Idle", state());
		// Left from the first model wraps to roleModel5, priced 5000 with the gem icon. Two clicks
		// right then pass roleModel0 on the way to roleModel1, priced 7000 with no gem icon.
		c.Run("click ChangePresentShowRole_Left");
		Assert.True(Shown("roleModel5") && !Shown("roleModel0") && Shown("m_HeroesGemIcon"));
		Assert.Equal("5000", Text("m_BtnHeroMoneyText"));
		c.Run("click ChangePresentShowRole_Right");
		c.Run("click ChangePresentShowRole_Right");
		Assert.True(Shown("roleModel1") && Shown("_invoke_role_unlock") && !Shown("m_HeroesGemIcon"));
		Assert.Equal("7000", Text("m_BtnHeroMoneyText"));

		// 10000 - 7000 = 3000, both shown and saved. ROLE2 is the key written for roleModel1, and
		// buying also makes it the active hero at once.
		c.Run("click _invoke_role_unlock");
		Assert.Equal("3000", Text("m_ShopMoney"));
		Assert.Equal(3000, Saved("TOTAL_MONEY"));
		Assert.Equal(1, Saved("ROLE2"));
		Assert.Equal(1, Saved("ACTIVE_ROLE"));
		Assert.Equal(RoleType.GIRL_HERO, RoleLogic.m_pIns.m_RoleType);
		Assert.True(Shown("m_BtnHeroEquip") && !Shown("_invoke_role_unlock"));

		c.Run("click ChangePresentShowRole_Right");
		// roleModel2 cannot be bought with 3000. Coins stay, ROLE3 is not set to 1, and the No
		// button closes the tip.
		c.Run("click _invoke_role_unlock");
		Assert.Contains("NotEnoughCoinsTip", Tips(c));
		Assert.Equal(3000, Saved("TOTAL_MONEY"));
		Assert.NotEqual(1, Saved("ROLE3"));
		c.Run("click _invoke_NotEnoughCoins_No");
		Assert.DoesNotContain("NotEnoughCoinsTip", Tips(c));

		c.Run("click ChangePresentShowRole_Left");
		c.Run("click ChangePresentShowRole_Left");
		Assert.True(Shown("roleModel0") && Shown("_invoke_role_active"));
		// roleModel0 is owned, so it offers activation instead of unlock; activating saves 0 and
		// switches the hero type back.
		c.Run("click _invoke_role_active");
		Assert.Equal(0, Saved("ACTIVE_ROLE"));
		Assert.Equal(RoleType.MAN_HERO, RoleLogic.m_pIns.m_RoleType);
		NoExceptions();
	}

	[Fact]
	public void PowerupUpgradeCostsCoinsAndRaisesTheLevel()
	{
		// The slot machine item starts at 4, one below its top of 5, and 5000 gems pay its last
		// step.
		Commands c = Begin("TOTAL_MONEY", 2000, "ITEM_MAN_SlotMachine", 4, "TOTAL_GEM", 5000);
		c.Run("click _invoke_MainToShop");
		c.Run("wait 0.5");
		c.Run("click _invoke_ShopToPowerup");
		Assert.Equal("PowerupPanel", Panel());
		Assert.Equal("0", Text("m_ItemLevel0"));
		Assert.Equal("500", Text("m_ItemPrice0"));
		// At the top level the level and price are no longer shown.
		Assert.Contains(" m_ItemPrice3=5000 ", c.Run("look"));
		c.Run("click _invoke_item_upgrade5");
		Assert.DoesNotContain("m_ItemPrice3=", c.Run("look"));

		// 2000 - 500 leaves 1500, and the next magnet level is priced 1000.
		c.Run("click _invoke_item_upgrade1");
		Assert.Equal("1", Text("m_ItemLevel0"));
		Assert.Equal("1000", Text("m_ItemPrice0"));
		Assert.Equal("1500", Text("m_PowerupMoney"));
		Assert.Equal(1, Saved("ITEM_MAN_Magnet"));
		// The second click spends 1000 and leaves 500. The third is refused, so the level stays at
		// 2 and the not-enough-coins tip shows.
		c.Run("click _invoke_item_upgrade1");
		c.Run("click _invoke_item_upgrade1");
		Assert.Equal("2", Text("m_ItemLevel0"));
		Assert.Equal(500, Saved("TOTAL_MONEY"));
		// A magnet picked up in a run takes the upgraded level.
		Assert.Equal(2, new Item_Magnet(Item_Type.Item_Magnet).m_Level);
		Assert.Contains("NotEnoughCoinsTip", Tips(c));

		// The badge leaves out the second hero's fourth item at its top level: with 15000 coins it counts the
		// first hero's five items, the second's other four and the third hero's unlock.
		Begin("TOTAL_MONEY", 15000, "ROLE2", 1, "ITEM_GIRL_SlotMachine", 5);
		Assert.Equal("10", Text("m_ItemCanBuyText"));
		NoExceptions();
	}

	[Fact]
	public void SkillUpgradesRaiseTheHeroAndStopAtTheMaximum()
	{
		Commands c = Begin("TOTAL_MONEY", 1500, "TOTAL_GEM", 1000);
		c.Run("click _invoke_MainToShop");
		c.Run("wait 0.5");
		c.Run("click _invoke_ShopToAttribute");
		Assert.Equal("UpgradePanel", Panel());
		// Only the first level mark of the HP skill is shown at the start, and its first step
		// costs 1000 coins.
		Assert.Equal("1000", Text("m_RolePrice0"));
		Assert.True(Shown("m_RoleLevel0") && !Shown("m_RoleLevel1"));
		Assert.Equal(1, RoleLogic.m_pIns.m_HP);

		// The first step leaves 500 coins and updates both the saved value and the live hero. The
		// gem icon then shows that the next step is paid in gems.
		c.Run("click _invoke_role_skill1");
		Assert.Equal(2, Saved("ROLE1_HP"));
		Assert.Equal(2, RoleLogic.m_pIns.m_HP);
		Assert.True(Shown("m_RoleLevel1") && Shown("m_UpgradeGemIcon0"));
		Assert.Equal("500", Text("m_AttributeMoney"));
		// The second step spends all 1000 gems and reaches HP 3, the maximum. The price goes blank
		// and a third click saves nothing new.
		c.Run("click _invoke_role_skill1");
		Assert.Equal(3, Saved("ROLE1_HP"));
		Assert.Equal("0", Text("m_AttributeGem"));
		Assert.True(Shown("m_RoleLevel2") && Shown("m_SkillMax0"));
		Assert.Equal("", Text("m_RolePrice0"));
		c.Run("click _invoke_role_skill1");
		Assert.Equal(3, Saved("ROLE1_HP"));

		// 500 coins do not buy the attack step, so ROLE1_ATTACK stays unwritten (-1) and the coins
		// are unchanged.
		c.Run("click _invoke_role_skill2");
		Assert.Contains("NotEnoughCoinsTip", Tips(c));
		Assert.Equal(-1, Saved("ROLE1_ATTACK"));
		Assert.Equal(500, Saved("TOTAL_MONEY"));
		NoExceptions();
	}

	[Fact]
	public void BuyingUseItemsSpendsCoinsAndKeepsTheCounts()
	{
		Commands c = Begin("TOTAL_MONEY", 6500);
		c.Run("click _invoke_MainToShop");
		c.Run("wait 0.5");
		// The two purchases together cost 6000 of the 6500 coins, leaving 500, and each count is
		// saved as 1.
		c.Run("click _invoke_item_DoubleCoins");
		c.Run("click _invoke_item_BoostAhead");
		Assert.Equal("500", Text("m_ShopMoney"));
		Assert.Equal(1, Saved("ITEM_USE_DOUBLE_COINS"));
		Assert.Equal(1, Saved("ITEM_USE_BOOST_AHEAD"));
		Assert.Equal("1", Text("m_DoubleCoinsText"));
		c.Run("click _invoke_item_DoubleSoul");
		Assert.Contains("NotEnoughCoinsTip", Tips(c));
		// Reads 0 rather than -1, so the double-soul key exists even though this purchase was
		// refused.
		Assert.Equal(0, Saved("ITEM_USE_DOUBLE_SOUL"));
		Assert.Equal(500, Saved("TOTAL_MONEY"));
		NoExceptions();
	}

	[Fact]
	public void PaidPacksFailThroughBillingReviveItemsAndTheFreeGiftWork()
	{
		// With the billing option, pack buttons go to billing, which answers unpaid. The seeded
		// revive count of 1 covers the first death below.
		Commands c = BeginWithBilling("SlotNum", 0, "REVIVE_COUNT", 1, "PLAY_GAME_COUNT", 1);
		c.Run("click _invoke_SecretShop");
		Assert.Equal("IAPPanel", Panel());
		c.Run("click _invoke_ShowPurchaseCoinTip_Lv1");
		// Two frames give billing time to answer. The FAILED log line is the proof, and no coins
		// arrive. IAPTips2 stays hidden; it is the tip shown after a successful exchange.
		c.Run("frames 2");
		Assert.Contains(Host.LogLines, l => l.StartsWith("Unity PurchaseResult:FAILED"));
		Assert.Equal("0", Text("m_IAPMoney"));
		Assert.Equal(0, Saved("TOTAL_MONEY"));
		Assert.False(Obj("IAPTips2").activeSelf);
		// Nothing is left pending: the next pack goes to billing again, and fails again.
		c.Run("click _invoke_ShowPurchaseGemTip_Lv1");
		c.Run("frames 2");
		// Counting FAILED lines shows that the gem pack went to billing again rather than being
		// answered from an earlier pending state.
		Assert.Equal(2, Host.LogLines.Count(l => l.StartsWith("Unity PurchaseResult:FAILED")));
		Assert.Equal(0, Saved("TOTAL_GEM"));

		// A death offers the revive item in the dialog shown; it revives and is used up. At the next death the
		// paid revive goes to billing and fails; declining it ends the run with the free gift.
		c.Run("key escape");
		c.Run("click _invoke_StartGame");
		// The hero is left to die; up to 10 s are allowed for the death with the revive-item
		// offer.
		Assert.True(WaitFor(c, () => Shown("ReviveUseTip") && Shown("ResurrectHeroTip"), 10));
		Assert.Equal("1", Text("ReviveCountTxt"));
		c.Run("click ReviveTipYesBtn");
		// Using the revive item takes the count to 0 and the hero is alive again.
		Assert.Equal(0, Saved("REVIVE_COUNT"));
		Assert.False(RoleControl.m_pIns.m_bDead);
		// At the next death, within 20 s, the count is 0, so the paid revive is offered instead.
		Assert.True(WaitFor(c, () => Shown("RevivePurchaseTip"), 20));
		Assert.Equal("0", Text("ReviveCountTxt"));
		c.Run("click ReviveTipYesBtn");
		c.Run("frames 2");
		// A third FAILED line is logged, and the hero stays dead with the offer still open.
		Assert.Equal(3, Host.LogLines.Count(l => l.StartsWith("Unity PurchaseResult:FAILED")));
		Assert.True(RoleControl.m_pIns.m_bDead && Shown("RevivePurchaseTip"));
		c.Run("click _invoke_Resurrect_No");
		// Declining ends the run. The finish panel with the free gift must appear within 60 s.
		Assert.True(WaitFor(c, () => Shown("FreeGift"), 60));
		Assert.Equal("FinishPanel", Panel());
		int banked = Saved("TOTAL_MONEY");
		c.Run("click PurchaseConformBtn");
		// The gift adds 300 coins to whatever the run banked and 300 gems, and the spin count
		// reads 2 afterwards.
		Assert.Equal(banked + 300, Saved("TOTAL_MONEY"));
		Assert.Equal(300, Saved("TOTAL_GEM"));
		Assert.Equal(2, UI_SlotMachine.m_pIns.GetSpinNum());
		Assert.True(Shown("IAPTips6"));
		NoExceptions();
	}

	[Fact]
	public void GemExchangeTradesGemsForCoins()
	{
		Commands c = BeginWithBilling("TOTAL_GEM", 250);
		c.Run("click _invoke_SecretShop");
		// The first exchange turns 200 of the 250 gems into 12000 coins, the same numbers as index
		// 0 in CommonRuleTests.
		c.Run("click _invoke_Exchange_Lv1");
		Assert.Equal("12000", Text("m_IAPMoney"));
		Assert.Equal("50", Text("m_IAPJewel"));
		Assert.Equal(12000, Saved("TOTAL_MONEY"));
		Assert.Equal(50, Saved("TOTAL_GEM"));
		Assert.True(Shown("IAPTips2"));
		c.Run("click _invoke_Exchange_Lv1");
		// The 50 gems left are not enough. The tip shown is the one without a buy offer, and
		// nothing changes.
		Assert.Contains("NotEnoughJewelsTipWithoutBuy", Tips(c));
		Assert.Equal(50, Saved("TOTAL_GEM"));
		Assert.Equal(12000, Saved("TOTAL_MONEY"));
		c.Run("click _invoke_NotEnoughJewels_No");
		Assert.DoesNotContain("NotEnoughJewelsTipWithoutBuy", Tips(c));
		NoExceptions();
	}

	[Fact]
	public void RecordsPanelShowsTheSavedRecords()
	{
		Commands c = Begin("SINGLE_HIGHSCORE", 1234, "SINGLE_LONGEST_RUN", 321, "TOTAL_GAMES", 7, "TOTAL_COINS", 456, "TOTAL_MONEY", 99);
		c.Run("click _invoke_Record");
		Assert.Equal("RecordPanel", Panel());
		string look = c.Run("look");
		// Each record appears in the look output as name=value; the coins show in m_RecordMoney.
		Assert.Contains("m_SingleHighscoreText=1234", look);
		Assert.Contains("m_SingleLongestRunText=321", look);
		Assert.Contains("m_TotalGamesText=7", look);
		Assert.Contains("m_TotalCoinsText=456", look);
		Assert.Contains("m_RecordMoney=99", look);
		c.Run("key escape");
		Assert.Equal("InitPanel", Panel());
	}

	[Fact]
	public void OptionsAreSavedAndReadBackAfterARestart()
	{
		Commands c = Begin();
		c.Run("click _invoke_Option");
		Assert.Equal("OptionPanel", Panel());
		c.Run("click _invoke_DisableMusic");
		c.Run("click _invoke_DisableSound");
		c.Run("click _invoke_EnableTutorial");
		// Slides the sensitivity bar to 0.8; float checks use 3 decimals.
		c.Run("slide _invoke_Sensitivity 0.8");
		Assert.Equal(0f, AudioManager.m_pIns.m_MusicVolume);
		Assert.Equal(0f, AudioManager.m_pIns.m_SoundVolume);
		Assert.True(TutorialManager.m_pIns.m_Enable);
		Assert.Equal(0.8f, GameUIController.m_pIns.m_SensitivityRate, 3);
		c.Run("key escape");
		Assert.Equal("InitPanel", Panel());
		// The settings are saved by the time the panel is left with escape.
		Assert.Equal(0, Saved("SETTING_MUSIC"));
		Assert.Equal(0, Saved("SETTING_SOUND"));
		Assert.Equal(1, Saved("SETTING_TUTORIAL"));
		Assert.Equal(0.8f, DataEncry.PrefsFloatGet("SETTING_SENSITIVITY", 0), 3);

		// No Seed here, so the program starts again on the same file with the values just saved.
		Restart();
		GameUIController gui = GameUIController.m_pIns;
		Assert.True(gui.m_MusicOff.Value && !gui.m_MusicOn.Value);
		Assert.True(gui.m_SoundOff.Value && !gui.m_SoundOn.Value);
		Assert.Equal(0f, AudioManager.m_pIns.m_MusicVolume);
		Assert.Equal(0.8f, gui.m_SensitivityBar.Value, 3);
		Assert.Equal(0.8f, gui.m_SensitivityRate, 3);
		// The game's start turns the tutorial off on every launch.
		Assert.False(TutorialManager.m_pIns.m_Enable);
		Assert.Equal("InitPanel", Panel());
		NoExceptions();
	}

	[Fact]
	public void TutorialStepsRunToTheEnd()
	{
		Commands c = Begin();
		c.Run("click _invoke_Option");
		c.Run("click _invoke_EnableTutorial");
		c.Run("key escape");
		c.Run("click _invoke_StartGame");
		TutorialManager tm = TutorialManager.m_pIns;
		TutorialTurn turn = (TutorialTurn)tm.m_Tutorials[0];
		TutorialJump jump = (TutorialJump)tm.m_Tutorials[1];
		TutorialTilt tilt = (TutorialTilt)tm.m_Tutorials[2];
		TutorialAttack attack = (TutorialAttack)tm.m_Tutorials[3];
		TutorialDeath death = (TutorialDeath)tm.m_Tutorials[4];
		System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
		// Records each tip the first time its renderer is enabled. The order of seen then shows
		// the order in which the tips appeared.
		System.Action<string, GameObject> note = (n, g) => { if (g.GetComponent<Renderer>().enabled && !seen.Contains(n)) seen.Add(n); };
		// Group 1 and group 2 are the first two words after "road:", with group 2 the road type,
		// and group 3 is the distance to the turn, which may be negative.
		Regex road = new Regex(@"road: (\S+) (\S+) turn in (-?\d+)m");
		string look = "", turnedOn = "";
		int arrows = 0, upArrows = 0;
		// The loop is capped at 7200 looks and ends as soon as the tutorial switches itself off.
		for (int i = 0; i < 30 * 240 && tm.m_Enable; i++)
		{
			look = c.Run("look");
			note("Turn", turn.m_TeachTipTop);
			note("Jump", jump.m_TeachTipSwipe);
			note("Tilt", tilt.m_TeachTipTilt);
			note("Attack", attack.m_TeachTipAttack);
			note("Soul", attack.m_absorbeSoulTip);
			note("Death", death.m_TeachTipCatchDeath);
			// The soul tip is gone before the reaper step.
			Assert.False(seen.Contains("Death") && attack.m_absorbeSoulTip.GetComponent<Renderer>().enabled);
			if (turn.m_LeftArrow.GetComponent<Animation>().IsPlaying("ShowLeftArrow") || turn.m_RightArrow.GetComponent<Animation>().IsPlaying("ShowRightArrow"))
				arrows++;
			if (jump.m_UpArrow.GetComponent<Animation>().IsPlaying("ShowUpArrow"))
				upArrows++;
			Match m = road.Match(look);
			// Nothing is done on a frame without a road line or while the hero is dead.
			if (!m.Success || RoleControl.m_pIns.m_bDead)
				continue;
			Match block = Regex.Match(look, @"block in (\d+)m"), monster = Regex.Match(look, @"monster in (\d+)m");
			float reaper = Vector3.Distance(DeathControl.m_pIns.transform.position, RoleControl.m_pIns.transform.position);
			// Joins the first road word with the current road object's name, so each road is
			// turned on only once.
			string id = m.Groups[1].Value + SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.name;
			// Only one action per frame, in this order: turn within 8 m, jump over a block within
			// 3 m, then tap for a monster within 6 m or a reaper closer than 8.
			if (int.Parse(m.Groups[3].Value) <= 8 && turnedOn != id)
			{
				turnedOn = id;
				// Any road type other than ROAD_RIGHT gets a left swipe.
				c.Run(m.Groups[2].Value == "ROAD_RIGHT" ? "swipe right" : "swipe left");
			}
			else if (block.Success && int.Parse(block.Groups[1].Value) <= 3)
				c.Run("swipe up");
			else if ((monster.Success && int.Parse(monster.Groups[1].Value) <= 6) || reaper < 8)
				c.Run("tap");
		}
		// The last look output is the failure message, so a stuck tutorial shows where the hero
		// was.
		Assert.False(tm.m_Enable, look);
		Assert.Equal(new[] { "Turn", "Jump", "Tilt", "Attack", "Soul", "Death" }, seen);
		Assert.True(arrows > 0 && upArrows > 0);
		// Finishing saves the tutorial setting as 0, and 3.5 s later the main panel is up.
		Assert.Equal(0, Saved("SETTING_TUTORIAL"));
		c.Run("wait 3.5");
		Assert.Equal("MainPanel", Panel());
		Assert.False(TutorialManager.m_pIns.m_Enable);
		NoExceptions();
	}

	[Fact]
	public void EscapeOnTheMainMenuAsksBeforeQuitting()
	{
		Commands c = Begin();
		// Escape opens the quit tip without quitting. No closes it, and only the Yes button after
		// _invoke_Quit sets QuitRequested.
		c.Run("key escape");
		Assert.Contains("QuitGameTip", Tips(c));
		c.Run("click _invoke_Quit_No");
		Assert.DoesNotContain("QuitGameTip", Tips(c));
		Assert.False(Host.QuitRequested);
		c.Run("click _invoke_Quit");
		c.Run("click _invoke_Quit_Yes");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void RedeemCodeGrantsTheGiftOrShowsWhyNot()
	{
		Commands c = Begin();
		c.Run("click _invoke_RedeemGift");
		Assert.Contains("RedeemGiftTip", Tips(c));
		// Types the code into the field named CDKey.
		c.Run("type CDKey STARTER");
		c.Run("click _invoke_RedeemConfirm");
		// Up to 60 s of game time for the server's answer, then the result dialog shows.
		Assert.True(WaitFor(c, () => Obj("RedeemTip").activeSelf, 60));
		Assert.True(Shown("RedeemSuccessTip") && !Obj("RedeemGiftTip").activeSelf);
		// STARTER grants 1000 coins, 100 gems, one revive, one of each use item and two spins
		// above Common.SLOT_NUM.
		Assert.Equal(1000, Saved("TOTAL_MONEY"));
		Assert.Equal(100, Saved("TOTAL_GEM"));
		Assert.Equal(1, Saved("REVIVE_COUNT"));
		Assert.Equal(1, Saved("ITEM_USE_DOUBLE_COINS"));
		Assert.Equal(1, Saved("ITEM_USE_BOOST_AHEAD"));
		Assert.Equal(2 + Common.SLOT_NUM, UI_SlotMachine.m_pIns.GetSpinNum());
		c.Run("click _invoke_redeemsuccess_close");

		c.Run("click _invoke_RedeemGift");
		// An unknown code shows the useless-code tip and grants nothing.
		c.Run("type CDKey NOSUCHCODE");
		c.Run("click _invoke_RedeemConfirm");
		Assert.True(WaitFor(c, () => Obj("RedeemTip").activeSelf, 60));
		Assert.True(Shown("RedeemFailUselessTip") && !Shown("RedeemSuccessTip"));
		Assert.Equal(1000, Saved("TOTAL_MONEY"));
		c.Run("click _invoke_redeemsuccess_close");

		// Port 0 lets the system pick a free port. The listener is closed again, so a request to
		// that port is expected to find no server.
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// Points redeem requests at the closed port; the next code must end in the no-network tip
		// with nothing granted.
		GameUIController.m_pIns.m_RedeemUrl = "http://127.0.0.1:" + port + "/";
		c.Run("click _invoke_RedeemGift");
		c.Run("type CDKey GOLD500");
		c.Run("click _invoke_RedeemConfirm");
		Assert.True(WaitFor(c, () => Obj("RedeemTip").activeSelf, 60));
		Assert.True(Shown("RedeemFailNoNetTip") && !Shown("RedeemSuccessTip"));
		Assert.Equal(1000, Saved("TOTAL_MONEY"));
		NoExceptions();
	}

	[Fact]
	public void VideoAdGrantsNothingWithoutAnAdAndActivityOpensItsPage()
	{
		Commands c = Begin("TOTAL_MONEY", 100);
		// With no ad to play, the click grants nothing: coins stay at 100 and gems read 0.
		c.Run("click _invoke_PlayVideoAd");
		Assert.Equal(100, Saved("TOTAL_MONEY"));
		Assert.Equal(0, Saved("TOTAL_GEM"));
		c.Run("click _invoke_Activity");
		// Activity opens an http page, saves ShowedTip as 1 and shows no tip.
		Assert.StartsWith("http", Host.LastOpenedUrl);
		Assert.Equal(1, Saved("ShowedTip"));
		Assert.DoesNotContain("ActivityTip", Tips(c));
		NoExceptions();
	}

	[Fact]
	public void DeleteProfileBringsTheDefaultsBack()
	{
		Commands c = Begin("TOTAL_MONEY", 5000, "ROLE2", 1, "SINGLE_HIGHSCORE", 77, "SETTING_MUSIC", 0);
		c.Run("click _invoke_Option");
		c.Run("click _invoke_DeleteProfile");
		// Deleting removes the keys, so they read -1, while UniquePlayUser is written as 0.
		Assert.Equal(-1, Saved("TOTAL_MONEY"));
		Assert.Equal(-1, Saved("ROLE2"));
		Assert.Equal(0, Saved("UniquePlayUser"));

		// After a restart, the defaults are back: no coins, full music volume, a zero highscore
		// and roleModel1 locked again.
		c = Restart();
		Assert.Equal(0, GameUIController.m_pIns.TotalMoney);
		Assert.Equal(1f, AudioManager.m_pIns.m_MusicVolume);
		c.Run("click _invoke_Record");
		Assert.Contains("m_SingleHighscoreText=0", c.Run("look"));
		c.Run("key escape");
		c.Run("click _invoke_MainToShop");
		c.Run("wait 0.5");
		c.Run("click ChangePresentShowRole_Right");
		Assert.True(Shown("_invoke_role_unlock"));
		NoExceptions();
	}

	[Fact]
	public void MusicAndSoundPlayThroughTheirSources()
	{
		Commands c = Begin();
		AudioSource[] music = MusicController.m_pIns.m_audioSource;
		// The menu music plays on source 0 and loops.
		Assert.True(music[0].isPlaying && music[0].loop);
		c.Run("click _invoke_Option");
		c.Run("click _invoke_DisableSound");
		c.Run("key escape");
		c.Run("click _invoke_StartGame");
		// Just after the start, Music2 plays at volume 1 and the door sound at 0 because sound was
		// disabled. The door sound is gone 1.5 s later.
		Assert.Equal("sounds: Music2=1 Door_Broken=0", Line(c, "sounds:"));
		c.Run("wait 1.5");
		Assert.DoesNotContain("Door_Broken", Line(c, "sounds:"));
		c.Run("key escape");
		c.Run("key escape");
		Assert.Equal("InitPanel", Panel());
		string sounds = Line(c, "sounds:");
		// Two escapes go back to the start panel, where Music1 plays and Music2 is gone.
		Assert.StartsWith("sounds: Music1=1", sounds);
		Assert.DoesNotContain("Music2", sounds);
		NoExceptions();
	}

	[Fact]
	public void EffectsAreDestroyedAfterTheirTime()
	{
		Commands c = Begin("TOTAL_MONEY", 5000);
		// Counts the entries of the effects line equal to the name.
		System.Func<string, int> live = n => Line(c, "effects:").Split(' ').Count(e => e == n);
		c.Run("click _invoke_StartGame");
		Assert.Equal(1, live("EffectDoorBroken"));
		c.Run("wait 1.5");
		// The door effect still exists at 1.5 s and is gone by 2.5 s.
		Assert.Equal(1, live("EffectDoorBroken"));
		c.Run("wait 1");
		Assert.Equal(0, live("EffectDoorBroken"));

		Assert.True(WaitFor(c, () => Obj("ReviveTipYesBtn").activeInHierarchy, 60));
		c.Run("click ReviveTipYesBtn");
		Assert.Equal(1, live("EffectRevive"));
		c.Run("wait 2.8");
		// The revive effect still exists at 2.8 s and is gone by 3.3 s.
		Assert.Equal(1, live("EffectRevive"));
		c.Run("wait 0.5");
		Assert.Equal(0, live("EffectRevive"));
		NoExceptions();
	}

	[Fact]
	public void ToolsSceneScriptsDoTheirWork()
	{
		Commands c = Begin();
		c.Run("load tools");
		c.Run("frames 2");
		Assert.Equal("tools", Host.CurrentScene);
		// Two frames after loading the tools scene the log has the "5" warning and not the "4"
		// one.
		Assert.Contains("[warning] 5", Host.LogLines);
		Assert.DoesNotContain("[warning] 4", Host.LogLines);
		// CameraMove runs along the roads, which a run builds.
		c.Run("click _invoke_StartGame");
		// Clearing the log leaves only lines written after the run started for the checks below.
		Host.LogLines.Clear();

		Transform acc = Obj("AccelerationScript").transform, cam = Obj("CameraMove").transform, move = Obj("Testmove").transform;
		float camZ = cam.position.z, moveZ = move.position.z;
		// One second of tilt moves the acceleration object to x 0.6, checked to 2 decimals.
		// Testmove gains about 20.7 in z, checked to 0 decimals, and the camera gains more than
		// 15.
		c.Run("tilt 0 -0.1");
		c.Run("wait 1");
		Assert.Equal(0.6f, acc.position.x, 2);
		Assert.Equal(moveZ + 20.7f, move.position.z, 0);
		Assert.True(cam.position.z > camZ + 15);
		Mesh mesh = Obj("CircleMesh").GetComponent<MeshFilter>().mesh;
		Assert.True(mesh.vertices.Length > 2);
		// Vertices come in pairs with 6 indices per quad between pairs; for example, 10 vertices
		// give 4 quads and 24 indices.
		Assert.Equal((mesh.vertices.Length / 2 - 1) * 6, mesh.triangles.Length);

		// The camera turns at the end of each road.
		Assert.True(WaitFor(c, () => Host.LogLines.Any(l => l.Contains("BBBBBBBBBBBBBB")), 20));
		// Waits for the log line written at a road's end. Compared to 1 decimal, |forward.x| must
		// round to a nonzero value, so the camera has turned off the z axis.
		Assert.NotEqual(0f, Mathf.Abs(cam.forward.x), 1);

		// The first Test button press stops Testmove for a second, and the second press sets it
		// moving again by more than 15.
		c.Run("gui Test");
		float z = move.position.z;
		c.Run("wait 1");
		Assert.Equal(z, move.position.z);
		c.Run("gui Test");
		c.Run("wait 1");
		Assert.True(move.position.z > z + 15);
		c.Run("focus off");
		// Losing focus must log exactly this warning line.
		Assert.Contains("[warning] &YYYYYY   False", Host.LogLines);
		NoExceptions();
	}
}
