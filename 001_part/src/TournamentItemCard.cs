/*
 * Displays one drawn tournament item on a card and drives that card's upgrade button. UpdateCard
 * fills the name, icon and details from a StoreItem, partly by reading labels and sprites from
 * sibling objects of the store card. It then calls one of two stat-row fillers: weapons and armor
 * list their ItemBuffs, and skills ask ItemUpgrade for amounts at level 1 or 2. Both fillers reuse
 * the child rows of statList, showing as many rows as there are stats and hiding the rest.
 */
using UnityEngine;

public class TournamentItemCard : MonoBehaviour {
	
	/// <summary>
	/// UpdateCard overwrites this from each non-null item, and UpdateUpgradeButton reads it to
	/// decide on the star.
	/// </summary>
	public StoreItem.ItemType itemType;	
	
	public GameObject itemCard;
	
	public UILabel itemNameLabel;
	public UILabel questionLabel;
	
	public UISprite itemSprite;
	
	[HideInInspector]
	public UIButtonState upgradeButton;
	[HideInInspector]
	public UILabel upgradeButtonLabel;
	[HideInInspector]
	public UILabel upgradeButtonCost;
	[HideInInspector]
	public UISprite upgradeButtonCurrency;
	
	[HideInInspector]
	public UISprite upgradeStar;
	
	public Transform statList;
	
	public UILabel descriptionLabel;
	public UILabel quantityLabel;
	
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// A null item shows the empty state, titled with the enum name of itemType. upgraded selects
	/// the upgraded amounts; for a consumable it selects a count of 3 instead of 1, the same counts
	/// EquipDraw hands out.
	/// </summary>
	public void UpdateCard(StoreItem item, bool upgraded) {
		// Update card Info
		if (item == null) {
			itemCard.SetActive(false);
			questionLabel.alpha = 1f;
			itemNameLabel.text = itemType.ToString();
		} else {
			itemType = item.type;
			itemCard.SetActive(true);
			questionLabel.alpha = 0f;
			
			switch (itemType) {
				case StoreItem.ItemType.Weapon:
					// The name key and thumbnail come from the label_item_name and
					// sprite_item_thumb siblings under the item's parent.
					itemNameLabel.text = Localization.instance.Get(
						item.gameObject.transform.parent.FindChild("label_item_name").GetComponent<UILocalize>().key);
					itemSprite.spriteName = item.gameObject.transform.parent.FindChild("sprite_item_thumb").GetComponent<UISprite>().spriteName;
						
					UpdateStats(item.itemObject.GetComponent<ItemBuffs>(),itemType,upgraded);
					break;
				case StoreItem.ItemType.Armor:
					itemNameLabel.text = Localization.instance.Get(
						item.gameObject.transform.parent.FindChild("label_item_name").GetComponent<UILocalize>().key);
					itemSprite.spriteName = item.gameObject.transform.parent.FindChild("sprite_item_thumb").GetComponent<UISprite>().spriteName;
					UpdateStats(item.itemObject.GetComponent<ItemBuffs>(),itemType,upgraded);
					break;
				case StoreItem.ItemType.Consumable:
					itemNameLabel.text = Localization.instance.Get(
						item.gameObject.transform.parent.FindChild("label_item_name").GetComponent<UILocalize>().key);
					// Consumables take their icon from IconDictionary by itemID instead of from a
					// thumb sprite.
					itemSprite.spriteName = IconDictionary.consumableID_IconsDct[item.itemID];
					descriptionLabel.text = Localization.instance.Get(
						item.gameObject.transform.parent.FindChild("label_description").GetComponent<UILocalize>().key);
					quantityLabel.text = upgraded ? "3" : "1";
					break;
				case StoreItem.ItemType.Skill:
					// skillID serves both as the sprite name and as the prefix of the localization
					// key.
					itemNameLabel.text = Localization.instance.Get(item.itemObject.GetComponent<Skill>().skillID + "_NAME");
					itemSprite.spriteName = item.itemObject.GetComponent<Skill>().skillID;
					// With a StoreItem argument, this resolves to the skill overload below.
					UpdateStats(item, upgraded);
					break;
			}
		}
	}
	
