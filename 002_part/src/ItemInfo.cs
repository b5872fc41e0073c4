/// <summary>
/// Identifies an equipment piece by its index in the player's item arrays.
/// </summary>
[System.Serializable]
public class ItemInfo
{
	public int itemIndex;
}
