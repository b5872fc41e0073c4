/*
 * Moves a pooled projectile from a launch point toward Globals.arrowTarget and handles its hit.
 * The state goes IDLE, then RUN while it flies, then HIT while impact effects play, then back to
 * IDLE. Init runs only from IDLE. It resets every effect through DisableFireball, turns on the
 * effect for the attack type and aims the object. Update moves it forward for up to 3 seconds.
 * OnTriggerEnter handles the first contact with an object not tagged LogicCollider: it sends
 * ApplyDamage, plays sparks and the hit sound, then disables the projectile again.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class Arrow : MonoBehaviour
{
	public Arrow()
	{
		fireballHit = 10;
	}

	public int fireballHit;
	public GameObject core;
	public GameObject sparks;
	public GameObject dragonCoreR;
	public GameObject dragonSparksR;
	public GameObject dragonCoreG;
	public GameObject dragonSparksG;
	public GameObject dragonCoreB;
	public GameObject dragonSparksB;
	public GameObject dragonCoreY;
	public GameObject dragonSparksY;
	/// <summary>
	/// Gates both Init and OnTriggerEnter, and Update moves the projectile only in RUN.
	/// </summary>
	public FIREBALL_STATE state;
	public float timeStart;
	public DamageInfo damageInfo;
	public DamageInfo.ATTACK_TYPE attackType;
	public AudioClip hitSound;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (state == FIREBALL_STATE.RUN)
		{
			// Flight lasts 3 seconds. For example, launched at t=10, a frame at t=13.02 gives
			// 3.02, which is over 3, so the projectile is disabled unhit.
			if (!(Time.time - timeStart <= 3))
			{
				DisableFireball();
			}
			else
			{
				// Moves 10 units per second along local forward, which LookAt in Init pointed at
				// the target.
				transform.Translate(Vector3.forward * 10 * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Returns false and changes nothing while this instance is flying or showing an impact.
	/// </summary>
	public virtual bool Init(LaunchPoint launchPoint, DamageInfo damageInfo, AudioClip audio)
	{
		if (state == FIREBALL_STATE.RUN || state == FIREBALL_STATE.HIT)
		{
			return false;
		}
		else
		{
			// Turns every effect object off first, so an instance last used with another attack
			// type shows only the effect chosen below.
			DisableFireball();
			this.damageInfo = damageInfo;
			hitSound = audio;
			transform.position = launchPoint.pos;
			transform.rotation = launchPoint.rot;
			// An attack type not listed here flies with no visible effect. MAGE_FIRE1 only
			// activates core and does not call Play on it.
			switch (this.damageInfo.attackType)
			{
				case DamageInfo.ATTACK_TYPE.MAGE_FIRE1:
					core.SetActiveRecursively(true);
					break;
				case DamageInfo.ATTACK_TYPE.PALADIN_RED:
					dragonCoreR.SetActiveRecursively(true);
					((ParticleSystem)dragonCoreR.GetComponent(typeof(ParticleSystem))).Play();
					break;
				case DamageInfo.ATTACK_TYPE.PALADIN_GREEN:
					dragonCoreG.SetActiveRecursively(true);
					((ParticleSystem)dragonCoreG.GetComponent(typeof(ParticleSystem))).Play();
					break;
				case DamageInfo.ATTACK_TYPE.PALADIN_BLUE:
					dragonCoreB.SetActiveRecursively(true);
					((ParticleSystem)dragonCoreB.GetComponent(typeof(ParticleSystem))).Play();
					break;
				case DamageInfo.ATTACK_TYPE.PALADIN_YELLOW:
					dragonCoreY.SetActiveRecursively(true);
					((ParticleSystem)dragonCoreY.GetComponent(typeof(ParticleSystem))).Play();
					break;
			}
			gameObject.active = true;
			timeStart = Time.time;
			transform.Translate(Vector3.zero);
			// Replaces the rotation copied from launchPoint.rot just above, so only the launch
			// position survives.
			transform.LookAt(Globals.arrowTarget.transform);
			state = FIREBALL_STATE.RUN;
			return true;
		}
	}

	/// <summary>
	/// Unity runs this as a coroutine because it returns IEnumerator. The state check ignores
	/// contacts that arrive during the HIT phase.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		if (state != FIREBALL_STATE.RUN)
		{
			yield break;
		}
		if (other.gameObject.tag != "LogicCollider")
		{
			// Set before any yield, so later triggers during the impact waits are ignored and
			// Update stops moving the projectile.
			state = FIREBALL_STATE.HIT;
			other.SendMessage("ApplyDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
			if (hitSound != null)
			{
				gameObject.audio.PlayOneShot(hitSound);
			}
			switch (damageInfo.attackType)
			{
				case DamageInfo.ATTACK_TYPE.MAGE_FIRE1:
					((ParticleSystem)core.GetComponent(typeof(ParticleSystem))).Stop();
					((ParticleSystem)core.GetComponent(typeof(ParticleSystem))).Clear();
					sparks.SetActiveRecursively(true);
					((ParticleSystem)sparks.GetComponent(typeof(ParticleSystem))).Play();
					yield return new WaitForSeconds(0.5f);
					((ParticleSystem)sparks.GetComponent(typeof(ParticleSystem))).Stop();
					break;
				case DamageInfo.ATTACK_TYPE.PALADIN_RED:
					((ParticleSystem)dragonCoreR.GetComponent(typeof(ParticleSystem))).Stop();
					dragonSparksR.SetActiveRecursively(true);
					((ParticleSystem)dragonSparksR.GetComponent(typeof(ParticleSystem))).Play();
					yield return new WaitForSeconds(0.5f);
					((ParticleSystem)dragonSparksR.GetComponent(typeof(ParticleSystem))).Stop();
					break;
				case DamageInfo.ATTACK_TYPE.PALADIN_GREEN:
					((ParticleSystem)dragonCoreG.GetComponent(typeof(ParticleSystem))).Stop();
					dragonSparksG.SetActiveRecursively(true);
					((ParticleSystem)dragonSparksG.GetComponent(typeof(ParticleSystem))).Play();
					yield return new WaitForSeconds(0.5f);
					((ParticleSystem)dragonSparksG.GetComponent(typeof(ParticleSystem))).Stop();
					break;
				case DamageInfo.ATTACK_TYPE.PALADIN_BLUE:
					((ParticleSystem)dragonCoreB.GetComponent(typeof(ParticleSystem))).Stop();
					dragonSparksB.SetActiveRecursively(true);
					((ParticleSystem)dragonSparksB.GetComponent(typeof(ParticleSystem))).Play();
					yield return new WaitForSeconds(0.5f);
					((ParticleSystem)dragonSparksB.GetComponent(typeof(ParticleSystem))).Stop();
					break;
				case DamageInfo.ATTACK_TYPE.PALADIN_YELLOW:
					((ParticleSystem)dragonCoreY.GetComponent(typeof(ParticleSystem))).Stop();
					dragonSparksY.SetActiveRecursively(true);
					((ParticleSystem)dragonSparksY.GetComponent(typeof(ParticleSystem))).Play();
					yield return new WaitForSeconds(0.5f);
					((ParticleSystem)dragonSparksY.GetComponent(typeof(ParticleSystem))).Stop();
					break;
			}
			// Impact time is 0.5 s of sparks plus the whole clip. With a 1.2 s clip, the instance
			// becomes reusable after 1.7 s.
			if (hitSound != null)
			{
				yield return new WaitForSeconds(hitSound.length);
			}
			// Returns the state to IDLE, which lets Init use this instance again.
			DisableFireball();
		}
	}

	public virtual void DisableFireball()
	{
		core.SetActiveRecursively(false);
		sparks.SetActiveRecursively(false);
		gameObject.active = false;
		state = FIREBALL_STATE.IDLE;
		dragonCoreR.SetActiveRecursively(false);
		dragonSparksR.SetActiveRecursively(false);
		dragonCoreG.SetActiveRecursively(false);
		dragonSparksG.SetActiveRecursively(false);
		dragonCoreB.SetActiveRecursively(false);
		dragonSparksB.SetActiveRecursively(false);
		dragonCoreY.SetActiveRecursively(false);
		dragonSparksY.SetActiveRecursively(false);
	}
}
