// Rules of Common's tables and helpers, ShuffleBag, Exchange, ExMethod and ItemManager.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test calls the rules directly on static helpers or on new instances, without starting the
/// program through TestHost. The InlineData rows are the worked cases.
/// </summary>
public class CommonRuleTests
{
	[Theory]
	[InlineData(RoadType.ROAD_LEFT, ROLE_ACTION.ACTION_TURN_LEFT, true)]
	[InlineData(RoadType.ROAD_LEFT, ROLE_ACTION.ACTION_TURN_RIGHT, false)]
	[InlineData(RoadType.ROAD_RIGHT, ROLE_ACTION.ACTION_TURN_RIGHT, true)]
	[InlineData(RoadType.ROAD_BOTH_TURN, ROLE_ACTION.ACTION_JUMP, true)]
	public void TurnMatchRoad(RoadType road, ROLE_ACTION act, bool match)
	{
		// A left road accepts a left turn but not a right one, and a road that turns both ways
		// returns true even for a jump.
		Assert.Equal(match, Common.TURN_MATCH_ROAD(road, act));
	}

	// Each end of the HIGH and LOW ranges, a WALL type and a value outside every range (WALL too), with
	// the camera height of the shape.
	[Theory]
	[InlineData(SectionType.SECTION_WALL_TOP, SectionShapeType.WALL, 5.93f)]
	[InlineData(SectionType.SECTION_HIGH_LINK, SectionShapeType.HIGH, 7.93f)]
	[InlineData(SectionType.SECTION_HIGH_SLOPE, SectionShapeType.HIGH, 7.93f)]
	[InlineData(SectionType.SECTION_LOW_LINK, SectionShapeType.LOW, 4.88f)]
	[InlineData(SectionType.SECTION_LOW_SLOPE, SectionShapeType.LOW, 4.88f)]
	[InlineData((SectionType)99, SectionShapeType.WALL, 5.93f)]
	public void SectionShapeAndCameraHeight(SectionType type, SectionShapeType shape, float height)
	{
		// Both lookups must agree on the shape: WALL pairs with 5.93, HIGH with 7.93 and LOW with
		// 4.88. The undeclared value 99 lands in the WALL row, so an unknown type is treated as a
		// wall and gets the wall height.
		Assert.Equal(shape, Common.GetSectionShapeType(type));
		Assert.Equal(height, Common.GetSectionCameraHeight(type));
	}

	[Fact]
	public void OppositeSectionSwapsOnlyBrokenSides()
	{
		Assert.Equal(SectionType.SECTION_NORMAL_RIGHT_BROKEN, Common.OppositeSectionType(SectionType.SECTION_NORMAL_LEFT_BROKEN));
		Assert.Equal(SectionType.SECTION_NORMAL_LEFT_BROKEN, Common.OppositeSectionType(SectionType.SECTION_NORMAL_RIGHT_BROKEN));
		// A type that is neither broken side, here HIGH_COMPLETE, comes back unchanged.
		Assert.Equal(SectionType.SECTION_HIGH_COMPLETE, Common.OppositeSectionType(SectionType.SECTION_HIGH_COMPLETE));
	}

	[Fact]
	public void LinksAndSlopesGetNoSceneObjects()
	{
		SectionType[] bare = { SectionType.SECTION_NORMAL_LINK, SectionType.SECTION_HIGH_LINK, SectionType.SECTION_HIGH_SLOPE,
			SectionType.SECTION_LOW_LINK, SectionType.SECTION_LOW_SLOPE };
		// Enum.GetValues walks every declared SectionType. A type added to the enum is therefore
		// expected to get scene objects unless it is also added to bare.
		foreach (SectionType t in System.Enum.GetValues(typeof(SectionType)))
			Assert.Equal(!bare.Contains(t), Common.GenerateSceneObj(t));
	}

	[Theory]
	[InlineData(1, 9)]
	[InlineData(2, 12)]
	[InlineData(3, 15)]
	[InlineData(0, 5)]
	public void FeverPerKillBySoulLevel(int soul, int fever)
	{
		// Levels 1 to 3 step by 3 (9, 12, 15). Level 0 gives 5, not 6, so the rows pin each value
		// rather than a formula.
		Assert.Equal(fever, Common.FeverNum(soul));
	}

