/*
 * Keeps a count of every world text asset on the Dungeon object, without subtracting one as
 * WorldGrid does.
 */
using UnityEngine;

public class WorldScreen : MonoBehaviour {

	public int worldCount;

	public int[] worlds;

	public int[] newDungeonStars;
	public int[] currentDungeonStars;
	public int[] updatedDungeonStars;

	public GameObject dungeon;

	void Start()
	{
		dungeon = GameObject.Find("Dungeon");
		worldCount = dungeon.GetComponent<DungeonManager>().worldsTextAsset.Length;
	}
}
