/*
 * When the player enters the trigger, the door opens once at least half the level's enemies are
 * dead; until then an overlay shows how many more kills are needed.
 */
using System;
using UnityEngine;

[Serializable]
public class StairsExit : MonoBehaviour {
	
	public GameObject playerTarget ;
	public Collider  myCollider ;
	// Door animation
	public Animation door;
	
	// Number of enemies in level
	public int enemiesTotal ;
	public int enemiesKilled ;
	
	public bool doorOpen;


	public virtual void Start () {
		playerTarget  = GameObject.FindWithTag("Player");
		if (myCollider == null)
			myCollider = (Collider)GetComponent(typeof(Collider));		
	}

	public virtual void OnTriggerEnter(Collider other) {
		// Check that object is player!
		if(other.gameObject == playerTarget) {

			enemiesTotal = Globals.levelTotalEnemies;
			enemiesKilled= Globals.levelKills;			
		
			// Integer half: with 7 enemies the threshold is 3, so 2 kills show 1 more needed.
			if(enemiesKilled < enemiesTotal/2) {
				Globals.ShowOverlayText(String.Format(Localization.instance.Get("STR_KILL_TO_OPEN"),enemiesTotal/2 - enemiesKilled ) );
				return;
			}
				
			// doorOpen keeps the Open animation from replaying on later entries.
			if(!doorOpen) {
				door.Play("Open");
				doorOpen=true;
				
			}
		}			
	}
	
}
