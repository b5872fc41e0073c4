/*
 * Draws the player icon gizmo at this object's position in the editor.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnPoint : MonoBehaviour {

	public virtual void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Player Icon.tif");
	}

}
