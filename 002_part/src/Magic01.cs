/*
 * Runs an area spell that starts at scale 1 and widens in x and z each frame until x reaches 6. It
 * sends Hit with magiclHit to each Enemy-tagged collider that enters it. It deactivates itself
 * once magicDuration has passed since Init.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Magic01 : MonoBehaviour
{
	public Magic01()
	{
		magiclHit = 100;
		manaCost = 100;
	}

	public int magiclHit;
	public int manaCost;
	public float magicDuration;
	private float magicStart;
	public float yOffset;

	public virtual void Start()
	{
		gameObject.active = false;
	}

	public virtual void Update()
	{
		// Growth is per frame, not per second. From scale 1, it takes 10 frames to reach 6.
		if (!(transform.localScale.x >= 6))
		{
			Vector3 scale = transform.localScale;
			scale.x += 0.5f;
			scale.z += 0.5f;
			transform.localScale = scale;
		}
		if (!(Time.time - magicStart <= magicDuration))
		{
			gameObject.active = false;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Enemy")
		{
			other.SendMessage("Hit", magiclHit, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual bool Init(Vector3 pos, Quaternion rot)
	{
		// The active flag doubles as the busy check, so a running spell cannot be restarted.
		if (gameObject.active)
		{
			return false;
		}
		else
		{
			transform.position = pos;
			Vector3 position = transform.position;
			position.y -= yOffset;
			transform.position = position;
			transform.rotation = rot;
			Vector3 scale = transform.localScale;
			// Resets x and z so the growth in Update starts over on each cast.
			scale.x = 1;
			scale.z = 1;
			transform.localScale = scale;
			gameObject.active = true;
			magicStart = Time.time;
			gameObject.particleEmitter.Emit();
			gameObject.audio.Play();
			return true;
		}
	}
}
