/*
 * Meteor spell effect that stays inactive until Init succeeds, then widens and damages enemies for
 * the magic duration. Init checks that the object is idle and that the player has enough mana,
 * charges the cost, positions and resets the effect, and records the start time; DoMagic later
 * starts both emitters and any audio. Each Update grows the x and z scale by 0.5 until x reaches
 * 6, and deactivates the object once the duration since magicStart has passed.
 */
using System;
using UnityEngine;

[Serializable]
public class MagicMeteors : Magic
{
    public ParticleEmitter emitterFloor;
    public ParticleEmitter emitterSky;
    public ParticleEmitter sparks;
    private Vector3 startScale;

    public void Start()
    {
        startScale = transform.localScale;
        emitterFloor.emit = false;
        emitterSky.emit = false;
        // startScale is captured before hiding so that Init can reset growth on each cast.
        gameObject.active = false;
    }

    public void Update()
    {
        // Growth is per frame, not per second: from x 1, the scale reaches 6 after 10 frames.
        if (!(transform.localScale.x >= 6))
        {
            Vector3 scale = transform.localScale;
            scale.x = scale.x + 0.5f;
            scale.z = scale.z + 0.5f;
            transform.localScale = scale;
        }

        if (!(Time.time - magicStart <= GetMagicDuration()))
        {
            emitterFloor.emit = false;
            emitterSky.emit = false;
            gameObject.active = false;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // DontRequireReceiver lets enemies without a Hit method be skipped without an error.
        if (other.gameObject.tag == "Enemy")
            other.SendMessage("Hit", GetMagicHit(), SendMessageOptions.DontRequireReceiver);
    }

    public override bool Init(Vector3 pos, Quaternion rot, PlayerController thePlayer, StatController playerSats)
    {
        // Returns false without spending mana if the effect is still active or mana is below the
        // cost.
        if (!(gameObject.active || !(thePlayer.mana.CurrentValue >= GetManaCost())))
        {
            playerController = thePlayer;
            magicAnimation = Globals.ANIM_MAGIC;
            thePlayer.SubtractMana((int)GetManaCost());
            transform.position = pos;
            Vector3 position = transform.position;
            position.y = transform.position.y - yOffset;
            transform.position = position;
            transform.rotation = rot;
            // Each cast grows again from the starting size.
            transform.localScale = startScale;
            gameObject.active = true;
            magicStart = Time.time;
            return true;
        }
        else
        {
            return false;
        }
    }

    public override float GetPreDoWaitTime()
    {
        float waitTime = 0;
        // Waits only when the divisor exceeds 1; for example, a 2-second animation with divisor 4
        // waits 0.5 seconds.
        if (!(playerController.specialAnimDelayDivisor <= 1))
            waitTime = playerController.myAnimation[Globals.ANIM_MAGIC].length / playerController.specialAnimDelayDivisor;
        return waitTime;
    }

    public override float GetPostDoWaitTime()
    {
        // About two thirds of the magic animation's length.
        return playerController.myAnimation[magicAnimation].length * 0.66f;
    }

    public override void DoMagic()
    {
        emitterFloor.emit = true;
        emitterSky.emit = true;
        if (gameObject.audio != null)
        {
            gameObject.audio.Play();
        }
    }
}
