using System.Reflection;
using UnityEngine;

/// <summary>
/// The "dungeon 1" scene, which every mode plays in: the main camera with Globals, the player, the
/// HUD, the dungeon generator, the end-level, revive, pause, stat-upgrade, forge and item-slot
/// screens, the store, the world select, the tutorial, and the survival and tournament objects.
/// </summary>
public static class DungeonScene
{
	public static GameObject ui;

	public static void Build()
	{
		ui = B.Go("UI");
		Globals globals = Camera();
		PlayerController player = Player();
		Hud(globals, player);
		Dungeon();
		Screens(globals);
		StoreScene.Build(globals);
		WorldScene.Build(globals);
		TutorialScene.Build(globals);
		ModesScene.Build(globals);
		MenuScene.PopUp(ui);
		B.Add<BackButtonHandler>("BackButtonHandler", null);
		B.Add<NextpeerGameManager>("NextpeerGameManager", null);
		LightmapSettings.lightmaps = new LightmapData[] { new LightmapData() };
	}

	static Globals Camera()
	{
		GameObject cam = B.Tagged(B.Go("_Main Camera"), "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<SmoothFollow>();
		cam.AddComponent<ItemUpgrade>();
		cam.AddComponent<IconDictionary>();
		Globals globals = cam.AddComponent<Globals>();
		globals.dungeonMusics = new AudioClip[] { B.Clip("dungeon_music_1"), B.Clip("dungeon_music_2") };
		globals.bossRoomMusic = B.Clip("boss_music");
		globals.victoryAudio = B.Clip("victory");
		globals.defeatAudio = B.Clip("defeat");
		globals.maxTotalEnemies = 6;
		globals.maxTotalEnemiesScreen = 6;
		B.Go("_MapCamera").AddComponent<Camera>().enabled = false;
		return globals;
	}

	static PlayerController Player()
	{
		GameObject go = B.Tagged(B.Go("warrior_opt"), "Player");
		StatController stats = go.AddComponent<StatController>();
		stats.stats = new StatController.StatEntry[] {
			Stat(StatType.Hp, 100, 100), Stat(StatType.Mana, 100, 100), Stat(StatType.Damage, 10, 0),
			Stat(StatType.Armor, 1, 0), Stat(StatType.SkillPower, 0, 0)
		};
		go.AddComponent<CharacterController>();
		Animation animation = go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		go.AddComponent<RotationFix>();
		go.AddComponent<CameraRelativeControl>();
		PlayerController player = go.AddComponent<PlayerController>();
		SkillController caster = go.AddComponent<SkillController>();
		player.myAnimation = animation;
		player.respawnCost = new ItemCost(100, ItemCost.CURRENCY_TYPE.GOLD);
		player.audioAttack = new AudioClip[] { B.Clip("attack_1"), B.Clip("attack_2") };
		player.audioDefended = B.Clip("defended");
		player.audioHit = B.Clip("hit");
		player.audioDeath = B.Clip("death");

		GameObject body = B.Go("barbarian_01", go);
		B.Add<MeshRenderer>("barbarian", body);
		B.Add<MeshRenderer>("barbarian_hair", body);
		B.Tagged(B.Go("ArrowTarget", go), "ArrowTarget").transform.localPosition = new Vector3(0, 1, 0);
		B.Go("SkillEffectTarget", go).transform.localPosition = new Vector3(0, 1, 0);
		GameObject hand = B.Go("Hand", go);
		hand.AddComponent<AudioSource>();
		player.Weapons = new GameObject[] {
			Weapon(hand, "weapons.001", 0, 2, 4, 6, 8, 10),
			Weapon(hand, "orc_sword", 4, 6, 8, 10, 12, 14),
			Weapon(hand, "dwarf_axe_02", 8, 10, 12, 14, 16, 18)
		};
		player.Armors = new GameObject[] {
			Armor(go, "barbarian_set_01", 0, 0, 0, 0, 0, 0),
			Armor(go, "barbarian_set_02", 2, 3, 4, 5, 6, 7),
			Armor(go, "barbarian_set_03", 4, 5, 6, 7, 8, 9)
		};
		for (int i = 1; i < player.Weapons.Length; i++) player.Weapons[i].SetActive(false);
		for (int i = 1; i < player.Armors.Length; i++) player.Armors[i].SetActive(false);
		GameObject shield = B.Tagged(B.Go("Shield", go), "PlayerShield");
		player.shield = shield;
		player.shieldCollider = new Collider[] { shield.AddComponent<BoxCollider>() };
		player.shieldSparksLaunch = B.Emitter("ShieldSparks", go).gameObject;
		player.getHitEffect = B.Particles("HitEffect", go);
		player.trail = B.Add<TrailRenderer>("Trail", go);
		player.trail.enabled = false;

		GameObject skills = B.Go("Skills");
		caster.skillButtons = new UIButtonState[Constants.MAX_EQUIPPABLE_SKILLS];
		caster.skillButtonIcons = new UISprite[Constants.MAX_EQUIPPABLE_SKILLS];
		StoreScene.skillObjects = new GameObject[] {
			SkillObject<MagicFireball>(skills, "SKILL_FIREBALL", new float[] { 20, 25, 30, 35, 40 }, new float[] { 10, 12, 14, 16, 18 }, new float[] { 0, 0, 0, 0, 0 }),
			SkillObject<MagicExplosion>(skills, "SKILL_EXPLOSION", new float[] { 15, 20, 25, 30, 35 }, new float[] { 20, 22, 24, 26, 28 }, new float[] { 1, 1, 1.5f, 1.5f, 2 }),
			SkillObject<MagicBlueTornado>(skills, "SKILL_TORNADO", new float[] { 10, 12, 14, 16, 18 }, new float[] { 25, 27, 29, 31, 33 }, new float[] { 6, 6, 7, 7, 8 }),
			SkillObject<MagicMeteors>(skills, "SKILL_METEORS", new float[] { 30, 35, 40, 45, 50 }, new float[] { 35, 37, 39, 41, 43 }, new float[] { 3, 3, 4, 4, 5 }),
			SkillObject<MagicBolts>(skills, "SKILL_BOLTS", new float[] { 25, 30, 35, 40, 45 }, new float[] { 30, 32, 34, 36, 38 }, new float[] { 0, 0, 0, 0, 0 }),
			SkillObject<MagicImplosion>(skills, "SKILL_IMPLOSION", new float[] { 18, 22, 26, 30, 34 }, new float[] { 22, 24, 26, 28, 30 }, new float[] { 0, 0, 0, 0, 0 })
		};
		StoreScene.skillObjects[1].GetComponent<Skill>().casterBuffs = new StatModifierByLevel[] { B.Buff(StatType.Armor, StatModifierType.Additive, 1, 2, 3, 4, 5) };
		StoreScene.skillObjects[2].GetComponent<Skill>().enemyBuffs = new StatModifierByLevel[] { B.Buff(StatType.Damage, StatModifierType.Additive, -1, -2, -3, -4, -5) };
		return player;
	}

	static StatController.StatEntry Stat(StatType stat, float value, float max)
	{
		StatController.StatEntry entry = new StatController.StatEntry();
		entry.StatName = stat;
		entry.StartingValue = value;
		entry.StartingMaxValue = max;
		entry.ClampType = StatClampType.Round;
		return entry;
	}

	static GameObject Weapon(GameObject hand, string name, params float[] damage)
	{
		GameObject go = B.Go(name, hand);
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<Weapon>();
		go.AddComponent<ItemBuffs>().buffsByLevel = new StatModifierByLevel[] { B.Buff(StatType.Damage, StatModifierType.Additive, damage) };
		return go;
	}

	static GameObject Armor(GameObject player, string name, params float[] armor)
	{
		GameObject go = B.Go(name, player);
		go.AddComponent<MeshRenderer>();
		Armor a = go.AddComponent<Armor>();
		a.armorMaterial = B.Mat(name);
		a.heroBodyMaterial = B.Mat(name + "_body");
		a.hitMaterial = B.Mat(name + "_hit");
		go.AddComponent<ItemBuffs>().buffsByLevel = new StatModifierByLevel[] { B.Buff(StatType.Armor, StatModifierType.Additive, armor) };
		return go;
	}

	/// <summary>A skill's item object: the Skill and the Magic that casts it, with its effects.</summary>
	static GameObject SkillObject<T>(GameObject parent, string id, float[] damage, float[] mana, float[] duration) where T : Magic
	{
		GameObject go = B.Go(id, parent);
		go.AddComponent<ParticleEmitter>();
		go.AddComponent<AudioSource>().clip = B.Clip(id);
		go.AddComponent<SphereCollider>().isTrigger = true;
		T magic = go.AddComponent<T>();
		magic.magicID = id;
		magic.yOffset = 0.5f;
		foreach (string field in new string[] { "core", "smoke", "sparks" })
		{
			FieldInfo info = typeof(T).GetField(field);
			if (info == null || info.FieldType != typeof(GameObject)) continue;
			GameObject fx = B.Emitter(field, go).gameObject;
			fx.AddComponent<AudioSource>().clip = B.Clip(id + "_" + field);
			info.SetValue(magic, fx);
		}
		MagicMeteors meteors = magic as MagicMeteors;
		if (meteors != null)
		{
			meteors.emitterFloor = B.Emitter("floor", go);
			meteors.emitterSky = B.Emitter("sky", go);
			meteors.sparks = B.Emitter("sparks", go);
		}
		Skill skill = go.AddComponent<Skill>();
		skill.skillID = id;
		skill.damage = damage;
		skill.manaCost = mana;
		skill.duration = duration;
		skill.magic = magic;
		return go;
	}

	static void Hud(Globals globals, PlayerController player)
	{
		GameObject hud = B.Go("HUD", ui);
		hud.AddComponent<Gui>();
		B.Add<FPS>("FPS", hud);
		B.Go("LoadCurtain", ui).AddComponent<HideAfterLoad>();
		B.Add<UISlider>("PlayerLifeBar", hud);
		B.Add<UISlider>("PlayerManaBar", hud);
		B.Sprite("DamageScreenEffect", hud).alpha = 0;
		player.specialButtons = new GameObject[4];
		player.specialsManaRequired = new int[] { 10, 20, 30, 40 };
		for (int i = 0; i < 4; i++)
		{
			ButtonCallFunc special = B.Add<ButtonCallFunc>("Special" + (i + 1), hud);
			special.gameObject.AddComponent<GUITexture>();
			special.isClickReceiverPlayer = true;
			player.specialButtons[i] = special.gameObject;
		}
		CameraRelativeControl control = player.GetComponent<CameraRelativeControl>();
		control.btnAttack = B.Add<Button>("btnAttack", hud);
		control.btnAttack.gameObject.AddComponent<GUITexture>();
		control.btnDefence = B.Add<Button>("btnDefence", hud);
		control.btnDefence.gameObject.AddComponent<GUITexture>();
		SkillController caster = player.GetComponent<SkillController>();
		for (int i = 0; i < Constants.MAX_EQUIPPABLE_SKILLS; i++)
		{
			caster.skillButtons[i] = B.StateButton("Skill" + (i + 1), hud, player.gameObject, "Skill" + (i + 1) + "Button");
			caster.skillButtonIcons[i] = B.Sprite("Icon", caster.skillButtons[i].gameObject);
		}
		B.Button("btnPause", hud, globals.gameObject, "PauseGame");
		globals.storeButton = B.Button("StoreButton", hud, globals.gameObject, "ShowStoreFromGame");
		GameObject warrior = B.StateButton("WarriorButton", hud, globals.gameObject, "WarriorButton").gameObject;
		B.Go("Glow", warrior);
		warrior.AddComponent<Animation>();
		globals.warriorButton = warrior;
		globals.balanceLabel = B.Label("GoldLabel", hud);
		globals.killsLabel = B.Label("GemLabel", hud);
		globals.starsLabel = B.Label("StarsLabel", hud);
		globals.balanceTxt = B.Add<GUIText>("BalanceText", hud);
		B.Label("_points", hud);
		B.Go("_achievementMsg", hud);
		TextOverlay overlay = B.Add<TextOverlay>("TextOverlay", hud);
		overlay.label = B.Label("OverlayLabel", overlay.gameObject);
		globals.textOverlay = overlay.gameObject;
		B.Button("ButtonFreeGoldInGame", hud, null, "FreeGoldVungleInGame").AddComponent<FreeGoldButton>();
		GameObject fade = B.Go("ScreenFade", ui);
		B.Sprite("Fade", fade);
		TweenColor fadeTween = fade.AddComponent<TweenColor>();
		fadeTween.duration = 0.3f;
		fadeTween.enabled = false;
		B.Emitter("chestCollectedParticle", null);
		B.Emitter("healthCollectedParticle", null);
		B.Particles("Particles", B.Go("Enemies_HitEffect"));
		globals.loadingUI = B.Off(B.Label("Loading", ui, "Loading...").gameObject);
		globals.fakeLoadingUI = B.Off(B.Label("FakeLoading", ui, "Loading...").gameObject);
	}

	/// <summary>The dungeon generator's object, the rooms it places and the boss room of the scene.</summary>
	static void Dungeon()
	{
		GameObject go = B.Go("Dungeon");
		DungeonManager manager = go.AddComponent<DungeonManager>();
		go.AddComponent<coDungeonGenerator>().size = coDungeonGenerator.enDungeonSize.Tiny;
		coDungeonImplementorDinky implementor = go.AddComponent<coDungeonImplementorDinky>();
		go.AddComponent<csRuntimeGenerator>();
		manager.worldsTextAsset = new TextAsset[6];
		for (int i = 0; i < 5; i++) manager.worldsTextAsset[i] = (TextAsset)Resources.Load("Worlds/world" + i, typeof(TextAsset));
		manager.worldsTextAsset[5] = (TextAsset)Resources.Load("Worlds/survival", typeof(TextAsset));
		manager.lightMaps = new Texture2D[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
		GameObject exit = Prefabs.Asset(Prefabs.ExitRoom);
		GameObject boss = B.Off(B.Go("BossRoom"));
		B.Go("PlayerSpawnPoint", boss);
		B.Add<MeshRenderer>("_map", boss);
		EnemySpawnPoint spawn = Prefabs.SpawnTrigger("BossSpawn", boss);
		spawn.enemyQt = 1;
		spawn.enemyType1 = true;
		GameObject portal = B.Go("_portal", boss);
		portal.AddComponent<BoxCollider>().isTrigger = true;
		portal.AddComponent<NextLevel>().door = portal.AddComponent<Animation>();
		portal.AddComponent<LevelInfo>();
		B.Go("Glow", portal).AddComponent<FuelCellGlowLookAt>();
		manager.exitRooms = new GameObject[] { exit };
		manager.bossRooms = new GameObject[] { boss };
		manager.exitRoom = exit;
		manager.bossRoom = boss;
		implementor.Exit = exit;
		implementor.BossRoom = boss;
		implementor.Rooms = new GameObject[] { Prefabs.Asset(() => Prefabs.Room("Room", 3, false)), Prefabs.Asset(() => Prefabs.Room("ArcherRoom", 2, true)) };
	}

	static void Screens(Globals globals)
	{
		GameObject end = B.Off(B.Go("EndLevel", ui));
		EndLevelScreen screen = end.AddComponent<EndLevelScreen>();
		screen.title = B.Label("Title", end);
		screen.summaryGO = B.Go("Summary", end);
		screen.coinLabel = B.Label("Coins", screen.summaryGO);
		screen.killsLabel = B.Label("Kills", screen.summaryGO);
		screen.timeLabel = B.Label("Time", screen.summaryGO);
		screen.summaryGlows = new UISprite[] { B.Sprite("Glow1", screen.summaryGO), B.Sprite("Glow2", screen.summaryGO) };
		screen.freeCoinsButton = B.Button("ButtonFreeCoins", end, null, "FreeGoldVungleInGame");
		screen.freeCoinsButton.AddComponent<FreeGoldButton>();
		screen.freeCoinsButtonCollider = B.Go("FreeCoinsCollider", end);
		screen.starsGO = B.Go("Stars", end);
		for (int i = 0; i < 3; i++)
		{
			screen.stars[i] = B.Sprite("Star" + (i + 1), screen.starsGO, "star");
			TweenColor show = screen.stars[i].gameObject.AddComponent<TweenColor>();
			show.from = Color.clear;
			show.duration = 0.5f;
			show.enabled = false;
			TweenScale tween = screen.stars[i].gameObject.AddComponent<TweenScale>();
			tween.from = Vector3.one * 2;
			tween.enabled = false;
			tween.duration = 0.5f;
			tween.eventReceiver = end;
			tween.callWhenFinished = "animationDone";
			screen.starGlows[i] = B.Sprite("StarGlow" + (i + 1), screen.starsGO, "star_glow");
			screen.starEffects[i] = B.Particles("StarEffect" + (i + 1), screen.starsGO);
		}
		screen.effectsCamera = B.Off(B.Go("EffectsCamera", end));
		B.Button("ButtonNext", end, end, "ButtonPress");
		B.Set(B.Add<TextCorrectorapFont>("TitleRefresh", end), "go", screen.title.gameObject);
		B.Button("ButtonMainMenu", end, globals.gameObject, "LoadMainMenu");
		globals.endLevel = end;

		GameObject revive = B.Off(B.Go("ReviveScreen", ui));
		revive.AddComponent<ReviveScreen>().costLabel = B.Label("Cost", revive);
		B.Button("ButtonRevive", revive, revive, "ReviveButton");
		B.Button("ButtonGiveUp", revive, revive, "GiveUpButton");
		globals.reviveScreen = revive;

		GameObject pause = B.Off(B.Go("PauseMenu", ui));
		B.Tagged(B.Button("ButtonResume", pause, globals.gameObject, "UnpauseGame"), "BackButton");
		globals.MusicButtonLabel = B.Label("Label", B.Button("ButtonMusic", pause, globals.gameObject, "PauseMusicOptions"));
		globals.SFXButtonLabel = B.Label("Label", B.Button("ButtonSFX", pause, globals.gameObject, "PauseSFXOptions"));
		B.Button("ButtonStore", pause, globals.gameObject, "ShowStoreFromGame");
		globals.pauseMenuMainMenuButton = B.Button("ButtonMainMenu", pause, globals.gameObject, "LoadMainMenu");
		globals.pauseMenuQuitButton = B.Button("ButtonQuit", pause, GameObject.Find("StartAppHomePlugin"), "StartAppQuit");
		globals.pauseMenu = pause;

		GameObject upgrade = B.Go("StatUpgrade", ui);
		StatUpgrade stats = upgrade.AddComponent<StatUpgrade>();
		stats.statUpList = B.Go("StatList", upgrade).transform;
		StatType[] types = { StatType.Hp, StatType.Mana, StatType.Damage, StatType.Armor, StatType.SkillPower };
		int[] needed = { 1, 1, 2, 2, 3 };
		float[] amounts = { 10, 10, 1, 1, 1 };
		for (int i = 0; i < types.Length; i++)
		{
			GameObject row = B.Go("Stat" + types[i], stats.statUpList.gameObject);
			B.Label("label_stat", row);
			B.StateButton("ButtonUp", row, upgrade, "StatUpButton");
			bool max = types[i] == StatType.Hp || types[i] == StatType.Mana;
			stats.baseBuffs[i] = new StatModifier(types[i], max ? StatModifierType.MaxCap : StatModifierType.Value, amounts[i]);
			stats.pointsNeededToApply[i] = needed[i];
		}
		stats.statPointsLabel = B.Label("Points", upgrade);
		stats.applyButton = B.StateButton("ButtonApply", upgrade, upgrade, "ApplyButton").gameObject;
		stats.resetButton = B.StateButton("ButtonReset", upgrade, upgrade, "ResetButton").gameObject;
		B.Tagged(B.Button("ButtonCancel", upgrade, upgrade, "CancelButton"), "BackButton");
		globals.statUpgrade = upgrade;

		GameObject slotsGo = B.Go("ItemSlots", ui);
		slotsGo.AddComponent<TweenPosition>().enabled = false;
		slotsGo.AddComponent<AudioSource>();
		ItemSlots slots = slotsGo.AddComponent<ItemSlots>();
		slots.itemSlotsGrid = B.Go("SlotsGrid", slotsGo);
		for (int i = 0; i < ItemSlots.ITEM_MAX_SLOTS; i++)
		{
			GameObject slot = B.Button("Slot" + (i + 1), slots.itemSlotsGrid, slotsGo, "Slot" + (i + 1) + "Button");
			slots.equippedItemsIcons[i] = B.Sprite("Icon", slot);
			slots.equippedItemsQtLabel[i] = B.Label("Qt", slot);
			slots.equippedItemsQtBg[i] = B.Sprite("QtBg", slot);
			GameObject border = B.Sprite("Border", slot).gameObject;
			TweenColor glow = border.AddComponent<TweenColor>();
			glow.style = UITweener.Style.PingPong;
			glow.to = Color.yellow;
			slots.equippedItemsBorder[i] = border;
		}
		slots.closeButton = B.Button("ButtonClose", slotsGo, slotsGo, "CloseButton");
		globals.itemSlots = slotsGo;

		ItemForgeScene(globals);
	}

	static void ItemForgeScene(Globals globals)
	{
		GameObject go = B.Go("ItemForge", ui);
		ItemForge forge = go.AddComponent<ItemForge>();
		forge.titleLabel = B.Label("Title", go);
		forge.itemGO = B.Go("Item", go);
		forge.weaponSprite = B.Sprite("Weapon", forge.itemGO);
		forge.armorSprite = B.Sprite("Armor", forge.itemGO);
		forge.accessorySprite = B.Sprite("Accessory", forge.itemGO);
		forge.accessorySpriteBorder = B.Sprite("AccessoryBorder", forge.itemGO);
		forge.effectsCamera = B.Off(B.Go("EffectsCamera", go));
		forge.itemEffect = B.Particles("ItemEffect", go);
		forge.itemEffect.gameObject.AddComponent<AudioSource>();
		forge.goldButton = B.Button("ButtonGold", go, go, "GoldButton");
		forge.goldButtonValue = B.Label("Value", forge.goldButton);
		forge.goldButtonSuccess = B.Label("Success", forge.goldButton);
		forge.gemButton = B.Button("ButtonGem", go, go, "GemButton");
		forge.gemButtonValue = B.Label("Value", forge.gemButton);
		forge.gemButtonSuccess = B.Label("Success", forge.gemButton);
		forge.okButton = B.Button("ButtonOk", go, go, "OkButton");
		B.Tagged(B.Button("ButtonCancel", go, go, "CancelButton"), "BackButton");
		forge.materialGO = B.Go("Material", go);
		forge.materialSprite = B.Sprite("Sprite", forge.materialGO);
		forge.materialLabel = B.Label("Owned", forge.materialGO);
		GameObject buy = B.Button("ButtonMaterial", forge.materialGO, go, "MaterialButton");
		forge.materialButtonAmount = B.Label("Amount", buy);
		forge.materialButtonCost = B.Label("Cost", buy);
		forge.materialButtonCurrency = B.Sprite("Currency", buy);
		forge.levelCurrentLabel = B.Label("LevelCurrent", go);
		forge.levelUpgradeLabel = B.Label("LevelUpgrade", go);
		forge.forgeStatsGrid = B.Go("StatsGrid", go);
		for (int i = 0; i < Constants.MAX_ITEM_STATS_TO_SHOW_ON_FORGE; i++)
		{
			GameObject row = B.Go("Row" + i, forge.forgeStatsGrid);
			B.Sprite("stat_sprite", row);
			B.Label("stat_current_label", row);
			B.Label("stat_upgrade_label", row);
		}
		globals.itemForge = go;
	}
}
