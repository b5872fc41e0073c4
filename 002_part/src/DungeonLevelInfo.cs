using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The enemy prefabs of the level being played, one array per enemy type, filled by
/// DungeonManager.SetEnemiesPrefabs2 and pooled by Globals.PreloadEnemies.
/// </summary>
public class DungeonLevelInfo
{
	public static List<GameObject[]> enemiesPrefabs = new List<GameObject[]>();
}
