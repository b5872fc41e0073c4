/*
 * Holds the game's shared numbers, saved-key names, prices, product IDs, service keys and
 * analytics labels, plus two enums. Three statics hold the current mode, the store edition and the
 * edition flag. Nearly everything is a const or static field that other classes read directly, and
 * TimeToString is the only method.
 */
using System;

/// <summary>
/// Game-wide values and keys. Service keys and IDs are placeholders to be replaced by the
/// publisher's own.
/// </summary>
public class Constants
{
	/// <summary>
	/// Spellings that callers use for one mode are aliases. The tournament is played with drawn
	/// gear, offline or started by Nextpeer, and its kills are reported as a competitive score; the
	/// Nextpeer tournament is the duel, which opens the Nextpeer dashboard; infinite play is survival.
	/// </summary>
	public enum GAME_MODE
	{
		/// <summary>
		/// Values count from Story = 0 to TUTORIAL = 6; each alias below reuses its target's
		/// number, so infinite equals 1 and DUEL equals 3.
		/// </summary>
		Story,
		SURVIVAL,
		TOURNAMENT,
		/// <summary>
		/// This nested type is Constants.GAME_MODE, separate from the top-level GAME_MODE; a cast
		/// between them keeps the number, so TOURNAMENT_NEXTPEER (3) would become CASH_TOURNAMENT
		/// and Story (0) would become DUNGEON.
		/// </summary>
		TOURNAMENT_NEXTPEER,
		MULTIPLAYER,
		INVASION,
		TUTORIAL,
		/// <summary>
		/// Because aliases share a value, a switch cannot list both an alias and its target as
		/// cases, and ToString on such a value may return either name.
		/// </summary>
		infinite = SURVIVAL,
		TOURNAMENT_OFFLINE = TOURNAMENT,
		TOURNAMENT_COOPERATIVE = TOURNAMENT,
		TOURNAMENT_DRAW = TOURNAMENT,
		TOURNAMENT_COMPETITIVE = TOURNAMENT,
		DUEL = TOURNAMENT_NEXTPEER
	}

	/// <summary>
	/// Store editions. The regular edition sells through Google Play.
	/// </summary>
	public enum IAP_VERSIONS
	{
		REGULAR,
		AMAZON,
		SAMSUNG,
		PLAYPHONE,
		GOLD,
		GEMS,
		LORDARIO,
		/// <summary>
		/// GPLAY is 0, the same value as REGULAR, so the two compare equal.
		/// </summary>
		GPLAY = REGULAR
	}

	/// <summary>
	/// These are shared, writable state: whatever sets them changes what every reader sees. They
	/// start as Story, the regular edition and the flag off.
	/// </summary>
	public static GAME_MODE gameMode = GAME_MODE.Story;
	public static IAP_VERSIONS IAP_VERSION = IAP_VERSIONS.REGULAR;
	public static bool OI_VERSION = false;

	// Progression
	public const int MAX_WORLDS = 5;
	/// <summary>
	/// Five worlds of 8 levels make 40 levels; at MAX_STARS 3 each and STAT_POINTS_PER_STAR 1, a
	/// full set of stars is 120 stars and 120 stat points.
	/// </summary>
	public const int MAX_LEVELS = 8;
	public const int MAX_STARS = 3;
	public const int MAX_ITEM_LEVEL = 5;
	public const int MAX_UPGRADABLE_STATS = 5;
	public const int MAX_EQUIPPABLE_SKILLS = 4;
	public const int MAX_ITEM_STATS_TO_SHOW_ON_FORGE = 3;
	public const int MAX_SKILL_STATS_TO_SHOW_ON_DETAIL = 4;
	public const int MAX_SKILL_STATS_TO_SHOW_ON_UPGRADE = 5;
	public const int MAX_ENEMIES_ON_SCREEN = 12;
	public const int START_GOLD_AMOUNT = 500;
	public const int START_GEM_AMOUNT = 10;
	public const int STAT_POINTS_PER_STAR = 1;
	/// <summary>
	/// This is 4 divided by 3, about 1.333.
	/// </summary>
	public const float ASPECT_RATIO_3_4 = 4f / 3f;
	public const float TEXT_OVERLAY_DEFAULT_DURATION = 2f;
	public const float HIT_FLASH_DURATION = 0.1f;

