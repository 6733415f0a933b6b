/*
 * Holds global tuning constants, price tables and per-level item values, plus static helpers that
 * turn road, section and item values into game numbers. Level lookups take a 1-based level and
 * subtract 1, and out-of-range levels fall back to the first entry, so a bad level gives the first
 * price or effect rather than an exception. Section types group into WALL, HIGH and LOW shapes by
 * enum ranges, and the shape sets the camera height CameraFocus uses.
 */
using UnityEngine;

public class Common
{
	public static ShuffleBagManager<int> Shuffle_INT = new ShuffleBagManager<int>();

	public static float TURN_COMMAND_DISTANCE = 20.0f;
    public static float ROAD_WIDTH = 2.75f;
    public static float ACCLERATION_RANGE = 0.4f;
    public static float ACCLERATION_DELTA_THREHOLD = 0.04f;

	public static Vector3 START_POS = new Vector3(0f, -0.1f, -54.76666f);
	
    public static float COIN_INTERVAL = 1.5f;
    public static float COIN_SIDE_POS = 1.1f;
    public static float COIN_CENTER_POS = 0f;
    public static float COIN_HEIGHT = 0.8f;
    public static int COIN_LAYER = 9;

    public static float DASH_SPEED = 30.0f;
    /// <summary>
    /// 15, with COIN_INTERVAL at 1.5.
    /// </summary>
    public static float DASH_TIME = COIN_INTERVAL*10;
    public static float DASH_STOP_TIP = 3f;
    public static float DASH_STOP_DIS_TIP = 100f;
    /// <summary>
    /// Read through GetItemNameIndex at level minus 1 for multi-coin only: levels 1-2 give 0, 3-5
    /// give 1, 6-7 give 2 and 8-10 give 3.
    /// </summary>
    public static int[] ItemNameChange = {0,0,1,1,1,2,2,3,3,3};

    public static bool Debug = false;

    // 1：和道路的碰撞箱碰撞
    public static int ROAD_BLOCK_COLLIDER = 10;
    // 2；和场景中路外的建筑物碰撞
    public static int OFF_ROAD_BUILDING_COLLIDER = 12;
	public static int DEATH = 13;
	public static int HERO = 14;

    public static int ProfileMinusOne = -1;
    public static int ProfileZero = 0;
    public static int ProfileOne = 1;
    public static int ProfileTrue = ProfileOne;
    public static int ProfileFalse = ProfileZero;

    public static int SLOT_NUM = 0;
    public static string HPID = "_HP";
    public static string ATTACKID = "_ATTACK";
    public static string SOULID = "_SOUL";
    public static int MAX_HP = 3;
    public static int MAX_ATTACK = 3;
    public static int MAX_SOUL = 3;
    public static int MAX_FEVER = 100;
    public static int MIN_FEVER = 5;


	public static int INT_MINUS_ONE = -1;

	public static Vector3 ROLE_DEAD_POS = new Vector3(100000,-1000,100000);
	public static int ITEM_MAXLEVEL = 10;
	public static int ITEM_SLOTMACHINE_MAX = 5; 
	public static float COIN_SORB_DIS = 5.0f;
	public static float COIN_SORB_SPEED = 25.0f;

	public static int ITEM_START = 0,ITEM_END = 4;

	/// <summary>
	/// Prices by level index 0-9 for items other than the spin item, read by GetItem; the first six
	/// cost coins and the last four cost gems.
	/// </summary>
	static PriceTypePair[] COMMON_PRICE = {
		new PriceTypePair(CURRENCY_TYPE.COIN,500),
		new PriceTypePair(CURRENCY_TYPE.COIN,1000),
		new PriceTypePair(CURRENCY_TYPE.COIN,2500),
		new PriceTypePair(CURRENCY_TYPE.COIN,5000),
		new PriceTypePair(CURRENCY_TYPE.COIN,10000),
		new PriceTypePair(CURRENCY_TYPE.COIN,15000),
		new PriceTypePair(CURRENCY_TYPE.GEM,8000),
		new PriceTypePair(CURRENCY_TYPE.GEM,12000),
		new PriceTypePair(CURRENCY_TYPE.GEM,15000),
		new PriceTypePair(CURRENCY_TYPE.GEM,20000),
	};

