/*
 * Plays dungeon mode as a saved player through the world select, level loading, fights, level end,
 * death and the pause menu, checking scene objects, PlayerPrefs keys and Globals state after each
 * step. Progress comes from star counts written straight into PlayerPrefs, so each test sets its
 * stars before a load or tick lets the world select read them. The inherited helpers carry most
 * tests to the first level's store or to a chosen level.
 */
using UnityEngine;
using Xunit;

/// <summary>J9 to J13: world select, level start, combat, level end, pause and options.</summary>
public class DungeonTests : GameTest
{
	/// <summary>A saved player at the world select.</summary>
	void WorldSelect()
	{
		// Three ticks after the mode choice let the world select come up.
		Play("dungeon");
		Run("tick 3");
	}

	/// <summary>
	/// Writes one level's stars under level_0 + level + _world_w + world; Stars(0, 2, 3) sets
	/// level_02_world_w0 to 3. Levels are zero based, so level 0 belongs to button 01.
	/// </summary>
	static void Stars(int world, int level, int stars) { PlayerPrefs.SetInt("level_0" + level + "_world_w" + world, stars); }

	[Fact]
	public void WorldSelectLocksWorldsAndLevelsByStars()
	{
		// Levels 0 to 3 get three stars each, twelve in all, matching world0_stars. Button 05, the
		// one after the starred four, is then open and 06 locked.
		for (int level = 0; level < 4; level++) Stars(0, level, 3);
		PlayerPrefs.SetInt("world0_stars", 12);
		WorldSelect();
		// Five world cards exist. With 12 stars the second world is open, and the third reports 18
		// stars still missing.
		WorldCard2 second = Get<WorldCard2>("02.WorldCard"), third = Get<WorldCard2>("03.WorldCard");
		Assert.NotNull(EngineHost.Find("05.WorldCard"));
		Assert.Null(EngineHost.Find("06.WorldCard"));
		Assert.True(second.worldUnlocked);
		Assert.False(third.worldUnlocked);
		Assert.Equal("18 more stars to unlock", third.lockedText.text);
		Assert.Equal("You unlocked Goblin Mines.", Text("PopUp/Text"));
		Assert.False(EngineHost.Find("05.levelButton_05/Button/Lock").activeSelf);
		Assert.True(EngineHost.Find("06.levelButton_06/Button/Lock").activeSelf);
		Assert.Equal(1f, Get<UISprite>("01.levelButton_01/Button/Stars/03Star").alpha);

		// The first click on button 03 only selects it, zero-based index 2, and leaves the store
		// shut; a second click opens the store for dungeon index 2.
		Run("click PopUp/ButtonOk", "click 03.levelButton_03/Button", "tick 1");
		Assert.Equal(2, Get<WorldGrid>("01PanelWorlds/UIGrid").selectedLevelIndex);
		Assert.False(EngineHost.Find("Store").activeSelf);
		Run("click 03.levelButton_03/Button", "tick 1");
		Assert.True(EngineHost.Find("Store").activeSelf);
		Assert.Equal(2, DungeonManager.indexOfDungeon);

		// Reloading the scene and clicking the second world card resets the selection to index 0.
		Run("load dungeon 1", "tick 3", "click 02.WorldCard");
		Assert.Equal(0, Get<WorldGrid>("01PanelWorlds/UIGrid").selectedLevelIndex);
	}

