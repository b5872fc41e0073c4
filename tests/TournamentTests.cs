/*
 * Tests for tournament mode: the store's paid item draw and card upgrades, the waves played with
 * the drawn gear, the pay-out when the run ends, the special reward after five games, and the
 * Nextpeer events in DUEL mode. OpenTournament opens the store in the chosen mode. The draw lock
 * and the drawn items are kept in PlayerPrefs, so the tests leave the scene and come back to check
 * what is kept and what is refunded. Draw reads the store's EquipDraw for drawn cards and upgrade
 * flags.
 */
using UnityEngine;
using Xunit;

/// <summary>J22: the tournament store, its draw and upgrades, the waves, the rewards and the Nextpeer path.</summary>
public class TournamentTests : GameTest
{
	/// <summary>
	/// Looked up on each access, so it follows reloads of the tournament scene.
	/// </summary>
	EquipDraw Draw { get { return Get<EquipDraw>("DrawTab"); } }

	void OpenTournament(Constants.GAME_MODE mode)
	{
		Play("tournament");
		// The mode is set after Play but before the ticks, so the store starts up under the chosen
		// mode.
		Constants.gameMode = mode;
		Run("tick 3", "click TournamentStore/ButtonPlay", "tick 2");
	}

	[Fact]
	public void OfflineTournamentDrawsPlaysWavesAndPaysAtTheEnd()
	{
		OpenTournament(Constants.GAME_MODE.TOURNAMENT);
		Profile.SetGold(100);
		Assert.False(EngineHost.Find("TournamentStore/ButtonPlay").activeSelf);
		// The first draw is free and shows the weapon card and ButtonPlay, and it sets the draw
		// lock. The next draw costs 25 (100 to 75). Two upgrade clicks bring gold to 25 and mark
		// the card UPGRADED. A further draw leaves gold at 25.
		Run("click DrawButton", "wait 0.5");
		Assert.Equal(100, Profile.gold);
		Assert.True(EngineHost.Find("CardWeapon/ItemCard").activeSelf);
		Assert.NotEqual("", Text("CardWeapon/Name"));
		Assert.True(EngineHost.Find("TournamentStore/ButtonPlay").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY));
		Run("click DrawButton", "wait 0.5");
		Assert.Equal(75, Profile.gold);
		Run("click CardWeapon/ButtonUpgrade", "click CardWeapon/ButtonUpgrade");
		Assert.Equal(25, Profile.gold);
		Assert.Equal("UPGRADED", Text("CardWeapon/ButtonUpgrade/Label"));
		Run("click DrawButton", "wait 0.5");
		Assert.Equal(25, Profile.gold);

