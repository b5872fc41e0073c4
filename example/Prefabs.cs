/*
 * Supplies builders for the game's prefabs, rooms and cards, made of placeholder objects that
 * carry the components and fields the game scripts expect. Register gives EngineHost a factory
 * delegate for each Resources path and a material for each material asset path. The public
 * builders are called from scene code: Room, ExitRoom, SurvivalRoom, WorldCard, SpawnTrigger and
 * Quad. Asset passes a builder to EngineHost.BuildAsset wherever a field needs an asset rather
 * than an object placed in the scene.
 */
using UnityEngine;

/// <summary>
/// The prefabs the scripts load from Resources (Prefabs/...) and the ones scene fields point at:
/// enemies named in the world data, the archer's arrow, chests, the enemy life bar, dungeon rooms,
/// the world card and the survival room. Blank art.
/// </summary>
public static class Prefabs
{
	public static void Register()
	{
		// Each entry is a delegate, so the enemy is built only when EngineHost runs it. The three
		// enemies differ only in name, archer flag, health and damage: enemy01 has 20 and 2,
		// archer01 15 and 3, boss01 60 and 5.
		EngineHost.RegisterPrefab("Prefabs/enemy01", () => Enemy("enemy01", false, 20, 2));
		EngineHost.RegisterPrefab("Prefabs/archer01", () => Enemy("archer01", true, 15, 3));
		EngineHost.RegisterPrefab("Prefabs/boss01", () => Enemy("boss01", false, 60, 5));
		EngineHost.RegisterPrefab("Prefabs/arrow", Arrow);
		// The two chests differ only in gold: 10 for the plain chest, 100 for the boss chest.
		EngineHost.RegisterPrefab("Prefabs/chest", () => Chest("chest", 10));
		EngineHost.RegisterPrefab("Prefabs/chest_Boss", () => Chest("chest_Boss", 100));
		EngineHost.RegisterPrefab("Prefabs/EnemyLifeBar", LifeBar);
		// Each name becomes a path under Artwork/dungeon/Materials/; for example, "atlas" is
		// registered as Artwork/dungeon/Materials/atlas.
		foreach (string material in new string[] { "atlas", "atlas_transparent", "_map_cleared" })
			EngineHost.RegisterAsset("Artwork/dungeon/Materials/" + material, B.Mat(material));
	}

	public static GameObject Asset(System.Func<GameObject> build) { return EngineHost.BuildAsset(build); }

	static GameObject Enemy(string name, bool archer, float health, float damage)
	{
		GameObject go = B.Tagged(B.Go(name), "Enemy");
		go.AddComponent<CharacterController>();
		Animation animation = go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		EnemyConfig conf = go.AddComponent<EnemyConfig>();
		conf.health = health;
		conf.damage = damage;
		// These combat and movement values are the same for every enemy; only health and damage
		// come from the caller.
		conf.attackSpeed = 1f;
		conf.attackDelay = 0.5f;
		conf.armor = 0f;
		EnemyBehaviour behaviour = go.AddComponent<EnemyBehaviour>();
		behaviour.behaviourType = ENEMY_BEHAVIOUR_TYPE.NORMAL;
		behaviour.speed = 3f;
		behaviour.fleeSpeed = 4f;
		behaviour.fleeTimer = 1f;
		// The boss and the archer get the enemy01 component too; only the archer flag changes
		// anything on it.
		enemy01 enemy = go.AddComponent<enemy01>();
		if (archer)
		{
			enemy.enemyType = ENEMY_TYPE.GOBLIN_ARCHER;
			// Non-archers keep the component's default enemyType and attackDistance.
			enemy.attackDistance = 8;
		}
		// This is the Animation added to the root above.
		enemy.myAnimation = animation;
		enemy.attacksSoundDelay = new float[] { 0.2f, 0.2f, 0.2f };
		enemy.mainRenderer = B.Add<MeshRenderer>("body", go);
		// Material names come from the prefab name; archer01 gives archer01_body and archer01_hit.
		enemy.mainMat = B.Mat(name + "_body");
		enemy.mainHitMat = B.Mat(name + "_hit");
		enemy.mapIndicator = B.Go("MapIndicator", go);
		enemy.launchPoint = new LaunchPoint();
		enemy.projectileLaunchPoint = B.Go("LaunchPoint", go).transform;
		// The launch point sits one unit up and one unit forward of the enemy's origin, in local
		// space.
		enemy.projectileLaunchPoint.localPosition = new Vector3(0, 1, 1);
		EnemyWeaponCollision weapon = B.Add<EnemyWeaponCollision>("Weapon", go);
		weapon.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		// The weapon's hit damage is set from the same value as EnemyConfig.damage, so both carry
		// the caller's number.
		weapon.damage = damage;
		return go;
	}

