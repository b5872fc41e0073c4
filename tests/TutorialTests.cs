/*
 * Tests for the tutorial: the steps shown as a fresh save plays, and the rules in
 * TutorialController for which step may show. Progress is saved under TUTORIAL_KEY. The assertions
 * map that saved value to a count of completed steps, which decides the one step allowed next.
 * Shown reports the visible step number, so each assertion reads what the player sees. Some tests
 * build the dungeon scene directly and set progress or completed steps first, to test single
 * steps.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J20: the tutorial's steps as play reaches them, and the rules for which step shows.</summary>
public class TutorialTests : GameTest
{
	TutorialController Tutorial { get { return Get<TutorialController>("Tutorial"); } }

	/// <summary>
	/// Returns 0 when no step is set or the panel is hidden, so a hidden step never counts as
	/// shown.
	/// </summary>
	int Shown { get { return Tutorial.currentStep != null && EngineHost.Find("TutorialPanel").activeSelf ? Tutorial.currentStep.stepNumber : 0; } }

	[Fact]
	public void FreshSaveWalksThroughTheStepsAsPlayReachesThem()
	{
		Boot();
		// On a fresh save the dungeon hides the store and its button. Step 1 shows with time
		// paused, and its first click saves progress 1.
		Run("tick 20", "click PopUp/ButtonOk", "play dungeon", "tick 3");
		Assert.False(EngineHost.Find("Store").activeSelf);
		Assert.False(EngineHost.Find("StoreButton").activeSelf);
		Assert.Equal(1, Shown);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Use the arrows to move your warrior.", Text("TutorialPanel/TextBox/Label"));
		Run("click TutorialPanel/TextBox");
		Assert.Equal(2, Shown);
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.TUTORIAL_KEY));
		Run("click TutorialPanel/TextBox");
		Assert.Equal(0, Shown);
		Assert.Equal(1f, Time.timeScale);
		// The steps follow play: entering the spawn room shows step 3, and the teleport shows step
		// 4 with life set to 40.
		Run("enter SpawnRoom warrior_opt", "wait 4");
		Assert.Equal(3, Shown);
		Run("click TutorialPanel/TextBox", "enter Teleport warrior_opt", "tick 30");
		Assert.Equal(4, Shown);
		Assert.Equal(40, Globals.thePlayerController.life.CurrentValue);
		Run("click TutorialPanel/Button", "tick 2");
		Assert.Equal(5, Shown);
		Assert.True(EngineHost.Find("01PanelItems").activeInHierarchy);
		// The store steps lead through buying one potion. The last step ends with life at 70 and
		// saved progress at 8.
		Run("click TutorialPanel/TextBox", "click TutorialPanel/Button", "click TutorialPanel/Button");
		Assert.Equal(1, Get<StoreItem>("000Consumable01/card_item_potion/Button_buy").consumableCurrentQt);
		Run("click TutorialPanel/Button");
		Assert.Equal(0, Shown);
		Assert.Equal(70, Globals.thePlayerController.life.CurrentValue);
		Assert.Equal(8, PlayerPrefs.GetInt(Constants.TUTORIAL_KEY));

		// Opening the store again shows no step. Finishing the level shows step 9 and then step 10
		// in dungeon index 1.
		Run("click Store/ButtonNext", "click StoreButton", "tick 2");
		Assert.Equal(0, Shown);
		Run("click Store/ButtonNext", "enter _portal warrior_opt", "wait 5", "click EndLevel/ButtonNext", "tick 40");
		Assert.Equal(9, Shown);
		Run("click TutorialPanel/Button", "tick 2");
		Assert.Equal(10, Shown);
		Assert.Equal(1, DungeonManager.indexOfDungeon);
	}

	[Fact]
	public void OnlyTheNextStepShows()
	{
		EngineHost.Build(DungeonScene.Build);
		// On a fresh save step 5 is refused, while step 1, the next one due, shows.
		Tutorial.ShowTutorial(5);
		Assert.Equal(0, Shown);
		Tutorial.ShowTutorial(1);
		Assert.Equal(1, Shown);
	}

	[Fact]
	public void StepFourAtProgressTwoLetsStepThreeFinishAtEight()
	{
		// At saved progress 2, step 4 may show and brings back the store button. Step 3 shows
		// after it, and finishing step 3 saves 8.
		PlayerPrefs.SetInt(Constants.TUTORIAL_KEY, 2);
		EngineHost.Build(DungeonScene.Build);
		Tutorial.ShowTutorial(4);
		Assert.Equal(4, Shown);
		Assert.True(EngineHost.Find("StoreButton").activeSelf);
		Tutorial.ShowTutorial(3);
		Assert.Equal(3, Shown);
		Run("click TutorialPanel/TextBox");
		Assert.Equal(8, PlayerPrefs.GetInt(Constants.TUTORIAL_KEY));
	}

	[Fact]
	public void SavedProgressMapsToCompletedSteps()
	{
		EngineHost.Build(DungeonScene.Build);
		MethodInfo completed = typeof(TutorialController).GetMethod("GetCompletedSteps", BindingFlags.Instance | BindingFlags.NonPublic);
		// Pairs of saved progress and completed steps: 1 gives 0, 3 and 5 give 3, 7 and 10 give 8,
		// and 14 gives 16.
		int[,] cases = { { 1, 0 }, { 3, 3 }, { 5, 3 }, { 7, 8 }, { 10, 8 }, { 14, 16 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			PlayerPrefs.SetInt(Constants.TUTORIAL_KEY, cases[i, 0]);
			Assert.Equal(cases[i, 1], completed.Invoke(Tutorial, null));
		}
	}

	[Fact]
	public void StepThirteenGrantsGoldAndGemsAndFourteenStones()
	{
		EngineHost.Build(DungeonScene.Build);
		Profile.SetGold(0);
		Profile.SetGem(0);
		// Twelve completed steps make 13 the next step. Showing it grants the gold and gem
		// amounts, and step 14 then gives 3 red stones and saves progress 14.
		Tutorial.completedSteps = 12;
		Tutorial.ShowTutorial(13);
		Assert.Equal(Constants.TUTORIAL_GOLD_AMOUNT, Profile.gold);
		Assert.Equal(Constants.TUTORIAL_GEM_AMOUNT, Profile.gem);
		Run("click TutorialPanel/TextBox");
		Assert.Equal(14, Shown);
		Run("click TutorialPanel/TextBox");
		Assert.Equal(3, Profile.material[(int)ItemForgeCost.UPGRADE_MATERIAL.Red]);
		Assert.Equal(14, PlayerPrefs.GetInt(Constants.TUTORIAL_KEY));
	}
}
