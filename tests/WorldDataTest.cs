/*
 * Loads the world data into a cleared static list and checks the parsed values, then shows that
 * saving a lower star count leaves the stored stars and stat points unchanged.
 */
using UnityEngine;
using Xunit;

/// <summary>J8: the world files read through DungeonManager on the Dungeon object.</summary>
public class WorldDataTest : GameTest
{
	[Fact]
	public void WorldsLoadAndStarsSaveOnlyImprovements()
	{
		EngineHost.Build(DungeonScene.Build);
		DungeonManager dungeon = Get<DungeonManager>("Dungeon");
		// The world list is static, so it is cleared first so that the count covers only this
		// load.
		DungeonManager.worlds.Clear();
		dungeon.LoadWorldsXML();
		Assert.Equal(6, DungeonManager.worlds.Count);
		Assert.Equal("Goblin Mines", dungeon.GetWorldName(1));
		Assert.Equal(12, dungeon.GetStarsNeeded(1));
		Assert.Equal(90, dungeon.GetCompletionTime(0, 0));
		Assert.Equal(25, dungeon.findWorld("survival").dungeons.Count);

		dungeon.setIndexOfWorld(0);
		dungeon.setIndexOfDungeon(2);
		dungeon.SaveLevelStars(2);
		Assert.Equal(2, dungeon.GetLevelSave(2, 0));
		Assert.Equal(2, Profile.statPoints);
		dungeon.SaveLevelStars(1);
		Assert.Equal(2, dungeon.GetLevelSave(2, 0));
		Assert.Equal(2, Profile.statPoints);
		// Raising the level from 2 to 3 stars adds one stat point, making 3.
		dungeon.SaveLevelStars(3);
		Assert.Equal(3, dungeon.GetLevelSave(2, "w0"));
		Assert.Equal(3, Profile.statPoints);
	}
}
