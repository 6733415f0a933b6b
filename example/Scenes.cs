// The host's part of the scenes: "menu", "game" and "tools" are built in code from blank placeholder
// objects and the game's own components, wired as the engine's scene files would wire them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Registers the three buildable scenes with the host and holds the settings they read when built.
/// </summary>
public static class Scenes
{
	// Codes the redeem server knows; gifts are "type:count" entries as GameUIController.AcceptLogic reads them
	// (2 gold, 4 gems, 5 spins, 6 revives, 7 double coins, 8 double soul, 9 boost ahead).
	public static readonly Dictionary<string, string> RedeemCodes = new Dictionary<string, string>
	{
		{ "GOLD500", "2:500" },
		{ "GEMS50", "4:50" },
		{ "STARTER", "2:1000;4:100;5:2;6:1;7:1;8:1;9:1" },
	};
	/// <summary>
	/// Set by Register before any scene is built, and copied into GameUIController.m_RedeemUrl when
	/// the game or tools scene is built.
	/// </summary>
	public static string RedeemUrl = "";
	// The scene's billing switch (GameUIController.m_ActiveBilling), off unless the program is started with "billing".
	public static bool ActiveBilling;

	/// <summary>
	/// This must run before a scene is loaded. Game and tools share one builder, differing only in
	/// the tools extras; each load makes a fresh Builder.
	/// </summary>
	public static void Register(string redeemUrl)
	{
		RedeemUrl = redeemUrl;
		Host.RegisterScene("menu", BuildMenu);
		Host.RegisterScene("game", () => new Builder().Build(false));
		Host.RegisterScene("tools", () => new Builder().Build(true));
	}

	/// <summary>
	/// The menu root stays inactive until its component is configured. The managers are activated
	/// first as separate roots, then the menu root last.
	/// </summary>
	static void BuildMenu()
	{
		GameObject root = Make("menu", null, Vector3.zero);
		root.SetActive(false);
		Make("UI_MainMenu", root.transform, Vector3.zero, typeof(UI_MainMenu)).GetComponent<UI_MainMenu>().BackGround = new Texture();
		List<GameObject> keep = new List<GameObject>();
		Top(keep, typeof(AudioManager));
		Top(keep, typeof(SMSIAPManager));
		Top(keep, typeof(FlurryManager));
		foreach (GameObject g in keep)
			g.SetActive(true);
		root.SetActive(true);
	}

	// An object that survives scene loads must be a root object of its own.
	static void Top(List<GameObject> list, Type t)
	{
		// The object is inactive while its component is added. The caller activates it later, once
		// the rest of the scene is in place.
		GameObject g = new GameObject(t.Name);
		g.SetActive(false);
		g.AddComponent(t);
		list.Add(g);
	}

