/*
 * Drives a forge panel that shows one store item's current and next-level stats and its upgrade
 * costs, and lets the player pay gold or gems for an upgrade attempt or buy forge material. Init
 * records the item, picks the cost entry for its current level and the buff source for its type,
 * then calls UpdateShow to redraw every label, sprite and stat row from that state. UpgradeItem
 * converts the chosen cost, asks the item to upgrade, and on a random failure or a success
 * switches the panel into a feedback view through ShowFeedback. The OK handler calls Init again to
 * bring the cost view back. Awake has to run first, since it caches the per-row stat widgets that
 * UpdateShow and ShowFeedback write into.
 */
using UnityEngine;
using System.Collections;

public class ItemForge : MonoBehaviour {
	[HideInInspector]
	public UILabel titleLabel;

	public GameObject itemGO;
	[HideInInspector]
	public UISprite weaponSprite;
	[HideInInspector]
	public UISprite armorSprite;
	[HideInInspector]
	public UISprite accessorySprite;
	[HideInInspector]
	public UISprite accessorySpriteBorder;

	public GameObject effectsCamera;
	public ParticleSystem itemEffect;

	public GameObject goldButton;
	public GameObject gemButton;
	public GameObject okButton;
	public UILabel goldButtonValue;
	public UILabel goldButtonSuccess;
	public UILabel gemButtonValue;
	public UILabel gemButtonSuccess;

	public GameObject materialGO;
	[HideInInspector]
	public UISprite materialSprite;
	[HideInInspector]
	public UILabel materialLabel;

	[HideInInspector]
	public UILabel levelCurrentLabel;
	[HideInInspector]
	public UILabel levelUpgradeLabel;

	[HideInInspector]
	public GameObject forgeStatsGrid;
	/// <summary>
	/// These four arrays run in parallel: slot i of each belongs to the same child row of
	/// forgeStatsGrid, as Awake fills them.
	/// </summary>
	private Transform[] forgeStatsList = new Transform[Constants.MAX_ITEM_STATS_TO_SHOW_ON_FORGE];
	private UISprite[] forgeStatIcon = new UISprite[Constants.MAX_ITEM_STATS_TO_SHOW_ON_FORGE];
	private UILabel[] forgeCurrentStats = new UILabel[Constants.MAX_ITEM_STATS_TO_SHOW_ON_FORGE];
	private UILabel[] forgeUpgradeStats = new UILabel[Constants.MAX_ITEM_STATS_TO_SHOW_ON_FORGE];

	public StoreItem selectedItem;
	/// <summary>
	/// Cost entry for going from the item's current level to the next one. It is set only in Init,
	/// and only while the item is below the maximum level.
	/// </summary>
	private ItemForgeCostEditor selectedForgeCost;

	// ACCORDING TO STORE ITEM TYPE:
	private ItemBuffs selectedItemBuffs;
	/// <summary>
	/// Only one of selectedItemBuffs and accessoryBuffs is refreshed per Init, depending on item
	/// type. UpdateShow reads only the one that matches the current type.
	/// </summary>
	private StatModifierByLevel accessoryBuffs;

	[HideInInspector]
	public UILabel materialButtonAmount;
	[HideInInspector]
	public UILabel materialButtonCost;
	[HideInInspector]
	public UISprite materialButtonCurrency;
	/// <summary>
	/// Indexed by the integer value of the forge cost's material, so that value must stay within 0
	/// to 2.
	/// </summary>
	public StoreItem[] materialStoreItems = new StoreItem[3];

	/// <summary>
	/// Each child of forgeStatsGrid must have children named stat_sprite, stat_current_label and
	/// stat_upgrade_label, or the lookups here fail.
	/// </summary>
	private void Awake() {
		// FORGE ITEMS BUFF STATS LIST:
		for(int i = 0; i < forgeStatsGrid.transform.GetChildCount(); i++) 
		{
			forgeStatsList[i] = forgeStatsGrid.transform.GetChild(i);
			forgeStatIcon[i] = forgeStatsList[i].FindChild("stat_sprite").GetComponent<UISprite>();

			forgeCurrentStats[i] = forgeStatsList[i].FindChild("stat_current_label").GetComponent<UILabel>();
			forgeUpgradeStats[i] = forgeStatsList[i].FindChild("stat_upgrade_label").GetComponent<UILabel>();
		}
	}