	// Saved keys
	public const string FIRST_GAME_KEY = "FirstGame";
	public const string TUTORIAL_KEY = "TutorialProgress";
	public const string SURVIVAL_BESTWAVE_KEY = "SurvivalBestWave";
	public const string SURVIVAL_BESTTIME_KEY = "SurvivalBestTime";
	public const string SURVIVAL_HIGHSCORE_KEY = "SurvivalHighscore";
	public const string TOURNAMENT_DRAW_LOCKED_KEY = "TournamentDrawLocked";
	public const string TOURNAMENT_DRAWN_ITEM_BASE_KEY = "TournamentDrawnItem";
	public const string TOURNAMENT_UPGRADED_ITEM_BASE_KEY = "TournamentUpgradedItem";
	public const string TOURNAMENT_COMPLETED_GAMES_KEY = "TournamentCompletedGames";

	// Store
	public const int STORE_STATE_LOCKED = 0;
	public const int STORE_STATE_AVAILABLE = 1;
	public const int STORE_STATE_OWNED = 2;
	public const int STORE_STATE_EQUIPPED = 3;
	/// <summary>
	/// There are three labels, so only indices 0 to 2 exist, against four store state values 0 to
	/// 3.
	/// </summary>
	public static string[] STORE_ITEM_BUTTON = new string[] { "Buy", "Equip", "Equipped" };
	public const int TUTORIAL_GOLD_AMOUNT = 300;
	public const int TUTORIAL_GEM_AMOUNT = 5;
	public const int VUNGLE_GOLD_REWARD = 50;
	public const string TAPJOY_RECEIVEDPOINTS = "Gold received: ";

	// Survival and tournament
	public const string SURVIVAL_MODE_WORLD_INDEX = "survival";
	public const int SURVIVAL_STARTING_WAVE = 1;
	/// <summary>
	/// A tournament begins at wave 22, where survival begins at wave 1.
	/// </summary>
	public const int TOURNAMENT_STARTING_WAVE = 22;
	public const int SURVIVAL_MAX_REVIVES = 3;
	public const int SURVIVAL_MAX_ENEMIES = 12;
	public const int TOURNAMENT_GAMES_TO_SPECIAL_REWARD = 5;
	/// <summary>
	/// These ItemCost objects are single shared instances with public fields; changing cost or
	/// currency on one changes it for every caller that reads it.
	/// </summary>
	public static ItemCost TOURNAMENT_WINNER_REWARD = new ItemCost(500, ItemCost.CURRENCY_TYPE.GOLD);
	public static ItemCost TOURNAMENT_OTHERS_REWARD = new ItemCost(100, ItemCost.CURRENCY_TYPE.GOLD);
	public static ItemCost TOURNAMENT_SPECIAL_REWARD = new ItemCost(10, ItemCost.CURRENCY_TYPE.GEM);
	public static ItemCost TOURNAMENT_UPGRADE_COST = new ItemCost(50, ItemCost.CURRENCY_TYPE.GOLD);
	public static ItemCost TOURNAMENT_REDRAW_COST = new ItemCost(25, ItemCost.CURRENCY_TYPE.GOLD);

	// One-store-edition multipliers and star gems
	public const int OI_VERSION_AQUIRED_GOLD_MULTIPLIER = 2;
	public const int OI_VERSION_AQUIRED_GEM_MULTIPLIER = 2;
	/// <summary>
	/// Three entries, as many as MAX_STARS.
	/// </summary>
	public static int[] OI_VERSION_STAR_GEM_VALUE = new int[] { 1, 1, 2 };

	// In-app purchases
	public const string IAP_GOLD_PACK1 = "pvp_dd_gold_pack_01";
	public const string IAP_GOLD_PACK2 = "pvp_dd_gold_pack_02";
	public const string IAP_GOLD_PACK3 = "pvp_dd_gold_pack_03";
	/// <summary>
	/// Both arrays have six entries, while three gold pack product IDs are declared above.
	/// </summary>
	public static int[] IAP_GOLD_PACK_VALUE = new int[] { 1000, 2500, 6000, 15000, 40000, 100000 };
	public static int[] IAP_GEM_PACK_VALUE = new int[] { 10, 25, 60, 150, 400, 1000 };
	public const string GOOGLEPLAY_PUBLIC_KEY = "YOUR_GOOGLEPLAY_PUBLIC_KEY";
	public const string SAMSUNG_APPS_GROUP_ID = "YOUR_SAMSUNG_GROUP_ID";
	public const int SAMSUNG_APPS_VERSION_DEV = 1;

