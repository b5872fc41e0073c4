/// <summary>
/// Enums for stat rounding, modifier kinds and stat types, with aliases.
/// </summary>
public enum StatClampType
{
	RawFloat,
	Round,
	Floor
}


public enum StatModifierType
{
	Additive,
	AdditivePerSecond,
	AdditiveMaxValue,
	Instant,
	Percent,
	/// <summary>
	/// Each alias shares the value of an earlier member, so FlatBonus == Additive and they cannot
	/// be told apart at run time.
	/// </summary>
	FlatBonus = Additive,
	Fixed = Additive,
	PerSecond = AdditivePerSecond,
	OverTime = AdditivePerSecond,
	Max = AdditiveMaxValue,
	MaxCap = AdditiveMaxValue,
	Permanent = AdditiveMaxValue,
	Value = Instant,
	STATIC = Instant,
	VAMPIRISM = Percent
}


public enum StatType
{
	Hp,
	Mana,
	Damage,
	Armor,
	SkillPower,
	MovementSpeed,
	/// <summary>
	/// These alias names map onto the six base stats, as Hp, Mana and so on.
	/// </summary>
	HP = Hp,
	LIFE = Hp,
	MaxHitpoints = Hp,
	MANA = Mana,
	DAMAGE = Damage,
	ATTACK = Damage,
	ARMOR = Armor,
	SKILLPOWER = SkillPower,
	DMG_BOOST = SkillPower
}
