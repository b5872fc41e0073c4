/*
 * After each enable, toggles the target object off and on once, in LateUpdate.
 */
using UnityEngine;

public class TextCorrectorapFont : MonoBehaviour 
{
	bool updated;
	[SerializeField] GameObject go;

	void OnEnable ()
	{
		updated = false;
	}
	
	void LateUpdate ()
	{
		if (updated) return;
		updated = true;
		// Refreash text
		go.SetActive(false);
		go.SetActive(true);
	}
}
