/*
 * Tests for the item store, potion slots, forge, stat upgrade panel and skill store, and for using
 * skills in play. Item finds the StoreItem under a store card, and Buy presses it. The same press
 * buys an item and, once the item is owned, equips it. The checks read gold, gems and materials
 * from Profile, stat values from the player's StatController, saved prefs and the UI labels.
 * Several tests reload the dungeon to confirm that purchases and spent points survive a scene
 * load.
 */
using UnityEngine;
using Xunit;

/// <summary>J14 to J19: the item store, item slots, forge, stat upgrade, skill store and skills in play.</summary>
public class StoreTests : GameTest
{
	/// <summary>
	/// Looked up on each access rather than cached, so it follows whatever Globals.thePlayer is at
	/// the time, for example after a scene load.
	/// </summary>
	StatController Stats { get { return Globals.thePlayer.GetComponent<StatController>(); } }

	/// <summary>
	/// Passing true makes GetComponentsInChildren include inactive objects, so the StoreItem is
	/// found even on a hidden card. Index 0 takes the first match and fails if the card has none.
	/// </summary>
	StoreItem Item(string card) { return EngineHost.Find(card).GetComponentsInChildren<StoreItem>(true)[0]; }

	/// <summary>
	/// Sends OnClick straight to the item's object, which stands in for a button press on the card.
	/// </summary>
	void Buy(string card) { Item(card).gameObject.SendMessage("OnClick"); }

	[Fact]
	public void BuyingEquippingAndLocksFollowGoldAndStars()
	{
		OpenStore();
		// The first press buys the weapon: gold goes to 200 and the state becomes Owned, but
		// damage stays at 10. The second press equips it and damage becomes 14. Pressing
		// 00Weapon00 switches back to damage 10, and both weapons stay Owned.
		Buy("00Weapon01");
		Assert.Equal(200, Profile.gold);
		Assert.Equal(StoreItem.State.Owned, Item("00Weapon01").currentState);
		Assert.Equal("Equip", Text("00Weapon01/card_item_armor/Button_buy/Label"));
		Assert.Equal(10, Stats.GetStatValue(StatType.Damage));
		Buy("00Weapon01");
		Assert.Equal(14, Stats.GetStatValue(StatType.Damage));
		Assert.Equal(StoreItem.State.Owned, Item("00Weapon00").currentState);
		Assert.Equal(1, Profile.currentWeapon);
		Buy("00Weapon00");
		Assert.Equal(10, Stats.GetStatValue(StatType.Damage));
		Assert.Equal(StoreItem.State.Owned, Item("00Weapon01").currentState);
		// A 10 percent max-hitpoint buff is put on the first armor. Turning its mods on and off
		// twice must leave the max value where it started, so repeated toggles do not stack.
		Globals.thePlayerController.Armors[0].GetComponent<ItemBuffs>().buffsByLevel = new StatModifierByLevel[] { B.Buff(StatType.MaxHitpoints, StatModifierType.Percent, 10) };
		float max = Stats.GetStatMaxValue(StatType.MaxHitpoints);
		for (int i = 0; i < 2; i++) { Globals.thePlayerController.ActivateArmorStatMods(0); Globals.thePlayerController.DeactivateArmorStatMods(0); }
		Assert.Equal(max, Stats.GetStatMaxValue(StatType.MaxHitpoints));
		// A level-0 amount of 120 shows on the card as "[3ce900]+120" once SetItemLevel(0)
		// refreshes it.
		Item("00Weapon01").itemObject.GetComponent<ItemBuffs>().buffsByLevel[0].Amount[0] = 120;
		Item("00Weapon01").SetItemLevel(0);
		Assert.Equal("[3ce900]+120", Text("00Weapon01/card_item_armor/label01"));

		// A Locked item cannot be bought even with 5000 gold. Its panel shows how many more stars
		// are needed.
		Assert.Equal(StoreItem.State.Locked, Item("00Weapon02").currentState);
		Assert.Equal("6 more stars to unlock", Text("00Weapon02/panel_locked(Clone)/label_level_required"));
		Profile.SetGold(5000);
		Buy("00Weapon02");
		Assert.Equal(5000, Profile.gold);

		// At 50 gold the material purchase is refused. At 100 gold it takes all 100 and adds 3 to
		// material 0.
		Profile.SetGold(50);
		Buy("000Material01");
		Assert.Equal(50, Profile.gold);
		Assert.Equal(0, Profile.material[0]);
		Profile.SetGold(100);
		Buy("000Material01");
		Assert.Equal(0, Profile.gold);
		Assert.Equal(3, Profile.material[0]);

		// Three stars on each of the first two levels of world w0 unlock 00Weapon02 after the
		// dungeon reloads. The weapon bought earlier is still Owned.
		PlayerPrefs.SetInt("level_00_world_w0", 3);
		PlayerPrefs.SetInt("level_01_world_w0", 3);
		Run("play dungeon", "tick 3");
		OpenLevel(1);
		Assert.Equal(StoreItem.State.Available, Item("00Weapon02").currentState);
		Assert.Equal(StoreItem.State.Owned, Item("00Weapon01").currentState);
	}