	/// <summary>
	/// Spin-item prices for level index 0-4, matching ITEM_SLOTMACHINE_MAX of 5.
	/// </summary>
	static PriceTypePair[] SLOT_MACHINE_PRICE = {
		new PriceTypePair(CURRENCY_TYPE.COIN,500),
		new PriceTypePair(CURRENCY_TYPE.COIN,1000),
		new PriceTypePair(CURRENCY_TYPE.COIN,2500),
		new PriceTypePair(CURRENCY_TYPE.GEM,1800),
		new PriceTypePair(CURRENCY_TYPE.GEM,5000),
	};
//	Magnet		8s		10s		12s		14s		16s		18s		20s 	22s 	24s 	26s
//	Coins		50		100		150		200		250		350		450		550		650		800
	static int[] MagnetTime = {8,10,12,14,16,18,20,22,24,26};
	/// <summary>
	/// ItemDashTime divides these by 35.
	/// </summary>
	static int[] DashDis = {400,500,600,700,800,900,1000,1100,1200,1300};
    static int[] TreasureNum = {50,100,150,200,250,350,450,550,650,800};
	/// <summary>
	/// Five keys per hero, in Item_Type order; ItemKey picks the block by hero type, with hero type
	/// 1 as the first block.
	/// </summary>
	public static string[] ITEM_KEY_NAME = {"ITEM_MAN_Magnet","ITEM_MAN_Dash","ITEM_MAN_TreasureBox","ITEM_MAN_SlotMachine","ITEM_MAN_MultiCoin",
											"ITEM_GIRL_Magnet","ITEM_GIRL_Dash","ITEM_GIRL_TreasureBox","ITEM_GIRL_SlotMachine","ITEM_GIRL_MultiCoin",
											 "ITEM_DANCER_Magnet","ITEM_DANCER_Dash","ITEM_DANCER_TreasureBox","ITEM_DANCER_SlotMachine","ITEM_DANCER_MultiCoin",
											 "ITEM_MAGICIAN_Magnet","ITEM_MAGICIAN_Dash","ITEM_MAGICIAN_TreasureBox","ITEM_MAGICIAN_SlotMachine","ITEM_MAGICIAN_MultiCoin",
											 "ITEM_DEMON_Magnet","ITEM_DEMON_Dash","ITEM_DEMON_TreasureBox","ITEM_DEMON_SlotMachine","ITEM_DEMON_MultiCoin",
											 "ITEM_ROBOT_Magnet","ITEM_ROBOT_Dash","ITEM_ROBOT_TreasureBox","ITEM_ROBOT_SlotMachine","ITEM_ROBOT_MultiCoin"};
	public static int[,] SLOTMACHINE = {{500,800,1100,1400,1700},{100,150,200,250,300},{500,600,700,800,1000}};

	public static int PriceDoubleCoins = 4000;
	public static int PriceDoubleSoul = 3000;
	public static int PriceBoostAhead = 2000;

	public static int ItemSpinNum = 1;
	//	Multidrop	1500	1000	3000	2500	2000	5000	4000	7000	6000	5000
	static int[] MultiCoin = {1500,1000,3000,2500,2000,5000,4000,7000,6000,5000};

	public static string[] SkillName = {HPID,ATTACKID,SOULID};
	public static int SKILL_MAX = 3;
	public static int ROLE_SKILL_POINT = 9;

	/// <summary>
	/// Six rows of three prices; the third column is a zero gem price in every row.
	/// </summary>
	public static PriceTypePair[,] SKILL_PRICE = {{new PriceTypePair(CURRENCY_TYPE.COIN,1000),new PriceTypePair(CURRENCY_TYPE.GEM,1000),new PriceTypePair(CURRENCY_TYPE.GEM,0)},
		{new PriceTypePair(CURRENCY_TYPE.COIN,2000),new PriceTypePair(CURRENCY_TYPE.GEM,2000),new PriceTypePair(CURRENCY_TYPE.GEM,0)},
		{new PriceTypePair(CURRENCY_TYPE.COIN,5000),new PriceTypePair(CURRENCY_TYPE.GEM,3000),new PriceTypePair(CURRENCY_TYPE.GEM,0)},
		{new PriceTypePair(CURRENCY_TYPE.COIN,10000),new PriceTypePair(CURRENCY_TYPE.GEM,4000),new PriceTypePair(CURRENCY_TYPE.GEM,0)},
		{new PriceTypePair(CURRENCY_TYPE.GEM,1500),new PriceTypePair(CURRENCY_TYPE.GEM,4000),new PriceTypePair(CURRENCY_TYPE.GEM,0)},
		{new PriceTypePair(CURRENCY_TYPE.GEM,2000),new PriceTypePair(CURRENCY_TYPE.GEM,5000),new PriceTypePair(CURRENCY_TYPE.GEM,0)}};

	/// <summary>
	/// Six entries, the first one free.
	/// </summary>
	public static PriceTypePair[] HERO_UNLOCK_PRICE = {new PriceTypePair(CURRENCY_TYPE.COIN,0),new PriceTypePair(CURRENCY_TYPE.COIN,7000),
									new PriceTypePair(CURRENCY_TYPE.COIN,15000),new PriceTypePair(CURRENCY_TYPE.COIN,30000),
		 		 					new PriceTypePair(CURRENCY_TYPE.GEM,2000),new PriceTypePair(CURRENCY_TYPE.GEM,5000)};
	public static int[,] BuyFatigueValueGem = {{1500,10},{7500,50},{15000,200}};

