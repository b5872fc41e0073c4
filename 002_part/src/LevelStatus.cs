using System;
using UnityEngine;

[Serializable]
public class LevelStatus : MonoBehaviour {

	public int itemsNeeded; //Equal to maximum possible number of items in scene

	public LevelStatus() {
		// Default only; a value saved in the Inspector replaces it.
		itemsNeeded = 20;
	}

	public virtual void Awake () {

	}
}
