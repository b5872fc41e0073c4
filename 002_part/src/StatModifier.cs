/// <summary>
/// A change to one stat: Additive adds to the value (and to the maximum of a stat that has one),
/// Percent adds that percentage of the stat's base, AdditiveMaxValue raises the maximum,
/// AdditivePerSecond adds its amount every second and Instant changes the value once. A positive
/// Duration counts down while the modifier is held and removes it at zero; zero lasts until it
/// is removed.
/// </summary>
[System.Serializable]
public class StatModifier
{
	public StatType StatName;
	public StatModifierType ModifierType;
	public float Amount;
	public float Duration;

	public StatModifier(StatType statName, StatModifierType modifierType, float amount) : this(statName, modifierType, amount, 0)
	{
	}

	public StatModifier(StatType statName, StatModifierType modifierType, float amount, float duration)
	{
		StatName = statName;
		ModifierType = modifierType;
		Amount = amount;
		Duration = duration;
	}

	public object Clone()
	{
		return MemberwiseClone();
	}

	/// <summary>
	/// Same stat, type and amount: a clone made for removal matches the modifier it copies.
	/// </summary>
	public bool Matches(StatModifier other)
	{
		return other != null && other.StatName == StatName && other.ModifierType == ModifierType && other.Amount == Amount;
	}
}