	// Only an exact match is "max"; upgrading stops at 10, and at 5 for the spin.
	[Theory]
	[InlineData(Item_Type.Item_Magnet, 9, false, true)]
	[InlineData(Item_Type.Item_Magnet, 10, true, false)]
	[InlineData(Item_Type.Item_Magnet, 11, false, false)]
	[InlineData(Item_Type.Item_Spin, 4, false, true)]
	[InlineData(Item_Type.Item_Spin, 5, true, false)]
	public void ItemMaxLevelAndUpgrade(Item_Type item, int level, bool max, bool canUpgrade)
	{
		Assert.Equal(max, Common.BItemMaxLevel(item, level));
		// With a top level of 10, level 9 can still upgrade and level 10 is max. Level 11 is
		// neither, because only an exact match counts.
		Assert.Equal(canUpgrade, Common.BItemCanUpgrade(item, level));
	}

	[Theory]
	[InlineData(Item_Type.Item_Multi, 9, CURRENCY_TYPE.GEM, 20000)]
	[InlineData(Item_Type.Item_Magnet, 10, CURRENCY_TYPE.COIN, 500)]
	[InlineData(Item_Type.Item_Magnet, -1, CURRENCY_TYPE.COIN, 500)]
	[InlineData(Item_Type.Item_Spin, 4, CURRENCY_TYPE.GEM, 5000)]
	[InlineData(Item_Type.Item_Spin, 5, CURRENCY_TYPE.COIN, 500)]
	public void UpgradePriceFallsBackToFirst(Item_Type item, int level, CURRENCY_TYPE currency, int value)
	{
		// Level 10 (the magnet's top) and level -1 both fall back to the first entry, 500 coins.
		// For the spin, level 4 still prices its last step at 5000 gems, while level 5, its top,
		// falls back to 500 coins as well.
		PriceTypePair p = Common.GetItem(item, level);
		Assert.Equal(currency, p.CurrencyType);
		Assert.Equal(value, p.CurrencyValue);
	}

	[Theory]
	[InlineData(Item_Type.Item_Magnet, 10, 26)]
	[InlineData(Item_Type.Item_Dash, 2, 500)]
	[InlineData(Item_Type.Item_Treasure, 10, 800)]
	[InlineData(Item_Type.Item_Multi, 3, 3000)]
	[InlineData(Item_Type.Item_Magnet, 0, 8)]
	[InlineData(Item_Type.Item_Dash, 11, 400)]
	[InlineData(Item_Type.Item_Spin, 1, -1)]
	public void ItemEffectNumber(Item_Type item, int level, int num)
	{
		// Magnet 0 and Dash 11 give 8 and 400, the level 1 values from ItemTimesAndTreasure, so
		// out-of-range levels read level 1 here too. The spin has no effect number and gives -1.
		Assert.Equal(num, Common.GetItemEffectNum(item, level));
	}

	[Theory]
	[InlineData(Item_Type.Item_Multi, 10, 3)]
	[InlineData(Item_Type.Item_Multi, 0, 0)]
	[InlineData(Item_Type.Item_Magnet, 5, -1)]
	public void ItemNameIndex(Item_Type item, int level, int index)
	{
		Assert.Equal(index, Common.GetItemNameIndex(item, level));
	}

	// Level 1..10 index the tables; anything else reads level 1. Dash seconds are metres / 35.
	[Theory]
	[InlineData(10, 26, 1300, 800)]
	[InlineData(0, 8, 400, 50)]
	[InlineData(11, 8, 400, 50)]
	public void ItemTimesAndTreasure(int level, int magnet, int dashMetres, int treasure)
	{
		Assert.Equal(magnet, Common.ItemMagnetTime(level));
		// Compared to 4 decimals; at level 10 that is 1300 / 35, about 37.1429 seconds.
		Assert.Equal(dashMetres / 35f, Common.ItemDashTime(level), 4);
		Assert.Equal(treasure, Common.ItemTreasureCoinNum(level));
	}

