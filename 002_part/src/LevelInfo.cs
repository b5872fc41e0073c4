/*
 * On Start, registers its own object as Globals.portal; totalChests is not read here.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInfo : MonoBehaviour {

	public int totalChests ;
	


	public virtual void Start () {		
		Globals.portal = gameObject ;
	}
	
}
