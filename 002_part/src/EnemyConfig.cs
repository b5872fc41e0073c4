/*
 * Stores inspector-set values for one enemy: indices for head, weapon and skeleton material, then
 * health, hit reaction, push-back, damage, attack timing and type, armor, behaviour and drop
 * counts.
 */
using UnityEngine;

public class EnemyConfig : MonoBehaviour
{
	public int head;
	public int weapon;
	public int skeletonMaterial;
	public float health;
	public float hitAnimationSpeed = 1f;
	public bool hitAnimationOnEveryHit = true;
	public float pushBackForce;
	public float damage;
	public float attackSpeed;
	public float attackDelay;
	public ENEMY_ATTACK_TYPE attackType;
	public float armor;
	public ENEMY_BEHAVIOUR_TYPE behaviour;
	public int dropAmount = 4;
	public int dropAmountBoss = 1;
}