	[Fact]
	public void CategoryButtonsSnapTheItemsPanel()
	{
		OpenStore();
		// The 150 ticks give the panel time to snap. Its x must end at 5 minus the first weapon
		// card's local x, compared to one decimal place.
		Run("click ButtonWeapons", "tick 150");
		Transform panel = EngineHost.Find("01PanelItems").transform;
		Assert.Equal(5f - EngineHost.Find("00Weapon00").transform.localPosition.x, panel.localPosition.x, 1);
		// Only the chosen category button shows as enabled. The Skills button swaps the items
		// panel for the skills panel.
		Assert.True(Get<UIButtonState>("ButtonWeapons").isEnabled);
		Assert.False(Get<UIButtonState>("ButtonPotions").isEnabled);
		Run("click ButtonSkills");
		Assert.True(EngineHost.Find("01PanelSkills").activeSelf);
		Assert.False(EngineHost.Find("01PanelItems").activeSelf);
	}

	[Fact]
	public void PotionsFillSlotsUpToTheirMaximumAndAreUsedInPlay()
	{
		OpenStore();
		Profile.SetGold(1000);
		// The first potion bought goes into slot 0 on its own.
		Buy("000Consumable01");
		Assert.Same(Item("000Consumable01"), Get<ItemSlots>("ItemSlots").equippedItems[0]);
		// Seven more purchases stop the stock at 5, and gold falls from 1000 to 750 in all.
		for (int i = 0; i < 7; i++) Buy("000Consumable01");
		Assert.Equal(5, Item("000Consumable01").consumableCurrentQt);
		Assert.Equal(750, Profile.gold);
		Buy("000Consumable03");
		Buy("000Consumable03");
		Assert.Same(Item("000Consumable03"), Get<ItemSlots>("ItemSlots").equippedItems[1]);
		StartPlay();

		PlayerController player = Globals.thePlayerController;
		// After 41 damage, the potion in Slot1 raises life to 90. The stock drops to 4 in prefs
		// and on the slot label.
		player.ApplyDamage(new DamageInfo(41, DamageInfo.ATTACK_TYPE.HIT));
		Run("tick 30", "click Slot1");
		Assert.Equal(90, player.life.CurrentValue);
		Assert.Equal(4, PlayerPrefs.GetInt("cons_potion_hp_QT"));
		Assert.Equal("4", Text("Slot1/Qt"));
		// Slot2 holds the damage potion. The first use lifts damage to 15 and the second use
		// empties the stack.
		Run("click Slot2");
		Assert.Equal(15, Stats.GetStatValue(StatType.Damage));
		Run("click Slot2");
		Assert.Equal(0, Item("000Consumable03").consumableCurrentQt);
		Run("click btnPause", "tick 1");
		// While paused, the empty potion is selected and placed in Slot3. After 21 seconds of play
		// damage is back at 10, so the boost is timed, and no engine errors may have been logged.
		Get<ItemSlots>("ItemSlots").SelectConsumable(Item("000Consumable03"));
		Run("click Slot3", "click ButtonResume");
		Assert.Same(Item("000Consumable03"), Get<ItemSlots>("ItemSlots").equippedItems[2]);
		Run("wait 21");
		Assert.Equal(10, Stats.GetStatValue(StatType.Damage));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ForgeUpgradesOrFailsKeepingTheCharge()
	{
		OpenStore();
		Profile.SetGold(1000);
		Profile.SetGem(10);
		// The weapon is bought, then equipped, and the third press opens the forge.
		Buy("00Weapon01");
		Buy("00Weapon01");
		Buy("00Weapon01");
		Assert.True(EngineHost.Find("ItemForge").activeSelf);
		// The material count reads 0 of 1 in red. The gem button then does nothing: the level
		// stays 0 and the gems stay at 10.
		Assert.Equal("[dd0000]0[ffffff]/1", Text("ItemForge/Material/Owned"));
		Run("click ItemForge/ButtonGem");
		Assert.Equal(0, Item("00Weapon01").itemLevel);
		Assert.Equal(10, Profile.gem);
		// The material button gives 3 of material 0 and leaves gold at 600.
		Run("click Material/ButtonMaterial");
		Assert.Equal(3, Profile.material[0]);
		Assert.Equal(600, Profile.gold);
		// A successful gem upgrade takes 3 gems (10 to 7) and 1 material (3 to 2), raises the
		// level to 1 and damage to 16. The level label then shows the next target, "Level 2".
		Run("click ItemForge/ButtonGem", "tick 60");
		Assert.Equal(1, Item("00Weapon01").itemLevel);
		Assert.Equal(7, Profile.gem);
		Assert.Equal(2, Profile.material[0]);
		Assert.Equal(16, Stats.GetStatValue(StatType.Damage));
		Assert.Equal("Upgrade succeeded!", Text("ItemForge/Title"));
		Run("click ItemForge/ButtonOk");
		Assert.Equal("Level 2", Text("ItemForge/LevelUpgrade"));

		// A gold success chance of 0 forces the gold route to fail. The attempt still charges:
		// gold goes from 600 to 300 and material 0 goes to 0, while the level stays 1 and the
		// title and red label report the failure.
		Item("00Weapon01").forgeUpgradeCost[1].goldSuccessChance = 0;
		Item("00Weapon01").forgeUpgradeCost[1].material = ItemForgeCost.UPGRADE_MATERIAL.Red;
		Run("click ItemForge/ButtonGold");
		Assert.Equal(1, Item("00Weapon01").itemLevel);
		Assert.Equal(300, Profile.gold);
		Assert.Equal(0, Profile.material[0]);
		Assert.Equal("Upgrade failed", Text("ItemForge/Title"));
		Assert.Equal("[dd0000]Level 1", Text("ItemForge/LevelUpgrade"));
	}

	[Fact]
	public void StatPointsApplyPerPointsNeeded()
	{
		OpenStore();
		// Damage rises only once enough points are spent. One point still shows 10, two show 11,
		// and after a reset all 4 points are back. Three points applied give 11 and one point on
		// hitpoints gives 110 max.
		PlayerPrefs.SetInt("statPoints", 4);
		StartPlay();
		Run("click WarriorButton", "click StatDamage/ButtonUp");
		Assert.Equal("[00cc00]10", Text("StatDamage/label_stat"));
		Run("click StatDamage/ButtonUp");
		Assert.Equal("[00cc00]11", Text("StatDamage/label_stat"));
		Run("click ButtonReset");
		Assert.Equal("4", Text("StatUpgrade/Points"));
		Run("click StatDamage/ButtonUp", "click StatDamage/ButtonUp", "click StatDamage/ButtonUp", "click StatHp/ButtonUp", "click ButtonApply");
		Assert.Equal(11, Stats.GetStatValue(StatType.Damage));
		Assert.Equal(110, Stats.GetStatMaxValue(StatType.Hp));
		Assert.Equal(0, Profile.statPoints);
		Assert.Equal(3, PlayerPrefs.GetInt("statPointSpent_Damage"));
		// Applying closes the panel and puts time scale back to 1.
		Assert.False(EngineHost.Find("StatUpgrade").activeSelf);
		Assert.Equal(1f, Time.timeScale);

		PlayerPrefs.SetInt("statPoints", 1);
		// After a reload the 3 spent points still count. One more point lifts damage to 12 and the
		// saved spend to 4.
		Run("load dungeon 1", "tick 2");
		OpenLevel(1);
		StartPlay();
		Assert.Equal(11, Stats.GetStatValue(StatType.Damage));
		Run("click WarriorButton", "click StatDamage/ButtonUp", "click ButtonApply");
		Assert.Equal(12, Stats.GetStatValue(StatType.Damage));
		Assert.Equal(4, PlayerPrefs.GetInt("statPointSpent_Damage"));
	}

	[Fact]
	public void SkillStoreBuysEquipsAndUpgrades()
	{
		OpenStore();
		Profile.SetGold(2000);
		// ButtonNext opens the skill store. Fireball is already owned at level 1 in slot 0.
		Run("click Store/ButtonNext", "tick 2");
		StoreSkill store = Get<StoreSkill>("01PanelSkills");
		Assert.Equal(1, PlayerPrefs.GetInt("SKILL_FIREBALL_LEVEL"));
		Assert.Equal("SKILL_FIREBALL", store.equippedSkillsID[0]);
		Run("click 01Skill_SKILL_EXPLOSION");
		Assert.Equal("Blue Wave", Text("_skill_details/label_name"));
		// Buying Blue Wave costs 300 (2000 to 1700) and puts it in the first free slot, index 1.
		Run("click Button_buy_skill");
		Assert.Equal(1700, Profile.gold);
		Assert.Equal(1, PlayerPrefs.GetInt("SKILL_EXPLOSION_LEVEL"));
		Assert.Equal("SKILL_EXPLOSION", store.equippedSkillsID[1]);
		// A second press on the owned skill opens the equip view. Choosing Slot4 moves the skill
		// to index 3 and clears index 1. Choosing Slot1 then puts it at index 0 and moves fireball
		// to index 1, which the Skill2 icon shows.
		Run("click Button_buy_skill", "click TableEquipSlots/Slot4");
		Assert.Equal("SKILL_EXPLOSION", store.equippedSkillsID[3]);
		Assert.Null(store.equippedSkillsID[1]);
		Run("click TableEquipSlots/Slot1");
		Assert.Equal("SKILL_EXPLOSION", store.equippedSkillsID[0]);
		Assert.Equal("SKILL_FIREBALL", store.equippedSkillsID[1]);
		Assert.Equal("SKILL_FIREBALL", Get<UISprite>("Skill2/Icon").spriteName);
		// The upgrade costs 200 (1700 to 1500), sets the skill to level 2 and sets its initial hit
		// to 20.
		Run("click _skill_equip/ButtonBack", "click ButtonGoToUpgrade", "click _skill_upgrade/ButtonUpgrade");
		Assert.Equal(2, PlayerPrefs.GetInt("SKILL_EXPLOSION_LEVEL"));
		Assert.Equal(1500, Profile.gold);
		Assert.Equal(20, EngineHost.Find("SKILL_EXPLOSION").GetComponent<Magic>().initialMagicHit);
	}

	[Fact]
	public void SkillsCastByManaHitEnemiesAndWaitWhileRespawning()
	{
		OpenStore();
		StartPlay();
		PlayerController player = Globals.thePlayerController;
		Assert.True(Get<UIButtonState>("Skill1").isEnabled);
		// "enter" triggers the spawn room with the warrior. Casting leaves mana at 85 and puts the
		// player in the SKILL state.
		Run("enter SpawnRoom warrior_opt", "wait 3", "click Skill1");
		Assert.Equal(85, player.mana.CurrentValue);
		Assert.Equal(STATE.SKILL, player.state);
		MagicFireball fireball = Get<MagicFireball>("SKILL_FIREBALL");
		Run("wait 0.7");
		Assert.Equal(FIREBALL_STATE.RUN, fireball.state);
		enemy01 enemy = Get<enemy01>("enemy01(Clone)");
		// The fireball's trigger is fired against the enemy, which must lose life. Two seconds
		// later the skill controller is Ready again.
		Run("enter SKILL_FIREBALL enemy01(Clone)");
		Assert.True(enemy.life < enemy.maxLife);
		Run("wait 2");
		Assert.Equal(SkillController.State.Ready, Get<SkillController>("warrior_opt").currentState);

		// 85 minus 75 leaves 10 mana, which is too little for a cast. The button greys out, the
		// click leaves mana at 10, and the bolts and implosion Init calls return false without
		// taking mana.
		Stats.AddStatValue(StatType.Mana, -75);
		Run("wait 0.6");
		Assert.False(Get<UIButtonState>("Skill1").isEnabled);
		Run("click Skill1");
		Assert.Equal(10, player.mana.CurrentValue);
		Assert.False(Get<MagicBolts>("SKILL_BOLTS").Init(Vector3.zero, Quaternion.identity, player, Stats));
		Assert.False(Get<MagicImplosion>("SKILL_IMPLOSION").Init(Vector3.zero, Quaternion.identity, player, Stats));
		Assert.Equal(10, player.mana.CurrentValue);

		Stats.AddStatValue(StatType.Mana, 100);
		Profile.SetGold(500);
		// After death and a paid revive, the skill is Blocked and a click takes no mana. After 3
		// seconds the cast works and mana goes from 100 to 85.
		Die();
		Run("click ButtonRevive", "click Skill1");
		Assert.Equal(100, player.mana.CurrentValue);
		Assert.Equal(SkillController.State.Blocked, Get<SkillController>("warrior_opt").currentState);
		Run("wait 3", "click Skill1");
		Assert.Equal(85, player.mana.CurrentValue);
	}
}
