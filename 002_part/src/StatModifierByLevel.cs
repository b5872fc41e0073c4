/// <summary>
/// A stat modifier whose amount depends on the item or skill level; Amount holds one entry per
/// level.
/// </summary>
[System.Serializable]
public class StatModifierByLevel
{
	public StatType StatName;
	public StatModifierType ModifierType;
	public float[] Amount = new float[Constants.MAX_ITEM_LEVEL + 1];

	public StatModifier TransformToStatModifier(int level)
	{
		return TransformToStatModifier(level, 0);
	}

	public StatModifier TransformToStatModifier(int level, float duration)
	{
		return new StatModifier(StatName, ModifierType, Amount[level], duration);
	}
}
