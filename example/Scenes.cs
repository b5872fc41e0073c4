using System.IO;
using UnityEngine;

/// <summary>
/// The build's scenes, in their build order (boot is index 0), and the prefabs the scripts load
/// from Resources.
/// </summary>
public static class Scenes
{
	/// <summary>The folder that holds Resources/, found upward from the program's folder.</summary>
	public static string DataRoot()
	{
		for (DirectoryInfo dir = new DirectoryInfo(System.AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "Resources", "Worlds"))) return dir.FullName;
		return Directory.GetCurrentDirectory();
	}

	public static void Register()
	{
		EngineHost.RegisterScene("boot", BootScene.Build);
		EngineHost.RegisterScene("menu_new", MenuScene.Build);
		EngineHost.RegisterScene("dungeon 1", DungeonScene.Build);
		Prefabs.Register();
	}
}
