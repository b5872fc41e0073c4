/*
 * Base class for spells. Subclasses override Init to check the cast, spend mana and store what
 * DoMagic later needs, such as the source pose and the player. The base Init only logs and returns
 * false, so a spell that does not override it never starts. The two wait times default to zero.
 */
using UnityEngine;

using System;


[Serializable]
public class Magic : MonoBehaviour {
public string magicID;
public int magicLevel;
public float initialMagicHit;
public float initialManaCost;
public float initialMagicDuration;
public float yOffset;
public string magicAnimation;
protected PlayerController playerController;
protected StatController statController;
protected Vector3 sourcePos;
protected Quaternion sourceRot;

protected float magicStart;
public virtual bool Init(Vector3 pos, Quaternion rot, PlayerController thePlayer, StatController playerSats){
	Debug.Log("Parent Magic Class");
	return false;
}
public virtual string GetMagicID() {return magicID;}
public virtual void SetMagicLevel(int level){
	magicLevel = level;
}
/// <summary>
/// These getters return the initial values unchanged. magicLevel only affects results in subclasses
/// that override them, as MagicFireball does.
/// </summary>
public virtual float GetMagicHit() {return initialMagicHit;}
public virtual float GetManaCost() {return initialManaCost;}
public virtual float GetMagicDuration() {return initialMagicDuration;}
public virtual float GetPreDoWaitTime() {return 0;}
public virtual float GetPostDoWaitTime() {return 0;}
public virtual void DoMagic(){

}
}
