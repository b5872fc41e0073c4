/*
 * Each test starts a fresh game through the GameTest helpers and then checks saved prefs, the
 * Profile wallet, the loaded scene or the request logs of the services. Boot brings the game up
 * and Run plays scripted ticks, clicks, key presses, scene loads and mode choices. Text and Get
 * read the built UI. The tests cover the boot and its services, the daily bonus and notifications
 * on the menu, the about panel, the Escape key, Play Services buttons and quest events, and the
 * start of each mode.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>J1 to J7: the boot, the main menu and its services, the back key and the mode choice.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void BootLoadsWalletInitialisesServicesAndReachesMenu()
	{
		// The language is switched before Boot so that boot can copy it into the "Language" pref.
		// The finally block puts English back even if Boot throws, so later tests see the default.
		EngineHost.systemLanguage = SystemLanguage.Portuguese;
		// Only gems are seeded in prefs. Gem is expected to load as 7, while gold, left unset,
		// comes back as the starting amount.
		PlayerPrefs.SetInt("gem", 7);
		// A draw lock that is set before boot is expected to be cleared to 0 by boot.
		PlayerPrefs.SetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY, 1);
		// The analytics count is taken before boot, so the check below only needs the count to
		// grow and not to hit an exact number.
		int analytics = EasyAnalytics.Requests.Count;
		try { Boot(); }
		finally { EngineHost.systemLanguage = SystemLanguage.English; }
		Assert.Equal("menu_new", Application.loadedLevelName);
		Assert.Equal("Portuguese", PlayerPrefs.GetString("Language"));
		Assert.Equal(Constants.START_GOLD_AMOUNT, Profile.gold);
		Assert.Equal(7, Profile.gem);
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY));
		Assert.True(EasyAnalytics.Requests.Count > analytics);
		Assert.Contains("Init with settings", Nextpeer.Requests);
		Assert.NotNull(IAP.instance);
	}

	[Fact]
	public void MenuSchedulesNotificationsAndPaysDailyBonusOncePerDay()
	{
		Boot();
		// Twenty ticks let the menu schedule its three notifications and pay the daily bonus of
		// 100 gold, shown as "+100" on the pop-up.
		Run("tick 20");
		CollectionAssert(new int[] { 72000, 144000, 216000 }, PushNotificationsAndroid.instance);
		Assert.Equal(Constants.START_GOLD_AMOUNT + 100, Profile.gold);
		Assert.Equal("+100", Text("PopUp/RewardGold"));
		// Reloading the menu on the same day must not pay again: gold stays at the start amount
		// plus 100 and the pop-up stays hidden.
		Run("click PopUp/ButtonOk", "load menu_new", "tick 20");
		Assert.Equal(Constants.START_GOLD_AMOUNT + 100, Profile.gold);
		Assert.False(EngineHost.Find("PopUp").activeSelf);

		// With notifications switched off in prefs, a fresh menu load schedules none.
		PlayerPrefs.SetInt("NOTIFICATIONS_ON", 0);
		Run("load menu_new", "tick 5");
		Assert.Empty(PushNotificationsAndroid.instance.scheduled);
	}

	/// <summary>
	/// Collects each scheduled notification's seconds in schedule order and compares them with the
	/// expected array, so both the count and the order must match.
	/// </summary>
	static void CollectionAssert(int[] delays, PushNotificationsAndroid push)
	{
		List<int> seen = new List<int>();
		foreach (PushNotificationsAndroid.Notification n in push.scheduled) seen.Add(n.seconds);
		Assert.Equal(delays, seen.ToArray());
	}

	[Fact]
	public void AboutOpensFormattedOnceAndTheBackKeyClosesIt()
	{
		Boot();
		Run("click ButtonAbout");
		Assert.Equal("version 1.6.1 (MP)", Text("AboutText"));
		// The label is overwritten after the first open. The reopen below still reads "changed",
		// which shows the text is formatted only on the first open.
		Get<UILabel>("AboutText").text = "changed";
		// Escape closes the about panel in the same way as its back button does below.
		Run("key Escape");
		Assert.False(EngineHost.Find("Panel_about").activeSelf);
		Run("click ButtonAbout");
		Assert.Equal("changed", Text("AboutText"));
		Run("click ButtonAboutBack");
		Assert.False(EngineHost.Find("Panel_about").activeSelf);
	}

	[Fact]
	public void BackKeyClicksTheBackButtonOfWhatIsOpen()
	{
		Boot();
		// The ticks and the OK click dismiss the daily bonus pop-up, so the pop-up shown next is
		// the test's own.
		Run("tick 20", "click PopUp/ButtonOk");
		ButtonAction action = new ButtonAction();
		// The action calls ShareManager's ListFiles, which logs "ListFiles - start". That gives a
		// visible trace of whether the pop-up ran the action.
		action.Init(GameObject.Find("ShareManager"), "ListFiles", null);
		PopUpManager.GetInstance().Show("Title", "Question", PopUpManager.PopUpButtons.OkCancel, action);
		// Escape works as Cancel here: the pop-up closes and the action does not run. A later OK
		// click does run it.
		Run("key Escape");
		Assert.False(PopUpManager.GetInstance().inScreen);
		Assert.DoesNotContain("ListFiles - start", log.ToString());
		PopUpManager.GetInstance().Show("Title", "Question", PopUpManager.PopUpButtons.OkCancel, action);
		Run("click PopUp/ButtonOk");
		Assert.Contains("ListFiles - start", log.ToString());

		OpenStore();
		StartPlay();
		Assert.Equal(1f, Time.timeScale);
		// During play the first Escape opens the pause menu and the second closes it, and time
		// scale is 1 again after the close.
		Run("key Escape");
		Assert.True(EngineHost.Find("PauseMenu").activeSelf);
		Run("key Escape");
		Assert.False(EngineHost.Find("PauseMenu").activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// While the tutorial panel is open, Escape must not open the pause menu.
		EngineHost.Find("TutorialPanel").SetActive(true);
		Run("key Escape");
		Assert.False(EngineHost.Find("PauseMenu").activeSelf);
	}

	[Fact]
	public void PlayServicesButtonsAndQuestEvents()
	{
		Boot();
		Assert.Equal("games_matches", Get<UISprite>("ButtonChallenges/Icon").spriteName);
		PlayServicesMenuButton achievements = Get<PlayServicesMenuButton>("ButtonAchievements");
		achievements.Show();
		Assert.True(Get<UIButton>("ButtonAchievements").enabled);
		achievements.Hide();
		Assert.False(Get<UIButton>("ButtonAchievements").enabled);

		QuestsManager quests = QuestsManager.instance;
		// After this first registration and the quests click, the claim raised below leaves gold
		// unchanged. Only after AddEventListener is called a second time does the same claim pay
		// 50 gold and show the quest pop-up.
		quests.AddEventListener();
		Run("click ButtonQuests");
		Prime31.GPGQuestMilestone milestone = new Prime31.GPGQuestMilestone();
		// The reward is given as the string "50", which the paying claim turns into +50 gold.
		milestone.rewardData = "50";
		int gold = Profile.gold;
		Prime31.GPGManager.RaiseQuestClaimedRewardsForQuestMilestone(milestone);
		Assert.Equal(gold, Profile.gold);

		quests.AddEventListener();
		Prime31.GPGManager.RaiseQuestClaimedRewardsForQuestMilestone(milestone);
		Assert.Equal(gold + 50, Profile.gold);
		Assert.Equal("Quest complete! You received 50 gold.", Text("PopUp/Text"));
		Prime31.GPGManager.RaiseQuestListLauncherAcceptedQuest(new Prime31.GPGQuest());
		Assert.Equal("Quest accepted. Good luck!", Text("PopUp/Text"));
	}

	[Fact]
	public void ListFilesLogsStreamingAssets()
	{
		Boot();
		Run("click ButtonListFiles");
		// The asset is expected to be logged with size 0. Path.Combine builds the expected path so
		// the separator matches the platform.
		Assert.Contains("size: 0 , file: " + System.IO.Path.Combine(Application.streamingAssetsPath, "dd_img.jpeg"), log.ToString());
	}

	[Fact]
	public void ModeChoiceStartsThatModesSetUp()
	{
		// Survival and tournament both open the rewards tab, each with its own title. Dungeon
		// loads "dungeon 1" with world select open, the tournament store hidden and time paused.
		Play("survival");
		Run("tick 2");
		Assert.True(EngineHost.Find("RewardsTab").activeInHierarchy);
		Assert.Equal("Survival rewards", Text("RewardsTab/Title"));
		Run("play tournament", "tick 2");
		Assert.Equal("Tournament rewards", Text("RewardsTab/Title"));

		Run("play dungeon", "tick 2");
		Assert.Equal("dungeon 1", Application.loadedLevelName);
		Assert.False(EngineHost.Find("TournamentStore").activeSelf);
		Assert.True(EngineHost.Find("WorldSelect").activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}
}
