/*
 * Detects melee hits during the player's ATTACK state and damages each Enemy-tagged collider at
 * most once. It does this by recording struck enemies in enemiesHit until ClearEnemiesHit gives a
 * fresh array. Each new hit plays the weapon sound and replays the shared hit effect at the enemy.
 * It then sends Hit with the player's ATTACK stat as MELEE damage and tells the player
 * EnemyHasBeenHit.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Weapon : MonoBehaviour
{
	public Weapon()
	{
		// A fixed number of slots, all null at first. It caps how many distinct enemies one swing
		// can record.
		enemiesHit = new GameObject[Constants.MAX_ENEMIES_ON_SCREEN];
	}

	public ParticleAnimator weaponParticleAnimator;
	public Color[] modifiedColors;
	public Color[] originalColors;
	public AudioSource weaponAudio;
	[NonSerialized]
	public static GameObject thePlayer;
	public PlayerController playerController;
	public StatController statController;
	public GameObject[] enemiesHit;
	public GameObject enemyHitFX;
	public Transform warriorCenter;
	public ParticleSystem pSystem;

	public virtual void Awake()
	{
		// Needs objects tagged Player and named Enemies_HitEffect and SkillEffectTarget to exist
		// when Awake runs.
		thePlayer = GameObject.FindWithTag("Player");
		playerController = (PlayerController)thePlayer.GetComponent(typeof(PlayerController));
		weaponAudio = transform.parent.audio;
		statController = (StatController)thePlayer.GetComponent(typeof(StatController));
		enemyHitFX = GameObject.Find("Enemies_HitEffect");
		warriorCenter = GameObject.Find("SkillEffectTarget").transform;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (playerController.state != STATE.ATTACK)
		{
			return;
		}
		if (other.gameObject.tag == "Enemy")
		{
			// MAX_ENEMIES_ON_SCREEN is the "no free slot" marker. The loop leaves freeSlot at the
			// first empty index. When every slot is taken the enemy is still damaged but not
			// recorded.
			int freeSlot = Constants.MAX_ENEMIES_ON_SCREEN;
			for (int i = 0; i < Constants.MAX_ENEMIES_ON_SCREEN; i++)
			{
				// Scans every slot, because an empty slot can sit before a recorded enemy.
				if (enemiesHit[i] == other.gameObject)
				{
					return;
				}
				if (freeSlot == Constants.MAX_ENEMIES_ON_SCREEN && enemiesHit[i] == null)
				{
					freeSlot = i;
				}
			}
			if (freeSlot < Constants.MAX_ENEMIES_ON_SCREEN)
			{
				enemiesHit[freeSlot] = other.gameObject;
			}
			weaponAudio.Play();
			if (pSystem == null)
			{
				// Looked up on the first hit and then kept for later hits.
				pSystem = (ParticleSystem)enemyHitFX.GetComponentInChildren(typeof(ParticleSystem));
			}
			// Uses the enemy's x and z but the warrior center's height, so the effect appears at
			// body level.
			enemyHitFX.transform.position = new Vector3(other.transform.position.x, warriorCenter.position.y, other.transform.position.z);
			// Advances the system 0.005 s, including children, before it plays.
			pSystem.Simulate(0.005f, true);
			pSystem.Play();
			other.SendMessage("Hit", new DamageInfo(statController.GetStatValue(StatType.ATTACK), DamageInfo.ATTACK_TYPE.MELEE));
			thePlayer.SendMessage("EnemyHasBeenHit");
		}
	}

	/// <summary>
	/// Replaces the array with all-null slots, so every enemy can be hit again.
	/// </summary>
	public virtual void ClearEnemiesHit()
	{
		enemiesHit = new GameObject[Constants.MAX_ENEMIES_ON_SCREEN];
	}
}
