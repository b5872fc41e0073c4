using UnityEngine;

/// <summary>
/// The player's wallet and progress: gold, gems, forge materials and stat points, kept in
/// PlayerPrefs. Gold and gems live in memory and are mirrored to their prefs on every change.
/// </summary>
public class Profile
{
	public const string PLAYERPREF_WEAPON = "Current Weapon";
	public const string PLAYERPREF_ARMOR = "Current Armor";
	const string GOLD_KEY = "gold";
	const string GEM_KEY = "gem";
	const string STAT_POINTS_KEY = "statPoints";
	const string MATERIAL_KEY = "material_";

	public static int gold;
	public static int gem;
	public static int currentWeapon;
	public static int currentArmor;
	public static bool levelHasStarted;

	public static int statPoints
	{
		get { return PlayerPrefs.GetInt(STAT_POINTS_KEY, 0); }
	}

	/// <summary>
	/// Owned forge stones, indexed by ItemForgeCost.UPGRADE_MATERIAL.
	/// </summary>
	public static int[] m_material
	{
		get
		{
			int[] owned = new int[System.Enum.GetValues(typeof(ItemForgeCost.UPGRADE_MATERIAL)).Length];
			for (int i = 0; i < owned.Length; i++) {
				owned[i] = PlayerPrefs.GetInt(MATERIAL_KEY + i, 0);
			}
			return owned;
		}
	}

	public static int[] material
	{
		get { return m_material; }
	}

	public static void SetGold(int amount)
	{
		gold = amount;
		PlayerPrefs.SetInt(GOLD_KEY, gold);
	}

	public static void SetGem(int amount)
	{
		gem = amount;
		PlayerPrefs.SetInt(GEM_KEY, gem);
	}

	public static void AddGold(int amount)
	{
		AddGold(amount, false);
	}

	public static void AddGold(int amount, bool save)
	{
		SetGold(gold + amount);
		if (save) {
			PlayerPrefs.Save();
		}
	}

	public static void AddGem(int amount)
	{
		AddGem(amount, false);
	}

	public static void AddGem(int amount, bool save)
	{
		SetGem(gem + amount);
		if (save) {
			PlayerPrefs.Save();
		}
	}

	public static void SaveGold()
	{
		PlayerPrefs.SetInt(GOLD_KEY, gold);
		PlayerPrefs.SetInt(GEM_KEY, gem);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// True when the wallet holds the price; a short wallet shows the not-enough popup when asked.
	/// </summary>
	public static bool CheckCurrency(ItemCost cost, bool showPopup)
	{
		bool gems = cost.currency == ItemCost.CURRENCY_TYPE.GEM;
		bool enough = (gems ? gem : gold) >= cost.cost;
		if (!enough && showPopup) {
			PopUpManager.GetInstance().Show(Localization.instance.Get("STR_NOT_ENOUGH_TITLE"),
				Localization.instance.Get(gems ? "STR_NOT_ENOUGH_GEMS" : "STR_NOT_ENOUGH_GOLD"), PopUpManager.PopUpButtons.OK);
		}
		return enough;
	}

	/// <summary>
	/// Takes the price and saves; refuses, taking nothing, when the wallet is short.
	/// </summary>
	public static bool Charge(ItemCost cost)
	{
		if (!CheckCurrency(cost, false)) {
			return false;
		}
		if (cost.currency == ItemCost.CURRENCY_TYPE.GEM) {
			AddGem(-cost.cost, true);
		} else {
			AddGold(-cost.cost, true);
		}
		return true;
	}

	/// <summary>
	/// A forge attempt needs both its price and its material; either short refuses the whole charge.
	/// </summary>
	public static bool Charge(ItemForgeCost cost)
	{
		if (material[(int)cost.material] < cost.materialCost || !CheckCurrency(cost, false)) {
			return false;
		}
		AddMaterial(cost.material, -cost.materialCost);
		return Charge((ItemCost)cost);
	}

	public static void AddMaterial(ItemForgeCost.UPGRADE_MATERIAL type, int amount)
	{
		PlayerPrefs.SetInt(MATERIAL_KEY + (int)type, material[(int)type] + amount);
	}

	public static void SaveMaterial()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Grants the points of the stars a level newly earns, read against the stars saved for it.
	/// </summary>
	public static void AddLevelStatPoints(int levelIndex, string worldId, int stars)
	{
		int savedStars = PlayerPrefs.GetInt("level_0" + levelIndex + "_world_" + worldId, 0);
		if (stars > savedStars) {
			PlayerPrefs.SetInt(STAT_POINTS_KEY, statPoints + (stars - savedStars) * Constants.STAT_POINTS_PER_STAR);
			PlayerPrefs.Save();
		}
	}

	public static void RemoveStatPoints(int points)
	{
		PlayerPrefs.SetInt(STAT_POINTS_KEY, statPoints - points);
		PlayerPrefs.Save();
	}
}
