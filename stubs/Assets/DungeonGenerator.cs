// Stand-in for the third-party dungeon generator package: the generator's size setting, the
// "Dinky" implementor's room prefabs, and the runtime generator that lays rooms out in a row.
using System.Collections.Generic;
using UnityEngine;

public class coDungeonGenerator : MonoBehaviour
{
	public enum enDungeonSize { Tiny, Small, Medium, Large, Huge }

	public enDungeonSize size;
}

public class coDungeonImplementorDinky : MonoBehaviour
{
	public GameObject Exit;
	// An object already in the scene, moved and activated by the generator.
	public GameObject BossRoom;
	public GameObject[] Rooms = new GameObject[0];
	public float RoomSpacing = 30f;
}

public class csRuntimeGenerator : MonoBehaviour
{
	List<GameObject> m_Instances = new List<GameObject>();

	/// <summary>Generates the level from the settings on this object.</summary>
	public void Initialize()
	{
		Debug.Log("Dungeon generator initialized");
		GenerateRuntimeDungeon();
	}

	/// <summary>
	/// Replaces the last generation: size + 2 rooms (Tiny 2 .. Huge 6) along +z from the origin, the
	/// exit after them and the boss room one spacing further.
	/// </summary>
	public void GenerateRuntimeDungeon()
	{
		coDungeonGenerator generator = GetComponent<coDungeonGenerator>();
		coDungeonImplementorDinky impl = GetComponent<coDungeonImplementorDinky>();
		foreach (GameObject go in m_Instances) Object.Destroy(go);
		m_Instances.Clear();

		int count = (int)generator.size + 2;
		int made = 0;
		for (int i = 0; i < count && impl.Rooms.Length > 0; i++)
		{
			GameObject prefab = impl.Rooms[i % impl.Rooms.Length];
			if (prefab == null) continue;
			Place(prefab, i * impl.RoomSpacing);
			made++;
		}
		if (impl.Exit != null) Place(impl.Exit, count * impl.RoomSpacing);
		if (impl.BossRoom != null)
		{
			impl.BossRoom.transform.position = new Vector3(0f, 0f, (count + 1) * impl.RoomSpacing);
			impl.BossRoom.SetActive(true);
		}
		Debug.Log("Dungeon generated: " + made + " rooms, exit " + (impl.Exit != null ? impl.Exit.name : "none")
			+ ", boss room " + (impl.BossRoom != null ? impl.BossRoom.name : "none"));
	}

	void Place(GameObject prefab, float z)
	{
		m_Instances.Add((GameObject)Object.Instantiate(prefab, new Vector3(0f, 0f, z), prefab.transform.rotation));
	}
}
