/*
 * Reports its own transform to Globals.NotifyWayPoint whenever the object tagged Player enters its
 * trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class WayPoint : MonoBehaviour {
	
	/// <summary>
	/// Static, so all waypoints share one player reference, which each Start finds again.
	/// </summary>
	[NonSerialized]
	public static GameObject thePlayer;
	
	public virtual void Start () {
		thePlayer = GameObject.FindWithTag("Player");
	}	
	
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject == thePlayer) {
			Globals.NotifyWayPoint(transform);			
		}
	}
}