	/// <summary>
	/// Parenting keeps local values (worldPositionStays false), so localPos is relative to the
	/// parent.
	/// </summary>
	internal static GameObject Make(string name, Transform parent, Vector3 localPos, params Type[] comps)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent, false);
		g.transform.localPosition = localPos;
		foreach (Type t in comps)
			g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// Reuses the object's collider if it has one, otherwise adds one, then sets its centre and
	/// size in local space.
	/// </summary>
	static void Box(GameObject g, Vector3 center, Vector3 size)
	{
		Collider c = g.GetComponent<Collider>() ?? g.AddComponent<Collider>();
		c.center = center;
		c.size = size;
	}

	// Gives a clip its length and events; an event is "name" or "name:int" after its time.
	static AnimationClip Clip(Animation a, string name, float length, WrapMode mode, params object[] events)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = mode;
		// Events come as time, name pairs; an odd trailing value is ignored. An empty name skips
		// its pair. "ActiveWaveObject:2" calls ActiveWaveObject with intParameter 2.
		for (int i = 0; i + 1 < events.Length; i += 2)
		{
			if ((string)events[i + 1] == "")
				continue;
			string[] fn = ((string)events[i + 1]).Split(':');
			AnimationEvent e = new AnimationEvent();
			e.time = (float)events[i];
			e.functionName = fn[0];
			if (fn.Length > 1)
				e.intParameter = int.Parse(fn[1]);
			clip.AddEvent(e);
		}
		a.AddClip(clip, name);
		return clip;
	}

	// Keys the clip's object drawn (1) or hidden (0) from these times on: its renderer, and its collider
	// too for a control.
	static void Draws(AnimationClip clip, bool control, params float[] timeValue)
	{
		// Values come as time, value pairs. (0, 1, 1.5, 0) keys the object drawn at 0 and hidden
		// at 1.5.
		Keyframe[] keys = new Keyframe[timeValue.Length / 2];
		for (int i = 0; i < keys.Length; i++)
			keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
		clip.SetCurve("", typeof(Renderer), "m_Enabled", new AnimationCurve(keys));
		if (control)
			clip.SetCurve("", typeof(Collider), "m_Enabled", new AnimationCurve(keys));
	}

	// Hero clips; the demon's attacks show its waves, the robot's show its hand.
	static void HeroClips(Animation a, int role)
	{
		// Every hero gets run, jump, death and hurt clips, plus three attacks whose start, end and
		// finish events come at 0.1, 0.5 and 0.55 of a 0.6 s clip.
		Clip(a, "run", 0.8f, WrapMode.Loop);
		Clip(a, "jump", 0.8f, WrapMode.Once);
		Clip(a, "death", 1.2f, WrapMode.ClampForever);
		Clip(a, "hurt", 0.5f, WrapMode.Once, 0.45f, "_event_hurt_animation_End");
		for (int i = 1; i <= 3; i++)
		{
			// This is the attack's extra event at 0.15 s: a wave index for the demon, the hand for
			// the robot, and nothing for other roles.
			string extra = role == (int)RoleType.DEMON_HERO ? "ActiveWaveObject:" + i : role == (int)RoleType.ROBOT_HERO ? "ActiveHand" : "";
			Clip(a, "attack" + i, 0.6f, WrapMode.Once, 0.1f, "_event_Attack_Start", 0.15f, extra, 0.5f, "_event_Attack_End",
				0.52f, role == (int)RoleType.DEMON_HERO ? "UnActiveWaveObjects" : "", 0.55f, "_event_Animation_End");
		}
	}

	/// <summary>
	/// Builds one game scene: world, prefabs, then UI, followed by filling every empty reference
	/// and hiding what starts unseen.
	/// </summary>
	class Builder
	{
		/// <summary>
		/// DeclaredOnly makes each class in a hierarchy yield only its own fields. Fill walks the
		/// base types itself.
		/// </summary>
		const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		/// <summary>
		/// Fill only walks types from this assembly, and Placeholder reuses existing components
		/// only for its types.
		/// </summary>
		static readonly Assembly GameAsm = typeof(GameUIController).Assembly;
		static readonly string[] Panels = { "InitPanel", "MainPanel", "PausePanel", "FinishPanel", "ShopPanel", "PowerupPanel",
			"UpgradePanel", "IAPPanel", "OptionPanel", "RecordPanel", "CreditPanel", "HelpPanel", "SlotPanel" };
		// Where the UI objects sit: "parent:child,child"; an object not listed sits on the UI root.
		static readonly string[] Layout =
		{
			"InitPanel:_Invoke_BeforeStartGame,_invoke_StartGame,_invoke_MainToShop,_invoke_MainToShop_Role,_invoke_Option,_invoke_Record,_invoke_Help,_invoke_Quit,_invoke_MoreGames,_invoke_SecretShop,_invoke_RedeemGift,_invoke_Activity,_invoke_PurchasePointZeroOneGift,_invoke_PurchasePointOneGift,_invoke_PurchaseBigGift,m_SuperGiftBtn,m_ItemCanBuyText,m_ItemCanBuyCircle,bgRoot,MainIterface",
			"bgRoot:_invoke_PlayVideoAd,playCntTxt",
			"MainPanel:m_ScoreText,m_CoinNumText,m_JewelNumText,m_ProgressBar,_invoke_Invincible,m_BtnDisable,m_CountDown,m_DeathHurtingBar,m_ShowTips,m_Bloods,_invoke_UseDoubleCoins,_invoke_UseDoubleSoul,_invoke_UseBoostAhead,m_BuffDoubleCoinsObj,m_BuffDoubleSoulObj,m_BuffDashObj,m_SoulFullTip,m_SoulFullTipCircle,m_GameNewRecord,m_RewardCoinTip,m_BoostDistanceText",
			"m_ShowTips:m_TipDistance",
			"_invoke_UseDoubleCoins:m_DoubleCoinsText",
			"_invoke_UseDoubleSoul:m_DoubleSoulText",
			"_invoke_UseBoostAhead:m_BoostAheadText",
			"PausePanel:_invoke_Resume,m_StatsDistanceText,m_StatsCoinNumText,m_StatsJewelNumText,m_StatsTotalScore,m_StatsGhostKill",
			"FinishPanel:_invoke_ReplayGame,_invoke_GameToShop,m_FinishDistanceText,m_FinishCoinNumText,m_FinishJewelNumText,m_FinishTotalScore,m_FinishGhostKill,m_FinishNewRecord,m_FinishItemCanBuyText,m_FinishItemCanBuyCircle,m_DeathPicBurn,m_DeathPicMonster,m_DeathPicBlock,m_DeathPicBurnDes,m_DeathPicMonsterDes,m_DeathPicBlockDes",
			"ShopPanel:ChangePresentShowRole_Left,ChangePresentShowRole_Right,_invoke_role_unlock,_invoke_role_active,m_BtnHeroEquip,m_BtnHeroMoney,m_BtnHeroMoneyText,m_HeroesGemIcon,m_HeroesName,roleTalk,roleModel,_invoke_ShopToPowerup,_invoke_ShopToAttribute,_invoke_item_DoubleCoins,_invoke_item_DoubleSoul,_invoke_item_BoostAhead,m_ShopMoney,m_ShopGem,m_ShopJewel,m_UIScrollList,m_UIListItem,m_ChangeModeBut",
			"PowerupPanel:_invoke_item_upgrade1,_invoke_item_upgrade2,_invoke_item_upgrade3,_invoke_item_upgrade4,_invoke_item_upgrade5,m_ItemLevel,m_ItemPrice,m_ItemLevelMax,m_ItemEffectNum,m_ItemName,m_PowerupMoney,m_PowerupGem,m_PowerupGemIcon",
			"UpgradePanel:_invoke_role_skill1,_invoke_role_skill2,_invoke_role_skill3,m_RoleLevel,m_RolePrice,m_SkillMax,m_UpgradeGemIcon,m_AttributeMoney,m_AttributeGem",
			"IAPPanel:m_IAPMoney,m_IAPGem,m_IAPJewel,_invoke_ShowPurchaseCoinTip_Lv1,_invoke_ShowPurchaseCoinTip_Lv2,_invoke_ShowPurchaseCoinTip_Lv3,_invoke_ShowPurchaseGemTip_Lv1,_invoke_ShowPurchaseGemTip_Lv2,_invoke_ShowPurchaseGemTip_Lv3,_invoke_BuyIAPCoins_Lv1,_invoke_BuyIAPCoins_Lv2,_invoke_BuyIAPCoins_Lv3,_invoke_BuyIAPJewels_Lv1,_invoke_BuyIAPJewels_Lv2,_invoke_BuyIAPJewels_Lv3,_invoke_BuyIAPCoins_Lv1_Yes,_invoke_BuyIAPCoins_Lv2_Yes,_invoke_BuyIAPCoins_Lv3_Yes,_invoke_BuyIAPJewels_Lv1_Yes,_invoke_BuyIAPJewels_Lv2_Yes,_invoke_BuyIAPJewels_Lv3_Yes,_invoke_BuyIAPCoins_No,_invoke_BuyIAPJewels_No,_invoke_Exchange_Lv1,_invoke_Exchange_Lv2,_invoke_Exchange_Lv3,_invoke_BuyIAPGame,_invoke_BuyIAPRevive",
			"OptionPanel:_invoke_Sensitivity,MusicRadio,SoundRadio,TutorialRadio,_invoke_Credit,_invoke_DeleteProfile",
			"MusicRadio:_invoke_EnableMusic,_invoke_DisableMusic",
			"SoundRadio:_invoke_EnableSound,_invoke_DisableSound",
			"TutorialRadio:_invoke_EnableTutorial,_invoke_DisableTutorial",
			"RecordPanel:m_SingleHighscoreText,m_SingleLongestRunText,m_SingleMostCoinsText,m_SingleGhostKillText,m_SingleMostJewelsText,m_TotalGamesText,m_TotalDistanceText,m_TotalCoinsText,m_TotalGhostKillText,m_TotalJewelsText,m_RecordMoney,m_RecordGem",
			"SlotPanel:PullSlot,UpdatePanel",
			"_invoke_Gear:m_GearBack,m_GearMenu,m_GearPause",
			"QuitGameTip:_invoke_Quit_Yes,_invoke_Quit_No",
			"NeedUnlockHeroTip:_invoke_HeroStillLocked_Yes",
			"NotEnoughCoinsTip:_invoke_NotEnoughCoins_Yes",
			"NotEnoughCoinsTipWithoutBuy:_invoke_NotEnoughCoins_No",
			"NotEnoughJewelsTip:_invoke_NotEnoughJewels_Yes",
			"NotEnoughJewelsTipWithoutBuy:_invoke_NotEnoughJewels_No",
			"ActivityTip:_invoke_Activity_Cancel",
			"ResurrectHeroTip:_invoke_Resurrect_Yes,_invoke_Resurrect_Yes_WithAd,_Invoke_UseReviveItemLogic,_Invoke_NoneReviveItemLogic",
			"ResurrectHeroTipWithGold:ReviveTipYesBtn,_invoke_Resurrect_No,ReviveCountTxt,ResurrectCostText,ReviveWord,ReviveRightNow,ReviveUseTip,RevivePurchaseTip",
			"IAPTips0:_invoke_BuyGame_Yes,_invoke_BuyGame_No",
			"IAPTips1:_invoke_BuyGameSuccess_Sure",
			"IAPTips3:_invoke_BuyLifeSuccess_Sure",
			"IAPTips5:PurchaseConformBtn,PurchaseCancelBtn,PointZeroOneGift,PointOneGift,BigGift,FreeGift,ItemGift,ReviveGift,PurchaseGemGold,MoneyTxt,ItemNumTxt,_invoke_PurchaseFreeGift,_invoke_PurchaseItemGift,_invoke_PurchaseReviveGift,_invoke_PurchaseReviveGift_Cancel,_invoke_BuyIAP_Cancel,_invoke_BuyIAP_BigGift,_invoke_BuyIAP_BigGift_Yes,_invoke_BuyIAP_FreeGift_No,_invoke_BuyIAP_FreeGift_Yes,_invoke_BuyIAP_ItemGift,_invoke_BuyIAP_ItemGift_No,_invoke_BuyIAP_ItemGift_Yes,_invoke_BuyIAP_PointOneGift,_invoke_BuyIAP_PointOneGift_Yes,_invoke_BuyIAP_PointZeroOneGift,_invoke_BuyIAP_PointZeroOneGift_Yes,_invoke_BuyIAP_ReviveGift,_invoke_BuyIAP_ReviveGift_Yes",
			"PurchaseGemGold:CoinIcon,GemIcon",
			"RedeemGiftTip:CDKey,_invoke_RedeemConfirm,_invoke_RedeemCancel",
			"RedeemTip:RedeemSuccessTip,RedeemFailNoNetTip,RedeemFailUselessTip,_invoke_redeemsuccess_close",
			"Hidden:_invoke_Revive",
		};
		// With billing on, the revive dialog the code shows is ResurrectHeroTip: the controls it uses sit there.
		const string BillingLayout = "ResurrectHeroTip:ReviveTipYesBtn,_invoke_Resurrect_No,ReviveCountTxt,ReviveWord,ReviveRightNow,ReviveUseTip,RevivePurchaseTip";
		// GameUIController fields that are the objects of its buttons.
		static readonly Dictionary<string, string> Alias = new Dictionary<string, string>
		{
			{ "m_PlayBtnTransform", "_Invoke_BeforeStartGame" }, { "m_BtnHeroUnlock", "_invoke_role_unlock" },
			{ "m_BtnHeroActive", "_invoke_role_active" }, { "CreditButton", "_invoke_Credit" }, { "m_Gear", "_invoke_Gear" },
			{ "m_DoubleCoinsObj", "_invoke_UseDoubleCoins" }, { "m_DoubleSoulObj", "_invoke_UseDoubleSoul" },
			{ "m_BoostAheadObj", "_invoke_UseBoostAhead" }, { "m_GetMoreCoinButton", "_invoke_SecretShop" },
			{ "m_ActivityButton", "_invoke_Activity" }, { "m_PointZeroOneGiftBtn", "_invoke_PurchasePointZeroOneGift" },
			{ "m_PointOneGiftBtn", "_invoke_PurchasePointOneGift" }, { "m_BigGiftBtn", "_invoke_PurchaseBigGift" },
			{ "m_SensitivityBar", "_invoke_Sensitivity" }, { "m_MusicOn", "_invoke_EnableMusic" }, { "m_MusicOff", "_invoke_DisableMusic" },
			{ "m_SoundOn", "_invoke_EnableSound" }, { "m_SoundOff", "_invoke_DisableSound" },
			{ "m_TutorialOn", "_invoke_EnableTutorial" }, { "m_TutorialOff", "_invoke_DisableTutorial" },
		};
		// Array lengths as their users index them; other arrays get one element.
		static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
		{
			{ "m_ItemLevel", 5 }, { "m_ItemPrice", 5 }, { "m_ItemLevelMax", 5 }, { "m_ItemEffectNum", 5 }, { "m_ItemName", 4 },
			{ "m_RoleLevel", 9 }, { "m_RolePrice", 3 }, { "m_SkillMax", 3 }, { "IAPTips", 7 }, { "m_Bloods", 3 },
			{ "roleTalk", 6 }, { "m_PowerupGemIcon", 5 }, { "m_UpgradeGemIcon", 3 }, { "m_HeroesName", 6 }, { "m_ChangeModeBut", 2 },
			{ "m_ResultWord", 8 },
		};
		// Runtime state the code assigns itself.
		static readonly HashSet<string> Skip = new HashSet<string> { "m_CurrentModel", "m_CurrentRenderer", "m_CurrentLaserEffect",
			"m_CurrentRolePosTransform", "m_CurrentAnimEvent", "MessageDelegateObject", "m_animation" };
		// The clips the tutorial plays on its pointers by name (or as their first clip).
		static readonly Dictionary<string, string> UiClips = new Dictionary<string, string>
		{
			{ "m_LeftArrow", "LeftArrowInit ShowLeftArrow" }, { "m_RightArrow", "RightArrowInit ShowRightArrow" },
			{ "m_UpArrow", "UpArrowInit ShowUpArrow" }, { "m_Phone", "Tilt" }, { "m_Finger", "Tap" },
		};
		// Tips the code shows through their animation or renderer; the others are dialogs shown with SetActive.
		static readonly HashSet<string> AnimTips = new HashSet<string> { "m_ShowTips", "m_SoulFullTip", "m_SoulFullTipCircle", "m_RewardCoinTip" };

		/// <summary>
		/// These are set by Build, World and Ui, and read by the later steps: root holds the scene,
		/// prefabs the inactive templates, ui the UI root, and slotPanel the slot machine's panel.
		/// </summary>
		Transform root, ui, prefabs, slotPanel;
		GameUIController gui;
		/// <summary>
		/// Maps each child UI name to its parent's name, built from Layout at the start of Build.
		/// </summary>
		readonly Dictionary<string, string> layout = new Dictionary<string, string>();
		/// <summary>
		/// Maps a UI name to its object, including the panels and "Hidden". UiObj makes each name
		/// once.
		/// </summary>
		readonly Dictionary<string, GameObject> uiObjs = new Dictionary<string, GameObject>();
		/// <summary>
		/// Holds components already filled, so each is walked only once across the repeated passes.
		/// </summary>
		readonly HashSet<Component> filled = new HashSet<Component>();

		public void Build(bool tools)
		{
			List<string> lines = new List<string>(Layout);
			if (ActiveBilling)
				lines.Add(BillingLayout);
			foreach (string l in lines)
			{
				// Later lines overwrite earlier ones. With billing on, ReviveTipYesBtn and its
				// siblings move from ResurrectHeroTipWithGold to ResurrectHeroTip.
				string[] kv = l.Split(':');
				foreach (string n in kv[1].Split(','))
					layout[n] = kv[0];
			}
			// Root is built inactive and activated last, so the game's components start in a fully
			// wired scene.
			root = Make(tools ? "tools" : "game", null, Vector3.zero).transform;
			root.gameObject.SetActive(false);
			prefabs = Make("Prefabs", null, Vector3.zero).transform;
			// The template root is never activated. Its objects only serve to be cloned and to be
			// found through the resource paths.
			prefabs.gameObject.SetActive(false);
			// Played straight into "game" (as tests do), the menu's managers are made here.
			List<GameObject> keep = new List<GameObject>();
			// When entered from the menu these managers already exist and are reused. Only when
			// loading straight into a scene are new ones made.
			if (AudioManager.m_pIns == null)
				Top(keep, typeof(AudioManager));
			if (SMSIAPManager.m_pIns == null)
				Top(keep, typeof(SMSIAPManager));
			if (FlurryManager.m_pIns == null)
				Top(keep, typeof(FlurryManager));

			// World, Prefabs and Ui must come before Fill. Placeholder reuses existing game
			// components and UI objects instead of making duplicates.
			World();
			Prefabs();
			Ui();
			// The game UI is filled first, so its fields are matched to the named and laid-out UI
			// objects before any other component makes blanks.
			Fill(gui);
			// Filling can add new game components, which need filling too. Passes repeat until
			// none finds a component it has not filled yet.
			for (bool more = true; more; )
			{
				more = false;
				foreach (Transform r in new[] { root, prefabs })
					foreach (MonoBehaviour mb in r.GetComponentsInChildren<MonoBehaviour>(true))
						more |= Fill(mb);
			}
			// Runs after filling because it hides and animates objects that filling created.
			Finish();
			if (tools)
			{
				Make("AccelerationScript", root, Vector3.zero, typeof(AccelerationScript));
				// CameraMove rides the current road, which exists only during a run: it sits with the run's panel.
				Make("CameraMove", uiObjs["MainPanel"].transform, Common.START_POS - uiObjs["MainPanel"].transform.position, typeof(CameraMove));
				Make("CircleMesh", root, Vector3.zero, typeof(CircleMesh)).GetComponent<CircleMesh>().mat = new Material();
				Make("Testmove", root, Vector3.zero, typeof(Testmove)).GetComponent<Testmove>().dir = Vector3.forward;
				// Fills the tools' new components once. Components filled earlier are skipped by
				// the filled set.
				foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
					Fill(mb);
			}
			foreach (GameObject g in keep)
				g.SetActive(true);
			// Points the purchase manager's messages at this scene's game UI object.
			SMSIAPManager.m_pIns.MessageDelegateObject = gui.gameObject;
			root.gameObject.SetActive(true);
		}

		void World()
		{
			// The hero's box is centred at 0.9 with height 1.8, so it spans from its feet at 0 up
			// to 1.8.
			GameObject hero = Make("Hero", root, Common.START_POS, typeof(RoleLogic), typeof(RoleControl), typeof(Rigidbody));
			hero.tag = "Player";
			hero.layer = Common.HERO;
			Box(hero, new Vector3(0, 0.9f, 0), new Vector3(0.8f, 1.8f, 0.8f));
			hero.GetComponent<RoleLogic>().m_ModelRoot = Make("ModelRoot", hero.transform, Vector3.zero).transform;

			GameObject death = Make("Death", root, Common.ROLE_DEAD_POS, typeof(DeathLogic), typeof(DeathControl), typeof(Rigidbody));
			Box(death, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
			GameObject model = Make("DeathModel", death.transform, Vector3.zero, typeof(Animation), typeof(MeshRenderer));
			Animation anim = model.GetComponent<Animation>();
			Clip(anim, "run", 0.8f, WrapMode.Loop);
			Clip(anim, "hurt", 0.5f, WrapMode.Once, 0.45f, "_event_hurt_animation_End");
			Clip(anim, "injure", 1.5f, WrapMode.Loop);
			// The death model's anim-event component refers to itself and to its model's only
			// renderer.
			RoleAnimEvent ev = model.AddComponent<RoleAnimEvent>();
			ev.m_IsDeathModel = true;
			ev.m_RoleAnimEvent = ev;
			ev.m_HeroModel = model;
			ev.m_HeroRenderers = new Renderer[] { model.GetComponent<Renderer>() };
			death.GetComponent<DeathLogic>().DeathModel = model;

			// The rig starts 4 up and 10 behind the start position. The main camera is its child
			// and the hero is its focus.
			GameObject rig = Make("CameraFocus", root, new Vector3(0, 4, Common.START_POS.z - 10), typeof(CameraFocus));
			GameObject cam = Make("MainCamera", rig.transform, Vector3.zero, typeof(Camera));
			cam.tag = "MainCamera";
			CameraFocus focus = rig.GetComponent<CameraFocus>();
			focus.m_FocusObj = hero;
			focus.m_ChildObj = cam;
			focus.m_FocusDelta = new Vector3(0, -4, 7);
			Make("CoinAnim", cam.transform, Vector3.zero, typeof(CoinAnim));

			// Each listed component gets its own object under root. Later Find and Placeholder
			// calls return these instances.
			foreach (Type t in new[] { typeof(SceneBuilder), typeof(SceneManager), typeof(MonsterManager), typeof(EffectFactory),
				typeof(SpeedManager), typeof(TouchScreenInput), typeof(SkyDoom), typeof(LightingBuild), typeof(LoadScene) })
				Make(t.Name, root, Vector3.zero, t);
			// Find returns the first such component under root, inactive ones included, and throws
			// IndexOutOfRangeException when there is none.
			Find<LightingBuild>().Camera = cam;
			Make("Shadow", root, Common.START_POS, typeof(Shadow), typeof(MeshRenderer));
			Make("Lava", root, new Vector3(0, -2, 0), typeof(UVMoveAnim)).GetComponent<UVMoveAnim>().m_Speed = 0.2f;
			GameObject start = Make("SceneStartObj", root, new Vector3(0, 0, Common.START_POS.z), typeof(SceneStartObj));
			SceneStartObj so = start.GetComponent<SceneStartObj>();
			so.m_StartArea = Make("StartArea", start.transform, Vector3.zero, typeof(MeshRenderer));
			so.m_FirstRoad = Make("FirstRoad", start.transform, new Vector3(0, 0, 5), typeof(MeshRenderer));
			so.m_DoorAnim = Make("Door", so.m_StartArea.transform, new Vector3(0, 0, 3), typeof(MeshRenderer), typeof(Animation)).GetComponent<Animation>();
			// The clip is named after the component's own m_DoorBreakClip value, so what it plays
			// exists.
			Clip(so.m_DoorAnim, so.m_DoorBreakClip, 1f, WrapMode.ClampForever);

			GameObject music = Make("MusicController", root, Vector3.zero, typeof(MusicController));
			// Five music sources, each holding a 120 s clip named Music1 to Music5.
			AudioSource[] sources = new AudioSource[5];
			for (int i = 0; i < 5; i++)
			{
				sources[i] = music.AddComponent<AudioSource>();
				sources[i].clip = Sound("Music" + (i + 1), 120f);
			}
			music.GetComponent<MusicController>().m_audioSource = sources;
			GameObject sound = Make("SoundController", root, Vector3.zero, typeof(SoundController));
			for (int i = 0; i < 6; i++)
				sound.AddComponent<AudioSource>();
			List<AudioClip> clips = new List<AudioClip>();
			// The order fixes each clip's index in m_SoundArray: these 19 general sounds come
			// first, then five for each of the six heroes, 49 in all.
			foreach (string n in new[] { "AllTutorialFinish", "BuyItem", "BuyMoney", "Door_Broken", "GetItem", "GetCoin", "Highscore", "Hit",
				"Revive", "RewardCoins", "ShowDistanceTip", "SlotFaild", "SlotWin", "SlotWinCoins", "Swing1", "Swing2", "Swing3",
				"TutorialStepFinish", "UnlockHero" })
				clips.Add(Sound(n, 1f));
			foreach (string h in new[] { "Hero1_", "Hero2_", "Dancer_", "Magician_", "Demon_", "Robot_" })
				foreach (string n in new[] { "BeAttack", "Death", "Cheer1", "Cheer2", "Cheer3" })
					clips.Add(Sound(h + n, 1f));
			sound.GetComponent<SoundController>().m_SoundArray = clips.ToArray();
		}

		static AudioClip Sound(string name, float length)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.length = length;
			return c;
		}

		/// <summary>
		/// Templates go under the inactive prefabs root unless a parent is given. Each is tagged
		/// with its own name and carries a collider.
		/// </summary>
		GameObject Prefab(string name, Transform parent, params Type[] comps)
		{
			GameObject g = Blank(name, parent ?? prefabs, true);
			g.tag = name;
			foreach (Type t in comps)
				g.AddComponent(t);
			return g;
		}

		/// <summary>
		/// The setup callback gets each template and its index, for settings that differ per
		/// element.
		/// </summary>
		GameObject[] Prefabs(string[] names, Action<GameObject, int> setup, params Type[] comps)
		{
			GameObject[] r = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				r[i] = Prefab(names[i], null, comps);
				if (setup != null)
					setup(r[i], i);
			}
			return r;
		}

		/// <summary>
		/// Names("Section", 3) gives Section0, Section1, Section2.
		/// </summary>
		static string[] Names(string stem, int n)
		{
			string[] r = new string[n];
			for (int i = 0; i < n; i++)
				r[i] = stem + i;
			return r;
		}

		void Prefabs()
		{
			PrefabInterface pi = Make("PrefabInterface", root, Vector3.zero, typeof(PrefabInterface)).GetComponent<PrefabInterface>();
			// This width is used for section floors and blocks, spanning both road halves plus
			// one.
			float w = 2 * Common.ROAD_WIDTH + 1;
			pi.m_EmptyObj = Prefab("EmptyObj", null);
			// Each section's floor runs from local z 0 to 10, with its top at y -1.
			pi.m_SectionPrefabArray = Prefabs(Names("Section", 11), (g, i) => Box(g, new Vector3(0, -1.5f, 5), new Vector3(w, 1, 10)));
			// The broken sections' piece: a burning hazard over its broken left half.
			GameObject broken = Make("BrokenHalf", pi.m_SectionPrefabArray[2].transform, Vector3.zero);
			broken.layer = Common.DEATH;
			Box(broken, new Vector3(-w / 4, 0.5f, 5), new Vector3(w / 2, 1, 10));
			pi.m_OrnamentArray = Prefabs(Names("Ornament", 6), null);
			pi.m_StuffList = Prefabs(Names("Stuff", 6), null);
			// Blocks span the full width, 1 deep and 1 high, on the road-block layer.
			pi.m_BlockList = Prefabs(Names("Block", 6), (g, i) => { g.layer = Common.ROAD_BLOCK_COLLIDER; Box(g, new Vector3(0, 0.5f, 0), new Vector3(w, 1, 1)); });
			// The item type is the index cast to Item_Type, so the names' order sets each
			// trigger's type.
			pi.m_Item = Prefabs(new[] { "ItemMagnet", "ItemDash", "ItemTreasure", "ItemSpin" },
				(g, i) => { g.GetComponent<Item_Trigger>().m_Type = (Item_Type)i; Box(g, new Vector3(0, 1, 0), new Vector3(1, 1, 1)); }, typeof(Item_Trigger));
			pi.m_CoinArray = Prefabs(new[] { "CoinGreen", "CoinBlue", "CoinRed", "CoinPurple", "CoinGold" },
				(g, i) => { g.layer = Common.COIN_LAYER; Box(g, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f)); }, typeof(Coin));
			// These animated coins are made directly, without the tag and collider that Prefab
			// adds.
			pi.m_AnimCoinArray = new GameObject[5];
			for (int i = 0; i < 5; i++)
				pi.m_AnimCoinArray[i] = Make("AnimCoin" + i, prefabs, Vector3.zero, typeof(MeshRenderer));
			pi.m_JewelArray = new[] { Prefab("Jewel", null, typeof(Jewel)) };
			pi.m_EffectList = new[] { Prefab("Lightning", null, typeof(Lighting)) };
			pi.m_MonsterArray = new[] { Monster("Skeleton", MonsterControl.MonsterType.Skeleton), Monster("Bat", MonsterControl.MonsterType.Bet) };

			EffectFactory ef = Find<EffectFactory>();
			// Every public instance field of the factory gets a template whose component is chosen
			// by the field's name. Names not listed get Revive. Look lists effects from these same
			// fields.
			foreach (FieldInfo f in typeof(EffectFactory).GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.Name == "EffectBlood" ? typeof(EffectBlood) : f.Name == "EffectPick" ? typeof(EffectPick)
					: f.Name == "EffectHIT" ? typeof(EffectHit) : f.Name == "EffectRevive" ? typeof(EffectRevive) : typeof(Revive);
				f.SetValue(ef, Prefab(f.Name, null, t));
			}

			// Indexed by model, ROLE1 to ROLE6. The first and fourth share WeaponTrailControl.
			Type[] trails = { typeof(WeaponTrailControl), typeof(GirlWeaponTrailControl), typeof(DancerTrailControl),
				typeof(WeaponTrailControl), typeof(DemonTrailControl), typeof(RobotTrailControl) };
			for (int i = 0; i < 6; i++)
			{
				GameObject m = Make("ROLE" + (i + 1), prefabs, Vector3.zero, typeof(Animation));
				HeroClips(m.GetComponent<Animation>(), i + 1);
				RoleAnimEvent ev = m.AddComponent<RoleAnimEvent>();
				ev.m_RoleAnimEvent = ev;
				ev.m_HeroModel = m;
				ev.m_HeroRenderers = new Renderer[] { Make("Body", m.transform, Vector3.zero, typeof(MeshRenderer)).GetComponent<Renderer>() };
				ev.m_RolePosObj = Make("RolePos", m.transform, new Vector3(0, 1, 0)).transform;
				ev.m_LaserEffect = Make("LaserEffect", m.transform, new Vector3(0, 1, 0), typeof(MeshRenderer));
				ev.m_LaserEffect.GetComponent<Renderer>().enabled = false;
				m.AddComponent(trails[i]);
				// Only the fifth model gets the wave component. Each of its public m_Wave fields
				// gets a renderer ahead of it: 4 for a name ending in "2", otherwise 3.
				if (i == 4)
				{
					Make("Wave", m.transform, new Vector3(0, 1, 4), typeof(DemonWaveControl));
					DemonTrailControl d = m.GetComponent<DemonTrailControl>();
					foreach (FieldInfo f in typeof(DemonTrailControl).GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (f.Name.StartsWith("m_Wave"))
							f.SetValue(d, Make(f.Name, m.transform, new Vector3(0, 1, f.Name.EndsWith("2") ? 4 : 3), typeof(MeshRenderer)));
				}
				if (i == 5)
					m.GetComponent<RobotTrailControl>().m_Hand = Make("m_Hand", m.transform, new Vector3(0, 1, 2.5f), typeof(MeshRenderer));
				// Registered under the resource path, so a game lookup of "Prefabs/Hero/ROLE1" and
				// so on finds these models.
				Host.RegisterResource("Prefabs/Hero/ROLE" + (i + 1), m);
			}
		}

		GameObject Monster(string name, MonsterControl.MonsterType type)
		{
			// The monster's root carries the tag; a body holds the fly clip, and its child holds
			// the control with idle, attack and die clips.
			GameObject r = Make(name, prefabs, Vector3.zero);
			r.tag = name;
			GameObject body = Make(name + "Body", r.transform, Vector3.zero, typeof(Animation));
			// The model faces back along the road, toward the hero.
			body.transform.localRotation = Quaternion.LookRotation(new Common().MONSTER_LOOK_DIRECTION, Vector3.up);
			Clip(body.GetComponent<Animation>(), "fly", 1f, WrapMode.ClampForever);
			GameObject ctrl = Make(name + "Ctrl", body.transform, Vector3.zero, typeof(Animation), typeof(MeshRenderer), typeof(MonsterControl));
			ctrl.GetComponent<MonsterControl>().m_monsterType = type;
			Animation a = ctrl.GetComponent<Animation>();
			Clip(a, "idle", 1f, WrapMode.Loop);
			// In the 2 s attack, damage is dealt at 1.6 s and the attack ends at 1.9 s.
			Clip(a, "attack", 2f, WrapMode.Once, 1.6f, "_event_Attack_Damage", 1.9f, "_event_AttackEnd");
			Clip(a, "die", 1f, WrapMode.ClampForever);
			return r;
		}

		void Ui()
		{
			// The UI root sits 1000 up, away from the world's objects.
			ui = Make("UIRoot", root, new Vector3(0, 1000, 0)).transform;
			gui = Make("GameUIController", ui, Vector3.zero, typeof(GameUIController)).GetComponent<GameUIController>();
			gui.m_RedeemUrl = RedeemUrl;
			gui.m_ActiveBilling = ActiveBilling;
			gui.UICamera = Make("UICamera", ui, new Vector3(0, 0, -10), typeof(Camera), typeof(CameraUIControl)).GetComponent<Camera>();
			Make("UI_RotateGear", ui, Vector3.zero, typeof(UI_RotateGear));
			UIPanelManager pm = Make("PanelManager", ui, Vector3.zero, typeof(UIPanelManager)).GetComponent<UIPanelManager>();
			foreach (string p in Panels)
			{
				// Panels start inactive. Finish brings in InitPanel.
				uiObjs[p] = Make(p, pm.transform, Vector3.zero, typeof(UIPanel));
				uiObjs[p].SetActive(false);
			}
			gui.m_PanelManager = pm;
			// An inactive parent, so controls laid out under it (_invoke_Revive) exist but are
			// never drawn.
			uiObjs["Hidden"] = Make("Hidden", ui, Vector3.zero);
			uiObjs["Hidden"].SetActive(false);
			slotPanel = uiObjs["SlotPanel"].transform;

			// Each parameterless method whose lowercased name starts with "_invoke_" gets a
			// same-named button. The prefix test is case-free, so _Invoke_BeforeStartGame counts.
			// Names containing "able" are skipped because they become radios below, and
			// sensitivity becomes a slider.
			foreach (MethodInfo m in typeof(GameUIController).GetMethods(Inst))
				if (m.Name.ToLower().StartsWith("_invoke_") && m.GetParameters().Length == 0 && !m.Name.Contains("able") && m.Name != "_invoke_Sensitivity")
					Button(m.Name, gui, m.Name);
			foreach (string n in new[] { "ChangePresentShowRole_Left", "ChangePresentShowRole_Right" })
				Button(n, gui, n);
			Button("ReviveTipYesBtn", gui, "_invoke_Resurrect_Yes");
			// These two buttons invoke no method.
			Button("PurchaseConformBtn", gui, "");
			Button("PurchaseCancelBtn", gui, "");
			// Only the Enable/Disable entries of Alias become radio buttons, each invoking its own
			// method on the game UI.
			foreach (KeyValuePair<string, string> a in Alias)
				if (a.Value.Contains("able"))
				{
					UIRadioBtn r = UiObj(a.Value).AddComponent<UIRadioBtn>();
					r.scriptWithMethodToInvoke = gui;
					r.methodToInvoke = a.Value;
				}
			UISlider s = UiObj("_invoke_Sensitivity").AddComponent<UISlider>();
			s.scriptWithMethodToInvoke = gui;
			s.methodToInvoke = "_invoke_Sensitivity";
			UiObj("m_RewardCoinTip").AddComponent<SpriteText>();
			// The play button already exists from the _invoke_ loop above.
			UIButton play = UiObj("_Invoke_BeforeStartGame").GetComponent<UIButton>();
			play.gameObject.AddComponent<PlayBackAnimController>().m_Color = play;
			Clip(play.GetComponent<Animation>(), "PlayBackAnim", 1f, WrapMode.Loop);

			// The shop models' controller: a joke's bool leads from Idle to the joke, which plays through and goes back.
			RuntimeAnimatorController jokes = new RuntimeAnimatorController();
			jokes.AddTransition("ToJoke1", Motion("joke1", 2f));
			jokes.AddTransition("ToJoke2", Motion("joke2", 2.5f));
			GameObject[] models = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				models[i] = Make("roleModel" + i, uiObjs["ShopPanel"].transform, Vector3.zero, typeof(Animator), typeof(HeroModelAnimControl));
				models[i].GetComponent<Animator>().runtimeAnimatorController = jokes;
			}
			gui.roleModel = models;
			gui.DoorEffectRoot = Make("DoorEffectRoot", Find<SceneStartObj>().transform, new Vector3(0, 1, 3)).transform;
			gui.MainCamera = Find<CameraFocus>().m_ChildObj.GetComponent<Camera>();

			GameObject tm = Make("TutorialManager", ui, Vector3.zero, typeof(TutorialManager));
			Type[] steps = { typeof(TutorialTurn), typeof(TutorialJump), typeof(TutorialTilt), typeof(TutorialAttack), typeof(TutorialDeath) };
			TutorialBase[] tb = new TutorialBase[steps.Length];
			for (int i = 0; i < steps.Length; i++)
				tb[i] = (TutorialBase)Make(steps[i].Name, tm.transform, Vector3.zero, steps[i]).GetComponent(steps[i]);
			tm.GetComponent<TutorialManager>().m_Tutorials = tb;

			UI_SlotMachine sm = Make("UI_SlotMachine", ui, Vector3.zero, typeof(UI_SlotMachine)).GetComponent<UI_SlotMachine>();
			GameObject reels = Make("Reels", slotPanel, Vector3.zero);
			sm.m_SlotArray = new UI_Slot[3];
			for (int i = 0; i < 3; i++)
			{
				// The three reels sit at x -100, 0 and 100, starting at the first item position's
				// height.
				sm.m_SlotArray[i] = Make("Slot" + i, reels.transform, new Vector3(100 * i - 100, SlotData.ITEM_POS[0], 0), typeof(UI_Slot)).GetComponent<UI_Slot>();
				// Only the last reel reports when it stops.
				sm.m_SlotArray[i].m_bNotifyEnd = i == 2;
			}
			Button("PullSlot", sm, "PullSlot");
			Button("UpdatePanel", sm, "UpdatePanel");
			sm.m_PullRoot = UiObj("PullSlot").GetComponent<Animation>();
			Clip(sm.m_PullRoot, "Pull", 1f, WrapMode.Once);
			sm.m_RewardTipOpen = UiObj("UpdatePanel");
		}

		static AnimationClip Motion(string name, float length)
		{
			AnimationClip c = new AnimationClip();
			c.name = name;
			c.length = length;
			return c;
		}

		/// <summary>
		/// Throws IndexOutOfRangeException when nothing under root has a T.
		/// </summary>
		T Find<T>()
		{
			return root.GetComponentsInChildren<T>(true)[0];
		}

		void Button(string name, MonoBehaviour script, string method)
		{
			UIButton b = UiObj(name).AddComponent<UIButton>();
			b.scriptWithMethodToInvoke = script;
			b.methodToInvoke = method;
		}

		/// <summary>
		/// Returns the one object for a name, creating it on first use. Its parent comes from
		/// Layout, looked up by key when given, and parents are made first. For example, element
		/// "m_Bloods0" with key "m_Bloods" lands under MainPanel. Unlisted names sit on the UI
		/// root.
		/// </summary>
		GameObject UiObj(string name, string key = null)
		{
			GameObject g;
			if (uiObjs.TryGetValue(name, out g))
				return g;
			string p;
			g = Blank(name, layout.TryGetValue(key ?? name, out p) ? UiObj(p).transform : ui, true);
			uiObjs[name] = g;
			return g;
		}

		/// <summary>
		/// Every blank has a renderer and an animation, so later code can hide it or add clips
		/// without checks.
		/// </summary>
		static GameObject Blank(string name, Transform parent, bool collider)
		{
			GameObject g = Make(name, parent, Vector3.zero, typeof(MeshRenderer), typeof(Animation));
			if (collider)
				g.AddComponent<Collider>();
			return g;
		}

		/// <summary>
		/// A reference field here is a GameObject, any component, or any other non-abstract engine
		/// object such as a material.
		/// </summary>
		static bool IsRef(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract);
		}

		// Fills every empty reference field of a game component with a blank placeholder.
		bool Fill(MonoBehaviour c)
		{
			// Returns false when the component was already filled, which is how Build's repeat
			// loop stops.
			if (!filled.Add(c))
				return false;
			// Walks from the component's own type up through its base classes while they belong to
			// the game's assembly.
			for (Type t = c.GetType(); t != null && t.Assembly == GameAsm; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Inst))
				{
					// Skips readonly fields, the runtime state in Skip, and private fields without
					// SerializeField.
					if (f.IsInitOnly || Skip.Contains(f.Name) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					Type ft = f.FieldType;
					object v = f.GetValue(c);
					// Non-empty arrays are kept. Otherwise the length comes from Lengths, or is 1,
					// and elements are named field plus index, such as m_Bloods0.
					if (ft.IsArray && IsRef(ft.GetElementType()))
					{
						if (v != null && ((Array)v).Length > 0)
							continue;
						int n;
						if (!Lengths.TryGetValue(f.Name, out n))
							n = 1;
						Array a = Array.CreateInstance(ft.GetElementType(), n);
						for (int i = 0; i < n; i++)
							a.SetValue(Placeholder(c, f.Name + i, f.Name, ft.GetElementType()), i);
						f.SetValue(c, a);
					}
					else if (IsRef(ft) && (v == null || !(Object)v))
						f.SetValue(c, Placeholder(c, f.Name, f.Name, ft));
				}
			return true;
		}

		/// <summary>
		/// Makes the object a reference field will hold. Plain engine objects are created directly.
		/// A game component type reuses the first existing one under root. Fields of the game UI
		/// become named UI objects, with Alias renaming button fields. Anything else becomes a
		/// blank child of its owner.
		/// </summary>
		object Placeholder(MonoBehaviour owner, string name, string key, Type t)
		{
			if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
			{
				Object o = (Object)Activator.CreateInstance(t, true);
				o.name = name;
				return o;
			}
			if (t.Assembly == GameAsm)
			{
				foreach (Component x in root.gameObject.GetComponentsInChildren(t, true))
					return x;
			}
			GameObject g;
			if (owner == gui)
			{
				string alias;
				g = UiObj(Alias.TryGetValue(name, out alias) ? alias : name, key);
			}
			else
			{
				bool body = false;
				// Checks the owner and all its ancestors. A blank under a rigidbody or among the
				// templates gets no collider of its own.
				for (Transform p = owner.transform; p != null; p = p.parent)
					body |= p.GetComponent<Rigidbody>() != null || p == prefabs;
				// The slot machine's blanks go on the slot panel instead of under the machine.
				g = Blank(name, owner is UI_SlotMachine ? slotPanel : owner.transform, !body);
			}
			if (t == typeof(GameObject))
				return g;
			if (t == typeof(Transform))
				return g.transform;
			// Returns the blank's component of that type, adding it if the blank lacks one.
			return g.GetComponent(t) ?? g.AddComponent(t);
		}

		void Finish()
		{
			// Game UI objects whose field names contain "Tip" start unseen. The AnimTips keep
			// their object active and only lose their renderer, so their animations can show them.
			// The others are deactivated.
			foreach (FieldInfo f in typeof(GameUIController).GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				GameObject g = f.GetValue(gui) as GameObject;
				if (g != null && f.Name.Contains("Tip"))
				{
					if (AnimTips.Contains(f.Name))
						g.GetComponent<Renderer>().enabled = false;
					else
						g.SetActive(false);
				}
			}
			foreach (GameObject g in gui.IAPTips)
				g.SetActive(false);
			// The tutorial's tips and pointers start unseen; their steps show them.
			foreach (TutorialBase t in root.GetComponentsInChildren<TutorialBase>(true))
				foreach (FieldInfo f in t.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.GetValue(t) is GameObject g)
					{
						// Each public GameObject of a tutorial step starts with its renderer off.
						// TryAgain and NiceJob get a Show clip that draws them for 1.5 s.
						g.GetComponent<Renderer>().enabled = false;
						if (f.Name == "m_TryAgainTip" || f.Name == "m_NiceJobTip")
							Draws(Clip(g.GetComponent<Animation>(), "Show", 1.5f, WrapMode.Once), false, 0f, 1f, 1.5f, 0f);
						else if (UiClips.ContainsKey(f.Name))
							foreach (string n in UiClips[f.Name].Split(' '))
								Clip(g.GetComponent<Animation>(), n, 1f, n.EndsWith("Init") ? WrapMode.Once : WrapMode.Loop);
					}
			// The clips the run's panel plays: the use-item buttons appear and disappear, the buff icons show (the
			// dash's blinks near its end), the tips show while they play.
			foreach (GameObject b in new[] { gui.m_DoubleCoinsObj, gui.m_DoubleSoulObj, gui.m_BoostAheadObj })
			{
				// The use-item buttons are controls, so appearing switches on both renderer and
				// collider. Disappearing keys them on at 0 and off at 0.5.
				Draws(Clip(b.GetComponent<Animation>(), "ItemAppear", 0.5f, WrapMode.Once), true, 0f, 1f);
				Draws(Clip(b.GetComponent<Animation>(), "ItemDisappear", 0.5f, WrapMode.Once), true, 0f, 1f, 0.5f, 0f);
			}
			foreach (GameObject b in new[] { gui.m_BuffDoubleCoinsObj, gui.m_BuffDoubleSoulObj, gui.m_BuffDashObj })
			{
				// BuffEnd loops over 0.5 s, on at 0 and off at 0.25, which makes the icon blink.
				Draws(Clip(b.GetComponent<Animation>(), "BuffStart", 1f, WrapMode.Loop), false, 0f, 1f);
				Draws(Clip(b.GetComponent<Animation>(), "BuffEnd", 0.5f, WrapMode.Loop), false, 0f, 1f, 0.25f, 0f);
			}
			// The distance tip is drawn for 2 s, the reward tip for 1.5 s.
			Draws(Clip(gui.m_ShowTips.GetComponent<Animation>(), "Show", 2f, WrapMode.Once), false, 0f, 1f, 2f, 0f);
			Draws(Clip(gui.m_RewardCoinTip.GetComponent<Animation>(), "Show", 1.5f, WrapMode.Once), false, 0f, 1f, 1.5f, 0f);
			Clip(gui.m_SoulFullTip.GetComponent<Animation>(), "Blink", 1f, WrapMode.Loop);
			Clip(gui.m_GameNewRecord.GetComponent<Animation>(), "Show", 1.5f, WrapMode.Once);
			// The tutorial mask starts neither drawn nor touchable.
			GameObject mask = Find<TutorialManager>().m_TutorialMask;
			mask.GetComponent<Renderer>().enabled = false;
			mask.GetComponent<Collider>().enabled = false;
			// InitPanel is the panel shown when the scene starts.
			gui.m_PanelManager.BringIn("InitPanel");
		}
	}
}
