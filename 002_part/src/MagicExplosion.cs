/*
 * Expanding explosion spell. Init charges mana, places it yOffset below the given position with
 * the given rotation, and resets x and z scale to 1; DoMagic plays its particles and sound. Each
 * frame Update widens it, and any enemy it touches gets a Hit. It hides itself once
 * GetMagicDuration seconds have passed since Init.
 */
using UnityEngine;

using System;


[Serializable]
public class MagicExplosion : Magic {
public MagicExplosion(){
}
public void Start(){
	gameObject.active = false;
}
public void Update(){
	// The explosion grows by 0.5 per frame starting from 1 and stops once x reaches 6, so ten
	// frames give 6.
	if (transform.localScale.x< 6) {
		Vector3 scale = transform.localScale;
		scale.x = scale.x + 0.5f;
		scale.z = scale.z + 0.5f;
		transform.localScale = scale;
	}
	
	// The timer starts in Init rather than DoMagic, so any delay before DoMagic counts against the
	// duration.
	if (Time.time - magicStart > GetMagicDuration()) gameObject.active = false;
}
public void OnTriggerEnter (Collider other) {
if (other.gameObject.tag == "Enemy")
other.SendMessage("Hit", GetMagicHit(), SendMessageOptions.DontRequireReceiver);
}

public override bool Init(Vector3 pos, Quaternion rot, PlayerController thePlayer, StatController playerSats){
	if (gameObject.active ||  thePlayer.mana.CurrentValue < GetManaCost()) return false;

	playerController = thePlayer;
	magicAnimation = Globals.ANIM_MAGIC;
	thePlayer.SubtractMana( (int) GetManaCost());
	transform.position = pos;
	Vector3 position = transform.position;
	position.y = position.y - yOffset;
	transform.position = position;
	transform.rotation = rot;
	Vector3 scale = transform.localScale;
	scale.x = 1;
	scale.z = 1;
	transform.localScale = scale;
	gameObject.active = true;
	magicStart = Time.time;
	
	return true;
}
public override float GetPreDoWaitTime() {
	float waitTime = 0;
	if (playerController.specialAnimDelayDivisor > 1){
		waitTime = playerController.myAnimation[Globals.ANIM_MAGIC].length/playerController.specialAnimDelayDivisor;
	}
	return waitTime;
}
public override float GetPostDoWaitTime() {
	return playerController.myAnimation[magicAnimation].length*(0.66f);
}
public override void DoMagic(){
	gameObject.particleEmitter.Emit();
	gameObject.audio.Play();
}
}
