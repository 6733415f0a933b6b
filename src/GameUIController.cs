/*
 * Drives the menus, run HUD, currency totals, shop upgrades and purchase offers; other scripts
 * reach it through the static m_pIns. Awake and Start load the saved profile, and InitSettingData,
 * invoked half a second later, may start a tutorial run. Update runs the resume countdown while
 * paused and, while unpaused, the dash and item-prompt timers and the score redraw. A death flows
 * from EnterDeath through revive tips or gift offers to RealDeath, which banks the run and opens
 * the slot or finish panel. The gear button routes navigation through BackPanel, and
 * showIAPTipIndex keeps purchase flows from overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIController : MonoBehaviour
{
    /// <summary>
    /// Numeric type codes found in redeem replies; AcceptLogic casts each parsed code to this enum,
    /// and a code with no case here, such as 0, 1 or 3, adds nothing.
    /// </summary>
    private enum GIFT_REDEEM_TYPE
    {
        GOLD = 2,
        GEM = 4,
        LOTTERY = 5,
        REVIVE = 6,
        DOUBLE_COIN = 7,
        DOUBLE_SOUL = 8,
        BOOST_AHEAD = 9,
    }

    /// <summary>
    /// Keys for GiftTipShowProMap, whose values are percent chances tested against a roll of 1 to
    /// 100 when a revive or finish-panel gift offer is considered.
    /// </summary>
    private enum GIFT_TYPE
    {
        REVIVE_GIFT = 0,
        FREE_GIFT = 1,
        ITEM_GIFT = 2,
        BIG_GIFT = 3,
    }

    /// <summary>
    /// Button set shown under the hero in the shop view. SetCurRoleInfo picks EQUIP for the hero
    /// currently in use, ACTIVE for an unlocked hero not in use and UNLOCK for a locked one.
    /// </summary>
    private enum HERO_BTN_STATE
    {
        UNLOCK = 0,
        EQUIP = 1,
        ACTIVE = 2,
    }

    /// <summary>
    /// Item numbers handed to SMSIAPManager.BuyItemTrigger and kept in showIAPTipIndex. They differ
    /// from IAP_Purchase's PurchaseIndex: purchase index 4 uses PURCHASE_POINTONEGIFT (8), 6 uses
    /// PURCHASE_8YUANGIFT (11), 7 uses PURCHASE_10YUANGIFT (10) and 8 uses
    /// PURCHASE_POINTZEROONEGIFT (12).
    /// </summary>
    public enum IAPID
    {
        PURCHASE_GAME = 0,
        PURCHASE_GOLD_LV1 = 1,
        PURCHASE_GOLD_LV2 = 2,
        PURCHASE_GOLD_LV3 = 3,
        PURCHASE_GEM_LV1 = 4,
        PURCHASE_GEM_LV2 = 5,
        PURCHASE_GEM_LV3 = 6,
        PURCHASE_REVIVE = 7,
        PURCHASE_POINTONEGIFT = 8,
        PURCHASE_BIGGIFT = 9,
        PURCHASE_10YUANGIFT = 10,
        PURCHASE_8YUANGIFT = 11,
        PURCHASE_POINTZEROONEGIFT = 12,
    }

    /// <summary>
    /// Assigned in Awake to the newest instance; the rest of the game reaches this controller
    /// through it.
    /// </summary>
    public static GameUIController m_pIns = null;
    /// <summary>
    /// When true, InitRecordData overwrites both loaded totals with 1000000, and the property
    /// setters save those values to prefs.
    /// </summary>
    public bool m_GemCoinEnough;
    public bool m_PauseGame;
    public bool m_IsDebug;
    public bool m_DisableCreditButton;
    public GameObject CreditButton;
    /// <summary>
    /// Billing switch. When false, Start swaps in the shortage tips without a buy button and forces
    /// m_ReliveWithGold, and EnterDeath opens the gold resurrect tip after 0.8 seconds instead of
    /// taking the purchase-based revive path.
    /// </summary>
    public bool m_ActiveBilling;
    /// <summary>
    /// When true, Start replaces ResurrectHeroTip with the gold-priced variant, and
    /// _invoke_Resurrect_Yes charges GetResurrectPrice in gold instead of starting a billing
    /// purchase.
    /// </summary>
    public bool m_ReliveWithGold;
    public GameObject m_GetMoreCoinButton;
    /// <summary>
    /// With billing on and the tutorial off, a set flag limits unpaid players to one started run:
    /// _invoke_StartGame checks the saved PlayCount and BoughtGame values, and EnterDeath reads
    /// BoughtGame to decide whether a revive is offered.
    /// </summary>
    public bool m_GameNeedPurchase;
    public UIPanelManager m_PanelManager;
    public UIProgressBar m_ProgressBar;
    public SpriteText[] m_ItemLevel;
    public SpriteText[] m_ItemPrice;
    public GameObject[] m_ItemLevelMax;
    public SpriteText[] m_ItemEffectNum;
    public GameObject[] m_ItemName;
    public GameObject[] m_RoleLevel;
    public SpriteText[] m_RolePrice;
    public GameObject m_BtnDisable;
    public SpriteText m_ScoreText;
    public SpriteText m_CoinNumText;
    public SpriteText m_JewelNumText;
    public SpriteText m_StatsDistanceText;
    public SpriteText m_StatsCoinNumText;
    public SpriteText m_StatsJewelNumText;
    public SpriteText m_StatsTotalScore;
    public SpriteText m_StatsGhostKill;
    public SpriteText m_FinishDistanceText;
    public SpriteText m_FinishCoinNumText;
    public SpriteText m_FinishJewelNumText;
    public SpriteText m_FinishTotalScore;
    public SpriteText m_FinishGhostKill;
    public GameObject m_PointZeroOneGiftBtn;
    public GameObject m_PointOneGiftBtn;
    public GameObject m_BigGiftBtn;
    public GameObject m_SuperGiftBtn;
    /// <summary>
    /// Run distance written by other code; it is truncated to int for the score, the distance
    /// labels and the milestone tips, so 249.9 counts as 249.
    /// </summary>
    public float m_Distance;
    /// <summary>
    /// Run counters stored only in encoded form; read and write them through m_CoinNum, m_GhostKill
    /// and m_JewelNum, which encode on set and decode on get.
    /// </summary>
    private int _CoinNum;
    private int _GhostKill;
    private int _JewelNum;
    public GameObject m_BtnHeroUnlock;
    public GameObject m_BtnHeroActive;
    public GameObject m_BtnHeroEquip;
    public GameObject m_BtnHeroMoney;
    public SpriteText m_BtnHeroMoneyText;
    public UISlider m_DeathHurtingBar;
    public GameObject m_ShowTips;
    public SpriteText m_TipDistance;
    public GameObject m_GearBack;
    public GameObject m_GearMenu;
    public GameObject m_GearPause;
    public GameObject m_Gear;
    public GameObject m_ActivityButton;
    public SpriteText m_CountDown;
    /// <summary>
    /// Seconds left in the resume countdown; Update shows 3, 2 or 1 by whole-second band and ends
    /// the pause once it drops below zero.
    /// </summary>
    private float m_CountDownTimer;
    /// <summary>
    /// Lets Update run the countdown; cleared by CountDownEnd and when the gear or a focus loss
    /// pauses the game, so those pauses last until Resume.
    /// </summary>
    private bool m_NeedCountDown;
    /// <summary>
    /// Pending slot-machine rewards for the next run; InitBuff copies each into the matching m_Buff
    /// flag and clears it, so a reward granted now takes effect when the following run starts.
    /// </summary>
    public bool m_SlotNeedDoubleCoins;
    public bool m_SlotNeedDoubleSoul;
    public bool m_SlotNeedDash;
    /// <summary>
    /// Active for the current run. m_BuffDoubleCoins doubles the counted coins in ComputeScore and
    /// UpdateGameNumberDisplay, and m_BuffDash arms the dash timer. ClearAllBuff resets all three
    /// at restart.
    /// </summary>
    public bool m_BuffDoubleCoins;
    public bool m_BuffDoubleSoul;
    public bool m_BuffDash;
    public GameObject m_BuffDoubleCoinsObj;
    public GameObject m_BuffDoubleSoulObj;
    public GameObject m_BuffDashObj;
    /// <summary>
    /// Encoded backing fields; use ReviveCount, TotalMoney and TotalGem. The two totals' setters
    /// also refresh labels and save to prefs on every assignment.
    /// </summary>
    private int _reviveCount;
    private int _TotalMoney;
    private int _TotalGem;
    /// <summary>
    /// Best single-run values, loaded in InitRecordData, raised in ComputeScore when a finished run
    /// beats them, and saved by SubmitRecordData.
    /// </summary>
    private int m_SingleHighscore;
    private int m_SingleLongestRun;
    private int m_SingleMostCoins;
    private int m_SingleGhostKill;
    private int m_SingleMostJewels;
    public SpriteText m_SingleMostJewelsText;
    public SpriteText m_SingleHighscoreText;
    public SpriteText m_SingleLongestRunText;
    public SpriteText m_SingleMostCoinsText;
    public SpriteText m_SingleGhostKillText;
    /// <summary>
    /// Lifetime sums across runs, increased once per run by ComputeScore(true) outside the
    /// tutorial.
    /// </summary>
    private int m_TotalGames;
    private int m_TotalDistance;
    private int m_TotalCoins;
    private int m_TotalGhostKill;
    private int m_TotalJewels;
    public SpriteText m_TotalJewelsText;
    public SpriteText m_TotalGamesText;
    public SpriteText m_TotalDistanceText;
    public SpriteText m_TotalCoinsText;
    public SpriteText m_TotalGhostKillText;
    /// <summary>
    /// One unlock flag per hero, indexed by RoleType value minus one. InitRecordData rebuilds it
    /// with six entries from the ROLE1 to ROLE6 keys, and SubmitRecordData writes those six back.
    /// </summary>
    public List<bool> UnlockRoleFlagLst = new List<bool>();
    private int currentActiveRole;
    /// <summary>
    /// Zero-based hero index used when no ACTIVE_ROLE is saved; InitRecordData also marks
    /// ROLE(DefaultUseHero + 1) unlocked, so this hero is always available.
    /// </summary>
    public static int DefaultUseHero = 0;
    public GameObject[] m_SkillMax;
    public GameObject[] IAPTips;
    /// <summary>
    /// Marks a billing flow in progress: -1 means none, otherwise the IAPID passed to
    /// _invoke_ShowIAPPurchaseTipsWithIAPID. While it is set, the gear button and further purchase
    /// tips are ignored; Reset, the close handler and the revive handlers set it back to -1.
    /// </summary>
    private int showIAPTipIndex = -1;
    public GameObject TipsForCheckBilling;
    public GameObject NotEnoughCoinsTip;
    public GameObject NotEnoughCoinsTipWithoutBuy;
    public GameObject NotEnoughJewelsTip;
    public GameObject NotEnoughJewelsTipWithoutBuy;
    public GameObject NeedUnlockHeroTip;
    public GameObject QuitGameTip;
    public GameObject ActivityTip;
    public GameObject ResurrectHeroTip;
    public SpriteText ReviveCountTxt;
    public GameObject RevivePurchaseTip;
    public GameObject ReviveUseTip;
    public UIButton ReviveTipYesBtn;
    /// <summary>
    /// Percent chances for gift offers. Random.Range(1, 101) rolls 1 to 100 and must be strictly
    /// below the value, so a value v fires on v − 1 of 100 rolls (10 fires on rolls 1 to 9) and 0
    /// never fires; with every value 0, only the fixed play-count cases in JudgeFinishPanel and
    /// _Invoke_NoneReviveItemLogic show a gift.
    /// </summary>
    private Dictionary<GIFT_TYPE, int> GiftTipShowProMap = new Dictionary<GIFT_TYPE, int>
    {
        { GIFT_TYPE.REVIVE_GIFT, 0 },
        { GIFT_TYPE.FREE_GIFT, 0 },
        { GIFT_TYPE.ITEM_GIFT, 0 },
        { GIFT_TYPE.BIG_GIFT, 0 },
    };
    /// <summary>
    /// Set when the revive gift offer was shown this run, so JudgeFinishPanel skips its random gift
    /// roll; RestartGame clears it.
    /// </summary>
    private bool reviveGiftTipShow;
    public GameObject ResurrectHeroTipWithGold;
    public SpriteText ResurrectCostText;
    public SpriteText m_ShopMoney;
    public SpriteText m_PowerupMoney;
    public SpriteText m_AttributeMoney;
    public SpriteText m_IAPMoney;
    public SpriteText m_RecordMoney;
    public SpriteText m_ShopGem;
    public SpriteText m_PowerupGem;
    public SpriteText m_AttributeGem;
    public SpriteText m_IAPGem;
    public SpriteText m_RecordGem;
    public SpriteText m_ShopJewel;
    public SpriteText m_IAPJewel;
    private int _DoubleCoins;
    private int _DoubleSoul;
    private int _BoostAhead;
    public SpriteText m_DoubleCoinsText;
    public SpriteText m_DoubleSoulText;
    public SpriteText m_BoostAheadText;
    public GameObject m_DoubleCoinsObj;
    public GameObject m_DoubleSoulObj;
    public GameObject m_BoostAheadObj;
    public GameObject m_RewardCoinTip;
    public UISlider m_SensitivityBar;
    public UIRadioBtn m_MusicOn;
    public UIRadioBtn m_MusicOff;
    public UIRadioBtn m_SoundOn;
    public UIRadioBtn m_SoundOff;
    public UIRadioBtn m_TutorialOn;
    public UIRadioBtn m_TutorialOff;
    public float m_SensitivityRate;
    public GameObject m_DeathPicBurn;
    public GameObject m_DeathPicMonster;
    public GameObject m_DeathPicBlock;
    public GameObject m_DeathPicBurnDes;
    public GameObject m_DeathPicMonsterDes;
    public GameObject m_DeathPicBlockDes;
    public GameObject m_FinishNewRecord;
    public GameObject m_GameNewRecord;
    public GameObject[] m_Bloods;
    public GameObject m_SoulFullTip;
    public GameObject m_SoulFullTipCircle;
    public Transform DoorEffectRoot;
    public SpriteText m_ItemCanBuyText;
    public GameObject m_ItemCanBuyCircle;
    public SpriteText m_FinishItemCanBuyText;
    public GameObject m_FinishItemCanBuyCircle;
    public SpriteText m_BoostDistanceText;
    public GameObject[] roleTalk;
    public GameObject[] roleModel;
    private RoleType m_PreSeeRoleType;
    private RoleType m_LastSeeRoleType;
    public Camera MainCamera;
    public Camera UICamera;
    public GameObject MainIterface;
    public GameObject[] m_PowerupGemIcon;
    public GameObject[] m_UpgradeGemIcon;
    public GameObject m_HeroesGemIcon;
    public GameObject[] m_HeroesName;
    public GameObject[] m_ChangeModeBut;
    private bool m_NeedProcUseItem;
    private float m_UseItemShowTimer;
    private float m_UseItemHideTimer;
    /// <summary>
    /// Item-use prompt timing in unpaused seconds: the owned run items appear 3 seconds into a run
    /// and disappear 4 seconds after that.
    /// </summary>
    private float USE_ITEM_WAIT_INPUT_TIME = 4f;
    private float USE_ITEM_BEFORE_APPEAR_TIME = 3f;
    /// <summary>
    /// Panels that get a banner ad in BringInPanel; entering any other panel closes the banner.
    /// </summary>
    private static readonly List<string> bannerLst = new List<string>
    {
        "ShopPanel",
        "PowerupPanel",
        "UpgradePanel",
        "IAPPanel",
    };
    /// <summary>
    /// Panels that trigger an interstitial ad in BringInPanel; entering any other panel closes it.
    /// </summary>
    private static readonly List<string> interstitialLst = new List<string>
    {
        "HelpPanel",
        "OptionPanel",
    };
    public Transform m_PlayBtnTransform;
    [SerializeField]
    private GameObject bgRoot;
    [SerializeField]
    private SpriteText playCntTxt;
    /// <summary>
    /// Delayed dash: while m_bNeedDashTimer is set, ProcDashTimer counts m_DashTriggerTimer down
    /// during unpaused frames and fires InvokeHeadBoost once when it drops below zero. InitBuff
    /// arms it with 4 seconds, _invoke_UseBoostAhead with 0.5.
    /// </summary>
    private bool m_bNeedDashTimer;
    private float m_DashTriggerTimer;
    /// <summary>
    /// Score weights used by ComputeScore: score = distance × 3 + coins × 10 + ghost kills × 50. A
    /// run of 100 m, 20 coins and 2 kills scores 300 + 200 + 100 = 600.
    /// </summary>
    private int SCORE_AFFECT_DIS = 3;
    private int SCORE_AFFECT_COINS = 10;
    private int SCORE_AFFECT_GHOST = 50;
    /// <summary>
    /// Score of the previous ComputeScore call, used to detect the single call on which the score
    /// first passes the saved high score.
    /// </summary>
    private int m_lastScore;
    /// <summary>
    /// Revives taken this run; GetResurrectPrice raises the gold price with it, and RestartGame
    /// sets it back to 0.
    /// </summary>
    private int m_CurrentResurrectTime;
    /// <summary>
    /// Locks the gear button and the focus-loss pause from the moment of death until CountDownEnd
    /// or RestartGame, which keeps the pause panel from opening over the death and revive tips.
    /// </summary>
    private bool m_CanTouchGearInGame = true;
    /// <summary>
    /// Set when a gift offer is shown in place of, or over, the finish panel; the next close or
    /// failure handler then brings the finish panel in and clears it.
    /// </summary>
    private bool isGameFinish;
    /// <summary>
    /// Distance passed to the previous ProcDistanceTip call; a milestone fires only when it lies
    /// above this value and at or below the new one.
    /// </summary>
    private int m_LastDistance;
    /// <summary>
    /// Milestones in metres, in ascending order; ProcDistanceTip stops scanning at the first one
    /// not yet reached, so any new entry must keep the order.
    /// </summary>
    private int[] m_DistanceTips = new int[] { 250, 500, 750, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 7500, 10000, 15000, 20000, 25000, 30000, 35000, 40000, 45000, 50000, 55000, 60000, 65000, 70000, 75000, 80000, 85000, 90000, 95000, 100000, 110000, 120000, 130000, 140000, 150000, 160000, 170000, 180000, 190000, 200000, 250000, 300000, 350000, 400000, 450000, 500000, 750000, 1000000 };
    /// <summary>
    /// Order of heroes for the shop's right arrow, closing into a loop of six; the left arrow walks
    /// it backwards by searching the values.
    /// </summary>
    private Dictionary<RoleType, RoleType> PreNextRoleMap = new Dictionary<RoleType, RoleType>
    {
        { RoleType.MAN_HERO, RoleType.GIRL_HERO },
        { RoleType.GIRL_HERO, RoleType.GIRL_DANCER },
        { RoleType.GIRL_DANCER, RoleType.MAN_MAGICIAN },
        { RoleType.MAN_MAGICIAN, RoleType.DEMON_HERO },
        { RoleType.DEMON_HERO, RoleType.ROBOT_HERO },
        { RoleType.ROBOT_HERO, RoleType.MAN_HERO },
    };
    /// <summary>
    /// True when the shop's hero view is entered fresh, so SetChange waits 0.3 seconds before
    /// hiding MainIterface. The gear sets it again on leaving the shop or on returning from a shop
    /// sub-panel.
    /// </summary>
    private bool m_NeedWait = true;
    public UIScrollList m_UIScrollList;
    public UIListItem m_UIListItem;
    /// <summary>
    /// Scroll position passed to m_UIScrollList when the shop is opened through
    /// _invoke_MainToShop_Role.
    /// </summary>
    public float m_FloatPos = 0.593f;
    /// <summary>
    /// Panel the gear returns to from ShopPanel, or ShopPanel when IAPPanel was opened from the
    /// shop. It is null until first assigned, and the shop branch of _invoke_Gear does nothing
    /// while it is null.
    /// </summary>
    private string BackPanel;
    /// <summary>
    /// Analytics labels indexed by RoleType value minus one.
    /// </summary>
    private List<string> HeroNameLst = new List<string>
    {
        "Man",
        "Girl",
        "Dancer",
        "Magician",
        "Demon",
        "Robot",
        "Fox",
    };
    /// <summary>
    /// Gold packs by level 1 to 3 at index level − 1: Key is the price shown in MoneyTxt, Value the
    /// gold granted. Level 2 shows 6 and grants 18500.
    /// </summary>
    private List<KeyValuePair<int, int>> goldMoneyNumPair = new List<KeyValuePair<int, int>>
    {
        new KeyValuePair<int, int>(4, 12000),
        new KeyValuePair<int, int>(6, 18500),
        new KeyValuePair<int, int>(10, 32000),
    };
    /// <summary>
    /// Same layout for gem packs: level 3 shows 10 and grants 15000 gems.
    /// </summary>
    private List<KeyValuePair<int, int>> gemMoneyNumPair = new List<KeyValuePair<int, int>>
    {
        new KeyValuePair<int, int>(4, 4500),
        new KeyValuePair<int, int>(6, 8000),
        new KeyValuePair<int, int>(10, 15000),
    };
    public GameObject PointZeroOneGift;
    public GameObject PointOneGift;
    public GameObject BigGift;
    public GameObject FreeGift;
    public GameObject ItemGift;
    public GameObject ReviveGift;
    public GameObject PurchaseGemGold;
    public GameObject CoinIcon;
    public GameObject GemIcon;
    public UIButton PurchaseConformBtn;
    public UIButton PurchaseCancelBtn;
    public SpriteText MoneyTxt;
    public SpriteText ItemNumTxt;
    private bool CancelRevive = true;
    public GameObject ReviveWord;
    public GameObject ReviveRightNow;
    /// <summary>
    /// Set by ReviveGiftSuccess; the next _invoke_CloseIAPPurchaseTips clears it and reopens the
    /// revive item tip instead of doing its usual finish-panel or unpause step.
    /// </summary>
    private bool reviveGiftSuccessFlag;
    public bool UseUMeng;
    public GameObject RedeemGiftTip;
    public GameObject RedeemTip;
    public GameObject RedeemSuccessTip;
    public GameObject RedeemFailNoNetTip;
    public GameObject RedeemFailUselessTip;
    public SpriteText CDKey;
    /// <summary>
    /// Address the redeem code is posted to in _invoke_RedeemConfirm.
    /// </summary>
    public string m_RedeemUrl;

    /// <summary>
    /// These counters keep only an encoded int; each read decodes and each write encodes, so a
    /// compound assignment such as m_DoubleCoins += 2 decodes, adds and re-encodes.
    /// </summary>
    public int m_CoinNum
    {
        get { return DataEncry.IntDecry(_CoinNum); }
        set { _CoinNum = DataEncry.IntEncry(value); }
    }

    public int m_GhostKill
    {
        get { return DataEncry.IntDecry(_GhostKill); }
        set { _GhostKill = DataEncry.IntEncry(value); }
    }

    public int m_JewelNum
    {
        get { return DataEncry.IntDecry(_JewelNum); }
        set { _JewelNum = DataEncry.IntEncry(value); }
    }

    public int ReviveCount
    {
        get { return DataEncry.IntDecry(_reviveCount); }
        set { _reviveCount = DataEncry.IntEncry(value); }
    }

    /// <summary>
    /// Every assignment, including += and -=, updates the five gold labels and saves TOTAL_MONEY,
    /// so a purchase or reward is persisted without a separate save call.
    /// </summary>
    public int TotalMoney
    {
        get
        {
            return ExMethod.IntDecry(_TotalMoney);
        }
        set
        {
            _TotalMoney = ExMethod.IntEncry(value);
            ExMethod.SetText(m_ShopMoney, value);
            ExMethod.SetText(m_AttributeMoney, value);
            ExMethod.SetText(m_PowerupMoney, value);
            ExMethod.SetText(m_IAPMoney, value);
            ExMethod.SetText(m_RecordMoney, value);
            DataEncry.PrefsIntSet("TOTAL_MONEY", value);
        }
    }

    /// <summary>
    /// Mirrors TotalMoney for gems: each assignment updates the five gem labels and saves
    /// TOTAL_GEM.
    /// </summary>
    public int TotalGem
    {
        get
        {
            return ExMethod.IntDecry(_TotalGem);
        }
        set
        {
            _TotalGem = ExMethod.IntEncry(value);
            ExMethod.SetText(m_ShopGem, value);
            ExMethod.SetText(m_AttributeGem, value);
            ExMethod.SetText(m_PowerupGem, value);
            ExMethod.SetText(m_IAPGem, value);
            ExMethod.SetText(m_RecordGem, value);
            DataEncry.PrefsIntSet("TOTAL_GEM", value);
        }
    }

    public int CurrentActiveRole
    {
        get { return currentActiveRole; }
        set { currentActiveRole = value; }
    }

    public int m_DoubleCoins
    {
        get { return DataEncry.IntDecry(_DoubleCoins); }
        set { _DoubleCoins = DataEncry.IntEncry(value); }
    }

    public int m_DoubleSoul
    {
        get { return DataEncry.IntDecry(_DoubleSoul); }
        set { _DoubleSoul = DataEncry.IntEncry(value); }
    }

    public int m_BoostAhead
    {
        get { return DataEncry.IntDecry(_BoostAhead); }
        set { _BoostAhead = DataEncry.IntEncry(value); }
    }

    /// <summary>
    /// Revive prompt on the purchase-based path: pauses, opens ResurrectHeroTip and, when a revive
    /// item is owned, rebinds the Yes button by method name to spend one. With none owned,
    /// _Invoke_NoneReviveItemLogic hides the tip again at once and chooses between a gift offer and
    /// the purchase prompt.
    /// </summary>
    private void ShowReviveItemTip()
    {
        ReviveCountTxt.Text = ReviveCount.ToString();
        PauseGame(true);
        ShowPurchaseReviveTip();
        ReviveWord.SetActive(true);
        ReviveRightNow.SetActive(false);
        if (ReviveCount > 0)
        {
            ReviveUseTip.SetActive(true);
            RevivePurchaseTip.SetActive(false);
            // The Yes button calls whatever method name is stored here; _Invoke_UseReviveItemLogic
            // points it back at _invoke_Resurrect_Yes after use.
            ReviveTipYesBtn.methodToInvoke = "_Invoke_UseReviveItemLogic";
        }
        else
        {
            ReviveUseTip.SetActive(false);
            RevivePurchaseTip.SetActive(true);
            _Invoke_NoneReviveItemLogic();
            Debug.LogError("Time2 = " + Time.timeSinceLevelLoad);
        }
    }

    /// <summary>
    /// StartCoroutine runs the body up to the first yield immediately, so the tip opens in the same
    /// frame as the call; the yield only ends the coroutine a frame later.
    /// </summary>
    private IEnumerator ShowReviveItemTipCoroutinue()
    {
        ShowReviveItemTip();
        yield return null;
    }

    /// <summary>
    /// Spends one revive item: saves the reduced count, clears any billing marker, counts the
    /// revive toward the next gold price and revives into a paused countdown. The Yes button is
    /// then pointed back at _invoke_Resurrect_Yes for later deaths.
    /// </summary>
    private void _Invoke_UseReviveItemLogic()
    {
        ReviveCount--;
        DataEncry.PrefsIntSet("REVIVE_COUNT", ReviveCount);
        Reset();
        ResurrectHeroTip.SetActive(false);
        m_CurrentResurrectTime++;
        Revive();
        ReviveTipYesBtn.methodToInvoke = "_invoke_Resurrect_Yes";
    }

    /// <summary>
    /// Death with no revive item. PLAY_GAME_COUNT is read and then incremented, so a stored 0 skips
    /// the revive offer and goes to the finish panel with the free gift. Otherwise a roll against
    /// the revive gift chance picks the gift offer or the purchase revive prompt. A death that is
    /// then declined reaches JudgeFinishPanel, which increments the same key again.
    /// </summary>
    private void _Invoke_NoneReviveItemLogic()
    {
        ResurrectHeroTip.SetActive(false);
        int playGameCount = DataEncry.PrefsIntGet("PLAY_GAME_COUNT", 0);
        DataEncry.PrefsIntSet("PLAY_GAME_COUNT", playGameCount + 1);
        Debug.LogError("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! " + playGameCount);
        if (playGameCount == 0)
        {
            BringIiFinishPanel();
            isGameFinish = true;
            _invoke_PurchaseFreeGift();
            return;
        }
        if (Random.Range(1, 101) < GiftTipShowProMap[GIFT_TYPE.REVIVE_GIFT])
        {
            reviveGiftTipShow = true;
            _invoke_PurchaseReviveGift();
        }
        else
        {
            ShowReviveRightNowTip();
        }
    }

    public void SetPointOneGiftBtnShow(bool flag)
    {
        m_PointOneGiftBtn.gameObject.SetActive(flag);
        m_PointOneGiftBtn.SetActive(false);
    }

    public void SetBigGiftBtnShow(bool flag)
    {
        if (m_BigGiftBtn != null)
        {
            m_BigGiftBtn.gameObject.SetActive(flag);
            m_BigGiftBtn.SetActive(false);
        }
    }

    private void SetPointZeroOneGiftBtnShow(bool flag)
    {
        m_PointZeroOneGiftBtn.SetActive(flag);
        m_PointZeroOneGiftBtn.SetActive(false);
    }

    /// <summary>
    /// Updates the purchasable-count badge on two panels; a count of 0 hides both circles and
    /// empties the texts rather than showing 0.
    /// </summary>
    private void ShowItemCanBuy(int count)
    {
        if (count == 0)
        {
            m_ItemCanBuyCircle.GetComponent<Renderer>().enabled = false;
            m_ItemCanBuyText.Text = string.Empty;
            m_FinishItemCanBuyCircle.GetComponent<Renderer>().enabled = false;
            m_FinishItemCanBuyText.Text = string.Empty;
        }
        else
        {
            m_ItemCanBuyCircle.GetComponent<Renderer>().enabled = true;
            m_ItemCanBuyText.Text = string.Empty + count;
            m_FinishItemCanBuyCircle.GetComponent<Renderer>().enabled = true;
            m_FinishItemCanBuyText.Text = string.Empty + count;
        }
    }

    /// <summary>
    /// Counts upgrades the player can afford now, for the badge. Locked heroes contribute their
    /// unlock price; unlocked heroes contribute each of five items below its maximum and each of
    /// three skills below SKILL_MAX. Each price is compared on its own with TotalGem or TotalMoney
    /// by its currency, so two entries that together exceed the funds both count.
    /// </summary>
    public void UpdateItemCanBuyNum()
    {
        int canBuyCount = 0;
        // Hero numbers run from 1 up to roleTalk.Length, and every lookup subtracts one for the
        // zero-based lists and tables.
        for (int role = 1; role <= roleTalk.Length; role++)
        {
            if (!UnlockRoleFlagLst[role - 1])
            {
                int unlockPrice = Common.HERO_UNLOCK_PRICE[role - 1].CurrencyValue;
                CURRENCY_TYPE unlockCurrency = Common.HERO_UNLOCK_PRICE[role - 1].CurrencyType;
                if (unlockCurrency == CURRENCY_TYPE.GEM)
                {
                    if (TotalGem >= unlockPrice)
                        canBuyCount++;
                }
                else if (TotalMoney >= unlockPrice)
                {
                    canBuyCount++;
                }
            }
            else
            {
                for (int item = 0; item < 5; item++)
                {
                    // Item keys are laid out five per hero: hero 3, item 2 reads
                    // ITEM_KEY_NAME[12].
                    int itemIndex = (role - 1) * 5 + item;
                    int itemLevel = DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[itemIndex], Common.ProfileZero);
                    // The Item_Spin item has its own cap, ITEM_SLOTMACHINE_MAX; every other item
                    // stops at ITEM_MAXLEVEL.
                    if (item != (int)Item_Type.Item_Spin)
                    {
                        if (itemLevel == Common.ITEM_MAXLEVEL)
                            continue;
                    }
                    else if (itemLevel == Common.ITEM_SLOTMACHINE_MAX)
                    {
                        continue;
                    }
                    PriceTypePair itemPrice = Common.GetItem((Item_Type)item, itemLevel);
                    int price = itemPrice.CurrencyValue;
                    CURRENCY_TYPE currency = itemPrice.CurrencyType;
                    if (currency == CURRENCY_TYPE.GEM)
                    {
                        if (TotalGem >= price)
                            canBuyCount++;
                    }
                    else if (TotalMoney >= price)
                    {
                        canBuyCount++;
                    }
                }
                for (int skill = 0; skill < 3; skill++)
                {
                    // Skill keys join ROLE, the hero number and the skill name. An unsaved key
                    // reads as ProfileZero here, and that skill is logged and left out of the
                    // count.
                    string skillKey = "ROLE" + role + Common.SkillName[skill];
                    int skillLevel = DataEncry.PrefsIntGet(skillKey, Common.ProfileZero);
                    if (skillLevel == Common.ProfileZero)
                    {
                        Debug.LogWarning("level == Common.ProfileZero");
                    }
                    else
                    {
                        if (skillLevel >= Common.SKILL_MAX)
                            continue;
                        // Row is the hero, column the current level minus one: the same entry
                        // UpgradeSkill charges to move from this level to the next.
                        int skillPrice = Common.SKILL_PRICE[role - 1, skillLevel - 1].CurrencyValue;
                        CURRENCY_TYPE skillCurrency = Common.SKILL_PRICE[role - 1, skillLevel - 1].CurrencyType;
                        if (skillCurrency == CURRENCY_TYPE.GEM)
                        {
                            if (TotalGem >= skillPrice)
                                canBuyCount++;
                        }
                        else if (TotalMoney >= skillPrice)
                        {
                            canBuyCount++;
                        }
                    }
                }
            }
        }
        ShowItemCanBuy(canBuyCount);
    }

    /// <summary>
    /// Runs before Start: registers the singleton first so other objects' Start can use it, zeroes
    /// the encoded run counters, sets the screen sleep timeout and single-touch input, initialises
    /// the profile before anything reads prefs, and sets up the gift buttons and the video-ad
    /// counter.
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        m_CoinNum = 0;
        m_JewelNum = 0;
        m_GhostKill = 0;
        m_DoubleCoins = 0;
        m_DoubleSoul = 0;
        m_BoostAhead = 0;
        Screen.sleepTimeout = 0;
        Input.multiTouchEnabled = false;
        ProfileManager.GetSingleton().Init();
        CurrentActiveRole = DefaultUseHero;
        Init01GiftBtn();
        m_BigGiftBtn.SetActive(false);
        m_SuperGiftBtn.SetActive(false);
        refreshVideoAdView();
    }

    /// <summary>
    /// Sets the gift buttons from two saved flags: the point-zero-one gift's purchase flag, then,
    /// when that one is bought, the point-one gift's flag; InitBigGiftBtn runs last.
    /// </summary>
    private void Init01GiftBtn()
    {
        if (DataEncry.PrefsIntGet("PointZeroOneGiftSuccess", Common.NOT_PURCHASE_001_GIFT) == Common.HAVE_PURCHASE_001_GIFT)
        {
            SetPointZeroOneGiftBtnShow(false);
            if (DataEncry.PrefsIntGet("PointOneGiftPurchase", Common.NOT_PURCHASE_01_GIFT) == Common.HAVE_PURCHASE_01_GIFT)
            {
                SetPointOneGiftBtnShow(false);
            }
        }
        else
        {
            SetPointZeroOneGiftBtnShow(true);
            SetPointOneGiftBtnShow(false);
        }
        InitBigGiftBtn();
    }

    private void InitBigGiftBtn()
    {
        if (m_PointOneGiftBtn.activeSelf)
        {
            SetBigGiftBtnShow(false);
        }
    }

    /// <summary>
    /// Applies the serialized switches, loads the saved profile into fields and labels, and
    /// schedules InitSettingData for 0.5 seconds later. On the CM pay channel, music and sound
    /// follow the billing SDK's music setting and are saved over the player's own.
    /// </summary>
    void Start()
    {
        Debug.LogError("GUID = " + System.Guid.NewGuid().ToString("D"));
        if (SMSIAPManager.m_pIns.payChannel == PAY_CHANNEL.CM)
        {
            if (CmBillingAndroid.Instance.IsMusicEnabled())
            {
                _invoke_EnableMusic();
                _invoke_EnableSound();
            }
            else
            {
                _invoke_DisableMusic();
                _invoke_DisableSound();
            }
        }
        CreditButton.SetActive(!m_DisableCreditButton);
        m_GetMoreCoinButton.SetActive(m_ActiveBilling);
        // Without billing, the shortage tips are replaced by variants without a buy button and
        // revives are paid in gold; m_ReliveWithGold, forced here, must be set before the check
        // below that selects the gold resurrect tip.
        if (!m_ActiveBilling)
        {
            NotEnoughCoinsTip = NotEnoughCoinsTipWithoutBuy;
            NotEnoughJewelsTip = NotEnoughJewelsTipWithoutBuy;
            m_ReliveWithGold = true;
        }
        if (m_ReliveWithGold)
        {
            ResurrectHeroTip = ResurrectHeroTipWithGold;
        }
        // Debug builds wipe the profile on every launch, before InitRecordData reads it.
        if (m_IsDebug)
        {
            _invoke_DeleteProfile();
        }
        // Written before InitSettingData reads this key half a second later, so that read finds
        // the tutorial off unless _invoke_EnableTutorial runs in between.
        DataEncry.PrefsIntSet("SETTING_TUTORIAL", Common.ProfileFalse);
        for (int i = 0; i < m_Bloods.Length; i++)
        {
            m_Bloods[i].GetComponent<Renderer>().enabled = false;
        }
        InitRecordData();
        InitCanUseItem();
        UpdateGameNumberDisplay();
        // Full bar at start; SetHurtingProgress changes it during play.
        m_DeathHurtingBar.Value = 100f;
        m_CountDown.gameObject.SetActive(false);
        Invoke("InitSettingData", 0.5f);
        UpdateItemCanBuyNum();
        // RoleType values are one-based, so the shop first shows the hero in use.
        m_PreSeeRoleType = (RoleType)(CurrentActiveRole + 1);
    }

    private void OnDestory()
    {
    }

    /// <summary>
    /// Forwards a semicolon-separated charge request string to analytics in CNY. Null or fewer than
    /// five fields are ignored; fields 2 and 3 go through float.Parse, which throws on non-numeric
    /// text. For "o;i;6;60;x" the two numeric arguments are 6 and 60.
    /// </summary>
    public void BuyItemRequestEvent(string result)
    {
        Debug.Log("BuyItemRequestEvent:" + result);
        if (result == null)
            return;
        string[] parts = result.Split(';');
        if (parts.Length > 4)
        {
            TDGAVirtualCurrency.OnChargeRequest(parts[0], parts[1], float.Parse(parts[2]), "CNY", float.Parse(parts[3]), "SMS_Pay");
        }
    }

    /// <summary>
    /// Forwards the success string unchanged to analytics; null is ignored.
    /// </summary>
    public void BuyItemSuccessEvent(string result)
    {
        Debug.Log("BuyItemSuccessEvent:" + result);
        if (result == null)
            return;
        TDGAVirtualCurrency.OnChargeSuccess(result);
    }

    /// <summary>
    /// Per-frame driver. The countdown runs only while paused, since Revive and _invoke_Resume
    /// pause first; it shows 3 for 3 to 2 seconds left, 2 down to 1, 1 down to 0, and below 0 ends
    /// the pause. The run timers and score redraw run only unpaused, and Escape, which the Android
    /// back key sends, acts as the gear button.
    /// </summary>
    void Update()
    {
        AdStrategy.Instance.Tick();
        if (m_PauseGame && m_NeedCountDown)
        {
            m_CountDownTimer -= Time.deltaTime;
            if (m_CountDownTimer < 3f && m_CountDownTimer >= 2f)
            {
                m_CountDown.Text = "3";
            }
            else if (m_CountDownTimer < 2f && m_CountDownTimer >= 1f)
            {
                m_CountDown.Text = "2";
            }
            else if (m_CountDownTimer < 1f && m_CountDownTimer >= 0f)
            {
                m_CountDown.Text = "1";
            }
            else if (m_CountDownTimer < 0f)
            {
                CountDownEnd();
            }
        }
        if (!m_PauseGame)
        {
            ProcDashTimer();
            if (m_NeedProcUseItem)
            {
                ProcCanUseItemTimer();
            }
            ComputeScore(false);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _invoke_Gear();
        }
    }

    /// <summary>
    /// On losing focus during a run, opens the pause panel as the gear does, but leaves the
    /// countdown off so play waits for Resume. Nothing happens outside MainPanel or while the gear
    /// is locked after death.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            if (m_PanelManager.CurrentPanel == null)
                return;
            if ("MainPanel" == m_PanelManager.CurrentPanel.name)
            {
                if (!m_CanTouchGearInGame)
                    return;
                BackPanel = "MainPanel";
                BringInPanel("PausePanel");
                RoleControl.m_pIns.PauseAnim();
                PauseGame(true);
                m_NeedCountDown = false;
                ChangeGearIcon("Menu");
            }
        }
    }

    /// <summary>
    /// Two-phase prompt for owned run items, driven only by unpaused frame time. Comparing the
    /// previous and current show timer makes the appear animations play on the one frame that
    /// crosses 3 seconds; the hide timer then counts 4 more seconds before the disappear animations
    /// play and the prompt stops. Items whose buff is already active or whose count is 0 are
    /// skipped in both phases.
    /// </summary>
    private void ProcCanUseItemTimer()
    {
        float lastShowTimer = m_UseItemShowTimer;
        m_UseItemShowTimer += Time.deltaTime;
        if (m_UseItemShowTimer > USE_ITEM_BEFORE_APPEAR_TIME)
        {
            if (lastShowTimer <= USE_ITEM_BEFORE_APPEAR_TIME)
            {
                if (!m_BuffDash && m_BoostAhead > 0)
                {
                    m_BoostAheadObj.GetComponent<Animation>().Play("ItemAppear");
                }
                if (!m_BuffDoubleCoins && m_DoubleCoins > 0)
                {
                    m_DoubleCoinsObj.GetComponent<Animation>().Play("ItemAppear");
                }
                if (!m_BuffDoubleSoul && m_DoubleSoul > 0)
                {
                    m_DoubleSoulObj.GetComponent<Animation>().Play("ItemAppear");
                }
            }
            m_UseItemHideTimer += Time.deltaTime;
            if (m_UseItemHideTimer > USE_ITEM_WAIT_INPUT_TIME)
            {
                m_NeedProcUseItem = false;
                if (!m_BuffDoubleCoins && m_DoubleCoins > 0)
                {
                    m_DoubleCoinsObj.GetComponent<Animation>().Play("ItemDisappear");
                }
                if (!m_BuffDoubleSoul && m_DoubleSoul > 0)
                {
                    m_DoubleSoulObj.GetComponent<Animation>().Play("ItemDisappear");
                }
                if (!m_BuffDash && m_BoostAhead > 0)
                {
                    m_BoostAheadObj.GetComponent<Animation>().Play("ItemDisappear");
                }
            }
        }
    }

    /// <summary>
    /// Loads the three item counts and hides their objects with colliders off and animations
    /// stopped; they stay so until ProcCanUseItemTimer plays their appear animation.
    /// </summary>
    public void InitCanUseItem()
    {
        m_DoubleCoins = DataEncry.PrefsIntGet("ITEM_USE_DOUBLE_COINS", Common.ProfileZero);
        m_DoubleSoul = DataEncry.PrefsIntGet("ITEM_USE_DOUBLE_SOUL", Common.ProfileZero);
        m_BoostAhead = DataEncry.PrefsIntGet("ITEM_USE_BOOST_AHEAD", Common.ProfileZero);
        m_DoubleCoinsText.Text = string.Empty + m_DoubleCoins;
        m_DoubleSoulText.Text = string.Empty + m_DoubleSoul;
        m_BoostAheadText.Text = string.Empty + m_BoostAhead;
        m_DoubleCoinsObj.GetComponent<Renderer>().enabled = false;
        m_DoubleCoinsObj.GetComponent<Collider>().enabled = false;
        m_DoubleSoulObj.GetComponent<Renderer>().enabled = false;
        m_DoubleSoulObj.GetComponent<Collider>().enabled = false;
        m_BoostAheadObj.GetComponent<Renderer>().enabled = false;
        m_BoostAheadObj.GetComponent<Collider>().enabled = false;
        m_DoubleCoinsObj.GetComponent<Animation>().Stop();
        m_DoubleSoulObj.GetComponent<Animation>().Stop();
        m_BoostAheadObj.GetComponent<Animation>().Stop();
    }

    /// <summary>
    /// Call after any change to the three item counts: it redraws the labels and saves the counts,
    /// which are read back only in InitCanUseItem.
    /// </summary>
    public void UpdateCanUseItemInfo()
    {
        m_DoubleCoinsText.Text = string.Empty + m_DoubleCoins;
        m_DoubleSoulText.Text = string.Empty + m_DoubleSoul;
        m_BoostAheadText.Text = string.Empty + m_BoostAhead;
        DataEncry.PrefsIntSet("ITEM_USE_DOUBLE_COINS", m_DoubleCoins);
        DataEncry.PrefsIntSet("ITEM_USE_DOUBLE_SOUL", m_DoubleSoul);
        DataEncry.PrefsIntSet("ITEM_USE_BOOST_AHEAD", m_BoostAhead);
    }

    /// <summary>
    /// Loads currencies, records and hero flags from prefs and pushes them to labels. The default
    /// hero's unlock key is written true before the flags are read, so a fresh or wiped profile
    /// still has one usable hero.
    /// </summary>
    public void InitRecordData()
    {
        TotalMoney = DataEncry.PrefsIntGet("TOTAL_MONEY", Common.ProfileZero);
        TotalGem = DataEncry.PrefsIntGet("TOTAL_GEM", Common.ProfileZero);
        ReviveCount = DataEncry.PrefsIntGet("REVIVE_COUNT", Common.ProfileZero);
        if (m_GemCoinEnough)
        {
            TotalMoney = 1000000;
            TotalGem = 1000000;
        }
        UpdateMoneyDisplay();
        m_SingleHighscore = DataEncry.PrefsIntGet("SINGLE_HIGHSCORE", Common.ProfileZero);
        m_SingleLongestRun = DataEncry.PrefsIntGet("SINGLE_LONGEST_RUN", Common.ProfileZero);
        m_SingleMostCoins = DataEncry.PrefsIntGet("SINGLE_MOST_COINS", Common.ProfileZero);
        m_SingleGhostKill = DataEncry.PrefsIntGet("SINGLE_GHOST_KILL", Common.ProfileZero);
        m_SingleMostJewels = DataEncry.PrefsIntGet("SINGLE_MOST_JEWELS", Common.ProfileZero);
        m_TotalGames = DataEncry.PrefsIntGet("TOTAL_GAMES", Common.ProfileZero);
        m_TotalDistance = DataEncry.PrefsIntGet("TOTAL_DISTANCE", Common.ProfileZero);
        m_TotalCoins = DataEncry.PrefsIntGet("TOTAL_COINS", Common.ProfileZero);
        m_TotalGhostKill = DataEncry.PrefsIntGet("TOTAL_GHOST_KILL", Common.ProfileZero);
        m_TotalJewels = DataEncry.PrefsIntGet("TOTAL_JEWELS", Common.ProfileZero);
        CurrentActiveRole = DataEncry.PrefsIntGet("ACTIVE_ROLE", DefaultUseHero);
        DataEncry.PrefsIntSet("ROLE" + (DefaultUseHero + 1).ToString(), Common.ProfileTrue);
        UnlockRoleFlagLst.Clear();
        for (int role = 1; role <= 6; role++)
        {
            if (DataEncry.PrefsIntGet("ROLE" + role, Common.ProfileFalse) == Common.ProfileTrue)
            {
                UnlockRoleFlagLst.Add(true);
            }
            else
            {
                UnlockRoleFlagLst.Add(false);
            }
        }
        m_SingleHighscoreText.Text = string.Empty + m_SingleHighscore;
        m_SingleMostCoinsText.Text = string.Empty + m_SingleMostCoins;
        m_SingleLongestRunText.Text = string.Empty + m_SingleLongestRun;
        m_SingleGhostKillText.Text = string.Empty + m_SingleGhostKill;
        m_SingleMostJewelsText.Text = string.Empty + m_SingleMostJewels;
        m_TotalGamesText.Text = string.Empty + m_TotalGames;
        m_TotalDistanceText.Text = string.Empty + m_TotalDistance;
        m_TotalCoinsText.Text = string.Empty + m_TotalCoins;
        m_TotalGhostKillText.Text = string.Empty + m_TotalGhostKill;
        m_TotalJewelsText.Text = string.Empty + m_TotalJewels;
        UpdateItemCanBuyNum();
    }

    /// <summary>
    /// Writes every record, both currencies, the revive count, six hero flags and the active hero
    /// to prefs; UnlockRoleFlagLst must hold at least six entries.
    /// </summary>
    public void SubmitRecordData()
    {
        DataEncry.PrefsIntSet("TOTAL_MONEY", TotalMoney);
        DataEncry.PrefsIntSet("REVIVE_COUNT", ReviveCount);
        DataEncry.PrefsIntSet("TOTAL_GEM", TotalGem);
        DataEncry.PrefsIntSet("SINGLE_HIGHSCORE", m_SingleHighscore);
        DataEncry.PrefsIntSet("SINGLE_LONGEST_RUN", m_SingleLongestRun);
        DataEncry.PrefsIntSet("SINGLE_MOST_COINS", m_SingleMostCoins);
        DataEncry.PrefsIntSet("SINGLE_GHOST_KILL", m_SingleGhostKill);
        DataEncry.PrefsIntSet("SINGLE_MOST_JEWELS", m_SingleMostJewels);
        DataEncry.PrefsIntSet("TOTAL_GAMES", m_TotalGames);
        DataEncry.PrefsIntSet("TOTAL_DISTANCE", m_TotalDistance);
        DataEncry.PrefsIntSet("TOTAL_COINS", m_TotalCoins);
        DataEncry.PrefsIntSet("TOTAL_GHOST_KILL", m_TotalGhostKill);
        DataEncry.PrefsIntSet("TOTAL_JEWELS", m_TotalJewels);
        for (int i = 0; i < 6; i++)
        {
            int unlockValue = UnlockRoleFlagLst[i] ? Common.ProfileTrue : Common.ProfileFalse;
            DataEncry.PrefsIntSet("ROLE" + (i + 1).ToString(), unlockValue);
        }
        DataEncry.PrefsIntSet("ACTIVE_ROLE", CurrentActiveRole);
    }

    /// <summary>
    /// m_PauseGame also stops Update's run timers and score redraw and lets the countdown run;
    /// SpeedManager pauses in step with it.
    /// </summary>
    public void PauseGame(bool bPause)
    {
        m_PauseGame = bPause;
        SpeedManager.m_pIns.Pause(m_PauseGame);
    }

    public void SetHurtingProgress(float inProgress)
    {
        m_DeathHurtingBar.Value = inProgress;
    }

    /// <summary>
    /// Switches panels. Entering InitPanel first resets the run, so leaving a run by any route
    /// restarts it. Banner and interstitial ads are then shown or closed according to bannerLst and
    /// interstitialLst.
    /// </summary>
    public void BringInPanel(string name)
    {
        UI_RotateGear.m_pIns.StartRotate();
        if (name.Equals("InitPanel"))
        {
            RestartGame();
            ChangeGearIcon("Back");
            refreshVideoAdView();
        }
        m_PanelManager.BringIn(name);
        if (bannerLst.Contains(name))
        {
            AdStrategy.Instance.ShowBannerAd();
        }
        else
        {
            AdStrategy.Instance.CloseBannerAd();
        }
        if (interstitialLst.Contains(name))
        {
            AdStrategy.Instance.ShowInterstitialAd();
        }
        else
        {
            AdStrategy.Instance.CloseInterstitialAd();
        }
    }

    public void UpdateHPDisplay(int hp)
    {
        for (int i = 0; i < m_Bloods.Length; i++)
        {
            // Shows the first hp blood icons. An hp of 0 or less hides all of them, and an hp
            // above the array length shows all.
            m_Bloods[i].GetComponent<Renderer>().enabled = i < hp;
        }
    }

    public void UpdateHPShopDisplay(int hp)
    {
    }

    public void UpdateAttackDisplay(int attack)
    {
    }

    public void UpdateSoulDisplay(int soul)
    {
    }

    /// <summary>
    /// Sets the fever bar; a ratio within Mathf.Epsilon of 1 counts as full, so float rounding just
    /// under 1.0 still shows the full tip and removes m_BtnDisable.
    /// </summary>
    public void UpdateFeverRatio(float ratio)
    {
        m_ProgressBar.Value = ratio;
        if (ratio >= 1f - Mathf.Epsilon)
        {
            m_SoulFullTip.GetComponent<Animation>().Play();
            m_SoulFullTipCircle.GetComponent<Renderer>().enabled = true;
            m_SoulFullTip.GetComponent<Renderer>().enabled = true;
            m_BtnDisable.SetActive(false);
        }
        else
        {
            m_SoulFullTip.GetComponent<Animation>().Stop();
            m_SoulFullTipCircle.GetComponent<Renderer>().enabled = false;
            m_SoulFullTip.GetComponent<Renderer>().enabled = false;
            m_BtnDisable.SetActive(true);
        }
    }

    /// <summary>
    /// Play button press: scales to 0.9 for 0.15 seconds as feedback, then starts the run 0.2
    /// seconds later unless AdStrategy.PlayGameRecord returns true, in which case this method
    /// starts nothing.
    /// </summary>
    private void _Invoke_BeforeStartGame()
    {
        m_PlayBtnTransform.localScale = new Vector3(0.9f, 0.9f, 0f);
        Invoke("RestorePlayBtnScale", 0.15f);
        if (!AdStrategy.Instance.PlayGameRecord())
        {
            Invoke("_invoke_StartGame", 0.2f);
        }
    }

    private void RestorePlayBtnScale()
    {
        m_PlayBtnTransform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Starts a run. With billing on, the tutorial off and m_GameNeedPurchase set, PlayCount counts
    /// started runs: at 0 the run starts and 1 is saved; at 1 or more with BoughtGame still 0 the
    /// purchase tip opens instead. The rest resets the scene, starts input and the door animation,
    /// shows MainPanel, applies pending buffs and calls TutorialManager.StartTutorial.
    /// </summary>
    public void _invoke_StartGame()
    {
        if (!TutorialManager.m_pIns.m_Enable && m_ActiveBilling && m_GameNeedPurchase)
        {
            int playCount = DataEncry.PrefsIntGet("PlayCount", 0);
            int boughtGame = DataEncry.PrefsIntGet("BoughtGame", 0);
            if (playCount >= 1 && boughtGame == 0)
            {
                ShowPurchaseGameTip();
                return;
            }
            DataEncry.PrefsIntSet("PlayCount", playCount + 1);
        }
        // The default -1 means a missing key never logs; the event fires only when the stored
        // value is 0, and 1 is then saved so it fires once.
        int uniquePlayUser = DataEncry.PrefsIntGet("UniquePlayUser", -1);
        if (uniquePlayUser == 0)
        {
            FlurryManager.m_pIns.LogEvent("UniquePlayUser");
            CallGAEvent("UniquePlayUser", null);
            DataEncry.PrefsIntSet("UniquePlayUser", Common.ProfileOne);
        }
        // RestartGame runs before the panel switch, so the run begins unpaused from a cleared
        // scene.
        RestartGame();
        TouchScreenInput.m_pIns.m_bStart = true;
        SceneStartObj.m_pIns.SetFirstRoadActive(true);
        CameraFocus.m_pIns.StartAnim_Begin();
        BringInPanel("MainPanel");
        SpeedManager.m_pIns.Reset(true);
        SceneStartObj.m_pIns.PlayAnimDoorBreak();
        EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_DOOR_BROKEN, DoorEffectRoot.position, DoorEffectRoot.rotation);
        MusicController.m_pIns.PlayMusicByIndex(2);
        SoundController.m_pIns.PlaySoundByName("Door_Broken");
        InitBuff();
        TutorialManager.m_pIns.StartTutorial();
    }

    public void _invoke_PlayVideoAd()
    {
        AdStrategy.Instance.PlayVideoAd();
        refreshVideoAdView();
    }

    /// <summary>
    /// Ten video-ad plays are allowed; the remainder is shown, and the button root is hidden once
    /// it reaches 0 or below. With PlayCnter at 7 the label reads 3.
    /// </summary>
    private void refreshVideoAdView()
    {
        int remainPlayCount = 10 - AdStrategy.Instance.PlayCnter;
        bgRoot.SetActive(remainPlayCount > 0);
        ExMethod.SetText(playCntTxt, remainPlayCount);
    }

    /// <summary>
    /// Replay path: same ad check as the play button, but without the press animation or delay.
    /// </summary>
    public void _invoke_ReplayGame()
    {
        if (!AdStrategy.Instance.PlayGameRecord())
        {
            _invoke_StartGame();
        }
    }

    /// <summary>
    /// Applies pending slot rewards at run start; skipped entirely in the tutorial, so the pending
    /// flags carry over. Dash is delayed 4 seconds through ProcDashTimer, the item prompt is armed
    /// only when at least one run item is owned, its timers restart from 0 and the item objects are
    /// hidden again.
    /// </summary>
    public void InitBuff()
    {
        if (TutorialManager.m_pIns.m_Enable)
            return;
        m_BuffDoubleCoins = m_SlotNeedDoubleCoins;
        m_BuffDoubleSoul = m_SlotNeedDoubleSoul;
        m_BuffDash = m_SlotNeedDash;
        m_SlotNeedDoubleCoins = false;
        m_SlotNeedDoubleSoul = false;
        m_SlotNeedDash = false;
        if (m_BuffDoubleCoins)
        {
            m_BuffDoubleCoinsObj.GetComponent<Animation>().Play("BuffStart");
        }
        if (m_BuffDoubleSoul)
        {
            m_BuffDoubleSoulObj.GetComponent<Animation>().Play("BuffStart");
        }
        if (m_BuffDash)
        {
            m_bNeedDashTimer = true;
            m_DashTriggerTimer = 4f;
        }
        if (m_DoubleCoins == 0 && m_DoubleSoul == 0 && m_BoostAhead == 0)
        {
            m_NeedProcUseItem = false;
        }
        else
        {
            m_NeedProcUseItem = true;
        }
        m_UseItemShowTimer = 0f;
        m_UseItemHideTimer = 0f;
        InitCanUseItem();
    }

    /// <summary>
    /// Ends every buff and stops and hides its icon; called from RestartGame.
    /// </summary>
    public void ClearAllBuff()
    {
        m_BuffDoubleCoins = false;
        m_BuffDoubleSoul = false;
        m_BuffDash = false;
        m_BuffDoubleCoinsObj.GetComponent<Animation>().Stop();
        m_BuffDoubleSoulObj.GetComponent<Animation>().Stop();
        m_BuffDashObj.GetComponent<Animation>().Stop();
        m_BuffDoubleCoinsObj.GetComponent<Renderer>().enabled = false;
        m_BuffDoubleSoulObj.GetComponent<Renderer>().enabled = false;
        m_BuffDashObj.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Fires the dash once: the flag is cleared after InvokeHeadBoost, so later frames do nothing
    /// until the timer is armed again.
    /// </summary>
    private void ProcDashTimer()
    {
        if (m_bNeedDashTimer)
        {
            m_DashTriggerTimer -= Time.deltaTime;
            if (m_DashTriggerTimer < 0f)
            {
                InvokeHeadBoost();
                m_bNeedDashTimer = false;
                m_DashTriggerTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Starts the slot-reward dash with a strength read from row 0 of SLOTMACHINE at the Item_Spin
    /// level minus one; an unsaved level defaults to 1, giving column 0, and level 3 gives column
    /// 2.
    /// </summary>
    public void InvokeHeadBoost()
    {
        m_BuffDashObj.GetComponent<Animation>().Play("BuffStart");
        int slotMachineLevel = DataEncry.PrefsIntGet(Common.ItemKey(Item_Type.Item_Spin), Common.ProfileOne);
        float boostValue = Common.SLOTMACHINE[0, slotMachineLevel - 1];
        SpeedManager.m_pIns.HeadBoost(boostValue);
    }

    public void HeadBoostNearEnd()
    {
        m_BuffDashObj.GetComponent<Animation>().Play("BuffEnd");
    }

    public void HeadBoostEnd()
    {
        m_BuffDashObj.GetComponent<Animation>().Stop();
        m_BuffDashObj.GetComponent<Renderer>().enabled = false;
    }

    public void _invoke_DeleteProfile()
    {
        ProfileManager.GetSingleton().DeleteProfile();
        RoleLogic.m_pIns.LogicInfoInit();
    }

    public void _invoke_Revive()
    {
        BringInPanel("MainPanel");
        Revive();
    }

    /// <summary>
    /// Empties the fever value and starts a dash lasting ItemDashTime for the saved Item_Dash
    /// level, 1 when unsaved.
    /// </summary>
    public void _invoke_Invincible()
    {
        RoleLogic.m_pIns.SetFeverValue(0);
        int dashLevel = DataEncry.PrefsIntGet(Common.ItemKey(Item_Type.Item_Dash), Common.ProfileOne);
        SpeedManager.m_pIns.StartDash(Common.ItemDashTime(dashLevel));
    }

    /// <summary>
    /// Recomputes the run figures on every unpaused frame with false, and once with true from
    /// RealDeath to bank the run. Double coins doubles the coin count for display, score and
    /// banking alike; jewels are never doubled.
    /// </summary>
    public void ComputeScore(bool SubmitToRecord)
    {
        int distance = (int)m_Distance;
        m_StatsDistanceText.Text = string.Empty + distance;
        m_FinishDistanceText.Text = string.Empty + distance;
        m_StatsGhostKill.Text = string.Empty + m_GhostKill;
        m_FinishGhostKill.Text = string.Empty + m_GhostKill;
        int score = 0;
        int coins = m_CoinNum;
        int jewels = m_JewelNum;
        if (m_BuffDoubleCoins)
        {
            coins = m_CoinNum * 2;
        }
        m_StatsJewelNumText.Text = string.Empty + jewels;
        m_FinishJewelNumText.Text = string.Empty + jewels;
        m_StatsCoinNumText.Text = string.Empty + coins;
        m_FinishCoinNumText.Text = string.Empty + coins;
        score = distance * SCORE_AFFECT_DIS + coins * SCORE_AFFECT_COINS + m_GhostKill * SCORE_AFFECT_GHOST;
        m_StatsTotalScore.Text = string.Empty + score;
        m_FinishTotalScore.Text = string.Empty + score;
        m_ScoreText.Text = string.Empty + score;
        // Plays the new-record cue once: only on MainPanel, only when a high score exists, and
        // only on the call where the score moves from at or below it to above it. With a record of
        // 1000, a previous 998 and a current 1003 it plays; the next call has m_lastScore 1003 and
        // does not.
        if ("MainPanel" == m_PanelManager.CurrentPanel.name && m_SingleHighscore > 0 && m_lastScore <= m_SingleHighscore && score > m_SingleHighscore)
        {
            SoundController.m_pIns.PlaySoundByName("Highscore");
            m_GameNewRecord.GetComponent<Animation>().Play();
        }
        m_lastScore = score;
        // Banking adds coins and jewels to the totals even in the tutorial; the records, lifetime
        // sums and FinishNewRecord marker are only touched outside it.
        if (SubmitToRecord)
        {
            TotalMoney += coins;
            TotalGem += jewels;
            UpdateMoneyDisplay();
            UpdateItemCanBuyNum();
            if (TutorialManager.m_pIns.m_Enable)
                return;
            m_FinishNewRecord.GetComponent<Renderer>().enabled = false;
            if (score > m_SingleHighscore)
            {
                m_SingleHighscore = score;
                m_SingleHighscoreText.Text = string.Empty + m_SingleHighscore;
                m_FinishNewRecord.GetComponent<Renderer>().enabled = true;
            }
            if (coins > m_SingleMostCoins)
            {
                m_SingleMostCoins = coins;
                m_SingleMostCoinsText.Text = string.Empty + m_SingleMostCoins;
            }
            if (jewels > m_SingleMostJewels)
            {
                m_SingleMostJewels = jewels;
                m_SingleMostJewelsText.Text = string.Empty + m_SingleMostJewels;
            }
            if (distance > m_SingleLongestRun)
            {
                m_SingleLongestRun = distance;
                m_SingleLongestRunText.Text = string.Empty + m_SingleLongestRun;
            }
            if (m_GhostKill > m_SingleGhostKill)
            {
                m_SingleGhostKill = m_GhostKill;
                m_SingleGhostKillText.Text = string.Empty + m_SingleGhostKill;
            }
            m_TotalGames++;
            m_TotalDistance += distance;
            m_TotalCoins += coins;
            m_TotalGhostKill += m_GhostKill;
            m_TotalJewels += jewels;
            m_TotalGamesText.Text = string.Empty + m_TotalGames;
            m_TotalDistanceText.Text = string.Empty + m_TotalDistance;
            m_TotalCoinsText.Text = string.Empty + m_TotalCoins;
            m_TotalGhostKillText.Text = string.Empty + m_TotalGhostKill;
            m_TotalJewelsText.Text = string.Empty + m_TotalJewels;
            SubmitRecordData();
        }
    }

    /// <summary>
    /// Tutorial death: revives without the finish flow and tells the tutorial the hero died.
    /// </summary>
    public void TutorialRevive()
    {
        Revive();
        TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.HERO_DIE);
    }

    /// <summary>
    /// Death handling. The tutorial revives after 0.7 seconds. Otherwise the death picture is
    /// chosen, the gear is locked and movement stops; with billing on, a bought game, or one that
    /// needs no purchase, gets the revive item tip and an unbought one ends at once, and without
    /// billing the gold resurrect tip opens after 0.8 seconds.
    /// </summary>
    public void EnterDeath(DEATH_TYPE inDeathType)
    {
        if (TutorialManager.m_pIns.m_Enable)
        {
            SpeedManager.m_pIns.SetEnable(false);
            Invoke("TutorialRevive", 0.7f);
        }
        else
        {
            UpdateDeathPic(inDeathType);
            m_CanTouchGearInGame = false;
            SpeedManager.m_pIns.SetEnable(false);
            if (m_ActiveBilling)
            {
                int boughtGame;
                if (m_GameNeedPurchase)
                {
                    boughtGame = DataEncry.PrefsIntGet("BoughtGame", 0);
                }
                else
                {
                    boughtGame = 1;
                }
                if (boughtGame == 1)
                {
                    StartCoroutine(ShowReviveItemTipCoroutinue());
                }
                else
                {
                    RealDeath();
                }
            }
            else
            {
                Invoke("ShowResurrectTip", 0.8f);
            }
        }
    }

    /// <summary>
    /// Hides the resurrect tip and hands the revive to a rewarded video through AdStrategy.
    /// </summary>
    private void _invoke_Resurrect_Yes_WithAd()
    {
        ResurrectHeroTip.SetActive(false);
        AdStrategy.Instance.ReviveVideoAd();
    }

    /// <summary>
    /// Shows exactly one picture and description pair for BURN, BLOCK or MONSTER; any other type
    /// leaves the previous pictures as they were.
    /// </summary>
    private void UpdateDeathPic(DEATH_TYPE inDeathType)
    {
        switch (inDeathType)
        {
            case DEATH_TYPE.BURN:
                m_DeathPicBurn.GetComponent<Renderer>().enabled = true;
                m_DeathPicBlock.GetComponent<Renderer>().enabled = false;
                m_DeathPicMonster.GetComponent<Renderer>().enabled = false;
                m_DeathPicBurnDes.GetComponent<Renderer>().enabled = true;
                m_DeathPicBlockDes.GetComponent<Renderer>().enabled = false;
                m_DeathPicMonsterDes.GetComponent<Renderer>().enabled = false;
                break;
            case DEATH_TYPE.BLOCK:
                m_DeathPicBurn.GetComponent<Renderer>().enabled = false;
                m_DeathPicBlock.GetComponent<Renderer>().enabled = true;
                m_DeathPicMonster.GetComponent<Renderer>().enabled = false;
                m_DeathPicBurnDes.GetComponent<Renderer>().enabled = false;
                m_DeathPicBlockDes.GetComponent<Renderer>().enabled = true;
                m_DeathPicMonsterDes.GetComponent<Renderer>().enabled = false;
                break;
            case DEATH_TYPE.MONSTER:
                m_DeathPicBurn.GetComponent<Renderer>().enabled = false;
                m_DeathPicBlock.GetComponent<Renderer>().enabled = false;
                m_DeathPicMonster.GetComponent<Renderer>().enabled = true;
                m_DeathPicBurnDes.GetComponent<Renderer>().enabled = false;
                m_DeathPicBlockDes.GetComponent<Renderer>().enabled = false;
                m_DeathPicMonsterDes.GetComponent<Renderer>().enabled = true;
                break;
        }
    }

    /// <summary>
    /// Gold price of the next revive: RESURRECT_PRICE_BASE × RESURRECT_PRICE_EX raised to the
    /// revives so far, truncated to int. With a base of 500 and a factor of 1.5, the first revive
    /// costs 500, the second 750 and the third 1125.
    /// </summary>
    private int GetResurrectPrice()
    {
        return (int)(Common.RESURRECT_PRICE_BASE * Mathf.Pow(Common.RESURRECT_PRICE_EX, m_CurrentResurrectTime));
    }

    /// <summary>
    /// Pauses and shows the revive prompt in its purchase form, whose Yes button goes to
    /// _invoke_Resurrect_Yes.
    /// </summary>
    public void ShowResurrectTip()
    {
        PauseGame(true);
        ShowReviveRightNowTip();
    }

    /// <summary>
    /// Shows ResurrectHeroTip with the current gold price; callback_CheckBillingSuccess calls it
    /// for type index 100.
    /// </summary>
    public void ShowResurrectTipReal()
    {
        ResurrectCostText.Text = string.Empty + GetResurrectPrice();
        ResurrectHeroTip.SetActive(true);
    }

    /// <summary>
    /// Final end of a run: banks the score through ComputeScore(true), then after 1 second opens
    /// the slot panel if spins remain, or the finish logic otherwise.
    /// </summary>
    public void RealDeath()
    {
        ComputeScore(true);
        MusicController.m_pIns.PlayMusicByIndex(4);
        if (UI_SlotMachine.m_pIns.GetSpinNum() > 0)
        {
            Invoke("CallbackOpenSlotPanel", 1f);
        }
        else
        {
            Invoke("CallbackOpenFinishPanel", 1f);
        }
    }

    /// <summary>
    /// Resets the slot machine before its first spin, which is scheduled 2.5 seconds after the
    /// panel opens.
    /// </summary>
    private void CallbackOpenSlotPanel()
    {
        BringInPanel("SlotPanel");
        UI_SlotMachine.m_pIns.Reset();
        UI_SlotMachine.m_pIns.Invoke("BeginSpin", 2.5f);
        MusicController.m_pIns.PlayMusicByIndex(5);
    }

    private void CallbackOpenFinishPanel()
    {
        JudgeFinishPanel();
    }

    public void BringIiFinishPanel()
    {
        BringInPanel("FinishPanel");
        ChangeGearIcon("Menu");
    }

    /// <summary>
    /// Opens the finish panel, then may cover it with a gift offer. PLAY_GAME_COUNT is read before
    /// it is incremented, so stored values 0 and 2 always offer the free gift. Otherwise, if the
    /// revive gift was not offered this run, one roll of 1 to 100 is checked against cumulative
    /// bands: with free 10, item 20 and big 5, rolls 1 to 9 give the free gift, 10 to 29 the item
    /// gift, 30 to 34 the big gift and 35 or more nothing.
    /// </summary>
    public void JudgeFinishPanel()
    {
        BringIiFinishPanel();
        int playGameCount = DataEncry.PrefsIntGet("PLAY_GAME_COUNT", 0);
        DataEncry.PrefsIntSet("PLAY_GAME_COUNT", playGameCount + 1);
        if (playGameCount == 0 || playGameCount == 2)
        {
            isGameFinish = true;
            _invoke_PurchaseFreeGift();
            return;
        }
        if (!reviveGiftTipShow)
        {
            int randomValue = Random.Range(1, 101);
            int freeGiftPro = GiftTipShowProMap[GIFT_TYPE.FREE_GIFT];
            int itemGiftPro = GiftTipShowProMap[GIFT_TYPE.ITEM_GIFT];
            int bigGiftPro = GiftTipShowProMap[GIFT_TYPE.BIG_GIFT];
            if (randomValue < freeGiftPro)
            {
                isGameFinish = true;
                _invoke_PurchaseFreeGift();
            }
            else if (randomValue < freeGiftPro + itemGiftPro)
            {
                isGameFinish = true;
                _invoke_PurchaseItemGift();
            }
            else if (randomValue < freeGiftPro + itemGiftPro + bigGiftPro)
            {
                isGameFinish = true;
                _invoke_PurchaseBigGift();
            }
        }
    }

    /// <summary>
    /// Debug entry to the slot panel with 30 spins; the spin begins 1.5 seconds later.
    /// </summary>
    public void DebugEnterSlotMachine()
    {
        BringInPanel("SlotPanel");
        UI_SlotMachine.m_pIns.SetSpinNum(30);
        UI_SlotMachine.m_pIns.Reset();
        UI_SlotMachine.m_pIns.Invoke("BeginSpin", 1.5f);
    }

    /// <summary>
    /// Brings the hero back and leaves the game paused with the 3-second countdown, which Update
    /// ends by unpausing. Speed above REVIVE_TEST_SPEED is lowered by REVIVE_REDUCE_SPEED, so play
    /// resumes slower.
    /// </summary>
    private void Revive()
    {
        SoundController.m_pIns.PlaySoundByName("Revive");
        RoleControl.m_pIns.Revive();
        SpeedManager.m_pIns.SetEnable(true);
        CameraFocus.m_pIns.Reset();
        AudioManager.m_pIns.SetPause(false);
        MusicController.m_pIns.PlayMusicByIndex(2);
        EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_REVIVE, RoleControl.m_pIns.transform.position, RoleControl.m_pIns.transform.rotation);
        PauseGame(true);
        ChangeGearIcon("Pause");
        CountDownStart();
        if (SpeedManager.m_pIns.speed > SpeedManager.REVIVE_TEST_SPEED)
        {
            SpeedManager.m_pIns.ChangeSpeed(-SpeedManager.REVIVE_REDUCE_SPEED);
        }
    }

    /// <summary>
    /// Hides every IAP tip and the resurrect tip and clears the billing marker.
    /// </summary>
    private void InitTips()
    {
        for (int i = 0; i < IAPTips.Length; i++)
        {
            IAPTips[i].SetActive(false);
        }
        showIAPTipIndex = -1;
        ResurrectHeroTip.SetActive(false);
    }

    /// <summary>
    /// Resets all per-run state and rebuilds the scene from the first road, leaving the game
    /// unpaused with the gear usable. The tutorial path swaps in the tutorial hero; otherwise hero
    /// stats reload. Pending slot rewards are not cleared, so they still reach the next InitBuff.
    /// It can run twice in a row, since the gear's pause and finish branches call it after
    /// BringInPanel("InitPanel") already has.
    /// </summary>
    private void RestartGame()
    {
        InitTips();
        reviveGiftTipShow = false;
        m_bNeedDashTimer = false;
        m_DashTriggerTimer = 0f;
        m_Distance = 0f;
        m_CoinNum = 0;
        m_JewelNum = 0;
        m_GhostKill = 0;
        m_CurrentResurrectTime = 0;
        PauseGame(false);
        CameraFocus.m_pIns.FixCamera();
        SceneBuilder.m_pIns.ClearAllRoads();
        if (TutorialManager.m_pIns.m_Enable)
        {
            TutorialManager.m_pIns.ResetAllTutorial();
            RoleLogic.m_pIns.ChangeTutorialHero();
        }
        else
        {
            RoleLogic.m_pIns.LogicInfoInit();
        }
        SceneBuilder.m_pIns.CreateFirstRoad();
        RoleControl.m_pIns.Reset();
        DeathLogic.m_pIns.LogicInfoInit();
        DeathControl.m_pIns.Reset();
        SpeedManager.m_pIns.Reset(false);
        TouchScreenInput.m_pIns.Reset();
        SceneStartObj.m_pIns.SetActive(true);
        SceneStartObj.m_pIns.SetFirstRoadActive(false);
        SceneStartObj.m_pIns.ResetAnimDoorBreak();
        CameraFocus.m_pIns.ResetToInit();
        AudioManager.m_pIns.SetPause(false);
        MusicController.m_pIns.PlayMusicByIndex(1);
        ChangeGearIcon("Pause");
        m_CountDown.gameObject.SetActive(false);
        m_CanTouchGearInGame = true;
        ClearAllBuff();
    }

    /// <summary>
    /// Redraws the run coin and jewel counters, doubling coins under the double-coins buff as
    /// ComputeScore does, and checks distance milestones.
    /// </summary>
    public void UpdateGameNumberDisplay()
    {
        if (m_BuffDoubleCoins)
        {
            m_CoinNumText.Text = string.Empty + m_CoinNum * 2;
        }
        else
        {
            m_CoinNumText.Text = string.Empty + m_CoinNum;
        }
        m_JewelNumText.Text = string.Empty + m_JewelNum;
        ProcDistanceTip((int)m_Distance);
    }

    /// <summary>
    /// Shows a tip for each milestone crossed since the previous call, so a jump from 240 to 520
    /// shows 250 and 500 in one call, and a previous distance already past the last milestone skips
    /// the scan. A milestone equal to the previous distance is not shown again.
    /// </summary>
    public void ProcDistanceTip(int inDis)
    {
        if (m_LastDistance <= m_DistanceTips[m_DistanceTips.Length - 1])
        {
            for (int i = 0; i < m_DistanceTips.Length; i++)
            {
                if (m_LastDistance > m_DistanceTips[i])
                    continue;
                if (inDis < m_DistanceTips[i])
                    break;
                if (m_LastDistance < m_DistanceTips[i] && inDis >= m_DistanceTips[i])
                {
                    ShowDistanceTips(m_DistanceTips[i]);
                }
            }
        }
        m_LastDistance = inDis;
    }

    /// <summary>
    /// Opens the IAP shop from the coin shortage tip with ShopPanel as BackPanel, so the gear
    /// returns to the shop.
    /// </summary>
    public void _invoke_NotEnoughCoins_Yes()
    {
        BackPanel = "ShopPanel";
        NotEnoughCoinsTip.SetActive(false);
        BringInPanel("IAPPanel");
        ChangeGearIcon("Back");
    }

    private void _invoke_SecretShop()
    {
        BringInPanel("IAPPanel");
        ChangeGearIcon("Menu");
    }

    public void _invoke_NotEnoughCoins_No()
    {
        NotEnoughCoinsTip.SetActive(false);
    }

    /// <summary>
    /// Opens the IAP shop without changing BackPanel, so the gear later returns according to the
    /// last value set.
    /// </summary>
    public void _invoke_NotEnoughJewels_Yes()
    {
        NotEnoughJewelsTip.SetActive(false);
        BringInPanel("IAPPanel");
        ChangeGearIcon("Back");
    }

    public void _invoke_NotEnoughJewels_No()
    {
        NotEnoughJewelsTip.SetActive(false);
        // The gem exchange shows the variant without a buy button, also with billing on.
        NotEnoughJewelsTipWithoutBuy.SetActive(false);
    }

    /// <summary>
    /// Redraws the shop, IAP and record labels and saves both totals again; the setters already
    /// save, so this mainly refreshes labels the setters do not touch, such as m_ShopJewel and
    /// m_IAPJewel.
    /// </summary>
    public void UpdateMoneyDisplay()
    {
        m_ShopMoney.Text = string.Empty + TotalMoney;
        m_IAPMoney.Text = string.Empty + TotalMoney;
        m_RecordMoney.Text = string.Empty + TotalMoney;
        m_ShopJewel.Text = string.Empty + TotalGem;
        m_IAPJewel.Text = string.Empty + TotalGem;
        m_RecordGem.Text = string.Empty + TotalGem;
        DataEncry.PrefsIntSet("TOTAL_GEM", TotalGem);
        DataEncry.PrefsIntSet("TOTAL_MONEY", TotalMoney);
    }

    /// <summary>
    /// Buys the next level of an item for a hero. Locked heroes get the unlock tip. Keys run five
    /// per hero, so hero 2 and item 4 read ITEM_KEY_NAME[9]; an index outside the table or an item
    /// that cannot be upgraded returns silently. The current level's price is paid in gems or gold,
    /// and a shortage of either shows the coin shortage tip. The new level is saved, then the item
    /// row and badge are refreshed and analytics logged.
    /// </summary>
    private void UpgradeItem(Item_Type item, RoleType type)
    {
        if (!UnlockRoleFlagLst[(int)type - 1])
        {
            NeedUnlockHeroTip.SetActive(true);
            return;
        }
        int itemIndex = ((int)type - 1) * 5 + (int)item;
        if (itemIndex < 0 || itemIndex >= Common.ITEM_KEY_NAME.Length)
            return;
        int level = DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[itemIndex], Common.ProfileZero);
        if (!Common.BItemCanUpgrade(item, level))
            return;
        PriceTypePair itemPrice = Common.GetItem(item, level);
        int price = itemPrice.CurrencyValue;
        CURRENCY_TYPE currency = itemPrice.CurrencyType;
        if (currency == CURRENCY_TYPE.GEM)
        {
            if (TotalGem < price)
            {
                NotEnoughCoinsTip.SetActive(true);
                return;
            }
            TotalGem -= price;
        }
        else
        {
            if (TotalMoney < price)
            {
                NotEnoughCoinsTip.SetActive(true);
                return;
            }
            TotalMoney -= price;
        }
        level++;
        DataEncry.PrefsIntSet(Common.ITEM_KEY_NAME[itemIndex], level);
        DisplayShopItem(item, type);
        UpdateItemCanBuyNum();
        string powerUpName = string.Empty;
        switch (item)
        {
            case Item_Type.Item_Dash:
                powerUpName = "Dash";
                break;
            case Item_Type.Item_Magnet:
                powerUpName = "Magnet";
                break;
            case Item_Type.Item_Multi:
                powerUpName = "MultiCoin";
                break;
            case Item_Type.Item_Spin:
                powerUpName = "SlotMachine";
                break;
            case Item_Type.Item_Treasure:
                powerUpName = "TreasureBox";
                break;
            default:
                powerUpName = "error";
                break;
        }
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("PowersUp", powerUpName);
        parameters.Add("Level", string.Empty + level);
        FlurryManager.m_pIns.LogEventWithParameters("ShopUpgradePowersUp", parameters);
        CallGAEvent("ShopUpgradePowersUp", parameters);
    }

    /// <summary>
    /// Draws one item row for the hero. At maximum level it shows the MAX marker and hides level
    /// and price; otherwise it shows the saved level and the price of the next upgrade.
    /// </summary>
    private void DisplayShopItem(Item_Type item, RoleType type)
    {
        int itemIndex = ((int)type - 1) * 5 + (int)item;
        if (itemIndex < 0 || itemIndex >= Common.ITEM_KEY_NAME.Length)
            return;
        int level = DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[itemIndex], Common.ProfileZero);
        PriceTypePair itemPrice = Common.GetItem(item, level);
        int price = itemPrice.CurrencyValue;
        CURRENCY_TYPE currency = itemPrice.CurrencyType;
        if (Common.BItemMaxLevel(item, level))
        {
            Renderer[] maxRenderers = m_ItemLevelMax[(int)item].gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < maxRenderers.Length; i++)
            {
                maxRenderers[i].enabled = true;
            }
            m_ItemPrice[(int)item].GetComponent<Renderer>().enabled = false;
            Renderer[] levelRenderers = m_ItemLevel[(int)item].gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < levelRenderers.Length; i++)
            {
                levelRenderers[i].enabled = false;
            }
            m_PowerupGemIcon[(int)item].SetActive(currency == CURRENCY_TYPE.GEM);
        }
        else
        {
            Renderer[] maxRenderers = m_ItemLevelMax[(int)item].gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < maxRenderers.Length; i++)
            {
                maxRenderers[i].enabled = false;
            }
            m_ItemPrice[(int)item].GetComponent<Renderer>().enabled = true;
            Renderer[] levelRenderers = m_ItemLevel[(int)item].gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < levelRenderers.Length; i++)
            {
                levelRenderers[i].enabled = true;
            }
            // After this increment the level label still shows the saved level, but the effect
            // number and name below are looked up for the next level; at maximum they use the
            // saved level itself.
            level++;
            ExMethod.SetText(m_ItemLevel[(int)item], level - 1);
            ExMethod.SetText(m_ItemPrice[(int)item], price);
            m_PowerupGemIcon[(int)item].SetActive(currency == CURRENCY_TYPE.GEM);
        }
        int effectNum = Common.GetItemEffectNum(item, level);
        if (Common.INT_MINUS_ONE != effectNum)
        {
            ExMethod.SetText(m_ItemEffectNum[(int)item], effectNum);
        }
        int nameIndex = Common.GetItemNameIndex(item, level);
        if (Common.INT_MINUS_ONE != nameIndex)
        {
            for (int i = 0; i < m_ItemName.Length; i++)
            {
                if (i == nameIndex)
                {
                    m_ItemName[i].GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    m_ItemName[i].GetComponent<Renderer>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Opens options; outside the tutorial the tutorial switch is shown as off 0.1 seconds later,
    /// using the same state pair InitSettingData sets for off.
    /// </summary>
    public void _invoke_Option()
    {
        if (!TutorialManager.m_pIns.m_Enable)
        {
            Invoke("CallSetState", 0.1f);
        }
        BringInPanel("OptionPanel");
        ChangeGearIcon("Menu");
    }

    private void CallSetState()
    {
        m_TutorialOn.SetState(1);
        m_TutorialOff.SetState(0);
    }

    public void _invoke_Record()
    {
        BringInPanel("RecordPanel");
        ChangeGearIcon("Menu");
    }

    /// <summary>
    /// Opens the shop on the hero in view. A RoleType of 0 means none chosen and is replaced by
    /// DEMON_HERO; ChangeRoleModel takes the zero-based index.
    /// </summary>
    public void _invoke_MainToShop()
    {
        if ((int)m_PreSeeRoleType == 0)
        {
            m_PreSeeRoleType = RoleType.DEMON_HERO;
        }
        ChangeRoleModel((int)m_PreSeeRoleType - 1);
        BackPanel = "InitPanel";
        BringInPanel("ShopPanel");
        ChangeGearIcon("Menu");
    }

    /// <summary>
    /// Next hero in PreNextRoleMap; a value not in the map, such as 0, falls back to MAN_HERO.
    /// m_LastSeeRoleType records the hero left, so SetChange can move its model back.
    /// </summary>
    public void ChangePresentShowRole_Right()
    {
        if (PreNextRoleMap.ContainsKey(m_PreSeeRoleType))
        {
            m_LastSeeRoleType = m_PreSeeRoleType;
            m_PreSeeRoleType = PreNextRoleMap[m_PreSeeRoleType];
            ChangeRoleModel((int)m_PreSeeRoleType - 1);
        }
        else
        {
            m_PreSeeRoleType = RoleType.MAN_HERO;
            ChangeRoleModel((int)m_PreSeeRoleType - 1);
        }
    }

    /// <summary>
    /// Previous hero, found by scanning for the pair whose value is the current hero; in the
    /// six-hero loop each hero has one predecessor, so MAN_HERO goes to ROBOT_HERO. A hero found
    /// nowhere falls back to MAN_HERO without updating m_LastSeeRoleType.
    /// </summary>
    public void ChangePresentShowRole_Left()
    {
        foreach (KeyValuePair<RoleType, RoleType> pair in PreNextRoleMap)
        {
            if (pair.Value.Equals(m_PreSeeRoleType))
            {
                m_LastSeeRoleType = m_PreSeeRoleType;
                m_PreSeeRoleType = pair.Key;
                ChangeRoleModel((int)m_PreSeeRoleType - 1);
                return;
            }
        }
        m_PreSeeRoleType = RoleType.MAN_HERO;
        ChangeRoleModel((int)m_PreSeeRoleType - 1);
    }

    /// <summary>
    /// Switches to the shop's 3D hero view: model camera clip planes, the hero's unlock price and
    /// gem icon, the gear and coin shortage tip moved to their model-view positions, then the model
    /// swap in SetChange. ResetModelRolePosition and ResetCamera undo these settings.
    /// </summary>
    public void ChangeRoleModel(int roleIndex)
    {
        ChangeCamera();
        ExMethod.SetText(m_BtnHeroMoneyText, Common.HERO_UNLOCK_PRICE[roleIndex].CurrencyValue.ToString());
        if (Common.HERO_UNLOCK_PRICE[roleIndex].CurrencyType == CURRENCY_TYPE.GEM)
        {
            m_HeroesGemIcon.SetActive(true);
        }
        else
        {
            m_HeroesGemIcon.SetActive(false);
        }
        m_Gear.transform.localPosition = new Vector3(0f, 4.104797f, 7f);
        NotEnoughCoinsTip.transform.position = new Vector3(0f, 998f, -47f);
        StartCoroutine(SetChange(roleIndex));
    }

    /// <summary>
    /// On the first show after entering the shop it waits 0.3 seconds before hiding MainIterface.
    /// It then leaves only the chosen model, talk bubble and name active, returns the previously
    /// viewed model to the origin, places the current one at its hero-specific offset and refreshes
    /// the hero buttons.
    /// </summary>
    private IEnumerator SetChange(int roleIndex)
    {
        if (m_NeedWait)
        {
            yield return new WaitForSeconds(0.3f);
            MainIterface.SetActive(false);
            m_NeedWait = false;
        }
        for (int i = 0; i < roleTalk.Length; i++)
        {
            roleModel[i].SetActive(false);
            roleTalk[i].SetActive(false);
            m_HeroesName[i].SetActive(false);
        }
        roleModel[roleIndex].SetActive(true);
        roleTalk[roleIndex].SetActive(true);
        m_HeroesName[roleIndex].SetActive(true);
        if ((int)m_LastSeeRoleType != 0)
        {
            roleModel[(int)m_LastSeeRoleType - 1].transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        if ((int)m_PreSeeRoleType != 0)
        {
            if (m_PreSeeRoleType == RoleType.ROBOT_HERO)
            {
                roleModel[roleIndex].transform.localPosition = new Vector3(-9.1f, 2.7f, -5.3f);
            }
            else if (m_PreSeeRoleType == RoleType.GIRL_DANCER)
            {
                roleModel[roleIndex].transform.localPosition = new Vector3(-9.1f, 2.8f, -4.1f);
            }
            else
            {
                roleModel[roleIndex].transform.localPosition = new Vector3(-8.9f, 2.8f, -4.1f);
            }
        }
        SetCurRoleInfo((RoleType)(roleIndex + 1));
    }

    /// <summary>
    /// Leaves the hero view: hides the viewed model, moves the gear and tip back, shows
    /// MainIterface and restores the camera planes.
    /// </summary>
    public void ResetModelRolePosition()
    {
        if ((int)m_PreSeeRoleType > 0)
        {
            roleModel[(int)m_PreSeeRoleType - 1].SetActive(false);
        }
        m_Gear.transform.localPosition = new Vector3(0f, 4.104797f, 5f);
        NotEnoughCoinsTip.transform.position = new Vector3(0f, 998f, -28f);
        MainIterface.SetActive(true);
        ResetCamera();
    }

    public void ResetCamera()
    {
        MainCamera.near = 0.3f;
        MainCamera.far = 40f;
        UICamera.near = 0.3f;
        UICamera.far = 1000f;
    }

    public void ChangeCamera()
    {
        MainCamera.near = -1.2f;
        MainCamera.far = 90f;
        UICamera.near = -17f;
        UICamera.far = 1000f;
    }

    /// <summary>
    /// Powerup panel for the hero in view: each item from ITEM_START to ITEM_END is drawn before
    /// the panel opens.
    /// </summary>
    public void _invoke_ShopToPowerup()
    {
        ResetModelRolePosition();
        for (int i = Common.ITEM_START; i <= Common.ITEM_END; i++)
        {
            Item_Type item = (Item_Type)i;
            DisplayShopItem(item, m_PreSeeRoleType);
        }
        BringInPanel("PowerupPanel");
        ChangeGearIcon("Back");
    }

    /// <summary>
    /// Upgrade panel for the hero in view; RoleSkill values 1 to 3 cover the three skills.
    /// </summary>
    public void _invoke_ShopToAttribute()
    {
        ResetModelRolePosition();
        for (int i = 1; i <= 3; i++)
        {
            DisplaySkillItem(m_PreSeeRoleType, (RoleSkill)i);
        }
        BringInPanel("UpgradePanel");
        ChangeGearIcon("Back");
    }

    /// <summary>
    /// Opens the shop on its hero list scrolled to m_FloatPos, without switching to the model view.
    /// </summary>
    public void _invoke_MainToShop_Role()
    {
        BackPanel = "InitPanel";
        BringInPanel("ShopPanel");
        ChangeGearIcon("Menu");
        m_UIScrollList.ScrollListTo(m_FloatPos);
    }

    /// <summary>
    /// Returns from pause to the run through the countdown; the game stays paused until Update ends
    /// it.
    /// </summary>
    public void _invoke_Resume()
    {
        BackPanel = "PausePanel";
        BringInPanel("MainPanel");
        ChangeGearIcon("Pause");
        CountDownStart();
    }

    /// <summary>
    /// Starts 3 seconds with 3 already shown, since Update only changes the text once the timer
    /// falls below 3.
    /// </summary>
    public void CountDownStart()
    {
        m_CountDownTimer = 3f;
        m_NeedCountDown = true;
        m_CountDown.gameObject.SetActive(true);
        m_CountDown.Text = "3";
    }

    /// <summary>
    /// Ends the countdown: unpauses, resumes the hero animation and allows the gear again.
    /// </summary>
    public void CountDownEnd()
    {
        m_CountDownTimer = 0f;
        m_NeedCountDown = false;
        m_CountDown.gameObject.SetActive(false);
        m_CountDown.Text = string.Empty;
        PauseGame(false);
        RoleControl.m_pIns.ContinueAnim();
        m_CanTouchGearInGame = true;
    }

    /// <summary>
    /// Gear and back-key handler, chosen by the current panel's name, and ignored while a billing
    /// flow is open. In a run it pauses without the countdown; from pause or finish it restarts and
    /// returns to InitPanel; from the shop, IAP, options, credits, help and record panels it steps
    /// back; on InitPanel it asks to quit.
    /// </summary>
    public void _invoke_Gear()
    {
        if (showIAPTipIndex >= 0)
            return;
        string currentPanel = m_PanelManager.CurrentPanel.name;
        if ("MainPanel" == currentPanel)
        {
            if (!m_CanTouchGearInGame)
                return;
            BackPanel = "MainPanel";
            BringInPanel("PausePanel");
            RoleControl.m_pIns.PauseAnim();
            PauseGame(true);
            m_NeedCountDown = false;
            ChangeGearIcon("Menu");
        }
        else if ("PausePanel" == currentPanel)
        {
            BackPanel = "PausePanel";
            BringInPanel("InitPanel");
            RestartGame();
            ChangeGearIcon("Back");
        }
        else if ("FinishPanel" == currentPanel)
        {
            BackPanel = "FinishPanel";
            BringInPanel("InitPanel");
            RestartGame();
            ChangeGearIcon("Back");
        }
        else if ("ShopPanel" == currentPanel)
        {
            // The shop returns to BackPanel; the gear shows Menu when going back to FinishPanel
            // and Back otherwise, and m_NeedWait is set so the next hero view waits again.
            if (BackPanel == null)
                return;
            ResetModelRolePosition();
            m_NeedWait = true;
            if ("FinishPanel" == BackPanel)
            {
                ChangeGearIcon("Menu");
                BringInPanel(BackPanel);
            }
            else
            {
                ChangeGearIcon("Back");
                BringInPanel(BackPanel);
            }
        }
        else if ("InitPanel" == currentPanel)
        {
            // On the CM channel the billing SDK shows its own exit dialog; otherwise the quit tip
            // opens only when AdStrategy.ExitGame returns "0".
            if (SMSIAPManager.m_pIns.payChannel == PAY_CHANNEL.CM)
            {
                CmBillingAndroid.Instance.ExitWithUI();
            }
            else if (AdStrategy.Instance.ExitGame().Equals("0"))
            {
                QuitGameTip.SetActive(true);
            }
        }
        else if ("OptionPanel" == currentPanel)
        {
            // Sensitivity is saved only here, on leaving options by the gear.
            SaveSensitivity();
            BackPanel = "OptionPanel";
            BringInPanel("InitPanel");
            ChangeGearIcon("Back");
        }
        else if ("RecordPanel" == currentPanel)
        {
            BackPanel = "RecordPanel";
            BringInPanel("InitPanel");
            ChangeGearIcon("Back");
        }
        else if ("IAPPanel" == currentPanel)
        {
            // From the IAP shop opened out of ShopPanel the gear returns to the shop and resets
            // BackPanel to InitPanel, so the next gear press from the shop goes to the main menu.
            if (BackPanel != null && BackPanel.Equals("ShopPanel"))
            {
                BringInPanel("ShopPanel");
                BackPanel = "InitPanel";
                ChangeGearIcon("Menu");
            }
            else
            {
                ChangeGearIcon("Back");
                BringInPanel("InitPanel");
            }
        }
        else if ("CreditPanel" == currentPanel)
        {
            BackPanel = "CreditPanel";
            BringInPanel("OptionPanel");
            ChangeGearIcon("Menu");
        }
        else if ("HelpPanel" == currentPanel)
        {
            BackPanel = "HelpPanel";
            ChangeGearIcon("Back");
            BringInPanel("InitPanel");
        }
        else if ("PowerupPanel" == currentPanel || "UpgradePanel" == currentPanel)
        {
            BringInPanel("ShopPanel");
            ChangeGearIcon("Menu");
            m_NeedWait = true;
            ChangeRoleModel((int)m_PreSeeRoleType - 1);
        }
    }

    /// <summary>
    /// Shows one gear icon; any name other than Pause or Menu, including Back, shows the back icon.
    /// </summary>
    private void ChangeGearIcon(string inName)
    {
        if (inName == "Pause")
        {
            m_GearBack.SetActive(false);
            m_GearMenu.SetActive(false);
            m_GearPause.SetActive(true);
        }
        else if (inName == "Menu")
        {
            m_GearBack.SetActive(false);
            m_GearMenu.SetActive(true);
            m_GearPause.SetActive(false);
        }
        else
        {
            m_GearBack.SetActive(true);
            m_GearMenu.SetActive(false);
            m_GearPause.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves the current run for the shop: resets the run, then opens the hero view with InitPanel
    /// as the gear's target.
    /// </summary>
    public void _invoke_GameToShop()
    {
        RestartGame();
        ChangeRoleModel((int)m_PreSeeRoleType - 1);
        BackPanel = "InitPanel";
        BringInPanel("ShopPanel");
        ChangeGearIcon("Back");
    }

    /// <summary>
    /// Buys the next level of a hero skill. The level defaults to 1 when unsaved and stops at
    /// SKILL_MAX; the price is SKILL_PRICE[hero − 1, level − 1], so hero 2 at level 1 pays
    /// SKILL_PRICE[1, 0]. A shortage of either currency shows the coin shortage tip. After the new
    /// level is saved, the skill row is redrawn and RoleLogic reloads so the new stats apply.
    /// </summary>
    public void UpgradeSkill(RoleType role, RoleSkill skill)
    {
        string heroName = HeroNameLst[(int)role - 1];
        if (!UnlockRoleFlagLst[(int)role - 1])
        {
            NeedUnlockHeroTip.SetActive(true);
            return;
        }
        int roleNum = (int)role;
        int skillIndex = (int)skill - 1;
        string skillKey = "ROLE" + roleNum + Common.SkillName[skillIndex];
        int level = DataEncry.PrefsIntGet(skillKey, Common.ProfileOne);
        if (level >= Common.SKILL_MAX)
            return;
        int price = Common.SKILL_PRICE[roleNum - 1, level - 1].CurrencyValue;
        CURRENCY_TYPE currency = Common.SKILL_PRICE[roleNum - 1, level - 1].CurrencyType;
        if (currency == CURRENCY_TYPE.GEM)
        {
            if (TotalGem < price)
            {
                NotEnoughCoinsTip.SetActive(true);
                return;
            }
            TotalGem -= price;
        }
        else
        {
            if (TotalMoney < price)
            {
                NotEnoughCoinsTip.SetActive(true);
                return;
            }
            TotalMoney -= price;
        }
        level++;
        DataEncry.PrefsIntSet(skillKey, level);
        DisplaySkillItem(role, skill);
        RoleLogic.m_pIns.LogicInfoInit();
        UpdateItemCanBuyNum();
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("Hero", heroName);
        parameters.Add("Skill", Common.SkillName[skillIndex]);
        parameters.Add("Level", string.Empty + level);
        FlurryManager.m_pIns.LogEventWithParameters("ShopUpgradeHero", parameters);
        CallGAEvent("ShopUpgradeHero", parameters);
    }

    /// <summary>
    /// Draws a skill row. Level pips start at index skillIndex × 3 in m_RoleLevel, so skill 2 at
    /// level 2 lights entries 3 and 4 and hides the rest up to SKILL_MAX. Below SKILL_MAX the
    /// upgrade price shows; at maximum the price is blank and the MAX marker shows. The gem icon is
    /// set last by the price entry's currency, so it overrides the maximum branch.
    /// </summary>
    public void DisplaySkillItem(RoleType role, RoleSkill skill)
    {
        int roleNum = (int)role;
        int skillIndex = (int)skill - 1;
        string skillKey = "ROLE" + roleNum + Common.SkillName[skillIndex];
        int level = DataEncry.PrefsIntGet(skillKey, Common.ProfileOne);
        int price = Common.SKILL_PRICE[roleNum - 1, level - 1].CurrencyValue;
        CURRENCY_TYPE currency = Common.SKILL_PRICE[roleNum - 1, level - 1].CurrencyType;
        for (int i = 0; i < Common.SKILL_MAX; i++)
        {
            if (i < level)
            {
                m_RoleLevel[skillIndex * 3 + i].GetComponent<Renderer>().enabled = true;
            }
            else
            {
                m_RoleLevel[skillIndex * 3 + i].GetComponent<Renderer>().enabled = false;
            }
        }
        if (level < Common.SKILL_MAX)
        {
            ExMethod.SetText(m_RolePrice[skillIndex], price);
            m_SkillMax[skillIndex].GetComponent<Renderer>().enabled = false;
        }
        else
        {
            ExMethod.SetText(m_RolePrice[skillIndex], string.Empty);
            m_SkillMax[skillIndex].GetComponent<Renderer>().enabled = true;
            m_UpgradeGemIcon[skillIndex].SetActive(true);
        }
        if (currency == CURRENCY_TYPE.GEM)
        {
            m_UpgradeGemIcon[skillIndex].SetActive(true);
        }
        else
        {
            m_UpgradeGemIcon[skillIndex].SetActive(false);
        }
    }

    /// <summary>
    /// Shop buttons bound by method name; each upgrades one item type for the hero in view.
    /// </summary>
    private void _invoke_item_upgrade1()
    {
        UpgradeItem(Item_Type.Item_Magnet, m_PreSeeRoleType);
    }

    private void _invoke_item_upgrade2()
    {
        UpgradeItem(Item_Type.Item_Dash, m_PreSeeRoleType);
    }

    private void _invoke_item_upgrade3()
    {
        UpgradeItem(Item_Type.Item_Treasure, m_PreSeeRoleType);
    }

    private void _invoke_item_upgrade4()
    {
        UpgradeItem(Item_Type.Item_Multi, m_PreSeeRoleType);
    }

    private void _invoke_item_upgrade5()
    {
        UpgradeItem(Item_Type.Item_Spin, m_PreSeeRoleType);
    }

    /// <summary>
    /// Skill buttons bound by method name; UpgradeSkillCommon ignores them while no hero is in
    /// view.
    /// </summary>
    private void _invoke_role_skill1()
    {
        UpgradeSkillCommon(RoleSkill.ROLE_LIFE);
    }

    private void _invoke_role_skill2()
    {
        UpgradeSkillCommon(RoleSkill.ROLE_POWER);
    }

    private void _invoke_role_skill3()
    {
        UpgradeSkillCommon(RoleSkill.ROLE_SOUL);
    }

    private void UpgradeSkillCommon(RoleSkill rs)
    {
        if ((int)m_PreSeeRoleType != 0)
        {
            UpgradeSkill(m_PreSeeRoleType, rs);
        }
    }

    /// <summary>
    /// Unlocks a hero by zero-based index. An already unlocked hero only logs a warning. The price
    /// is taken in its currency, a shortage of either showing the coin shortage tip; the hero is
    /// then flagged, equipped and logged, and the whole record is saved.
    /// </summary>
    public void UnlockRole(int index)
    {
        if (UnlockRoleFlagLst[index])
        {
            Debug.LogWarning("UnlockRole error: Already Unlock, index:" + index);
            return;
        }
        int price = Common.HERO_UNLOCK_PRICE[index].CurrencyValue;
        CURRENCY_TYPE currency = Common.HERO_UNLOCK_PRICE[index].CurrencyType;
        if (currency == CURRENCY_TYPE.GEM)
        {
            if (TotalGem < price)
            {
                NotEnoughCoinsTip.SetActive(true);
                return;
            }
            TotalGem -= price;
        }
        else
        {
            if (TotalMoney < price)
            {
                NotEnoughCoinsTip.SetActive(true);
                return;
            }
            TotalMoney -= price;
        }
        if (index < roleTalk.Length)
        {
            UnlockRoleFlagLst[index] = true;
            string heroName = HeroNameLst[index];
            ShowHeroBtn(HERO_BTN_STATE.EQUIP);
            SoundController.m_pIns.PlaySoundByName("UnlockHero");
            ActiveRole(index);
            UpdateItemCanBuyNum();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("Hero", heroName);
            FlurryManager.m_pIns.LogEventWithParameters("ShopUnlockHero", parameters);
            CallGAEvent("ShopUnlockHero", parameters);
        }
        SubmitRecordData();
    }

    /// <summary>
    /// Hides all four hero buttons, then shows the set for the state. EQUIP and ACTIVE also hide
    /// the gem icon; UNLOCK leaves the icon as ChangeRoleModel set it.
    /// </summary>
    private void ShowHeroBtn(HERO_BTN_STATE btnState)
    {
        m_BtnHeroUnlock.SetActive(false);
        m_BtnHeroActive.SetActive(false);
        m_BtnHeroEquip.SetActive(false);
        m_BtnHeroMoney.SetActive(false);
        switch (btnState)
        {
            case HERO_BTN_STATE.UNLOCK:
                m_BtnHeroMoney.SetActive(true);
                m_BtnHeroUnlock.SetActive(true);
                break;
            case HERO_BTN_STATE.EQUIP:
                m_BtnHeroEquip.SetActive(true);
                m_HeroesGemIcon.SetActive(false);
                break;
            case HERO_BTN_STATE.ACTIVE:
                m_BtnHeroActive.SetActive(true);
                m_HeroesGemIcon.SetActive(false);
                break;
            default:
                m_BtnHeroUnlock.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Equips a hero: saves ACTIVE_ROLE, switches RoleLogic to the one-based RoleType and logs the
    /// change. An index not below roleTalk.Length changes nothing.
    /// </summary>
    public void ActiveRole(int index)
    {
        for (int i = 0; i < roleTalk.Length; i++)
        {
            if (i == index)
            {
                ShowHeroBtn(HERO_BTN_STATE.EQUIP);
                CurrentActiveRole = i;
                DataEncry.PrefsIntSet("ACTIVE_ROLE", CurrentActiveRole);
                string heroName = string.Empty;
                RoleLogic.m_pIns.ChangeHero((RoleType)(index + 1));
                heroName = HeroNameLst[index];
                RoleLogic.m_pIns.m_PreRoleType = (RoleType)(index + 1);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("Hero", heroName);
                FlurryManager.m_pIns.LogEventWithParameters("UserEquipHero", parameters);
                CallGAEvent("UserEquipHero", parameters);
            }
        }
    }

    public bool IsUnlockRole(int index)
    {
        return UnlockRoleFlagLst[index];
    }

    /// <summary>
    /// Chooses the hero button set for the viewed hero: locked shows UNLOCK, the equipped one shows
    /// EQUIP, any other unlocked hero shows ACTIVE.
    /// </summary>
    private void SetCurRoleInfo(RoleType roleType)
    {
        if (UnlockRoleFlagLst[(int)roleType - 1])
        {
            if ((int)roleType == CurrentActiveRole + 1)
            {
                ShowHeroBtn(HERO_BTN_STATE.EQUIP);
            }
            else
            {
                ShowHeroBtn(HERO_BTN_STATE.ACTIVE);
            }
        }
        else
        {
            ShowHeroBtn(HERO_BTN_STATE.UNLOCK);
        }
    }

    public void _invoke_role_unlock()
    {
        if ((int)m_PreSeeRoleType != 0)
        {
            UnlockRole((int)m_PreSeeRoleType - 1);
        }
    }

    public void _invoke_role_active()
    {
        if ((int)m_PreSeeRoleType != 0)
        {
            ActiveRole((int)m_PreSeeRoleType - 1);
        }
    }

    /// <summary>
    /// Distance milestone popup with its sound; ProcDistanceTip calls it once per milestone
    /// crossed.
    /// </summary>
    public void ShowDistanceTips(int inMeter)
    {
        m_TipDistance.Text = string.Empty + inMeter;
        m_ShowTips.GetComponent<Animation>().Play();
        SoundController.m_pIns.PlaySoundByName("ShowDistanceTip");
    }

    public void InitDistanceTips()
    {
        m_TipDistance.Text = string.Empty;
        m_ShowTips.GetComponent<Animation>().Stop();
    }

    /// <summary>
    /// Shows one IAP tip panel unless a billing flow is marked open; success handlers call Reset
    /// first so their result tip can appear.
    /// </summary>
    private void _invoke_ShowIAPPurchaseTips(int index)
    {
        if (showIAPTipIndex >= 0)
            return;
        IAPTips[index].SetActive(true);
    }

    public void SetMoneyAndItemNum(int money, int itemNum)
    {
        MoneyTxt.Text = money.ToString();
        ItemNumTxt.Text = itemNum.ToString();
    }

    /// <summary>
    /// Calls a method by name through Invoke with no delay, which lets the caller build the name
    /// from a level number.
    /// </summary>
    private void CallFunc(string funcName)
    {
        Invoke(funcName, 0f);
    }

    /// <summary>
    /// Gem (1) or gold (2) pack purchase started without a confirm step: every gift panel is
    /// hidden, the pack's price and amount are shown, and the matching _Yes method is scheduled by
    /// name, which calls IAP_Purchase. For (2, 2) the tip shows 6 and 18500 and IAP_Purchase(1, 2)
    /// follows. Other type values only hide the gift panels.
    /// </summary>
    public void SetNormalPurchaseTipDirectly(int typeGemGold, int index)
    {
        PointZeroOneGift.SetActive(false);
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);
        PurchaseGemGold.SetActive(true);
        KeyValuePair<int, int> moneyNum;
        if (typeGemGold == 1)
        {
            CoinIcon.SetActive(false);
            GemIcon.SetActive(true);
            moneyNum = gemMoneyNumPair[index - 1];
            SetMoneyAndItemNum(moneyNum.Key, moneyNum.Value);
            CallFunc("_invoke_BuyIAPJewels_Lv" + index.ToString() + "_Yes");
        }
        else if (typeGemGold == 2)
        {
            CoinIcon.SetActive(true);
            GemIcon.SetActive(false);
            moneyNum = goldMoneyNumPair[index - 1];
            SetMoneyAndItemNum(moneyNum.Key, moneyNum.Value);
            CallFunc("_invoke_BuyIAPCoins_Lv" + index.ToString() + "_Yes");
        }
    }

    /// <summary>
    /// Clears the billing marker and hides the check-billing tip; every purchase result handler
    /// calls it.
    /// </summary>
    private void Reset()
    {
        showIAPTipIndex = -1;
        TipsForCheckBilling.SetActive(false);
    }

    /// <summary>
    /// Billing success for a revive: shows result tip 3 and hides the resurrect tip; this method
    /// itself does not revive.
    /// </summary>
    private void ReviveSuccess(params string[] strs)
    {
        Reset();
        _invoke_ShowIAPPurchaseTips(3);
        ResurrectHeroTip.SetActive(false);
    }

    private void ReviveFailed(params string[] strs)
    {
        Reset();
    }

    private void ShowPurchaseReviveTip()
    {
        ResurrectHeroTip.SetActive(true);
    }

    /// <summary>
    /// Starts the billing flow for PURCHASE_REVIVE with the revive result handlers.
    /// </summary>
    public void _invoke_BuyIAPRevive()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_REVIVE, new EventResult(ReviveSuccess), new EventResult(ReviveFailed));
    }

    public void _invoke_Resurrect_Yes()
    {
        // With billing and no gold revives, the revive is bought through billing. Otherwise the
        // current gold price is deducted, or refused with the shortfall tip.
        if (m_ActiveBilling && !m_ReliveWithGold)
        {
            IAP_Purchase(3, -1);
        }
        else
        {
            if (TotalMoney < GetResurrectPrice())
            {
                NotEnoughCoinsTip.SetActive(true);
                return;
            }
            // The price is taken before the counter rises, so this revive pays the current price
            // and the next one the higher price.
            TotalMoney -= GetResurrectPrice();
            UpdateMoneyDisplay();
            m_CurrentResurrectTime++;
            ResurrectHeroTip.SetActive(false);
            Revive();
            UpdateItemCanBuyNum();
            showIAPTipIndex = -1;
        }
    }

    /// <summary>
    /// Declined revive: ends the run through RealDeath, then unpauses; the result panels arrive 1
    /// second later.
    /// </summary>
    public void _invoke_Resurrect_No()
    {
        CancelRevive = true;
        showIAPTipIndex = -1;
        ResurrectHeroTip.SetActive(false);
        RealDeath();
        PauseGame(false);
    }

    /// <summary>
    /// Marks the game bought, which lifts the run limit in _invoke_StartGame and lets EnterDeath
    /// offer revives, and grants 2000 gold.
    /// </summary>
    private void GamePurchaseSuccess(params string[] strs)
    {
        Reset();
        _invoke_ShowIAPPurchaseTips(1);
        DataEncry.PrefsIntSet("BoughtGame", 1);
        TotalMoney += 2000;
        UpdateMoneyDisplay();
    }

    private void GamePurchaseFailed(params string[] strs)
    {
        Reset();
    }

    private void ShowPurchaseGameTip()
    {
        _invoke_ShowIAPPurchaseTips(0);
    }

    private void _invoke_BuyGame_Yes()
    {
        IAP_Purchase(0, -1);
    }

    private void _invoke_BuyGame_No()
    {
        _invoke_CloseIAPPurchaseTips();
    }

    public void _invoke_BuyIAPGame()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GAME, new EventResult(GamePurchaseSuccess), new EventResult(GamePurchaseFailed));
    }

    private void _invoke_BuyIAP_Cancel()
    {
        _invoke_CloseIAPPurchaseTips();
    }

    private void GemPurchaseFailed(params string[] strs)
    {
        Reset();
    }

    private void _invoke_BuyIAPJewels_No()
    {
        _invoke_CloseIAPPurchaseTips();
    }

    /// <summary>
    /// Grants the gem pack for level 1 to 3 from gemMoneyNumPair, so level 3 adds 15000, and shows
    /// result tip 4.
    /// </summary>
    private void GemPurchaseSuccess(int index)
    {
        Reset();
        _invoke_ShowIAPPurchaseTips(4);
        TotalGem += gemMoneyNumPair[index - 1].Value;
        UpdateMoneyDisplay();
    }

    private void GemPurchaseSuccess_Lv1(params string[] strs)
    {
        GemPurchaseSuccess(1);
    }

    /// <summary>
    /// Gem pack level 1 flow: this shows the pack and schedules _invoke_BuyIAPJewels_Lv1_Yes, which
    /// calls IAP_Purchase(2, 1); with billing that schedules _invoke_BuyIAPJewels_Lv1, which
    /// registers PURCHASE_GEM_LV1 with GemPurchaseSuccess_Lv1 as the success handler. Levels 2 and
    /// 3 follow the same chain.
    /// </summary>
    private void _invoke_ShowPurchaseGemTip_Lv1()
    {
        SetNormalPurchaseTipDirectly(1, 1);
    }

    private void _invoke_BuyIAPJewels_Lv1()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GEM_LV1, new EventResult(GemPurchaseSuccess_Lv1), new EventResult(GemPurchaseFailed));
    }

    private void _invoke_BuyIAPJewels_Lv1_Yes()
    {
        IAP_Purchase(2, 1);
    }

    private void GemPurchaseSuccess_Lv2(params string[] strs)
    {
        GemPurchaseSuccess(2);
    }

    private void _invoke_ShowPurchaseGemTip_Lv2()
    {
        SetNormalPurchaseTipDirectly(1, 2);
    }

    private void _invoke_BuyIAPJewels_Lv2()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GEM_LV2, new EventResult(GemPurchaseSuccess_Lv2), new EventResult(GemPurchaseFailed));
    }

    private void _invoke_BuyIAPJewels_Lv2_Yes()
    {
        IAP_Purchase(2, 2);
    }

    private void GemPurchaseSuccess_Lv3(params string[] strs)
    {
        GemPurchaseSuccess(3);
    }

    private void _invoke_ShowPurchaseGemTip_Lv3()
    {
        SetNormalPurchaseTipDirectly(1, 3);
    }

    private void _invoke_BuyIAPJewels_Lv3()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GEM_LV3, new EventResult(GemPurchaseSuccess_Lv3), new EventResult(GemPurchaseFailed));
    }

    private void _invoke_BuyIAPJewels_Lv3_Yes()
    {
        IAP_Purchase(2, 3);
    }

    private void GoldPurchaseFailed(params string[] strs)
    {
        Reset();
    }

    private void _invoke_BuyIAPCoins_No()
    {
        _invoke_CloseIAPPurchaseTips();
    }

    /// <summary>
    /// Grants the gold pack for level 1 to 3 from goldMoneyNumPair, so level 1 adds 12000, and
    /// shows result tip 2.
    /// </summary>
    private void GoldPurchaseSuccess(int index)
    {
        Reset();
        _invoke_ShowIAPPurchaseTips(2);
        TotalMoney += goldMoneyNumPair[index - 1].Value;
        UpdateMoneyDisplay();
    }

    private void GoldPurchaseSuccess_Lv1(params string[] strs)
    {
        GoldPurchaseSuccess(1);
    }

    /// <summary>
    /// Gold pack chains mirror the gem ones, using IAP_Purchase(1, level), PURCHASE_GOLD_LV1 to LV3
    /// and GoldPurchaseSuccess.
    /// </summary>
    private void _invoke_ShowPurchaseCoinTip_Lv1()
    {
        SetNormalPurchaseTipDirectly(2, 1);
    }

    private void _invoke_BuyIAPCoins_Lv1()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GOLD_LV1, new EventResult(GoldPurchaseSuccess_Lv1), new EventResult(GoldPurchaseFailed));
    }

    private void _invoke_BuyIAPCoins_Lv1_Yes()
    {
        IAP_Purchase(1, 1);
    }

    private void GoldPurchaseSuccess_Lv2(params string[] strs)
    {
        GoldPurchaseSuccess(2);
    }

    private void _invoke_ShowPurchaseCoinTip_Lv2()
    {
        SetNormalPurchaseTipDirectly(2, 2);
    }

    private void _invoke_BuyIAPCoins_Lv2()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GOLD_LV2, new EventResult(GoldPurchaseSuccess_Lv2), new EventResult(GoldPurchaseFailed));
    }

    private void _invoke_BuyIAPCoins_Lv2_Yes()
    {
        IAP_Purchase(1, 2);
    }

    private void GoldPurchaseSuccess_Lv3(params string[] strs)
    {
        GoldPurchaseSuccess(3);
    }

    private void _invoke_ShowPurchaseCoinTip_Lv3()
    {
        SetNormalPurchaseTipDirectly(2, 3);
    }

    private void _invoke_BuyIAPCoins_Lv3()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GOLD_LV3, new EventResult(GoldPurchaseSuccess_Lv3), new EventResult(GoldPurchaseFailed));
    }

    private void _invoke_BuyIAPCoins_Lv3_Yes()
    {
        IAP_Purchase(1, 3);
    }

    /// <summary>
    /// Gift offers share IAP tip 5: each offer shows only its own gift panel and rebinds the
    /// confirm and cancel buttons by method name, so the buttons do whatever the last opened offer
    /// set.
    /// </summary>
    private void _invoke_PurchasePointZeroOneGift()
    {
        _invoke_ShowIAPPurchaseTips(5);
        PointZeroOneGift.SetActive(true);
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);
        PurchaseGemGold.SetActive(false);
        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_PointZeroOneGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_Cancel";
    }

    private void _invoke_BuyIAP_PointZeroOneGift_Yes()
    {
        IAP_Purchase(8, -1);
    }

    private void _invoke_BuyIAP_PointZeroOneGift()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_POINTZEROONEGIFT, new EventResult(PointZeroOneGiftSuccess), new EventResult(PointZeroOneGiftFailed));
    }

    /// <summary>
    /// Grants 300 gold, 300 gems and 3 spins, saves the purchase flag read by Init01GiftBtn, moves
    /// the gift buttons on and shows result tip 6.
    /// </summary>
    private void PointZeroOneGiftSuccess(params string[] strs)
    {
        Reset();
        TotalMoney += 300;
        TotalGem += 300;
        UI_SlotMachine.m_pIns.AddSpinNum(3);
        UpdateMoneyDisplay();
        DataEncry.PrefsIntSet("PointZeroOneGiftSuccess", Common.HAVE_PURCHASE_001_GIFT);
        SetPointZeroOneGiftBtnShow(false);
        SetPointOneGiftBtnShow(true);
        SetBigGiftBtnShow(false);
        _invoke_ShowIAPPurchaseTips(6);
    }

    private void PointZeroOneGiftFailed(params string[] strs)
    {
        Reset();
    }

    private void _invoke_PurchasePointOneGift()
    {
        _invoke_ShowIAPPurchaseTips(5);
        PointZeroOneGift.SetActive(false);
        PointOneGift.SetActive(true);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);
        PurchaseGemGold.SetActive(false);
        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_PointOneGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_Cancel";
    }

    private void _invoke_BuyIAP_PointOneGift_Yes()
    {
        IAP_Purchase(4, -1);
    }

    private void _invoke_BuyIAP_PointOneGift()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_POINTONEGIFT, new EventResult(PointOneGiftSuccess), new EventResult(PointOneGiftFailed));
    }

    /// <summary>
    /// Grants 1500 gold, 800 gems and 3 spins and saves the flag Init01GiftBtn checks.
    /// </summary>
    private void PointOneGiftSuccess(params string[] strs)
    {
        Reset();
        TotalMoney += 1500;
        TotalGem += 800;
        UI_SlotMachine.m_pIns.AddSpinNum(3);
        UpdateMoneyDisplay();
        DataEncry.PrefsIntSet("PointOneGiftPurchase", Common.HAVE_PURCHASE_01_GIFT);
        SetPointZeroOneGiftBtnShow(false);
        SetPointOneGiftBtnShow(false);
        SetBigGiftBtnShow(true);
        _invoke_ShowIAPPurchaseTips(6);
    }

    private void PointOneGiftFailed(params string[] strs)
    {
        Reset();
    }

    private void _invoke_PurchaseBigGift()
    {
        _invoke_ShowIAPPurchaseTips(5);
        PointZeroOneGift.SetActive(false);
        PointOneGift.SetActive(false);
        BigGift.SetActive(true);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);
        PurchaseGemGold.SetActive(false);
        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_BigGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_Cancel";
    }

    private void _invoke_BuyIAP_BigGift_Yes()
    {
        IAP_Purchase(5, -1);
    }

    private void _invoke_BuyIAP_BigGift()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_BIGGIFT, new EventResult(BigGiftSuccess), new EventResult(BigGiftFailed));
    }

    /// <summary>
    /// Grants 16000 gold, 2000 gems and 3 spins and saves the big gift flag.
    /// </summary>
    private void BigGiftSuccess(params string[] strs)
    {
        Reset();
        TotalMoney += 16000;
        TotalGem += 2000;
        UI_SlotMachine.m_pIns.AddSpinNum(3);
        UpdateMoneyDisplay();
        DataEncry.PrefsIntSet("BigGiftSuccess", Common.HAVE_PURCHASE_BIG_GIFT);
        _invoke_ShowIAPPurchaseTips(6);
    }

    /// <summary>
    /// When the offer had replaced the finish panel, a failed purchase brings the finish panel
    /// back.
    /// </summary>
    private void BigGiftFailed(params string[] strs)
    {
        Reset();
        if (isGameFinish)
        {
            BringIiFinishPanel();
            isGameFinish = false;
        }
    }

    /// <summary>
    /// Free gift offer; declining closes the tips and shows the finish panel.
    /// </summary>
    private void _invoke_PurchaseFreeGift()
    {
        _invoke_ShowIAPPurchaseTips(5);
        PointZeroOneGift.SetActive(false);
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(true);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);
        PurchaseGemGold.SetActive(false);
        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_FreeGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_FreeGift_No";
    }

    private void _invoke_BuyIAP_FreeGift_No()
    {
        _invoke_CloseIAPPurchaseTips();
        BringIiFinishPanel();
    }

    /// <summary>
    /// Accepting the free gift involves no billing: the offer tip is hidden directly and the reward
    /// granted before the finish panel returns.
    /// </summary>
    private void _invoke_BuyIAP_FreeGift_Yes()
    {
        IAPTips[5].SetActive(false);
        FreeGiftSuccess();
        UpdateItemCanBuyNum();
        BringIiFinishPanel();
    }

    /// <summary>
    /// Grants 300 gold, 300 gems and 2 spins and shows result tip 6. Reset comes after the tip; the
    /// free gift never sets showIAPTipIndex, so the tip is not blocked.
    /// </summary>
    private void FreeGiftSuccess()
    {
        TotalMoney += 300;
        TotalGem += 300;
        UI_SlotMachine.m_pIns.AddSpinNum(2);
        UpdateMoneyDisplay();
        _invoke_ShowIAPPurchaseTips(6);
        Reset();
    }

    private void _invoke_PurchaseItemGift()
    {
        _invoke_ShowIAPPurchaseTips(5);
        PointZeroOneGift.SetActive(false);
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(true);
        ReviveGift.SetActive(false);
        PurchaseGemGold.SetActive(false);
        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_ItemGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_ItemGift_No";
    }

    private void _invoke_BuyIAP_ItemGift_No()
    {
        _invoke_CloseIAPPurchaseTips();
        BringIiFinishPanel();
    }

    private void _invoke_BuyIAP_ItemGift_Yes()
    {
        IAP_Purchase(6, -1);
    }

    private void _invoke_BuyIAP_ItemGift()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_8YUANGIFT, new EventResult(ItemGiftSuccess), new EventResult(ItemGiftFailed));
    }

    /// <summary>
    /// Adds two of each run item and saves the counts.
    /// </summary>
    private void ItemGiftSuccess(params string[] strs)
    {
        Reset();
        m_DoubleCoins += 2;
        m_DoubleSoul += 2;
        m_BoostAhead += 2;
        UpdateCanUseItemInfo();
        _invoke_ShowIAPPurchaseTips(6);
    }

    /// <summary>
    /// A failed item gift purchase returns to the finish panel.
    /// </summary>
    private void ItemGiftFailed(params string[] strs)
    {
        Reset();
        BringIiFinishPanel();
    }

    /// <summary>
    /// Revive gift offer during death; cancelling falls back to the revive purchase prompt.
    /// </summary>
    private void _invoke_PurchaseReviveGift()
    {
        _invoke_ShowIAPPurchaseTips(5);
        PointZeroOneGift.SetActive(false);
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(true);
        PurchaseGemGold.SetActive(false);
        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_ReviveGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_PurchaseReviveGift_Cancel";
    }

    private void _invoke_PurchaseReviveGift_Cancel()
    {
        _invoke_CloseIAPPurchaseTips();
        ShowReviveRightNowTip();
    }

    /// <summary>
    /// Opens the revive prompt in its purchase form, hiding the use-item text and binding Yes to
    /// _invoke_Resurrect_Yes.
    /// </summary>
    private void ShowReviveRightNowTip()
    {
        ShowPurchaseReviveTip();
        ReviveCountTxt.Text = ReviveCount.ToString();
        ReviveWord.SetActive(true);
        ReviveRightNow.SetActive(false);
        ReviveUseTip.SetActive(false);
        RevivePurchaseTip.SetActive(true);
        ReviveTipYesBtn.methodToInvoke = "_invoke_Resurrect_Yes";
    }

    private void _invoke_BuyIAP_ReviveGift_Yes()
    {
        IAP_Purchase(7, -1);
    }

    private void _invoke_BuyIAP_ReviveGift()
    {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_10YUANGIFT, new EventResult(ReviveGiftSuccess), new EventResult(ReviveGiftFailed));
    }

    /// <summary>
    /// Grants 7 revives, saved at once, 500 gold and 2 spins, then flags that closing result tip 6
    /// should reopen the revive item tip, where the new revives can be used.
    /// </summary>
    private void ReviveGiftSuccess(params string[] strs)
    {
        Reset();
        ReviveCount += 7;
        DataEncry.PrefsIntSet("REVIVE_COUNT", ReviveCount);
        TotalMoney += 500;
        UI_SlotMachine.m_pIns.AddSpinNum(2);
        UpdateMoneyDisplay();
        reviveGiftSuccessFlag = true;
        _invoke_ShowIAPPurchaseTips(6);
    }

    /// <summary>
    /// A failed revive gift purchase returns to the revive purchase prompt.
    /// </summary>
    private void ReviveGiftFailed(params string[] strs)
    {
        Reset();
        ShowReviveRightNowTip();
    }

    private void HideIAPTips()
    {
        for (int i = 0; i < IAPTips.Length; i++)
        {
            IAPTips[i].SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for every paid purchase, by purchase index: 0 game, 1 gold pack, 2 gem pack, 3
    /// revive, 4 point-one gift, 5 big gift, 6 item gift, 7 revive gift, 8 point-zero-one gift;
    /// detailIndex is the pack level for 1 and 2. All IAP tips are hidden first. Billing is used
    /// when SMSIAPManager exists and is not in debug mode; otherwise the success callback grants at
    /// once, so (1, 2) adds 18500 gold directly.
    /// </summary>
    public void IAP_Purchase(int PurchaseIndex, int detailIndex = -1)
    {
        HideIAPTips();
        bool useBilling = SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode;
        string iapName = string.Empty;
        switch (PurchaseIndex)
        {
            case 0:
                if (useBilling)
                    _invoke_BuyIAPGame();
                else
                    callback_IAPPurchaseSuccess(0, -1);
                iapName = "0";
                break;
            case 1:
                // Pack levels pick their method by name, so detailIndex must be 1 to 3 here.
                if (useBilling)
                    Invoke("_invoke_BuyIAPCoins_Lv" + detailIndex, 0f);
                else
                    callback_IAPPurchaseSuccess(1, detailIndex);
                iapName = "1";
                break;
            case 2:
                if (useBilling)
                    Invoke("_invoke_BuyIAPJewels_Lv" + detailIndex, 0f);
                else
                    callback_IAPPurchaseSuccess(2, detailIndex);
                iapName = "2";
                break;
            case 3:
                if (useBilling)
                    _invoke_BuyIAPRevive();
                else
                    callback_IAPPurchaseSuccess(3, -1);
                iapName = "3";
                break;
            case 4:
                if (useBilling)
                    _invoke_BuyIAP_PointOneGift();
                else
                    callback_IAPPurchaseSuccess(4, -1);
                iapName = "4";
                break;
            case 5:
                if (useBilling)
                    _invoke_BuyIAP_BigGift();
                else
                    callback_IAPPurchaseSuccess(5, -1);
                iapName = "5";
                break;
            case 6:
                if (useBilling)
                    _invoke_BuyIAP_ItemGift();
                else
                    callback_IAPPurchaseSuccess(6, -1);
                iapName = "6";
                break;
            case 7:
                if (useBilling)
                    _invoke_BuyIAP_ReviveGift();
                else
                    callback_IAPPurchaseSuccess(7, -1);
                iapName = "7";
                break;
            case 8:
                if (useBilling)
                    _invoke_BuyIAP_PointZeroOneGift();
                else
                    callback_IAPPurchaseSuccess(8, -1);
                iapName = "8";
                break;
            default:
                iapName = "error";
                break;
        }
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("IAP", iapName);
        FlurryManager.m_pIns.LogEventWithParameters("PurchaseClickIAP", parameters);
        CallGAEvent("PurchaseClickIAP", parameters);
    }

    /// <summary>
    /// Completes a purchase: closes the tips first, then runs the success handler for the index, so
    /// a flag such as reviveGiftSuccessFlag set by the handler is acted on at the next close rather
    /// than this one. Labels, badge, sound and analytics follow.
    /// </summary>
    public void callback_IAPPurchaseSuccess(int PurchaseIndex, int detailIndex = -1)
    {
        _invoke_CloseIAPPurchaseTips();
        TipsForCheckBilling.SetActive(false);
        string iapName = string.Empty;
        switch (PurchaseIndex)
        {
            case 0:
                GamePurchaseSuccess();
                break;
            case 1:
                GoldPurchaseSuccess(detailIndex);
                break;
            case 2:
                GemPurchaseSuccess(detailIndex);
                break;
            case 3:
                ReviveSuccess();
                break;
            case 4:
                PointOneGiftSuccess();
                break;
            case 5:
                BigGiftSuccess();
                break;
            case 6:
                ItemGiftSuccess();
                break;
            case 7:
                ReviveGiftSuccess();
                break;
            case 8:
                PointZeroOneGiftSuccess();
                break;
            default:
                iapName = "error";
                break;
        }
        UpdateMoneyDisplay();
        UpdateItemCanBuyNum();
        SoundController.m_pIns.PlaySoundByName("BuyMoney");
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("IAP", iapName);
        FlurryManager.m_pIns.LogEventWithParameters("PurchaseFinishIAP", parameters);
        CallGAEvent("PurchaseFinishIAP", parameters);
        // Logs the first-purchase event once, only when the stored value is 0; a missing key
        // defaults to -1 and logs nothing.
        int uniqueIAPUser = DataEncry.PrefsIntGet("UniqueIAPUser", -1);
        if (uniqueIAPUser == Common.ProfileZero)
        {
            FlurryManager.m_pIns.LogEvent("UniqueIAPUser");
            CallGAEvent("UniqueIAPUser", null);
            DataEncry.PrefsIntSet("UniqueIAPUser", Common.ProfileOne);
        }
    }

    /// <summary>
    /// Any failed purchase closes the tips and hides the check-billing tip.
    /// </summary>
    public void callback_IAPPurchaseFailed(int PurchaseIndex)
    {
        _invoke_CloseIAPPurchaseTips();
        TipsForCheckBilling.SetActive(false);
        // Failure of index 3, the revive, ends the run as a declined revive.
        if (PurchaseIndex == 3)
        {
            _invoke_Resurrect_No();
        }
    }

    public void _invoke_BuyGameSuccess_Sure()
    {
        _invoke_CloseIAPPurchaseTips();
    }

    /// <summary>
    /// Confirmation of a bought revive: closes the tips, counts the revive and revives into the
    /// countdown.
    /// </summary>
    public void _invoke_BuyLifeSuccess_Sure()
    {
        _invoke_CloseIAPPurchaseTips();
        m_CurrentResurrectTime++;
        Revive();
    }

    /// <summary>
    /// Registers a billing flow. If one is already open the request is dropped and the
    /// check-billing tip hidden; otherwise the IAPID is recorded in showIAPTipIndex and passed to
    /// SMSIAPManager with the result handlers.
    /// </summary>
    public void _invoke_ShowIAPPurchaseTipsWithIAPID(int typeIndex, EventResult success, EventResult fail)
    {
        if (showIAPTipIndex >= 0)
        {
            TipsForCheckBilling.SetActive(false);
            return;
        }
        showIAPTipIndex = typeIndex;
        SMSIAPManager.m_pIns.BuyItemTrigger(typeIndex, success, fail);
    }

    /// <summary>
    /// Closes every IAP tip and clears the marker, then does one follow-up: reopens the revive item
    /// tip after a revive gift purchase, brings in the finish panel when an offer replaced it, or
    /// else unpauses a paused game.
    /// </summary>
    public void _invoke_CloseIAPPurchaseTips()
    {
        for (int i = 0; i < IAPTips.Length; i++)
        {
            IAPTips[i].SetActive(false);
        }
        showIAPTipIndex = -1;
        if (reviveGiftSuccessFlag)
        {
            reviveGiftSuccessFlag = false;
            ShowReviveItemTip();
            return;
        }
        if (isGameFinish)
        {
            BringIiFinishPanel();
            isGameFinish = false;
        }
        else if (m_PauseGame)
        {
            PauseGame(false);
        }
    }

    /// <summary>
    /// Billing check result. The IAP tip for the type opens only when it matches the open flow and
    /// exists in IAPTips. Type index 100 opens the priced resurrect tip; on failure,
    /// callback_CheckBillingFailed ends the run for the same index.
    /// </summary>
    public void callback_CheckBillingSuccess(int typeIndex)
    {
        TipsForCheckBilling.SetActive(false);
        if (typeIndex == showIAPTipIndex && IAPTips.Length > typeIndex)
        {
            IAPTips[typeIndex].SetActive(true);
        }
        if (typeIndex == 100)
        {
            ShowResurrectTipReal();
        }
    }

    /// <summary>
    /// Clears the flow; for type index 100 the run ends through RealDeath.
    /// </summary>
    public void callback_CheckBillingFailed(int typeIndex)
    {
        Reset();
        if (typeIndex == 100)
        {
            RealDeath();
        }
    }

    /// <summary>
    /// Buys one double-coins item with gold at Common.PriceDoubleCoins and saves the new count; the
    /// next two methods do the same for double soul and boost ahead at their own prices.
    /// </summary>
    public void _invoke_item_DoubleCoins()
    {
        if (TotalMoney < Common.PriceDoubleCoins)
        {
            NotEnoughCoinsTip.SetActive(true);
            return;
        }
        TotalMoney -= Common.PriceDoubleCoins;
        UpdateMoneyDisplay();
        m_DoubleCoins++;
        UpdateCanUseItemInfo();
        UpdateItemCanBuyNum();
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("Item", "DoubleCoin");
        FlurryManager.m_pIns.LogEventWithParameters("ShopBuyItem", parameters);
        CallGAEvent("ShopBuyItem", parameters);
    }

    public void _invoke_item_DoubleSoul()
    {
        if (TotalMoney < Common.PriceDoubleSoul)
        {
            NotEnoughCoinsTip.SetActive(true);
            return;
        }
        TotalMoney -= Common.PriceDoubleSoul;
        UpdateMoneyDisplay();
        m_DoubleSoul++;
        UpdateCanUseItemInfo();
        UpdateItemCanBuyNum();
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("Item", "DoubleSoul");
        FlurryManager.m_pIns.LogEventWithParameters("ShopBuyItem", parameters);
        CallGAEvent("ShopBuyItem", parameters);
    }

    public void _invoke_item_BoostAhead()
    {
        if (TotalMoney < Common.PriceBoostAhead)
        {
            NotEnoughCoinsTip.SetActive(true);
            return;
        }
        TotalMoney -= Common.PriceBoostAhead;
        UpdateMoneyDisplay();
        m_BoostAhead++;
        UpdateCanUseItemInfo();
        UpdateItemCanBuyNum();
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("Item", "BoostAhead");
        FlurryManager.m_pIns.LogEventWithParameters("ShopBuyItem", parameters);
        CallGAEvent("ShopBuyItem", parameters);
    }

    /// <summary>
    /// Activates double coins for the rest of this run, plays its buff icon, hides the prompt item
    /// and spends one.
    /// </summary>
    public void _invoke_UseDoubleCoins()
    {
        m_BuffDoubleCoins = true;
        m_BuffDoubleCoinsObj.GetComponent<Animation>().Play();
        m_DoubleCoinsObj.GetComponent<Animation>().Play("ItemDisappear");
        if (m_DoubleCoins > 0)
        {
            m_DoubleCoins--;
        }
        else
        {
            Debug.LogWarning("_invoke_UseDoubleCoins, no Double coins");
        }
        UpdateCanUseItemInfo();
        SoundController.m_pIns.PlaySoundByName("BuyItem");
    }

    public void _invoke_UseDoubleSoul()
    {
        m_BuffDoubleSoul = true;
        m_BuffDoubleSoulObj.GetComponent<Animation>().Play();
        m_DoubleSoulObj.GetComponent<Animation>().Play("ItemDisappear");
        if (m_DoubleSoul > 0)
        {
            m_DoubleSoul--;
        }
        else
        {
            Debug.LogWarning("_invoke_UseDoubleSoul, no Double soul");
        }
        UpdateCanUseItemInfo();
        SoundController.m_pIns.PlaySoundByName("BuyItem");
    }

    /// <summary>
    /// Boost ahead starts the dash after 0.5 seconds through ProcDashTimer and spends one item.
    /// </summary>
    public void _invoke_UseBoostAhead()
    {
        m_BuffDash = true;
        m_bNeedDashTimer = true;
        m_DashTriggerTimer = 0.5f;
        m_BoostAheadObj.GetComponent<Animation>().Play("ItemDisappear");
        if (m_BoostAhead > 0)
        {
            m_BoostAhead--;
        }
        else
        {
            Debug.LogWarning("_invoke_UseBoostAhead, no BoostAhead");
        }
        UpdateCanUseItemInfo();
        SoundController.m_pIns.PlaySoundByName("BuyItem");
    }

    public void _invoke_Quit_No()
    {
        QuitGameTip.SetActive(false);
    }

    public void _invoke_Quit_Yes()
    {
        Application.Quit();
    }

    public void _invoke_HeroStillLocked_Yes()
    {
        NeedUnlockHeroTip.SetActive(false);
    }

    /// <summary>
    /// Loads sensitivity (default 0.5), music, sound and tutorial settings. For each radio pair,
    /// state 0 marks the selected button. If the tutorial is on, a tutorial run starts at once.
    /// </summary>
    public void InitSettingData()
    {
        m_SensitivityRate = DataEncry.PrefsFloatGet("SETTING_SENSITIVITY", 0.5f);
        m_SensitivityBar.Value = m_SensitivityRate;
        int music = DataEncry.PrefsIntGet("SETTING_MUSIC", Common.ProfileTrue);
        AudioManager.m_pIns.UpdateMusicVolume(music);
        if (music == Common.ProfileTrue)
        {
            m_MusicOn.SetState(0);
            m_MusicOff.SetState(1);
        }
        else
        {
            m_MusicOn.SetState(1);
            m_MusicOff.SetState(0);
        }
        int sound = DataEncry.PrefsIntGet("SETTING_SOUND", Common.ProfileTrue);
        AudioManager.m_pIns.UpdateSoundVolume(sound);
        if (sound == Common.ProfileTrue)
        {
            m_SoundOn.SetState(0);
            m_SoundOff.SetState(1);
        }
        else
        {
            m_SoundOn.SetState(1);
            m_SoundOff.SetState(0);
        }
        int tutorial = DataEncry.PrefsIntGet("SETTING_TUTORIAL", Common.ProfileTrue);
        if (tutorial == Common.ProfileTrue)
        {
            m_TutorialOn.SetState(0);
            m_TutorialOff.SetState(1);
            TutorialManager.m_pIns.m_Enable = true;
            _invoke_StartGame();
        }
        else
        {
            m_TutorialOn.SetState(1);
            m_TutorialOff.SetState(0);
            TutorialManager.m_pIns.m_Enable = false;
        }
    }

    /// <summary>
    /// Keeps the slider value in memory only; it is saved when options are left by the gear.
    /// </summary>
    public void _invoke_Sensitivity()
    {
        m_SensitivityRate = m_SensitivityBar.Value;
    }

    private void SaveSensitivity()
    {
        DataEncry.PrefsFloatSet("SETTING_SENSITIVITY", m_SensitivityRate);
    }

    /// <summary>
    /// Saves the setting and sets full volume; _invoke_DisableMusic and the sound pair do the same
    /// with 0 or 1.
    /// </summary>
    public void _invoke_EnableMusic()
    {
        print("_invoke_EnableMusic: ");
        DataEncry.PrefsIntSet("SETTING_MUSIC", Common.ProfileTrue);
        AudioManager.m_pIns.UpdateMusicVolume(1f);
    }

    public void _invoke_DisableMusic()
    {
        print("_invoke_DisableMusic: ");
        DataEncry.PrefsIntSet("SETTING_MUSIC", Common.ProfileFalse);
        AudioManager.m_pIns.UpdateMusicVolume(0f);
    }

    public void _invoke_EnableSound()
    {
        DataEncry.PrefsIntSet("SETTING_SOUND", Common.ProfileTrue);
        AudioManager.m_pIns.UpdateSoundVolume(1f);
    }

    public void _invoke_DisableSound()
    {
        DataEncry.PrefsIntSet("SETTING_SOUND", Common.ProfileFalse);
        AudioManager.m_pIns.UpdateSoundVolume(0f);
    }

    /// <summary>
    /// Tutorial switch: saves the setting, flips TutorialManager and mirrors the radio states used
    /// in InitSettingData.
    /// </summary>
    public void _invoke_EnableTutorial()
    {
        DataEncry.PrefsIntSet("SETTING_TUTORIAL", Common.ProfileTrue);
        TutorialManager.m_pIns.m_Enable = true;
        m_TutorialOn.SetState(0);
        m_TutorialOff.SetState(1);
    }

    public void _invoke_DisableTutorial()
    {
        DataEncry.PrefsIntSet("SETTING_TUTORIAL", Common.ProfileFalse);
        TutorialManager.m_pIns.m_Enable = false;
        m_TutorialOn.SetState(1);
        m_TutorialOff.SetState(0);
    }

    /// <summary>
    /// Shows the coin reward popup with its amount and sound.
    /// </summary>
    public void ShowRewardCoinTip(int Coins)
    {
        SpriteText rewardText = m_RewardCoinTip.GetComponent("SpriteText") as SpriteText;
        rewardText.Text = string.Empty + Coins;
        m_RewardCoinTip.GetComponent<Animation>().Play();
        SoundController.m_pIns.PlaySoundByName("RewardCoins");
    }

    /// <summary>
    /// Credits from options, with OptionPanel as the back target.
    /// </summary>
    public void _invoke_Credit()
    {
        BackPanel = "OptionPanel";
        BringInPanel("CreditPanel");
        ChangeGearIcon("Back");
    }

    public void _invoke_Help()
    {
        BackPanel = "HelpPanel";
        BringInPanel("HelpPanel");
        ChangeGearIcon("Menu");
    }

    public void _invoke_MoreGames()
    {
    }

    /// <summary>
    /// Quit button: opens the quit tip when AdStrategy.ExitGame returns "0".
    /// </summary>
    public void _invoke_Quit()
    {
        if (AdStrategy.Instance.ExitGame().Equals("0"))
        {
            QuitGameTip.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the activity page and records that the tip was seen; the cancel path records the same.
    /// </summary>
    public void _invoke_Activity()
    {
        Application.OpenURL("http://activity.example/hd/event?Channelid=CHANNEL_ID");
        ActivityTip.SetActive(false);
        DataEncry.PrefsIntSet("ShowedTip", 1);
    }

    public void _invoke_Activity_Cancel()
    {
        ActivityTip.SetActive(false);
        DataEncry.PrefsIntSet("ShowedTip", 1);
    }

    /// <summary>
    /// Forwards an analytics event only when UseUMeng is set; a null dictionary sends the event
    /// without parameters.
    /// </summary>
    private void CallGAEvent(string key, Dictionary<string, string> dict = null)
    {
        if (UseUMeng)
        {
            if (dict != null)
            {
                Umeng.Analytics.Event(key, dict);
            }
            else
            {
                Umeng.Analytics.Event(key);
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
    }

    private void _invoke_redeemsuccess_close()
    {
        RedeemTip.SetActive(false);
    }

    private void _invoke_RedeemGift()
    {
        RedeemGiftTip.SetActive(true);
    }

    private void _invoke_RedeemCancel()
    {
        RedeemGiftTip.SetActive(false);
    }

    /// <summary>
    /// Posts the entered code as the field code to m_RedeemUrl; the reply goes to OnRedeemSuccess
    /// or OnRedeemFailed.
    /// </summary>
    private void _invoke_RedeemConfirm()
    {
        WWWForm form = new WWWForm();
        form.AddField("code", CDKey.Text);
        StartCoroutine(HttpRequest.Instance.Post(m_RedeemUrl, form, OnRedeemSuccess, OnRedeemFailed));
    }

    /// <summary>
    /// Parses a reply of type:count pairs separated by semicolons. Empty entries and entries
    /// without exactly one colon are skipped; int.Parse throws on other text. "2:500;4:20;" adds
    /// 500 gold and 20 gems. RefreshView then saves everything once.
    /// </summary>
    private void AnalyseGift(string msg)
    {
        string[] entries = msg.Split(';');
        foreach (string entry in entries)
        {
            if (entry.Equals(string.Empty))
                continue;
            string[] pair = entry.Split(':');
            if (pair.Length == 2)
            {
                AcceptLogic(int.Parse(pair[0]), int.Parse(pair[1]));
            }
        }
        RefreshView();
    }

    /// <summary>
    /// Applies one reward by type code; unknown codes are ignored. Revives are saved here, the
    /// other counts through RefreshView.
    /// </summary>
    private void AcceptLogic(int type, int count)
    {
        switch ((GIFT_REDEEM_TYPE)type)
        {
            case GIFT_REDEEM_TYPE.GOLD:
                TotalMoney += count;
                break;
            case GIFT_REDEEM_TYPE.GEM:
                TotalGem += count;
                break;
            case GIFT_REDEEM_TYPE.LOTTERY:
                UI_SlotMachine.m_pIns.AddSpinNum(count);
                break;
            case GIFT_REDEEM_TYPE.REVIVE:
                ReviveCount += count;
                DataEncry.PrefsIntSet("REVIVE_COUNT", ReviveCount);
                break;
            case GIFT_REDEEM_TYPE.DOUBLE_COIN:
                m_DoubleCoins += count;
                break;
            case GIFT_REDEEM_TYPE.DOUBLE_SOUL:
                m_DoubleSoul += count;
                break;
            case GIFT_REDEEM_TYPE.BOOST_AHEAD:
                m_BoostAhead += count;
                break;
        }
    }

    /// <summary>
    /// Redraws and saves after redeemed rewards: badge, full record, currencies and run item
    /// counts.
    /// </summary>
    private void RefreshView()
    {
        UpdateItemCanBuyNum();
        SubmitRecordData();
        UpdateMoneyDisplay();
        UpdateCanUseItemInfo();
    }

    /// <summary>
    /// Gem exchange buttons for tiers 0 to 2.
    /// </summary>
    private void _invoke_Exchange_Lv1()
    {
        exchangeWithGem(0);
    }

    private void _invoke_Exchange_Lv2()
    {
        exchangeWithGem(1);
    }

    private void _invoke_Exchange_Lv3()
    {
        exchangeWithGem(2);
    }

    /// <summary>
    /// Works on copies of the totals, so nothing changes unless Exchange.ExchangeWithGem returns 0;
    /// only then are both written back through the saving setters and result tip 2 shown. Any other
    /// result opens the gem shortage tip without a buy button.
    /// </summary>
    private void exchangeWithGem(int _index)
    {
        int gem = TotalGem;
        int money = TotalMoney;
        if (Exchange.ExchangeWithGem(_index, ref gem, ref money) == 0)
        {
            TotalGem = gem;
            TotalMoney = money;
            _invoke_ShowIAPPurchaseTips(2);
            UpdateMoneyDisplay();
        }
        else
        {
            NotEnoughJewelsTipWithoutBuy.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the rewards, then shows the success form of the redeem result tip.
    /// </summary>
    private void OnRedeemSuccess(string msg)
    {
        AnalyseGift(msg);
        RedeemGiftTip.SetActive(false);
        RedeemTip.SetActive(true);
        RedeemSuccessTip.SetActive(true);
        RedeemFailNoNetTip.SetActive(false);
        RedeemFailUselessTip.SetActive(false);
    }

    /// <summary>
    /// Shows the failure form: a message starting with "Error" selects RedeemFailUselessTip, any
    /// other message RedeemFailNoNetTip.
    /// </summary>
    private void OnRedeemFailed(string msg)
    {
        RedeemGiftTip.SetActive(false);
        RedeemTip.SetActive(true);
        RedeemSuccessTip.SetActive(false);
        if (msg.StartsWith("Error"))
        {
            RedeemFailNoNetTip.SetActive(false);
            RedeemFailUselessTip.SetActive(true);
        }
        else
        {
            RedeemFailNoNetTip.SetActive(true);
            RedeemFailUselessTip.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the code entry tip.
    /// </summary>
    private void OnRedeemCancel(string msg)
    {
        RedeemGiftTip.SetActive(false);
    }
}
