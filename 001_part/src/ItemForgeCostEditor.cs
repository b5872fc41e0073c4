/// <summary>
/// One forge step as set in the editor: a gold and a gem price, each with its own success chance,
/// and the material both need.
/// </summary>
[System.Serializable]
public class ItemForgeCostEditor
{
	public ItemForgeCost.UPGRADE_MATERIAL material;
	public int materialCost;
	public int goldCost;
	public float goldSuccessChance;
	public int gemCost;
	public float gemSuccessChance;

	public ItemForgeCost TransformToItemForgeCost(ItemCost.CURRENCY_TYPE currency)
	{
		ItemForgeCost forgeCost = new ItemForgeCost();
		forgeCost.currency = currency;
		forgeCost.cost = currency == ItemCost.CURRENCY_TYPE.GEM ? gemCost : goldCost;
		forgeCost.successChance = currency == ItemCost.CURRENCY_TYPE.GEM ? gemSuccessChance : goldSuccessChance;
		forgeCost.material = material;
		forgeCost.materialCost = materialCost;
		return forgeCost;
	}
}
