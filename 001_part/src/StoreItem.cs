/*
 * Drives one card in the in-game store. At Start it finds its scene references by item type,
 * restores saved state from PlayerPrefs and draws the card. The state string is stored under
 * itemID; level, slot and quantity are stored under keys derived from it. Taps go to BuyItem,
 * which, depending on type and state, equips, selects into item slots, upgrades, or charges
 * Profile and applies the purchase; real-money gold and gem packs go through BuyIAPItem instead.
 * EquipItem, UnEquipItem, UpgradeItem and SetItemLevel write PlayerPrefs and then redraw through
 * UpdateBuyButton, DrawItemLevelStars and UpdateCardInfo. The static weapon and armor fields are
 * shared by all cards, so equipping one first unequips the card held there.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreItem : MonoBehaviour {

	/// <summary>
	/// Per-level prices for non-forge upgrades. UpgradeItem charges upgradeCost[itemLevel], so the
	/// entry at index n pays for going from level n to n+1, while UpdateBuyButton takes the
	/// currency icon from upgradeCost[itemLevel - 1].
	/// </summary>
	public ItemCost[] upgradeCost = new ItemCost[Constants.MAX_ITEM_LEVEL];
	/// <summary>
	/// When true, upgrades charge itemForgeCost and can fail on a random roll. Start forces it
	/// false for skills, and BuyItem sends equipped weapons, armor and accessories to the forge
	/// instead of calling UpgradeItem.
	/// </summary>
	public bool useForgeUpgrade = true;
	public ItemForgeCostEditor[]	forgeUpgradeCost = new ItemForgeCostEditor[Constants.MAX_ITEM_LEVEL];
	/// <summary>
	/// Filled in Start by the FindUpgradableStats overload matching the item type. Each call
	/// appends, so the list holds one entry per upgradable stat in the order found.
	/// </summary>
	[HideInInspector]public List<ItemUpgrade.UpgradeType> statsToUpgrade = new List<ItemUpgrade.UpgradeType>();
	public GameObject itemObject;
	public string itemID;
	public ItemType type;
	public int itemIndex;
	/// <summary>
	/// Saved in PlayerPrefs under itemID as the enum name, for example "Equipped"; Init restores it
	/// and also accepts numeric defaults.
	/// </summary>
	public State currentState;
	/// <summary>
	/// Current upgrade level: 0 after a plain purchase and 1 after buying a skill. It indexes
	/// starGrid, the buff Amount arrays and upgradeCost.
	/// </summary>
	public int itemLevel;
	public ItemCost itemCost;
	[HideInInspector]public ItemForgeCost itemForgeCost;
	/// <summary>
	/// Compared with the saved totalStars in Init to lock or unlock weapons and armor, and shown in
	/// the lock overlay.
	/// </summary>
	public int starsToUnlock;
	public ItemUpgrade.UpgradeType[]statsToShow;
	public UISprite itemImageTarget;
	public UILabel itemNameTarget;
	public UILabel itemDescTarget;
	[HideInInspector]public GameObject playerTarget;
	[HideInInspector]public GameObject globalsTarget;
	public GameObject coinSprite;
	public GameObject panelLocked;
	[HideInInspector]public UILabel lockedOverlayLabel;
	public GameObject buttonLocked;
	public GameObject buttonUnlocked;
	public GameObject buttonOwned;
	public GameObject buttonEquipped;

	/// <summary>
	/// Sprite names that BuyButtonUnlocked swaps onto buttonLocked for card types that use the
	/// single-background button; the unlocked and equipped names are identical.
	/// </summary>
	private string m_lockedSprite = "button_disabled";
	private string m_unlockedSprite = "button_green_2";
	private string m_ownedSprite = "button_blue_store";
	private string m_equipedSprite = "button_green_2";

	//Skill
	private Skill skill;
	private SkillController playerSkillCtrl;
	[HideInInspector]public GameObject panelSkills;
	[HideInInspector]public StoreSkill storeSkill;
	private ItemUpgrade itemUpgrade;
	[HideInInspector]public GameObject buttonBuySkill;
	[HideInInspector]public GameObject buttonUpgradeSkill;
	[HideInInspector]public UISprite[] lockedOverlaySprites = new UISprite[0];
	[HideInInspector]public UISprite selectedGlowSprite;
	[HideInInspector]public UISprite equippedGlowSprite;
	/// <summary>
	/// Built in Start as itemID plus a suffix, so an itemID of X gives X_LEVEL, X_SLOT and X_QT.
	/// </summary>
	[HideInInspector]public string itemLevelKey;
	[HideInInspector]public string itemSlotKey;
	[HideInInspector]public string itemQtKey;
	
	//Consumable
	private ItemSlots itemSlots;
	/// <summary>
	/// Mirrors the count saved under itemQtKey; BuyItem and UpdateQtLabels re-read it from
	/// PlayerPrefs before use.
	/// </summary>
	public int consumableCurrentQt;
	public int consumableQtMax;
	public bool consumableWholeLevel;
	public float consumableDuration;
	public StatModifier consumableModifier;
	public StatModifierByLevel accessoryModifier;
	public UILabel consumableQtLabel;
	public GameObject consumableEffect;
	public float consumableEffectOffsetY;
	public AudioClip consumableAudioEffect;
	public bool consumableIsPotion;
	
	//ForgeStone
	public ItemForgeCost.UPGRADE_MATERIAL forgeStoneType;
	/// <summary>
	/// Quantity of forgeStoneType added to Profile each time this card is bought.
	/// </summary>
	public int forgeStoneAmount;

	//IAP
	public int goldAmount;
	public int gemAmount;
	public IAP iap;
	
	public string productID;

	public int itemIAPIndex;

	private Flurry analytics;

	[HideInInspector]
	public GameObject parentCard;
	
	public enum ItemType {
		Weapon,
		Skill,
		Armor,
		Accessory,
		Consumable,
		Gold,
		Gem,
		ForgeStone
	}
	
	/// <summary>
	/// Available is 0 and Owned is 1, which is why Init's saved-state defaults of "0" and "1" parse
	/// to Available and Owned.
	/// </summary>
	public enum State {
		Available,
		Owned,
		Equipped,
		Locked,
		Default = Available
	}
	
	private StatModifierByLevel[] buffs;

	private Vector3 iconSize;
	private float statArmor;
	private int statHP;
	private int statMana;
	private int statAttack;
	private int statSkillPower;
	public GameObject iconArmor;
	public GameObject iconHp;
	public GameObject iconDamage;
	public GameObject iconMana;
	public GameObject iconSkills;
	public GameObject label01;
	public GameObject label02;
	public GameObject label03;
	public GameObject label04;
	/// <summary>
	/// Shared by every card. EquipItem unequips whichever card is held here before storing itself,
	/// and UnEquipItem sets the field to null.
	/// </summary>
	public static StoreItem currentWeaponEquipped;
	public static StoreItem currentArmorEquipped;
	public UILabel buttonLabel;
	public GameObject starGridGO;
	public GameObject starsGrid;

	/// <summary>
	/// Four icon and label slots forming a two-by-two grid: icons at x -80 or 7, labels at x -37 or
	/// 53, with rows at y -42/-39 and -67/-64. UpdateCardInfo assigns buff i to slot i.
	/// </summary>
	private Vector3 iconPosition01 = new Vector3(-80f, -42f, 0f);
	private Vector3 iconPosition02 = new Vector3(7f, -42f, 0f);
	private Vector3 iconPosition03 = new Vector3(-80f, -67f, 0f);
	private Vector3 iconPosition04 = new Vector3(7f, -67f, 0f);
	private Vector3 labelPosition01 = new Vector3(-37f, -39f, 0f);
	private Vector3 labelPosition02 = new Vector3(53f, -39f, 0f);
	private Vector3 labelPosition03 = new Vector3(-37f, -64f, 0f);
	private Vector3 labelPosition04 = new Vector3(53f, -64f, 0f);
	private Vector3[] iconPositions = new Vector3[4];
	private Vector3[] labelPositions = new Vector3[4];
	private GameObject[] labels = new GameObject[4];
	[HideInInspector]public UISprite[] starGrid = new UISprite[Constants.MAX_ITEM_LEVEL];

	/// <summary>
	/// Amounts subtracted from a stat label's x in SetLabelText, chosen by modifier type: 20 for
	/// additive, 10 for per-second and 5 for max.
	/// </summary>
	private int OFFSET_LABEL_ADDITIVE = 20;
	private int OFFSET_LABEL_PERSECOND = 10;
	private int OFFSET_LABEL_MAX = 5;
	
	// Use this for initialization
	void Start () {
		playerTarget = GameObject.FindWithTag("Player");
		globalsTarget = GameObject.Find("_Main Camera");
		
		if(GameObject.Find("StoreKitManager") != null){
			iap = GameObject.Find("StoreKitManager").GetComponent<IAP>();
		}

		// iap ends up as IAP.instance whatever the lookup above found, and BuyIAPItem uses this
		// reference.
		iap = IAP.instance;

		// Runs before the type branches, so the card's UIButton and background sprites are
		// configured before Init calls UpdateBuyButton.
		SetupNewSpriteMethod();
		
		//Item-specific configuration
		if (type == ItemType.Armor) {
			FindUpgradableStats(itemObject.GetComponent<ItemBuffs>());
			starGrid = starGridGO.GetComponentsInChildren<UISprite>();
		}
		else if (type == ItemType.Weapon) {
			FindUpgradableStats(itemObject.GetComponent<ItemBuffs>());
			starGrid = starGridGO.GetComponentsInChildren<UISprite>();
			// The weapon at index 0 starts Owned and is equipped when no other weapon card has
			// claimed the static field yet. Init later re-reads the saved state.
			if (itemIndex == 0) {
				currentState = State.Owned;
				if (currentWeaponEquipped == null) {
					EquipItem();
				}
			}
		} else if (type == ItemType.Skill) {
			playerSkillCtrl = playerTarget.GetComponent<SkillController>();
			panelSkills = GameObject.Find("01PanelSkills");
			// The skill detail buttons are shared scene objects found by path, so every skill card
			// points at the same buy button and background sprites.
			storeSkill = panelSkills.GetComponent<StoreSkill>();

			buttonBuySkill = storeSkill.buyButton;
			buttonLabel = buttonBuySkill.GetComponentInChildren<UILabel>();
			coinSprite = GameObject.Find("_skill_details/Button_buy_skill/sprite_coin");
			buttonEquipped = GameObject.Find("_skill_details/Button_buy_skill/Background_equipped");
			buttonLocked = GameObject.Find("_skill_details/Button_buy_skill/Background_locked");
			buttonOwned = GameObject.Find("_skill_details/Button_buy_skill/Background_owned");
			buttonUnlocked = GameObject.Find("_skill_details/Button_buy_skill/Background_unlocked");

			starGrid = starGridGO.GetComponentsInChildren<UISprite>();
			useForgeUpgrade = false;

			if (itemObject == null) {
				Debug.LogError("(StoreItem:Start:ifSkill) A Skill GameObject is needed in 'Item Object'", transform);
			}
			else {
				skill = itemObject.GetComponent<Skill>();
				itemID = skill.skillID;
				itemImageTarget.spriteName = itemID;
				// itemUpgrade must be set before FindUpgradableStats(skill) runs, because that
				// method calls itemUpgrade.StatAmountChanges.
				itemUpgrade = panelSkills.GetComponent<ItemUpgrade>();
				FindUpgradableStats(skill);
			}
		}
		else if (type == ItemType.Gold){

			if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.REGULAR){
				// Only the regular IAP version fills productID here; UpdatePrice matches received
				// products against it.
				productID = IAP.instance.productsGoldRegular[itemIAPIndex];
			}

			// A cost below 1 marks the pack as a real-money purchase: the coin icon is hidden and
			// CheckPrice waits for the store price.
			if (itemCost.cost <1){
				coinSprite.SetActive(false);
			}
			gemAmount = 0;
			buttonLabel.text = Localization.instance.Get("STR_IAP_BUY");

			// Pack sizes come from Constants by itemIAPIndex and are handed to the IAP component
			// in BuyIAPItem; the other currency amount is zeroed.
			goldAmount = Constants.IAP_GOLD_PACK_VALUE[itemIAPIndex];

			CheckPrice();
		}
		else if (type == ItemType.Gem){

			if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.REGULAR){
				productID = IAP.instance.productsGemRegular[itemIAPIndex];
			}


			if (itemCost.cost <1){
				coinSprite.SetActive(false);
			}
			goldAmount = 0;
			buttonLabel.text = Localization.instance.Get("STR_IAP_BUY");

			gemAmount = Constants.IAP_GEM_PACK_VALUE[itemIAPIndex];

			CheckPrice();
		}
		else if (type == ItemType.ForgeStone) {
		}
		else if (type == ItemType.Consumable) {
			itemSlots = GameObject.Find("ItemSlots").GetComponent<ItemSlots>();
			currentState = State.Owned;
			itemImageTarget.spriteName = IconDictionary.consumableID_IconsDct[itemID];
		}
		else if (type == ItemType.Accessory) {
			itemSlots = GameObject.Find("ItemSlots").GetComponent<ItemSlots>();
			itemImageTarget.spriteName = IconDictionary.consumableID_IconsDct[itemID];
			FindUpgradableStats();
			starGrid = starGridGO.GetComponentsInChildren<UISprite>();
		}
		
		// Keys are derived here, after the type branches, because the skill branch replaces itemID
		// with the skill's own ID.
		itemLevelKey = itemID+"_LEVEL";
		itemSlotKey = itemID+"_SLOT";
		itemQtKey = itemID+"_QT";

		if(GameObject.Find("Analytics") != null){
			analytics = GameObject.Find("Analytics").GetComponent<Flurry>();
		}


		//Equip equipped items
		if (type == ItemType.Armor || type == ItemType.Weapon) {
			// The saved state is the enum name, so State.Equipped+"" yields "Equipped" for this
			// comparison.
			if (PlayerPrefs.GetString(itemID) == State.Equipped+"") {
				EquipItem();
			}
		}
		
		// Init runs last because it needs the level, slot and quantity keys and the per-type
		// references set above.
		Init();
	}

	/// <summary>
	/// Only cards with a cost of 0 or less subscribe. UpdatePrice then replaces the button label
	/// once the matching product's price arrives.
	/// </summary>
	private void CheckPrice(){
		if(itemCost.cost > 0){
			return;
		}


		IAP.instance.OnProductReceived += UpdatePrice;
	}

	/// <summary>
	/// Ignores products whose ID differs from productID and unsubscribes on the first match, so the
	/// label is written once per card.
	/// </summary>
	private void UpdatePrice(IAPProduct product){
		if(product.productID != productID){
			return;
		}

		IAP.instance.OnProductReceived -= UpdatePrice;

		string text = "";

		if(buttonLabel != null){
			buttonLabel.text = text+product.price;
		}

	}

	/// <summary>
	/// Restores saved state and draws the card. The saved state defaults to "1" (Owned) for
	/// consumables and "0" (Available) for everything else.
	/// </summary>
	private void Init() {
		//State
		currentState = (State)System.Enum.Parse(typeof(State), PlayerPrefs.GetString(itemID, (type == ItemType.Consumable ? "1" : "0")));
		// Weapons and armor are re-checked against the saved totalStars. With starsToUnlock 10 and
		// 7 stars, an Available item becomes Locked and is saved; once stars reach 10, a Locked
		// item becomes Available again. Owned and Equipped items are left as they are.
		if ((type == ItemType.Weapon || type == ItemType.Armor)) {
			if (currentState == State.Available && PlayerPrefs.GetInt("totalStars") < starsToUnlock) {
				currentState = State.Locked;
				PlayerPrefs.SetString(itemID, State.Locked+"");
			} else if (currentState == State.Locked && PlayerPrefs.GetInt("totalStars") >= starsToUnlock) {
				currentState = State.Available;
				PlayerPrefs.SetString(itemID, State.Available+"");
			}
			PlayerPrefs.Save();
		}
		
		// SetItemLevel also writes the level back and redraws the stars and card info; with no
		// saved key the level is 0.
		SetItemLevel(PlayerPrefs.GetInt(itemLevelKey));
		
		switch (currentState) {
			case State.Available:
			break;
			
			case State.Equipped:
				// Equipped skills need no action here.
				if (type == ItemType.Skill) {
				}else if (type == ItemType.Consumable || type == ItemType.Accessory) {
					// Consumables and accessories need their saved slot. A value of -1 means none
					// was stored, so the item is logged as an error and not placed in a slot.
					int slot = PlayerPrefs.GetInt(itemSlotKey, -1);
					if (slot == -1) {
						Debug.LogError("(StoreItem) Error: Slot not found for a consumable item("+slot+")", this);
					}else {
				
						if (type == ItemType.Consumable) {
							consumableCurrentQt = PlayerPrefs.GetInt(itemQtKey, 0);
						}
						itemSlots.EquipConsumable(this, slot);
					}
				} else {
					EquipItem();
				}
				break;
			
			case State.Owned:
			break;
			
			case State.Locked:
				UpdateLockedOverlay();
			break;
		}
		
		UpdateCardInfo();
		UpdateBuyButton();
		DrawItemLevelStars();
		UpdateQtLabels();

		if (type == ItemType.Skill) {
			CheckSkillScale();
		}
	}

	/// <summary>
	/// When the camera aspect is at most Constants.ASPECT_RATIO_3_4, shrinks the card to 0.55, sets
	/// the parent UIGrid cell width to 120 and asks it to reposition, then moves the grandparent
	/// 2.5 units right. Each call adds another 2.5.
	/// </summary>
	public void CheckSkillScale(){
		float aspect = globalsTarget.transform.GetComponent<Camera>().aspect;
		float spacing = 2.5f;
		//check if aspect of device is 4:3
		if(aspect <= Constants.ASPECT_RATIO_3_4){
			Debug.Log("3:4");
			transform.localScale = new Vector3(0.55f,0.55f,1.0f);
			
			transform.parent.GetComponent<UIGrid>().cellWidth = 120.0f;
			transform.parent.GetComponent<UIGrid>().repositionNow = true;
			
			transform.parent.parent.localPosition = new Vector3(transform.parent.parent.localPosition.x+spacing,
			                                                    transform.parent.parent.localPosition.y,
			                                                    transform.parent.parent.localPosition.z); 
		}
	}
	
	/// <summary>
	/// Equips without a slot, so -1 is the slot saved for skills, consumables and accessories on
	/// this path.
	/// </summary>
	public void EquipItem() {
		EquipItem(-1);
	}
	
	public void EquipItem(int slot) {
		if (type == ItemType.Weapon || type == ItemType.Armor){
			if (currentState == State.Owned || currentState == State.Equipped) {
				if (type == ItemType.Weapon) {
					itemObject.SetActiveRecursively(true);
					// The previous card is unequipped before this one is stored in the static
					// field, because UnEquipItem sets that field to null. If this card is already
					// the current weapon, it unequips itself first, deactivating its mods, and
					// then re-equips.
					if (currentWeaponEquipped != null) { //Unequips previous weapon
						currentWeaponEquipped.UnEquipItem();
					}
					UpdateBuyButton();
					PlayerPrefs.SetString(itemID, State.Equipped+"");
					currentWeaponEquipped = this;
					ItemInfo itemInfo = new ItemInfo ();
					itemInfo.itemIndex = itemIndex;
					
					// ChangeWeapon receives an ItemInfo carrying itemIndex, while ChangeArmor
					// below receives the bare index.
					playerTarget.SendMessage("ChangeWeapon", itemInfo);
					
				} else if (type == ItemType.Armor) {
					if (currentArmorEquipped != null) { //Unequips previous armor
						currentArmorEquipped.UnEquipItem();
					}
					UpdateBuyButton();
					PlayerPrefs.SetString(itemID, State.Equipped+"");
					currentArmorEquipped = this;
					playerTarget.SendMessage("ChangeArmor", itemIndex);
				}
				itemObject.SetActiveRecursively(true);
				// Stat modifiers are applied at the current level; UnEquipItem and UpgradeItem
				// deactivate them at the matching level.
				itemObject.GetComponent<ItemBuffs>().ActivateStatMods(GetItemLevel());
			}
		}else if (type == ItemType.Skill) {
			if (currentState == State.Owned || currentState == State.Equipped) {				
				EquippedGlowActive(true);
				PlayerPrefs.SetString(itemID, State.Equipped+"");
				PlayerPrefs.SetInt(itemSlotKey, slot);
			}
		}else if (type == ItemType.Consumable || type == ItemType.Accessory) {
			PlayerPrefs.SetString(itemID, State.Equipped+"");
			PlayerPrefs.SetInt(itemSlotKey, slot);
			itemSlots.UpdateSlotShow();
		}
		
		// Reached after every branch, so the state becomes Equipped, is saved and is redrawn
		// regardless of which type branch ran.
		currentState = State.Equipped;
		PlayerPrefs.Save();
		UpdateBuyButton();
	}
	
	/// <summary>
	/// Returns the card to Owned and saves it. Weapons and armor clear their static field and
	/// remove their stat mods at the current level; skills lose their saved slot key and their
	/// equipped glow.
	/// </summary>
	public void UnEquipItem() {
		currentState = State.Owned;
		PlayerPrefs.SetString(itemID, State.Owned+"");
		if (type == ItemType.Weapon || type == ItemType.Armor) {
			BuyButtonUnlocked(Constants.STORE_STATE_OWNED);

			buttonLabel.text = Constants.STORE_ITEM_BUTTON[1];

			if (type == ItemType.Weapon){
				currentWeaponEquipped = null;
			} else if (type == ItemType.Armor) {
				currentArmorEquipped = null;
			}
			itemObject.GetComponent<ItemBuffs>().DeactivateStatMods(GetItemLevel());
		} else if (type == ItemType.Skill) {
			PlayerPrefs.DeleteKey(itemSlotKey);
			EquippedGlowActive(false);
		}
		PlayerPrefs.Save();
		UpdateBuyButton();
	}
	
	/// <summary>
	/// Handles a tap on the card button by type and state. Paths that only equip, select, upgrade
	/// or show a panel return early; only the paths that fall through to the bottom charge the
	/// player.
	/// </summary>
	public void BuyItem() {
		// Locked items only refresh the button look.
		if (currentState == State.Locked) {
			if (type == ItemType.Weapon || type == ItemType.Armor) {
				BuyButtonUnlocked(Constants.STORE_STATE_LOCKED);
			}
			return;
		} else if (type == ItemType.Skill && (currentState == State.Owned || currentState == State.Equipped)) {
			UpdateBuyButton();
			// The equip-skill panel opens only while the player's skill controller is in the state
			// whose value is 0.
			if (playerSkillCtrl.currentState == 0) { 
				storeSkill.ShowEquipSkillPanel();
			}
			return;
		} else if (type == ItemType.Consumable) {
			// An Owned consumable is selected into a slot. Otherwise a purchase goes ahead unless
			// the quantity has already reached consumableQtMax.
			if (currentState == State.Owned) {
				itemSlots.SelectConsumable(this);
				return;
			}
			if (consumableCurrentQt >= consumableQtMax) {
				return;
			}
		} else if (type == ItemType.Accessory) {
			if (currentState == State.Owned) { 
				itemSlots.SelectConsumable(this);
				return;
			} else if (currentState == State.Equipped) {
				// An equipped accessory below max level goes to the forge or to a direct upgrade;
				// at max level it is selected like an owned one.
				if (itemLevel != Constants.MAX_ITEM_LEVEL) {
					if(useForgeUpgrade){
						globalsTarget.SendMessage("ShowForge", gameObject);
					}else{
						UpgradeItem();
					}
					return;
				} else {
					itemSlots.SelectConsumable(this);
					return;
				}
			}
		} else if (currentState == State.Equipped) {
			if (type == ItemType.Weapon || type == ItemType.Armor) {
				// Equipped weapons and armor below max level upgrade; at max level the tap does
				// nothing.
				if (itemLevel != Constants.MAX_ITEM_LEVEL) {
					BuyButtonUnlocked(Constants.STORE_STATE_EQUIPPED);
					if(useForgeUpgrade){
						globalsTarget.SendMessage("ShowForge", gameObject);
					}else{
						UpgradeItem();
					}
					
				}
			}
			if (type != ItemType.Consumable) {
				return;
			}
		} else if (currentState == State.Owned && type != ItemType.Skill) {
			EquipItem();
			return;
		}
		//Buying itemCost
		if (Profile.Charge(itemCost)) {
			EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_BUY, itemID, itemCost.currency.ToString(), itemCost.cost, true);
			if (type == ItemType.Consumable) {
				// The count is re-read from PlayerPrefs before incrementing, so a saved 2 becomes
				// 3 and is written back.
				consumableCurrentQt = PlayerPrefs.GetInt(itemQtKey);
				consumableCurrentQt++;
				PlayerPrefs.SetInt(itemQtKey, consumableCurrentQt);
				globalsTarget.SendMessage("ShowItemSlots", true);
				itemSlots.AutoEquipConsumable(this);
				UpdateQtLabels();
			} else if (type == ItemType.ForgeStone) {
				Profile.AddMaterial(forgeStoneType, forgeStoneAmount);
				Profile.SaveMaterial();
			} else if (type == ItemType.Gold) {
				Profile.AddGold(goldAmount, true);
			} else if (type == ItemType.Gem) {
				Profile.AddGem(gemAmount, true);
			} else {
				PlayerPrefs.SetString(itemID, State.Owned+"");
				currentState = State.Owned;
				// Weapons, armor and accessories start at level 0. Skills are then set to level 1,
				// so a newly bought skill shows one star.
				SetItemLevel(0);
				if (type == ItemType.Skill) {
					SetItemLevel(1);
					UpdateLockedOverlay();
					storeSkill.AutoEquipSkill(gameObject);
					AchievementsManager.instance.AddToKey("UpgradeSkillCount", 1, true, true);
				}else if(type == ItemType.Accessory){
					itemSlots.AutoEquipConsumable(this);
				}
			}
			PlayerPrefs.Save();
			globalsTarget.SendMessage("UpdateGoldUI");
			UpdateBuyButton();
		}
	}
	
	// UPGRADE ITEM
	public UPGRADE_RETURN UpgradeItem() {
		// Only Owned or Equipped items below Constants.MAX_ITEM_LEVEL can upgrade, which also
		// keeps upgradeCost[itemLevel] within the array bounds.
		if (currentState == State.Locked || currentState == State.Available) {
			return UPGRADE_RETURN.UNAVAIABLE;
		}
		if (itemLevel >= Constants.MAX_ITEM_LEVEL) {
			return UPGRADE_RETURN.UNAVAIABLE;
		}

		// The charge is taken before the roll, so a failed roll still costs the materials or
		// currency.
		if ((useForgeUpgrade && Profile.Charge(itemForgeCost)) || (!useForgeUpgrade && Profile.Charge(upgradeCost[itemLevel]))) {
			globalsTarget.SendMessage("UpdateGoldUI");
			float successChance = useForgeUpgrade ? itemForgeCost.successChance : 100.0f;

			// With successChance 70 and a roll of 82.5, the upgrade fails. Without the forge the
			// chance is 100, which passes for every roll Random.Range can return between 0 and
			// 100.
			if (successChance >= Random.Range(0.0f, 100.0f)) {
				SetItemLevel(GetItemLevel()+1);
				if (type == ItemType.Weapon || type == ItemType.Armor) {
					// Mods from the previous level are removed before the new level's mods are
					// applied, so the item never carries both sets.
					itemObject.GetComponent<ItemBuffs>().DeactivateStatMods(GetItemLevel() -1);
					itemObject.GetComponent<ItemBuffs>().ActivateStatMods(GetItemLevel());
				} else if (type == ItemType.Accessory) {
					// Accessories refresh their modifier only when they sit in a slot; a negative
					// result from FindEquippedSlot skips the refresh.
					int slot = itemSlots.FindEquippedSlot(this);
					if (slot >= 0) {
						itemSlots.RemoveModifier(slot);
						itemSlots.ActivateModifier(slot);
					}
				} else if (type == ItemType.Skill) {
					storeSkill.ShowUpgradeSkillPanel();
					AchievementsManager.instance.AddToKey("UpgradeSkillCount", 1, true, true);
				}
				return UPGRADE_RETURN.SUCCESS;
			}
			return UPGRADE_RETURN.FAILED_BY_RANDOM;
		}
		return UPGRADE_RETURN.FAILED_BY_CHARGE;
	}
	
	/// <summary>
	/// For weapons and armor, lays out the stat icons and labels from ItemBuffs. For accessories,
	/// fills the description with the modifier amount at the current level. For forge stones,
	/// builds the name and description text.
	/// </summary>
	private void UpdateCardInfo() {
		iconPositions[0] = iconPosition01;
		iconPositions[1] = iconPosition02;
		iconPositions[2] = iconPosition03;
		iconPositions[3] = iconPosition04;
		
		labelPositions[0] = labelPosition01;
		labelPositions[1] = labelPosition02;
		labelPositions[2] = labelPosition03;
		labelPositions[3] = labelPosition04;

		labels[0] = label01;
		labels[1] = label02;
		labels[2] = label03;
		labels[3] = label04;
		
		if (type == ItemType.Armor || type == ItemType.Weapon) {
			buffs = itemObject.GetComponent<ItemBuffs>().buffsByLevel;
			// buffs[i] uses slot i of the four icon and label slots, so an item must have at most
			// four buffs.
			for (int i = 0; i < buffs.Length; i++) {
				string statName = ""+buffs[i].StatName;
				float amount = 0.0f;
				// A level of 0 or below reads Amount[0]; otherwise the current level's entry is
				// used, so level 3 reads Amount[3].
				if(itemLevel > 0){
					amount = buffs[i].Amount[itemLevel];
				}
				else{
					amount = buffs[i].Amount[0];
				}
				StatModifierType modifierType = buffs[i].ModifierType;
				UILabel label = labels[i].GetComponent<UILabel>();  //VERY IAMPORTANT TO UPDATE NEW LABEL LAYOUT
				if (statName == "Armor") {
					// The label is first moved back to its slot position, so SetLabelText's left
					// shift starts fresh on each redraw instead of adding up.
					iconArmor.transform.localPosition = iconPositions[i];
					labels[i].transform.localPosition = labelPositions[i];
					UISprite sprite = iconArmor.GetComponent<UISprite>();
					
					sprite.depth = 2;
					SetLabelText(label, amount, modifierType);
					
				} else if (statName == "Hp") {
					iconHp.transform.localPosition = iconPositions[i];
					labels[i].transform.localPosition = labelPositions[i];
					UISprite sprite = iconHp.GetComponent<UISprite>();
					sprite.depth = 2;
					SetLabelText(label, amount, modifierType);
				
				} else if (statName == "Mana") {
					iconMana.transform.localPosition = iconPositions[i];
					labels[i].transform.localPosition = labelPositions[i];
					UISprite sprite = iconMana.GetComponent<UISprite>();
					
					sprite.depth = 2;
					SetLabelText(label, amount, modifierType);
				
				} else if (statName == "Damage") {
						
						iconDamage.transform.localPosition = iconPositions[i];
						labels[i].transform.localPosition = labelPositions[i];
						UISprite sprite = iconDamage.GetComponent<UISprite>();
						
						sprite.depth = 2;
						SetLabelText(label, amount, modifierType);
				
				} else if (statName == "SkillPower") {
						
						iconSkills.transform.localPosition = iconPositions[i];
						labels[i].transform.localPosition = labelPositions[i];
						UISprite sprite = iconSkills.GetComponent<UISprite>();
						
						sprite.depth = 2;
						SetLabelText(label, amount, modifierType);
						
					}
				}
				// An icon still at negative depth was not placed by the loop above, so it is
				// shrunk to zero scale and its depth is set to 2.
				if (iconSkills.GetComponent<UISprite>().depth < 0){
					iconSkills.GetComponent<UISprite>().depth = 2;
					iconSkills.transform.localScale = new Vector3(0,0,0);
				}
				if (iconDamage.GetComponent<UISprite>().depth < 0){
					iconDamage.GetComponent<UISprite>().depth = 2;
					iconDamage.transform.localScale = new Vector3(0,0,0);
				}
				if (iconMana.GetComponent<UISprite>().depth < 0){
					iconMana.GetComponent<UISprite>().depth = 2;
					iconMana.transform.localScale = new Vector3(0,0,0);
				}
				if (iconHp.GetComponent<UISprite>().depth < 0){
					iconHp.GetComponent<UISprite>().depth = 2;
					iconHp.transform.localScale = new Vector3(0,0,0);
				}
				if (iconArmor.GetComponent<UISprite>().depth < 0){
					iconArmor.GetComponent<UISprite>().depth = 2;
					iconArmor.transform.localScale = new Vector3(0,0,0);
				}
				
			} else if(type == StoreItem.ItemType.Accessory) {
				string key = itemDescTarget.gameObject.GetComponent<UILocalize>().key;

				// The localized text found by the UILocalize key receives the modifier amount at
				// the current level as its first argument.
				itemDescTarget.text = string.Format(Localization.instance.Get(key), accessoryModifier.Amount[GetItemLevel()].ToString());
				
			}else if(type == StoreItem.ItemType.ForgeStone) {
				itemNameTarget.text = string.Format(Localization.instance.Get("STR_SHOP_FORGESTONE"), ItemForgeCost.UpgradeMaterialName(forgeStoneType), Localization.instance.Get("STR_FORGESTONE"));
				itemDescTarget.text = string.Format(Localization.instance.Get("STR_SHOP_FORGESTONE_DESC"), forgeStoneAmount.ToString(), ItemForgeCost.UpgradeMaterialName(forgeStoneType));
			}
		}

		/// <summary>
		/// Writes the amount with a prefix chosen by modifier type and sign, and moves the label
		/// left by that type's offset. Additive amounts use the format 00.##, so 5 shows as 05 and
		/// 12.5 as 12.5. Any other modifier type leaves the label untouched.
		/// </summary>
		private void SetLabelText(UILabel label, float amount, StatModifierType modifierType) {
			switch (modifierType) {
				case StatModifierType.Additive:
					if (amount > 0.0f) {
						label.text = "[3ce900]+"+ amount.ToString("00.##");
						label.transform.localPosition = new Vector3(label.transform.localPosition.x - OFFSET_LABEL_ADDITIVE, label.transform.localPosition.y, label.transform.localPosition.z);
					} else {
						label.text = "[e90000]"+amount.ToString("00.##");
						label.transform.localPosition = new Vector3(label.transform.localPosition.x - OFFSET_LABEL_ADDITIVE, label.transform.localPosition.y, label.transform.localPosition.z);
					}
					break;
					
				case StatModifierType.Max:
					if (amount > 0.0f) {
						label.text = "[3ce900]MAX +"+ amount.ToString();
						label.transform.localPosition = new Vector3(label.transform.localPosition.x - OFFSET_LABEL_MAX, label.transform.localPosition.y, label.transform.localPosition.z);
					} else {
						label.transform.localPosition = new Vector3(label.transform.localPosition.x - OFFSET_LABEL_MAX, label.transform.localPosition.y, label.transform.localPosition.z);
						label.text = "[e90000]MAX" + amount.ToString();
					}
					break;
					
				case StatModifierType.PerSecond:
					if (amount > 0.0f) {
						label.text = "+"+ amount.ToString()+"/sec";
						label.transform.localPosition = new Vector3(label.transform.localPosition.x - OFFSET_LABEL_PERSECOND, label.transform.localPosition.y, label.transform.localPosition.z);
					} else {
						label.text = "" + amount.ToString()+"/sec";
						label.transform.localPosition = new Vector3(label.transform.localPosition.x - OFFSET_LABEL_PERSECOND, label.transform.localPosition.y, label.transform.localPosition.z);
					}
					break;
			}
		}
		
		/// <summary>
		/// Builds the skill's upgrade list in a fixed order. Damage, mana cost and duration come
		/// first, each only if ItemUpgrade reports it changes with level. Then comes one entry per
		/// caster buff and one per enemy buff.
		/// </summary>
		private void FindUpgradableStats(Skill skill) {
			//Skill Stats(0 damage, 1 mana, 2 duration)
			if (itemUpgrade.StatAmountChanges(ItemUpgrade.UpgradeType.SkillDamage, skill)) {
				statsToUpgrade.Add(ItemUpgrade.UpgradeType.SkillDamage);
			}
			if (itemUpgrade.StatAmountChanges(ItemUpgrade.UpgradeType.SkillManaCost, skill)) {
				statsToUpgrade.Add(ItemUpgrade.UpgradeType.SkillManaCost);
			}
			if (itemUpgrade.StatAmountChanges(ItemUpgrade.UpgradeType.SkillDuration, skill)) {
				statsToUpgrade.Add(ItemUpgrade.UpgradeType.SkillDuration);
			}

			//Caster/Enemy
			foreach (StatModifierByLevel stat in skill.casterBuffs) {
				// The vampirism skill's percent HP caster buff maps to its own upgrade type rather
				// than the generic caster HP entry.
				if (skill.skillID == "SKILL_VAMPIRISM" && stat.ModifierType == StatModifierType.Percent && stat.StatName == StatType.Hp) {
					statsToUpgrade.Add(ItemUpgrade.UpgradeType.VampirismHP);
				} else {
					statsToUpgrade.Add(ItemUpgrade.casterBuffsDct[stat.StatName]);
				}
			}
			foreach (StatModifierByLevel stat in skill.enemyBuffs) {
				statsToUpgrade.Add(ItemUpgrade.enemyBuffsDct[stat.StatName]);
			}
		}

		/// <summary>
		/// Adds one upgrade entry per buff, looked up by stat name in ItemUpgrade.statBuffsDct.
		/// </summary>
		private void FindUpgradableStats(ItemBuffs itemBuffs) { //Armor/weapon
			//Stat modifier
			foreach (StatModifierByLevel stat in itemBuffs.buffsByLevel) {
				statsToUpgrade.Add(ItemUpgrade.statBuffsDct[stat.StatName]);
			}
		}

		private void FindUpgradableStats() { //Accessory
			statsToUpgrade.Add(ItemUpgrade.statBuffsDct[accessoryModifier.StatName]);
		}
		
		/// <summary>
		/// Sets the currency icon, button background and label text to match currentState. The
		/// label is then placed at x 0 when left-aligned, or at x 12 beside the coin icon.
		/// </summary>
		public void UpdateBuyButton() {
		// Real-money packs keep the store price text that UpdatePrice wrote and only center the
		// label.
		if((type == StoreItem.ItemType.Gold || type == StoreItem.ItemType.Gem) && itemCost.cost <1){
				buttonLabel.transform.localPosition = new Vector3(0, buttonLabel.transform.localPosition.y, buttonLabel.transform.localPosition.z);
				return;
			}

				string label = "";
				bool leftAlign = false;

				// The icon shows the purchase currency at level 0 and the previous upgrade's
				// currency after that; level 2, for example, reads upgradeCost[1].
				if(itemLevel <= 0){
					if(itemCost.currency == ItemCost.CURRENCY_TYPE.COIN){
						coinSprite.GetComponent<UISprite>().spriteName = "icon_coin";
					}
					else if (itemCost.currency == ItemCost.CURRENCY_TYPE.GEM){
						coinSprite.GetComponent<UISprite>().spriteName = "icon_gem";

					}
				}
				else{

					if(upgradeCost[itemLevel - 1].currency == ItemCost.CURRENCY_TYPE.COIN){
						coinSprite.GetComponent<UISprite>().spriteName = "icon_coin";
					}
					else if (upgradeCost[itemLevel - 1].currency == ItemCost.CURRENCY_TYPE.GEM){
						coinSprite.GetComponent<UISprite>().spriteName = "icon_gem";
						
					}
				}
				switch (currentState) {
					case State.Available: // Item da loja disponivel
						BuyButtonUnlocked(Constants.STORE_STATE_AVAILABLE);
						label = ""+itemCost.cost;
						leftAlign = false;
						if (coinSprite != null) {
							coinSprite.GetComponent<UISprite>().alpha = 1f;
						}
						break;
						
					case State.Equipped: // Item comprado e equipado
						BuyButtonUnlocked(Constants.STORE_STATE_EQUIPPED);
						label = Localization.instance.Get("STR_EQUIPPED");

						leftAlign = true;
					if (coinSprite != null) {
							coinSprite.GetComponent<UISprite>().alpha = 0f;
						}
						// Equipped consumables can still be bought, so they keep the price and the
						// coin icon.
						if (type == ItemType.Consumable) {
							label = ""+itemCost.cost;
							leftAlign = false;
							if (coinSprite != null) {
								coinSprite.GetComponent<UISprite>().alpha = 1f;
							}
						} else if (type == ItemType.Skill) {
							if (playerSkillCtrl.currentState != SkillController.State.Ready) { //If not equipped skill
								BuyButtonUnlocked(Constants.STORE_STATE_LOCKED);
							}
						} else if (type == ItemType.Weapon || type == ItemType.Armor || type == ItemType.Accessory) {
							// Below max level the button offers an upgrade; at max level it keeps
							// the equipped text.
							if (itemLevel != Constants.MAX_ITEM_LEVEL) {
								label = Localization.instance.Get("STR_UPGRADE");
							}
						}
						break;
						
					case State.Owned: // Item comprado, mas não equipado
						BuyButtonUnlocked(Constants.STORE_STATE_OWNED);
						label = Localization.instance.Get("STR_EQUIP");
						leftAlign = true;
						if (coinSprite != null) {
							coinSprite.GetComponent<UISprite>().alpha = 0f;
						}
						if (type == ItemType.Skill) {
							if (playerSkillCtrl.currentState != SkillController.State.Ready) { //If not equipped skill
								BuyButtonUnlocked(Constants.STORE_STATE_LOCKED);
							}
						}
						break;
					case State.Locked:
						BuyButtonUnlocked(Constants.STORE_STATE_LOCKED);
						label = "";
						leftAlign = false;
						if (coinSprite != null) {
							coinSprite.GetComponent<UISprite>().alpha = 1f;
						}
						break;
				}
				buttonLabel.text = label;
				buttonLabel.transform.localPosition = new Vector3((leftAlign ? 0 : 12), buttonLabel.transform.localPosition.y, buttonLabel.transform.localPosition.z);
	}

	private void SetButtonActive(GameObject button, bool active) {
	}
	
	/// <summary>
	/// Weapons, armor, accessories and consumables use one tinted background: buttonLocked becomes
	/// the UIButton tween target, the other three backgrounds are hidden, and BuyButtonUnlocked
	/// later swaps its sprite. Forge stones, gems and gold tint buttonUnlocked when the card has a
	/// UIButton.
	/// </summary>
	private void SetupNewSpriteMethod(){
		if(type == ItemType.Accessory || type == ItemType.Weapon || type == ItemType.Armor || type == ItemType.Consumable){
			UIButton newButton = GetComponent<UIButton>();
			newButton.enabled = true;
			newButton.tweenTarget = buttonLocked;
			newButton.defaultColor = Color.white;
			newButton.pressed = newButton.disabledColor = new Color(.5f,.5f,.5f);
			newButton.duration = .16f;

			buttonUnlocked.SetActive(false);
			buttonOwned.SetActive(false);
			buttonEquipped.SetActive(false);
		}
		else if(type == ItemType.ForgeStone || type == ItemType.Gem || type == ItemType.Gold){
			UIButton newButton = GetComponent<UIButton>();
			if(newButton != null){
				newButton.enabled = true;
				newButton.tweenTarget = buttonUnlocked;
				newButton.defaultColor = Color.white;
				newButton.pressed = newButton.disabledColor = new Color(.5f,.5f,.5f);
				newButton.duration = .16f;
			}
		}
	}

	/// <summary>
	/// Shows the button look for a store state. Single-background types swap buttonLocked's sprite
	/// name; other types raise the chosen background to depth 7, above the others at 6. Gold and
	/// forge stones are left unchanged.
	/// </summary>
	private void BuyButtonUnlocked(int state){

		if(type == ItemType.Gold || type == ItemType.ForgeStone){
			return;
		}

		if(type == ItemType.Accessory || type == ItemType.Weapon || type == ItemType.Armor || type == ItemType.Consumable){

			GetComponent<UIButton>().isEnabled = true;

			if(state == Constants.STORE_STATE_LOCKED){
				buttonLocked.GetComponent<UISprite>().spriteName = m_lockedSprite;
			}
			else if (state == Constants.STORE_STATE_AVAILABLE){
				buttonLocked.GetComponent<UISprite>().spriteName = m_unlockedSprite;
			}
			else if (state == Constants.STORE_STATE_OWNED){
				buttonLocked.GetComponent<UISprite>().spriteName = m_ownedSprite;
			}else if(state == Constants.STORE_STATE_EQUIPPED){
				buttonLocked.GetComponent<UISprite>().spriteName = m_equipedSprite;

				if (type == ItemType.Weapon || type == ItemType.Armor || type == ItemType.Accessory) {
					// An equipped item at max level has nothing left to buy, so its button is
					// disabled.
					if (itemLevel == Constants.MAX_ITEM_LEVEL){
						GetComponent<UIButton>().isEnabled = false;
					}
				}
			}

		}
		else{
			
			buttonLocked.GetComponent<UISprite>().depth = 6;
			buttonUnlocked.GetComponent<UISprite>().depth = 6;
			buttonOwned.GetComponent<UISprite>().depth = 6;
			buttonEquipped.GetComponent<UISprite>().depth = 6;
			
			if (state == Constants.STORE_STATE_LOCKED) { 
				buttonLocked.GetComponent<UISprite>().depth = 7;
			} else if (state == Constants.STORE_STATE_AVAILABLE) {
				buttonUnlocked.GetComponent<UISprite>().depth = 7;
			} else if (state == Constants.STORE_STATE_OWNED) {
				buttonOwned.GetComponent<UISprite>().depth = 7;
			} else if (state == Constants.STORE_STATE_EQUIPPED) {
				buttonEquipped.GetComponent<UISprite>().depth = 7;
			}
		}
	}

	/// <summary>
	/// Fills in the lock text. Skills show starsToUnlock and toggle their overlay by state. Other
	/// items get a new copy of panelLocked under the grandparent that shows how many stars are
	/// missing: 10 needed with 7 earned gives 3 and the plural string.
	/// </summary>
	private void UpdateLockedOverlay() {
		string overlayText;
		int starsNeeded = starsToUnlock-PlayerPrefs.GetInt("totalStars");

		if (type == ItemType.Skill) {
			// The field starts as an empty array rather than null, so the overlay sprites are
			// fetched on each call.
			if (lockedOverlaySprites != null) {
				lockedOverlaySprites = panelLocked.GetComponentsInChildren<UISprite>();
			}
			overlayText = starsToUnlock+"";
			lockedOverlayLabel = panelLocked.transform.Find("label_level_required").GetComponent<UILabel>();
			switch (currentState) {
				case State.Available:
					LockedOverlayActive(false);
					break;
				case State.Owned:
					LockedOverlayActive(false);
					break;
				case State.Locked:
					LockedOverlayActive(true);
					break;
			}
		} else {
			// From here on, panelLocked refers to the new instance, placed at y -151 and z -20
			// within the grandparent.
			panelLocked = NGUITools.AddChild(this.transform.parent.parent.gameObject, panelLocked);
			panelLocked.transform.localPosition = new Vector3(panelLocked.transform.localPosition.x, -151f, -20f);
			
			if (transform.parent.Find("grid_star_slots") != null) {
				starsGrid = transform.parent.Find("grid_star_slots").gameObject;
				// The level star slots are hidden at zero scale while the item is locked.
				starsGrid.transform.localScale = new Vector3(0f, 0f, 0f);
			}
			overlayText = string.Format(Localization.instance.Get(starsNeeded == 1 ? "STR_LOCKED_STAR" : "STR_LOCKED_STARS"), starsNeeded);
			lockedOverlayLabel = panelLocked.transform.Find("label_level_required").GetComponent<UILabel>();
		}
		lockedOverlayLabel.text = overlayText;
	}

	/// <summary>
	/// True shows the lock overlay, with the sprite named sprite_locked_bg at alpha 0.82 and the
	/// rest fully opaque; false hides every overlay sprite and the label.
	/// </summary>
	private void LockedOverlayActive(bool b){

		if(b){ //Overlay


				for (int i = 0; i < lockedOverlaySprites.Length; i++) {
					if(lockedOverlaySprites[i].transform.name == "sprite_locked_bg"){
						lockedOverlaySprites[i].alpha = 0.82f;
					}
					else{
						lockedOverlaySprites[i].alpha = 1f;
					}
				}
				lockedOverlayLabel.alpha = 1f;
		
		}
		else{ //Walls

				for (int i = 0; i < lockedOverlaySprites.Length; i++) {
					lockedOverlaySprites[i].alpha = 0f;
				}
				lockedOverlayLabel.alpha = 0f;

		}



	}

	
	public void SelectedGlowActive (bool b) {
		if (b) {
			selectedGlowSprite.alpha = 1f;
		} else {
			selectedGlowSprite.alpha = 0f;
		}
	}
	
	private void EquippedGlowActive(bool b) {
		if (b) {
			equippedGlowSprite.alpha = 1f;
		} else {
			equippedGlowSprite.alpha = 0f;
		}
	}
	
	public int GetItemLevel() {
		return itemLevel;
	}
	
	/// <summary>
	/// Stores the level and, for skill cards, passes it to the skill; it then saves the level under
	/// itemLevelKey and redraws stars and card info. Skill cards need skill set before the first
	/// call.
	/// </summary>
	public void SetItemLevel(int level) {
		itemLevel = level;
		if (type == ItemType.Skill) {
			skill.SetSkillLevel(level);
		}
		PlayerPrefs.SetInt(itemLevelKey, GetItemLevel());
		PlayerPrefs.Save();
		DrawItemLevelStars();
		UpdateCardInfo();
	}
	
	/// <summary>
	/// Lights the first itemLevel stars, so level 3 sets starGrid[0] through starGrid[2] to full
	/// alpha. Other stars keep their current alpha, locked cards are skipped, and starGrid must
	/// hold at least itemLevel entries.
	/// </summary>
	private void DrawItemLevelStars() {
		if (currentState != State.Locked) {
		if (type == ItemType.Skill) {
			for (int i = 0; i < itemLevel; i++) {
				starGrid[i].alpha = 1f;
			}
		} else if (type == ItemType.Accessory || type == ItemType.Armor || type == ItemType.Weapon) {
			for (int i = 0; i < itemLevel; i++) {
				starGrid[i].alpha = 1f;
			}
		}
		}
	}
	
	/// <summary>
	/// Consumables show their saved count and refresh the slot display. Forge stones show the
	/// profile's material count capped at 99, so 150 shows as 99.
	/// </summary>
	private void UpdateQtLabels() {
		
		if (type == ItemType.Consumable) {
			consumableCurrentQt = PlayerPrefs.GetInt(itemQtKey, 0);
			consumableQtLabel.text = consumableCurrentQt+"";
			itemSlots.UpdateSlotShow();
		} else if (type == ItemType.ForgeStone) {
			int qt = Profile.m_material[(int)forgeStoneType];
			if (qt >= 99) {
				qt = 99;
			}
			consumableQtLabel.text = qt+"";
		}
	}
	/// <summary>
	/// Starts a real-money purchase when productID is set. The pack amounts are handed to the IAP
	/// component first. The product is then bought from the regular gold or gem list, or requested
	/// from a store-specific list that both gold and gem index by itemIAPIndex. A click event goes
	/// to the analytics component when one was found in Start.
	/// </summary>
	public void BuyIAPItem(){

		if(productID != null){

			iap.goldAmount = goldAmount;

			iap.gemAmount = gemAmount;



			Debug.Log(productID+" PURCHASE");

			if(type == StoreItem.ItemType.Gold){

				if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.REGULAR){
					iap.BuyProduct(iap.productsGoldRegular[itemIAPIndex]);
				}
				else if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.SAMSUNG){
					iap.RequestProduct(iap.productsSamsung[itemIAPIndex]);
				}
				else if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.AMAZON){
					iap.RequestProduct(iap.productsAmazon[itemIAPIndex]);
				}

			}else if(type == StoreItem.ItemType.Gem){

				if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.REGULAR){
					iap.BuyProduct(iap.productsGemRegular[itemIAPIndex]);
				}
				else if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.SAMSUNG){
					iap.RequestProduct(iap.productsSamsung[itemIAPIndex]);
				}
				else if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.AMAZON){
					iap.RequestProduct(iap.productsAmazon[itemIAPIndex]);
				}

			}

			if(analytics !=null){
				analytics.AddData(Constants.FLURRY_IAP_CLICK, productID);
				analytics.SendData(Constants.FLURRY_PURCHASE);
			}

		}

	}
}
