using UnityEngine;

/// <summary>
/// A learnable skill: its damage, mana cost and duration for each level (level 1 is entry 0), the
/// buffs it gives its caster and its enemies, and the Magic on the same object that casts it.
/// </summary>
public class Skill : MonoBehaviour
{
	public string skillID;
	public int skillLevel = 1;
	public float[] damage = new float[Constants.MAX_ITEM_LEVEL];
	public float[] manaCost = new float[Constants.MAX_ITEM_LEVEL];
	public float[] duration = new float[Constants.MAX_ITEM_LEVEL];
	public StatModifierByLevel[] casterBuffs = new StatModifierByLevel[0];
	public StatModifierByLevel[] enemyBuffs = new StatModifierByLevel[0];
	public Magic magic;

	void Awake()
	{
		if (magic == null) {
			magic = GetComponent<Magic>();
		}
		SetSkillLevel(skillLevel);
	}

	/// <summary>Level 0 (a skill not bought yet) reads level 1's entry, and a level past the table its last.</summary>
	static int Index(float[] values, int level)
	{
		return Mathf.Clamp(level - 1, 0, values.Length - 1);
	}

	public float GetSkillDamage(int level)
	{
		return damage[Index(damage, level)];
	}

	public float GetManaCost(int level)
	{
		return manaCost[Index(manaCost, level)];
	}

	public float GetSkillDuration(int level)
	{
		return duration[Index(duration, level)];
	}

	/// <summary>
	/// Hands the level's numbers to the Magic, so a cast uses the level the skill has reached.
	/// </summary>
	public void SetSkillLevel(int level)
	{
		skillLevel = level;
		if (magic == null) {
			magic = GetComponent<Magic>();
		}
		if (magic != null) {
			magic.SetMagicLevel(skillLevel);
			magic.initialMagicHit = GetSkillDamage(skillLevel);
			magic.initialManaCost = GetManaCost(skillLevel);
			magic.initialMagicDuration = GetSkillDuration(skillLevel);
		}
	}

	/// <summary>
	/// The caster buffs at this skill's level, lasting the skill's duration.
	/// </summary>
	public void ApplyCasterBuffs(StatController caster)
	{
		foreach (StatModifierByLevel buff in casterBuffs) {
			caster.AddModifier(buff.TransformToStatModifier(skillLevel - 1, GetSkillDuration(skillLevel)));
		}
	}
}