	/// <summary>
	/// Rows beyond the number of buffs are hidden, and buffs beyond the number of rows are not
	/// shown.
	/// </summary>
	void UpdateStats(ItemBuffs buffs, StoreItem.ItemType itemType, bool upgraded) {
		int statCount = buffs.buffsByLevel.Length;
		
		for (int i=0; i<statList.childCount; i++){
			Transform stat = statList.GetChild(i);
			UISprite statIcon = stat.FindChild("StatIcon").GetComponent<UISprite>();
			UILabel statLabel = stat.FindChild("StatLabel").GetComponent<UILabel>();
			
			if (i < statCount) {
				stat.gameObject.SetActive(true);
				statIcon.spriteName = IconDictionary.statName_IconsDct[buffs.buffsByLevel[i].StatName];
			
				// Amount holds the base value at index 0 and the upgraded value at index 1.
				float modifierAmount = buffs.buffsByLevel[i].Amount[(upgraded ? 1 : 0)];
				switch (buffs.buffsByLevel[i].ModifierType) {
					case StatModifierType.FlatBonus :
						// Positive values are colored green with a plus sign and others red. The
						// "00.##" format pads whole values to two digits, so 5 shows as 05 and 2.5 as 02.5.
						statLabel.text = modifierAmount > 0 ? "[3ce900]+" + modifierAmount.ToString("00.##") : "[e90000]" + modifierAmount.ToString("00.##");
						break;
					case StatModifierType.Permanent :
						// A positive amount is green with the max-level text and a plus sign; any
						// other amount is red with no plus and no space before the number.
						statLabel.text = modifierAmount > 0 ? "[3ce900]" + Localization.instance.Get("STR_MAX_LEVEL") + " +" + modifierAmount.ToString() : "[e90000]" + Localization.instance.Get("STR_MAX_LEVEL") + modifierAmount.ToString();
						break;
					case StatModifierType.OverTime :
						// Over-time values carry no color tags. A modifier type not listed here
						// leaves the label's previous text.
						statLabel.text = modifierAmount > 0 ? "+" + modifierAmount.ToString() + "/sec" : modifierAmount.ToString() + "/sec";
						break;
				}
			} else {
				stat.gameObject.SetActive(false);
			}
		}
		
	}
	
	void UpdateStats(StoreItem storeItem, bool upgraded) {
		int statCount = storeItem.statsToShow.Length;
		
		for (int i=0; i<statList.childCount; i++){
			Transform stat = statList.GetChild(i);
			UISprite statIcon = stat.FindChild("StatIcon").GetComponent<UISprite>();
			UILabel statLabel = stat.FindChild("StatLabel").GetComponent<UILabel>();
			
			if (i < statCount) {
				stat.gameObject.SetActive(true);
				statIcon.spriteName = ItemUpgrade.statIconsDct[storeItem.statsToShow[i]];
				// Amounts come from the ItemUpgrade component on _Main Camera, at skill level 2
				// when upgraded and 1 otherwise, the same level EquipDraw sets.
				string statAmount = GameObject.Find("_Main Camera").GetComponent<ItemUpgrade>().GetAmountByType(storeItem.statsToShow[i], storeItem.itemObject.GetComponent<Skill>(), upgraded ? 2 : 1).ToString();
				// The check compares the formatted string, so only an amount that formats exactly
				// as 0 becomes the instant text.
				if (storeItem.statsToShow[i] == ItemUpgrade.UpgradeType.SkillDuration && statAmount == "0") statAmount = Localization.instance.Get("STR_STAT_DURATION_INSTANT");
				statLabel.text = statAmount;
				
			} else {
				stat.gameObject.SetActive(false);
			}
		}
		
	}
	
	/// <summary>
	/// When not upgraded, the button is enabled with its cost and currency, and the label sits at y
	/// 12. When upgraded, it is disabled, the cost is hidden, the label drops to 4, and
	/// non-consumables get a star, judged by itemType as UpdateCard last set it.
	/// </summary>
	public void UpdateUpgradeButton(bool upgraded) {
		// Update Upgrade button
		if (!upgraded) {
			upgradeButton.SetEnable(true);
			upgradeButtonLabel.text = Localization.instance.Get("STR_UPGRADE").ToUpper();
			upgradeButtonLabel.transform.localPosition = new Vector3(upgradeButtonLabel.transform.localPosition.x, 12, upgradeButtonLabel.transform.localPosition.z);
			upgradeButtonCost.text = Constants.TOURNAMENT_UPGRADE_COST.cost.ToString();
			upgradeButtonCost.alpha = 1f;
			upgradeButtonCurrency.spriteName = (Constants.TOURNAMENT_UPGRADE_COST.currency == ItemCost.CURRENCY_TYPE.GOLD) ? "icon_coin" : "icon_gem";
			upgradeButtonCurrency.alpha = 1f;
		} else {
			upgradeButton.SetEnable(false);
			upgradeButtonLabel.transform.localPosition = new Vector3(upgradeButtonLabel.transform.localPosition.x, 4, upgradeButtonLabel.transform.localPosition.z);
			upgradeButtonLabel.text = Localization.instance.Get("STR_UPGRADED").ToUpper();
			upgradeButtonCost.alpha = 0f;
			upgradeButtonCurrency.alpha = 0f;
			if (itemType != StoreItem.ItemType.Consumable) upgradeStar.alpha = 1f;
		}
	}
}
