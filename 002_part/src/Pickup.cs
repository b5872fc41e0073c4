/*
 * A health, gold or gem collectible. Init re-arms a dropped item: it finds the shared collect
 * effect by scene name and clears used. OnTriggerEnter applies it once when the player touches it.
 * ApplyPickup sends health to the player by SendMessage, or adds gold or gems to Globals, scaled
 * by a multiplier when Constants.OI_VERSION is set. After use the object is moved to y -1000 and
 * deactivated instead of destroyed, so a later Init can reactivate it.
 */
using System;
using UnityEngine;

[Serializable]
public class Pickup : MonoBehaviour {

	public PickupType pickupType;

	public int m_amount ;

	public GameObject pickupParticlesFx ;
	public GameObject pickupParticlesFxPos;

	public AudioClip sound ;
	public float soundVolume ;

	public GameObject thePlayer ;

	public float initTime ;

	//private
	private bool	used;
	private DroppableMover mover ;
	public MeshRenderer	meshRenderer;
	private Quaternion originalRot;

	public Pickup() {	
		pickupType = PickupType.Health;		
		m_amount = 1;
		soundVolume = 2.0F;
	}

	public virtual void Awake () {
			// Kept so each Init turns from the starting rotation; without it, random turns would
			// pile up, e.g. 30 then 60 degrees would give 90 instead of 60.
			originalRot = transform.rotation;
		}

	//For dropped items
	public virtual void Init(int amount) {
		thePlayer = GameObject.FindWithTag("Player");		
		used = false;
		initTime = Time.time ;
		
		switch ( pickupType ) {
		case PickupType.Health:
			pickupParticlesFx = GameObject.Find("healthCollectedParticle");
			
			gameObject.SetActiveRecursively(true);
			gameObject.particleEmitter.emit=false;
			gameObject.particleEmitter.ClearParticles();
			gameObject.particleEmitter.Emit();
			break;
			
		case PickupType.Gold:
			pickupParticlesFx = GameObject.Find("chestCollectedParticle");
			// Health keeps its inspector or default amount of 1; only gold and gems take the
			// dropped amount.
			m_amount = amount;
			
			gameObject.SetActive(true);
			
			transform.rotation=originalRot;
			// Integer Range gives a yaw of 0 to 89 degrees.
			transform.Rotate(0,UnityEngine.Random.Range(0,90),0);
			break;
			
		case PickupType.Gem:
			pickupParticlesFx = GameObject.Find("chestCollectedParticle");
			m_amount = amount;
			
			gameObject.SetActive(true);
			
			transform.rotation=originalRot;
			transform.Rotate(0,UnityEngine.Random.Range(0,90),0);
			break;						
		}		
	}

	public virtual bool ApplyPickup() {
		
		int multiplier = 1 ;
		
		switch ( pickupType ) {
		case PickupType.Health:
			thePlayer.SendMessage("AddHealth", m_amount);
			break;
		case PickupType.Gold:
			// With m_amount 5 and a multiplier of 3, 15 is added.
			if (Constants.OI_VERSION)
				multiplier = Constants.OI_VERSION_AQUIRED_GOLD_MULTIPLIER;
			
			Globals.AddGold( m_amount * multiplier);
			break;
		case PickupType.Gem:
			if (Constants.OI_VERSION)
				multiplier = Constants.OI_VERSION_AQUIRED_GEM_MULTIPLIER;
			
			Globals.AddGem(m_amount * multiplier);
			break;		
		}
		return true;
	}

	public virtual bool IsVisible() {
		return meshRenderer.isVisible;
	}

	public virtual void OnTriggerEnter(Collider col) {
		// Check that object is player!
		if (col.gameObject != thePlayer)
			return;		
	
		// thePlayer must come from Init or the inspector, or no collider matches above; used stops
		// a second trigger from applying the pickup twice.
		if (used) return ;
		// A false result leaves the item unused so it can be tried again; every current branch
		// returns true.
		if (!ApplyPickup())
			return ;

		used = true;		
	
		if (sound) 
			AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, soundVolume);
		
		// The shared effect object is moved to this pickup's effect anchor before emitting, so
		// pickupParticlesFxPos must be set.
		pickupParticlesFx.transform.position = pickupParticlesFxPos.transform.position;
		pickupParticlesFx.particleEmitter.Emit();
		
		switch ( pickupType ) {
		case PickupType.Health:	
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, -1000, gameObject.transform.position.z);
			gameObject.active = false;	
			break;
		case PickupType.Gold:
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, -1000, gameObject.transform.position.z);
			gameObject.SetActive(false);		
			break;
		case PickupType.Gem:
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, -1000, gameObject.transform.position.z);
			gameObject.SetActive(false);			
			break;		
		}
	}

}
