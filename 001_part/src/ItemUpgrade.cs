/*
 * Builds static lookup tables that map stat types to upgrade kinds and upgrade kinds to icon
 * sprite names, and reads a stat's amount at a given level from an item's buffs or from a skill.
 * Awake fills the tables, so an instance must have woken before other code reads them; ItemForge
 * reads statIconsDct for its row icons. The two GetAmountByType overloads route each upgrade kind
 * to a getter on Skill or to one of two FindAmountFromBuffArray overloads, which search a
 * per-level modifier array.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemUpgrade : MonoBehaviour {
	
	public enum UpgradeType
	{
		Armor,
		Damage,
		HP,
		Mana,
		SkillPower,
		
		SkillDamage,
		SkillManaCost,
		SkillDuration,
		VampirismHP,
		CasterBuffDamage,
		CasterBuffHP,
		CasterBuffMana,
		CasterBuffArmor,
		CasterBuffSkillPower,
		EnemyBuffDamage,
		EnemyBuffHP,
		EnemyBuffMana,
		EnemyBuffArmor,
		EnemyBuffSkillPower,
	}
	
	/// <summary>
	/// These dictionaries are static and shared by every instance. Awake assigns through the
	/// indexer, so running it again overwrites entries and does not throw on duplicate keys.
	/// </summary>
	public static Dictionary<StatType, ItemUpgrade.UpgradeType> statBuffsDct = new Dictionary<StatType, ItemUpgrade.UpgradeType>();
	public static Dictionary<StatType, ItemUpgrade.UpgradeType> casterBuffsDct = new Dictionary<StatType, ItemUpgrade.UpgradeType>();
	public static Dictionary<StatType, ItemUpgrade.UpgradeType> enemyBuffsDct = new Dictionary<StatType, ItemUpgrade.UpgradeType>();
	public static Dictionary<ItemUpgrade.UpgradeType, string> statIconsDct = new Dictionary<ItemUpgrade.UpgradeType, string>();
	
	private void Awake()
	{
		statBuffsDct[StatType.ARMOR]		= ItemUpgrade.UpgradeType.Armor;
		statBuffsDct[StatType.DAMAGE]		= ItemUpgrade.UpgradeType.Damage;
		statBuffsDct[StatType.HP]			= ItemUpgrade.UpgradeType.HP;
		statBuffsDct[StatType.MANA]			= ItemUpgrade.UpgradeType.Mana;
		statBuffsDct[StatType.SKILLPOWER]	= ItemUpgrade.UpgradeType.SkillPower;

		casterBuffsDct[StatType.DAMAGE]		= ItemUpgrade.UpgradeType.CasterBuffDamage;
		casterBuffsDct[StatType.HP]			= ItemUpgrade.UpgradeType.CasterBuffHP;
		casterBuffsDct[StatType.MANA]		= ItemUpgrade.UpgradeType.CasterBuffMana;
		casterBuffsDct[StatType.ARMOR]		= ItemUpgrade.UpgradeType.CasterBuffArmor;
		casterBuffsDct[StatType.SKILLPOWER]	= ItemUpgrade.UpgradeType.CasterBuffSkillPower;

		enemyBuffsDct[StatType.DAMAGE]		= ItemUpgrade.UpgradeType.EnemyBuffDamage;
		enemyBuffsDct[StatType.HP]			= ItemUpgrade.UpgradeType.EnemyBuffHP;
		enemyBuffsDct[StatType.MANA]		= ItemUpgrade.UpgradeType.EnemyBuffMana;
		enemyBuffsDct[StatType.ARMOR]		= ItemUpgrade.UpgradeType.EnemyBuffArmor;
		enemyBuffsDct[StatType.SKILLPOWER]	= ItemUpgrade.UpgradeType.EnemyBuffSkillPower;

		// Several upgrade kinds share one sprite: the base stat, the caster buff and the enemy
		// buff for the same stat all use the same icon.
		statIconsDct[ItemUpgrade.UpgradeType.Armor]			= "stats_armor"; //ARMOUR
		statIconsDct[ItemUpgrade.UpgradeType.Damage]		= "stats_damage"; //DAMAGE
		statIconsDct[ItemUpgrade.UpgradeType.HP]			= "stats_hp"; //HP
		statIconsDct[ItemUpgrade.UpgradeType.Mana]			= "stats_mana"; //MANA
		statIconsDct[ItemUpgrade.UpgradeType.SkillPower]	= "stats_skills"; //SKILL POWER

		//Skill Modifiers:
		statIconsDct[ItemUpgrade.UpgradeType.SkillDamage]		= "stats_skilldamage"; //DAMAGE
		statIconsDct[ItemUpgrade.UpgradeType.SkillManaCost]		= "stats_mana"; //MANA COST
		statIconsDct[ItemUpgrade.UpgradeType.SkillDuration]		= "stats_duration"; //SKILL DURATION
		statIconsDct[ItemUpgrade.UpgradeType.VampirismHP]		= "stats_vampirism"; //VAMPIRISM
		statIconsDct[ItemUpgrade.UpgradeType.CasterBuffDamage]	= "stats_damage"; //DAMAGE INCREASE
		statIconsDct[ItemUpgrade.UpgradeType.CasterBuffHP]		= "stats_hp"; //HP INCREASE
		statIconsDct[ItemUpgrade.UpgradeType.CasterBuffMana]	= "stats_mana"; //MANA INCREASE
		statIconsDct[ItemUpgrade.UpgradeType.CasterBuffArmor]	= "stats_armor"; //ARMOUR INCREASE
		statIconsDct[ItemUpgrade.UpgradeType.CasterBuffSkillPower]	= "stats_skills"; //SKILL POWER INCREASE
		statIconsDct[ItemUpgrade.UpgradeType.EnemyBuffDamage]		= "stats_damage"; //ENEMY DAMAGE
		statIconsDct[ItemUpgrade.UpgradeType.EnemyBuffHP]			= "stats_hp"; //ENEMY HP
		statIconsDct[ItemUpgrade.UpgradeType.EnemyBuffMana]			= "stats_mana"; //ENEMY MANA
		statIconsDct[ItemUpgrade.UpgradeType.EnemyBuffArmor]		= "stats_armor"; //ENEMY ARMOR
		statIconsDct[ItemUpgrade.UpgradeType.EnemyBuffSkillPower]	= "stats_skills"; //ENEMY SKILL POWER
	}
	
	/// <summary>
	/// Handles only the five base stat kinds. Any skill-related kind falls to the default and
	/// returns 0 without logging.
	/// </summary>
	public float GetAmountByType(UpgradeType type, ItemBuffs buffs, int level)
	{
		switch (type)
		{
		case UpgradeType.Armor:
			return FindAmountFromBuffArray(buffs.buffsByLevel, StatType.ARMOR, level);
		case UpgradeType.Damage:
			return FindAmountFromBuffArray(buffs.buffsByLevel, StatType.DAMAGE, level);
		case UpgradeType.HP:
			return FindAmountFromBuffArray(buffs.buffsByLevel, StatType.HP, level);
		case UpgradeType.Mana:
			return FindAmountFromBuffArray(buffs.buffsByLevel, StatType.MANA, level);
		case UpgradeType.SkillPower:
			return FindAmountFromBuffArray(buffs.buffsByLevel, StatType.SKILLPOWER, level);
		default:
			return 0;
		}
	}

	/// <summary>
	/// Skill damage, mana cost and duration come straight from the skill. Vampirism is matched by
	/// modifier type, and the other buff kinds by stat name in the caster or enemy buff arrays. The
	/// five base stat kinds return 0.
	/// </summary>
	public float GetAmountByType(UpgradeType type, Skill skill, int level)
	{
		switch (type)
		{
		case UpgradeType.SkillDamage:
			return skill.GetSkillDamage(level);
		case UpgradeType.SkillManaCost:
			return skill.GetManaCost(level);
		case UpgradeType.SkillDuration:
			return skill.GetSkillDuration(level);
		case UpgradeType.VampirismHP:
			return FindAmountFromBuffArray(skill.casterBuffs, StatModifierType.VAMPIRISM, level);
		case UpgradeType.CasterBuffDamage:
			return FindAmountFromBuffArray(skill.casterBuffs, StatType.DAMAGE, level);
		case UpgradeType.CasterBuffHP:
			return FindAmountFromBuffArray(skill.casterBuffs, StatType.HP, level);
		case UpgradeType.CasterBuffMana:
			return FindAmountFromBuffArray(skill.casterBuffs, StatType.MANA, level);
		case UpgradeType.CasterBuffArmor:
			return FindAmountFromBuffArray(skill.casterBuffs, StatType.ARMOR, level);
		case UpgradeType.CasterBuffSkillPower:
			return FindAmountFromBuffArray(skill.casterBuffs, StatType.SKILLPOWER, level);
			
		case UpgradeType.EnemyBuffDamage:
			return FindAmountFromBuffArray(skill.enemyBuffs, StatType.DAMAGE, level);
		case UpgradeType.EnemyBuffHP:
			return FindAmountFromBuffArray(skill.enemyBuffs, StatType.HP, level);
		case UpgradeType.EnemyBuffMana:
			return FindAmountFromBuffArray(skill.enemyBuffs, StatType.MANA, level);
		case UpgradeType.EnemyBuffArmor:
			return FindAmountFromBuffArray(skill.enemyBuffs, StatType.ARMOR, level);
		case UpgradeType.EnemyBuffSkillPower:
			return FindAmountFromBuffArray(skill.enemyBuffs, StatType.SKILLPOWER, level);
		default:
			return 0;
		}
	}
	
	/// <summary>
	/// Returns the amount for the first entry whose stat name matches. A null or empty array, or no
	/// match, logs an error and returns 0.
	/// </summary>
	private float FindAmountFromBuffArray(StatModifierByLevel[] buffArray, StatType type, int level)
	{
		// Sanity Check
		bool found = false;
		// Iteration
		if (buffArray != null && buffArray.Length > 0)
		{
			for (int i = 0; i < buffArray.Length; i++)
			{
				if (buffArray[i].StatName == type)
				{
					found = true;
					// Level is 1-based here: level 1 reads Amount[0] and level 3 reads Amount[2].
					// A level of 0 or one past the array's length throws.
					return buffArray[i].Amount[level - 1];
				}
			}
		}
		
		if (!found)
		{
			Debug.LogError("(ItemUpgrade:FindAmountFromBuffArray) Couldn't find a(n) " + type + " buff in " + buffArray);
		}
		return 0;
	}
	
	/// <summary>
	/// Same search as the overload above, but matched on the modifier type instead of the stat
	/// name.
	/// </summary>
	private float FindAmountFromBuffArray(StatModifierByLevel[] buffArray, StatModifierType type, int level)
	{
		// Sanity Check
		bool found = false;
		// Iteration
		if (buffArray != null && buffArray.Length > 0)
		{
			for (int i = 0; i < buffArray.Length; i++)
			{
				if (buffArray[i].ModifierType == type)
				{
					found = true;
					return buffArray[i].Amount[level - 1];
				}
			}
		}
		
		if (!found)
		{
			Debug.LogError("(ItemUpgrade:FindAmountFromBuffArray) Couldn't find a(n) " + type + " buff in " + buffArray);
		}
		return 0;
	}
	
	public bool StatAmountChanges(UpgradeType type, Skill skill)
	{
		// Compares level 1 with the maximum level. For example, 10 at both levels gives false. A
		// kind that is missing also gives false (0 against 0) after logging errors for both
		// lookups.
		return (GetAmountByType(type, skill, 1) != GetAmountByType(type, skill, Constants.MAX_ITEM_LEVEL)); 
	}
}
