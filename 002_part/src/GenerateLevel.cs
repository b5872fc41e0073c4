/*
 * Builds a random dungeon layout from prefabs when the component is enabled, in the editor as well
 * because of ExecuteInEditMode. The first room sits at the origin. ConnectCorridor then hangs a
 * corridor off each of a piece's connection points except the one it was reached by, and each
 * corridor ends in ConnectRoom or ConnectTurn, which attach the next piece and call
 * ConnectCorridor again. The times counter drops by one per step, and ConnectRoom and ConnectTurn
 * stop below 1, which bounds the depth. Pieces snap together through child transforms named
 * _connectionLeft, _connectionRight, _connectionUp and _connectionDown.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class GenerateLevel : MonoBehaviour {

	// Rooms
	public GameObject[] rooms;

	// Corridors
	public GameObject[] corridorsVertical;
	public GameObject[] corridorsHorizontal;

	// Corridor links
	public GameObject[] corridorsLinkUp;
	public GameObject[] corridorsLinkDown;
	public GameObject[] corridorsLinkLeft;
	public GameObject[] corridorsLinkRight;
	
	public virtual void OnEnable () {
		
		// Range(0, 14) yields 0 to 13, so dividing by 5 picks room 0, 1 or 2 with weights 5, 5 and
		// 4; rooms needs at least four entries, since ConnectRoom can pick index 3.
		GameObject room1 = (GameObject)Instantiate(rooms[UnityEngine.Random.Range(0, 14)/5]);

		// Together these three assignments move the first room to the world origin, one axis at a
		// time.
		room1.transform.position = new Vector3(0, room1.transform.position.y, room1.transform.position.z);
		room1.transform.position = new Vector3(room1.transform.position.x, 0, room1.transform.position.z);
		room1.transform.position = new Vector3(room1.transform.position.x, room1.transform.position.y, 0);
		// The 100_ prefix marks the start room; every later piece is prefixed with the times value
		// it was made at.
		room1.name = "100_" + room1.name;
		
		// NONE leaves every connection point of the start room open, and 10 is the depth budget
		// for the whole chain.
		ConnectCorridor (room1, CONNECT_POINT.NONE, 10);
		
	}
	
	/// <summary>
	/// Has no times check of its own, so it still lays corridors at times 0, and only the following
	/// ConnectRoom or ConnectTurn call ends the chain. From 10 the chain runs corridor 10, room or
	/// turn 9, corridor 8 and so on, down to a corridor at 0 whose follow-up at -1 returns at once.
	/// Each prefab used needs the connection child that is looked up on it.
	/// </summary>
	public virtual void ConnectCorridor (GameObject room1, CONNECT_POINT alreadyConnected, int times) {

		GameObject corridor = null;

		Transform conLeft_new = null;
		Transform conDown_new = null;
		Transform conUp_new = null;
		Transform conRight_new = null;

		Transform conLeft_old = null;
		Transform conDown_old = null;
		Transform conUp_old = null;
		Transform conRight_old = null;

		int corridorIndex = 0;
	
		// Getting the corridor connection points
		conLeft_old= room1.transform.Find("_connectionLeft");
		conDown_old = room1.transform.Find("_connectionDown");
		conUp_old = room1.transform.Find("_connectionUp");
		conRight_old = room1.transform.Find("_connectionRight");
		
		// Range(0, 9) yields 0 to 8, so /5 gives 0 five times in nine and 1 four times in nine;
		// the same vertical variant serves both the up and the down corridor of this piece.
		corridorIndex = UnityEngine.Random.Range(0, 9)/5;

		// If the room has a leftConnection and it is not the 'where'
		if (conLeft_old != null && alreadyConnected!=CONNECT_POINT.LEFT) {
			
			// Horizontal corridors always use the first prefab.
			corridor = (GameObject)Instantiate(corridorsHorizontal[0]);
			corridor.name = times + "_" + corridor.name;
			
			conRight_new = corridor.transform.Find("_connectionRight");
			// Subtracting the corridor's own right-point offset puts that point exactly on the
			// room's left point, provided the corridor root has no rotation or scale, so that
			// localPosition equals its world offset.
			corridor.transform.position = conLeft_old.position - conRight_new.localPosition;

			// Five chances in nine end this corridor with a room, the rest with a turn piece.
			if(UnityEngine.Random.Range(0, 9)/5==0)
				ConnectRoom(corridor, CONNECT_POINT.LEFT, times-1);
			else
				ConnectTurn(corridor, CONNECT_POINT.LEFT, times-1);
			
		}
		
		// If the room has a rightConnection and it is not the 'where'
		if (conRight_old != null && alreadyConnected!=CONNECT_POINT.RIGHT) {

			corridor = (GameObject)Instantiate(corridorsHorizontal[0]);
			corridor.name = times + "_" + corridor.name;
			
			conLeft_new = corridor.transform.Find("_connectionLeft");
		
			corridor.transform.position = conRight_old.position - conLeft_new.localPosition;
		
			if(UnityEngine.Random.Range(0, 9)/5==0)
				ConnectRoom(corridor, CONNECT_POINT.RIGHT, times-1);
			else
				ConnectTurn(corridor, CONNECT_POINT.RIGHT, times-1);

		}
				
		// If the room has an upConnection and it is not the 'where'
		if (conUp_old != null && alreadyConnected!=CONNECT_POINT.UP) {
			
			corridor = (GameObject)Instantiate(corridorsVertical[corridorIndex]);
			corridor.name = times + "_" + corridor.name;
			
			conDown_new = corridor.transform.Find("_connectionDown");

			corridor.transform.position = conUp_old.position - conDown_new.localPosition;

			if(UnityEngine.Random.Range(0, 9)/5==0)
				ConnectRoom(corridor, CONNECT_POINT.UP, times-1);
			else
				ConnectTurn(corridor, CONNECT_POINT.UP, times-1);
			
		}


		// If the room has a downConnection and it is not the 'where'
		if (conDown_old != null && alreadyConnected!=CONNECT_POINT.DOWN) {
			
			corridor = (GameObject)Instantiate(corridorsVertical[corridorIndex]);
			corridor.name = times + "_" + corridor.name;

			conUp_new = corridor.transform.Find("_connectionUp");

			corridor.transform.position = conDown_old.position - conUp_new.localPosition;

			if(UnityEngine.Random.Range(0, 9)/5==0)
				ConnectRoom(corridor, CONNECT_POINT.DOWN, times-1);
			else
				ConnectTurn(corridor, CONNECT_POINT.DOWN, times-1);
			
		}

	}

	/// <summary>
	/// where is the corridor end to extend, and connectionType is its opposite, which is passed on
	/// so the new room grows no corridor back toward this one; for example, LEFT joins the room by
	/// its right point and passes RIGHT.
	/// </summary>
	public virtual void ConnectRoom (GameObject corridor, CONNECT_POINT where, int times) {
	
		GameObject room = null;
		
		Transform connectionOld = null;
		Transform connectionNew = null;

		CONNECT_POINT connectionType = default(CONNECT_POINT);

		int roomIndex = 0;

		Debug.Log("times: "+times);

		// Once the budget is spent the corridor made before this call keeps an open end.
		if (times<1) return;
		
		switch (where) { 
			case CONNECT_POINT.LEFT:
				connectionType = CONNECT_POINT.RIGHT;
				// Range(10, 19)/5 gives 2 for 10 to 14 and 3 for 15 to 18, so sideways growth only
				// uses rooms 2 and 3.
				roomIndex =  UnityEngine.Random.Range(10, 19)/5;
				room = (GameObject)Instantiate(rooms[roomIndex]);
				room.name = times + "_" + room.name;
				
				connectionOld = corridor.transform.Find("_connectionLeft");
				connectionNew = room.transform.Find("_connectionRight");

            break;


			case CONNECT_POINT.RIGHT:
				connectionType = CONNECT_POINT.LEFT;

				roomIndex =  UnityEngine.Random.Range(10, 19)/5;

				room = (GameObject)Instantiate(rooms[roomIndex]);
				room.name = times + "_" + room.name;
				
				connectionOld = corridor.transform.Find("_connectionRight");
				connectionNew = room.transform.Find("_connectionLeft");
			break;

			case CONNECT_POINT.UP:
				connectionType = CONNECT_POINT.DOWN;

				// 0 to 18 divided by 5 allows any of rooms 0 to 3 above a corridor.
				roomIndex =  UnityEngine.Random.Range(0, 19)/5;


				
				room = (GameObject)Instantiate(rooms[roomIndex]);
				room.name = times + "_" + room.name;
				
				connectionOld = corridor.transform.Find("_connectionUp");
				connectionNew = room.transform.Find("_connectionDown");
			break;
						
			case CONNECT_POINT.DOWN:
				connectionType = CONNECT_POINT.UP;

				// Below a corridor only rooms 0 and 1 are used.
				roomIndex =  UnityEngine.Random.Range(0, 9)/5;

				room = (GameObject)Instantiate(rooms[roomIndex]);
				room.name = times + "_" + room.name;
				
				connectionOld = corridor.transform.Find("_connectionDown");
				connectionNew = room.transform.Find("_connectionUp");
			break;
			
		}
		
		room.transform.position = connectionOld.position - connectionNew.localPosition;
		
		ConnectCorridor(room, connectionType, times-1);
		
	}

	/// <summary>
	/// Attaches a link piece to the corridor's far end, taken from the array named after the link's
	/// side that meets the corridor, then treats that link like a room by calling ConnectCorridor
	/// on it with the joined side excluded.
	/// </summary>
	public virtual void ConnectTurn (GameObject corridor, CONNECT_POINT where, int times) {
		
		int linkIndex = 0 ;

		GameObject link = null;
		
		Transform connectionOld = null;
		Transform connectionNew = null;

		CONNECT_POINT connectionType = default(CONNECT_POINT);

		if (times<1) return;
		
		// This 0-or-1 index is kept for up and down, while left and right replace it with 0 to 2,
		// so the horizontal link arrays need three entries and the vertical ones two.
		linkIndex =  UnityEngine.Random.Range(0, 9)/5;


		switch (where) {
			case CONNECT_POINT.LEFT:
				linkIndex =  UnityEngine.Random.Range(0, 14)/5;
				connectionType = CONNECT_POINT.RIGHT;
				
				link = (GameObject)Instantiate(corridorsLinkRight[linkIndex]);
				link.name = times + "_" + link.name;
				
				connectionOld = corridor.transform.Find("_connectionLeft");
				connectionNew = link.transform.Find("_connectionRight");
			break;
			
			case CONNECT_POINT.RIGHT:
				linkIndex =  UnityEngine.Random.Range(0, 14)/5;
				connectionType = CONNECT_POINT.LEFT;
				
				link = (GameObject)Instantiate(corridorsLinkLeft[linkIndex]);
				link.name = times + "_" + link.name;
				
				connectionOld = corridor.transform.Find("_connectionRight");
				connectionNew = link.transform.Find("_connectionLeft");
			break;
			case CONNECT_POINT.UP:
				connectionType = CONNECT_POINT.DOWN;

				link = (GameObject)Instantiate(corridorsLinkDown[linkIndex]);
				link.name = times + "_" + link.name;
				
				connectionOld = corridor.transform.Find("_connectionUp");
				connectionNew = link.transform.Find("_connectionDown");
			break;
			
			case CONNECT_POINT.DOWN:
				connectionType = CONNECT_POINT.UP;

				link = (GameObject)Instantiate(corridorsLinkUp[linkIndex]);
				link.name = times + "_" + link.name;
				
				connectionOld = corridor.transform.Find("_connectionDown");
				connectionNew = link.transform.Find("_connectionUp");
			break;
			
		}
		
		link.transform.position = connectionOld.position - connectionNew.localPosition;
		
		ConnectCorridor(link, connectionType, times-1);
		
	}

}
