/*
 * Returns true when today's date is later than the stored day, saving today only when save is
 * true.
 */
using UnityEngine;
using System;

public class utils {
	
	public static bool CheckForTomorrow(bool save = true){
		int yesterday = PlayerPrefs.GetInt ("LastDate_Key", 0);
		if (yesterday < DateTime.Now.Date.ToOADate ()) {
			if(save)
				PlayerPrefs.SetInt ("LastDate_Key", (int)DateTime.Now.Date.ToOADate ());
			return true;
		} else {
			return false;	
		}
	}
}
