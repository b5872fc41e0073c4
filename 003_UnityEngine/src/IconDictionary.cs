/*
 * Builds static lookup tables that map game IDs, stat types and upgrade materials to icon names.
 * The names cannot be derived from the IDs. Awake fills all five tables with indexer assignments,
 * so running it again overwrites entries instead of throwing on duplicate keys. The dictionaries
 * are static, so every instance shares them and any code can read them once an IconDictionary has
 * woken. Before that they are empty, and an indexer lookup throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class IconDictionary : MonoBehaviour
{
	/// <summary>
	/// Maps weapon IDs to icon names. Values can differ from their keys in case or separator, e.g.
	/// "weapons.008" maps to "weapon_008" and "barbarian_club_02" to "Barbarian_club_02".
	/// </summary>
	public static Dictionary<string, string> weaponID_IconsDct = new Dictionary<string, string>();
	/// <summary>
	/// Values are short set codes, not full names: a "_b" key suffix becomes a "B" suffix, e.g.
	/// "barbarian_set_03_b" maps to "3B".
	/// </summary>
	public static Dictionary<string, string> armorID_IconsDct = new Dictionary<string, string>();
	/// <summary>
	/// Maps potion, enchant and accessory IDs. A plain ID usually gets the "_light" icon and its
	/// "+" or "2" variant the full one, e.g. "acc_hp" maps to "0032_ring_light_128" and "acc_hp2"
	/// to "0032_ring_128".
	/// </summary>
	public static Dictionary<string, string> consumableID_IconsDct = new Dictionary<string, string>();
	/// <summary>
	/// Covers only the five StatType values set in Awake; other stat types have no entry.
	/// </summary>
	public static Dictionary<StatType, string> statName_IconsDct = new Dictionary<StatType, string>();
	/// <summary>
	/// Three upgrade materials map to crystal icon names; the numeric suffixes are not consecutive.
	/// </summary>
	public static Dictionary<ItemForgeCost.UPGRADE_MATERIAL, string> material_IconsDct = new Dictionary<ItemForgeCost.UPGRADE_MATERIAL, string>();
	/// <summary>
	/// Filling happens in Awake, so the tables are ready before this object's Start and before
	/// Start of other objects loaded with it.
	/// </summary>
	private void Awake()
	{
		IconDictionary.weaponID_IconsDct["dwarf_axe_02"] = "dwarf_axe_02";
		IconDictionary.weaponID_IconsDct["barbarian_club_02"] = "Barbarian_club_02";
		IconDictionary.weaponID_IconsDct["barbarian_sword_03"] = "barbarian_sword_03";
		IconDictionary.weaponID_IconsDct["barbarian_axe_02"] = "barbarian_axe_02";
		IconDictionary.weaponID_IconsDct["weapons.008"] = "weapon_008";
		IconDictionary.weaponID_IconsDct["orc_sword"] = "orc_sword";
		IconDictionary.weaponID_IconsDct["dwarf_axe_05"] = "dwarf_axe_05";
		IconDictionary.weaponID_IconsDct["weapons.001"] = "weapons_001";
		IconDictionary.weaponID_IconsDct["barbarian_hammer_01"] = "Barbarian_hammer_01";
		IconDictionary.weaponID_IconsDct["goblin_axe"] = "goblin_axe";
		IconDictionary.weaponID_IconsDct["barbarian_club_03"] = "Barbarian_club_03";
		IconDictionary.weaponID_IconsDct["barbarian_sword_04"] = "barbarian_sword_04";
		IconDictionary.weaponID_IconsDct["weapons.011"] = "weapons_011";
		IconDictionary.armorID_IconsDct["barbarian_set_02"] = "2";
		IconDictionary.armorID_IconsDct["barbarian_set_03"] = "3";
		IconDictionary.armorID_IconsDct["barbarian_set_04"] = "4";
		IconDictionary.armorID_IconsDct["barbarian_set_05"] = "5";
		IconDictionary.armorID_IconsDct["barbarian_set_02_b"] = "2B";
		IconDictionary.armorID_IconsDct["barbarian_set_03_b"] = "3B";
		IconDictionary.armorID_IconsDct["barbarian_set_04_b"] = "4B";
		IconDictionary.armorID_IconsDct["barbarian_set_05_b"] = "5B";
		IconDictionary.consumableID_IconsDct["cons_potion_hp"] = "0035_healpotion_light_128";
		IconDictionary.consumableID_IconsDct["cons_potion_hp+"] = "0035_healpotion_128";
		IconDictionary.consumableID_IconsDct["cons_potion_mana"] = "0106_manapotion_light_128";
		IconDictionary.consumableID_IconsDct["cons_potion_mana+"] = "0106_manapotion_128";
		IconDictionary.consumableID_IconsDct["cons_potion_damage"] = "0034_poisonpotion_light_128";
		IconDictionary.consumableID_IconsDct["cons_potion_damage+"] = "0034_poisonpotion_128";
		IconDictionary.consumableID_IconsDct["cons_potion_armor"] = "0009_cuirass_128";
		IconDictionary.consumableID_IconsDct["cons_potion_armor+"] = "0087_Cloth_Chest_Armor_128";
		IconDictionary.consumableID_IconsDct["cons_potion_power"] = "0102_bloodRune_light_128";
		IconDictionary.consumableID_IconsDct["cons_potion_power+"] = "0102_bloodRune_128";
		IconDictionary.consumableID_IconsDct["cons_potion_mana_regen"] = "0036_magicgizmo_light_128";
		IconDictionary.consumableID_IconsDct["cons_potion_mana_regen+"] = "0036_magicgizmo_128";
		IconDictionary.consumableID_IconsDct["cons_enchant_HP"] = "0040_holyman_128";
		IconDictionary.consumableID_IconsDct["cons_enchant_Mana"] = "0084_priest_spells_128";
		IconDictionary.consumableID_IconsDct["cons_enchant_Speed"] = "0090_Leather_Boots_128";
		IconDictionary.consumableID_IconsDct["acc_hp"] = "0032_ring_light_128";
		IconDictionary.consumableID_IconsDct["acc_hp2"] = "0032_ring_128";
		IconDictionary.consumableID_IconsDct["acc_mana"] = "0031_runestone_light_128";
		IconDictionary.consumableID_IconsDct["acc_mana2"] = "0031_runestone_128";
		IconDictionary.consumableID_IconsDct["acc_skill"] = "0014_magicbook_light_128";
		IconDictionary.consumableID_IconsDct["acc_skill2"] = "0014_magicbook_128";
		IconDictionary.consumableID_IconsDct["acc_attack"] = "0000_poisondagger_light_128";
		IconDictionary.consumableID_IconsDct["acc_attack2"] = "0000_poisondagger_128";
		IconDictionary.consumableID_IconsDct["acc_armor"] = "0016_magicnecklace_light_128";
		IconDictionary.consumableID_IconsDct["acc_armor2"] = "0016_magicnecklace_128";
		IconDictionary.statName_IconsDct[StatType.Armor] = "stats_armor";
		IconDictionary.statName_IconsDct[StatType.Hp] = "stats_hp";
		IconDictionary.statName_IconsDct[StatType.Mana] = "stats_mana";
		IconDictionary.statName_IconsDct[StatType.Damage] = "stats_damage";
		IconDictionary.statName_IconsDct[StatType.SkillPower] = "stats_skills";
		IconDictionary.material_IconsDct[ItemForgeCost.UPGRADE_MATERIAL.Red] = "Spinel Crystal01";
		IconDictionary.material_IconsDct[ItemForgeCost.UPGRADE_MATERIAL.Green] = "Spinel Crystal03";
		IconDictionary.material_IconsDct[ItemForgeCost.UPGRADE_MATERIAL.Blue] = "Spinel Crystal04";
	}
}