	static GameObject Arrow()
	{
		GameObject go = B.Go("arrow");
		go.AddComponent<SphereCollider>().isTrigger = true;
		go.AddComponent<AudioSource>();
		Arrow arrow = go.AddComponent<Arrow>();
		// Ten particle children: core and sparks, then a core and sparks pair for each of R, G, B
		// and Y.
		arrow.core = B.Particles("core", go).gameObject;
		arrow.sparks = B.Particles("sparks", go).gameObject;
		arrow.dragonCoreR = B.Particles("dragonCoreR", go).gameObject;
		arrow.dragonSparksR = B.Particles("dragonSparksR", go).gameObject;
		arrow.dragonCoreG = B.Particles("dragonCoreG", go).gameObject;
		arrow.dragonSparksG = B.Particles("dragonSparksG", go).gameObject;
		arrow.dragonCoreB = B.Particles("dragonCoreB", go).gameObject;
		arrow.dragonSparksB = B.Particles("dragonSparksB", go).gameObject;
		arrow.dragonCoreY = B.Particles("dragonCoreY", go).gameObject;
		arrow.dragonSparksY = B.Particles("dragonSparksY", go).gameObject;
		return go;
	}

	static GameObject Chest(string name, int gold)
	{
		GameObject go = B.Go(name);
		// A trigger collider plus a Rigidbody on the chest's root.
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<Rigidbody>();
		Pickup pickup = go.AddComponent<Pickup>();
		pickup.pickupType = PickupType.Gold;
		pickup.m_amount = gold;
		pickup.meshRenderer = B.Add<MeshRenderer>("mesh", go);
		// The rotator goes on the mesh child, not on the root that holds the collider and the
		// Pickup.
		pickup.meshRenderer.gameObject.AddComponent<ObjectRotator>();
		pickup.pickupParticlesFxPos = B.Go("FxPos", go);
		return go;
	}

	static GameObject LifeBar()
	{
		GameObject go = B.Go("EnemyLifeBar");
		go.AddComponent<GUITexture>();
		EnemyLifeBar bar = go.AddComponent<EnemyLifeBar>();
		// The root has its own GUITexture besides the Bar and Background children.
		bar.lifeBar = B.Add<GUITexture>("Bar", go);
		bar.backgroundBar = B.Add<GUITexture>("Background", go);
		return go;
	}

	/// <summary>An enemy spawn point on a trigger the player walks into.</summary>
	public static EnemySpawnPoint SpawnTrigger(string name, GameObject parent)
	{
		// The spawn point component goes on the same object as the trigger sphere, whose radius is
		// 8 in that object's local units.
		SphereCollider sphere = B.Add<SphereCollider>(name, parent);
		sphere.isTrigger = true;
		sphere.radius = 8f;
		return sphere.gameObject.AddComponent<EnemySpawnPoint>();
	}

