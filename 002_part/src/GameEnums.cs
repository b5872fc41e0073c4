/// <summary>
/// The game's shared enums. Values follow declaration order; spellings that callers use for an
/// existing member are aliases of it.
/// </summary>
public enum STATE
{
	IDLE,
	WALK,
	RUN,
	ATTACK,
	ATTACK_IDLE,
	ATTACK_DEFENDED,
	DEFEND,
	HIT,
	SKILL,
	SPAWN,
	SPAWN2,
	RESPAWN,
	FLEE,
	DYING,
	DEAD
}


public enum GAME_MODE
{
	DUNGEON,
	SURVIVAL,
	TOURNAMENT,
	CASH_TOURNAMENT
}


public enum MUSIC_TYPE
{
	DUNGEON,
	BOSSROOM,
	VICTORY,
	DEFEAT
}


public enum PickupType
{
	Health,
	Gold,
	Gem
}


public enum PLAYER_TYPE
{
	WARRIOR,
	FEMALE_WARRIOR
}


public enum ENEMY_TYPE
{
	SKELETON,
	GOBLIN,
	GOBLIN_ARCHER,
	OGRE,
	DRAGON
}


public enum ENEMY_ATTACK_TYPE
{
	MELEE,
	RANGED
}


public enum ENEMY_BEHAVIOUR_TYPE
{
	NORMAL,
	OFENSIVE,
	DEFENSIVE
}


public enum ENEMY_ATTACK_ANIM
{
	ATTACK1,
	ATTACK2,
	ATTACK3
}


public enum ENEMY_IDLE_ANIM
{
	IDLE1,
	IDLE2
}


public enum FIREBALL_STATE
{
	IDLE,
	RUN,
	HIT
}


public enum MAGIC_STATE
{
	IDLE,
	RUN,
	HIT
}


public enum CONNECT_POINT
{
	NONE,
	LEFT,
	RIGHT,
	UP,
	DOWN
}


public enum ROOM_TYPE
{
	NORMAL,
	EXIT,
	BOSS
}


public enum ARROW_DIRECTION
{
	UP,
	DOWN,
	LEFT,
	RIGHT
}


/// <summary>
/// Index into the tutorial text box offsets: centre, raised, lowered.
/// </summary>
public enum TUTORIAL_TEXTBOX_POS
{
	CENTER,
	TOP,
	BOTTOM
}


public enum TOPICS
{
	CONTROLS,
	COMBAT,
	SKILLS,
	ITEMS,
	STORE,
	FORGE
}


public enum UPGRADE_RETURN
{
	SUCCESS,
	UNAVAIABLE,
	FAILED_BY_CHARGE,
	FAILED_BY_RANDOM
}
