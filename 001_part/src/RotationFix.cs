using UnityEngine;
using System.Collections;

public class RotationFix : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		yield return null; 
	}
}
