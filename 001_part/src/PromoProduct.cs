/// <summary>
/// A consumable that a promotion's purchase adds: its item id and quantity, and the product that
/// sells it.
/// </summary>
[System.Serializable]
public class PromoProduct
{
	public string productID;
	public string id;
	public int qt;
}
