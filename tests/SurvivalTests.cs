/*
 * Tests for survival mode: each run starts with StartSurvival, which picks the mode, makes the
 * free draw and starts play. KillWave clears the current wave through GameTest's KillOne. The
 * checks follow Profile's gold and gems, the SurvivalManager's wave, revive and record fields, the
 * saved record prefs and the end screens. One test calls the private SaveHighscore by reflection
 * to pin down when each record is overwritten.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J21: survival waves, their prizes and records, death, revive and retry.</summary>
public class SurvivalTests : GameTest
{
	/// <summary>
	/// Looked up again on each access, so it returns the manager of the scene that is currently
	/// built.
	/// </summary>
	SurvivalManager Survival { get { return Get<SurvivalManager>("Survival"); } }

	/// <summary>A saved player chooses survival, draws the free gear and plays.</summary>
	void StartSurvival()
	{
		Play("survival");
		// DrawButton is pressed between the two ButtonPlay clicks. The tournament tests show
		// ButtonPlay stays hidden until a draw is made.
		Run("tick 3", "click TournamentStore/ButtonPlay", "tick 2", "click DrawButton", "wait 1", "click TournamentStore/ButtonPlay", "tick 2");
	}

	/// <summary>Kills every enemy the wave sends, with the equipped weapon.</summary>
	void KillWave()
	{
		// The loop is capped at 40 rounds, so a wave that never reaches POSTWAVE ends the loop
		// instead of hanging. When KillOne finds nothing to kill, half a second passes before the
		// next try.
		for (int i = 0; i < 40 && Survival.state != SurvivalManager.SURVIVAL_STATE.POSTWAVE; i++)
		{
			if (!KillOne()) Run("wait 0.5");
		}
	}

	[Fact]
	public void WavesSpawnPayPrizesAndGoOn()
	{
		StartSurvival();
		Assert.Equal("Survival rewards", Text("RewardsTab/Title"));
		// The rewards tab lists 5 as the prize for wave 8.
		Assert.Equal("5", Text("Wave8Prize"));
		Assert.False(EngineHost.Find("TournamentStore").activeSelf);
		Run("wait 1.5");
		Assert.Equal("Wave 1", Text("OverlayLabel"));
		Run("wait 4");
		Assert.Equal(SurvivalManager.SURVIVAL_STATE.ENEMIES, Survival.state);
		Assert.True(GameObject.Find("enemy01(Clone)") != null || GameObject.Find("archer01(Clone)") != null);
		int gold = Profile.gold;
		KillWave();
		// Wave 1 sends 3 enemies and pays 25 gold. The best-wave pref already reads 2, the next
		// wave to play.
		Assert.Equal(3, Survival.totalEnemiesKilled);
		Assert.Equal(gold + 25, Profile.gold);
		Assert.Equal(2, PlayerPrefs.GetInt(Constants.SURVIVAL_BESTWAVE_KEY));
		// It takes 220 ticks for the post-wave screen to appear. It shows the same 25 gold.
		Run("tick 220");
		Assert.True(EngineHost.Find("PostWaveScreen").activeSelf);
		Assert.Equal("+ 25", Text("PostWaveScreen/Gold"));
		Run("click ButtonContinue", "wait 3.5");
		Assert.Equal(2, Survival.currentWaveIndex);
		Assert.Equal("Wave 2", Text("OverlayLabel"));
		Run("wait 5");
		Die();
		// Dying in wave 2 saves the time of the last completed wave as the best time.
		Assert.Equal(Survival.lastCompletedWaveTime, PlayerPrefs.GetInt(Constants.SURVIVAL_BESTTIME_KEY));
	}

	[Fact]
	public void DeathShowsRecordsReviveIsChargedAndLimitedRetryRestarts()
	{
		StartSurvival();
		Run("wait 6");
		PlayerController player = Globals.thePlayerController;
		// Two revives take 12 gems down to 2 and leave one revive. With only 2 gems, the third
		// press does nothing and the end screen stays up showing "x 1".
		Profile.SetGem(12);
		for (int revive = 0; revive < 2; revive++)
		{
			Die();
			Assert.True(EngineHost.Find("EndSurvivalScreen").activeSelf);
			Assert.Equal("You reached wave 1", Text("EndSurvivalScreen/Title"));
			Run("click EndSurvivalScreen/ButtonRevive");
			Assert.Equal(SurvivalManager.SURVIVAL_STATE.ENEMIES, Survival.state);
			Assert.Equal(1f, Time.timeScale);
			Run("wait 3");
		}
		Assert.Equal(2, Profile.gem);
		Assert.Equal(1, Survival.remainingRevives);
		Die();
		Run("click EndSurvivalScreen/ButtonRevive");
		Assert.Equal(2, Profile.gem);
		Assert.True(EngineHost.Find("EndSurvivalScreen").activeSelf);
		Assert.Equal("x 1", Text("EndSurvivalScreen/ButtonRevive/Remaining"));

		// With no revives left, pressing revive lets the player die. Retry then resets the wave
		// index and the revives and shows the rewards tab again.
		Survival.remainingRevives = 0;
		Run("click EndSurvivalScreen/ButtonRevive");
		Assert.Equal(STATE.DYING, player.state);
		Run("click ButtonRetry");
		Assert.Equal(Constants.SURVIVAL_STARTING_WAVE, Survival.currentWaveIndex);
		Assert.Equal(Constants.SURVIVAL_MAX_REVIVES, Survival.remainingRevives);
		Assert.True(EngineHost.Find("RewardsTab").activeInHierarchy);
		Assert.NotEqual(STATE.DYING, player.state);
	}

	[Fact]
	public void RecordsAreSavedOnlyWhenBeaten()
	{
		StartSurvival();
		// The assertions read the arguments as wave reached, score and time, and check them
		// against a best wave of 5, a best time of 300 and a highscore of 40.
		MethodInfo save = typeof(SurvivalManager).GetMethod("SaveHighscore", BindingFlags.Instance | BindingFlags.NonPublic);
		SurvivalManager s = Survival;
		s.currentBestWave = 5;
		s.currentBestTime = 300;
		s.currentHighscore = 40;
		PlayerPrefs.SetInt(Constants.SURVIVAL_BESTWAVE_KEY, 5);
		// Wave 4 is below the best, so nothing is saved, not even the higher score of 90.
		save.Invoke(s, new object[] { 4, 90, 100f });
		Assert.Equal(5, PlayerPrefs.GetInt(Constants.SURVIVAL_BESTWAVE_KEY));
		Assert.False(PlayerPrefs.HasKey(Constants.SURVIVAL_HIGHSCORE_KEY));
		// At the same wave, a time of 400 does not beat 300 and is not saved.
		save.Invoke(s, new object[] { 5, 30, 400f });
		Assert.False(PlayerPrefs.HasKey(Constants.SURVIVAL_BESTTIME_KEY));
		// At the same wave, a time of 200 and a score of 50 are both saved. brokenRecords marks
		// these two and not the wave.
		save.Invoke(s, new object[] { 5, 50, 200f });
		Assert.Equal(200, PlayerPrefs.GetInt(Constants.SURVIVAL_BESTTIME_KEY));
		Assert.Equal(50, PlayerPrefs.GetInt(Constants.SURVIVAL_HIGHSCORE_KEY));
		Assert.Equal(new bool[] { false, true, true }, s.brokenRecords);
		// A higher wave saves both the wave and the time, even though the time of 500 is longer.
		save.Invoke(s, new object[] { 6, 10, 500f });
		Assert.Equal(6, PlayerPrefs.GetInt(Constants.SURVIVAL_BESTWAVE_KEY));
		Assert.Equal(500, PlayerPrefs.GetInt(Constants.SURVIVAL_BESTTIME_KEY));
	}

	[Fact]
	public void ClearingTheLastWaveEndsTheRunWithItsTime()
	{
		StartSurvival();
		SurvivalManager s = Survival;
		// Jumping to the last wave and calling Init restarts the run there. With totalTime set to
		// 125, the final time reads 02:xx in green.
		s.currentWaveIndex = s.waves.Count - 1;
		s.Init();
		s.totalTime = 125f;
		Run("wait 5");
		KillWave();
		// Up to 300 rounds strike the boss while it exists and tick otherwise, until the end
		// screen shows. The final index of 24 means 25 waves.
		for (int i = 0; i < 300 && !EngineHost.Find("EndSurvivalScreen").activeSelf; i++)
		{
			GameObject boss = GameObject.Find("boss01(Clone)");
			if (boss != null) Strike("boss01(Clone)");
			else Run("tick 5");
		}
		Assert.Equal("You completed every wave!", Text("EndSurvivalScreen/Title"));
		Assert.Matches("^\\[00bb00\\]02:[0-5][0-9]$", Text("EndSurvivalScreen/Time"));
		Assert.Equal(25, s.currentWaveIndex + 1);
	}
}
