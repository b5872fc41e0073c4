using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from a clean engine with the example's scenes and prefabs registered, and
/// drives the game through the example's typed commands.
/// </summary>
public abstract class GameTest
{
	protected readonly Driver game = new Driver();
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.dataRoot = Scenes.DataRoot();
		EngineHost.prefsFile = null;
		EngineHost.log = (type, text) => log.WriteLine(text);
		game.output = log;
		Scenes.Register();
		Globals.gameMode = GAME_MODE.DUNGEON;
		Constants.gameMode = Constants.GAME_MODE.Story;
		Profile.currentWeapon = Profile.currentArmor = 0;
		Profile.levelHasStarted = false;
		foreach (Type sdk in new Type[] { typeof(Prime31.GPGManager), typeof(UpsightManager), typeof(GoogleIABManager), typeof(IAPSamsungManager), typeof(Nextpeer) })
			foreach (FieldInfo f in sdk.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines) game.Run(line);
	}

	/// <summary>Boots to the main menu, as the example does.</summary>
	protected void Boot()
	{
		EngineHost.LoadLevelNow("boot");
		Run("tick 3");
	}

	/// <summary>Boots a saved player (first game played, tutorial done) and makes the menu's mode choice.</summary>
	protected void Play(string mode)
	{
		Boot();
		PlayerPrefs.SetInt(Constants.TUTORIAL_KEY, 20);
		PlayerPrefs.SetInt(Constants.FIRST_GAME_KEY, 1);
		Run("play " + mode);
	}

	/// <summary>From the world select: a click selects the level, a second loads it; then its item store.</summary>
	protected void OpenLevel(int level)
	{
		string button = "click 0" + level + ".levelButton_0" + level + "/Button";
		Run(button, "tick 1");
		if (EngineHost.Find("WorldSelect").activeSelf) Run(button);
		Run("tick 20");
	}

	/// <summary>A saved player in the first level's item store.</summary>
	protected void OpenStore()
	{
		Play("dungeon");
		Run("tick 3");
		OpenLevel(1);
	}

	/// <summary>The store's Next twice: the skill store, then play.</summary>
	protected void StartPlay() { Run("click Store/ButtonNext", "tick 2", "click Store/ButtonNext", "tick 2"); }

	/// <summary>Presses a key until the player takes the state (a frame that refreshes the bars reads no input).</summary>
	protected void Press(string key, STATE state)
	{
		for (int i = 0; i < 5 && Globals.thePlayerController.state != state; i++) Run("key " + key);
	}

	/// <summary>One sword swing that lands on the target.</summary>
	protected void Strike(string target)
	{
		Press("A", STATE.ATTACK);
		Run("tick 1", "enter " + Globals.thePlayerController.activeWeapon.name + " " + target, "wait 0.6");
	}

	/// <summary>Damage past any life, then the frames the death takes.</summary>
	protected void Die()
	{
		Globals.thePlayerController.ApplyDamage(new DamageInfo(200, DamageInfo.ATTACK_TYPE.HIT));
		Run("tick 60");
	}

	/// <summary>Two strikes on a melee enemy or an archer, if one is out; false when none is.</summary>
	protected bool KillOne()
	{
		GameObject enemy = GameObject.Find("enemy01(Clone)") ?? GameObject.Find("archer01(Clone)");
		if (enemy == null) return false;
		Strike(enemy.name);
		Strike(enemy.name);
		Run("wait 1");
		return true;
	}

	protected T Get<T>(string path) where T : Component { return EngineHost.Find(path).GetComponent<T>(); }

	protected string Text(string path) { return Get<UILabel>(path).text; }
}