		// The run starts at the tournament's starting wave. The player's weapon is the drawn
		// card's weapon, matched by its localized name.
		Run("click TournamentStore/ButtonPlay", "tick 2");
		SurvivalManager survival = Get<SurvivalManager>("Survival");
		Assert.False(EngineHost.Find("TournamentStore").activeSelf);
		Assert.Equal(Constants.TOURNAMENT_STARTING_WAVE, survival.currentWaveIndex);
		Assert.Equal(Draw.itemCards[0].itemNameLabel.text, Localization.instance.Get("STR_ITEM_" + Globals.thePlayerController.activeWeapon.name.ToUpper()));
		Run("wait 6");
		Assert.True(KillOne());
		Assert.Equal(10, survival.totalEnemiesKilled);
		// Death pays 100 gold (25 to 125), counts one completed game, clears the draw lock and
		// shows progress of 1 of 5 games toward the special reward.
		Die();
		Assert.Equal("Tournament over. You received 100 gold.", Text("PopUp/Text"));
		Assert.Equal(125, Profile.gold);
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.TOURNAMENT_COMPLETED_GAMES_KEY));
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY));
		Assert.True(EngineHost.Find("RewardsTab").activeInHierarchy);
		Assert.Equal("Special reward: 1 of 5 games played", Text("RewardsTab/TournamentRewards/SpecialTitle"));

		// The cards are first built with one skill stat and the default buffs, then rebuilt with
		// two buffs and all skill stats. The second build must show the extra rows and format 2.5
		// as "+02.5".
		TournamentItemCard card = Draw.itemCards[0], skillCard = Draw.itemCards[3];
		StoreItem weapon = Draw.weapons[0].transform.Find("card_item_armor/Button_buy").GetComponent<StoreItem>(), skill = Draw.skills[0].GetComponent<StoreItem>();
		ItemUpgrade.UpgradeType[] skillStats = skill.statsToShow;
		skill.statsToShow = new ItemUpgrade.UpgradeType[] { skillStats[0] };
		card.UpdateCard(weapon, false);
		skillCard.UpdateCard(skill, false);
		weapon.itemObject.GetComponent<ItemBuffs>().buffsByLevel = new StatModifierByLevel[] { B.Buff(StatType.Damage, StatModifierType.Additive, 120), B.Buff(StatType.Armor, StatModifierType.Additive, 2.5f) };
		skill.statsToShow = skillStats;
		card.UpdateCard(weapon, false);
		skillCard.UpdateCard(skill, false);
		Assert.Equal("[3ce900]+120", card.statList.GetChild(0).Find("StatLabel").GetComponent<UILabel>().text);
		Assert.Equal("[3ce900]+02.5", card.statList.GetChild(1).Find("StatLabel").GetComponent<UILabel>().text);
		Assert.True(card.statList.GetChild(1).gameObject.activeSelf);
		Assert.True(skillCard.statList.GetChild(2).gameObject.activeSelf);
	}

	[Fact]
	public void RedrawRefusedWhenShortUpgradesRefundedOnBackAndTheLockKept()
	{
		// With 60 gold the draw is free and the armor upgrade takes 50, leaving 10. The skill
		// upgrade is then refused and its flag stays false.
		OpenTournament(Constants.GAME_MODE.TOURNAMENT);
		Profile.SetGold(60);
		Run("click DrawButton", "wait 0.5");
		int[] drawn = new int[4];
		for (int i = 0; i < 4; i++) drawn[i] = PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAWN_ITEM_BASE_KEY + i);
		Run("click CardArmor/ButtonUpgrade");
		Assert.Equal(10, Profile.gold);
		Run("click CardSkill/ButtonUpgrade");
		Assert.Equal(10, Profile.gold);
		Assert.False(Draw.upgrades[3]);

		// The forced state allows a redraw, but it is refused at 10 gold: gold and the four drawn
		// item prefs stay unchanged.
		Draw.upgrades[1] = false;
		Profile.SetGold(10);
		Draw.PrepareDraw();
		Draw.hasDrawn = true;
		Run("click DrawButton", "wait 0.5");
		Assert.Equal(10, Profile.gold);
		for (int i = 0; i < 4; i++) Assert.Equal(drawn[i], PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAWN_ITEM_BASE_KEY + i));

		Profile.SetGold(100);
		// An upgrade bought and then left through Back is refunded, so gold is 100 back on the
		// menu.
		Run("click CardWeapon/ButtonUpgrade", "click TournamentStore/ButtonBack", "tick 40");
		Assert.Equal(100, Profile.gold);
		Assert.Equal("menu_new", Application.loadedLevelName);

		// Coming back keeps the draw, the card names and the upgrade flags, and ButtonPlay is
		// shown at once.
		Run("play tournament", "tick 3", "click TournamentStore/ButtonPlay", "tick 2");
		Assert.True(Draw.hasDrawn);
		Assert.True(EngineHost.Find("TournamentStore/ButtonPlay").activeSelf);
		Assert.Equal(Text("CardArmor/Name"), Draw.itemCards[1].itemNameLabel.text);
		Assert.Equal(100, Profile.gold);
		Assert.False(Draw.upgrades[1]);

		// An upgrade that is kept by starting play and then quitting to the menu stays set, and
		// the draw button is disabled.
		Run("click CardWeapon/ButtonUpgrade", "click TournamentStore/ButtonPlay", "tick 2", "click btnPause", "click PauseMenu/ButtonMainMenu", "tick 40");
		Run("play tournament", "tick 3", "click TournamentStore/ButtonPlay", "tick 2");
		Assert.True(Draw.upgrades[0]);
		Assert.False(Get<UIButton>("DrawButton").isEnabled);
	}

	[Fact]
	public void SpecialRewardOnlyWhenDue()
	{
		// With 4 games the special button is hidden, and the message sent to the tab gives no
		// gems. At 5 games the button pays 10 gems and resets the counter to 0.
		PlayerPrefs.SetInt(Constants.TOURNAMENT_COMPLETED_GAMES_KEY, 4);
		OpenTournament(Constants.GAME_MODE.TOURNAMENT);
		Run("click TournamentStore/TabButtons/TabRewards");
		Profile.SetGem(0);
		Assert.False(EngineHost.Find("RewardsTab/TournamentRewards/ButtonSpecial").activeSelf);
		EngineHost.Find("RewardsTab").SendMessage("SpecialButton");
		Assert.Equal(0, Profile.gem);
		Get<TournamentManager>("Tournament").SetCompletedGames(5);
		Run("click TournamentStore/TabButtons/TabRewards");
		Assert.Equal("Collect your special reward!", Text("RewardsTab/TournamentRewards/SpecialTitle"));
		Run("click RewardsTab/TournamentRewards/ButtonSpecial");
		Assert.Equal(10, Profile.gem);
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.TOURNAMENT_COMPLETED_GAMES_KEY));
	}

	[Fact]
	public void NextpeerPathDashboardScoresResultsAndARaisedStart()
	{
		// In DUEL mode, Play opens the Nextpeer dashboard instead of starting waves. The store
		// stays open with its loading view hidden.
		OpenTournament(Constants.GAME_MODE.DUEL);
		Assert.Equal("Tournament rewards", Text("RewardsTab/Title"));
		Run("click DrawButton", "wait 0.5", "click TournamentStore/ButtonPlay", "tick 2");
		Assert.Contains("LaunchDashboard", Nextpeer.Requests);
		Assert.True(EngineHost.Find("TournamentStore").activeSelf);
		Assert.False(EngineHost.Find("TournamentStore/Loading").activeSelf);
		Assert.True(EngineHost.Find("RewardsTab").activeInHierarchy);

		// The current player is the only and first sorted result, so the results that follow pay
		// the winner's 500 gold.
		NPTournamentStatusInfo status = new NPTournamentStatusInfo();
		NPTournamentPlayerResults winner = new NPTournamentPlayerResults();
		winner.Player.PlayerId = Nextpeer.GetCurrentPlayerDetails().PlayerId;
		status.SortedResults = new NPTournamentPlayerResults[] { winner };
		Nextpeer.RaiseTournamentStatus(status);
		Profile.SetGold(0);
		Nextpeer.RaiseTournamentResults(new NPTournamentEndDataContainer());
		Assert.Equal(500, Profile.gold);
		Assert.Equal("You won the tournament! You received 500 gold.", Text("PopUp/Text"));

		// In DUEL mode a raised start leaves the store open. Under TOURNAMENT mode the same event
		// closes it and starts play, and one kill reports a score of 10.
		Nextpeer.RaiseTournamentStart(new NPTournamentStartDataContainer());
		Assert.True(EngineHost.Find("TournamentStore").activeSelf);
		Constants.gameMode = Constants.GAME_MODE.TOURNAMENT;
		Nextpeer.RaiseTournamentStart(new NPTournamentStartDataContainer());
		Run("wait 1");
		Assert.False(EngineHost.Find("TournamentStore").activeSelf);
		Run("wait 5");
		Assert.True(KillOne());
		Assert.Equal(10u, Nextpeer.LastReportedScore);
	}
}
