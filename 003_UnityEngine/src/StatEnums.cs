/// <summary>
/// This controls how a stat value is reduced: kept raw, rounded, or floored.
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
	Instant
}


public enum StatType
{
	Hp,
	Mana,
	Damage,
	Armor,
	SkillPower,
	MovementSpeed
}
