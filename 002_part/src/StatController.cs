using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A character's stats. Each entry has a base value and a base maximum (a maximum of 0 means
/// uncapped); modifiers held here change what CurrentValue and CurrentMaxValue read.
/// </summary>
public class StatController : MonoBehaviour
{
	[System.Serializable]
	public class StatEntry
	{
		public StatType StatName;
		public float StartingValue;
		public float StartingMaxValue;
		public StatClampType ClampType;

		[System.NonSerialized] public float value;
		[System.NonSerialized] public float maxValue;
		[System.NonSerialized] public List<StatModifier> modifiers = new List<StatModifier>();

		float Sum(StatModifierType type, bool ofMax)
		{
			float sum = 0;
			foreach (StatModifier mod in modifiers) {
				if (mod.ModifierType == type) {
					sum += type == StatModifierType.Percent ? (ofMax && maxValue > 0 ? maxValue : value) * mod.Amount / 100f : mod.Amount;
				}
			}
			return sum;
		}

		public float CurrentMaxValue
		{
			get
			{
				if (maxValue <= 0) {
					return 0;
				}
				return maxValue + Sum(StatModifierType.Additive, true) + Sum(StatModifierType.Percent, true) + Sum(StatModifierType.AdditiveMaxValue, true);
			}
		}

		public float CurrentValue
		{
			get
			{
				float current = value + Sum(StatModifierType.Additive, false) + Sum(StatModifierType.Percent, false);
				if (maxValue > 0) {
					current = Mathf.Min(current, CurrentMaxValue);
				}
				switch (ClampType) {
					case StatClampType.Round: return Mathf.RoundToInt(current);
					case StatClampType.Floor: return Mathf.FloorToInt(current);
				}
				return current;
			}
		}

		/// <summary>
		/// The base value never rises past what the maximum leaves room for.
		/// </summary>
		public void AddValue(float amount)
		{
			value += amount;
			if (maxValue > 0) {
				float room = CurrentMaxValue - Sum(StatModifierType.Additive, false) - Sum(StatModifierType.Percent, false);
				value = Mathf.Min(value, room);
			}
		}
	}

	public StatEntry[] stats = new StatEntry[0];
	bool initialized;

	void Awake()
	{
		Initialize();
	}

	void Initialize()
	{
		if (initialized) {
			return;
		}
		initialized = true;
		foreach (StatEntry entry in stats) {
			entry.value = entry.StartingValue;
			entry.maxValue = entry.StartingMaxValue;
			entry.modifiers = new List<StatModifier>();
		}
	}

	public StatEntry GetStatEntry(StatType stat)
	{
		Initialize();
		foreach (StatEntry entry in stats) {
			if (entry.StatName == stat) {
				return entry;
			}
		}
		Debug.LogError("(StatController) No " + stat + " stat on " + name);
		return null;
	}

	public float GetStatValue(StatType stat)
	{
		StatEntry entry = GetStatEntry(stat);
		return entry != null ? entry.CurrentValue : 0;
	}

	public float GetStatMaxValue(StatType stat)
	{
		StatEntry entry = GetStatEntry(stat);
		return entry != null ? entry.CurrentMaxValue : 0;
	}

	/// <summary>
	/// The base value, without what held modifiers add.
	/// </summary>
	public float GetStatStartingValue(StatType stat)
	{
		StatEntry entry = GetStatEntry(stat);
		return entry != null ? entry.value : 0;
	}

	public float GetStatStartingMaxValue(StatType stat)
	{
		StatEntry entry = GetStatEntry(stat);
		return entry != null ? entry.maxValue : 0;
	}

	public void AddStatValue(StatEntry entry, float amount)
	{
		entry.AddValue(amount);
	}

	public void AddStatValue(StatType stat, float amount)
	{
		StatEntry entry = GetStatEntry(stat);
		if (entry != null) {
			entry.AddValue(amount);
		}
	}

	public void AddStatMaxValue(StatType stat, float amount)
	{
		StatEntry entry = GetStatEntry(stat);
		if (entry != null) {
			entry.maxValue += amount;
		}
	}

	/// <summary>
	/// Instant modifiers change the value once and are not held.
	/// </summary>
	public void AddModifier(StatModifier mod)
	{
		StatEntry entry = GetStatEntry(mod.StatName);
		if (entry == null) {
			return;
		}
		if (mod.ModifierType == StatModifierType.Instant) {
			entry.AddValue(mod.Amount);
		} else {
			entry.modifiers.Add(mod);
		}
	}

	public void RemoveModifier(StatModifier mod)
	{
		StatEntry entry = GetStatEntry(mod.StatName);
		if (entry == null) {
			return;
		}
		int index = entry.modifiers.FindIndex(held => held.Matches(mod));
		if (index >= 0) {
			entry.modifiers.RemoveAt(index);
			entry.AddValue(0);
		}
	}

	void Update()
	{
		foreach (StatEntry entry in stats) {
			foreach (StatModifier mod in entry.modifiers.ToArray()) {
				if (mod.ModifierType == StatModifierType.AdditivePerSecond) {
					entry.AddValue(mod.Amount * Time.deltaTime);
				}
				if (mod.Duration > 0) {
					mod.Duration -= Time.deltaTime;
					if (mod.Duration <= 0) {
						mod.Duration = 0;
						entry.modifiers.Remove(mod);
						entry.AddValue(0);
					}
				}
			}
		}
	}
}