	[Fact]
	public void OldWorldCardFillsItsLevelGrid()
	{
		// An old-style world card with a button for every level up to MAX_LEVELS is built under an
		// OldWorlds screen beside the dungeon scene.
		EngineHost.Build(DungeonScene.Build);
		GameObject card = null;
		EngineHost.Build(() => {
			card = B.Go("W1.WorldCardOld", B.Go("Panel", B.Go("OldWorlds")));
			GameObject face = B.Go("Card", card);
			B.Label("label_world_name", face);
			B.Label("label_level_stars", face);
			GameObject grid = B.Go("Grid_level", face);
			grid.AddComponent<UIGrid>();
			for (int i = 1; i <= Constants.MAX_LEVELS; i++)
			{
				GameObject button = B.Button("0" + i + ".levelButton_0" + i, grid, null, "ShowStore");
				LevelButton level = button.AddComponent<LevelButton>();
				B.Label("Label", button);
				level.label = button.transform.Find("Label").gameObject;
				level.starsGrid = B.Go("Stars", button);
				for (int s = 1; s <= 3; s++) B.Sprite("0" + s + "Star", level.starsGrid);
				level.starsGridBlack = B.Go("StarsBlack", button);
				level.background_unlocked = B.Go("Unlocked", button);
				level.icon_lock = B.Go("Lock", button);
			}
			card.AddComponent<WorldCard>();
			card.transform.parent.parent.gameObject.AddComponent<WorldScreen>();
		});
		// Two stars on level 0, saved before the first tick, read 02 on the stars label and open
		// button 02, while 03 stays locked.
		Stars(0, 0, 2);
		Run("tick 1");
		Assert.Equal("Forgotten Crypt", Text("W1.WorldCardOld/Card/label_world_name"));
		Assert.Equal(6, Get<WorldScreen>("OldWorlds").worldCount);
		Assert.Equal("02/24", Text("W1.WorldCardOld/Card/label_level_stars"));
		Assert.False(EngineHost.Find("W1.WorldCardOld/Card/Grid_level/02.levelButton_02/Lock").activeSelf);
		Assert.True(EngineHost.Find("W1.WorldCardOld/Card/Grid_level/03.levelButton_03/Lock").activeSelf);
		// Clicking button 02 records the zero-based level 1 in lastloadedlevel.
		Run("click W1.WorldCardOld/Card/Grid_level/02.levelButton_02");
		Assert.Equal("world 0 level 1", PlayerPrefs.GetString("lastloadedlevel"));
	}

	[Fact]
	public void LevelStartGeneratesPoolsAndOpensTheStores()
	{
		// A saved weapon index of 1 makes the second entry of Weapons the active weapon.
		PlayerPrefs.SetInt(Profile.PLAYERPREF_WEAPON, 1);
		WorldSelect();
		Assert.Same(Globals.thePlayerController.Weapons[1].GetComponent<Weapon>(), Globals.thePlayerController.activeWeapon);
		// One star on each of levels 0 to 6 opens button 08; the first click selects it and the
		// second loads dungeon index 7.
		for (int level = 0; level < 7; level++) Stars(0, level, 1);
		Run("tick 1", "click 08.levelButton_08/Button", "tick 1", "click 08.levelButton_08/Button", "tick 1");
		Globals globals = Globals.m_instance;
		Assert.Equal(7, DungeonManager.indexOfDungeon);
		Assert.Contains("Dungeon generated: 5 rooms", log.ToString());
		Assert.NotNull(EngineHost.Find("ExitRoom(Clone)"));
		Assert.True(EngineHost.Find("BossRoom").activeSelf);
		// Level start fills two enemy pools, the first array sized by maxTotalEnemies, plus a boss
		// pool and a chest array of MAX_ENEMIES_ON_SCREEN.
		Assert.Equal(2, globals.enemiesPool.Count);
		Assert.Equal(globals.maxTotalEnemies, globals.enemiesPool[0][0].Length);
		Assert.NotNull(globals.bossPool);
		Assert.True(Get<EnemySpawnPoint>("BossSpawn").bossAvailable);
		Assert.Equal(Globals.MAX_ENEMIES_ON_SCREEN, Globals.chests.Length);
		Assert.True(EngineHost.Find("01PanelItems").activeInHierarchy);
		// Time stays frozen in the item store even after 20 ticks. Two Next clicks pass the skill
		// store, then close the store, restoring time and marking the level started.
		Run("tick 20");
		Assert.Equal(0f, Time.timeScale);
		Run("click Store/ButtonNext", "tick 1");
		Assert.True(EngineHost.Find("01PanelSkills").activeInHierarchy);
		Run("click Store/ButtonNext", "tick 1");
		Assert.False(EngineHost.Find("Store").activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Profile.levelHasStarted);
	}

