/// <summary>
/// A price in one currency. COIN and GEMS are other spellings of GOLD and GEM.
/// </summary>
[System.Serializable]
public class ItemCost
{
	public enum CURRENCY_TYPE
	{
		GOLD,
		GEM,
		COIN = GOLD,
		Coin = GOLD,
		Gem = GEM,
		GEMS = GEM
	}

	public int cost;
	public CURRENCY_TYPE currency;

	public ItemCost()
	{
	}

	public ItemCost(int cost, CURRENCY_TYPE currency)
	{
		this.cost = cost;
		this.currency = currency;
	}
}
