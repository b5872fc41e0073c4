/*
 * Runs a travelling spell. It starts 1 unit above the cast point and 1 unit along world z, then
 * moves forward 10 units per second. It deactivates after magicDuration (3 s). Every floorInterval
 * it re-emits the floor and spawn particles and replays the sound. Enemies it touches get Hit with
 * magiclHit and an impact burst at their position.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Magic04 : MonoBehaviour
{
	public Magic04()
	{
		magicDuration = 3;
		floorInterval = 0.4f;
		magiclHit = 80;
		manaCost = 50;
	}

	public GameObject magicFloor;
	public GameObject magicSpawn;
	public GameObject magicImpact;
	public float magicStart;
	public float magicDuration;
	public float lastFloor;
	public float floorInterval;
	public int magiclHit;
	public int manaCost;

	public virtual bool Init(Vector3 pos, Quaternion rot)
	{
		if (gameObject.active)
		{
			return false;
		}
		else
		{
			transform.position = pos;
			Vector3 position = transform.position;
			position.y += 1;
			// The offset is along world z, not along rot, so it does not follow the cast
			// direction.
			position.z += 1;
			transform.position = position;
			transform.rotation = rot;
			gameObject.active = true;
			magicStart = Time.time;
			lastFloor = magicStart;
			magicSpawn.particleEmitter.Emit();
			magicFloor.particleEmitter.Emit();
			gameObject.audio.Play();
			return true;
		}
	}

	public virtual void Update()
	{
		transform.Translate(Vector3.forward * 10 * Time.deltaTime);
		// With the 0.4 s interval, the bursts repeat about seven times over 3 s. They track frame
		// times, so the exact moments vary.
		if (!(Time.time - lastFloor <= floorInterval))
		{
			magicFloor.particleEmitter.Emit();
			magicSpawn.particleEmitter.Emit();
			gameObject.audio.Play();
			lastFloor = Time.time;
		}
		if (!(Time.time - magicStart <= magicDuration))
		{
			gameObject.active = false;
		}
	}

	public virtual bool IsActive()
	{
		return gameObject.active;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Enemy")
		{
			other.SendMessage("Hit", magiclHit, SendMessageOptions.DontRequireReceiver);
			// One shared impact object is moved to the latest enemy, 1 unit above its position.
			magicImpact.transform.position = other.transform.position;
			Vector3 impactPosition = magicImpact.transform.position;
			impactPosition.y += 1;
			magicImpact.transform.position = impactPosition;
			magicImpact.particleEmitter.Emit();
		}
	}
}
