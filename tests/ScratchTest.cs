using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchTest : GameTest
{
	readonly ITestOutputHelper output;
	public ScratchTest(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Scratch()
	{
		Boot();
		PlayerPrefs.SetInt(Constants.TUTORIAL_KEY, 20);
		Run("play dungeon", "tick 3", "click 01.levelButton_01/Button", "tick 2", "click Store/ButtonNext", "tick 2", "click Store/ButtonNext", "tick 2", "enter SpawnRoom warrior_opt", "wait 3");
		output.WriteLine("active " + Globals.enemiesActive + " total " + Globals.levelTotalEnemies + " timescale " + Time.timeScale);
		foreach (GameObject e in Globals.enemies) if (e != null) output.WriteLine(e.name + " " + e.activeSelf + " " + e.GetComponent<enemy01>().state + " " + e.transform.position);
		output.WriteLine(log.ToString());
	}
}
