/*
 * Runs a wave-based survival and tournament mode built from the dungeons of one world, where each
 * wave holds enemy types with counts, an optional boss and gold and gem prizes. PrepareSurvival
 * loads the waves, records and counters and must come before Init, which sets up the room and
 * pools the current wave's enemies and boss. The ChangeState coroutine moves from PREWAVE to
 * ENEMIES, and Update then spawns pooled enemies on a timer until kills reach the wave total. BOSS
 * and POSTWAVE follow, leading either to the next wave's Init or to the end. Kills and deaths
 * arrive through EnemyKilled and PlayerKilled, and outside tournaments the records are kept in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class SurvivalManager : MonoBehaviour 
{
	public enum SURVIVAL_STATE { PREWAVE, ENEMIES, BOSS, POSTWAVE, DIED };
	/// <summary>
	/// One wave per dungeon. The qt field counts down as enemies spawn, while enemiesTotal stays
	/// the fixed sum of the starting counts and is what kills are compared against.
	/// </summary>
	public class WaveInfo
	{
		public class Enemy
		{
			public string prefab;
			public int qt;
			public int killedQt;
		}
		public int waveNumber;
		public int goldPrize, gemPrize;
		public List<Enemy> enemies;
		public string bossPrefabName;
		public int enemiesTotal;
		public int enemiesKilled;
		public bool bossKilled;
	}
	public SURVIVAL_STATE state;
	/// <summary>
	/// The state at the last change, which ReviveButton restores so that play resumes where the
	/// player died.
	/// </summary>
	SURVIVAL_STATE previousState;
	public List<WaveInfo> waves = new List<WaveInfo>();
	bool isTournament;
	public int currentWaveIndex;
	WaveInfo currentWave;
	public float enemySpawnInterval = 1f;
	float enemySpawnTimer;
	public GameObject roomPrefab;
	GameObject survivalRoom;
	Transform playerSpawnPoint;
	Transform[] spawnPoints;
	Transform bossSpawnPoint;
	int spawnPointToUse;
	public int currentBestWave;
	public float currentBestTime;
	public int currentHighscore;
	public int totalEnemiesKilled;
	public float totalTime;
	public int lastCompletedWaveTime;
	public ItemCost reviveCost;
	public int remainingRevives;
	int totalGoldAwarded;
	int totalGemAwarded;
	/// <summary>
	/// Index 0 marks the wave record, 1 the time record and 2 the score record. The flags reset
	/// only in PrepareSurvival, so they stay set for the whole run.
	/// </summary>
	public bool[] brokenRecords;
	[HideInInspector]
	public UILabel timerLabel;
	GameObject[] enemiesPrefabs;
	/// <summary>
	/// One array of instances per enemy type, in the same order as currentWave.enemies, so an
	/// enemyType index selects its pool.
	/// </summary>
	List<GameObject[]> enemiesPool = new List<GameObject[]>();
	GameObject bossPool;
	/// <summary>
	/// Live enemy slots, sized by Constants.SURVIVAL_MAX_ENEMIES in Awake. The whole array is sent
	/// to the player after each change.
	/// </summary>
	public GameObject[] enemies;
	[HideInInspector]
	public GameObject EndSurvivalScreen;
	[HideInInspector]
	public UILabel EndSurvivalTitle, EndSurvivalWave, EndSurvivalWaveRec, EndSurvivalTime, EndSurvivalTimeRec, EndSurvivalScore, EndSurvivalScoreRec, EndSurvivalGold, EndSurvivalGem;
	[HideInInspector]
	public GameObject EndSurvivalFreeGold;
	[HideInInspector]
	public UIButtonState reviveBtnState;
	[HideInInspector]
	public UISprite reviveIcon;
	[HideInInspector]
	public UILabel reviveCostLabel, reviveRemaining;
	DungeonManager dungeonMgr;
	Color recordColor = new Color(0, 170, 0);
	GameObject player;
	GameObject globals;
	ItemSlots itemSlots;
	[HideInInspector]
	public GameObject PostWaveScreen;
	[HideInInspector]
	public UILabel PostWaveTitle, PostWaveGold, PostWaveGem;
	TournamentManager tournamentMgr;
	public GameObject tournamentStore;

	void Awake () 
	{
		dungeonMgr = GameObject.Find("Dungeon").GetComponent<DungeonManager>();

		player = GameObject.Find("warrior_opt");
		globals = GameObject.Find("_Main Camera");

		itemSlots = GameObject.Find("ItemSlots").GetComponent<ItemSlots>();
		tournamentMgr = GameObject.Find("Tournament").GetComponent<TournamentManager>();
		enemies = new GameObject[Constants.SURVIVAL_MAX_ENEMIES];
		dungeonMgr.LoadWorldsXML();
		timerLabel.gameObject.SetActive(false);
	}

	public void PrepareSurvival ()
	{
		isTournament = (Constants.gameMode == Constants.GAME_MODE.TOURNAMENT_COMPETITIVE || Constants.gameMode == Constants.GAME_MODE.TOURNAMENT_COOPERATIVE);
		LoadWavesFromWorldsInfo();
		currentBestWave = PlayerPrefs.GetInt(Constants.SURVIVAL_BESTWAVE_KEY, 0);
		currentBestTime = PlayerPrefs.GetInt(Constants.SURVIVAL_BESTTIME_KEY, 59 * 60 + 59);		// 59:59
		currentHighscore = PlayerPrefs.GetInt(Constants.SURVIVAL_HIGHSCORE_KEY, 0);
		if (!isTournament) timerLabel.gameObject.SetActive(true);		// Turn on the timer if is not a Tournament
		
		// Item Slots
		itemSlots.NewGameStarted();
		
		// Init
		currentWaveIndex = (isTournament ? Constants.TOURNAMENT_STARTING_WAVE : Constants.SURVIVAL_STARTING_WAVE);
		enemySpawnTimer = 0f;
		brokenRecords = new bool[3];
		totalEnemiesKilled = 0;
		totalTime = 0f;
		totalGoldAwarded = 0;
		totalGemAwarded = 0;
		lastCompletedWaveTime = 0;
		remainingRevives = Constants.SURVIVAL_MAX_REVIVES;
		
		// Lighting
		LightmapData[] lightmapData = LightmapSettings.lightmaps;
		// Random.Range with ints excludes the top value, giving 1 to 48, and integer division by
		// 10 maps this to lightmap 0 to 4. For example, 37 gives index 3.
		lightmapData[0].lightmapFar = DungeonManager.instance.lightMaps[UnityEngine.Random.Range(1, 49) / 10];
		LightmapSettings.lightmaps = lightmapData;

		// Prepare the store
		tournamentStore.GetComponent<TournamentStore>().Init();
		tournamentStore.GetComponent<TournamentStore>().ShowTournamentStoreTab(TournamentStore.TOURNAMENT_STORE_TABS.Rewards);
		
		// Ads
		string playhavenToCall = (Constants.gameMode == Constants.GAME_MODE.SURVIVAL) ? Constants.PLAYHAVEN_SURVIVAL : Constants.PLAYHAVEN_TOURNAMENT;
		if (tournamentMgr.isTournamentReset)
			AdsManager.ShowAdMob();
		else
			AdsManager.ShowAds(playhavenToCall);
		Debug.Log("PrepareSurvival." + playhavenToCall);
	}

	public void Init ()
	{
		// Relies on waves having been filled by PrepareSurvival. Old pools are destroyed before
		// the new wave's prefabs are loaded, so pool indices match this wave's enemy list.
		currentWave = waves[currentWaveIndex];
		SetSurvivalRoom();
		UnloadEnemies();
		UnloadBoss();
		SetEnemiesPrefabs();
		PreloadEnemies();
		PreloadBoss();

		if (Constants.gameMode == Constants.GAME_MODE.SURVIVAL)
			EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_SURVIVAL, Constants.ANALYTICS_ACT_SURVIVAL_STARTED, null, 1L, true);
		GameObject.Find("Tutorial").SendMessage("ShowTutorial", 1);
		StartCoroutine(ChangeState (SURVIVAL_STATE.PREWAVE));
	}

	void Update () 
	{
		// The timer runs during ENEMIES, BOSS and DIED. Screens that set Time.timeScale to 0 make
		// deltaTime 0, which halts it.
		if (state != SURVIVAL_STATE.PREWAVE && state != SURVIVAL_STATE.POSTWAVE)
		{
			totalTime += Time.deltaTime;
			timerLabel.text = TimeToString(totalTime);		// Update timer
		}

		switch(state)
		{
			case SURVIVAL_STATE.ENEMIES:
				enemySpawnTimer += Time.deltaTime;
				if (enemySpawnTimer >= enemySpawnInterval) 
				{
					// When the chosen type has none left, or ActivateEnemy fails, the timer is not
					// reset, so another try is made on the next frame.
					int enemyType = UnityEngine.Random.Range(0, currentWave.enemies.Count);
					if (currentWave.enemies[enemyType].qt > 0)
					{
						// Spawn points are used round-robin, wrapping before indexing.
						if (spawnPointToUse == spawnPoints.Length)
							spawnPointToUse = 0;
						if (ActivateEnemy(spawnPoints[spawnPointToUse].position, enemyType))
						{
							currentWave.enemies[enemyType].qt--;
							spawnPointToUse++;
							enemySpawnTimer = 0f;
						}
					}
					// Checked only once the interval has elapsed. ChangeState sets the state
					// before its first yield, so this fires only once.
					if (currentWave.enemiesKilled >= currentWave.enemiesTotal)
					{
						StartCoroutine(ChangeState (SURVIVAL_STATE.BOSS));
					}
				}
				break;

			case SURVIVAL_STATE.BOSS:
				if (currentWave.bossKilled)
				{
					StartCoroutine(ChangeState (SURVIVAL_STATE.POSTWAVE));
				}
				break;
		}
	}

	/// <summary>
	/// The state is assigned at once, before any yield. The waits use scaled time, so a pause with
	/// timeScale 0 holds them.
	/// </summary>
	IEnumerator ChangeState (SURVIVAL_STATE newState)
	{
		Debug.LogWarning("(ChangeState) state: " + newState);
		previousState = state;
		state = newState;
		
		switch(newState)
		{
			case SURVIVAL_STATE.PREWAVE:
				yield return new WaitForSeconds (1f);
				// waveNumber counts from 1 while the index starts at the starting constant S.
				// Index S holds waveNumber S+1, so the first wave shows as 1.
				int waveNumberToShow = currentWave.waveNumber - (isTournament ? Constants.TOURNAMENT_STARTING_WAVE : Constants.SURVIVAL_STARTING_WAVE);
				globals.SendMessage("ShowOverlayTextReceiver", string.Format(Localization.instance.Get ("STR_WAVE_START"), waveNumberToShow.ToString()));
				spawnPointToUse = 0;
				yield return new WaitForSeconds (3f);
				StartCoroutine(ChangeState (SURVIVAL_STATE.ENEMIES));
				break;

			case SURVIVAL_STATE.ENEMIES:
				enemySpawnTimer = 0f;
				break;

			case SURVIVAL_STATE.BOSS:
				// With no boss in the wave, BOSS passes straight on to POSTWAVE. Otherwise Update
				// waits for bossKilled.
				if (bossPool != null)
				{
					yield return new WaitForSeconds (3f);
					ActivateBoss(bossSpawnPoint.position);
				}
				else
				{
					StartCoroutine(ChangeState (SURVIVAL_STATE.POSTWAVE));
				}
				break;

			case SURVIVAL_STATE.POSTWAVE:
				if (!isTournament)
				{
					// Records are saved after every cleared wave, and the time is kept so that a
					// later death reports the last cleared wave's time.
					SaveHighscore(currentWave.waveNumber, totalEnemiesKilled, totalTime);
					lastCompletedWaveTime = (int)totalTime;
					if (currentWave.goldPrize > 0)
					{
						Profile.AddGold(currentWave.goldPrize, true);
						totalGoldAwarded += currentWave.goldPrize;
					}
					if (currentWave.gemPrize > 0)
					{
						Profile.AddGem(currentWave.gemPrize, true);
						totalGemAwarded += currentWave.gemPrize;
					}

					// The wait runs before the index test. The post-wave screen sets timeScale to
					// 0, so the next 2-second wait completes only after PostWaveButton unpauses
					// time.
					yield return new WaitForSeconds (4f);
					if (currentWaveIndex == waves.Count - 1)
						ShowEndSurvivalScreen(true);
					else
					{
						ShowPostWaveScreen();
						yield return new WaitForSeconds (2f);
						currentWaveIndex++;
						Init();
					}
				}
				else
				{
					// Tournaments give no prizes and show no screens; they advance or end straight
					// after the wait.
					yield return new WaitForSeconds (4f);
					if (currentWaveIndex == waves.Count - 1)
					{
						tournamentMgr.TournamentEnd();
					}
					else
					{
						currentWaveIndex++;
						Init();
					}
				}
				break;

			case SURVIVAL_STATE.DIED:
				if (!isTournament)
				{
					// The wave being fought was not cleared, so the previous wave counts as
					// reached, with the time at which it was cleared.
					SaveHighscore(currentWave.waveNumber - 1, totalEnemiesKilled, lastCompletedWaveTime);
					EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_SURVIVAL, Constants.ANALYTICS_ACT_SURVIVAL_COMPLETED, null, currentWave.waveNumber - 1, true);
					ShowEndSurvivalScreen(false);
				}
				else
					tournamentMgr.TournamentEnd();
				break;
		}
	}

	void PlayerKilled ()
	{
		StartCoroutine(ChangeState(SURVIVAL_STATE.DIED));
	}

	void EnemyKilled (bool isBoss)
	{
		if (!isBoss)
			currentWave.enemiesKilled++;
		else
			currentWave.bossKilled = true;

		// In tournaments each kill adds 10 points, and competitive mode reports the running total.
		// Otherwise each kill adds 1.
		if (isTournament)
		{
			totalEnemiesKilled += 10;
			// Report the new score to Nextpeer
			if (Constants.gameMode == Constants.GAME_MODE.TOURNAMENT_COMPETITIVE)
				Nextpeer.ReportScoreForCurrentTournament((uint)totalEnemiesKilled);
		}
		else
		{
			totalEnemiesKilled++;
		}
	}

	/// <summary>
	/// Sums the enemies not yet spawned across all types.
	/// </summary>
	int getRemainingEnemies ()
	{
		int total = 0;
		for (int i = 0; i < currentWave.enemies.Count; i++)
		{
			total += currentWave.enemies[i].qt;
		}
		return total;
	}

	/// <summary>
	/// Builds one wave per dungeon of the survival world, numbered from 1. Only enemiesType[0] is
	/// read, with survivalRewards[0] as gold and [1] as gems.
	/// </summary>
	void LoadWavesFromWorldsInfo () {
		DungeonManager.World survivalWorld = dungeonMgr.findWorld(Constants.SURVIVAL_MODE_WORLD_INDEX);
		int dungeonIndex = 1;

		waves.Clear();
		foreach (DungeonManager.World.Dungeon dungeon in survivalWorld.dungeons)
		{
			WaveInfo wave = new WaveInfo();
			wave.waveNumber = dungeonIndex;
			wave.goldPrize = dungeon.survivalRewards[0];
			wave.gemPrize = dungeon.survivalRewards[1];
			wave.enemies = new List<WaveInfo.Enemy>();
			
			foreach (DungeonManager.World.Dungeon.Enemy e in dungeon.enemiesType[0])
			{
				WaveInfo.Enemy enemy = new WaveInfo.Enemy();
				enemy.prefab = e.prefab;
				enemy.qt = e.qt;
				enemy.killedQt = 0;
				wave.enemiesTotal+=e.qt;
				wave.enemies.Add(enemy);
			}
			
			// An empty name means the wave has no boss, which PreloadBoss and ChangeState test
			// for.
			if (!dungeon.bossPrefabName.Equals(String.Empty)) {
				wave.bossPrefabName = dungeon.bossPrefabName;
			} else {
				wave.bossPrefabName = String.Empty;
			}

			wave.enemiesKilled = 0;
			wave.bossKilled = false;
			waves.Add(wave);
			dungeonIndex++;
		}
	}

	void SetSurvivalRoom () 
	{
		// The room is created once and then reused by every later wave and retry.
		if (survivalRoom != null) return;

		survivalRoom = Instantiate(roomPrefab) as GameObject;
		// Enemies spawn points
		Transform enemySpawn = survivalRoom.transform.FindChild("EnemySpawn");
		// Every child of EnemySpawn becomes a spawn point, in child order.
		spawnPoints = new Transform[enemySpawn.childCount];
		for (int i = 0; i < enemySpawn.childCount; i++)
		{
			spawnPoints[i] = enemySpawn.GetChild(i);
		}
		// Boss and player spawn points
		bossSpawnPoint = survivalRoom.transform.FindChild("BossSpawnPoint");
		playerSpawnPoint = survivalRoom.transform.FindChild("PlayerSpawnPoint");
		PositionPlayer();
	}

	public void PositionPlayer ()
	{
		if (playerSpawnPoint != null)
		{
			player.transform.position = playerSpawnPoint.position;
		}
	}

	void SetEnemiesPrefabs ()
	{
		enemiesPrefabs = new GameObject[currentWave.enemies.Count];
		for (int i = 0; i < currentWave.enemies.Count; i++)
		{
			// Prefabs are loaded from Resources under Prefabs/ by the wave's name, and their order
			// matches the wave's enemy list.
			enemiesPrefabs[i] = Resources.Load("Prefabs/" + currentWave.enemies[i].prefab, typeof (GameObject)) as GameObject;
		}
	}
		
	void PreloadEnemies ()
	{
		for (int i = 0; i < enemiesPrefabs.Length; i++)
		{
			// Each type gets 10 inactive instances, parked at y -10000 until they are activated.
			GameObject[] instances = new GameObject[10];
			for (int j = 0; j < instances.Length; j++)
			{
				instances[j] = Instantiate (enemiesPrefabs[i]) as GameObject;
				instances[j].SetActive (false);
				instances[j].transform.position = new Vector3(instances[j].transform.position.x, -10000, instances[j].transform.position.z);
			}
			enemiesPool.Add (instances);
		}
	}

	void PreloadBoss ()
	{
		if (!currentWave.bossPrefabName.Equals(String.Empty)) {
			bossPool = Instantiate (Resources.Load("Prefabs/" + currentWave.bossPrefabName)) as GameObject;
			bossPool.SendMessage("SetBoss", true);
			bossPool.SetActive (false);
		} else {
			bossPool = null;
		}
	}
	
	public void UnloadEnemies ()
	{
		for (int i = 0; i < enemiesPool.Count; i++)
		{
			for (int j = 0; j < enemiesPool[i].Length; j++)
			{
				Destroy(enemiesPool[i][j].gameObject);
			}
		}
		// Entries left in the enemies array now point at destroyed objects, which Unity's equality
		// treats as null, so ActivateEnemy sees them as free.
		enemiesPool.Clear();
	}

	public void UnloadBoss ()
	{
		// bossPool keeps its reference here; PreloadBoss replaces it straight afterwards.
		if (bossPool != null)
		{
			Destroy (bossPool.gameObject);
		}
	}

	/// <summary>
	/// Takes the first free slot, meaning null or inactive, then the first inactive instance among
	/// the first six in the type's pool. It returns false when either is missing, yet the player is
	/// still sent the array.
	/// </summary>
	bool ActivateEnemy (Vector3 pos, int enemyType)
	{
		GameObject enemy = null;
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i] == null || !enemies[i].active)
			{
				for (int j = 0; j < 6; j++)
				{
					if (!enemiesPool[enemyType][j].active)
					{
						enemy = enemiesPool[enemyType][j];
						break;
					}
				}
				if (enemy == null)
				{
					return false;
				}

				enemies[i] = enemy;
				enemies[i].transform.position = pos;
				// The enemy is raised 0.4 units above the spawn point.
				enemies[i].transform.position = new Vector3(enemies[i].transform.position.x, enemies[i].transform.position.y + .4f, enemies[i].transform.position.z);
				enemies[i].active = true;
				enemies[i].SendMessage("Init");
				
				// Look at player
				Vector3 relative = enemies[i].transform.InverseTransformPoint(player.transform.position);
				float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
				enemies[i].transform.Rotate(0, angle, 0);
				
				break;
			}
		}
		
		player.SendMessage("EnemiesReceiver", enemies);

		return enemy != null;
	}

	bool ActivateBoss (Vector3 pos)
	{
		GameObject boss = null;
		
		// The boss spawns only if it is not already active.
		if (!bossPool.active)
		{
			boss = bossPool;
		}

		if (boss == null)
		{
			return false;
		}

		boss.transform.position = pos;
		boss.transform.position = new Vector3(boss.transform.position.x, boss.transform.position.y + .4f, boss.transform.position.z);
		boss.active = true;
		boss.SendMessage("Init");
		
		// Look at player
		Vector3 relative = boss.transform.InverseTransformPoint(player.transform.position);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		boss.transform.Rotate(0, angle, 0);
		
		Debug.Log ("(ActivateEnemy) Boss activated: " + boss.name, boss.gameObject);

		player.SendMessage("BossReceiver", boss);

		return boss != null;
	}
	
	/// <summary>
	/// Every slot holding this object is cleared, and the player is sent the array after each
	/// match.
	/// </summary>
	void DeactivateEnemy (GameObject enemy)
	{
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i] == enemy)
			{
				enemies[i] = null;
				player.SendMessage("EnemiesReceiver", enemies);
			}
		}
	}

	void ShowPostWaveScreen ()
	{
		Time.timeScale = 0f;
		PostWaveTitle.text = string.Format(Localization.instance.Get ("STR_WAVE_NUMBER_COMPLETED"),(currentWave.waveNumber));
		// The "+ " prefix appears only for positive prizes: 50 shows "+ 50", while 0 shows "0".
		PostWaveGold.text = (currentWave.goldPrize > 0 ? "+ " : string.Empty) + currentWave.goldPrize.ToString();
		PostWaveGem.text = (currentWave.gemPrize > 0 ? "+ " : string.Empty) + currentWave.gemPrize.ToString();
		PostWaveScreen.SetActive(true);
	}

	void PostWaveButton ()
	{
		PostWaveScreen.SetActive(false);
		Time.timeScale = 1f;
	}

	void ShowEndSurvivalScreen (bool finished)
	{
		Time.timeScale = 0f;
		// A finished run reports the current wave; a death reports the one before it.
		string waveReached = (currentWave.waveNumber + (finished ? 0 : -1)).ToString();
		if (finished)
			EndSurvivalTitle.text = Localization.instance.Get("STR_WAVE_COMPLETED_ALL");
		else
		{
			EndSurvivalTitle.text = string.Format(Localization.instance.Get ("STR_WAVE_REACHED"), waveReached);
		}

		// [00bb00] is NGUI colour markup that marks a broken record.
		EndSurvivalWave.text = (brokenRecords[0] ? "[00bb00]" : string.Empty) + waveReached;
		EndSurvivalTime.text = (brokenRecords[1] ? "[00bb00]" : string.Empty) + TimeToString(lastCompletedWaveTime); 
		EndSurvivalScore.text = (brokenRecords[2] ? "[00bb00]" : string.Empty) + totalEnemiesKilled.ToString();

		EndSurvivalWaveRec.text = brokenRecords[0] ? "[00bb00]" + Localization.instance.Get ("STR_NEW_RECORD") : currentBestWave.ToString();
		EndSurvivalTimeRec.text = brokenRecords[1] ? "[00bb00]" + Localization.instance.Get ("STR_NEW_RECORD") : TimeToString(currentBestTime);
		EndSurvivalScoreRec.text = brokenRecords[2] ? "[00bb00]" + Localization.instance.Get ("STR_NEW_RECORD") : currentHighscore.ToString();

		EndSurvivalGold.text = totalGoldAwarded.ToString();
		EndSurvivalGem.text = totalGemAwarded.ToString();

		// Currencies other than gold or gems leave the icon unchanged.
		if (reviveCost.currency == ItemCost.CURRENCY_TYPE.GOLD)
			reviveIcon.spriteName = "icon_coin";
		else
			if (reviveCost.currency == ItemCost.CURRENCY_TYPE.GEMS)
			reviveIcon.spriteName = "icon_gem";
		
		reviveCostLabel.text = reviveCost.cost.ToString();
		reviveRemaining.text = "x " + remainingRevives.ToString();

		EndSurvivalScreen.SetActive(true);
		reviveBtnState.SetEnable(remainingRevives > 0 ? true : false);
	}

	/// <summary>
	/// Compares against the records loaded in PrepareSurvival, not the ones written here. With a
	/// best wave of 3, reaching wave 4 writes the wave and time and clears the score flag, and the
	/// next check can set it again when the score beats the high score.
	/// </summary>
	void SaveHighscore (int wave, int score, float time)
	{
		if (currentBestWave < wave)
		{
			PlayerPrefs.SetInt(Constants.SURVIVAL_BESTWAVE_KEY, wave);
			brokenRecords[0] = true;
			PlayerPrefs.SetInt(Constants.SURVIVAL_BESTTIME_KEY, (int)time);
			brokenRecords[1] = true;
			brokenRecords[2] = false;		// As we probably helped with potions, our highscore is not valid
		}
		if (currentBestWave <= wave && currentHighscore < score)
		{
			PlayerPrefs.SetInt(Constants.SURVIVAL_HIGHSCORE_KEY, score);
			brokenRecords[2] = true;
		}
		// The time counts as a record only when the wave ties the best and the time is lower.
		if (currentBestWave == wave && currentBestTime > time)
		{
			PlayerPrefs.SetInt(Constants.SURVIVAL_BESTTIME_KEY, (int)time);
			brokenRecords[1] = true;
		}
	}

	void ReviveButton ()
	{
		if (remainingRevives <= 0) return;
		bool canRevive = Profile.CheckCurrency(reviveCost, false);

		// The player gets the cost even when the check fails; the state and the screen change only
		// on success.
		player.SendMessage("Revive", reviveCost);
		if (canRevive)
		{
			EndSurvivalScreen.SetActive(false);
			remainingRevives--;
			// DIED's branch never yields, so no coroutine remains pending, and restoring the
			// earlier state lets Update resume.
			state = previousState;
			Time.timeScale = 1f;
			if (Constants.gameMode == Constants.GAME_MODE.SURVIVAL)
				EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_SURVIVAL, Constants.ANALYTICS_ACT_SURVIVAL_REVIVED, null, remainingRevives, true);
		}
        
	}

	/// <summary>
	/// A full restart: a free revive at zero gold, then new pools, waves, counters and records
	/// through PrepareSurvival, with the player moved back to spawn.
	/// </summary>
	void RetryButton ()
	{
		EndSurvivalScreen.SetActive(false);
		player.SendMessage("Revive", new ItemCost(0, ItemCost.CURRENCY_TYPE.GOLD));

        string playhavenToCall;
        if (Constants.gameMode == Constants.GAME_MODE.SURVIVAL)
            playhavenToCall = Constants.PLAYHAVEN_SURVIVAL;
        else
            playhavenToCall = Constants.PLAYHAVEN_TOURNAMENT;

        // The chosen ad key is only logged here.
        Debug.Log("Retry." + playhavenToCall);

        UnloadEnemies();
        UnloadBoss();
        PrepareSurvival();
		PositionPlayer();
		Time.timeScale = 1f;
	}

	void MainMenuButton ()
	{
		globals.SendMessage("LoadMainMenu");
	}

	/// <summary>
	/// The time is truncated to whole seconds and shown as minutes and seconds, dropping hours. For
	/// example, 3725 seconds shows as "02:05".
	/// </summary>
	string TimeToString (float time)
	{
		TimeSpan t = TimeSpan.FromSeconds((long)time);
		
		return string.Format("{0:D2}:{1:D2}", 
		                     t.Minutes, 
		                     t.Seconds);
	}
}
