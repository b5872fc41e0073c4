/*
 * Builds the survival and tournament objects under the dungeon UI and wires their fields and
 * button messages together. Build makes the tournament store first, because the Globals entry,
 * SurvivalManager and TournamentManager all point at that store's object. Store lays out the tab
 * buttons, the four tab panels and the draw tab's four item cards. It borrows the weapon, armour
 * and skill cards that StoreScene collects, so StoreScene.Build has to run before this.
 * DungeonScene.ui must already exist, since the store and the survival screens are parented to it.
 */
using UnityEngine;

/// <summary>
/// The survival and tournament objects: SurvivalManager with its room, timer, post-wave and end
/// screens; TournamentManager and the tournament store with its rewards, draw, gold and gem tabs.
/// </summary>
public static class ModesScene
{
	public static void Build(Globals globals)
	{
		// Built first because its object is stored in Globals here and handed to SurvivalManager
		// and TournamentManager below.
		TournamentStore tournamentStore = Store(globals);
		globals.tournamentStore = tournamentStore.gameObject;

		GameObject go = B.Go("Survival");
		SurvivalManager survival = go.AddComponent<SurvivalManager>();
		// Prefabs.Asset runs the SurvivalRoom builder through EngineHost.BuildAsset, so the
		// manager gets an asset reference rather than a room placed in this scene.
		survival.roomPrefab = Prefabs.Asset(Prefabs.SurvivalRoom);
		// A revive costs 5 gems.
		survival.reviveCost = new ItemCost(5, ItemCost.CURRENCY_TYPE.GEM);
		survival.tournamentStore = tournamentStore.gameObject;
		survival.timerLabel = B.Label("SurvivalTimer", DungeonScene.ui);

		// B.Off leaves the screen built but inactive until something switches it on.
		GameObject post = B.Off(B.Go("PostWaveScreen", DungeonScene.ui));
		survival.PostWaveScreen = post;
		survival.PostWaveTitle = B.Label("Title", post);
		survival.PostWaveGold = B.Label("Gold", post);
		survival.PostWaveGem = B.Label("Gem", post);
		// Continue sends PostWaveButton to the Survival object, which is where SurvivalManager
		// sits.
		B.Button("ButtonContinue", post, go, "PostWaveButton");

		GameObject end = B.Off(B.Go("EndSurvivalScreen", DungeonScene.ui));
		survival.EndSurvivalScreen = end;
		survival.EndSurvivalTitle = B.Label("Title", end);
		survival.EndSurvivalWave = B.Label("Wave", end);
		survival.EndSurvivalWaveRec = B.Label("WaveRecord", end);
		survival.EndSurvivalTime = B.Label("Time", end);
		survival.EndSurvivalTimeRec = B.Label("TimeRecord", end);
		survival.EndSurvivalScore = B.Label("Score", end);
		survival.EndSurvivalScoreRec = B.Label("ScoreRecord", end);
		survival.EndSurvivalGold = B.Label("Gold", end);
		survival.EndSurvivalGem = B.Label("Gem", end);
		B.Button("ButtonFreeGold", end, null, "FreeGoldVungleInGame").AddComponent<FreeGoldButton>();
		// The currency icon, cost and remaining labels are made as children of the revive button,
		// not of the end screen.
		survival.reviveBtnState = B.StateButton("ButtonRevive", end, go, "ReviveButton");
		survival.reviveIcon = B.Sprite("Currency", survival.reviveBtnState.gameObject);
		survival.reviveCostLabel = B.Label("Cost", survival.reviveBtnState.gameObject);
		survival.reviveRemaining = B.Label("Remaining", survival.reviveBtnState.gameObject);
		B.Button("ButtonRetry", end, go, "RetryButton");
		B.Button("ButtonMainMenu", end, go, "MainMenuButton");

		// TournamentManager gets the same store object as Globals and SurvivalManager.
		B.Add<TournamentManager>("Tournament", null).tournamentStore = tournamentStore.gameObject;
	}

