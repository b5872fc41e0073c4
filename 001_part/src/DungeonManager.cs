/*
 * Parses the world XML text assets into a static list of worlds, each holding dungeons, enemy
 * groups, star thresholds and rewards. It also keeps the selected world and dungeon indices that
 * the other methods read. LoadWorldsXML parses once, because the list is static and the method
 * returns as soon as it is non-empty. setIndexOfDungeon must come before setIndexOfWorld, which
 * copies the chosen dungeon's size, exit room and boss room onto the generator components. Level
 * star results go to PlayerPrefs under keys built from the dungeon index and the world id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System;

public class DungeonManager : MonoBehaviour {
	public struct World {
		public string id;
		public string name;
		public int starsNeeded;
		
		public List<Dungeon> dungeons;
		
		public struct Dungeon {
			public string bossPrefabName;
			public string exitPrefab;
			public string bossRoom;
			public coDungeonGenerator.enDungeonSize size;
			public int rooms;
			public int lightmap;
			public int chests;
			
			public struct Enemy {
				public string prefab;
				public float percentage;
				public int qt;
			}
			
			/// <summary>
			/// The outer list has one entry per child of &lt;enemies&gt;, and each inner list holds
			/// that group's enemies in document order. SetEnemiesPrefabs2 turns each inner list
			/// into one prefab array.
			/// </summary>
			public List<List<Enemy>> enemiesType;
			
			/// <summary>
			/// startDeaths and startRewards are filled together from each &lt;stars&gt; child, so
			/// index i of both lists belongs to the same star tier.
			/// </summary>
			public List<int> startDeaths;
			public List<int> startRewards;
			
			/// <summary>
			/// Always two entries, [0] gold and [1] gems, taken from &lt;survival&gt;. A missing
			/// element or attribute leaves 0.
			/// </summary>
			public int[] survivalRewards;
			public int completionTime;
			public int enemiesToKill;
		}
	}
	/// <summary>
	/// Set in Awake, so each new manager overwrites the previous one.
	/// </summary>
	public static DungeonManager instance;
	
	/// <summary>
	/// Static, so the parsed data and the selected indices outlive scene loads.
	/// </summary>
	public static List<World> worlds = new List<World>();
	public static int indexOfWorld=0;
	public static int indexOfDungeon = 0;
	public int[] dungeonsStars = new int[Constants.MAX_LEVELS];
	public TextAsset[] worldsTextAsset;

	public bool setExitRoom = false;
	public GameObject[] exitRooms;
	public GameObject[] bossRooms;
	[HideInInspector]
	public GameObject exitRoom;
	[HideInInspector]
	public GameObject bossRoom;
	
	public int worldCount;
	public Texture2D[] lightMaps;
	public string worldName;
	public int starsNeeded;
	public int completionTime;
	
	void Awake () {
		instance = this;
	}
	
	public void LoadWorldsXML () {
		// Returns once any world is loaded, so later calls reuse the parsed data instead of
		// rereading worldsTextAsset.
		if(worlds.Count > 0) return;
		
		worlds = new List<World>();
		
		for(int i = 0; i < worldsTextAsset.Length; i++) {
		
			World world = new World();
		
			MemoryStream stream = new MemoryStream(worldsTextAsset[i].bytes);
	    	XmlTextReader reader=new XmlTextReader(stream);
			// With no resolver, the reader does not fetch external DTDs or entities that the file
			// refers to.
			reader.XmlResolver = null;
		    XDocument doc=XDocument.Load(reader);
		
		    // Each asset needs a root <world> with name, world_id and stars_needed attributes.
		    // int.Parse throws FormatException on non-numeric text.
		    XElement el=doc.Element("world");
			
			world.name = el.Attribute("name").Value;
			world.id = el.Attribute("world_id").Value;
			world.starsNeeded = int.Parse(el.Attribute("stars_needed").Value);
			
			XElement dunElems=el.Element("dungeons");
			world.dungeons = new List<World.Dungeon>();
			
			foreach(XElement elem in dunElems.Elements()){
				World.Dungeon dungeon = new World.Dungeon();
				// A size string not listed here matches no case and leaves size at the enum's
				// default value.
				switch(elem.Attribute("size").Value){
					case "tiny": dungeon.size = coDungeonGenerator.enDungeonSize.Tiny; break;
					case "small": dungeon.size = coDungeonGenerator.enDungeonSize.Small; break;
					case "medium": dungeon.size = coDungeonGenerator.enDungeonSize.Medium; break;
					case "large": dungeon.size = coDungeonGenerator.enDungeonSize.Large; break;
					case "huge": dungeon.size = coDungeonGenerator.enDungeonSize.Huge; break;
				}
				
				dungeon.rooms = int.Parse(elem.Attribute("rooms").Value);
				dungeon.lightmap = int.Parse(elem.Attribute("lightmap").Value);
				dungeon.chests = int.Parse(elem.Attribute("chests").Value);
				dungeon.exitPrefab = elem.Attribute("exitPrefab").Value;
				dungeon.bossRoom = elem.Attribute("bossRoom").Value;
				
				//get which exit room this dungeon uses
				for (int ii = 0; ii < exitRooms.Length; ii++) {
					
					// Matches by GameObject name. If several rooms match, the last one wins; if
					// none match, exitRoom keeps the previous dungeon's room.
					if(exitRooms[ii].name == elem.Attribute("exitPrefab").Value){
						exitRoom = exitRooms[ii];
						
					}
				}
				//this needs to be called when changing scene to match exit room between levels
				GetComponent<coDungeonImplementorDinky>().Exit = exitRoom;
				//get which boss room this dungeon uses
				for (int ii = 0; ii < bossRooms.Length; ii++) {
					
					if(bossRooms[ii].name == elem.Attribute("bossRoom").Value){
						bossRoom = bossRooms[ii];
						
					}
				}
				// Assigns only once some dungeon so far has matched a boss room.
				if(bossRoom != null) {
					GetComponent<coDungeonImplementorDinky>().BossRoom = bossRoom;
				}
				
				//bossfight
				if(elem.Element("boss") != null) {
					dungeon.bossPrefabName = elem.Element("boss").Value;
				} else {
					dungeon.bossPrefabName = string.Empty;
				}
				
				dungeon.enemiesType = new List<List<World.Dungeon.Enemy>>();
				XElement enElems = elem.Element("enemies");
				foreach(XElement enElem in enElems.Elements()){
					List<World.Dungeon.Enemy> enemiesInType = new List<World.Dungeon.Enemy>();
					foreach(XElement enEl in enElem.Elements()){
						
						World.Dungeon.Enemy enemy = new World.Dungeon.Enemy();
						
						enemy.prefab = enEl.Attribute("prefab_name").Value;
							
						// A missing qt attribute defaults to one.
						if(enEl.Attribute("qt") != null)
							enemy.qt = int.Parse(enEl.Attribute("qt").Value);
						else
							enemy.qt = 1;
						
						enemiesInType.Add(enemy);
					}
					
					dungeon.enemiesType.Add(enemiesInType);
				}
				
				dungeon.startDeaths = new List<int>();
				dungeon.startRewards = new List<int>();
				XElement stElems = elem.Element("stars");
				foreach(XElement stEl in stElems.Elements()){
					dungeon.startDeaths.Add(int.Parse(stEl.Attribute("deaths").Value));
					dungeon.startRewards.Add(int.Parse(stEl.Attribute("reward").Value));
				}
				
				// Allocated before the survival check, so the array exists even for dungeons
				// without rewards.
				dungeon.survivalRewards = new int[2];
				if(elem.Element("survival") != null) {
					XElement reEl = elem.Element("survival");
					if(reEl.Attribute("gold") != null) {
						dungeon.survivalRewards[0] = int.Parse(reEl.Attribute("gold").Value);
					}
					if(reEl.Attribute("gem") != null) {
						dungeon.survivalRewards[1] = int.Parse(reEl.Attribute("gem").Value);
					}
				}
				
				// The time and enemies attributes are required on every dungeon element.
				dungeon.completionTime = int.Parse(elem.Attribute("time").Value);
				dungeon.enemiesToKill = int.Parse(elem.Attribute("enemies").Value);
			
				world.dungeons.Add(dungeon);	
				
			}
			
			worlds.Add(world);
		}
	}
	public void SetEnemiesPrefabs2() {
		//get all enemies prefabs and save to dinamically prefab also defined in dungeonLevelInfo
		DungeonLevelInfo.enemiesPrefabs = new List<GameObject[]>();
		
		// Needs the worlds loaded and both indices valid. For example, two enemy groups of 3 and 1
		// entries give prefab arrays of lengths 3 and 1, loaded from "Prefabs/<prefab_name>". A
		// name with no resource leaves a null slot.
		foreach(List<World.Dungeon.Enemy> enemiesInType in worlds[indexOfWorld].dungeons[indexOfDungeon].enemiesType){
			GameObject[] prefabs = new GameObject[enemiesInType.Count];
			
			
				for(int j = 0; j < enemiesInType.Count; j++){
					prefabs[j] = Resources.Load("Prefabs/" + enemiesInType[j].prefab, typeof(GameObject)) as GameObject;
				}
			
			DungeonLevelInfo.enemiesPrefabs.Add(prefabs);
		}
		//preload boss and setFlag
		Camera.main.SendMessage ("PreloadBoss", worlds[indexOfWorld].dungeons[indexOfDungeon].bossPrefabName);
		Camera.main.SendMessage ("SetBossAvailable", bossRoom);
		Camera.main.SendMessage ("PreloadEnemies");
	}
	
	public void SetChests () {
		Camera.main.SendMessage ("InitChests", worlds[indexOfWorld].dungeons[indexOfDungeon].chests);
	}
	
	void UnlockPortalExitRoom () {
		bossRoom.BroadcastMessage("SetPortalOpen");
	}
	
	public string GetWorldName (int worldIndex) {
		// Loads the worlds first, so it works before any other loading has happened.
		LoadWorldsXML();
		worldName = worlds[worldIndex].name;
		return worldName;
	}
	public int GetStarsNeeded (int worldIndex) {
		LoadWorldsXML();
		starsNeeded = worlds[worldIndex].starsNeeded;
		return starsNeeded;
	}
	public int GetCompletionTime (int worldIndex, int levelIndex) {
		// Unlike the world getters, this does not load the worlds, so LoadWorldsXML must already
		// have run.
		completionTime = worlds[worldIndex].dungeons[levelIndex].completionTime;
		return completionTime;
	}
	public void setIndexOfDungeon(int dungeonIndex) {
		indexOfDungeon = dungeonIndex;
	}
	public void setIndexOfWorld(int worldIndex) {
		indexOfWorld = worldIndex;
		// Reads the dungeon at the current indexOfDungeon, so that index must already be set and
		// valid for this world.
		World.Dungeon dungeon = worlds[worldIndex].dungeons[indexOfDungeon];
		GetComponent<coDungeonGenerator>().size = dungeon.size;
		//match exit and boss rooms to the chosen dungeon; LoadWorldsXML leaves the last parsed one's
		foreach (GameObject room in exitRooms) if (room.name == dungeon.exitPrefab) exitRoom = room;
		foreach (GameObject room in bossRooms) if (room.name == dungeon.bossRoom) bossRoom = room;
		GetComponent<coDungeonImplementorDinky>().Exit = exitRoom;
		if(bossRoom != null) GetComponent<coDungeonImplementorDinky>().BossRoom = bossRoom;
	}
	public World findWorld(string worldId)
	{
		// Linear search by id. With no match, the result is a default World whose id and dungeons
		// are null.
		for (int i=0; i<worlds.Count; i++)
		{
			if (worlds[i].id.Equals(worldId))
				return worlds[i];
		}
		
		return new World();
	}
	public int getWorldIndex(){
		return indexOfWorld;
	}
	public int getDungeonIndex(){
		return indexOfDungeon;
	}
	public string getWorldId(){
		return worlds[getWorldIndex()].id;
	}
	public int GetLevelSave(int level , int worldNumber) {
		// For example, level 2 in world "w1" gives key "level_02_world_w1", and level 10 gives
		// "level_010_world_w1". An absent key reads as 0, meaning no stars yet.
		return PlayerPrefs.GetInt("level_0"+level+"_world_"+worlds[worldNumber].id);
	}
	
	public int GetLevelSave(int level , string worldID) {
		// Builds the same key as the overload above but takes the id directly, with no lookup in
		// worlds.
		return PlayerPrefs.GetInt("level_0" + level +"_world_" + worldID);
	}
	
	public void GetLevelCompletionTime () {
		GameObject portal = GameObject.Find("_portal");
		// Sends the value only when a "_portal" object exists; otherwise nothing happens.
		if(portal != null) {
			portal.SendMessage("LevelCompletionTimeReceiver", worlds[indexOfWorld].dungeons[indexOfDungeon].completionTime);
		}
	}
	
	public void GetLevelEnemiesToKill() {
		GameObject portal = GameObject.Find("_portal");
		if(portal != null) {
			portal.SendMessage("LevelEnemiesToKillReceiver", worlds[indexOfWorld].dungeons[indexOfDungeon].enemiesToKill);
		}
	}
	
	public void SaveLevelStars(int stars) {
		
		int savedStars = GetLevelSave(indexOfDungeon,getWorldId());
		// Only a better result is recorded, so replaying for fewer stars changes nothing.
		if (savedStars >= stars) return;
		
		Profile.AddLevelStatPoints(indexOfDungeon,getWorldId(),stars);
		if (Constants.OI_VERSION)
		{
			// Pays one gem value per newly earned star. For example, saved 1 and new 3 pays
			// indices 1 and 2, so the table needs at least as many entries as the highest star
			// count.
			for (int i=savedStars; i<stars; i++)
			{
				Profile.AddGem(Constants.OI_VERSION_STAR_GEM_VALUE[i]);
			}
		}
		
		// Uses the same key that GetLevelSave reads.
		PlayerPrefs.SetInt("level_0"+indexOfDungeon+"_world_"+getWorldId(), stars);
		PlayerPrefs.Save();
	}
	
}
