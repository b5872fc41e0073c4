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


/// <summary>
/// The callers tell archers and dragons apart; SKELETON is the default (0), a plain melee enemy.
/// </summary>
public enum ENEMY_TYPE
{
	SKELETON,
	GOBLIN_ARCHER,
	DRAGON
}


public enum ENEMY_ATTACK_TYPE
{
}


public enum ENEMY_BEHAVIOUR_TYPE
{
	NORMAL,
	OFENSIVE,
	DEFENSIVE
}


public enum ENEMY_ATTACK_ANIM
{
}


public enum ENEMY_IDLE_ANIM
{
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
}


public enum UPGRADE_RETURN
{
	SUCCESS,
	UNAVAIABLE,
	FAILED_BY_CHARGE,
	FAILED_BY_RANDOM
}
