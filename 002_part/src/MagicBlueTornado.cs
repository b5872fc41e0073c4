/*
 * Tornado spell. Init arms it by charging mana and storing the source pose, and DoMagic launches
 * it from that pose. While state is RUN, Update moves it forward at 5 units per second and turns
 * it, and each non-player collider it touches gets a Hit message. Start hides it and sets IDLE,
 * and DisableTornado does the same.
 */
using UnityEngine;

using System;


[Serializable]
public class MagicBlueTornado : Magic {

public MAGIC_STATE state = MAGIC_STATE.HIT;
public float rotateAngle = 180;
public AudioClip sound;
public float soundVolume = 2.0f;
public void Start () {
	gameObject.active = false;
	state = MAGIC_STATE.IDLE;
}
public void Update () {
	if (state == MAGIC_STATE.RUN){
		// Timeline from DoMagic: the tornado moves for the first 6 s, then emission stops so the
		// particles fade. At 8 s the object is disabled.
		if (Time.time - magicStart > 8){
			DisableTornado();
		}
		else if (Time.time - magicStart > 6){
			gameObject.particleEmitter.emit = false;
		}
		else {
			transform.Translate(Vector3.forward * 5 * Time.deltaTime);
			transform.Rotate(0, rotateAngle * Time.deltaTime, 0);
			// The turn rate drops by 15 degrees per second, so starting from 180 it reaches 90
			// after 6 s of movement.
			rotateAngle -= 15 * Time.deltaTime;
		}
	}
}
	public void OnTriggerEnter (Collider other) {
		if (state != MAGIC_STATE.RUN ) return;
		if (other.gameObject.tag != "Player"
			&& other.gameObject.tag != "PlayerShield" 
			&& other.gameObject.tag != "PlayerSword" 
			&& other.gameObject.tag != "LogicCollider" )
		other.SendMessage("Hit", GetMagicHit(), SendMessageOptions.DontRequireReceiver);
	}
public void DisableTornado(){
	state = MAGIC_STATE.IDLE;
	if (gameObject.audio != null) gameObject.audio.Stop();
	gameObject.active = false;
}
public override bool Init(Vector3 pos, Quaternion rot, PlayerController thePlayer, StatController playerSats){
	if (gameObject.active) return false;
	// The cast fails without spending mana if mana is below GetManaCost or a tornado is already
	// running.
	if (thePlayer.mana.CurrentValue < GetManaCost() || state == MAGIC_STATE.RUN ) return false;
	
	magicAnimation = Globals.ANIM_MAGIC;
	thePlayer.SubtractMana( (int) GetManaCost());
	playerController = thePlayer;
	sourcePos = pos;
	sourceRot = rot;
	gameObject.active = true;

	return true;
}
public override float GetPreDoWaitTime() {
	float waitTime = 0;
	// With a divisor of 1 or less the wait is zero. For example, a 1.2 s animation with a divisor
	// of 2 gives 0.6 s.
	if (playerController.specialAnimDelayDivisor > 1){
		waitTime = playerController.myAnimation[magicAnimation].length/playerController.specialAnimDelayDivisor;
	}
	return waitTime;
}
public override float GetPostDoWaitTime() {
	float waitTime = 0;
	if (playerController.specialAnimDelayDivisor > 1){
		waitTime = playerController.myAnimation[magicAnimation].length/playerController.specialAnimDelayDivisor;
	}
	return waitTime;
}
public override void DoMagic(){
	transform.position = sourcePos;
	transform.rotation = sourceRot;

	gameObject.particleEmitter.emit = true;
	rotateAngle = 180;
	if (sound != null) AudioSource.PlayClipAtPoint(sound, transform.position, soundVolume);
	magicStart = Time.time;
	transform.Translate(Vector3.zero);
	state = MAGIC_STATE.RUN;
}
}
