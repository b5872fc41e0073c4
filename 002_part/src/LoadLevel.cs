/*
 * After any scene loads, jumps to scene 0 if the LoadMenu preference is 1, else to the MainScene
 * index.
 */
using System;
using UnityEngine;


[Serializable]
public class LoadLevel : MonoBehaviour {


	public virtual void OnLevelWasLoaded (int level) {

		if (PlayerPrefs.GetInt("LoadMenu")==1)		
			Application.LoadLevel(0);
		else
			Application.LoadLevel(PlayerPrefs.GetInt("MainScene"));
		
	}
		
}
