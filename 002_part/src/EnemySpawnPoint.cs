/*
 * Spawns a room's enemies while the player stays inside its trigger sphere. Start counts the quota
 * into the level total and collects the enabled enemy type indices. Each trigger entry runs
 * SpawnEnemies, which, after random delays, asks Globals for an enemy at the next spawn point
 * until the quota is used or the player leaves. EnemyKilled and EnemyReused keep the kill count
 * and the remaining quota in step, and the map marker switches to the cleared material once every
 * enemy is killed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour
{
	/// <summary>
	/// Shared by all spawn points; each Start looks the player up again and overwrites it.
	/// </summary>
	[NonSerialized]
	public static GameObject thePlayer;
	[NonSerialized]
	public static PlayerController playerController;
	public bool inRange;
	public ROOM_TYPE roomType;
	public int enemyQt;
	private int maxRoomEnemies;
	public int totalEnemyQt;
	public int killedEnemyQt;
	private SphereCollider objColliderSphere;
	public GameObject mapIndicator;
	[NonSerialized]
	public static Material alternateMaterial;
	[NonSerialized]
	public static string ALTERNATE_MATERIAL = "Artwork/dungeon/Materials/_map_cleared";
	public GameObject[] spawnPoints;
	public int currentSpawnPoint;
	public bool bossAvailable;
	private List<int> enemyType;
	public bool enemyType1 = false;
	public bool enemyType2 = false;
	public bool enemyType3 = false;
	public bool enemyType4 = false;
	public bool enemyType5 = false;
	
	public void OnDrawGizmos()
	{
	}
	
	public void Start()
	{
		thePlayer = GameObject.FindWithTag("Player");
		playerController = (PlayerController)thePlayer.GetComponent(typeof(PlayerController));
		
		objColliderSphere = (SphereCollider)GetComponent(typeof(SphereCollider));
		
		var mapTransform = transform.parent.Find("_map");
		mapIndicator = mapTransform.gameObject;
		
		alternateMaterial = (Material)Resources.Load(ALTERNATE_MATERIAL, typeof(Material));
		
		killedEnemyQt = 0;
		
		maxRoomEnemies = enemyQt * 4;
		
		if (enemyQt > maxRoomEnemies)
		{
			enemyQt = maxRoomEnemies;
		}
		
		// Counted at Start, so the level total includes rooms the player never enters.
		Globals.levelTotalEnemies += enemyQt;
		
		totalEnemyQt = enemyQt;
		
		// Indices 0 to 4 for the ticked type flags; this list is handed to Globals.ActivateEnemy
		// to pick from.
		enemyType = new List<int>();
		
		if (enemyType1)
		{
			enemyType.Add(0);
		}
		if (enemyType2)
		{
			enemyType.Add(1);
		}
		if (enemyType3)
		{
			enemyType.Add(2);
		}
		if (enemyType4)
		{
			enemyType.Add(3);
		}
		if (enemyType5)
		{
			enemyType.Add(4);
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == thePlayer)
		{
			inRange = true;
			// Starts a new spawning run on every entry; a run left early by the player resumes
			// spawning on the next entry.
			StartCoroutine_Auto(SpawnEnemies());
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		if (other.gameObject == thePlayer)
		{
			inRange = false;
		}
	}
	
	public IEnumerator SpawnEnemies()
	{
		Vector3 pos = new Vector3();
		
		while (inRange && enemyQt > 0)
		{
			// Integer Range excludes the maximum, so the wait is 0.125 to 1.249 seconds.
			int delayMilliseconds = UnityEngine.Random.Range(125, 1250);
			yield return new WaitForSeconds(delayMilliseconds / 1000f);
			
			// Rechecked because the quota may have been used up during the wait.
			if (enemyQt <= 0)
			{
				yield break;
			}
			
			if (spawnPoints.Length == 0)
			{
				// Collider center is in local space, so it is turned into a world position.
				pos = transform.TransformPoint(objColliderSphere.center);
			}
			else
			{
				// Spawn points are taken in turn, wrapping back to the first after the last.
				pos = spawnPoints[currentSpawnPoint].transform.position;
				
				currentSpawnPoint++;
				
				if (currentSpawnPoint >= (spawnPoints.Length))
				{
					currentSpawnPoint = 0;
				}
			}
			
			// The boss appears at most once per SetBoss, and only while the boss pool is inactive,
			// at the same spot as this enemy.
			if (bossAvailable && !Globals.m_instance.bossPool.active)
			{
				bossAvailable = false;
				
				Globals.ActivateBoss(pos, this);
			}
			
			// The spawn area spans the sphere radius scaled by the object's x and z scale; the
			// quota drops only when activation succeeds, so a failed attempt is retried on the
			// next pass.
			if (Globals.ActivateEnemy(pos, new Vector3(objColliderSphere.radius * transform.localScale.x, 1, objColliderSphere.radius * transform.localScale.z), enemyType, this))
			{
                enemyQt--;
			}
		}
		
		// A room set up with no enemies is marked cleared as soon as a run ends.
		if (totalEnemyQt < 1)
		{
			mapIndicator.renderer.sharedMaterial = alternateMaterial;
		}
	}
	
	public void EnemyKilled()
	{
		killedEnemyQt++;
		
		if (killedEnemyQt >= totalEnemyQt)
		{
			mapIndicator.renderer.sharedMaterial = alternateMaterial;
		}
	}
	
	public void EnemyReused()
	{
		// Restores the spawn quota to the enemies not yet killed: a total of 8 with 3 killed
		// leaves 5 to spawn again.
		enemyQt = totalEnemyQt - killedEnemyQt;
	}
	
	public void SetBoss()
	{
		bossAvailable = true;
	}
}