	static TournamentStore Store(Globals globals)
	{
		GameObject go = B.Go("TournamentStore", DungeonScene.ui);
		TournamentStore store = go.AddComponent<TournamentStore>();
		// The currency labels are stored on Globals, not on the store component.
		globals.tournamentGoldLabel = B.Label("GoldLabel", go);
		globals.tournamentGemsLabel = B.Label("GemLabel", go);
		store.tabButtonGrid = B.Go("TabButtons", go).transform;
		string[] tabs = { "Rewards", "Draw", "Gold", "Gems" };
		// Each tab button sends "Show" + tab + "Tab" to the store object; for example, the Gems
		// tab sends ShowGemsTab. Made in this order, they are the first four children of
		// TabButtons.
		foreach (string tab in tabs) B.StateButton("Tab" + tab, store.tabButtonGrid.gameObject, go, "Show" + tab + "Tab");
		store.playButton = B.Button("ButtonPlay", go, go, "PlayButton");
		store.loadingUI = B.Off(B.Label("Loading", go, "Loading...").gameObject);
		B.Tagged(B.Button("ButtonBack", go, go, "BackButton"), "BackButton");
		// The three IAP buttons get no target or message here.
		store.IAPButtons = new GameObject[] { B.Button("ButtonBuy", go, null, string.Empty), B.Button("ButtonTerms", go, null, string.Empty), B.Button("ButtonRestore", go, null, string.Empty) };
		// Children 2 and 3 are the Gold and Gems tab buttons only because of the loop's order
		// above, so reordering the tabs array changes which buttons land here.
		store.IAPTabButtons = new GameObject[] { store.tabButtonGrid.GetChild(2).gameObject, store.tabButtonGrid.GetChild(3).gameObject };

		GameObject rewards = B.Go("RewardsTab", go);
		RewardsScreen screen = rewards.AddComponent<RewardsScreen>();
		screen.titleLabel = B.Label("Title", rewards);
		screen.survivalRewards = B.Go("SurvivalRewards", rewards);
		screen.wave8Label = B.Label("Wave8", screen.survivalRewards);
		screen.wave8Prize = B.Label("Wave8Prize", screen.survivalRewards);
		screen.wave16Label = B.Label("Wave16", screen.survivalRewards);
		screen.wave16Prize = B.Label("Wave16Prize", screen.survivalRewards);
		screen.wave24Label = B.Label("Wave24", screen.survivalRewards);
		screen.wave24Prize = B.Label("Wave24Prize", screen.survivalRewards);
		screen.tournamentRewards = B.Go("TournamentRewards", rewards);
		TournamentRewards tournamentRewards = screen.tournamentRewards.AddComponent<TournamentRewards>();
		// Each chained assignment gives RewardsScreen and TournamentRewards the same object, so
		// both components drive one set of labels.
		screen.winnerRewardLabel = tournamentRewards.winnerRewardLabel = B.Label("Winner", screen.tournamentRewards);
		screen.othersRewardLabel = tournamentRewards.othersRewardLabel = B.Label("Others", screen.tournamentRewards);
		screen.specialTitleLabel = tournamentRewards.specialTitleLabel = B.Label("SpecialTitle", screen.tournamentRewards);
		screen.specialRewards = tournamentRewards.specialRewards = B.Go("SpecialRewards", screen.tournamentRewards);
		screen.specialRewardLabel = tournamentRewards.specialRewardLabel = B.Label("SpecialReward", screen.specialRewards);
		// The special button sends SpecialButton to RewardsTab, the object that holds
		// RewardsScreen.
		screen.specialButton = tournamentRewards.specialButton = B.Button("ButtonSpecial", screen.tournamentRewards, rewards, "SpecialButton");
		screen.specialButtonAmount = tournamentRewards.specialButtonAmount = B.Label("Amount", screen.specialButton);
		screen.specialButtonCurrency = tournamentRewards.specialButtonCurrency = B.Sprite("Currency", screen.specialButton);

		GameObject drawTab = B.Go("DrawTab", go);
		EquipDraw draw = drawTab.AddComponent<EquipDraw>();
		draw.tournamentStore = store;
		// ToArray copies StoreScene's lists as they are now, so cards added to those lists later
		// do not reach the draw.
		draw.weapons = StoreScene.weaponCards.ToArray();
		draw.armors = StoreScene.armorCards.ToArray();
		// The draw's potions are its own cards, which start while the draw shows; the store's
		// cards start only when the store is opened.
		GameObject pool = B.Go("DrawPotions", drawTab);
		// Same stats as the store's first two potions: instant +30 HP and instant +30 mana, no
		// duration, flagged as potions.
		draw.consumables = new GameObject[] {
			StoreScene.Potion(pool, "DrawPotion01", "cons_potion_hp", new StatModifier(StatType.Hp, StatModifierType.Instant, 30), 0, true),
			StoreScene.Potion(pool, "DrawPotion02", "cons_potion_mana", new StatModifier(StatType.Mana, StatModifierType.Instant, 30), 0, true)
		};
		draw.skills = StoreScene.skillCards.ToArray();
		draw.drawButton = B.StateButton("DrawButton", drawTab, drawTab, "DrawButton");
		GameObject drawButton = draw.drawButton.gameObject;
		// The store also keeps the draw button's transform, beside EquipDraw's own reference.
		store.drawButton = drawButton.transform;
		draw.drawButtonTween = drawButton.AddComponent<TweenScale>();
		// PingPong makes the scale tween run back and forth.
		draw.drawButtonTween.style = UITweener.Style.PingPong;
		draw.drawButtonLabel = B.Label("Label", drawButton);
		draw.drawButtonCost = B.Label("Cost", drawButton);
		draw.drawButtonCurrency = B.Sprite("Currency", drawButton);
		draw.fade = B.Sprite("Fade", drawTab).gameObject.AddComponent<TweenColor>();
		// The fade's colour tween lasts 0.3 seconds.
		draw.fade.duration = 0.3f;
		string[] kinds = { "Weapon", "Armor", "Consumable", "Skill" };
		// kinds and types are parallel arrays. Index i pairs a name with an item type, and the
		// card name and upgrade message are built from it; i = 1 gives CardArmor and
		// UpgradeArmorButton.
		StoreItem.ItemType[] types = { StoreItem.ItemType.Weapon, StoreItem.ItemType.Armor, StoreItem.ItemType.Consumable, StoreItem.ItemType.Skill };
		draw.itemCards = new TournamentItemCard[4];
		for (int i = 0; i < 4; i++)
		{
			TournamentItemCard card = B.Add<TournamentItemCard>("Card" + kinds[i], drawTab);
			GameObject c = card.gameObject;
			card.itemType = types[i];
			card.itemCard = B.Go("ItemCard", c);
			card.itemNameLabel = B.Label("Name", c);
			card.questionLabel = B.Label("Question", c, "?");
			card.itemSprite = B.Sprite("Sprite", card.itemCard);
			// The upgrade message goes to DrawTab, where EquipDraw sits, not to the card itself.
			card.upgradeButton = B.StateButton("ButtonUpgrade", c, drawTab, "Upgrade" + kinds[i] + "Button");
			GameObject up = card.upgradeButton.gameObject;
			card.upgradeButtonLabel = B.Label("Label", up);
			card.upgradeButtonCost = B.Label("Cost", up);
			card.upgradeButtonCurrency = B.Sprite("Currency", up);
			card.upgradeStar = B.Sprite("Star", c, "star");
			// The star starts fully transparent.
			card.upgradeStar.alpha = 0;
			card.statList = B.Go("Stats", card.itemCard).transform;
			// Three stat rows, Stat0 to Stat2, each with an icon and a label, go under the card's
			// Stats list.
			for (int s = 0; s < 3; s++)
			{
				GameObject row = B.Go("Stat" + s, card.statList.gameObject);
				B.Sprite("StatIcon", row);
				B.Label("StatLabel", row);
			}
			card.descriptionLabel = B.Label("Description", card.itemCard);
			card.quantityLabel = B.Label("Quantity", card.itemCard);
			draw.itemCards[i] = card;
		}

		GameObject goldTab = B.Go("GoldTab", go);
		GameObject gemsTab = B.Go("GemsTab", go);
		// Three gold pack buttons that send PurchasePack1 to PurchasePack3 to the Globals object,
		// plus one gem card from StoreScene.Pack with index 0, whose item id becomes gem_pack_1.
		store.IAPCards = new GameObject[] {
			B.Button("GoldPack1", goldTab, globals.gameObject, "PurchasePack1"), B.Button("GoldPack2", goldTab, globals.gameObject, "PurchasePack2"),
			B.Button("GoldPack3", goldTab, globals.gameObject, "PurchasePack3"), StoreScene.Pack(gemsTab, "GemPack1", StoreItem.ItemType.Gem, 0)
		};
		// Same order as the tab buttons: Rewards, Draw, Gold, Gems.
		store.storeTabs = new GameObject[] { rewards, drawTab, goldTab, gemsTab };
		return store;
	}
}