	private void Init(GameObject item)
	{
		selectedItem = item.GetComponent<StoreItem>();

		// forgeUpgradeCost is indexed by the current level. At level 2, for example, entry 2 is
		// read, which UpdateShow presents as the cost of reaching level 3.
		if (selectedItem.itemLevel < Constants.MAX_ITEM_LEVEL) {
			selectedForgeCost = selectedItem.forgeUpgradeCost[selectedItem.itemLevel];
		}

		// Weapons and armor take their buffs from the ItemBuffs component on itemObject.
		// Accessories use their single accessoryModifier for every stat row.
		if (selectedItem.type == StoreItem.ItemType.Weapon || selectedItem.type == StoreItem.ItemType.Armor) {
			selectedItemBuffs = selectedItem.itemObject.GetComponent<ItemBuffs>();
		} else if (selectedItem.type == StoreItem.ItemType.Accessory) {
			accessoryBuffs = selectedItem.accessoryModifier;
		}

		UpdateShow();
	}

	private void GemButton()
	{
		UpgradeItem(ItemCost.CURRENCY_TYPE.GEM);
		// The event is sent after the attempt, so it reports the item's level after any successful
		// upgrade.
		EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_UPGRADE, Constants.ANALYTICS_ACT_UPGRADE_GEMS, selectedItem.itemID, selectedItem.itemLevel, true);
	}

	private void GoldButton()
	{
		UpgradeItem(ItemCost.CURRENCY_TYPE.GOLD);
		EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_UPGRADE, Constants.ANALYTICS_ACT_UPGRADE_GOLD, selectedItem.itemID, selectedItem.itemLevel, true);
	}

	private void CancelButton()
	{
		// Also turns off the camera that ShowFeedback may have activated for the success effect.
		effectsCamera.SetActive(false);
		gameObject.SetActive(false);
	}

	private void MaterialButton()
	{
		BuyMaterial();
	}

	private void OkButton()
	{
		// Rebuilds the cost view after the feedback view, using the item's possibly new level.
		Init(selectedItem.gameObject);
	}

	private void UpgradeItem(ItemCost.CURRENCY_TYPE currency)
	{
		// The converted cost is stored on the item before its upgrade call, so each attempt uses
		// the currency the player picked.
		selectedItem.itemForgeCost = selectedForgeCost.TransformToItemForgeCost(currency);

		UPGRADE_RETURN upgradeReturn = selectedItem.UpgradeItem();

		switch (upgradeReturn)
		{
		// Neither this result nor FAILED_BY_CHARGE shows any feedback; the panel stays as it was.
		case UPGRADE_RETURN.UNAVAIABLE:
			return;
		case UPGRADE_RETURN.FAILED_BY_CHARGE:
			return;
		case UPGRADE_RETURN.FAILED_BY_RANDOM:
			StartCoroutine(ShowFeedback(false));
			return;
		case UPGRADE_RETURN.SUCCESS:
			// Only a success refreshes the item's buy button before the success feedback starts.
			selectedItem.UpdateBuyButton();
			StartCoroutine(ShowFeedback(true));
			break;
		default:
			return;
		}
	}

	private void BuyMaterial()
	{
		// Buys the store entry that sells the material this upgrade needs, then re-runs Init so
		// the owned amount and colors are redrawn.
		materialStoreItems[(int)selectedForgeCost.material].BuyItem();


		Init(selectedItem.gameObject);
	}

	private void UpdateShow()
	{
		// Resets the layout that ShowFeedback changes: the cost widgets come back and the item
		// sprite moves left.
		materialGO.SetActive(true);
		goldButton.SetActive(true);
		gemButton.SetActive(true);
		itemGO.transform.localPosition = new Vector3(-120, 0, 0);
		okButton.SetActive(false);

		// Every row starts hidden. The loop further down shows only as many rows as there are
		// stats to upgrade.
		for (int i = 0; i < Constants.MAX_ITEM_STATS_TO_SHOW_ON_FORGE; i++) {
			forgeStatsList[i].gameObject.SetActive(false);
		}

		// All item sprites are hidden first, and the switch below shows only the ones for the
		// current type.
		weaponSprite.alpha = 0;
		armorSprite.alpha = 0;
		accessorySprite.alpha = 0;
		accessorySpriteBorder.alpha = 0;

		// The item name is localized through the UILocalize key on the item's name label, not
		// taken from the label's text.
		titleLabel.text = Localization.instance.Get("STR_FORGE_TITLE") + ": " + Localization.instance.Get(selectedItem.itemNameTarget.gameObject.GetComponent<UILocalize>().key);

		switch (selectedItem.type)
		{
		case StoreItem.ItemType.Weapon:
			weaponSprite.alpha = 1;
			weaponSprite.spriteName = IconDictionary.weaponID_IconsDct[selectedItem.itemID];
			break;
		case StoreItem.ItemType.Armor:
			armorSprite.alpha = 1;
			armorSprite.spriteName = IconDictionary.armorID_IconsDct[selectedItem.itemID];
			break;
		case StoreItem.ItemType.Accessory:
			accessorySpriteBorder.alpha = 1;
			accessorySprite.alpha = 1;
			accessorySprite.spriteName = IconDictionary.consumableID_IconsDct[selectedItem.itemID];
			break;
		default:
			break;
		}

		levelCurrentLabel.text = "Level " + selectedItem.itemLevel;

		if (selectedItem.itemLevel < Constants.MAX_ITEM_LEVEL)
		{
			// The owned count is tinted red when it is below the cost. For example, owning 3 with
			// a cost of 5 gives "[dd0000]3[ffffff]/5".
			string colorHex = Profile.material[(int)selectedForgeCost.material] < selectedForgeCost.materialCost ? "[dd0000]" : "[ffffff]";
			materialLabel.text = colorHex + Profile.material[(int)selectedForgeCost.material] + "[ffffff]/" 
				+ selectedForgeCost.materialCost;
			materialSprite.spriteName = IconDictionary.material_IconsDct[selectedForgeCost.material];
			
			levelUpgradeLabel.text = "Level " + (selectedItem.itemLevel + 1);
			goldButtonValue.text = selectedForgeCost.goldCost.ToString();
			goldButtonSuccess.text = Localization.instance.Get("STR_SUCCESS") + " " + selectedForgeCost.goldSuccessChance + "%";
			gemButtonValue.text = selectedForgeCost.gemCost.ToString();
			gemButtonSuccess.text = Localization.instance.Get("STR_SUCCESS") + " " + selectedForgeCost.gemSuccessChance + "%";
			
			materialButtonAmount.text = "+ " + materialStoreItems[(int)selectedForgeCost.material].forgeStoneAmount;
			// A currency other than gold or gem leaves the previous icon in place.
			if (materialStoreItems[(int)selectedForgeCost.material].itemCost.currency == ItemCost.CURRENCY_TYPE.GOLD) {
				materialButtonCurrency.spriteName = "icon_coin";
			} else if (materialStoreItems[(int)selectedForgeCost.material].itemCost.currency == ItemCost.CURRENCY_TYPE.GEM) {
				materialButtonCurrency.spriteName = "icon_gem";
			}
			materialButtonCost.text = materialStoreItems[(int)selectedForgeCost.material].itemCost.cost.ToString();
		}
		else
		{
			// At maximum level the required amount shows as "--", and both buttons show the
			// max-level text with no success chance.
			materialLabel.text = Profile.material[(int)selectedForgeCost.material] + "/--";
			levelUpgradeLabel.text = Localization.instance.Get("STR_MAX_LEVEL") + " Level";
			goldButtonValue.text = Localization.instance.Get("STR_MAX_LEVEL");
			goldButtonSuccess.text = string.Empty;
			gemButtonValue.text = Localization.instance.Get("STR_MAX_LEVEL");
			gemButtonSuccess.text = string.Empty;
		}

		int numberOfModifiers = selectedItem.statsToUpgrade.Count;
		// A single stat goes into the second row instead of the first. With 1 stat only row 1 is
		// shown; with 2 stats, rows 0 and 1 are shown.
		int offset = numberOfModifiers == 1 ? 1 : 0;

		for (int i = 0; i < numberOfModifiers; i++)
		{	
			int row = i + offset;

			forgeStatsList[row].gameObject.SetActive(true);
			
			forgeStatIcon[row].spriteName = ItemUpgrade.statIconsDct[selectedItem.statsToUpgrade[i]];
			
			if (selectedItem.type == StoreItem.ItemType.Weapon || selectedItem.type == StoreItem.ItemType.Armor)
			{
				// Entry i of buffsByLevel is paired with statsToUpgrade[i], so both lists must be
				// in the same order. Amount is indexed directly by itemLevel, and the next value
				// by itemLevel + 1.
				forgeCurrentStats[row].text = selectedItemBuffs.buffsByLevel[i].Amount[selectedItem.itemLevel].ToString();
				if (selectedItem.itemLevel == Constants.MAX_ITEM_LEVEL)
				{
					forgeUpgradeStats[row].text = Localization.instance.Get("STR_MAX_LEVEL");
				}
				else
				{
					forgeUpgradeStats[row].text = selectedItemBuffs.buffsByLevel[i].Amount[selectedItem.itemLevel + 1].ToString();
				}
			}
			else if (selectedItem.type == StoreItem.ItemType.Accessory)
			{
				// For accessories every row shows the same accessoryBuffs amounts, whatever stat
				// its icon shows.
				forgeCurrentStats[row].text = accessoryBuffs.Amount[selectedItem.itemLevel].ToString();
				if (selectedItem.itemLevel == Constants.MAX_ITEM_LEVEL)
				{
					forgeUpgradeStats[row].text = Localization.instance.Get("STR_MAX_LEVEL");
				}
				else
				{
					forgeUpgradeStats[row].text = accessoryBuffs.Amount[selectedItem.itemLevel + 1].ToString();
				}
			}
		}

		// Two rows sit lower, at y -60. Any other count uses y -42.
		if (numberOfModifiers == 2) {
			forgeStatsGrid.transform.localPosition = new Vector3(0, -60, 0);
		} else {
			forgeStatsGrid.transform.localPosition = new Vector3(0, -42, 0);
		}
	}

	/// <summary>
	/// Swaps the cost view for a result view. The cost view comes back only through OkButton, which
	/// calls Init.
	/// </summary>
	private IEnumerator ShowFeedback(bool success)
	{
		materialGO.SetActive(false);
		goldButton.SetActive(false);
		gemButton.SetActive(false);
		itemGO.transform.localPosition = Vector3.zero;
		okButton.SetActive(true);

		if (success)
		{
			// WaitForSeconds runs on scaled time, so the time scale must be above zero for the
			// one-second wait to finish. It is set back to 0 afterwards.
			Time.timeScale = 1;
			titleLabel.text = Localization.instance.Get("STR_FORGE_SUCCESS");
			
			if(!effectsCamera.active)
			{
				effectsCamera.SetActive(true);
			}
			
			itemEffect.Play();
			itemEffect.GetComponent<AudioSource>().Play();
			
			yield return new WaitForSeconds(1);
			
			Time.timeScale = 0;
		}
		else
		{
			titleLabel.text = Localization.instance.Get("STR_FORGE_FAILED");
			levelUpgradeLabel.text = "[dd0000]Level " + selectedItem.itemLevel;
			
			// On failure, each visible row's upgrade value is replaced by its current value in
			// red, showing that nothing changed.
			for (int i = 0; i < Constants.MAX_ITEM_STATS_TO_SHOW_ON_FORGE; i++)
			{
				if (forgeStatsList[i].gameObject.active == true)
				{
					forgeUpgradeStats[i].text = "[dd0000]" + forgeCurrentStats[i].text;
				}
			}
		}
		yield return new WaitForSeconds(0);
	}
}
