/// <summary>
/// One hit: its damage, what kind of attack dealt it, and whether it pushes the target back.
/// </summary>
[System.Serializable]
public class DamageInfo
{
	public enum ATTACK_TYPE
	{
		HIT,
		MELEE,
		ARROW,
		MAGIC,
		MAGE_FIRE1,
		PALADIN_RED,
		PALADIN_GREEN,
		PALADIN_BLUE,
		PALADIN_YELLOW
	}

	public float damage;
	public ATTACK_TYPE attackType;
	public bool pushBack;

	public DamageInfo(float damage, ATTACK_TYPE attackType)
	{
		this.damage = damage;
		this.attackType = attackType;
	}
}