	[Fact]
	public void CombatDamagesKillsAndDropsChests()
	{
		OpenStore();
		StartPlay();
		PlayerController player = Globals.thePlayerController;
		Run("enter SpawnRoom warrior_opt", "wait 3");
		Assert.True(Globals.enemiesActive > 0);
		enemy01 enemy = Get<enemy01>("enemy01(Clone)");
		// Ticks until the enemy starts an attack, capped at 300 so a missing attack fails the
		// assertions instead of looping on.
		for (int i = 0; i < 300 && !enemy.attackStarted; i++) Run("tick 1");
		// Contact right at attack start does no damage. Half a second later it costs one life, and
		// a repeat contact in the same swing costs nothing more.
		Run("enter Weapon warrior_opt");
		Assert.Equal(100, player.life.CurrentValue);
		Run("wait 0.5", "enter Weapon warrior_opt");
		Assert.Equal(99, player.life.CurrentValue);
		Run("enter Weapon warrior_opt");
		Assert.Equal(99, player.life.CurrentValue);
		for (int i = 0; i < 300 && !enemy.attackStarted; i++) Run("tick 1");
		// Deactivating, reactivating and calling Init resets the enemy to SPAWN2.
		enemy.gameObject.active = false;
		enemy.gameObject.active = true;
		enemy.Init();
		Assert.Equal(STATE.SPAWN2, enemy.state);

		int gold = Profile.gold;
		// Two strikes kill the enemy. Two seconds later a chest is out, and walking into it adds 4
		// gold and hides it.
		for (int i = 0; i < 2; i++) Strike("enemy01(Clone)");
		Assert.Equal(1, Globals.levelKills);
		Run("wait 2");
		GameObject chest = GameObject.Find("chest(Clone)");
		Assert.NotNull(chest);
		Run("enter chest(Clone) warrior_opt");
		Assert.Equal(gold + 4, Profile.gold);
		Assert.False(chest.activeSelf);
	}

	[Fact]
	public void ArchersShieldStairsWaypointsHitFlashAndShake()
	{
		OpenStore();
		StartPlay();
		PlayerController player = Globals.thePlayerController;
		EnemySpawnPoint archers = Get<EnemySpawnPoint>("ArcherRoom(Clone)/SpawnRoom");
		// With spawnPoints emptied, the archer must appear within 9 units of the spawn room's own
		// position.
		archers.spawnPoints = new GameObject[0];
		Run("enter ArcherRoom(Clone)/SpawnRoom warrior_opt", "wait 3");
		Assert.InRange((GameObject.Find("archer01(Clone)").transform.position - archers.transform.position).magnitude, 0, 9);
		// Waits up to 300 ticks for an arrow. Its hit costs 2 life and shows the armor's hit
		// material, which returns to the armor material 0.2 seconds later.
		for (int i = 0; i < 300 && !GameObject.Find("arrow(Clone)"); i++) Run("tick 1");
		Run("enter arrow(Clone) warrior_opt");
		Assert.Equal(98, player.life.CurrentValue);
		Assert.Same(EngineHost.Find("barbarian_set_01").GetComponent<Armor>().hitMaterial, EngineHost.Find("barbarian_set_01").renderer.material);
		Run("wait 0.2");
		Assert.Same(EngineHost.Find("barbarian_set_01").GetComponent<Armor>().armorMaterial, EngineHost.Find("barbarian_set_01").renderer.material);

		Run("enter SpawnRoom warrior_opt", "wait 2");
		enemy01 enemy = Get<enemy01>("enemy01(Clone)");
		for (int i = 0; i < 300 && !enemy.attackStarted; i++) Run("tick 1");
		Run("wait 0.5");
		// A weapon entering the raised shield gives ATTACK_DEFENDED and leaves life at 98; two
		// ticks later the shield is hidden.
		Press("S", STATE.DEFEND);
		Assert.Equal(STATE.DEFEND, player.state);
		Run("enter Weapon Shield");
		Assert.Equal(STATE.ATTACK_DEFENDED, player.state);
		Assert.Equal(98, player.life.CurrentValue);
		Run("tick 2");
		Assert.False(EngineHost.Find("Shield").activeSelf);

		// The waypoint trigger sends the enemy towards it, and the stairs put a Kill message on
		// the overlay. A landed attack then starts the camera shake.
		Run("enter WayPoint warrior_opt");
		Assert.True(enemy.goingToWayPoint);
		Run("enter Stairs warrior_opt");
		Assert.StartsWith("Kill ", Text("OverlayLabel"));
		Run("wait 1");
		Press("A", STATE.ATTACK);
		Run("tick 1", "enter weapons.001 enemy01(Clone)");
		Assert.True(Globals.m_instance.cameraShaking);
	}

