/*
 * Checks components by their visible effects after booting or opening the first level: blit counts
 * and material values, merged mesh data, where generated pieces land, GUI tint and HUD text, spell
 * motion and damage, and small scene behaviours. Extra objects are built inside EngineHost.Build
 * beside the loaded scene. Run commands such as tick, wait and enter advance frames or fire
 * triggers between assertions.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J25 to J29: image effects, mesh combining, the procedural layout, legacy controls and HUD,
/// legacy spells and small behaviours.</summary>
public class ComponentTests : GameTest
{
	/// <summary>
	/// Reads the non-public material property by reflection; if ImageEffectBase had no such
	/// property, GetProperty would return null and GetValue would throw.
	/// </summary>
	static Material EffectMaterial(ImageEffectBase effect)
	{
		return (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(effect);
	}

	[Fact]
	public void ImageEffectsSetTheirMaterialAndBlitEachFrameOrDisableWithoutSupport()
	{
		Boot();
		Get<GrayscaleEffect>("MenuCamera").rampOffset = 0.5f;
		int blits = EngineHost.blitCount;
		Run("tick 2");
		// Two ticks must add exactly six blits, three per tick.
		Assert.Equal(blits + 6, EngineHost.blitCount);
		Assert.Equal(0.04f, EffectMaterial(Get<EdgeDetectEffect>("MenuCamera")).GetFloat("_Treshold"), 4);
		Assert.Equal(0.5f, EffectMaterial(Get<GrayscaleEffect>("MenuCamera")).GetFloat("_RampOffset"));

		// Support is off only while the menu reloads and starts. The finally block restores the
		// flag even if Run throws, so later steps run with support again.
		EngineHost.supportsImageEffects = false;
		try { Run("load menu_new", "tick 2"); }
		finally { EngineHost.supportsImageEffects = true; }
		blits = EngineHost.blitCount;
		Run("tick 2");
		// With support back on, no blits follow: effects that started without support stay
		// switched off.
		Assert.Equal(blits, EngineHost.blitCount);
		Assert.False(Get<ColorCorrectionEffect>("MenuCamera").enabled);
	}

	[Fact]
	public void CombineChildrenMergesMeshesByMaterialInTheParentsSpace()
	{
		OpenStore();
		GameObject props = EngineHost.Find("Room(Clone)/Props");
		Mesh combined = props.GetComponent<MeshFilter>().sharedMesh;
		// Eight vertices and twelve indices, four triangles, form the merge. The crate's own
		// renderer is off, so only Props draws.
		Assert.Equal(8, combined.vertices.Length);
		Assert.Contains(new Vector3(-1, 1, -4), combined.vertices);
		Assert.Equal(12, combined.triangles.Length);
		Assert.False(EngineHost.Find("Room(Clone)/Props/Crate0").renderer.enabled);
		Assert.True(props.renderer.enabled);

		// Three quads one unit apart, the middle one wood and the others stone, must merge into
		// two Combined mesh children, one per material.
		GameObject parent = null;
		EngineHost.Build(() => {
			parent = B.Go("Mixed");
			parent.transform.position = new Vector3(10, 0, 0);
			Material stone = B.Mat("stone"), wood = B.Mat("wood");
			for (int i = 0; i < 3; i++)
			{
				GameObject child = B.Go("Piece" + i, parent);
				child.transform.position = new Vector3(10 + i, 0, 0);
				child.AddComponent<MeshFilter>().sharedMesh = Prefabs.Quad();
				child.AddComponent<MeshRenderer>().sharedMaterial = i == 1 ? wood : stone;
			}
			parent.AddComponent<CombineChildren>();
		});
		Run("tick 1");
		int meshes = 0;
		foreach (Transform child in parent.transform)
			if (child.name == "Combined mesh")
			{
				meshes++;
				// Piece2 stands at world x 12 and the parent at x 10, so a stone vertex at (2,0,0)
				// shows vertices are kept in the parent's local space.
				if (child.renderer.material.name == "stone") Assert.Contains(new Vector3(2, 0, 0), child.GetComponent<MeshFilter>().sharedMesh.vertices);
			}
		Assert.Equal(2, meshes);
	}

	/// <summary>
	/// Builds a prefab with a _connection child for each direction, five units out: Left and Right
	/// on x, Up at z 5, and any other name, such as Down, at z -5.
	/// </summary>
	static GameObject Piece(string name, params string[] connections)
	{
		return Prefabs.Asset(() => {
			GameObject piece = B.Go(name);
			foreach (string c in connections)
			{
				GameObject point = B.Go("_connection" + c, piece);
				point.transform.localPosition = c == "Left" ? new Vector3(-5, 0, 0) : c == "Right" ? new Vector3(5, 0, 0) : c == "Up" ? new Vector3(0, 0, 5) : new Vector3(0, 0, -5);
			}
			return piece;
		});
	}

	[Fact]
	public void GenerateLevelJoinsPiecesAtTheirConnectionPoints()
	{
		GenerateLevel level = null;
		EngineHost.Build(() => {
			level = B.Go("Level").AddComponent<GenerateLevel>();
			level.rooms = new GameObject[4];
			for (int i = 0; i < 4; i++) level.rooms[i] = Piece("Room" + i, "Left", "Right", "Up", "Down");
			level.corridorsVertical = new GameObject[] { Piece("CorridorV", "Up", "Down"), Piece("CorridorV2", "Up", "Down") };
			level.corridorsHorizontal = new GameObject[] { Piece("CorridorH", "Left", "Right") };
			level.corridorsLinkUp = new GameObject[] { Piece("LinkUp", "Up"), Piece("LinkUp2", "Up") };
			level.corridorsLinkDown = new GameObject[] { Piece("LinkDown", "Down"), Piece("LinkDown2", "Down") };
			level.corridorsLinkLeft = new GameObject[] { Piece("LinkLeft", "Left"), Piece("LinkLeft2", "Left"), Piece("LinkLeft3", "Left") };
			level.corridorsLinkRight = new GameObject[] { Piece("LinkRight", "Right"), Piece("LinkRight2", "Right"), Piece("LinkRight3", "Right") };
		});
		GameObject first = null, left = null;
		// The generated object whose name starts with 100_Room is the first room, placed at the
		// origin.
		foreach (GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)))
			if (go.name.StartsWith("100_Room")) first = go;
		Assert.Equal(Vector3.zero, first.transform.position);
		// The room's left point is at x -5, and a corridor's right point is five units right of
		// its origin. The corridor joined there must therefore stand at x -10.
		foreach (GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)))
			if (go.name == "10_CorridorH(Clone)" && go.transform.Find("_connectionRight").position == first.transform.Find("_connectionLeft").position) left = go;
		Assert.NotNull(left);
		Assert.Equal(new Vector3(-10, 0, 0), left.transform.position);
		Assert.Contains("times: 9", log.ToString());
	}

	[Fact]
	public void LegacyControlsTintAndTheHudShowsFramesAndEnemyLife()
	{
		OpenStore();
		StartPlay();
		ButtonCallFunc special = Get<ButtonCallFunc>("Special2");
		// Enabling before the unlock has no effect; unlocking enables and tints the button and
		// routes its clicks to the player.
		special.Enable(true);
		Assert.False(special.isEnabled);
		Globals.thePlayerController.UnlockSpecial(1);
		Assert.True(special.isUnlocked);
		Assert.True(special.isEnabled);
		Assert.Equal(0.49803922f, special.guiTexture.color.r);
		Assert.Same(Globals.thePlayer, special.clickReceiver);
		// Losing 90 mana and rechecking the buttons darkens the tint.
		Globals.thePlayerController.mana.AddValue(-90);
		Globals.thePlayerController.CheckSpecialButtons();
		Assert.Equal(0.11764706f, special.guiTexture.color.r);
		Run("tick 250");
		Assert.Equal("50", Get<GUIText>("FPS").text);

		Run("enter SpawnRoom warrior_opt", "wait 3");
		Strike("enemy01(Clone)");
		EnemyLifeBar bar = Get<EnemyLifeBar>("EnemyLifeBar(Clone)");
		// One strike sets the bar's width to 50 * 2.5 / 12, about 10.42; the bar hides again 2.2
		// seconds later.
		Assert.Equal(50 * 2.5f / 12f, bar.guiTexture.pixelInset.width, 3);
		Assert.True(bar.lifeBar.enabled);
		Run("wait 2.2");
		Assert.False(bar.lifeBar.enabled);
	}

	[Fact]
	public void LegacySpellsGrowFlyAndHitEnemies()
	{
		OpenStore();
		StartPlay();
		Run("enter SpawnRoom warrior_opt", "wait 3");
		enemy01 enemy = Get<enemy01>("enemy01(Clone)");
		Magic01 wave = null; Fireball1 fireball = null; Magic02 orbit = null; Magic04 floor = null; Magic05 bolts = null; Magic05_old rain = null; DroppableMover mover = null;
		EngineHost.Build(() => {
			wave = B.Add<Magic01>("Wave", null);
			wave.gameObject.AddComponent<ParticleEmitter>();
			wave.gameObject.AddComponent<AudioSource>();
			wave.magicDuration = 1f;
			fireball = B.Add<Fireball1>("Fireball", null);
			fireball.gameObject.AddComponent<AudioSource>();
			fireball.core = B.Emitter("core", fireball.gameObject).gameObject;
			fireball.smoke = B.Emitter("smoke", fireball.gameObject).gameObject;
			fireball.sparks = B.Emitter("sparks", fireball.gameObject).gameObject;
			fireball.sparks.AddComponent<AudioSource>();
			orbit = B.Add<Magic02>("Orbit", null);
			orbit.target = Globals.thePlayer.transform;
			floor = B.Off(B.Go("Floor")).AddComponent<Magic04>();
			floor.gameObject.AddComponent<AudioSource>();
			floor.magicFloor = B.Emitter("floor", floor.gameObject).gameObject;
			floor.magicSpawn = B.Emitter("spawn", floor.gameObject).gameObject;
			floor.magicImpact = B.Emitter("impact", floor.gameObject).gameObject;
			bolts = B.Off(B.Go("Bolts")).AddComponent<Magic05>();
			bolts.gameObject.AddComponent<ParticleEmitter>();
			bolts.gameObject.AddComponent<AudioSource>();
			bolts.sparks = B.Emitter("sparks", bolts.gameObject).gameObject;
			bolts.sparks.AddComponent<AudioSource>();
			rain = B.Off(B.Go("Rain")).AddComponent<Magic05_old>();
			rain.gameObject.AddComponent<ParticleEmitter>();
			rain.sparks = B.Emitter("sparks", rain.gameObject).gameObject;
			mover = B.Add<DroppableMover>("Drop", null);
		});
		Run("tick 1");
		Assert.False(wave.gameObject.activeSelf);
		// Init succeeds only on an idle wave; a second call while it runs returns false.
		Assert.True(wave.Init(Vector3.zero, Quaternion.identity));
		Assert.False(wave.Init(Vector3.zero, Quaternion.identity));
		Run("tick 10");
		// Ten ticks grow the wave to scale 6 on x. Its trigger lowers the enemy's life, and after
		// the one-second magicDuration the wave deactivates.
		Assert.Equal(6f, wave.transform.localScale.x);
		float life = enemy.life;
		Run("enter Wave enemy01(Clone)");
		Assert.True(enemy.life < life);
		Run("wait 1");
		Assert.False(wave.gameObject.activeSelf);

		Assert.True(fireball.Init(Vector3.zero, Quaternion.identity));
		Run("wait 0.5");
		Assert.Equal(5f, fireball.transform.position.z, 1);
		// Takes the last active enemy with life left in Globals.enemies as the fireball's target.
		foreach (GameObject other in Globals.enemies)
			if (other != null && other.activeSelf && other.GetComponent<enemy01>().life > 0) enemy = other.GetComponent<enemy01>();
		life = enemy.life;
		// OnTriggerEnter sent by message plays the hit: the state must become HIT and the enemy's
		// life drop.
		fireball.SendMessage("OnTriggerEnter", enemy.collider);
		Assert.Equal(FIREBALL_STATE.HIT, fireball.state);
		Assert.True(enemy.life < life);

		Vector3 start = orbit.transform.position;
		Run("tick 25");
		// Over 25 ticks the orbit keeps its distance to the player, to two decimals, while its
		// position changes.
		Assert.Equal((start - orbit.target.position).magnitude, (orbit.transform.position - orbit.target.position).magnitude, 2);
		Assert.NotEqual(start, orbit.transform.position);

		Assert.True(floor.Init(Vector3.zero, Quaternion.identity));
		Run("wait 0.5");
		// Half a second in, the floor emitter holds two particles; three seconds later IsActive is
		// false.
		Assert.Equal(2, floor.magicFloor.particleEmitter.particleCount);
		Run("wait 3");
		Assert.False(floor.IsActive());

		Assert.True(bolts.Init(Globals.thePlayer));
		Run("wait 0.7");
		// After 0.7 seconds the bolts hang three units above some active enemy, within 0.01; three
		// seconds later they are off.
		Assert.Contains(System.Array.FindAll(Globals.enemies, e => e != null && e.activeSelf), e => System.Math.Abs(e.transform.position.y + 3 - bolts.transform.position.y) < 0.01f);
		Run("wait 3");
		Assert.False(bolts.on);

		Assert.True(rain.Init(Globals.thePlayer));
		Run("wait 10");
		// Ten seconds on, the rain has 30 particles and its object is inactive.
		Assert.Equal(30, rain.particleEmitter.particleCount);
		Assert.False(rain.gameObject.activeSelf);

		float y = mover.transform.position.y;
		// A bounce of 5 lifts the mover more than 1.5 above its start within half a second. Half a
		// second later it rests near start plus 0.75, compared to zero decimals.
		mover.Bounce(Vector3.up * 5);
		Run("wait 0.5");
		Assert.True(mover.transform.position.y > y + 1.5f);
		Run("wait 0.5");
		Assert.Equal(y + 0.75f, mover.transform.position.y, 0);
	}

	[Fact]
	public void SmallBehavioursDoWhatTheirCodeSays()
	{
		OpenStore();
		StartPlay();
		Assert.Same(EngineHost.Find("_portal"), Globals.portal);
		Run("wait 1.1");
		Assert.False(EngineHost.Find("LoadCurtain").activeSelf);
		Assert.Equal(-1000, EngineHost.Find("LoadCurtain").transform.position.y, 0);
		Transform glow = EngineHost.Find("_portal/Glow").transform;
		// The glow faces the camera: its forward axis times the distance equals the vector to the
		// camera.
		Assert.Equal(Camera.main.transform.position - glow.position, glow.forward * (Camera.main.transform.position - glow.position).magnitude);
		Renderer fence = EngineHost.Find("Room(Clone)/Fence").renderer;
		// The fence texture scrolls on x at 0.25 per second of Time.time.
		Assert.Equal(Time.time * 0.25f, fence.material.mainTextureOffset.x, 1);

		// The chest is activated by hand; one second later its mesh yaw has grown by 45 degrees,
		// wrapped at 360.
		GameObject chest = EngineHost.Find("chest(Clone)/mesh");
		chest.SetActive(true);
		chest.transform.parent.gameObject.SetActive(true);
		float yaw = chest.transform.eulerAngles.y;
		Run("wait 1");
		Assert.Equal((yaw + 45) % 360, chest.transform.eulerAngles.y, 0);

		Renderer wall = EngineHost.Find("Room(Clone)/Wall/WallMesh").renderer;
		// Entering the wall trigger swaps in the transparent material; leaving restores atlas.
		Run("enter Room(Clone)/Wall warrior_opt");
		Assert.Equal("atlas_transparent", wall.material.name);
		Run("exit Room(Clone)/Wall warrior_opt");
		Assert.Equal("atlas", wall.material.name);

		// The colors array is red, green, blue, yellow. TestButton3 must set blue, and TestButton
		// with "1" must set green, the entry at index 1.
		NextpeerTestController tester = null;
		EngineHost.Build(() => {
			tester = B.Add<NextpeerTestController>("NextpeerTest", null);
			B.Set(tester, "sprite", B.Sprite("Sprite", tester.gameObject));
			B.Set(tester, "colors", new Color[] { Color.red, Color.green, Color.blue, Color.yellow });
		});
		Run("tick 1");
		Assert.Contains("Init", Nextpeer.Requests);
		tester.TestButton3();
		Assert.Equal(Color.blue, Get<UISprite>("NextpeerTest/Sprite").color);
		tester.TestButton("1");
		Assert.Equal(Color.green, Get<UISprite>("NextpeerTest/Sprite").color);

		// With LoadMenu saved as 1, the loader scene moves on to boot.
		PlayerPrefs.SetInt("LoadMenu", 1);
		EngineHost.RegisterScene("loader", () => B.Add<LoadLevel>("Loader", null));
		Run("load loader", "tick 1");
		Assert.Equal("boot", Application.loadedLevelName);
	}
}
