/*
 * Holds inspector-set behaviour type, attack and idle animation choices, and idle, flee and attack
 * timing and speeds for an enemy.
 */
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour
{
	public ENEMY_BEHAVIOUR_TYPE behaviourType;
	public ENEMY_ATTACK_ANIM animationAttack;
	public ENEMY_IDLE_ANIM animationIdle;
	public float idleTime;
	public float fleeTimer;
	public float speed;
	public float fleeSpeed;
	public float attackSpeed;
}
