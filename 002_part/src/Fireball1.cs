/*
 * Runs a pooled fireball that uses legacy particle emitters. Init launches it from IDLE. It then
 * flies 10 units per second for 1.4 seconds. It stops at the first collider not tagged Player,
 * PlayerShield, PlayerSword or LogicCollider, sends Hit with fireballHit and shows sparks for 0.5
 * s. After that it goes idle again.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class Fireball1 : MonoBehaviour
{
	public Fireball1()
	{
		fireballHit = 100;
		manaCost = 33;
		// Starts as HIT so Init refuses to launch until Start sets IDLE and turns the emitters
		// off.
		state = FIREBALL_STATE.HIT;
	}

	public int fireballHit;
	public int manaCost;
	public GameObject core;
	public GameObject smoke;
	public GameObject sparks;
	public FIREBALL_STATE state;
	public float timeStart;

	public virtual void Start()
	{
		state = FIREBALL_STATE.IDLE;
		gameObject.active = false;
		core.particleEmitter.emit = false;
		smoke.particleEmitter.emit = false;
		sparks.particleEmitter.emit = false;
	}

	public virtual void Update()
	{
		if (state == FIREBALL_STATE.RUN)
		{
			// A 1.4 s lifetime at 10 units per second gives a range of about 14 units.
			if (!(Time.time - timeStart <= 1.4f))
			{
				DisableFireball();
			}
			else
			{
				transform.Translate(Vector3.forward * 10 * Time.deltaTime);
			}
		}
	}

	public virtual bool Init(Vector3 pos, Quaternion rot)
	{
		if (state == FIREBALL_STATE.RUN || state == FIREBALL_STATE.HIT)
		{
			return false;
		}
		else
		{
			transform.position = pos;
			transform.rotation = rot;
			core.particleEmitter.emit = true;
			smoke.particleEmitter.emit = true;
			// Sparks stay off in flight and are shown only on impact.
			sparks.particleEmitter.emit = false;
			gameObject.active = true;
			gameObject.audio.Play();
			timeStart = Time.time;
			transform.Translate(Vector3.zero);
			state = FIREBALL_STATE.RUN;
			return true;
		}
	}

	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		if (state != FIREBALL_STATE.RUN)
		{
			yield break;
		}
		// Skips the player's own colliders and logic triggers, so the fireball passes through
		// them.
		if (other.gameObject.tag != "Player" && other.gameObject.tag != "PlayerShield" && other.gameObject.tag != "PlayerSword" && other.gameObject.tag != "LogicCollider")
		{
			state = FIREBALL_STATE.HIT;
			// Sends the plain int fireballHit, not a DamageInfo.
			other.SendMessage("Hit", fireballHit, SendMessageOptions.DontRequireReceiver);
			core.particleEmitter.emit = false;
			smoke.particleEmitter.emit = false;
			sparks.particleEmitter.emit = true;
			sparks.audio.Play();
			// The state is still HIT during this wait, so no other trigger or Init can reuse the
			// instance.
			yield return new WaitForSeconds(0.5f);
			sparks.particleEmitter.emit = false;
			gameObject.active = false;
			state = FIREBALL_STATE.IDLE;
		}
	}

	public virtual void DisableFireball()
	{
		core.particleEmitter.emit = false;
		smoke.particleEmitter.emit = false;
		sparks.particleEmitter.emit = false;
		gameObject.active = false;
		state = FIREBALL_STATE.IDLE;
	}
}
