// One short test per run job: the run is played through the typed commands a player uses, and what the
// player sees (panel, labels, tips, saved values, the hero) is checked.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class JobTestsRun
{
	static readonly string Prefs = Path.Combine(Path.GetTempPath(), "JobTestsRun.prefs");

	static GameUIController Gui { get { return GameUIController.m_pIns; } }
	static RoleControl Hero { get { return RoleControl.m_pIns; } }

	// Starts the program on a profile holding the given "key", value pairs, and lets its settings load.
	static Commands Start(params object[] saved)
	{
		File.WriteAllText(Prefs, "");
		Host.SetPrefsFile(Prefs);
		// The tutorial kept off: it would take over the run.
		DataEncry.PrefsIntSet("SETTING_TUTORIAL", 0);
		for (int i = 0; i < saved.Length; i += 2)
			DataEncry.PrefsIntSet((string)saved[i], (int)saved[i + 1]);
		Commands c = TestHost.Start(Prefs);
		c.Run("frames 20");
		return c;
	}

	static Commands StartRun(params object[] saved)
	{
		Commands c = Start(saved);
		Assert.Contains("panel: InitPanel", c.Run("look"));
		c.Run("click _invoke_StartGame");
		return c;
	}

	// Metres to the next turn, block or monster as "look" tells them; 999 when none lies ahead.
	static int Ahead(string look, string what)
	{
		Match m = Regex.Match(look, what + " in (-?\\d+)m");
		return m.Success ? int.Parse(m.Groups[1].Value) : 999;
	}

	// Plays as a player who reads the road: jumps blocks, strikes monsters, turns where the road goes
	// (each only when asked), until the condition holds; fails if the hero dies unasked.
	static void Play(Commands c, Func<bool> until, bool jump = true, bool attack = true, bool turn = true, bool mayDie = false)
	{
		for (int i = 0; i < 3000 && !until(); i++)
		{
			string look = Commands.Look();
			Assert.True(mayDie || !Hero.m_bDead, "the hero died: " + look);
			if (jump && Ahead(look, "block") <= 6 && Hero.getCharacterState() != CharacterState.Jumping)
				c.Run("swipe up");
			else if (attack && Ahead(look, "monster") <= 10 && Hero.getCharacterState() != CharacterState.Attacking)
				c.Run("tap");
			else if (turn && Ahead(look, "turn") <= 10)
				c.Run(SceneBuilder.m_pIns.m_NextLeftRoad != null ? "swipe left" : "swipe right");
			else
				Host.Frame();
		}
		Assert.True(until(), "not reached: " + Commands.Look());
	}

	static float LocalX()
	{
		return SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.transform.InverseTransformPoint(Hero.transform.position).x;
	}

	static int Saved(string key)
	{
		return DataEncry.PrefsIntGet(key, -1);
	}

	static void NoExceptions()
	{
		Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("[error]") && l.Contains("Exception"));
	}

	// A pooled road object put on the road this far ahead of the hero, as the reaper drops them.
	static void Drop(string tag, float ahead)
	{
		GameObject g = SceneManager.m_pIns.GetGameObj(tag);
		g.SetActive(true);
		g.transform.position = Hero.transform.position + Hero.transform.forward * ahead;
	}

	[Fact]
	public void StartUpShowsMainMenuWithSavedTotals()
	{
		Commands c = Start("TOTAL_MONEY", 1234, "TOTAL_GEM", 56, "TOTAL_GAMES", 7, "SINGLE_HIGHSCORE", 999);
		c.Run("wait 1");
		string look = c.Run("look");
		Assert.Contains("scene: game", look);
		Assert.Contains("panel: InitPanel", look);
		Assert.Contains("distance=0 ", look);
		Assert.Equal("1234", Gui.m_RecordMoney.Text);
		Assert.Equal("1234", Gui.m_ShopMoney.Text);
		Assert.Equal("56", Gui.m_RecordGem.Text);
		Assert.Equal("7", Gui.m_TotalGamesText.Text);
		Assert.Equal("999", Gui.m_SingleHighscoreText.Text);
		Assert.Equal(0f, Hero.m_runSpeed);
		NoExceptions();
	}

	[Fact]
	public void StartingARunBuildsRoadsAndScores()
	{
		Commands c = StartRun();
		c.Run("wait 1");
		string look = c.Run("look");
		Assert.Contains("panel: MainPanel", look);
		Assert.Contains("road: RoadID_01 ROAD_LEFT", look);
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(road.m_ID);
		// A left road: the next road starts at its turn point, turned left; no road to the right.
		CreateRoadInfo next = SceneBuilder.m_pIns.m_NextLeftRoad;
		Assert.Null(SceneBuilder.m_pIns.m_NextRightRoad);
		Assert.True(Vector3.Distance(road.m_Obj.transform.TransformPoint(new Vector3(0, 0, info.GetLength())), next.m_Obj.transform.position) < 0.01f);
		Assert.True(Vector3.Distance(Vector3.left, next.m_Obj.transform.forward) < 0.01f);
		int d1 = (int)Gui.m_Distance, s1 = int.Parse(Gui.m_ScoreText.Text);
		Assert.InRange(d1, 8, 12);
		c.Run("wait 1");
		int d2 = (int)Gui.m_Distance, s2 = int.Parse(Gui.m_ScoreText.Text);
		Assert.InRange(d2 - d1, 8, 12);
		Assert.Equal(d2 * 3 + Gui.m_CoinNum * 10, s2);
		Assert.True(s2 > s1);
		NoExceptions();
	}

	[Fact]
	public void TurningAtTheTurnPointAndMissingATurnKills()
	{
		Commands c = StartRun();
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		Play(c, () => Ahead(Commands.Look(), "turn") <= 25, turn: false);
		// Too early: ignored.
		c.Run("swipe left");
		Assert.Same(road, SceneBuilder.m_pIns.GetCurrentRoad());
		Play(c, () => Ahead(Commands.Look(), "turn") <= 10, turn: false);
		CreateRoadInfo next = SceneBuilder.m_pIns.m_NextLeftRoad;
		c.Run("swipe left");
		Assert.Same(next, SceneBuilder.m_pIns.GetCurrentRoad());
		Assert.True(Vector3.Distance(Vector3.left, Hero.transform.forward) < 0.01f);
		Assert.InRange(LocalX(), -0.1f, 0.1f);
		Play(c, () => Hero.m_bDead, turn: false, mayDie: true);
		string look = c.Run("look");
		Assert.Contains("turn in 0m", look);
		Assert.Contains("state=Dead dead", look);
		Assert.True(Gui.m_DeathPicBlock.GetComponent<Renderer>().enabled);
		NoExceptions();
	}

	[Fact]
	public void JumpingClearsABlockAndABlockKills()
	{
		Commands c = StartRun();
		Play(c, () => Ahead(Commands.Look(), "block") <= 6, jump: false);
		c.Run("swipe up");
		Assert.Equal(CharacterState.Jumping, Hero.getCharacterState());
		Play(c, () => Ahead(Commands.Look(), "block") == 999 && Hero.getCharacterState() == CharacterState.Running, jump: false);
		c.Run("wait 0.5");
		Assert.False(Hero.m_bDead);

		c = StartRun();
		c.Run("wait 4");
		string look = c.Run("look");
		Assert.Contains("state=Dead dead", look);
		Assert.Contains("block in 0m", look);
		Assert.InRange((int)Gui.m_Distance, 25, 30);
		Assert.True(Gui.m_DeathPicBlock.GetComponent<Renderer>().enabled);
		Assert.Contains("ResurrectHeroTipWithGold", look);

		// Road 04 first (this seed): tilted right, the hero passes the left-broken section on its
		// whole side; staying there, he burns on the right-broken one.
		c = Start();
		UnityEngine.Random.seed = 3;
		c.Run("click _invoke_StartGame");
		Play(c, () => Ahead(Commands.Look(), "broken left") <= 5);
		c.Run("tilt 0.4");
		Play(c, () => Ahead(Commands.Look(), "broken right") <= 5);
		Play(c, () => Hero.m_bDead, mayDie: true);
		look = c.Run("look");
		Assert.Contains("broken right in 0m", look);
		Assert.True(Gui.m_DeathPicBurn.GetComponent<Renderer>().enabled);
		NoExceptions();
	}

	[Fact]
	public void TiltMovesTheHeroSideways()
	{
		Commands c = StartRun();
		c.Run("wait 0.5");
		Assert.InRange(LocalX(), -0.01f, 0.01f);
		c.Run("tilt 0.4");
		c.Run("wait 1");
		Assert.InRange(LocalX(), Common.ROAD_WIDTH - 0.01f, Common.ROAD_WIDTH + 0.01f);
		c.Run("tilt -0.2");
		c.Run("wait 1");
		Assert.InRange(LocalX(), -Common.ROAD_WIDTH / 2 - 0.01f, -Common.ROAD_WIDTH / 2 + 0.01f);
		c.Run("tilt 0");
		c.Run("wait 1");
		Assert.InRange(LocalX(), -0.01f, 0.01f);
		NoExceptions();
	}

	[Fact]
	public void AttackKillsAMonsterAndAMonsterHitCostsHp()
	{
		Commands c = StartRun();
		Play(c, () => Ahead(Commands.Look(), "monster") <= 9, attack: false);
		c.Run("tap");
		c.Run("wait 1");
		Assert.False(Hero.m_bDead);
		Assert.Equal(1, Gui.m_GhostKill);
		Assert.Equal(Common.MIN_FEVER + Common.FeverNum(1), RoleLogic.m_pIns.m_Fever);
		Assert.Equal((Common.MIN_FEVER + Common.FeverNum(1)) / (float)Common.MAX_FEVER, Gui.m_ProgressBar.Value, 3);
		Assert.Equal((int)Gui.m_Distance * 3 + Gui.m_CoinNum * 10 + 50, int.Parse(Gui.m_ScoreText.Text));

		// Three hearts saved: a monster left alone hits once and the hero runs on with two.
		c = StartRun("ROLE1_HP", 3);
		Play(c, () => Ahead(Commands.Look(), "monster") > 900 || Ahead(Commands.Look(), "monster") < -5, attack: false);
		string look = c.Run("look");
		Assert.Contains("hp=2 ", look);
		Assert.DoesNotContain("dead", look);
		Assert.Equal(0, Gui.m_GhostKill);
		Assert.True(Gui.m_Bloods[1].GetComponent<Renderer>().enabled);
		Assert.False(Gui.m_Bloods[2].GetComponent<Renderer>().enabled);

		// Past 3000 m the road's monsters are bats, which fly at the hero and hit him before he reaches their spot.
		c = StartRun("ROLE1_HP", 3);
		Gui.m_Distance = 3000;
		SceneBuilder.m_pIns.ResetCurrentRoadMonster();
		int spot = Ahead(Commands.Look(), "monster");
		Play(c, () => RoleLogic.m_pIns.m_HP < 3, attack: false);
		Assert.True(Gui.m_Distance - 3000 < spot);
		NoExceptions();
	}

	[Fact]
	public void CoinsRaiseTheCoinLabelAndTheMagnetPullsThem()
	{
		Commands c = StartRun();
		Play(c, () => Gui.m_Distance >= 25);
		Assert.Equal("5", Gui.m_CoinNumText.Text);
		// The side lines of this road lie out of reach of a hero running in the middle, unless pulled.
		RoleLogic.m_pIns.AddItem(Item_Type.Item_Magnet);
		float first = Time.time;
		Assert.True(RoleLogic.m_pIns.m_CurrentLaserEffect.GetComponent<Renderer>().enabled);
		Play(c, () => Gui.m_Distance >= 70);
		Assert.Equal("15", Gui.m_CoinNumText.Text);
		Assert.InRange(LocalX(), -0.01f, 0.01f);
		// A second magnet picked up before the first runs out still pulls after the first has ended.
		RoleLogic.m_pIns.AddItem(Item_Type.Item_Magnet);
		Play(c, () => Time.time > first + Common.ItemMagnetTime(1) + 0.5f);
		Assert.True(RoleLogic.m_pIns.BeSorbCoin());
		NoExceptions();
	}

	[Fact]
	public void RoadItemsTakeEffectWhenPickedUp()
	{
		Commands c = StartRun();
		c.Run("wait 0.5");
		Drop("ItemMagnet", 3);
		c.Run("wait 0.5");
		Assert.True(RoleLogic.m_pIns.BeSorbCoin());
		int coins = Gui.m_CoinNum;
		Drop("ItemTreasure", 3);
		c.Run("wait 0.5");
		Assert.Equal(coins + Common.ItemTreasureCoinNum(1), Gui.m_CoinNum);
		Assert.Equal(Common.ItemTreasureCoinNum(1).ToString(), Gui.m_RewardCoinTip.GetComponent<SpriteText>().Text);
		int spins = UI_SlotMachine.m_pIns.GetSpinNum();
		Drop("ItemSpin", 3);
		c.Run("wait 0.5");
		Assert.Equal(spins + 1, UI_SlotMachine.m_pIns.GetSpinNum());
		Drop("ItemDash", 3);
		c.Run("wait 0.5");
		Assert.True(Hero.m_bDash);
		Assert.Equal(Common.DASH_SPEED, Hero.m_runSpeed);
		// Dashing, the hero runs through the block unharmed.
		c.Run("wait 2");
		Assert.False(Hero.m_bDead);
		Assert.True(Gui.m_Distance > 60);
		NoExceptions();
	}

	[Fact]
	public void FeverButtonDashesOnlyWhenFeverIsFull()
	{
		Commands c = StartRun();
		c.Run("wait 0.5");
		c.Run("click _invoke_Invincible");
		Assert.False(Hero.m_bDash);
		RoleLogic.m_pIns.SetFeverValue(Common.MAX_FEVER);
		Assert.Contains("m_SoulFullTip", c.Run("look"));
		c.Run("click _invoke_Invincible");
		Assert.True(Hero.m_bDash);
		Assert.Equal(Common.DASH_SPEED, Hero.m_runSpeed);
		Assert.Equal(Common.MIN_FEVER, RoleLogic.m_pIns.m_Fever);
		Assert.True(Gui.m_BtnDisable.activeInHierarchy);
		// Through the block and the monster: the dash kills it, and gives no fever.
		Play(c, () => Gui.m_Distance >= 80, jump: false, attack: false);
		Assert.Equal(1, Gui.m_GhostKill);
		Assert.Equal(Common.MIN_FEVER, RoleLogic.m_pIns.m_Fever);
		NoExceptions();
	}

	[Fact]
	public void ReaperAppearsAfterATurnIsHitDropsJewelsAndRunsAway()
	{
		Commands c = StartRun();
		Transform reaper = DeathControl.m_pIns.transform;
		Func<float> gap = () => SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.transform.InverseTransformPoint(reaper.position).z
			- SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.transform.InverseTransformPoint(Hero.transform.position).z;
		// The hunting bar runs down over the run; the reaper waits for the hero's next turn.
		Play(c, () => Gui.m_DeathHurtingBar.Value < 0.1f);
		Assert.True(Vector3.Distance(reaper.position, Hero.transform.position) > 1000);
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		Play(c, () => SceneBuilder.m_pIns.GetCurrentRoad() != road);
		Assert.InRange(gap(), 3.9f, 8.1f);
		int jewels = Gui.m_JewelNum;
		for (int i = 0; i < 3; i++)
		{
			c.Run("tap");
			Play(c, () => Hero.getCharacterState() == CharacterState.Running);
		}
		Assert.True(Gui.m_JewelNum >= jewels + 3, "jewels " + Gui.m_JewelNum);
		Assert.Equal(Gui.m_JewelNum.ToString(), Gui.m_JewelNumText.Text);
		// Its time up, it runs off ahead and is gone; the bar fills up again.
		Play(c, () => Vector3.Distance(reaper.position, Hero.transform.position) > 1000);
		c.Run("wait 2");
		Assert.True(Gui.m_DeathHurtingBar.Value > 0.5f, "bar " + Gui.m_DeathHurtingBar.Value);
		NoExceptions();
	}

	[Fact]
	public void PauseAndResumeWithCountdownAndEscape()
	{
		Commands c = StartRun();
		c.Run("wait 1");
		Assert.Contains("panel: PausePanel", c.Run("click _invoke_Gear") + c.Run("look"));
		float d = Gui.m_Distance;
		c.Run("wait 1");
		Assert.Equal(d, Gui.m_Distance);
		Assert.Equal(((int)d).ToString(), Gui.m_StatsDistanceText.Text);
		c.Run("click _invoke_Resume");
		string look = c.Run("look");
		Assert.Contains("panel: MainPanel", look);
		Assert.Contains("m_CountDown=3", look);
		c.Run("wait 1.5");
		look = c.Run("look");
		Assert.Contains("m_CountDown=2", look);
		Assert.Equal(d, Gui.m_Distance);
		c.Run("wait 2");
		Assert.DoesNotContain("m_CountDown", c.Run("look"));
		Assert.True(Gui.m_Distance > d + 5);
		// Losing the focus mid-run pauses too.
		c.Run("focus off");
		Assert.Contains("panel: PausePanel", c.Run("look"));
		c.Run("focus on");
		c.Run("click _invoke_Resume");
		c.Run("wait 3.5");
		c.Run("key escape");
		Assert.Contains("panel: PausePanel", c.Run("look"));
		c.Run("key escape");
		look = c.Run("look");
		Assert.Contains("panel: InitPanel", look);
		Assert.Contains("distance=0 ", look);
		NoExceptions();
	}

	[Fact]
	public void ReviveWithGoldThenCountdownAndRunOn()
	{
		Commands c = StartRun("TOTAL_MONEY", 2000);
		c.Run("wait 4");
		string look = c.Run("look");
		Assert.Contains("ResurrectHeroTipWithGold", look);
		float d = Gui.m_Distance;
		c.Run("click ReviveTipYesBtn");
		look = c.Run("look");
		Assert.DoesNotContain("ResurrectHeroTipWithGold", look);
		Assert.Contains("m_CountDown=3", look);
		Assert.Contains("state=Running", look);
		Assert.Equal(1500, Saved("TOTAL_MONEY"));
		Assert.Equal("1500", Gui.m_RecordMoney.Text);
		c.Run("wait 2.5");
		Assert.Equal(d, Gui.m_Distance);
		// After the countdown he runs on past the block that killed him.
		c.Run("wait 2");
		Assert.False(Hero.m_bDead);
		Assert.True(Gui.m_Distance > d + 10);
		Assert.Equal(999, Ahead(Commands.Look(), "block"));
		// Killed by the monster's hit, he is revived with his full HP again.
		Play(c, () => Hero.m_bDead, attack: false, mayDie: true);
		c.Run("wait 1");
		Assert.Contains("hp=0 ", c.Run("look"));
		c.Run("click ReviveTipYesBtn");
		c.Run("wait 3.5");
		Assert.Contains("hp=1 state=Running", c.Run("look"));
		Assert.True(Gui.m_Bloods[0].GetComponent<Renderer>().enabled);

		// Without the coins for it the revive is refused: he stays dead and no coins are taken.
		c = StartRun("TOTAL_MONEY", 300);
		c.Run("wait 4");
		c.Run("click ReviveTipYesBtn");
		Assert.Contains("NotEnoughCoinsTipWithoutBuy", c.Run("look"));
		Assert.True(Hero.m_bDead);
		Assert.Equal(300, Saved("TOTAL_MONEY"));
		NoExceptions();
	}

	[Fact]
	public void DecliningTheReviveWithSpinsOpensTheSlotMachine()
	{
		Commands c = StartRun("SlotNum", 2);
		c.Run("wait 4");
		c.Run("click _invoke_Resurrect_No");
		Assert.Contains("panel: MainPanel", c.Run("look"));
		c.Run("wait 1.2");
		string look = c.Run("look");
		Assert.Contains("panel: SlotPanel", look);
		Assert.DoesNotContain("ResurrectHeroTipWithGold", look);
		// Once the reels spin, pulling the lever spends a spin and the reels stop on a result.
		c.Run("wait 2.6");
		c.Run("click PullSlot");
		c.Run("wait 6");
		Assert.Equal(1, UI_SlotMachine.m_pIns.GetSpinNum());
		Assert.Equal(1, Saved("SlotNum"));
		NoExceptions();
	}

	[Fact]
	public void FinishPanelBanksTheScoreAndRecords()
	{
		Commands c = StartRun("TOTAL_MONEY", 100, "SINGLE_HIGHSCORE", 50, "TOTAL_GAMES", 2, "PLAY_GAME_COUNT", 5);
		c.Run("wait 4");
		Assert.True(Hero.m_bDead);
		int score = int.Parse(Gui.m_ScoreText.Text), coins = Gui.m_CoinNum, dist = (int)Gui.m_Distance;
		Assert.True(coins > 0);
		c.Run("click _invoke_Resurrect_No");
		c.Run("wait 1.2");
		string look = c.Run("look");
		Assert.Contains("panel: FinishPanel", look);
		Assert.Contains("m_FinishTotalScore=" + score, look);
		Assert.Contains("m_FinishDistanceText=" + dist, look);
		Assert.Contains("m_FinishCoinNumText=" + coins, look);
		Assert.True(Gui.m_FinishNewRecord.GetComponent<Renderer>().enabled);
		Assert.Equal(100 + coins, Saved("TOTAL_MONEY"));
		Assert.Equal(score, Saved("SINGLE_HIGHSCORE"));
		Assert.Equal(3, Saved("TOTAL_GAMES"));
		Assert.Equal(dist, Saved("TOTAL_DISTANCE"));
		Assert.Equal(score.ToString(), Gui.m_SingleHighscoreText.Text);
		NoExceptions();
	}

	[Fact]
	public void UseItemsAndSlotBuffsWorkInARun()
	{
		Commands c = Start("ITEM_USE_BOOST_AHEAD", 1);
		// The slot machine's double coins won last time is the next run's buff.
		UI_SlotMachine.m_pIns.SlotReward(SLOT_ITEM.DOUBLE_COIN);
		c.Run("click _invoke_StartGame");
		c.Run("wait 0.5");
		Assert.Contains("m_BoostAheadText=1", c.Run("look"));
		// The buttons of the items held appear 3 s into the run; none before, none for an item not held.
		c.Run("click _invoke_UseBoostAhead");
		Assert.Equal(1, Saved("ITEM_USE_BOOST_AHEAD"));
		Play(c, () => Gui.m_BoostAheadObj.GetComponent<Renderer>().enabled);
		c.Run("click _invoke_UseDoubleSoul");
		Assert.False(Gui.m_BuffDoubleSoulObj.GetComponent<Renderer>().enabled);
		Assert.True(Gui.m_BuffDoubleCoinsObj.GetComponent<Renderer>().enabled);
		c.Run("click _invoke_UseBoostAhead");
		Assert.Equal(0, Saved("ITEM_USE_BOOST_AHEAD"));
		Assert.Contains("m_BoostAheadText=0", c.Run("look"));
		c.Run("wait 0.6");
		Assert.True(Hero.m_bDash);
		c.Run("wait 1");
		Assert.False(Hero.m_bDead);
		Assert.True(Gui.m_CoinNum > 0);
		Assert.Equal((2 * Gui.m_CoinNum).ToString(), Gui.m_CoinNumText.Text);
		NoExceptions();
	}
}
