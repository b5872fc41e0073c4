/*
 * Flies the object along a gravity arc that Bounce starts from the current position with the given
 * velocity. Each frame it raycasts the step against collisionMask and disables itself on a hit;
 * otherwise it advances and draws the object 0.75 units above the tracked point.
 */
using System;
using UnityEngine;

[Serializable]
public class DroppableMover : MonoBehaviour {

	public float	gravity ;
	public LayerMask	collisionMask;

	private Vector3 	velocity;
	private Vector3		position;

	public DroppableMover () {
		gravity = 10.0f;
		velocity = Vector3.zero;
	}

	public virtual void Bounce(Vector3 force) {
		position = transform.position;
		velocity= force;
	}

	public virtual void Update() {
		velocity.y -= gravity * Time.deltaTime;
		Vector3 amount = velocity*Time.deltaTime;
		float dist = amount.magnitude;

		// The ray length equals this frame's step, so only a hit within the coming move stops it;
		// with gravity 10 and a 0.02 second frame, vertical speed drops by 0.2 per frame.
		if (Physics.Raycast(position, amount, dist, collisionMask)) {
			enabled = false;
		} else { 
			position = position + amount;
			transform.position= new Vector3( position.x, position.y+0.75f, position.z);
		}
	}

}
