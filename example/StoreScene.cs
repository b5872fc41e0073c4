/*
 * Builds the store UI under DungeonScene.ui and fills the static card lists that ModesScene later
 * copies into the tournament draw. Build clears those lists, then adds the category buttons, the
 * items panel and the skills panel, in that order. Every item card is made by Card and then filled
 * in by Equipment, Potion, Stone, Accessory or Pack. Costs gives a priced item its gold price and
 * its per-level upgrade and forge costs. Before Build runs, the warrior_opt player object,
 * globals.itemForge and skillObjects must be in place.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store: its category buttons, the items panel with one card per item kind (weapons, armour,
/// potions, forge stones, accessories, gold and gem packs), and the skills panel with its detail,
/// equip and upgrade panels and one card per skill.
/// </summary>
public static class StoreScene
{
	/// <summary>
	/// Must be set before Build; SkillPanel makes one card per entry and reads its Skill component.
	/// </summary>
	public static GameObject[] skillObjects;
	/// <summary>
	/// These static lists outlive a single Build, which is why Build clears them before adding
	/// cards.
	/// </summary>
	public static List<GameObject> weaponCards = new List<GameObject>(), armorCards = new List<GameObject>();
	public static List<GameObject> skillCards = new List<GameObject>();

	public static void Build(Globals globals)
	{
		weaponCards.Clear(); armorCards.Clear(); skillCards.Clear();
		GameObject go = B.Go("Store", DungeonScene.ui);
		Store store = go.AddComponent<Store>();
		globals.store = go;
		// The back button sends StoreBackButton to this Globals object, not to the store.
		GameObject cam = globals.gameObject;
		store.buttonsGrid = B.Add<UIGrid>("ButtonsGrid", go).transform;
		GameObject grid = store.buttonsGrid.gameObject;
		store.ButtonPotions = B.StateButton("ButtonPotions", grid, go, "ShowItemStoreAndSnapToPotions").gameObject;
		store.ButtonElements = B.StateButton("ButtonElements", grid, go, "ShowItemStoreAndSnapToElements").gameObject;
		store.ButtonWeapons = B.StateButton("ButtonWeapons", grid, go, "ShowItemStoreAndSnapToWeapons").gameObject;
		store.ButtonArmor = B.StateButton("ButtonArmor", grid, go, "ShowItemStoreAndSnapToArmor").gameObject;
		store.ButtonPermanentEquipment = B.StateButton("ButtonPermanent", grid, go, "ShowItemStoreAndSnapToPermanent").gameObject;
		store.ButtonCurrency = B.StateButton("ButtonCurrency", grid, go, "ShowItemStoreAndSnapToGold").gameObject;
		store.ButtonSkills = B.StateButton("ButtonSkills", grid, go, "ShowSkillStore").gameObject;
		store.ButtonGems = B.StateButton("ButtonGems", grid, go, "ShowItemStoreAndSnapToGem").gameObject;
		// ButtonShop sits outside the grid and sends the same message as ButtonCurrency.
		store.ButtonShop = B.StateButton("ButtonShop", go, go, "ShowItemStoreAndSnapToGold").gameObject;
		globals.storeNextButton = B.Button("ButtonNext", go, go, "NextButton");
		store.backButton = B.Tagged(B.Button("ButtonBack", go, cam, "StoreBackButton"), "BackButton");
		GameObject freeGold = B.Go("ButtonFreeGemsGold", go);
		store.freeGoldButton = B.Button("ButtonFreeGoldVungle", freeGold, null, "FreeGoldVungle");
		store.freeGoldButton.AddComponent<FreeGoldButton>();
		store.freeGems = B.Go("FreeGems", go);
		store.fadeLeft = B.Add<UIAnchor>("FadeLeft", go).gameObject;
		store.fadeRight = B.Add<UIAnchor>("FadeRight", go).gameObject;

		GameObject items = B.Go("01PanelItems", go);
		items.AddComponent<UIPanel>();
		items.AddComponent<UIDraggablePanel>();
		store.itemStore = items;
		store.itemsGrid = B.Add<UIGrid>("UIGrid", items);
		// Item cells are 250 wide.
		store.itemsGrid.cellWidth = 250;
		GameObject cards = store.itemsGrid.gameObject;
		GameObject warrior = EngineHost.Find("warrior_opt");
		// Weapons needs at least three entries and Armors at least three, since indexes up to 2
		// are read below.
		GameObject[] weapons = warrior.GetComponent<PlayerController>().Weapons;
		GameObject[] armors = warrior.GetComponent<PlayerController>().Armors;
		// The arguments after the id are the index into the player's arrays, the gold price and
		// the stars to unlock; the dwarf axe uses index 2, 800 gold and 6 stars. Armour cards
		// start at index 1, so armors[0] gets no card.
		weaponCards.Add(Equipment(cards, "00Weapon00", StoreItem.ItemType.Weapon, "weapons.001", 0, weapons[0], 0, 0));
		weaponCards.Add(Equipment(cards, "00Weapon01", StoreItem.ItemType.Weapon, "orc_sword", 1, weapons[1], 300, 0));
		weaponCards.Add(Equipment(cards, "00Weapon02", StoreItem.ItemType.Weapon, "dwarf_axe_02", 2, weapons[2], 800, 6));
		armorCards.Add(Equipment(cards, "01Armor01", StoreItem.ItemType.Armor, "barbarian_set_02", 1, armors[1], 400, 3));
		armorCards.Add(Equipment(cards, "01Armor02", StoreItem.ItemType.Armor, "barbarian_set_03", 2, armors[2], 900, 9));
		List<GameObject> potionCards = new List<GameObject>();
		StoreItem[] stones = new StoreItem[3];
		potionCards.Add(Potion(cards, "000Consumable01", "cons_potion_hp", new StatModifier(StatType.Hp, StatModifierType.Instant, 30), 0, true));
		potionCards.Add(Potion(cards, "000Consumable02", "cons_potion_mana", new StatModifier(StatType.Mana, StatModifierType.Instant, 30), 0, true));
		// Unlike the first two, the damage potion adds 5 for a duration of 20 and is not flagged
		// as a potion.
		potionCards.Add(Potion(cards, "000Consumable03", "cons_potion_damage", new StatModifier(StatType.Damage, StatModifierType.Additive, 5), 20, false));
		stones[0] = Stone(cards, "000Material01", ItemForgeCost.UPGRADE_MATERIAL.Red);
		stones[1] = Stone(cards, "000Material02", ItemForgeCost.UPGRADE_MATERIAL.Green);
		stones[2] = Stone(cards, "000Material03", ItemForgeCost.UPGRADE_MATERIAL.Blue);
		// B.Buff gets six per-level values; the HP accessory runs from 10 to 35 in steps of 5.
		Accessory(cards, "02Accessory01", "acc_hp", B.Buff(StatType.Hp, StatModifierType.Additive, 10, 15, 20, 25, 30, 35));
		Accessory(cards, "02Accessory02", "acc_attack", B.Buff(StatType.Damage, StatModifierType.Additive, 2, 3, 4, 5, 6, 7));
		GameObject gold1 = Pack(cards, "04Gold01", StoreItem.ItemType.Gold, 0), gold2 = Pack(cards, "04Gold02", StoreItem.ItemType.Gold, 1);
		GameObject gems1 = Pack(cards, "05Gems01", StoreItem.ItemType.Gem, 0), gems2 = Pack(cards, "05Gems02", StoreItem.ItemType.Gem, 1);
		// Reposition runs after every item card exists, so the grid lays out the full set.
		store.itemsGrid.Reposition();
		StoreScroll scroll = items.AddComponent<StoreScroll>();
		scroll.iapCards = new GameObject[] { gold1, gold2, gems1, gems2 };
		// The snap targets, in order: first gold pack, first HP potion, second weapon, first
		// armour, first gem pack and the first stone's card. Stone returns the StoreItem on its
		// buy button, so parent.parent climbs past the container to the outer card.
		scroll.snapSequentialItemsPositions = new Transform[] { gold1.transform, potionCards[0].transform, weaponCards[1].transform, armorCards[0].transform, gems1.transform, stones[0].transform.parent.parent };
		// The three stones are handed to the ItemForge component, which must already be on
		// globals.itemForge.
		globals.itemForge.GetComponent<ItemForge>().materialStoreItems = stones;

		SkillPanel(go, store);
	}

	/// <summary>
	/// Builds the card, then the container under it, then Button_buy under that, and puts the
	/// StoreItem on the button. Gold and gem items send BuyIAPItem and all others send BuyItem.
	/// Localisation keys come from the uppercased id: orc_sword gives STR_ITEM_ORC_SWORD and
	/// STR_ITEM_ORC_SWORD_DESC. It returns the button, so callers reach the container through
	/// parent and the outer card through parent.parent.
	/// </summary>
	static GameObject Card(GameObject parent, string name, string container, StoreItem.ItemType type, string id, out StoreItem item)
	{
		GameObject card = B.Go(name, parent);
		GameObject inner = B.Go(container, card);
		GameObject button = B.Button("Button_buy", inner, null, type == StoreItem.ItemType.Gold || type == StoreItem.ItemType.Gem ? "BuyIAPItem" : "BuyItem");
		item = button.AddComponent<StoreItem>();
		item.type = type;
		item.itemID = id;
		item.buttonLocked = B.Sprite("Background_locked", button).gameObject;
		item.buttonUnlocked = B.Sprite("Background_unlocked", button).gameObject;
		item.buttonOwned = B.Sprite("Background_owned", button).gameObject;
		item.buttonEquipped = B.Sprite("Background_equipped", button).gameObject;
		item.coinSprite = B.Sprite("sprite_coin", button, "icon_coin").gameObject;
		item.buttonLabel = B.Label("Label", button);
		item.itemNameTarget = B.Localized("label_item_name", inner, "STR_ITEM_" + id.ToUpper());
		item.itemDescTarget = B.Localized("label_description", inner, "STR_ITEM_" + id.ToUpper() + "_DESC");
		item.itemImageTarget = B.Sprite("sprite_item_thumb", inner, id);
		return button;
	}

	/// <summary>
	/// The item's upgradeCost and forgeUpgradeCost arrays must already hold at least MAX_ITEM_LEVEL
	/// entries. At level 2, for example, the upgrade costs 300 gold, the forge uses material 2 × 3,
	/// takes 450 gold at 50% chance or 9 gems at 100%.
	/// </summary>
	static void Costs(StoreItem item, int cost)
	{
		item.itemCost = new ItemCost(cost, ItemCost.CURRENCY_TYPE.GOLD);
		for (int level = 0; level < Constants.MAX_ITEM_LEVEL; level++)
		{
			item.upgradeCost[level] = new ItemCost(100 * (level + 1), ItemCost.CURRENCY_TYPE.GOLD);
			ItemForgeCostEditor forge = new ItemForgeCostEditor();
			// The material cycles through enum values 0, 1, 2, 0 … as the level rises.
			forge.material = (ItemForgeCost.UPGRADE_MATERIAL)(level % 3);
			forge.materialCost = 1 + level;
			forge.goldCost = 150 * (level + 1);
			forge.goldSuccessChance = 70 - 10 * level;
			forge.gemCost = 3 * (level + 1);
			forge.gemSuccessChance = 100;
			item.forgeUpgradeCost[level] = forge;
		}
	}

	static void StarGrid(StoreItem item, GameObject inner)
	{
		item.starGridGO = B.Go("grid_star_slots", inner);
		// One star per item level, each starting fully transparent.
		for (int i = 0; i < Constants.MAX_ITEM_LEVEL; i++) B.Sprite("Star" + i, item.starGridGO, "star").alpha = 0;
	}

	/// <summary>The locked overlay: a skill card holds its own, an equipment card clones it from a prefab.</summary>
	static GameObject LockedPanel(GameObject parent)
	{
		GameObject panel = B.Go("panel_locked", parent);
		B.Label("label_level_required", panel);
		B.Sprite("sprite_locked_bg", panel).alpha = 0;
		return panel;
	}

	static GameObject Equipment(GameObject cards, string name, StoreItem.ItemType type, string id, int index, GameObject itemObject, int cost, int stars)
	{
		StoreItem item;
		// Weapons use the card_item_armor container as well.
		GameObject button = Card(cards, name, "card_item_armor", type, id, out item);
		GameObject inner = button.transform.parent.gameObject;
		item.itemIndex = index;
		item.itemObject = itemObject;
		item.starsToUnlock = stars;
		Costs(item, cost);
		StarGrid(item, inner);
		// The overlay is built with no parent and stored as an asset, not attached to this card.
		item.panelLocked = Prefabs.Asset(() => LockedPanel(null));
		item.iconArmor = B.Sprite("icon_armor", inner, "stats_armor").gameObject;
		item.iconHp = B.Sprite("icon_hp", inner, "stats_hp").gameObject;
		item.iconDamage = B.Sprite("icon_damage", inner, "stats_damage").gameObject;
		item.iconMana = B.Sprite("icon_mana", inner, "stats_mana").gameObject;
		item.iconSkills = B.Sprite("icon_skills", inner, "stats_skills").gameObject;
		// All five stat icons are drawn at depth -1.
		foreach (GameObject icon in new GameObject[] { item.iconArmor, item.iconHp, item.iconDamage, item.iconMana, item.iconSkills }) icon.GetComponent<UISprite>().depth = -1;
		item.label01 = B.Label("label01", inner).gameObject;
		item.label02 = B.Label("label02", inner).gameObject;
		item.label03 = B.Label("label03", inner).gameObject;
		item.label04 = B.Label("label04", inner).gameObject;
		// Returns the outer card, which is what weaponCards and armorCards hold.
		return button.transform.parent.parent.gameObject;
	}

	public static GameObject Potion(GameObject cards, string name, string id, StatModifier modifier, float duration, bool potion)
	{
		StoreItem item;
		GameObject button = Card(cards, name, "card_item_potion", StoreItem.ItemType.Consumable, id, out item);
		// Every potion costs 50 gold, and a player can hold up to 5.
		Costs(item, 50);
		item.consumableModifier = modifier;
		item.consumableDuration = duration;
		item.consumableQtMax = 5;
		item.consumableIsPotion = potion;
		// The quantity label goes in the container, beside the buy button.
		item.consumableQtLabel = B.Label("label_qt", button.transform.parent.gameObject);
		return button.transform.parent.parent.gameObject;
	}

	static StoreItem Stone(GameObject cards, string name, ItemForgeCost.UPGRADE_MATERIAL material)
	{
		StoreItem item;
		// The id is "stone_" plus the lowercased enum name; Red gives stone_red. Each costs 100
		// gold and has a forgeStoneAmount of 3.
		GameObject button = Card(cards, name, "card_item_stone", StoreItem.ItemType.ForgeStone, "stone_" + material.ToString().ToLower(), out item);
		Costs(item, 100);
		item.forgeStoneType = material;
		item.forgeStoneAmount = 3;
		item.consumableQtLabel = B.Label("label_qt", button.transform.parent.gameObject);
		// Returns the StoreItem instead of the card, which is why Build climbs parent.parent for
		// the snap target.
		return item;
	}

	static void Accessory(GameObject cards, string name, string id, StatModifierByLevel modifier)
	{
		StoreItem item;
		GameObject button = Card(cards, name, "card_item_accessory", StoreItem.ItemType.Accessory, id, out item);
		// Accessories cost 300 gold and get a star grid like equipment, but no locked panel or
		// stat icons.
		Costs(item, 300);
		item.accessoryModifier = modifier;
		StarGrid(item, button.transform.parent.gameObject);
	}

	public static GameObject Pack(GameObject cards, string name, StoreItem.ItemType type, int index)
	{
		StoreItem item;
		// The id counts from 1: a gold pack with index 1 becomes gold_pack_2.
		GameObject button = Card(cards, name, type == StoreItem.ItemType.Gold ? "card_item_gold" : "card_item_gem", type, (type == StoreItem.ItemType.Gold ? "gold_pack_" : "gem_pack_") + (index + 1), out item);
		item.itemIAPIndex = index;
		// Packs get a zero gold price, and Costs is not called, so no upgrade or forge costs are
		// filled in.
		item.itemCost = new ItemCost(0, ItemCost.CURRENCY_TYPE.GOLD);
		return button.transform.parent.parent.gameObject;
	}

	static void SkillPanel(GameObject storeGo, Store store)
	{
		GameObject panel = B.Go("01PanelSkills", storeGo);
		panel.AddComponent<ItemUpgrade>();
		StoreSkill skills = panel.AddComponent<StoreSkill>();
		store.skillStore = panel;
		skills.tryToFindNewSpotOnOverEquip = true;

		GameObject details = B.Go("_skill_details", panel);
		skills.panelSkillDetails = details;
		skills.detailsNameLabel = B.Label("label_name", details);
		skills.detailsDescLabel = B.Label("label_desc", details);
		skills.detailsSkillStatsGrid = B.Go("StatsGrid", details);
		// The number of detail stat rows comes from MAX_SKILL_STATS_TO_SHOW_ON_DETAIL.
		for (int i = 0; i < Constants.MAX_SKILL_STATS_TO_SHOW_ON_DETAIL; i++)
		{
			GameObject row = B.Go("Stat" + i, skills.detailsSkillStatsGrid);
			B.Sprite("icon", row);
			B.Label("label", row);
		}
		// The buy button gets the same child names as a Card button, but they are not assigned to
		// any StoreItem fields here.
		GameObject buy = B.Button("Button_buy_skill", details, null, "BuyItem");
		B.Sprite("sprite_coin", buy, "icon_coin");
		B.Sprite("Background_equipped", buy);
		B.Sprite("Background_locked", buy);
		B.Sprite("Background_owned", buy);
		B.Sprite("Background_unlocked", buy);
		B.Label("Label", buy);
		skills.buyButton = buy;
		skills.goToUpgradeButton = B.StateButton("ButtonGoToUpgrade", details, panel, "ShowUpgradeSkillPanel").gameObject;
		B.Label("Label", skills.goToUpgradeButton);

		GameObject equip = B.Go("_skill_equip", panel);
		skills.panelSkillEquip = equip;
		skills.tableEquipSlots = B.Go("TableEquipSlots", equip);
		for (int i = 0; i < Constants.MAX_EQUIPPABLE_SKILLS; i++)
			B.Sprite("sprite_skill_img", B.Button("Slot" + (i + 1), skills.tableEquipSlots, panel, "EquipSkill0" + (i + 1)));
		B.Button("ButtonBack", equip, panel, "ShowDetailSkillPanel");

		GameObject upgrade = B.Go("_skill_upgrade", panel);
		skills.panelSkillUpgrade = upgrade;
		// The upgrade button gets no target here.
		skills.upgradeButton = B.StateButton("ButtonUpgrade", upgrade, null, "UpgradeItem").gameObject;
		B.Label("Label", skills.upgradeButton);
		B.Sprite("sprite_coin", skills.upgradeButton, "icon_coin");
		skills.upgradeSkillStatsGrid = B.Go("StatsGrid", upgrade);
		for (int i = 0; i < Constants.MAX_SKILL_STATS_TO_SHOW_ON_UPGRADE; i++)
		{
			GameObject row = B.Go("Stat" + i, skills.upgradeSkillStatsGrid);
			B.Sprite("sprite_stat_icon", row);
			B.Label("label_value", row);
			B.Label("label_value_upgrade", row);
		}
		B.Button("ButtonBack", upgrade, panel, "ShowDetailSkillPanel");

		UIGrid grid = B.Add<UIGrid>("SkillsGrid", panel);
		grid.cellWidth = 150;
		// Skill prices by index, so skillObjects can hold at most six entries; the first skill is
		// free.
		int[] costs = { 0, 300, 500, 800, 1000, 1200 };
		for (int i = 0; i < skillObjects.Length; i++)
		{
			Skill skill = skillObjects[i].GetComponent<Skill>();
			GameObject card = B.Go("0" + i + "Skill_" + skill.skillID, grid.gameObject);
			card.AddComponent<BoxCollider>();
			card.AddComponent<UIButtonMessage>().target = panel;
			card.GetComponent<UIButtonMessage>().functionName = "SelectSkill";
			StoreItem item = card.AddComponent<StoreItem>();
			item.type = StoreItem.ItemType.Skill;
			item.itemObject = skillObjects[i];
			Costs(item, costs[i]);
			// Every skill card shows damage, mana cost and duration.
			item.statsToShow = new ItemUpgrade.UpgradeType[] { ItemUpgrade.UpgradeType.SkillDamage, ItemUpgrade.UpgradeType.SkillManaCost, ItemUpgrade.UpgradeType.SkillDuration };
			item.itemImageTarget = B.Sprite("sprite_skill", card);
			StarGrid(item, card);
			item.panelLocked = LockedPanel(card);
			item.selectedGlowSprite = B.Sprite("sprite_selected", card);
			item.equippedGlowSprite = B.Sprite("sprite_equipped", card);
			// Both glow sprites start fully transparent.
			item.selectedGlowSprite.alpha = item.equippedGlowSprite.alpha = 0;
			skillCards.Add(card);
		}
		// Reposition runs after every skill card exists.
		grid.Reposition();
		// The first card is the default selection, so skillObjects needs at least one entry.
		skills.defaultSelectedSkill = skillCards[0];
	}
}
