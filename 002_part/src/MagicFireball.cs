/*
 * Fireball spell with three particle children. Init checks mana and state, charges a level-scaled
 * cost, and stores the source rotation and the stat source; DoMagic launches it from the player's
 * shield along that rotation. While RUN, Update moves it forward 10 units per second and disables
 * it after 1.4 s. The first non-player collider it hits gets a Hit message and sparks for half a
 * second, then the fireball hides and returns to IDLE.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;


[Serializable]
public class MagicFireball : Magic {

public GameObject core;
public GameObject smoke;
public GameObject sparks;
/// <summary>
/// The fireball starts as HIT, so Init refuses until Start sets IDLE. HIT also blocks a recast
/// while the impact coroutine runs.
/// </summary>
public FIREBALL_STATE state = FIREBALL_STATE.HIT;
public float timeStart;
public void Start () {
	state =FIREBALL_STATE.IDLE;
	gameObject.active = false;
	core.particleEmitter.emit = false;
	smoke.particleEmitter.emit = false;
	sparks.particleEmitter.emit = false;
	
}


public void Update () {
	if (state == FIREBALL_STATE.RUN){
		if (Time.time - timeStart >1.4f){
			DisableFireball();
		}
		else {
			transform.Translate(Vector3.forward * 10 * Time.deltaTime);
		}
	}
}

	public IEnumerator OnTriggerEnter (Collider other) {
		if (state != FIREBALL_STATE.RUN) yield break;
		if (other.gameObject.tag != "Player" 
			&& other.gameObject.tag != "PlayerShield" 
			&& other.gameObject.tag != "PlayerSword" 
			&& other.gameObject.tag != "LogicCollider" ){
			// HIT is set first so that later trigger calls return at the RUN check and Update
			// stops moving it. One fireball therefore damages only one target.
			state = FIREBALL_STATE.HIT;
			other.SendMessage("Hit", GetMagicHit(), SendMessageOptions.DontRequireReceiver);
			core.particleEmitter.emit = false;
			smoke.particleEmitter.emit = false;
			sparks.particleEmitter.emit = true;
			sparks.audio.Play();
			yield return new WaitForSeconds(0.5f);
			sparks.particleEmitter.emit = false;
			gameObject.active = false;
			state = FIREBALL_STATE.IDLE;
		}
	}
public void DisableFireball(){
	core.particleEmitter.emit = false;
	smoke.particleEmitter.emit = false;
	sparks.particleEmitter.emit = false;
	gameObject.active = false;
	state =FIREBALL_STATE.IDLE;
}

public override bool Init(Vector3 pos, Quaternion rot, PlayerController thePlayer, StatController playerStats){
	if (gameObject.active) return false;
	if (thePlayer.mana.CurrentValue < GetManaCost() || state == FIREBALL_STATE.RUN || state == FIREBALL_STATE.HIT) return false;
	
	magicAnimation = Globals.ANIM_DEFENCE1;
	thePlayer.SubtractMana( (int) GetManaCost());
	playerController = thePlayer;
	statController = playerStats;
	sourcePos = pos;
	sourceRot = rot;
	gameObject.active = true;

	return true;
}
/// <summary>
/// Example: a base of 20, level 3 and a boost of 4 give 20 + 21 + 4 = 45 damage. The cost is the
/// base plus 5 per level.
/// </summary>
public override float GetMagicHit() {return initialMagicHit + magicLevel*7 + statController.GetStatValue(StatType.DMG_BOOST);}
public override float GetManaCost() {return initialManaCost + magicLevel*5;}
public override float GetPreDoWaitTime() {
	return playerController.myAnimation[magicAnimation].length*(0.66f);
}
public override float GetPostDoWaitTime() {
	return 1.7f;  //fireball motion duration
}
public override void DoMagic(){
	Debug.Log("CID Fireball DoMagic");
	// The fireball spawns at the shield's current position, not at the stored sourcePos.
	transform.position = playerController.shield.transform.position;
	transform.rotation = sourceRot;

	core.particleEmitter.emit = true;
	smoke.particleEmitter.emit = true;
	sparks.particleEmitter.emit = false;
	gameObject.audio.Play();
	timeStart = Time.time;
	transform.Translate(Vector3.zero);
	state = FIREBALL_STATE.RUN;
	playerController.shieldSparksLaunch.particleEmitter.Emit();
}
}