	// Services
	public const string URL_IOS = "YOUR_APP_STORE_URL";
	public const string NEXTPEER_GAMEKEY_ANDROID = "YOUR_NEXTPEER_GAMEKEY_ANDROID";
	public const string NEXTPEER_GAMEKEY_IOS = "YOUR_NEXTPEER_GAMEKEY_IOS";
	public const string GOOGLE_ANALYTICS_ANDROID_ID = "YOUR_GOOGLE_ANALYTICS_ID";
	public const string MAT_ADVERTISER_ID = "YOUR_MAT_ADVERTISER_ID";
	public const string MAT_CONVERTION_KEY_ANDROID = "YOUR_MAT_CONVERSION_KEY";
	public const string MAT_PACKAGE_NAME = "YOUR_PACKAGE_NAME";
	public const string ADMOB_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
	public const string PLAYHAVEN_TOKEN_ANDROID = "YOUR_PLAYHAVEN_TOKEN";
	public const string PLAYHAVEN_SECRETKEY_ANDROID = "YOUR_PLAYHAVEN_SECRET";
	public const string PLAYHAVEN_TOKEN_SAMSUNG = "YOUR_PLAYHAVEN_TOKEN_SAMSUNG";
	public const string PLAYHAVEN_SECRETKEY_SAMSUNG = "YOUR_PLAYHAVEN_SECRET_SAMSUNG";
	public const string PLAYHAVEN_TOKEN_AMAZON = "YOUR_PLAYHAVEN_TOKEN_AMAZON";
	public const string PLAYHAVEN_SECRETKEY_AMAZON = "YOUR_PLAYHAVEN_SECRET_AMAZON";
	public const string PLAYHAVEN_TOKEN_PLAYPHONE = "YOUR_PLAYHAVEN_TOKEN_PLAYPHONE";
	public const string PLAYHAVEN_SECRETKEY_PLAYPHONE = "YOUR_PLAYHAVEN_SECRET_PLAYPHONE";

	// Ad placements
	public const string PLAYHAVEN_END_GAME_WIN = "end_game_win";
	public const string PLAYHAVEN_PROMO_WIN = "promo_win";
	public const string PLAYHAVEN_PROMO_LOSE = "promo_lose";
	public const string PLAYHAVEN_RATE_GAME = "rate_game";
	public const string PLAYHAVEN_SURVIVAL = "survival_start";
	public const string PLAYHAVEN_TOURNAMENT = "tournament_start";

	// Analytics
	public const string ANALYTICS_CAT_LEVEL = "Level";
	public const string ANALYTICS_CAT_SURVIVAL = "Survival";
	public const string ANALYTICS_CAT_TOURNAMENT = "Tournament";
	public const string ANALYTICS_CAT_IAP = "IAP";
	public const string ANALYTICS_CAT_BUY = "Buy";
	public const string ANALYTICS_CAT_UPGRADE = "Upgrade";
	/// <summary>
	/// Several action strings repeat across categories, Completed and Started among them, so an
	/// action is told apart only together with its category constant.
	/// </summary>
	public const string ANALYTICS_ACT_LEVEL_CHOSEN = "Chosen";
	public const string ANALYTICS_ACT_LEVEL_COMPLETED = "Completed";
	public const string ANALYTICS_ACT_LEVEL_FAILED = "Failed";
	public const string ANALYTICS_ACT_SURVIVAL_STARTED = "Started";
	public const string ANALYTICS_ACT_SURVIVAL_COMPLETED = "Completed";
	public const string ANALYTICS_ACT_SURVIVAL_REVIVED = "Revived";
	public const string ANALYTICS_ACT_TOURNAMENT_STARTED = "Started";
	public const string ANALYTICS_ACT_TOURNAMENT_COMPLETED = "Completed";
	public const string ANALYTICS_ACT_BUY_GOLD = "BuyGold";
	public const string ANALYTICS_ACT_BUY_GEMS = "BuyGems";
	public const string ANALYTICS_ACT_BUY_CONSUMABLE = "BuyConsumable";
	public const string ANALYTICS_ACT_UPGRADE_GOLD = "UpgradeGold";
	public const string ANALYTICS_ACT_UPGRADE_GEMS = "UpgradeGems";
	public const string FLURRY_PURCHASE = "Purchase";
	public const string FLURRY_IAP = "IAP";
	public const string FLURRY_IAP_CLICK = "IAPClick";
	public const string FLURRY_START_LEVEL = "StartLevel";
	public const string FLURRY_LEVEL_CHOSEN = "LevelChosen";

	/// <summary>
	/// Minutes and seconds, hours dropped: 125 gives "02:05".
	/// </summary>
	public static string TimeToString(float time)
	{
		// The cast truncates toward zero before the span is built, so 125.9 seconds shows as
		// "02:05". Hours are read into the span but not printed, so 3725 seconds (1 h 2 min 5 s)
		// also shows "02:05".
		TimeSpan span = TimeSpan.FromSeconds((long)time);
		// D2 pads each part to two digits, so 7 minutes 3 seconds gives "07:03".
		return string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
	}
}