	// Role 攻击力。
	public static int[] HeroAttackPower = {5, 10, 15};

	public static int RESURRECT_PRICE_BASE = 500;			// 复活基本价格。
	public static float RESURRECT_PRICE_EX = 2.0f;			// 复活后，复活价格的指数

	public static int[] IAP_PRICE = {2000,5000,12000,30000,60000,2000};

	// Gift.
	public static int HAVE_PURCHASE_01_GIFT = 1;
	public static int NOT_PURCHASE_01_GIFT = 0;
	public static int HAVE_PURCHASE_001_GIFT = 1;
	public static int NOT_PURCHASE_001_GIFT = 0;
	public static int HAVE_PURCHASE_BIG_GIFT = 1;
	public static int NOT_PURCHASE_BIG_GIFT = 0;
	
	
    public static float Enemy_Low_Road_Y_Adjust = -0.2f;
    public static float Enemy_Normal_Road_Y_Adjust = 0f;
    public static float Enemy_High_Road_Y_Adjust = 2.05f;
    public static float Coins_Low_Road_Y_Adjust = -0.2f;
    public static float Coins_Normal_Road_Y_Adjust = 0f;
    public static float Coins_High_Road_Y_Adjust = 2.05f;
    /*********************演出相关***************************/

    public Vector3 MONSTER_LOOK_DIRECTION = new Vector3(0f, 0f, -1f);


	/// <summary>
	/// ROAD_BOTH_TURN accepts either turn; left and right roads accept only their own turn, and
	/// every other case gives false.
	/// </summary>
	static public bool TURN_MATCH_ROAD(RoadType type ,ROLE_ACTION act)
	{
		if(type == RoadType.ROAD_BOTH_TURN)
			return true;
		if(type == RoadType.ROAD_LEFT && act == ROLE_ACTION.ACTION_TURN_LEFT)
			return true;
		if(type == RoadType.ROAD_RIGHT && act == ROLE_ACTION.ACTION_TURN_RIGHT)
			return true;
		return false;
	}

	/// <summary>
	/// The saved level key of an item for the hero in play, as the shop writes it.
	/// </summary>
	static public string ItemKey(Item_Type item)
	{
		// Hero type must be 1-6 and the item value 0-4 to stay within the 30 keys; for example,
		// type 2 and item 1 give (2-1)*5+1 = 6, ITEM_GIRL_Dash.
		return ITEM_KEY_NAME[((int)RoleLogic.m_pIns.m_RoleType - 1) * 5 + (int)item];
	}

	static public float CalculateJumpVerticalSpeed (float height , float gravity) {
		// From v² = 2gh, this is the upward speed that peaks at the given height; height 2 and
		// gravity 9.8 give about 6.26.
		return Mathf.Sqrt(2 * height * gravity);
	}

	/// <summary>
	/// Swaps only the left and right broken normal sections; every other type is returned
	/// unchanged.
	/// </summary>
	static public SectionType OppositeSectionType(SectionType type)
	{
		if(type == SectionType.SECTION_NORMAL_LEFT_BROKEN)
			return SectionType.SECTION_NORMAL_RIGHT_BROKEN;
		if(type ==SectionType.SECTION_NORMAL_RIGHT_BROKEN)
			return SectionType.SECTION_NORMAL_LEFT_BROKEN;
		return type;
	}

	 static public SectionShapeType GetSectionShapeType(SectionType type)
    {
        // Relies on enum order, with each shape a contiguous range of values; anything outside the
        // three ranges counts as WALL.
        if (SectionType.SECTION_WALL_TOP <= type && type <= SectionType.SECTION_LEFT_ROAD_BROKEN)
        {
            return SectionShapeType.WALL;
        }
        if (SectionType.SECTION_HIGH_LINK <= type && type <= SectionType.SECTION_HIGH_SLOPE)
        {
            return SectionShapeType.HIGH;
        }
        if (SectionType.SECTION_LOW_LINK <= type && type <= SectionType.SECTION_LOW_SLOPE)
        {
            return SectionShapeType.LOW;
        }
        return SectionShapeType.WALL;
    }

