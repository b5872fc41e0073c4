/*
 * Scrolls a draggable store panel to fixed category positions by springing it to precomputed x
 * offsets. Awake turns the local x of seven named items into panel targets, and hides the iapCards
 * when Constants.OI_VERSION is set. Each SnapTo method springs the panel to one of these targets.
 * SnapToSequence instead steps a saved counter through snapSequentialItemsPositions, moving one
 * slot per call, and unpauses time briefly so that a delayed spring can start.
 */
using UnityEngine;

public class StoreScroll : MonoBehaviour 
{
	public enum SEQUENCES { fromStore = 5, fromGame = 1 }
	private UIDraggablePanel panel;
	public GameObject lastItem;
	Vector3 position = new Vector3 (-8165.266f, 0f, -47.86f);
	float hardness = 5f;
	float [] snapPositions = new float[7];
	public Transform[] snapSequentialItemsPositions = new Transform[6];

	public GameObject[] iapCards;

	void Awake () 
	{
		panel = gameObject.GetComponent<UIDraggablePanel>();
		// Each target is the item's local x minus 5, negated, so an item at local x 400 gives a
		// panel x of -395.
		snapPositions[0] = (GameObject.Find("04Gold01").transform.localPosition.x - 5f) * -1;
		snapPositions[1] = (GameObject.Find("05Gems01").transform.localPosition.x - 5f) * -1;
		snapPositions[2] = (GameObject.Find("000Consumable01").transform.localPosition.x - 5f) * -1;
		snapPositions[3] = (GameObject.Find("000Material01").transform.localPosition.x - 5f) * -1;
		snapPositions[4] = (GameObject.Find("02Accessory01").transform.localPosition.x - 5f) * -1;
		snapPositions[5] = (GameObject.Find("00Weapon00").transform.localPosition.x - 5f) * -1;
		snapPositions[6] = (GameObject.Find("01Armor01").transform.localPosition.x - 5f) * -1;

		if (Constants.OI_VERSION)
		{
			for (int i = 0; i < iapCards.Length; ++i)
			{
				iapCards[i].SetActive(false);
			}
		}
	}
	
	public void SnapToGold ()
	{
		position = new Vector3(snapPositions[0], -240f, -47.86f);
		SpringPanel.Begin(panel.gameObject, position, hardness);
	}

	public void SnapToGem ()
	{	
		position = new Vector3(snapPositions[1], -240f, -47.86f);
		SpringPanel.Begin(panel.gameObject, position, hardness);
	}
	
	public void SnapToPotions ()
	{
		position = new Vector3(snapPositions[2], -240f, -47.86f);
		SpringPanel.Begin(panel.gameObject, position, hardness);
	}
	
	public void SnapToElements ()
	{
		position = new Vector3(snapPositions[3], -240f, -47.86f);
		SpringPanel.Begin(panel.gameObject, position, hardness);
	}
	
	public void SnapToPermanentItems ()
	{
		position = new Vector3(snapPositions[4], -240f, -47.86f);
		SpringPanel.Begin(panel.gameObject, position, hardness);
	}

	public void SnapToWeapons ()
	{	
		position = new Vector3(snapPositions[5], -240f, -47.86f);
		SpringPanel.Begin(panel.gameObject, position, hardness);
	}
	
	public void SnapToArmor ()
	{
		position = new Vector3(snapPositions[6], -240f, -47.86f);
		SpringPanel.Begin(panel.gameObject, position, hardness);
	}

	public void SnapToSequence (bool fromGame) 
	{
		SEQUENCES sequence = (fromGame) ? SEQUENCES.fromGame : SEQUENCES.fromStore;
		// Enum names are used in the key, such as "fromStoreSequence", so the store and the game
		// keep separate counters.
		int currSequence = PlayerPrefs.GetInt(sequence + "Sequence", 0);
		// The counter wraps after the enum's value: fromStore cycles 0 to 5, which is six slots,
		// and fromGame cycles 0 to 1. For example, 5 read from the store is saved as 0.
		int nextSequence = (currSequence + 1 > (int)sequence) ? 0 : (currSequence + 1);
		PlayerPrefs.SetInt(sequence + "Sequence", nextSequence);
		// The value read before the increment is used, so the first call lands on slot 0.
		position = new Vector3 (-(snapSequentialItemsPositions[currSequence].localPosition.x - 5f), -240f, -47.86f);
		StartCoroutine(SnapWithDelay(position, (sequence == SEQUENCES.fromStore) ? .25f : 0f));
	}
	
	public System.Collections.IEnumerator SnapWithDelay (Vector3 position, float delay) 
	{
		// WaitForSeconds runs on scaled time, so time is unpaused for the wait and left paused
		// afterwards, whatever its earlier scale was.
		Time.timeScale = 1f;
		yield return new WaitForSeconds(delay);
		SpringPanel.Begin(gameObject, position, hardness);
		Time.timeScale = 0f;
	}
}
