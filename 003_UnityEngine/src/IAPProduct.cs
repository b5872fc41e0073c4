/// <summary>
/// A store product as the billing service describes it, with its price already formatted.
/// </summary>
public class IAPProduct
{
	public string productID;
	public string price;
}
