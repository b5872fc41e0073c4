/*
 * Shows an armor's extra pieces and puts its body material on the player while enabled, and hides
 * the pieces when disabled. The HitFlash coroutine briefly switches armor, body, hair and pieces
 * to hit materials, then restores them. Awake finds the tagged player and its body and hair
 * children, which OnEnable and HitFlash then use.
 */
using UnityEngine;
using System.Collections;

public class Armor : MonoBehaviour {
	/// <summary>
	/// Static, so all Armor instances share it and each Awake reassigns it.
	/// </summary>
	private static GameObject thePlayer;
	
	private StatController statController;
	
	public Material armorMaterial, heroBodyMaterial, hitMaterial;
	
	public Material[] armorPiecesMaterials, armorPiecesHitMaterials;
	
	public GameObject[] armorPieces;
	
	private GameObject heroBody;
	
	private GameObject heroHair;
	
	private Material hairMaterial;
	
	// Use this for initialization
	void Awake() {
		thePlayer = GameObject.FindWithTag("Player");
		statController = thePlayer.GetComponent<StatController>();
		
		Transform bodyTransform = thePlayer.transform.Find("barbarian_01/barbarian");
		
		Transform hairTransform = thePlayer.transform.Find("barbarian_01/barbarian_hair");
		
		if(bodyTransform != null) {
			heroBody = bodyTransform.gameObject;
			heroHair = hairTransform.gameObject;
			hairMaterial = heroHair.renderer.material;
		}
		else
			Debug.Log("Could not find hero body for armor: " + gameObject.name);
	}

	void OnEnable() {
		foreach(GameObject piece in armorPieces) {
			piece.active = true;	
		}

		if(heroBodyMaterial != null)
			heroBody.renderer.material = heroBodyMaterial;
		else
			Debug.Log("heroMaterial is null for armor: " + gameObject.name );
	}
	
	void OnDisable() {
		foreach(GameObject piece in armorPieces) {
			if(piece != null)
				piece.active = false;	
		}
	}

	
	IEnumerator HitFlash() {
		renderer.material = hitMaterial;
		heroBody.renderer.material = hitMaterial;
		heroHair.renderer.material = hitMaterial;
		// The two piece-material arrays are read by the same index as armorPieces, so each needs
		// at least as many entries.
		for(int i = 0; i < armorPieces.Length; i++) {
			armorPieces[i].renderer.material = armorPiecesHitMaterials[i];	
		}
		
		yield return new WaitForSeconds(Constants.HIT_FLASH_DURATION);
		
		renderer.material = armorMaterial;
		heroBody.renderer.material = heroBodyMaterial;
		// Hair returns to the material cached in Awake.
		heroHair.renderer.material = hairMaterial;
		for(int i = 0; i < armorPieces.Length; i++) {
			armorPieces[i].renderer.material = armorPiecesMaterials[i];	
		}
	}
}
