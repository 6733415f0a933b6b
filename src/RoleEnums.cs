// Hero kinds, actions and states. RoleType and RoleSkill start at 1: callers index by value-1.
public enum RoleType
{
	MAN_HERO = 1,
	GIRL_HERO = 2,
	GIRL_DANCER = 3,
	MAN_MAGICIAN = 4,
	DEMON_HERO = 5,
	ROBOT_HERO = 6
}

public enum RoleSkill
{
	ROLE_LIFE = 1,
	ROLE_POWER = 2,
	ROLE_SOUL = 3
}

public enum AttackLevel
{
	Level_None = 0,
	Level_One = 1,
	Level_Two = 2,
	Level_Three = 3
}

public enum ROLE_ACTION
{
	ACTION_NONE,
	ACTION_TURN_LEFT,
	ACTION_TURN_RIGHT,
	ACTION_JUMP,
	ACTION_ATTACK
}

public enum CharacterState
{
	Running,
	Jumping,
	Attacking,
	Injuring,
	Dead
}

public enum DEATH_TYPE
{
	BLOCK,
	BURN,
	MONSTER
}

// Order of the hero block in Common.ITEM_KEY_NAME.
public enum Item_Type
{
	Item_Magnet,
	Item_Dash,
	Item_Treasure,
	Item_Spin,
	Item_Multi
}

public enum EFFECT_TYPE
{
	EFFECT_BLOOD,
	EFFECT_PICK,
	EFFECT_HIT,
	EFFECT_REVIVE,
	EFFECT_DEATH_HURT,
	EFFECT_DEATH_DIE,
	EFFECT_MAGICIAN_FIRE,
	EFFECT_MAGICIAN_ICE,
	EFFECT_MAGICIAN_HOLY,
	EFFECT_DOOR_BROKEN
}

// The zero value means the tutorial step has not started.
public enum TUTORIAL_STATE
{
	NONE,
	PREPARE,
	DOING,
	FINISH
}

public enum TUTORIAL_MESSAGE
{
	SHOW_TIP_LEFT,
	SHOW_TIP_RIGHT,
	SHOW_TIP_UP,
	HERO_DIE,
	DEATH_DIE
}
