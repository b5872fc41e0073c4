/*
 * Moves the player into the boss room when they walk into this object's trigger. The screen fades
 * out, the player is placed at the room's "PlayerSpawnPoint" child and the map camera's height is
 * reset. The main camera then gets "BossRoomEnter", the screen fades back in and a tutorial is
 * shown. The boss room is read once in Start, so DungeonManager must have chosen it by then.
 */
using UnityEngine;
using System.Collections;

public class BossTeleport : MonoBehaviour {
	
	GameObject globalsTarget;
    GameObject mapCamera;
    GameObject thePlayer;
	private TutorialController tutorialCtrl;
	public GameObject screenFade = null;
	private UITweener fadeTweener;
	Collider myCollider;
	GameObject bossRoom;
	// Use this for initialization
	void Start () {
		
        globalsTarget = GameObject.Find("_Main Camera");
        mapCamera = GameObject.Find("_MapCamera");
        thePlayer = GameObject.FindWithTag("Player");
		tutorialCtrl = GameObject.Find("Tutorial").GetComponent<TutorialController>();
		screenFade = GameObject.Find("ScreenFade");
		fadeTweener = screenFade.GetComponent<UITweener>();
		
		if (myCollider == null) {
			myCollider = GetComponent<Collider>();
		}
		bossRoom = DungeonManager.instance.bossRoom;
	}
	
	/// <summary>
	/// Only the object tagged Player starts a teleport, and each new entry starts another
	/// coroutine.
	/// </summary>
	void OnTriggerEnter(Collider other) {
        if (other.gameObject == thePlayer) {
            StartCoroutine(TeleportToBossRoom());
        }
		 
    }
	

    public System.Collections.IEnumerator TeleportToBossRoom()
    {
		screenFade.active = true;
		fadeTweener.Play(true);
        yield return new WaitForSeconds(fadeTweener.duration);

        //Reposition the player and the camera
        thePlayer.transform.position = bossRoom.transform.Find("PlayerSpawnPoint").position;
        // Keeps the map camera's x and z and sets only its height to 0.
        mapCamera.transform.position = new Vector3(mapCamera.transform.position.x, 0 , mapCamera.transform.position.z);
		globalsTarget.SendMessage("BossRoomEnter");
		fadeTweener.Play(false);
        yield return new WaitForSeconds(fadeTweener.duration);
		
		//tutorial stuff
		tutorialCtrl.ShowTutorial(4);
    }
	
}