	[Fact]
	public void ShuffleBagGivesEveryItemOncePerPass()
	{
		ShuffleBag<int> bag = new ShuffleBag<int>(0, 1, 2, 3, 4, 5, 6, 7);
		// Sorting each run of 8 draws must give exactly 0..7. Three passes in a row show that the
		// bag refills after it empties and never repeats an item within a pass.
		for (int pass = 0; pass < 3; pass++)
			Assert.Equal(Enumerable.Range(0, 8), Enumerable.Range(0, 8).Select(i => bag.GetShuffleItem()).OrderBy(x => x));
		bag.GetShuffleItem();
		bag.GetShuffleItem();
		// Two items are drawn and then a shuffle is forced. The next 8 draws are still the whole
		// set, so a forced shuffle starts a full pass instead of finishing the remaining 6.
		bag.ForceShuffle();
		Assert.Equal(Enumerable.Range(0, 8), Enumerable.Range(0, 8).Select(i => bag.GetShuffleItem()).OrderBy(x => x));
	}

	[Fact]
	public void ShuffleBagManagerKeepsFirstBagAndDefaultsUnknown()
	{
		ShuffleBagManager<int> m = new ShuffleBagManager<int>();
		Assert.True(m.CreateShuffleBag("b", 7, 8));
		// A second bag under the same name is refused, and the first one (7, 8) stays. Four draws
		// therefore give each of 7 and 8 twice.
		Assert.False(m.CreateShuffleBag("b", 1, 2));
		List<int> got = Enumerable.Range(0, 4).Select(i => m.GetShuffle("b")).ToList();
		Assert.Equal(new[] { 7, 7, 8, 8 }, got.OrderBy(x => x));
		// An unknown bag name gives default(int), 0, rather than throwing.
		Assert.Equal(0, m.GetShuffle("none"));
	}

	// Returns -1 for a bad index, 1 when gems are short (nothing changes), 0 on success.
	[Theory]
	[InlineData(0, 250, 0, 50, 12100)]
	[InlineData(2, 500, 0, 0, 32100)]
	[InlineData(1, 299, 1, 299, 100)]
	[InlineData(3, 1000, -1, 1000, 100)]
	[InlineData(-1, 1000, -1, 1000, 100)]
	public void ExchangeGemsForCoins(int index, int gems, int result, int gemsAfter, int coinsAfter)
	{
		int coins = 100;
		// Row 0: 250 gems become 50 and coins go from 100 to 12100, so index 0 trades 200 gems for
		// 12000 coins. Row 2: 500 gems all go for 32000 coins. Row 1: 299 gems are not enough and
		// returns 1 with nothing changed. Indices 3 and -1 both return -1.
		Assert.Equal(result, Exchange.ExchangeWithGem(index, ref gems, ref coins));
		Assert.Equal(gemsAfter, gems);
		Assert.Equal(coinsAfter, coins);
	}

	[Fact]
	public void ExMethodEncodingsRoundTrip()
	{
		foreach (int v in new[] { 0, int.MinValue, 123456 })
		{
			// Each sample, including 0 and int.MinValue, must encode to a different int and decode
			// back to itself.
			Assert.NotEqual(v, v.IntEncry());
			Assert.Equal(v, v.IntEncry().IntDecry());
		}
		// "abc" gives standard Base64, and text with non-ASCII characters survives a round trip.
		Assert.Equal("YWJj", "abc".Base64Encry());
		Assert.Equal("金币 ok", "金币 ok".Base64Encry().Base64Decry());
	}

	// A new item is allowed only more than 6 roads after the last allowed one; a refusal does not
	// move the mark, and ending all items clears it.
	[Fact]
	public void ItemSpacingOnRoads()
	{
		ItemManager m = new ItemManager();
		// 10 is allowed and becomes the mark. 16 is only 6 past it and is refused, while 17 is 7
		// past and becomes the new mark. 23 is 6 past 17 and is refused. After EndAllItem, 18 is
		// allowed although it is only 1 past 17.
		Assert.True(m.BeCanCreateItem(10));
		Assert.False(m.BeCanCreateItem(16));
		Assert.True(m.BeCanCreateItem(17));
		Assert.False(m.BeCanCreateItem(23));
		m.EndAllItem();
		Assert.True(m.BeCanCreateItem(18));
	}
}
