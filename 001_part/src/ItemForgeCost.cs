/// <summary>
/// The price of one forge attempt in the chosen currency, with the material it uses and its
/// success chance in percent.
/// </summary>
[System.Serializable]
public class ItemForgeCost : ItemCost
{
	public enum UPGRADE_MATERIAL
	{
		Red,
		Green,
		Blue
	}

	public UPGRADE_MATERIAL material;
	public int materialCost;
	public float successChance;

	public static string UpgradeMaterialName(UPGRADE_MATERIAL material)
	{
		return Localization.instance.Get("STR_MATERIAL_" + material.ToString().ToUpper());
	}
}
