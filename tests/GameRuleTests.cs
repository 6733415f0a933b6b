// Rules that live in the game scene's managers, driven on the scene the program builds: the reaper's
// distance, appearance and rewards, the slot machine, combo and fever, score, milestones, revive price,
// the tutorial's road order and the pools.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameRuleTests
{
	// The game scene with its settings applied (InitSettingData runs 0.5 s in), on the main menu.
	static GameUIController Game()
	{
		TestHost.Start();
		Host.Wait(1f);
		return GameUIController.m_pIns;
	}

	// A run started as the player starts it, then held still so only the test moves things.
	static GameUIController Run()
	{
		GameUIController gui = Game();
		new Commands().Run("click _invoke_StartGame");
		gui.PauseGame(true);
		return gui;
	}

	static bool ReaperShown()
	{
		return Vector3.Distance(DeathControl.m_pIns.transform.position, Common.ROLE_DEAD_POS) > 1f;
	}

	// The hero turns onto a road that exists; true when the reaper came out there.
	static bool TurnShowsReaper()
	{
		bool left = SceneBuilder.m_pIns.m_NextLeftRoad != null;
		DeathLogic.m_pIns.HeroTurningMsg(left ? ROLE_ACTION.ACTION_TURN_LEFT : ROLE_ACTION.ACTION_TURN_RIGHT);
		return ReaperShown();
	}

	static void Hunt(float seconds)
	{
		for (int i = 0; i < (int)(seconds / Host.FrameTime); i++)
			DeathLogic.m_pIns.UpdateHunting();
	}

	static int Jewels()
	{
		return Host.AllObjects.Count(g => g.activeInHierarchy && g.GetComponent<Jewel>() != null);
	}

	static int Pooled(params string[] tags)
	{
		return tags.Sum(t => SceneManager.m_pIns.m_GameObjDic[t].Count);
	}

	[Fact]
	public void ReaperAppearsOnTheTurnOnlyAtTenOrLess()
	{
		Run();
		DeathLogic dl = DeathLogic.m_pIns;
		dl.SetHuntingDistance(11);
		Assert.False(TurnShowsReaper());
		dl.SetHuntingDistance(10);
		Assert.True(TurnShowsReaper());
		CreateRoadInfo road = SceneBuilder.m_pIns.m_NextLeftRoad ?? SceneBuilder.m_pIns.m_NextRightRoad;
		Assert.True(Vector3.Distance(road.m_Obj.transform.position, DeathControl.m_pIns.transform.position) < 8f);
		// Closing in while it is out starts no new appearance once it has gone.
		dl.SetHuntingDistance(5);
		dl.Dismiss();
		Assert.False(ReaperShown());
		Assert.False(TurnShowsReaper());
	}

	[Fact]
	public void HuntingTakes28SecondsThenTenMoreAfterEachRunAway()
	{
		Run();
		DeathLogic dl = DeathLogic.m_pIns;
		dl.LogicInfoInit();
		Hunt(27.5f);
		Assert.False(TurnShowsReaper());
		Hunt(1f);
		Assert.True(TurnShowsReaper());
		// Running away raises the distance to fill by 50.
		dl.RunAway();
		dl.Dismiss();
		Hunt(37.5f);
		Assert.False(TurnShowsReaper());
		Hunt(1f);
		Assert.True(TurnShowsReaper());
	}

	[Fact]
	public void HitsCountOnlyWhileTheReaperIsOutAndNear()
	{
		Run();
		DeathLogic dl = DeathLogic.m_pIns;
		int j = Jewels();
		dl.ProcessBeAttackMsg(5);
		Assert.Equal(j, Jewels());
		dl.Appear(RoleControl.m_pIns.transform);
		dl.UpdateHunting();
		dl.ProcessBeAttackMsg(5);
		Assert.Equal(j + 1, Jewels());
		DeathControl.m_pIns.transform.position += DeathControl.m_pIns.transform.forward * -4f;
		dl.UpdateHunting();
		dl.ProcessBeAttackMsg(5);
		Assert.Equal(j + 1, Jewels());
		dl.Dismiss();
		dl.ProcessBeAttackMsg(5);
		Assert.Equal(j + 1, Jewels());
	}

	// Each hit drops a jewel; 30 damage gives a small reward (coins or a spin, then 20 more each time),
	// 110 a treasure and the injured reaper (then 50 more); the treasure also clears the small count.
	[Fact]
	public void ReaperRewardThresholds()
	{
		Run();
		DeathLogic dl = DeathLogic.m_pIns;
		string[] small = { "ItemSpin", "CoinGreen", "CoinBlue", "CoinRed" };
		List<GameObject> treasures = SceneManager.m_pIns.m_GameObjDic["ItemTreasure"];
		// In the tutorial two jewels stand in for the small reward.
		TutorialManager.m_pIns.m_Enable = true;
		int j = Jewels();
		dl.ComputeDamage(30);
		Assert.Equal(j + 2, Jewels());
		TutorialManager.m_pIns.m_Enable = false;
		dl.LogicInfoInit();

		j = Jewels();
		int p = Pooled(small), t = treasures.Count;
		dl.ComputeDamage(29);
		Assert.Equal(j + 1, Jewels());
		dl.ComputeDamage(1);
		Assert.Equal(j + 1, Jewels());
		Assert.Contains(p - Pooled(small), new[] { 0, 1, 5 });
		Assert.Equal(t, treasures.Count);
		dl.ComputeDamage(49);
		Assert.Equal(j + 2, Jewels());
		GameObject box = treasures[treasures.Count - 1];
		dl.ComputeDamage(31);
		Assert.Equal(j + 2, Jewels());
		Assert.Equal(t - 1, treasures.Count);
		Assert.True(box.activeSelf);
		Assert.Equal(CharacterState.Injuring, DeathControl.m_pIns.m_characterState);
		SceneManager.m_pIns.RecycleGameObject(box);

		p = Pooled(small);
		dl.ComputeDamage(159);
		Assert.Equal(t, treasures.Count);
		Assert.Equal(j + 2, Jewels());
		Assert.Contains(p - Pooled(small), new[] { 0, 1, 5 });
		dl.ComputeDamage(1);
		Assert.Equal(t - 1, treasures.Count);
	}

	// The notifying reel's stop ends the spin: one spin is used, the result paid and shown.
	[Theory]
	[InlineData(SLOT_ITEM.MONEY_SMALL, 1, 100, "100")]
	[InlineData(SLOT_ITEM.MONEY_LARGE, 3, 700, "700")]
	[InlineData(SLOT_ITEM.DASH, 2, 0, "800")]
	[InlineData(SLOT_ITEM.DOUBLE_COIN, 1, 0, null)]
	[InlineData(SLOT_ITEM.DOUBLE_SOUL, 1, 0, null)]
	[InlineData(SLOT_ITEM.REVIVE, 1, 0, null)]
	public void SlotPayouts(SLOT_ITEM result, int level, int coins, string shown)
	{
		GameUIController gui = Game();
		UI_SlotMachine sm = UI_SlotMachine.m_pIns;
		DataEncry.PrefsIntSet(Common.ItemKey(Item_Type.Item_Spin), level);
		gui.TotalMoney = 1000;
		sm.SetSpinNum(3);
		sm.m_SpinResult = result;
		sm.EndSpin();
		Assert.Equal(2, sm.GetSpinNum());
		Assert.Equal("2", sm.m_SpriteText.Text);
		Assert.Equal(2, DataEncry.PrefsIntGet("SlotNum", 0));
		Assert.Equal(MACHINE_STATE.SLOT_DISPLAY, sm.m_State);
		Assert.Equal(1000 + coins, gui.TotalMoney);
		Assert.Equal(result == SLOT_ITEM.DASH, gui.m_SlotNeedDash);
		Assert.Equal(result == SLOT_ITEM.DOUBLE_COIN, gui.m_SlotNeedDoubleCoins);
		Assert.Equal(result == SLOT_ITEM.DOUBLE_SOUL, gui.m_SlotNeedDoubleSoul);
		if (shown != null)
			Assert.Equal(shown, sm.m_MoneyReward.Text);
		else
			Assert.False(sm.m_MoneyReward.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void SlotPullDecidesTheResultAndTheReelsShowIt()
	{
		GameUIController gui = Game();
		UI_SlotMachine sm = UI_SlotMachine.m_pIns;
		gui.BringInPanel("SlotPanel");
		sm.SetSpinNum(2);
		sm.Reset();
		sm.PullSlot();
		Assert.Equal(MACHINE_STATE.SLOT_BEGINNING, sm.m_State);
		sm.BeginSpin();
		Host.Frames(10);
		sm.PullSlot();
		SLOT_ITEM result = sm.m_SpinResult;
		Assert.Equal(MACHINE_STATE.SLOT_SLOW, sm.m_State);
		Host.Wait(0.7f);
		Assert.Equal(MACHINE_STATE.SLOT_DISPLAY, sm.m_State);
		Assert.Equal(1, sm.GetSpinNum());
		foreach (UI_Slot reel in sm.m_SlotArray)
		{
			Assert.Equal(SLOT_STATE.STAY, reel.m_State);
			if (result != SLOT_ITEM.NOTHING)
				Assert.Equal(SlotData.ITEM_POS[(int)result], reel.transform.localPosition.y);
		}
	}

	// A miss spins again after a second while spins are left; with none left the machine stops and
	// the finish panel follows.
	[Fact]
	public void SlotMissSpinsAgainUntilNoSpinsLeft()
	{
		GameUIController gui = Game();
		UI_SlotMachine sm = UI_SlotMachine.m_pIns;
		gui.BringInPanel("SlotPanel");
		sm.SetSpinNum(2);
		sm.m_SpinResult = SLOT_ITEM.NOTHING;
		sm.EndSpin();
		Host.Wait(1.1f);
		Assert.Equal(MACHINE_STATE.SLOT_SPIN, sm.m_State);
		sm.m_SpinResult = SLOT_ITEM.NOTHING;
		sm.EndSpin();
		Assert.Equal(0, sm.GetSpinNum());
		Host.Wait(1.1f);
		Assert.Equal(MACHINE_STATE.SLOT_STOP, sm.m_State);
		Assert.True(sm.m_ResultWord[7].GetComponent<Renderer>().enabled);
		Host.Wait(2.1f);
		Assert.Equal("FinishPanel", gui.m_PanelManager.CurrentPanel.name);
	}

	// Within 1.5 s each attack climbs one level, up to the hero's attack level, then starts over.
	[Theory]
	[InlineData(1, "attack1,attack1,attack1,attack1")]
	[InlineData(2, "attack1,attack2,attack1,attack2")]
	[InlineData(3, "attack1,attack2,attack3,attack1")]
	public void ComboClimbsToTheAttackLevel(int attack, string anims)
	{
		Game();
		DataEncry.PrefsIntSet("ROLE1_ATTACK", attack);
		RoleLogic rl = RoleLogic.m_pIns;
		rl.LogicInfoInit();
		Host.Wait(2f);
		List<string> got = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			got.Add(rl.GetAttackAnim());
			Host.Frames(10);
		}
		Assert.Equal(anims, string.Join(",", got));
	}

	[Fact]
	public void ComboStartsOverAfterAPause()
	{
		Game();
		DataEncry.PrefsIntSet("ROLE1_ATTACK", 3);
		RoleLogic rl = RoleLogic.m_pIns;
		rl.LogicInfoInit();
		Assert.Equal("attack1", rl.GetAttackAnim());
		Host.Frames(10);
		Assert.Equal("attack2", rl.GetAttackAnim());
		Host.Wait(1.6f);
		Assert.Equal("attack1", rl.GetAttackAnim());
	}

	[Fact]
	public void FeverIsClampedAndGrowsBySoulLevel()
	{
		GameUIController gui = Game();
		DataEncry.PrefsIntSet("ROLE1_SOUL", 2);
		RoleLogic rl = RoleLogic.m_pIns;
		rl.LogicInfoInit();
		Assert.Equal(Common.MIN_FEVER, rl.m_Fever);
		rl.SetFeverValue(-3);
		Assert.Equal(Common.MIN_FEVER, rl.m_Fever);
		rl.SetFeverValue(1000);
		Assert.Equal(Common.MAX_FEVER, rl.m_Fever);
		rl.SetFeverValue(40);
		rl.AddFever();
		Assert.Equal(52, rl.m_Fever);
		gui.m_BuffDoubleSoul = true;
		rl.AddFever();
		Assert.Equal(76, rl.m_Fever);
		RoleControl.m_pIns.m_bDash = true;
		rl.AddFever();
		Assert.Equal(76, rl.m_Fever);
		RoleControl.m_pIns.m_bDash = false;
		rl.SetFeverValue(90);
		rl.AddFever();
		Assert.Equal(Common.MAX_FEVER, rl.m_Fever);
	}

	// 3 a metre, 10 a coin (doubled by the buff), 50 a kill; banking adds coins and gems and keeps
	// records, except in the tutorial.
	[Fact]
	public void ScoreAndBanking()
	{
		GameUIController gui = Game();
		gui.m_Distance = 100.7f;
		gui.m_CoinNum = 20;
		gui.m_GhostKill = 3;
		gui.m_JewelNum = 4;
		gui.ComputeScore(false);
		Assert.Equal("650", gui.m_ScoreText.Text);
		Assert.Equal("100", gui.m_StatsDistanceText.Text);
		gui.m_BuffDoubleCoins = true;
		gui.ComputeScore(false);
		Assert.Equal("850", gui.m_FinishTotalScore.Text);
		Assert.Equal("40", gui.m_StatsCoinNumText.Text);
		int money = gui.TotalMoney, gems = gui.TotalGem;
		gui.ComputeScore(true);
		Assert.Equal(money + 40, gui.TotalMoney);
		Assert.Equal(gems + 4, gui.TotalGem);
		Assert.Equal("850", gui.m_SingleHighscoreText.Text);
		Assert.Equal("1", gui.m_TotalGamesText.Text);
		Assert.True(gui.m_FinishNewRecord.GetComponent<Renderer>().enabled);

		gui.m_BuffDoubleCoins = false;
		gui.m_Distance = 10f;
		gui.m_CoinNum = 0;
		gui.m_GhostKill = 0;
		gui.ComputeScore(true);
		Assert.Equal("850", gui.m_SingleHighscoreText.Text);
		Assert.False(gui.m_FinishNewRecord.GetComponent<Renderer>().enabled);
		Assert.Equal("2", gui.m_TotalGamesText.Text);
		Assert.Equal("110", gui.m_TotalDistanceText.Text);

		TutorialManager.m_pIns.m_Enable = true;
		gui.m_CoinNum = 5;
		gui.ComputeScore(true);
		Assert.Equal(money + 45, gui.TotalMoney);
		Assert.Equal("2", gui.m_TotalGamesText.Text);
	}

	// A tip for every milestone passed since the last count, the last one shown.
	[Fact]
	public void DistanceMilestones()
	{
		GameUIController gui = Game();
		string Tip(float d)
		{
			gui.InitDistanceTips();
			gui.m_Distance = d;
			gui.UpdateGameNumberDisplay();
			return gui.m_TipDistance.Text;
		}
		Assert.Equal("", Tip(240));
		Assert.Equal("500", Tip(510));
		Assert.Equal("", Tip(749));
		Assert.Equal("750", Tip(750));
		Assert.Equal("", Tip(750));
		Assert.Equal("1000000", Tip(2000000));
	}

	// Gold revives cost 500, doubling with each revive in the run; a new run starts at 500 again.
	[Fact]
	public void RevivePriceDoublesPerReviveInARun()
	{
		GameUIController gui = Run();
		gui.TotalMoney = 10000;
		gui._invoke_Resurrect_Yes();
		Assert.Equal(9500, gui.TotalMoney);
		gui._invoke_Resurrect_Yes();
		Assert.Equal(8500, gui.TotalMoney);
		gui.ShowResurrectTipReal();
		Assert.Equal("2000", gui.ResurrectCostText.Text);
		gui._invoke_StartGame();
		gui.ShowResurrectTipReal();
		Assert.Equal("500", gui.ResurrectCostText.Text);
	}

	[Theory]
	[InlineData(9, RoadID.RoadID_Tutorial_25)]
	[InlineData(-1, RoadID.RoadID_Tutorial_01)]
	[InlineData(10, RoadID.RoadID_Tutorial_01)]
	public void TutorialRoadByIndex(int index, RoadID id)
	{
		Game();
		Assert.Equal(id, TutorialManager.m_pIns.GetRoadIDByIndex(index));
	}

	// Roads follow one another every third tutorial road, the last repeating; entering a road ends
	// the step taught on the road two back, and only if it is the current step.
	[Fact]
	public void TutorialRoadOrderEndsSteps()
	{
		Game();
		TutorialManager tm = TutorialManager.m_pIns;
		RoadID id = RoadID.RoadID_Tutorial_01;
		List<RoadID> order = new List<RoadID> { id };
		for (int i = 0; i < 9; i++)
			order.Add(id = tm.GetNextRoadID(id));
		Assert.Equal(new[] { "01", "04", "07", "10", "13", "16", "19", "22", "25", "25" }, order.Select(r => r.ToString().Substring(16)));
		Assert.Equal(RoadID.RoadID_Tutorial_01, tm.GetNextRoadID(RoadID.RoadID_03));

		tm.m_Enable = true;
		tm.ResetAllTutorial();
		tm.StartTutorial();
		Assert.Equal(TUTORIAL_STATE.PREPARE, tm.m_Tutorials[0].m_pState);
		tm.GetNextRoadID(RoadID.RoadID_Tutorial_10);
		tm.GetNextRoadID(RoadID.RoadID_Tutorial_16);
		Assert.Equal(TUTORIAL_STATE.PREPARE, tm.m_Tutorials[0].m_pState);
		tm.GetNextRoadID(RoadID.RoadID_Tutorial_13);
		Assert.Equal(TUTORIAL_STATE.FINISH, tm.m_Tutorials[0].m_pState);
		Assert.Equal(TUTORIAL_STATE.PREPARE, tm.m_Tutorials[1].m_pState);
		tm.m_Enable = false;
	}

	[Fact]
	public void PoolsHoldTheirConfiguredCounts()
	{
		Game();
		SceneManager sm = SceneManager.m_pIns;
		PrefabInterface pi = PrefabInterface.m_pIns;
		void Check(GameObject[] prefabs, int[] counts)
		{
			for (int i = 0; i < counts.Length; i++)
				Assert.Equal(counts[i], Host.AllObjects.Count(g => g.tag == prefabs[i].tag && g != prefabs[i]));
		}
		Check(pi.m_SectionPrefabArray, sm.m_MaxSectionNum);
		Check(pi.m_OrnamentArray, sm.m_MaxOrnamentNum);
		Check(pi.m_BlockList, sm.m_MaxBlockNum);
		Check(pi.m_StuffList, sm.m_MaxStuffNum);
		Check(pi.m_Item, sm.m_MaxItemNum);
		Check(pi.m_CoinArray, sm.MaxCoinNum);
	}

	// Taken from the end, given back parked, hidden and first in line; an empty pool gives null, an
	// unknown one throws, and giving back an object of a new tag starts its pool.
	[Fact]
	public void PoolsTakeAndReturn()
	{
		Game();
		SceneManager sm = SceneManager.m_pIns;
		string tag = PrefabInterface.m_pIns.m_BlockList[0].tag;
		List<GameObject> pool = sm.m_GameObjDic[tag];
		int n = pool.Count;
		GameObject last = pool[n - 1];
		GameObject a = sm.GetGameObj(tag);
		Assert.Same(last, a);
		Assert.Equal(n - 1, pool.Count);
		a.SetActive(true);
		a.transform.parent = null;
		a.transform.position = Vector3.one;
		sm.RecycleGameObject(a);
		Assert.False(a.activeSelf);
		Assert.Equal(sm.m_InitPos, a.transform.position);
		Assert.Equal("Root", a.transform.parent.name);
		Assert.Same(a, sm.GetGameObj(tag));
		while (pool.Count > 0)
			sm.GetGameObj(tag);
		Assert.Null(sm.GetGameObj(tag));
		Assert.Throws<KeyNotFoundException>(() => sm.GetGameObj("NoSuchPool"));
		GameObject x = new GameObject("x");
		x.tag = "LoosePiece";
		sm.RecycleGameObject(x.transform);
		Assert.Same(x, sm.GetGameObj("LoosePiece"));
	}
}
