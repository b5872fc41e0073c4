/*
 * Scrolls the renderer's main texture diagonally, with both offsets set to elapsed time times
 * scrollSpeed, e.g. 0.5 after 2 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class FenceTextureOffset : MonoBehaviour {

	public float scrollSpeed ;
	
	public FenceTextureOffset() {
		scrollSpeed = 0.25f;
	}

	public virtual void FixedUpdate () {

		float offset = Time.time * scrollSpeed;
		renderer.material.mainTextureOffset = new Vector2(offset, offset);

	}	
}
