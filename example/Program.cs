using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would: registers the scenes and prefabs, loads scene 0 (boot) and
/// runs frames, reading typed commands from standard input. Prefs are kept in example.prefs in the
/// working folder, so a second run remembers the first.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		EngineHost.dataRoot = Scenes.DataRoot();
		EngineHost.prefsFile = Path.Combine(Directory.GetCurrentDirectory(), "example.prefs");
		Scenes.Register();
		Application.LoadLevel(0);
		EngineHost.RunFrame();
		Driver driver = new Driver();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!driver.Run(line)) break;
		}
		PlayerPrefs.Save();
		return EngineHost.errors.Count == 0 ? 0 : 1;
	}
}
