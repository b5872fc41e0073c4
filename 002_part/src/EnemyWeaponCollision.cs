/*
 * Applies an enemy weapon's damage to the player during a timed hit window. Awake builds the
 * DamageInfo that SetHit later updates, AllowWeaponHit opens the window and Update closes it when
 * time runs out. On contact, a raised shield triggers sparks and the player's defend coroutine
 * instead of damage; otherwise the player is hurt once per window, only after the owning enemy's
 * pre-attack time has passed.
 */
using System;
using UnityEngine;

public class EnemyWeaponCollision : MonoBehaviour
{
	public GameObject sparkPrefab;
	[NonSerialized]
	public static GameObject thePlayer;
	[NonSerialized]
	public static PlayerController playerController;
	public ParticleEmitter emitter;
	public enemy01 enemyScript;
	public DamageInfo damageInfo;
	public DamageInfo.ATTACK_TYPE attackType;
	public bool hitEnabled;
	public float enabledTime;
	public float damage = 5f;
	
	public void Start()
	{
		thePlayer = GameObject.FindWithTag("Player");
		playerController = (PlayerController)thePlayer.GetComponent(typeof(PlayerController));
		
		emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
	}
	
	public void Awake()
	{
		// Built in Awake, before any Start, so SetHit can update it right away.
		damageInfo = new DamageInfo(damage, attackType);
	}
	
	public void SetHit(float amount)
	{
		damage = amount;
		
		damageInfo.damage = damage;
	}
	
	public void SetParent(enemy01 eScript)
	{
		enemyScript = eScript;
	}
	
	public void AllowWeaponHit(float time)
	{
		hitEnabled = true;
		
		// Window end as an absolute time: calling at time 10 with 0.5 keeps hits allowed until
		// 10.5.
		enabledTime = Time.time + time;
	}
	
	public void Update()
	{
		if (hitEnabled && Time.time > enabledTime)
		{
			hitEnabled = false;
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// No hits outside the window or from an enemy that is dying or dead.
		if (!hitEnabled || enemyScript.state == STATE.DYING || enemyScript.state == STATE.DEAD)
		{
			return;
		}
		
		// The shield blocks only while the player is in the DEFEND state; otherwise the contact is
		// ignored unless it is the player itself.
		if (other.gameObject == playerController.shield && playerController.state == STATE.DEFEND)
		{
			if (emitter)
			{
				emitter.Emit();
			}
			
			StartCoroutine_Auto(playerController.Defended());
		}
		else if (other.gameObject == thePlayer)
		{
			if (Time.time - enemyScript.attackStart > enemyScript.preAttackTime)
			{
				playerController.ApplyDamage(damageInfo);
				
				// Closing the window limits each attack to one hit.
				hitEnabled = false;
			}
		}
	}
}
