/*
 * Holds the game scene's shared state and drives its flow: pausing, the store and world-select
 * screens, audio toggles, gold and score, pooled enemies, arrows and chests, and level end. Awake
 * stores the single instance in m_instance, and the static methods reach scene objects through it,
 * so none of them may run before Awake. Start reads saved progress, branches on the static
 * gameMode to prepare dungeon, survival or tournament play, then fills the arrow and chest pools.
 * Enemies come from enemiesPool, which PreloadEnemies fills and UnloadEnemies empties;
 * ActivateEnemy copies pooled instances into the fixed-size enemies array. Pausing is done through
 * Time.timeScale together with the static paused flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Globals : MonoBehaviour 
{
	public GUISkin mySkin;
	public GUISkin mySkinBack;
  //FOR CAMERA SHAKING
	public bool cameraShaking = false;
	
	//Child UI object objects
	public GameObject pauseMenu;
	public UILabel SFXButtonLabel;
	public UILabel MusicButtonLabel;
	public GameObject storeButton;
	public GameObject pauseMenuMainMenuButton;
	public GameObject pauseMenuQuitButton;
	
    /// <summary>
    /// Static fields like this one are shared by every script and persist across scene loads, so
    /// Start must assign them again each time a scene begins.
    /// </summary>
    [System.NonSerialized]
	public static GameObject achievementMsg; //child object with achievementMsg

    [System.NonSerialized]
	public static AudioListener audioListener;
    [System.NonSerialized]
	public static AudioSource audioSource;
	public AudioClip[] dungeonMusics;
	public AudioClip bossRoomMusic;
	public AudioClip victoryAudio;
	public AudioClip defeatAudio;
	
    [System.NonSerialized]
	public static int score;
    [System.NonSerialized]
	public static GameObject PointsText;
    /// <summary>
    /// Each AddScore call adds one kill, whatever points it adds, and ResetLevelMetrics sets this
    /// back to zero.
    /// </summary>
    [System.NonSerialized]
	public static int levelKills;  //keeps track of how many kills in the current level
    [System.NonSerialized]
	public static int levelGold;  //keeps track of how many gold earned in current level
    [System.NonSerialized]
	public static int levelTotalEnemies;  //worth more points depending how many enemies is possible to spawn
    /// <summary>
    /// Pool of MAX_ARROWS arrow instances created in Start; ActivateArrow hands out the first
    /// inactive one.
    /// </summary>
    [System.NonSerialized]
	public static GameObject[] arrows;
    /// <summary>
    /// Raised by ActivateEnemy and lowered by DeactivateEnemy, but only in dungeon mode.
    /// </summary>
    [System.NonSerialized]
	public static int enemiesActive;
    /// <summary>
    /// Dungeon-only pool of MAX_ENEMIES_ON_SCREEN chests; it stays null in other modes because
    /// InitChests builds it only for the dungeon.
    /// </summary>
    [System.NonSerialized]
	public static GameObject[] chests;
    [System.NonSerialized]
	public static GameObject bossChest;
	
    /// <summary>
    /// One slot per enemy that may be on screen, created with MAX_ENEMIES_ON_SCREEN entries in
    /// Start; a null or inactive slot is free for ActivateEnemy, and the whole array is sent to the
    /// player whenever it changes.
    /// </summary>
    [System.NonSerialized]
	public static GameObject[] enemies;
	public int[] lastEnemyIndexPerLevel; //last index of the type of skeletons for each level
	/// <summary>
	/// Cleared by DungeonSetEnemiesPrefabs; PreloadEnemies reads DungeonLevelInfo.enemiesPrefabs,
	/// not this list.
	/// </summary>
	public List<GameObject[]> enemiesPrefabs;//List of prefabs to load from each level
	/// <summary>
	/// Number of instances PreloadEnemies creates for each prefab.
	/// </summary>
	public int maxTotalEnemies;
	/// <summary>
	/// How many instances of a prefab ActivateEnemy scans for a free one; it must not exceed
	/// maxTotalEnemies, the length of each pooled array.
	/// </summary>
	public int maxTotalEnemiesScreen;
	
	/// <summary>
	/// The single boss instance, created by PreloadBoss and hidden until ActivateBoss; when null,
	/// SetBossAvailable and ActivateBoss do nothing.
	/// </summary>
	public GameObject bossPool;  //Boss only, is needed to preloaded
	/// <summary>
	/// Indexed as [enemy type][prefab variant][instance]; the enemy type numbers in an
	/// EnemySpawnPoint's list select the first index.
	/// </summary>
	public List<List<GameObject[]>> enemiesPool;
	
    [System.NonSerialized]
	public static EnemyConfig[] ogreTypes;
    /// <summary>
    /// Set together with Time.timeScale by the pause methods; ActivateEnemy spawns nothing while it
    /// is true.
    /// </summary>
    [System.NonSerialized]
	public static bool paused;
    [System.NonSerialized]
	public static bool lost;
    [System.NonSerialized]
	public static bool achievementUnlocked;
    [System.NonSerialized]
	public static bool weaponsMenuActive = false;
	public GameObject weaponsMenu;
	public GUIText balanceTxt;
	public UILabel balanceLabel;
	public UILabel killsLabel;
	public UILabel starsLabel;
	public UILabel tournamentGoldLabel;
	public UILabel tournamentGemsLabel;
	public int worldIndex = 0;
	public int dungeonIndex = 0;
	
	public GameObject loadingUI;
	public GameObject fakeLoadingUI;
	
	public GameObject storeNextButton;
	
	//TUTORIAL
	public GameObject itemSlots;
	public GameObject itemForge;
	
	public GameObject textOverlay;
	
	//CHILD clasSES
	public GameObject tutorial;
	
	//HIDDEN PUBLIC VARS
    [System.NonSerialized]
	public static bool[] weaponsUnlocked;
    [System.NonSerialized]
	public static GameObject thePlayer;
    [System.NonSerialized]
	public static PlayerController thePlayerController;
    [System.NonSerialized]
	public static GameObject arrowTarget;
	
	public GameObject store;
	public GameObject worldSelect;
	public GameObject tournamentStore;
	public GameObject statUpgrade;
	public GameObject warriorButton; //left side menu PLAYER status
	
	public GameObject endLevel;
	public GameObject reviveScreen;
	
    [System.NonSerialized]
	public static GameObject portal;
    [System.NonSerialized]
	public static GameObject spawnEffect;
	
    [System.NonSerialized]
	public static int currentAchievement;
    [System.NonSerialized]
	public static int currentAchievementScore;
    [System.NonSerialized]
	public static IAP iap;
	
	//questions callbacks
    [System.NonSerialized]
	public static ButtonAction actionOK;
    [System.NonSerialized]
	public static ButtonAction actionCancel;

	public GameObject dungeonGO;
	public GameObject survivalGO;
	public GameObject tournamentGO;

	//Camera Layer for Map thingie
	public GameObject mapCamera;


	//-------- Singleton Monobehaviour-------------------------------------
    [System.NonSerialized]
	public static Globals m_instance;
	
	/// <summary>
	/// Creates both lists up front so DungeonSetEnemiesPrefabs can clear and PreloadEnemies can add
	/// before anything else fills them.
	/// </summary>
	public Globals()
	{
		enemiesPrefabs = new List<GameObject[]>();
		enemiesPool = new List<List<GameObject[]>>();
	}


	//---------------------- Constants ---------------------------------------------
    [System.NonSerialized]
	public static GAME_MODE gameMode = GAME_MODE.DUNGEON;
    [System.NonSerialized]
	public static string WEAPONS_PREF_NAME = "Weapon";
    [System.NonSerialized]
	public static string OPENFEINT_LD_KILLS = "205853"; //OpenFeint Leader Board id for kills
    [System.NonSerialized]
	public static string OPENFEINT_LD_GOLD_COLLECTED = "335823"; //OpenFeint Leader Board id for gold collected
    [System.NonSerialized]
	public static string[] OPENFEINT_ACHIEVEMENTS = new string[]{"333434", "333474", "333444", "333464", "333494", "333504"};
    /// <summary>
    /// Kill counts matched by index to the achievement ids above; LoadPlayerPrefs reads the entry
    /// at the saved achievement index.
    /// </summary>
    [System.NonSerialized]
	public static int[] OPENFEINT_ACHIEVEMENTS_KILLS = new int[]{10, 20, 60, 150, 1000, 4000};
    [System.NonSerialized]
	public static string[] OPENFEINT_ACHIEVEMENTS_MESSAGE = new string[]{
		"Blue wave explosion unlocked!\n\n Use it to damage enemies near you.",
		"",
		"Pink whirlwind unlocked!\n\n It is similar to blue wave, but causes bigger damage.",
		"Lightning bolts unlocked!\n\n Bolts will hit all enemies, regardless where they are."};
    [System.NonSerialized]
	public static string OPENFEINT_ACHIEVEMENTS_FEMALE = "352714";
    [System.NonSerialized]
	public static int EXTRA_FEMALE_PRICE = 4000;
    /// <summary>
    /// One price per weapon, lined up with WEAPONS_TOTAL entries in weaponsUnlocked.
    /// </summary>
    [System.NonSerialized]
	public static int[] WEAPONS_PRICE = new int[]{0, 400, 600, 800};
    [System.NonSerialized]
	public static string OPENFEINT_ACHIEVEMENTS_END_1 = "374874";

	//Buttons Texts
    [System.NonSerialized]
	public static string BTN_MUSIC_ON = "Music On";
    [System.NonSerialized]
	public static string BTN_MUSIC_OFF = "Music Off";
    [System.NonSerialized]
	public static string BTN_SFX_ON = "SFx On";
    [System.NonSerialized]
	public static string BTN_SFX_OFF = "SFx Off";
    /// <summary>
    /// Static initializers run in textual order, so this reads EXTRA_FEMALE_PRICE after it is set
    /// and gives "Unlock  @ 4000"; placed above that field it would read 0.
    /// </summary>
    [System.NonSerialized]
	public static string BTN_FEMALE_UNLOCK = "Unlock  @ "+EXTRA_FEMALE_PRICE;
    [System.NonSerialized]
	public static string BTN_FEMALE = "Female Warrior";
    [System.NonSerialized]
	public static string TXT_BALANCE = "Your Balance: @ ";
    /// <summary>
    /// Starts as BTN_MUSIC_ON; SetMusic replaces it with localized text.
    /// </summary>
    [System.NonSerialized]
	public static string musicBtnTxt = BTN_MUSIC_ON;
    [System.NonSerialized]
	public static string sfxBtnTxt = BTN_SFX_ON;
    [System.NonSerialized]
	public static bool musicOn = true;
    [System.NonSerialized]
	public static bool sfxOn = true;
	
    /// <summary>
    /// Dungeon level, loaded from the "level" key with 1 as the default.
    /// </summary>
    [System.NonSerialized]
	public static int level = 1;
    [System.NonSerialized]
	public static string ANIM_WALK = "walk";
    [System.NonSerialized]
	public static string ANIM_RUN = "run";
    [System.NonSerialized]
	public static string ANIM_JUMP = "jump";
    [System.NonSerialized]
	public static string ANIM_ATTACK1 = "attack1";
    [System.NonSerialized]
	public static string ANIM_ATTACK2 = "attack2";
    [System.NonSerialized]
	public static string ANIM_ATTACK3 = "attack3";
    [System.NonSerialized]
	public static string ANIM_ATTACK4 = "attack4";
    [System.NonSerialized]
	public static string ANIM_ATTACK5 = "attack3";
    [System.NonSerialized]
	public static string ANIM_ATTACK6 = "attack6";
    [System.NonSerialized]
	public static string ANIM_ATTACK7 = "attack7";
    [System.NonSerialized]
	public static string ANIM_IDLE = "idle";
    [System.NonSerialized]
	public static string ANIM_IDLE1 = "idle1";
    [System.NonSerialized]
	public static string ANIM_IDLE2 = "idle2";
    [System.NonSerialized]
	public static string ANIM_DEFENCE1 = "defence1";
    [System.NonSerialized]
	public static string ANIM_HIT1 = "hit1";
    [System.NonSerialized]
	public static string ANIM_HIT2 = "hit2";
    [System.NonSerialized]
	public static string ANIM_HIT3 = "hit3";
    [System.NonSerialized]
	public static string ANIM_DEATH1 = "death1";
    [System.NonSerialized]
	public static string ANIM_MAGIC = "magic";
    [System.NonSerialized]
	public static string TAG_FLOOR_COLLIDER = "Floor collider";
    [System.NonSerialized]
	public static string TAG_PLAYER = "Player";

    [System.NonSerialized]
	public static string PREFAB_ARROW = "Prefabs/arrow";
    [System.NonSerialized]
	public static string PREFAB_CHEST = "Prefabs/chest";
    [System.NonSerialized]
	public static string PREFAB_BOSS_CHEST = "Prefabs/chest_Boss";
    [System.NonSerialized]
	public static string PREFAB_WARRIOR = "Prefabs/warrior_opt";
    [System.NonSerialized]
	public static string PREFAB_WARRIOR_FEMALE = "Prefabs/girl_warrior";
	
    [System.NonSerialized]
	public static int LEVELS_TOTAL = 12;
    [System.NonSerialized]
	public static string LEVELS_PREF_NAME = "Level";
    [System.NonSerialized]
	public static int MAX_ARROWS = 2;
    /// <summary>
    /// Sets the length of the enemies array and the chests pool, and the slot count that
    /// ActivateEnemy, DeactivateEnemy and NotifyWayPoint loop over.
    /// </summary>
    [System.NonSerialized]
	public static int MAX_ENEMIES_ON_SCREEN = 12;
    [System.NonSerialized]
	public static int MAX_OGRES_ON_SCREEN = 2;
    [System.NonSerialized]
	public static int MAX_GOBLIN_ARCHERS_ON_SCREEN = 2;
    /// <summary>
    /// Copies the value of MAX_ENEMIES_ON_SCREEN, 12, when initialized; changing the other field
    /// later does not change this one.
    /// </summary>
    [System.NonSerialized]
	public static int MAX_SKELETONS_ON_SCREEN = MAX_ENEMIES_ON_SCREEN;
    [System.NonSerialized]
	public static int TOTAL_SKELETON_TYPES = 14;
    [System.NonSerialized]
	public static int WEAPONS_TOTAL = 4;
	
	/// <summary>
	/// Turns the store on or off and calls PauseGame or ResumeGame to match.
	/// </summary>
	public void ActivateStore(bool active)
	{
		store.SetActive(active);
		
		// Activating the store pauses the game and hiding it resumes the game, as ShowStore does
		// with timeScale.
		if (active)
			PauseGame();
		else
			ResumeGame();
	}
	
	public void OnApplicationPause(bool status)
	{
		// Runs only when the app goes to the background and the game is not already paused.
		if (status && !paused)
		{
			// While the tournament store is showing, no pause menu is opened over it.
			if (tournamentStore.activeSelf == false)
				PauseGame();	
		}
	}
	
	//-----------------------------------TJ--------
	public void CheckTapJoy()
	{
	}
	
	public void FreeGold()
	{
		CheckTapJoy();
	}
	
	/// <summary>
	/// The gold argument only appears in the popup text; nothing is credited here, only the current
	/// gold is saved.
	/// </summary>
	public void FreeGoldReceived(int gold)
	{
	    Profile.SaveGold();
		PopUpManager.GetInstance().Show(string.Empty, Constants.TAPJOY_RECEIVEDPOINTS + gold, 
		                                PopUpManager.PopUpButtons.BACK_BUTTON, null, null, 0);
	}
	//-----------------------------------TJ--------
	
	//initialize IAP component
	public void InitIAP()
	{
		// The IAP component is found by object name once and cached in the static field for later
		// purchases.
		if (iap == null)
			iap = (IAP) GameObject.Find("IABAndroidManager").GetComponent(typeof(IAP));
		// A pack bought here credits its own gold only, not what an unfinished purchase left.
		iap.ResetProducts();
	}
	
	//Requests In App Purchase with google
	public void PurchasePack1()
	{
		Debug.Log("PurchasePack1");
		InitIAP();
		// The amount is set on the IAP component before BuyProduct, so the gold value is already
		// known when the purchase finishes; pack 1 uses entry 0.
		iap.goldAmount = Constants.IAP_GOLD_PACK_VALUE[0];
		iap.BuyProduct(Constants.IAP_GOLD_PACK1);
	}
	
	public void PurchasePack2()
	{
		Debug.Log("PurchasePack2");
		InitIAP();
		iap.goldAmount = Constants.IAP_GOLD_PACK_VALUE[1];
		iap.BuyProduct(Constants.IAP_GOLD_PACK2);
	}
	
	public void PurchasePack3()
	{
		Debug.Log("PurchasePack3");
		InitIAP();
		iap.goldAmount = Constants.IAP_GOLD_PACK_VALUE[2];
		iap.BuyProduct(Constants.IAP_GOLD_PACK3);
	}
	
	//called when pack is bought when there is connection available
	public void PurchasedItemPack(int pack)
	{
		// Pack numbers start at 1, so pack 2 credits IAP_GOLD_PACK_VALUE[1]. AddGold also counts
		// the amount into levelGold and refreshes the labels.
		AddGold (Constants.IAP_GOLD_PACK_VALUE[pack-1]);
		Profile.SaveGold();
	}
	
     
	//-------- Static Methods -----------------------------------------	
	public static void LoadPlayerPrefs()
	{
		//loads achievements
		currentAchievement = PlayerPrefs.GetInt("Current Achievement", 0);
		// When every achievement is already earned the index is past the end, so
		// currentAchievementScore keeps its previous value instead of reading out of range.
		if (currentAchievement < OPENFEINT_ACHIEVEMENTS.Length)
			currentAchievementScore = OPENFEINT_ACHIEVEMENTS_KILLS[currentAchievement];
							
		score = PlayerPrefs.GetInt("score", 0);
		level = PlayerPrefs.GetInt("level", 1);
		
		weaponsUnlocked = new bool[WEAPONS_TOTAL];
		for(int i=0; i<WEAPONS_TOTAL; i++)
		{
			// Any stored value other than 0 counts as unlocked; a missing key reads 0 and stays
			// locked.
			weaponsUnlocked[i] = PlayerPrefs.GetInt (WEAPONS_PREF_NAME + i, 0) == 0 ? false : true;
		}
	}
	
	/// <summary>
	/// Only score and the achievement index are written to PlayerPrefs; level is reset in memory
	/// only and its stored key is left as it was.
	/// </summary>
	public static void ResetPlayerPrefs()
	{
		PlayerPrefs.SetInt("score", 0);
		score = 0;
		level = 1;//dungeon level
		PlayerPrefs.SetInt("Current Achievement", 0);
		currentAchievement = 0;
	}	
	
	/// <summary>
	/// Only score and gold are written here; level and the unlocked weapons are not.
	/// </summary>
	public static void SavePlayerPrefs()
	{
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("gold", Profile.gold);
	}
	
	/// <summary>
	/// Same save as SavePlayerPrefs, and it also clears the "post_facebook" key.
	/// </summary>
	public void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("gold", Profile.gold);
		PlayerPrefs.SetInt("post_facebook", 0);//Facebook report
	}
	
	public static void CheckAchievement()
	{
	}
	
	public void ShowOverlayTextReceiver(string text)
	{
		ShowOverlayText(text, Constants.TEXT_OVERLAY_DEFAULT_DURATION);
	}
	
	public static void ShowOverlayText(string text)
	{
		ShowOverlayText(text, Constants.TEXT_OVERLAY_DEFAULT_DURATION);
	}
	
	/// <summary>
	/// Static methods cannot start coroutines, so the TextOverlay coroutine runs on m_instance; the
	/// overlay stays until the duration ends or RemoveOverlayText stops it.
	/// </summary>
	public static void ShowOverlayText(string text, float duration)
	{
		m_instance.StartCoroutine(((TextOverlay) m_instance.textOverlay.GetComponent(typeof(TextOverlay))).ShowText(text, duration));		
	}
	
	public static void RemoveOverlayText()
	{
		((TextOverlay) m_instance.textOverlay.GetComponent(typeof(TextOverlay))).StopText();	
	}
	
	/// <summary>
	/// All counters are padded to five digits by the "00000" format, so 42 becomes "00042"; larger
	/// numbers show all their digits.
	/// </summary>
	public void UpdateGoldUI()
	{
		balanceTxt.guiText.text = "Your Balance: " + Profile.gold.ToString("00000") + " chests";
		
		balanceLabel.text = string.Empty + Profile.gold.ToString("00000");
		tournamentGoldLabel.text = string.Empty + Profile.gold.ToString("00000");
		
		killsLabel.text = string.Empty + Profile.gem.ToString("00000");		
		tournamentGemsLabel.text = string.Empty + Profile.gem.ToString("00000");
	
		// The "000/" format pads and adds a slash, so 7 stars gives "007/" followed by the padded
		// total stars available across all levels and worlds.
		starsLabel.text = string.Empty + PlayerPrefs.GetInt ("totalStars").ToString("000/") + (Constants.MAX_LEVELS * Constants.MAX_STARS * Constants.MAX_WORLDS).ToString("000");
	}
	
	/// <summary>
	/// Goes through Profile for the stored balance and also counts the amount into this level's
	/// gold.
	/// </summary>
	public static void AddGold(int x)
	{
		Profile.AddGold(x);	
		m_instance.UpdateGoldUI();
		levelGold += x;
	}
	
	public static void AddGem(int x)
	{
		Profile.AddGem(x);
		m_instance.UpdateGoldUI();
	}
	
	public void AddFreeGold(int x)
	{
		print("Free GOLD");
	}	
	
	/// <summary>
	/// Points go to the run score, but each call counts exactly one kill whatever x is, so callers
	/// must call once per kill.
	/// </summary>
	public static void AddScore(int x)
	{
		score += x;
		m_instance.UpdateGoldUI();
		CheckAchievement();
		levelKills++;

		// The portal is looked up by name once and then cached in the static field.
		if (portal == null)
			portal = GameObject.Find("_portal");
	}
	
	
	
	public void Awake()
	{
		// Set first, because every static method reaches the scene through this instance.
		m_instance = this;

		
		//female / male pick
		int playerPrefab = PlayerPrefs.GetInt("character", 1);
		GameObject destroyWarrior = null;
		// A "character" value of 1, which is also the default, keeps warrior_opt and removes
		// girl_warrior; any other value keeps the female warrior.
		if (playerPrefab == 1)
			destroyWarrior = GameObject.Find("girl_warrior");
		else
			destroyWarrior = GameObject.Find("warrior_opt");
		
Destroy(destroyWarrior);
	}
	
	public void Start()
	{		
		// Start reads the player, camera and scene roots, loads progress, prepares the chosen
		// mode, builds the pools, sets up audio and then chooses which menu to show.
		ShowLoading(loadingUI, false);
		//characters in game
		thePlayer = GameObject.FindWithTag("Player");
		thePlayerController = ((PlayerController) thePlayer.GetComponent(typeof(PlayerController)));
		
		arrowTarget = GameObject.FindWithTag("ArrowTarget");
		
		LoadPlayerPrefs();
		
		// camera and SmoothFollow are read from this same GameObject, so the component must sit on
		// the camera.
		float currentAspect = camera.aspect;
		// At an aspect ratio at or below the 3:4 constant the view is narrower, so the follow
		// camera moves 5 units back and 5 units up to keep more of the scene in view.
		if (!(currentAspect > Constants.ASPECT_RATIO_3_4))//ipad aspect ratio	
		{
			SmoothFollow follow = (SmoothFollow) transform.GetComponent(typeof(SmoothFollow));
			follow.distance += 5f;
			follow.height += 5f;	
		}
		
		dungeonGO = GameObject.Find("Dungeon");
		survivalGO = GameObject.Find("Survival");
		tournamentGO = GameObject.Find("Tournament");

		// Each mode prepares itself through a message to its own scene object; only dungeon mode
		// loads enemy prefab lists here, and the other modes hide the store button.
		if (gameMode == GAME_MODE.DUNGEON)
		{
			
			dungeonGO.SendMessage("LoadWorldsXML");
			dungeonGO.SendMessage("Initialize");
			DungeonSetEnemiesPrefabs();
		}
		else if (gameMode == GAME_MODE.SURVIVAL)
		{
			survivalGO.SendMessage("PrepareSurvival");
			StoreButton(false);
		}
		else if (gameMode == GAME_MODE.TOURNAMENT)
		{
			tournamentGO.SendMessage("Init");
			StoreButton(false);
		}
		// --------------CASH TOURNAMENT --------
		else if (gameMode == GAME_MODE.CASH_TOURNAMENT)
		{
			tournamentGO.SendMessage("Init");  
			StoreButton(false);
		}
		//-------------------------------
		
		enemies = new GameObject[MAX_ENEMIES_ON_SCREEN];

		// The arrow pool is created once per scene, and DisableFireball leaves every arrow idle so
		// ActivateArrow can find it inactive.
		GameObject arrowPref = (GameObject) Resources.Load(PREFAB_ARROW, typeof(GameObject));
		arrows = new GameObject[MAX_ARROWS];
		for(int i=0; i<MAX_ARROWS; i++)
		{
			arrows[i] = (GameObject) Instantiate(arrowPref);
			arrows[i].SendMessage("DisableFireball");
		}
	
		// Must follow the mode setup, since it builds chests only when gameMode is DUNGEON.
		InitChests();
		
		PointsText = GameObject.Find("_points");
		achievementMsg = GameObject.Find("_achievementMsg");
		achievementMsg.SetActiveRecursively(false);
		// paused and timeScale are reset because they are static and survive the scene load; in
		// dungeon mode ShowWorldSelect below sets timeScale back to 0.
		paused = false;
		Time.timeScale = 1.0f;
		lost = false;
		ResetLevelMetrics();
		
		//----------audio
		audioListener = (AudioListener) GetComponent(typeof(AudioListener));
		audioSource = (AudioSource) GetComponent(typeof(AudioSource));
		// Applies the saved SFX state to AudioListener.volume now that the audio components are
		// found.
		SetSfx(sfxOn);
		
		//-------------map
		mapCamera = GameObject.Find("_MapCamera");

		
		// Plays a dungeon track, or none if music is off, before any menu is shown.
		StartMusic();
		UpdateGoldUI();
		
		statUpgrade.SetActive(false);
		itemForge.SetActive(false);
		// A missing FIRST_GAME_KEY means the first launch: a fake loading screen opens the store
		// flow instead of world select.
		if (PlayerPrefs.GetInt(Constants.FIRST_GAME_KEY, 0) == 0)
		{
			StartCoroutine(FirstPlayFakeLoading());
			NGUITools.SetActive(worldSelect, false);		
			tournamentStore.SetActive(false);		
		}
		else
		{
			fakeLoadingUI.SetActive(false);
			if (gameMode == GAME_MODE.DUNGEON)
			{
				tournamentStore.SetActive(false);
				store.SetActive(false);		
				// Dungeon mode opens on world select, which also stops time and clears any pools.
				ShowWorldSelect();
			}
			else if (gameMode == GAME_MODE.SURVIVAL)
			{
				NGUITools.SetActive(worldSelect, false);		
				store.SetActive(false);		
			}
			else if (gameMode == GAME_MODE.TOURNAMENT)
			{
				NGUITools.SetActive(worldSelect, false);		
				store.SetActive(false);		
			}
			else if (gameMode == GAME_MODE.CASH_TOURNAMENT)
			{
				NGUITools.SetActive(worldSelect, false);		
				store.SetActive(false);		
			}
			
			
		}

		UpdateWarriorFaceDraw();

		// During the first game the store button stays hidden until the tutorial step reaches 9.
		if (PlayerPrefs.GetInt(Constants.FIRST_GAME_KEY, 0) == 0 && PlayerPrefs.GetInt(Constants.TUTORIAL_KEY, 0) < 9)
		{
			StoreButton(false);		
		}


        // Dungeon and survival offer a main-menu button in the pause menu; the tournament modes
        // show a quit button instead.
        if (gameMode == GAME_MODE.DUNGEON ||
        	gameMode == GAME_MODE.SURVIVAL)
        {
        	pauseMenuMainMenuButton.SetActive(true);
        	pauseMenuQuitButton.SetActive(false);
        }
        else
        {
        	pauseMenuMainMenuButton.SetActive(false);
        	pauseMenuQuitButton.SetActive(true);
        }
	}
	
	public void StoreButton(bool active)
	{
		storeButton.SetActiveRecursively(active);
	}

	/// <summary>
	/// Shows the fake loading screen for one physics step, then presses the store's next button by
	/// message and hides the screen.
	/// </summary>
	public IEnumerator FirstPlayFakeLoading()
	{
		fakeLoadingUI.SetActive(true);
		yield return new WaitForFixedUpdate();
		storeNextButton.SendMessage("Send");
		fakeLoadingUI.SetActive(false);
		
	}
	
	/// <summary>
	/// Back from the store leads to world select in dungeon mode and to the main menu in survival;
	/// any other mode does nothing.
	/// </summary>
	public void StoreBackButton()
	{
		if (gameMode == GAME_MODE.DUNGEON)
			ShowWorldSelect();
		else if (gameMode == GAME_MODE.SURVIVAL)
			StartCoroutine(LoadMainMenu());
	}
	
	public void ResetLevelMetrics()
	{
		enemiesActive = 0;
		levelKills = 0;
		levelGold = 0;
		levelTotalEnemies = 0;		
	}
	
	/// <summary>
	/// With no boss preloaded, the spawn points are left unchanged and the portal stays open.
	/// </summary>
	public void SetBossAvailable(GameObject exitRoom)
	{
		if (bossPool == null)
			return;
		
		Component[] enemySpawnPoints = exitRoom.GetComponentsInChildren(typeof(EnemySpawnPoint));
		
		for(int i=0; i<enemySpawnPoints.Length; i++)
			((EnemySpawnPoint) enemySpawnPoints[i]).bossAvailable = true;
		
		// Every child of the exit room receives SetPortalClosed, so the room stays closed while
		// the boss is available.
		exitRoom.BroadcastMessage("SetPortalClosed");		
	}
	
	//load boss
	public void PreloadBoss(string bossName)
	{
		// An empty name clears bossPool, which turns off the boss path in SetBossAvailable and
		// ActivateBoss.
		if (!bossName.Equals(string.Empty))
		{
			bossPool = (GameObject) Instantiate(Resources.Load("Prefabs/" + bossName, typeof(GameObject)) as GameObject);
			// The boss stays inactive in the scene until ActivateBoss places it.
			bossPool.SetActiveRecursively(false);
			((enemy01) bossPool.GetComponent(typeof(enemy01))).isBoss = true;
		}
		else
			bossPool = null;
	}
	
	public void BossRoomEnter()
	{
		// The boss message stays two seconds longer than the default overlay.
		ShowOverlayText(Localization.instance.Get("STR_BOSS_ROOM_ENTER"), Constants.TEXT_OVERLAY_DEFAULT_DURATION + 2);
		ChangeMusic(MUSIC_TYPE.BOSSROOM);
	}

	public void DungeonSetEnemiesPrefabs()
	{
		enemiesPrefabs.Clear();		
		dungeonGO.SendMessage("SetEnemiesPrefabs2");		
	}
		
	/// <summary>
	/// Appends to enemiesPool without clearing it, so UnloadEnemies must run before it is called
	/// again. Example: two entries with 3 and 1 prefabs and maxTotalEnemies 5 create 4 × 5 = 20
	/// hidden instances.
	/// </summary>
	public void PreloadEnemies()
	{
		for(int i=0; i<DungeonLevelInfo.enemiesPrefabs.Count; i++)
		{
			List<GameObject[]> enemiesPerPrefab = new List<GameObject[]>();
			for(int j=0; j<DungeonLevelInfo.enemiesPrefabs[i].Length; j++)
			{
				GameObject[] instances = new GameObject[maxTotalEnemies];
				for( int k=0; k<instances.Length; k++)
				{
					instances[k] = (GameObject) Instantiate(DungeonLevelInfo.enemiesPrefabs[i][j]);	
					instances[k].SetActiveRecursively(false);
					// Inactive instances are also parked at y = -10000, far below the level.
					int unknownHiddenArea = -10000;
					Vector3 pos = instances[k].transform.position;
					pos.y = unknownHiddenArea;	
					instances[k].transform.position = pos;
				}
				
				enemiesPerPrefab.Add(instances);
			}
			
			enemiesPool.Add(enemiesPerPrefab);
		}
	}
	
	/// <summary>
	/// Destroys every pooled instance and empties the pool; the enemies array is not cleared here.
	/// </summary>
	public void UnloadEnemies()
	{
		for(int i=0; i<enemiesPool.Count; i++)
		{
			for(int j=0; j<enemiesPool[i].Count; j++)
			{
				for(int k=0; k<enemiesPool[i][j].Length; k++)
				{
					Destroy(enemiesPool[i][j][k].gameObject);
				}
			}
		}
		
		enemiesPool.Clear();
	}
	
	public void UnloadBoss()
	{
		if (bossPool != null)
		{
			Destroy(bossPool.gameObject);	
		}
	}
	
	
	
	
	public void StartMusic()
	{
		ChangeMusic(MUSIC_TYPE.DUNGEON);
	}
	
    public void InitChests()
    {
		// Only dungeon mode gets chests: twelve regular ones plus a single boss chest, all
		// inactive.
		if (gameMode == GAME_MODE.DUNGEON)
		{
	        GameObject chestPrefap = (GameObject) Resources.Load(PREFAB_CHEST, typeof(GameObject));
	        chests = new GameObject[MAX_ENEMIES_ON_SCREEN];
			for(int i=0; i<chests.Length; i++)
			{
		        chests[i] = (GameObject) Instantiate(chestPrefap);
				chests[i].SetActive(false);
			}			
				  
			bossChest = (GameObject) Instantiate((GameObject) Resources.Load(PREFAB_BOSS_CHEST, typeof(GameObject)));
			bossChest.SetActive(false);
		}
    }
	
	
	/// <summary>
	/// Picks the first inactive chest; when all are in use, it takes an active chest that is not
	/// visible. If none qualifies, no chest appears. The boss chest is used only while it is
	/// inactive.
	/// </summary>
	public static void ActivateChest(Vector3 pos, int amount, bool isBoss)
	{
		GameObject chest = null;
		if (!isBoss)
		{
			for(int i=0; i<chests.Length; i++)
			{
				if (!chests[i].activeSelf)
				{
					chest = chests[i];		
					break;
				}
			}
			
			if (chest == null)
			{
				for(int i=0; i<chests.Length; i++)
				{		
					if (chests[i].activeSelf && !((Pickup) chests[i].GetComponent(typeof(Pickup))).IsVisible())
					{
						chest = chests[i];		
						break;
					}
				}
			}

		}
		else if (!bossChest.activeSelf)
		{
			chest = bossChest;		
		}
		
		if ( chest != null)
		{
			// Velocity is cleared first so a reused chest does not keep its old motion.
			chest.rigidbody.velocity = Vector3.zero;
			chest.transform.position = pos;
			// Only x and z come from pos; the height is set 2 units above the player.
			pos.y = Globals.thePlayer.transform.position.y + 2f;
			chest.transform.position = pos;
			
			chest.SetActive(true);
			chest.rigidbody.detectCollisions = true;
			((Pickup) chest.GetComponent(typeof(Pickup))).Init(amount);
		
			//jump
			chest.rigidbody.AddForce(Vector3.up * 16,ForceMode.Impulse);
		}
	}
	
    public static void RemoveChests()
    {
		// chests is null outside dungeon mode, so it is checked before the loop.
		if (chests != null)
		{
			for(int i=0; i<chests.Length; i++)
				Destroy(chests[i].gameObject);
		}
		
		if (bossChest != null)
			Destroy(bossChest);
    }
	
	public static void SetAudioSource(AudioSource source)
	{
		audioSource = source;
	}
	
	/// <summary>
	/// Playing music needs AudioListener.volume above zero, so turning music on also turns SFX back
	/// on. SetSfx(true) does not call back here, so the two calls do not loop.
	/// </summary>
	public static void SetMusic(bool newState)
	{
		musicOn = newState;
		if (musicOn)
		{
			audioSource.Play();
			if (!sfxOn)
				SetSfx(true);
		}
		else
			audioSource.Stop();
		
		musicBtnTxt = Localization.instance.Get("STR_MUSIC")+ " " + Localization.instance.Get((musicOn == false ? "STR_OFF" : "STR_ON") );
		// The button label is updated only while no "MenuFlag" object exists in the scene.
		if (GameObject.Find("MenuFlag") == null)//20oct not while in the menu anymore
			m_instance.SetLabel(m_instance.MusicButtonLabel, musicBtnTxt);
	
	}

	/// <summary>
	/// Sets the clip, loop and volume and then calls SetMusic(musicOn), so the new clip plays only
	/// while music is enabled.
	/// </summary>
	public static void ChangeMusic(MUSIC_TYPE type)
	{
		AudioClip clip = null;
		
		// Dungeon and boss tracks loop at volume 0.3; victory and defeat play once at full volume.
		bool loopControl = true;
		float volume = 0.3f;
		
		switch(type)
		{
		case MUSIC_TYPE.DUNGEON:
			// Each clip takes five consecutive values. With 3 clips, Random.Range(0, 14) returns 0
			// to 13, and index/5 maps 0–4 to clip 0, 5–9 to clip 1 and 10–13 to clip 2.
			int index = Random.Range(0, m_instance.dungeonMusics.Length * 5 - 1);
			clip = m_instance.dungeonMusics[index/5];
			break;
		case MUSIC_TYPE.BOSSROOM:
			clip = m_instance.bossRoomMusic;
			break;
		case MUSIC_TYPE.VICTORY:
			loopControl = false;
			clip = m_instance.victoryAudio;
			volume = 1f;
			break;
		case MUSIC_TYPE.DEFEAT:
			loopControl = false;
			clip = m_instance.defeatAudio;
			volume = 1f;
			break;
		}
		
		audioSource.loop = loopControl;
		audioSource.clip = clip;
		audioSource.volume = volume;
		SetMusic(musicOn);
	}
	
	/// <summary>
	/// Sets the global listener volume, which silences music too, so turning SFX off also stops the
	/// music. Turning SFX on does not restart the music.
	/// </summary>
	public static void SetSfx(bool newState)
	{
		sfxOn = newState;

		if (sfxOn)
			AudioListener.volume = 1;
		else
		{
			AudioListener.volume = 0;
			SetMusic(false);
		}
		
		sfxBtnTxt = Localization.instance.Get("STR_SFX")+ " " + Localization.instance.Get((sfxOn == false ? "STR_OFF" : "STR_ON") );
		if (GameObject.Find("MenuFlag") == null)//20oct not while in the menu anymore
			m_instance.SetLabel(m_instance.SFXButtonLabel, sfxBtnTxt);//20oct not while in the menu anymore

	}
	
	public void SetLabel(UILabel label, string text)
	{
		label.text = string.Empty + text;
	}
	
	/// <summary>
	/// In dungeon mode the matching slot is freed and the player gets the new array. In the other
	/// modes the survival object handles removal, and enemiesActive stays unchanged.
	/// </summary>
	public static void DeactivateEnemy(GameObject enemy)
	{
		if (gameMode == GAME_MODE.DUNGEON)
		{
			enemiesActive--;
			
			for(int i=0; i<MAX_ENEMIES_ON_SCREEN; i++)
			{
				// Every slot is checked, so an enemy stored twice is removed from both slots;
				// enemiesActive still drops only once.
				if (enemies[i] == enemy)
				{
					enemies[i] = null;		
					thePlayer.SendMessage("EnemiesReceiver", enemies);		
				}
			}
		}
		else if (gameMode == GAME_MODE.SURVIVAL ||
		         gameMode == GAME_MODE.TOURNAMENT ||
		         gameMode == GAME_MODE.CASH_TOURNAMENT)
		{
			m_instance.survivalGO.SendMessage("DeactivateEnemy", enemy);
		}

	}
	
	/// <summary>
	/// If both arrows are in flight, the shot is dropped.
	/// </summary>
	public static void ActivateArrow(LaunchPoint launchPoint, CharacterController enemyController, DamageInfo damageInfo, AudioClip audio)
	{
		for(int i=0;i<MAX_ARROWS;i++)
		{
			// IgnoreCollision stops the arrow from hitting the enemy that fires it.
			if(!arrows[i].active)
			{
				arrows[i].active = true;
				
				//hit no arrow line
				Physics.IgnoreCollision(enemyController.collider, arrows[i].collider);	
				
				((Arrow) arrows[i].GetComponent(typeof(Arrow))).Init(launchPoint, damageInfo, audio);
				break;
			}
		}		
	}	
	
	/// <summary>
	/// Spawns at most one pooled enemy into the first free slot and returns whether it did. It does
	/// nothing while a "MenuFlag" object exists, while paused, or when enemyType is empty.
	/// </summary>
	public static bool ActivateEnemy(Vector3 pos, Vector3 spawnSize, List<int> enemyType, EnemySpawnPoint enemySpawnPoint)
	{		
		if (GameObject.Find("MenuFlag") != null)
			return false;
		
		// new pooling
		GameObject enemy = null;
		if (enemyType.Count > 0 && !paused )
		{
			for(int i=0; i<MAX_ENEMIES_ON_SCREEN; i++)
			{
				// A null or inactive slot is free; an active slot before it instead receives
				// EnemyReuse with this spawn point.
				if ( (enemies[i] == null || !enemies[i].active))
				{
					int randomIndex = Random.Range(0, enemyType.Count);
					int index = enemyType[randomIndex];
					// Picks a random enemy type from the list, then a random prefab variant of
					// that type, then the first inactive instance of that variant.
					int poolIndex = Random.Range(0, m_instance.enemiesPool[index].Count); 
					int enemyIndex = 0;
					for(; enemyIndex<m_instance.maxTotalEnemiesScreen; enemyIndex++)
					{
						if (!m_instance.enemiesPool[index][poolIndex][enemyIndex].active)
						{
							enemy = m_instance.enemiesPool[index][poolIndex][enemyIndex];
							break;
						}
					}
					
					// When every scanned instance of that variant is in use, the call returns
					// false and the player is not sent the array.
					if (enemy == null)
						return false;

					enemies[i] = enemy;
					enemies[i].transform.position = pos;
					// Spawns 0.4 units above the spawn position.
					enemies[i].transform.position = new Vector3(enemies[i].transform.position.x,
						enemies[i].transform.position.y+0.4f, enemies[i].transform.position.z);
					enemies[i].active = true;
					
					//info for being able to reuse
					enemies[i].SendMessage("SetSpawnPoint", enemySpawnPoint);
					
					//special info
					enemies[i].SendMessage("Init");
					
					//rotate towards player
					Vector3 dir = enemies[i].transform.InverseTransformPoint(thePlayer.transform.position);
					// InverseTransformPoint gives the player's position in the enemy's local
					// space, and Atan2(x, z) is the yaw to it. A player straight to the enemy's
					// right, local (1, 0, 0), gives 90 degrees, so the enemy turns right to face
					// them.
					float angle = Mathf.Atan2 (dir.x, dir.z ) * Mathf.Rad2Deg;
					enemies[i].transform.Rotate(0, angle, 0);
					enemiesActive++;
					break;
				}
				else if (enemies[i].active)//check for reuse
				{
					enemies[i].SendMessage("EnemyReuse", enemySpawnPoint); //more efficient than checking directly
				}
					
			}
			
			// Sent after any scan, including one with no free slot, so the player always has the
			// current array.
			thePlayer.SendMessage("EnemiesReceiver", enemies);
		}
		
		return enemy != null;
	}
	
	
	//Activate Boss
	public static bool ActivateBoss(Vector3 pos, EnemySpawnPoint enemySpawnPoint)
	{
		GameObject enemy = null;
		
		// The preloaded boss is placed itself; there is no pool to search.
		if ( (enemy = m_instance.bossPool) == null)
			return false;

		enemy.transform.position = pos;
		enemy.transform.position = new Vector3(enemy.transform.position.x,
			enemy.transform.position.y+0.4f, enemy.transform.position.z);
		enemy.active = true;
				
		//info for being able to reuse
		enemy.SendMessage("SetSpawnPoint", enemySpawnPoint);
		
		//special info
		enemy.SendMessage("Init");
		
		//rotate towards player
		Vector3 dir = enemy.transform.InverseTransformPoint(thePlayer.transform.position);
		float angle = Mathf.Atan2 (dir.x, dir.z ) * Mathf.Rad2Deg;
		enemy.transform.Rotate(0, angle, 0);
		
		// The boss is not placed in the enemies array, so the player receives it separately.
		thePlayer.SendMessage("BossReceiver", enemy);
		
		// enemy is non-null at this point, so this returns true.
		return enemy != null;
	}
	
	public static void TestAllSkeletons()
	{
	}
	
    public static void NotifyWayPoint(Transform pos)
    {		
        for (int i = 0; i < MAX_ENEMIES_ON_SCREEN; i++)
        {
			// DontRequireReceiver lets enemies without a PlayerWayPoint handler ignore the
			// broadcast without errors.
			if (enemies[i] != null && enemies[i].active == true)
				enemies[i].BroadcastMessage("PlayerWayPoint", pos, SendMessageOptions.DontRequireReceiver);
		}
    }
	
	
	/// <summary>
	/// Time.timeScale is set to 1 before the wait because WaitForSeconds counts scaled time and
	/// would never end while time is stopped.
	/// </summary>
	public IEnumerator LoadMainMenu()
	{
		FinishCurrentGame();
		// The "LoadMenu" key is set to 1 before the menu scene is loaded.
		PlayerPrefs.SetInt("LoadMenu", 1);
		ShowLoading(loadingUI, true);
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds(0.6f);
		Application.LoadLevel("menu_new");		
	}
	
	/// <summary>
	/// Saves progress, shows loading and loads the "dungeon 1" scene after 0.6 seconds of game
	/// time.
	/// </summary>
	public IEnumerator ReloadDungeon1()
	{
		FinishCurrentGame();
		ShowLoading(loadingUI, true);
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds(0.6f);
		Application.LoadLevel("dungeon 1");
	}
		
	public void FinishCurrentGame()
	{
		SavePlayerPrefs();
		// Leaving a game marks the first game as done, which skips the fake loading flow on the
		// next Start.
		PlayerPrefs.SetInt(Constants.FIRST_GAME_KEY, 1);
			
    	// In regular tournament mode, leaving reports a forfeit for the current tournament.
    	if (gameMode == GAME_MODE.TOURNAMENT && (object) typeof(Nextpeer) != null) 
    	{
			Nextpeer.ReportForfeitForCurrentTournament();
		}	
	}
	
	public void ShowStoreFromGame()
	{
		// Opens the full store when time is running, or when time is stopped but the tutorial step
		// is 4 or less; otherwise the open store is told to show the gold section.
		if ( Time.timeScale != 0 || (Time.timeScale == 0 && PlayerPrefs.GetInt(Constants.TUTORIAL_KEY, 0) <= 4) )
		{
			PlayerPrefs.SetInt("paused", 1);
			ShowStore();
		}
		else 
		{
			GameObject.Find("Store").GetComponent("Store").SendMessage("ShowItemStoreAndSnapToGold");
			
		}
	}

	public void ShowStore()
	{
		UpdateGoldUI();
		
		Time.timeScale = 0.0f;
		store.SetActive(true);
		NGUITools.SetActive(worldSelect, false);
		// Passes true to the store when the "paused" key is 1, which ShowStoreFromGame sets before
		// calling.
		GameObject.Find("Store").GetComponent("Store").SendMessage("ShowItemStore", PlayerPrefs.GetInt("paused") == 1 ? true : false);
		ShowItemSlots(false);
		RemoveOverlayText();
		
		CheckTapJoy();
		// Asks the IAP component for product details each time the store opens.
		IAP.instance.RequestProducts(IAP.instance.productsIOS);
	}
	
	/// <summary>
	/// Stops time and returns to world select, destroying pooled enemies, the boss and the chests
	/// so the next dungeon starts empty; tutorial step 9 is then shown.
	/// </summary>
	public void ShowWorldSelect()
	{
		UpdateGoldUI();

		Time.timeScale = 0.0f;
		
		store.SetActive(false);
		
		NGUITools.SetActive(worldSelect, true);

		PlayerPrefs.SetInt("showWorlds", 0);
		ShowItemSlots(false);
		CheckTapJoy();
		UnloadEnemies();
		UnloadBoss();
		RemoveChests();
		tutorial.SendMessage("ShowTutorial", 9);
	}
	
	public void WarriorButton()
	{		
		// The upgrade screen opens only while time is running and only outside survival and both
		// tournament modes.
		if (Time.timeScale != 0)
		{
			if (gameMode != GAME_MODE.SURVIVAL &&
			    gameMode != GAME_MODE.TOURNAMENT &&
			    gameMode != GAME_MODE.CASH_TOURNAMENT)
				ShowUpgrade();
		}
	}
	
	public void ShowUpgrade()
	{
		Time.timeScale = 0.0f;
		RemoveOverlayText();
		
		statUpgrade.SetActive(true);
	}
	
	/// <summary>
	/// The isEndLevel argument is not read; this overload always sends IsEndLevel after opening the
	/// upgrade screen.
	/// </summary>
	public void ShowUpgrade(bool isEndLevel)
	{
		ShowUpgrade();
		
		statUpgrade.SendMessage("IsEndLevel");
	}
	
	public void ShowForge(GameObject storeItem)
	{
		itemForge.SetActive(true);
		itemForge.SendMessage("Init", storeItem);
	}
	
	public void ShowItemSlots(bool show)
	{
		itemSlots.SendMessage("ShowSlots", show);
		CheckTapJoy();
	}
	
	/// <summary>
	/// Stops time and removes the overlay without opening the pause menu; SimpleResume undoes it.
	/// </summary>
	public void SimplePause()
	{
		paused = true;
		Time.timeScale = 0.0f;
		RemoveOverlayText();
	}
	
	public void SimpleResume()
	{
		paused = false;
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// While time is running this opens the pause menu. When time is already stopped, such as with
	/// the store open, it tells the store to show gold instead.
	/// </summary>
	public void PauseGame()
	{
		if (Time.timeScale != 0)
		{
			paused = true;
			Time.timeScale = 0.0f;
			RemoveOverlayText();
			
			pauseMenu.SetActive(true);
		}
		else
		{
			GameObject.Find("Store").GetComponent("Store").SendMessage("ShowItemStoreAndSnapToGold");
		}
	}

	/// <summary>
	/// Restarts time, closes the store, upgrade, forge and pause screens, shows the item slots
	/// again and shows tutorial step 1.
	/// </summary>
	public void ResumeGame()
	{
		paused = false;
		Time.timeScale = 1.0f;
		store.SetActive(false);
		statUpgrade.SetActive(false);
		itemForge.SetActive(false);
		
		UpdateWarriorFaceDraw();
		
		CheckTapJoy();
		
		pauseMenu.SetActive(false);
		ShowItemSlots(true);
		
		tutorial.SendMessage("ShowTutorial", 1);
	}
	
	public IEnumerator NextLevel()
	{
		SavePlayerPrefs();
		
		ShowLoading(loadingUI, true);
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds(0.6f);
		gameMode = GAME_MODE.DUNGEON;
		Constants.gameMode = Constants.GAME_MODE.Story;
		Application.LoadLevel("dungeon 1");//back to first level
	}
	
	public static void ShowLoading(GameObject loadingGO, bool show)
	{
		loadingGO.SetActive(show);
	}
	
	public void MainMenu()
	{
		SavePlayerPrefs();
        Application.LoadLevel("menu_new");
	}

	public void PauseSFXOptions()
	{
		SetSfx(!sfxOn);
	}
	
	public void PauseMusicOptions()
	{
		
		SetMusic(!musicOn);
	}
	
	/// <summary>
	/// Sets paused without stopping time, idles flying arrows, clears the pools and shows victory,
	/// then stores result 1 in "lastLevelResult".
	/// </summary>
	public static void LevelCleared(int levelStars)
	{
		paused = true;
		
		for(int i=0; i<arrows.Length; i++)
			if(arrows[i].active == true)
				arrows[i].SendMessage("DisableFireball");
			
		m_instance.UnloadEnemies();
		m_instance.UnloadBoss();
		RemoveChests();
		
		RemoveOverlayText();
		m_instance.endLevel.SetActive(true);		
		((EndLevelScreen) m_instance.endLevel.GetComponent(typeof(EndLevelScreen))).ShowVictory(levelStars);
		
		if (PlayerPrefs.GetInt(Constants.FIRST_GAME_KEY) == 0)
		{
			PlayerPrefs.SetInt(Constants.FIRST_GAME_KEY, 1);
		}
		PlayerPrefs.SetInt("lastLevelResult", 1);
	}
	
	/// <summary>
	/// Time stops and the revive screen opens; the pools are kept because the level may go on.
	/// </summary>
	public static void PlayerDied()
	{
		paused = true;		
		Time.timeScale = 0f;
		m_instance.reviveScreen.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Same teardown as LevelCleared, but it also sets lost, shows defeat and stores result 2.
	/// </summary>
	public static void LostGame()
	{
		lost = true;
		paused = true;
		
		for(int i=0; i<arrows.Length; i++)
			if(arrows[i].active == true)
				arrows[i].SendMessage("DisableFireball");
		
		m_instance.UnloadEnemies();
		m_instance.UnloadBoss();
		RemoveChests();
		
		m_instance.endLevel.SetActive(true);
		((EndLevelScreen) m_instance.endLevel.GetComponent(typeof(EndLevelScreen))).ShowDefeat();
		
		PlayerPrefs.SetInt("lastLevelResult", 2);
	}
	
	/// <summary>
	/// Unlike ResumeGame, this only hides the pause menu and leaves the other screens and item
	/// slots as they are.
	/// </summary>
	public void UnpauseGame()
	{
		paused = false;
		Time.timeScale = 1.0f;
		pauseMenu.SetActive(false);
	}

	/// <summary>
	/// Returns at once if a shake is already running, so overlapping shakes do not stack.
	/// </summary>
	public IEnumerator ShakeCamera(float magnitude)
	{
		if (cameraShaking)
			yield break;
		
		yield return StartCoroutine(ShakeCameraExecute(magnitude));
	}

	/// <summary>
	/// Shakes the camera for 0.5 seconds of game time, with SmoothFollow off so it does not undo
	/// the offsets.
	/// </summary>
	public IEnumerator ShakeCameraExecute(float magnitude){
		SmoothFollow cam = (SmoothFollow) gameObject.GetComponent(typeof(SmoothFollow));

		if (cameraShaking)
			yield break;
		
		cameraShaking = true;
		float duration = 0.5f;
		float elapsed = 0;

		// Each frame's offset is measured from this start position, so offsets do not add up.
		Vector3 originalCamPos = transform.position;

		cam.enabled = false;
			
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			float percentComplete = elapsed / duration;
			// Full strength for the first 75% of the shake, then fading linearly to zero. At 87.5%
			// progress, 4 × 0.875 − 3 = 0.5, so the damper is 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			// map value to [-1, 1]
			float x = UnityEngine.Random.value * 2.0f - 1.0f;
			float y = UnityEngine.Random.value * 2.0f - 1.0f;
			// Each axis gets a random offset of up to ±magnitude times the damper; z is not
			// changed.
			x *= magnitude * damper;
			y *= magnitude * damper;
				
			transform.position = new Vector3(originalCamPos.x + x,
				originalCamPos.y + y ,originalCamPos.z);
			
			yield return new WaitForFixedUpdate();
		}	

		// The last random offset is not undone here; cameraShaking is cleared so the next shake
		// can start.
		cam.enabled = true;
		elapsed = 0;
		cameraShaking = false;
	
	}


	public void OnGUI()
	{
		
	}

	public void OnLevelWasLoaded(int level)
	{
	}
	
	public void UpdateWarriorFaceDraw()
	{
		// The warrior button is enabled, glows and animates only in dungeon mode while unspent
		// stat points remain.
		if (Profile.statPoints > 0 && gameMode == GAME_MODE.DUNGEON)
		{
			warriorButton.GetComponent<UIButtonState>().SetEnable(true);
			warriorButton.transform.FindChild("Glow").gameObject.active = true;
			warriorButton.GetComponent<Animation>().Play();
		}
		else
		{
			warriorButton.GetComponent<UIButtonState>().SetEnable(false);
			warriorButton.transform.FindChild("Glow").gameObject.active = false;	
		}
	}
}
