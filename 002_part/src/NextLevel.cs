/*
 * Level exit trigger: it times the level from Start and asks the Dungeon object by SendMessage for
 * the target time and kill percentage, which the two receiver methods store. On the player's first
 * entry it scores one to three stars and hands them to DungeonManager and Globals; the portal
 * listeners play the door animations.
 */
using System;
using UnityEngine;

[Serializable]
public class NextLevel : MonoBehaviour {

	[NonSerialized]
	public static GameObject thePlayer;

	public bool loading;
	
	public Collider myCollider ;
	public ParticleRenderer particle ;
	public Animation door ;

	public float currentLevelTime;
	public float finalCompletionTime;
	public float levelCompletionTime ;
	
	public int enemiesToKill ;
	public int enemiesKilled ;

	public virtual void Start () {
		thePlayer  = GameObject.FindWithTag("Player");
		loading = false;
		
		if (myCollider == null)
			myCollider = (Collider)GetComponent(typeof(Collider));
		if (particle == null)
			particle = (ParticleRenderer)GetComponent(typeof(ParticleRenderer));

		GameObject.Find("Dungeon").SendMessage("GetLevelCompletionTime");
		GameObject.Find("Dungeon").SendMessage("GetLevelEnemiesToKill");
		
		currentLevelTime =0;
	}

	public virtual void LevelCompletionTimeReceiver(int time) {

		levelCompletionTime = time;
	}

	public virtual void LevelEnemiesToKillReceiver(int enemiesPct) {

		// Integer math truncates: with 23 enemies and 50 percent, 1150 / 100 gives 11 kills
		// needed.
		enemiesToKill = Globals.levelTotalEnemies * enemiesPct / 100;

	}


	public virtual void Update () {
		currentLevelTime += Time.deltaTime;

	}
	
	//GameEvent Listeners
	public virtual void SetPortalClosed () {
		door.Play("Close");
	}
	public virtual void SetPortalOpen () {
		door.Play("Open");
	}
	

	public virtual void OnTriggerEnter(Collider other) {
		// Check that object is player!

		if (other.gameObject == thePlayer) {

			// loading makes the award happen only once, even if the player re-enters.
			if(loading == false ){
				loading = true;
				finalCompletionTime = currentLevelTime;

				int stars = 1;
				
				enemiesKilled= Globals.levelKills;			

				// A second star needs the kill target; a third needs every enemy killed and a time
				// within levelCompletionTime. With 11 needed of 23, 15 kills give 2, and 23 kills
				// in 80 seconds against 90 give 3.
				if (enemiesKilled >= enemiesToKill) {
					stars++;
					if (enemiesKilled >= Globals.levelTotalEnemies ) 
						if(finalCompletionTime <= levelCompletionTime)
							stars++;
				}

				GameObject.Find("Dungeon").GetComponent("DungeonManager").BroadcastMessage("SaveLevelStars", stars);

				Globals.SavePlayerPrefs();

				Globals.LevelCleared(stars); 
			}
		}
	}
	
}