	static public bool GenerateSceneObj(SectionType type)
	{
		// Link and slope sections get no scene objects; every other type does.
		if(type == SectionType.SECTION_NORMAL_LINK ||
		   type == SectionType.SECTION_HIGH_LINK ||
		   type == SectionType.SECTION_HIGH_SLOPE||
		   type == SectionType.SECTION_LOW_LINK||
		   type == SectionType.SECTION_LOW_SLOPE)
		return false;

		return true;
	}
	/// <summary>
	/// Levels 1-3 give 9, 12 and 15; any other level, including 0, gives 5, the same as MIN_FEVER.
	/// </summary>
	static public int FeverNum(int level)
	{
		if(level == 1)
		{
			return 9;
		}
		if(level == 2)
		{
			return 12;
		}
		if(level == 3)
		{
			return 15;
		}
		return 5;
	}

	/// <summary>
	/// True only at exactly the cap, which is 5 for the spin item and 10 otherwise; a level above
	/// the cap gives false here.
	/// </summary>
	static public bool BItemMaxLevel(Item_Type item, int level)
	{
		int maxlevel = ITEM_MAXLEVEL;
		if(item == Item_Type.Item_Spin)
			maxlevel = ITEM_SLOTMACHINE_MAX;
		if(level == maxlevel)
			return true;
		return false;
	}

	static public bool BItemCanUpgrade(Item_Type item, int level)
	{
		int maxlevel = ITEM_MAXLEVEL;
		if(item == Item_Type.Item_Spin)
			maxlevel = ITEM_SLOTMACHINE_MAX;
		if(level >= maxlevel)
			return false;
		return true;
	}
	
	/// <summary>
	/// Uses level directly as the index, unlike the effect lookups that subtract 1; out of range
	/// gives the first price.
	/// </summary>
	static public PriceTypePair GetItem(Item_Type item, int level)
	{
		if(item == Item_Type.Item_Spin)
		{
			if(level < 0 || level >= SLOT_MACHINE_PRICE.Length)
			{
				return SLOT_MACHINE_PRICE[0];
			}
			return SLOT_MACHINE_PRICE[level];
		}
		else
		{
			if(level < 0 || level >= COMMON_PRICE.Length)
			{
				return COMMON_PRICE[0];
			}
			return COMMON_PRICE[level];
		}
	}

	static public int GetItemEffectNum(Item_Type item, int level)
	{
		// For example, magnet level 3 gives 12 and level 0 falls back to 8; items without a table
		// give -1.
		int index = level - 1;
		if(item == Item_Type.Item_Magnet)
		{
			return GetArrayResult(index , ref MagnetTime);
		}
		else if (item == Item_Type.Item_Dash)
		{
			return GetArrayResult(index , ref DashDis);	
		}
		else if (item == Item_Type.Item_Treasure)
		{
			return GetArrayResult(index , ref TreasureNum);	
		}
		else if(item == Item_Type.Item_Multi)
		{
			return GetArrayResult(index , ref MultiCoin);	
		}
		return INT_MINUS_ONE;
	}

	static public int GetItemNameIndex(Item_Type item, int level)
	{
		// Only multi-coin has name variants; other items give -1.
		int index = level - 1;

		if(item == Item_Type.Item_Multi)
		{
				return GetArrayResult(index, ref ItemNameChange);
		}
		return INT_MINUS_ONE;
	}

	/// <summary>
	/// The ref only passes the array in and never replaces it; out-of-range indexes return the
	/// first element.
	/// </summary>
	static int GetArrayResult(int index, ref int[] array)
	{
		if(index < 0 ||index >= array.Length)
		{
			return array[0];
		}
		return array[index];
	}

	static public int ItemMagnetTime(int level)
	{
		int index = level -1;
		if(index >=0 && index < MagnetTime.Length)
		{
			return MagnetTime[index];
		}
		return MagnetTime[0];
	}

	static public float ItemDashTime(int level)
	{
		int index = level -1;
		float retValue = DashDis[0];
		if(index >=0 && index < DashDis.Length)
		{
			retValue = DashDis[index];
		}

		// Divides the distance by a fixed 35; level 1 gives 400/35, about 11.43.
		return retValue/35;
	}

	static public int ItemTreasureCoinNum(int level)
	{
		int index = level -1;
		if(index >=0 && index < TreasureNum.Length)
		{
			return TreasureNum[index];
		}
		return TreasureNum[0];
	}

	/// <summary>
	/// WALL gives 5.93, HIGH 7.93 and LOW 4.88; the final return is reached only for a shape
	/// outside those three.
	/// </summary>
	static public float GetSectionCameraHeight(SectionType type)
	{
		SectionShapeType shapeType = Common.GetSectionShapeType(type);
		if (shapeType == SectionShapeType.WALL)
		{
			return 5.93f;
		}
		if(shapeType == SectionShapeType.HIGH)
		{
			return 7.93f;
			
		}
		if(shapeType == SectionShapeType.LOW)
		{
			return 4.88f;
			
		}
		return 5.93f;

	}
}