	/// <summary>A room with its map tile, a spawn room trigger with two spawn points (skeletons, or
	/// archers), and a waypoint.</summary>
	public static GameObject Room(string name, int enemies, bool archers)
	{
		GameObject room = B.Go(name);
		B.Add<MeshRenderer>("_map", room);
		EnemySpawnPoint spawn = SpawnTrigger("SpawnRoom", room);
		GameObject trigger = spawn.gameObject;
		spawn.enemyQt = enemies;
		// The two flags are set opposite, so a room gets one enemy type: archers = true sets only
		// enemyType2.
		spawn.enemyType1 = !archers;
		spawn.enemyType2 = archers;
		GameObject a = B.Go("SpawnA", trigger), b = B.Go("SpawnB", trigger);
		// The two spawn points sit 3 units to either side and 3 units forward of the trigger.
		a.transform.localPosition = new Vector3(-3, 0, 3);
		b.transform.localPosition = new Vector3(3, 0, 3);
		spawn.spawnPoints = new GameObject[] { a, b };
		GameObject waypoint = B.Go("WayPoint", room);
		waypoint.AddComponent<BoxCollider>().isTrigger = true;
		waypoint.AddComponent<WayPoint>();
		GameObject props = B.Go("Props", room);
		props.AddComponent<CombineChildren>();
		Material atlas = B.Mat("atlas");
		for (int i = 0; i < 2; i++)
		{
			GameObject crate = B.Go("Crate" + i, props);
			// i = 0 puts the first crate at x = -2 and i = 1 puts the second at x = 2, both at z =
			// -4.
			crate.transform.localPosition = new Vector3(4 * i - 2, 0, -4);
			// Quad() runs once per crate, so each crate gets its own Mesh instance.
			crate.AddComponent<MeshFilter>().sharedMesh = Quad();
			crate.AddComponent<MeshRenderer>().sharedMaterial = atlas;
		}
		GameObject fence = B.Go("Fence", room);
		fence.AddComponent<MeshRenderer>().sharedMaterial = B.Mat("fence");
		fence.AddComponent<FenceTextureOffset>();
		GameObject wall = B.Go("Wall", room);
		wall.AddComponent<BoxCollider>().isTrigger = true;
		wall.AddComponent<CheckPlayerBehind>();
		B.Add<MeshRenderer>("WallMesh", wall).sharedMaterial = atlas;
		return room;
	}

	/// <summary>A blank one-unit square, the placeholder for the props' art.</summary>
	public static Mesh Quad()
	{
		Mesh mesh = new Mesh();
		// The corners of a 1 by 1 square in the XY plane at z = 0, indexed 0 (0,0), 1 (1,0), 2
		// (0,1) and 3 (1,1).
		mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
		// Two triangles, (0,2,1) and (2,3,1), share the diagonal from vertex 1 to vertex 2. No
		// normals or UVs are set.
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		return mesh;
	}

	/// <summary>The exit room: a spawn room, the stairs door and the teleport to the boss room.</summary>
	public static GameObject ExitRoom()
	{
		// The exit room starts as a plain room with two non-archer enemies.
		GameObject room = Room("ExitRoom", 2, false);
		GameObject stairs = B.Go("Stairs", room);
		stairs.AddComponent<BoxCollider>().isTrigger = true;
		// The door Animation is added to the stairs object itself.
		stairs.AddComponent<StairsExit>().door = stairs.AddComponent<Animation>();
		GameObject teleport = B.Go("Teleport", room);
		teleport.AddComponent<BoxCollider>().isTrigger = true;
		teleport.AddComponent<BossTeleport>();
		return room;
	}

	/// <summary>A world card for the world select grid.</summary>
	public static GameObject WorldCard()
	{
		GameObject card = B.Go("WorldCard");
		card.AddComponent<BoxCollider>();
		card.AddComponent<UIButtonScale>();
		// WorldCard2's OnClick resets the level choice before SelectedCard reads it.
		WorldCard2 world = card.AddComponent<WorldCard2>();
		card.AddComponent<UIButtonMessage>().functionName = "SelectedCard";
		GameObject face = B.Go("Card", card);
		B.Label("label_world_name", face);
		world.border = B.Sprite("border", card).gameObject;
		world.background = B.Sprite("background", card).gameObject;
		world.lockedSprite = B.Sprite("sprite_locked", card, "icon_lock");
		world.lockedText = B.Label("label_locked", card);
		world.starSprite = B.Sprite("sprite_star", card, "icon_star");
		world.lockedBar = B.Sprite("sprite_locked_bar", card);
		world.totalStarsLabel = B.Label("label_stars", card);
		return card;
	}

	/// <summary>The survival arena: enemy spawn points, the boss's and the player's.</summary>
	public static GameObject SurvivalRoom()
	{
		GameObject room = B.Go("SurvivalRoom");
		GameObject spawns = B.Go("EnemySpawn", room);
		// x comes from parity and z from i < 2: Spawn0 is at (-6,0,-6), Spawn1 at (6,0,-6), Spawn2
		// at (-6,0,6) and Spawn3 at (6,0,6).
		for (int i = 0; i < 4; i++) B.Go("Spawn" + i, spawns).transform.localPosition = new Vector3(i % 2 == 0 ? -6 : 6, 0, i < 2 ? -6 : 6);
		// The boss spawn is 8 units along z; the player spawn stays at the room's origin.
		B.Go("BossSpawnPoint", room).transform.localPosition = new Vector3(0, 0, 8);
		B.Go("PlayerSpawnPoint", room);
		return room;
	}
}
