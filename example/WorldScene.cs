/*
 * Builds the world-select screen under the dungeon UI: a draggable panel whose grid carries
 * WorldGrid and the world-card asset, a row of level buttons, and the play and back buttons. Each
 * level button keeps a reference to that world grid object, and the play button is also built with
 * it and "LoadLevelButton".
 */
using UnityEngine;

/// <summary>
/// The world select: the world card grid with WorldGrid, the shared level grid of eight
/// LevelButton2 buttons, and the play and back buttons.
/// </summary>
public static class WorldScene
{
	public static void Build(Globals globals)
	{
		GameObject select = B.Go("WorldSelect", DungeonScene.ui);
		globals.worldSelect = select;
		GameObject panel = B.Go("01PanelWorlds", select);
		panel.AddComponent<UIDraggablePanel>();
		GameObject gridGo = B.Go("UIGrid", panel);
		gridGo.AddComponent<UIGrid>().cellWidth = 300;
		WorldGrid worlds = gridGo.AddComponent<WorldGrid>();
		worlds.card = Prefabs.Asset(Prefabs.WorldCard);
		worlds.grid = gridGo;
		worlds.selectedWorldName = B.Label("SelectedWorldName", select);
		worlds.selectedWorld3StarsReq = B.Label("ThreeStarsReq", select);

		UIGrid levels = B.Add<UIGrid>("LevelGrid", select);
		levels.cellWidth = 100;
		// levelIndex is 1-based and runs through MAX_LEVELS inclusive.
		for (int i = 1; i <= Constants.MAX_LEVELS; i++)
		{
			// For i = 3 the slot is named "03.levelButton_03"; UIGrid orders its children by name.
			GameObject slot = B.Go("0" + i + ".levelButton_0" + i, levels.gameObject);
			GameObject button = B.Button("Button", slot, null, "Click");
			LevelButton2 level = button.AddComponent<LevelButton2>();
			level.levelIndex = i;
			level.worldGrid = gridGo;
			level.label = B.Label("Label", button, "0" + i).gameObject;
			level.starsGrid = StarRow("Stars", button);
			level.starsGridBlack = StarRow("StarsBlack", button);
			level.icon_lock = B.Sprite("Lock", button, "icon_lock").gameObject;
			level.border = B.Sprite("Border", button).gameObject;
			level.background = B.Sprite("Background", button).gameObject;
			level.background.AddComponent<TweenColor>().style = UITweener.Style.PingPong;
		}
		// Lays out all active slots at once, 100 apart: slot 03 lands at x = 200.
		levels.Reposition();
		B.Button("ButtonPlay", select, gridGo, "LoadLevelButton");
		B.Tagged(B.Button("ButtonBack", select, globals.gameObject, "LoadMainMenu"), "BackButton");
	}

	static GameObject StarRow(string name, GameObject parent)
	{
		GameObject row = B.Go(name, parent);
		// Builds three stars named 01Star to 03Star, once for the filled row and once for the
		// black row.
		for (int i = 1; i <= 3; i++) B.Sprite("0" + i + "Star", row, "star");
		return row;
	}
}