	[Fact]
	public void BossLevelTeleportsAndTheBossKillOpensThePortal()
	{
		WorldSelect();
		// Seven starred levels open level 8, whose portal door starts closed.
		for (int level = 0; level < 7; level++) Stars(0, level, 1);
		Run("tick 1");
		OpenLevel(8);
		StartPlay();
		Assert.True(Get<NextLevel>("_portal").door.IsPlaying("Close"));
		// The teleport puts the player on the boss room's spawn point within a second.
		Run("enter Teleport warrior_opt", "wait 1");
		Assert.Equal(EngineHost.Find("BossRoom/PlayerSpawnPoint").transform.position, Globals.thePlayer.transform.position);
		Assert.Equal("The boss awaits. Defeat it to open the portal!", Text("OverlayLabel"));
		Run("enter BossSpawn warrior_opt", "wait 2");
		enemy01 boss = Globals.m_instance.bossPool.GetComponent<enemy01>();
		Assert.True(boss.gameObject.activeSelf);
		Assert.True(boss.isBoss);
		// Strikes stop at 12 or once life reaches 0. The boss must then be DYING and the door
		// opening, and finishing the level must log no errors.
		for (int i = 0; i < 12 && boss.life > 0; i++) Strike("boss01(Clone)");
		Assert.Equal(STATE.DYING, boss.state);
		Assert.True(Get<NextLevel>("_portal").door.IsPlaying("Open"));
		Run("enter _portal warrior_opt", "wait 5", "click EndLevel/ButtonNext", "tick 40");
		Assert.True(Get<NextLevel>("_portal").door.IsPlaying("Close"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void PortalGivesStarsAndVictoryThenNextGoesToTheNextLevel()
	{
		OpenStore();
		StartPlay();
		// The portal, reached with no kills, saves one star for level 0 of world 0 and lights only
		// the first star. It sets lastLevelIndex to 1, and Next returns to the world select with
		// index 1 selected.
		Run("enter _portal warrior_opt", "wait 5");
		Assert.Equal(1, PlayerPrefs.GetInt("level_00_world_w0"));
		Assert.Equal("Victory!", Text("EndLevel/Title"));
		Assert.Equal(1f, Get<UISprite>("Star1").alpha);
		Assert.Equal(0f, Get<UISprite>("Star2").alpha);
		Assert.Equal(1, PlayerPrefs.GetInt("lastLevelIndex"));
		Run("click EndLevel/ButtonNext", "tick 40");
		Assert.Equal(GAME_MODE.DUNGEON, Globals.gameMode);
		Assert.True(EngineHost.Find("WorldSelect").activeSelf);
		Assert.Equal(1, Get<WorldGrid>("01PanelWorlds/UIGrid").selectedLevelIndex);
	}

	[Fact]
	public void AllEnemiesKilledInTimeGiveThreeStars()
	{
		OpenStore();
		StartPlay();
		// Making levelKills equal levelTotalEnemies before the portal earns all three stars.
		Globals.levelKills = Globals.levelTotalEnemies;
		Run("enter _portal warrior_opt", "tick 1");
		Assert.Equal(3, PlayerPrefs.GetInt("level_00_world_w0"));
	}

	[Fact]
	public void DeathShowsReviveWhichChargesThenDefeat()
	{
		OpenStore();
		StartPlay();
		PlayerController player = Globals.thePlayerController;
		// With 150 gold, 101 damage against 100 life kills the player. Reviving costs 100, leaving
		// 50 gold and full life, and three seconds of RESPAWN end in IDLE.
		Profile.SetGold(150);
		player.ApplyDamage(new DamageInfo(101, DamageInfo.ATTACK_TYPE.HIT));
		Run("tick 60");
		Assert.True(EngineHost.Find("ReviveScreen").activeSelf);
		Assert.Equal("100", Text("ReviveScreen/Cost"));
		Run("click ButtonRevive", "tick 1");
		Assert.Equal(50, Profile.gold);
		Assert.Equal(100, player.life.CurrentValue);
		Assert.Equal(STATE.RESPAWN, player.state);
		Assert.True(player.GetComponent<CharacterController>().detectCollisions);
		Run("wait 3");
		Assert.Equal(STATE.IDLE, player.state);

		// The second death finds only 50 gold, so reviving shows a popup and takes nothing; giving
		// up shows Defeat without stars.
		player.ApplyDamage(new DamageInfo(101, DamageInfo.ATTACK_TYPE.HIT));
		Run("tick 60", "click ButtonRevive");
		Assert.Equal(50, Profile.gold);
		Assert.Equal("You need more gold.", Text("PopUp/Text"));
		Run("click PopUp/ButtonOk", "click ButtonGiveUp", "tick 1");
		Assert.Equal("Defeat", Text("EndLevel/Title"));
		Assert.False(EngineHost.Find("EndLevel/Stars").activeSelf);
		Run("click EndLevel/ButtonMainMenu", "tick 40");
		Assert.Equal("menu_new", Application.loadedLevelName);
	}

	[Fact]
	public void PauseResumeAndOptions()
	{
		OpenStore();
		StartPlay();
		Run("click btnPause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(EngineHost.Find("PauseMenu").activeSelf);
		// Music toggles alone, but turning SFX off also reports music off and mutes AudioListener.
		// Turning SFX on and resuming restores volume 1 and time.
		Run("click ButtonMusic");
		Assert.Equal("Music Off", Text("ButtonMusic/Label"));
		Run("click ButtonMusic");
		Assert.Equal("Music On", Text("ButtonMusic/Label"));
		Run("click ButtonSFX");
		Assert.Equal("SFX Off", Text("ButtonSFX/Label"));
		Assert.Equal("Music Off", Text("ButtonMusic/Label"));
		Assert.Equal(0f, AudioListener.volume);
		Run("click ButtonSFX", "click ButtonResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);

		// The warrior stat screen pauses time. The store opened during play hides its Back button,
		// and ActivateStore pauses and resumes time directly.
		Run("click WarriorButton");
		Assert.True(EngineHost.Find("StatUpgrade").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Run("click StatUpgrade/ButtonCancel", "click StoreButton");
		Assert.True(EngineHost.Find("Store").activeSelf);
		Assert.False(EngineHost.Find("Store/ButtonBack").activeSelf);
		Run("click Store/ButtonNext");
		Assert.Equal(1f, Time.timeScale);
		Globals.m_instance.ActivateStore(true);
		Assert.True(EngineHost.Find("Store").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Globals.m_instance.ActivateStore(false);
		Assert.False(EngineHost.Find("Store").activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Run("click btnPause", "click PauseMenu/ButtonMainMenu", "tick 40");
		Assert.Equal("menu_new", Application.loadedLevelName);
	}
}
