// Shop, billing and slot machine kinds. SLOT_ITEM's faces 0..5 index m_ResultWord and
// SlotData.ITEM_POS; NOTHING is no face.
public enum CURRENCY_TYPE
{
	COIN,
	GEM
}

public enum PAY_CHANNEL
{
	PC_MM_WEAK,
	PC_MM_STRONG,
	PC_GAME_BASE,
	PC_WOSTORE,
	PC_WOREADER,
	PC_LINK,
	PC_SINGLE_LINK,
	PC_EGAME_OFFLINE,
	PC_EGAME_SURFING,
	CM
}

public enum SLOT_ITEM
{
	DASH = 0,
	MONEY_SMALL = 1,
	MONEY_LARGE = 2,
	DOUBLE_COIN = 3,
	DOUBLE_SOUL = 4,
	REVIVE = 5,
	NOTHING = 6
}

public enum SLOT_STATE
{
	STAY,
	FAST,
	SLOW
}

public enum MACHINE_STATE
{
	SLOT_BEGINNING,
	SLOT_SPIN,
	SLOT_SLOW,
	SLOT_DISPLAY,
	SLOT_STOP
}

public enum PANEL_FOLD_STATE
{
	FOLD,
	UNFOLD
}

public delegate void EventResult(params string[] args);
