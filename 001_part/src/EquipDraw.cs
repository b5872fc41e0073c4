/*
 * Runs the tournament's random equipment draw: one weapon, armor, consumable and skill are picked
 * from the inspector arrays, shown on four item cards, optionally upgraded for a cost, and then
 * equipped on the player. The picked indexes, a lock flag and one upgrade flag per slot go to
 * PlayerPrefs, so Init can rebuild the same draw after a restart. The first draw is free. A redraw
 * is charged, and it is refused once any slot has been upgraded. drawResults, upgrades and
 * itemCards all use the slot order weapon, armor, consumable, skill.
 */
using UnityEngine;
using System.Collections;

public class EquipDraw : MonoBehaviour {

	GameObject playerTarget;
	public TournamentStore tournamentStore;
	GameObject globals;
	ItemSlots itemSlots;

	public GameObject[] weapons;
	public GameObject[] armors;
	public GameObject[] consumables;
	public GameObject[] skills;

	int[] drawResults = new int[4];
	public bool[] upgrades = new bool[4];

	/// <summary>
	/// Keeps a second DrawItems coroutine from starting while the first one is still waiting on its
	/// fade.
	/// </summary>
	bool isDrawing;
	public bool hasDrawn;
	StoreItem drawnWeapon;
	StoreItem drawnArmor;
	StoreItem drawnConsumable;
	StoreItem drawnSkill;
	/// <summary>
	/// Set once any slot is upgraded. From then on DrawButton ignores presses and UpdateDrawButton
	/// shows the disabled state.
	/// </summary>
	bool hasUpgraded;
	
	/// <summary>
	/// Widens the range passed to Random.Range before an integer division scales it back down; see
	/// RandomizeDrawNumbers.
	/// </summary>
	int randomMultiplier = 1000;
	
	public TournamentItemCard[] itemCards;
	
	[HideInInspector]
	public UIButtonState drawButton;
	public TweenScale drawButtonTween;
	[HideInInspector]
	public UISprite drawButtonBackground;
	[HideInInspector]
	public UILabel drawButtonLabel;
	[HideInInspector]
	public UILabel drawButtonLabelAgain;
	[HideInInspector]
	public UILabel drawButtonCost;
	[HideInInspector]
	public UISprite drawButtonCurrency;
	
	public TweenColor fade;
	
	/// <summary>
	/// The player, the main camera (which receives UpdateGoldUI) and ItemSlots are looked up by tag
	/// and name, so those objects must exist when this object wakes.
	/// </summary>
	void Awake(){
		playerTarget = GameObject.FindWithTag("Player");
		globals = GameObject.FindWithTag("MainCamera");
		itemSlots = GameObject.Find("ItemSlots").GetComponent<ItemSlots>();
		fade.enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// This resets the in-memory state only. The saved lock, indexes and upgrades stay for Init to read.
	/// </summary>
	public void PrepareDraw() {
		hasDrawn = false;
		drawResults = new int[4];
		hasUpgraded = false;
		upgrades =new bool[4];
		drawnWeapon = null;
		drawnArmor = null;
		drawnConsumable = null;
		drawnSkill = null;
		drawButtonTween.enabled = true;
	}
	 
	public void Init() {
		// All four slots are restored, and hasUpgraded is OR-ed across them, so a single saved
		// upgrade is enough to block redraws. Without the lock, the state left by PrepareDraw is
		// shown, and its null items give the empty question-mark cards.
		if (PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY, 0) == 1) {
			int[] results = new int[4];
			for (int i=0; i<4; i++){
				results[i] = PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAWN_ITEM_BASE_KEY+i);
				upgrades[i] = PlayerPrefs.GetInt(Constants.TOURNAMENT_UPGRADED_ITEM_BASE_KEY+i) == 1;
				hasUpgraded = hasUpgraded || upgrades[i];
			}
			SetDrawnItems(results);
			hasDrawn = true;
			tournamentStore.ActivatePlayButton();
		}
		UpdateDrawButton();
		UpdateItemCards();
		fade.Play(false);
		
		// The loop runs to itemCards.Length but indexes upgrades, which has four entries, so
		// itemCards must hold no more than four cards.
		for (int i=0; i<itemCards.Length; i++){
			itemCards[i].UpdateUpgradeButton(upgrades[i]);
		}
	}
	
	/// <summary>
	/// Ignored while a draw runs or once an upgrade exists, so a redraw never replaces upgraded
	/// items.
	/// </summary>
	void DrawButton() {
		if (hasUpgraded || isDrawing) return;
		StartCoroutine(DrawItems());
	}
	
	public IEnumerator DrawItems(){
		isDrawing = true;
		// Fades out, waits for the tween's duration, then plays the fade back; the items change
		// only after the wait.
		fade.Play(true);
		
		yield return new WaitForSeconds(fade.duration);
		
		fade.Play (false);
		// The first draw is free. Profile.Charge is only evaluated on a redraw, and if it returns
		// false the previous draw stays and only the button and cards are refreshed.
		if (!hasDrawn || (hasDrawn && Profile.Charge (Constants.TOURNAMENT_REDRAW_COST))) {
			
			drawResults = RandomizeDrawNumbers();
			
			// The lock flag, the four indexes and their upgrades are saved so that Init restores
			// the same items after a restart. TournamentEnd clears the lock.
			PlayerPrefs.SetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY, 1);
			for (int i=0; i<4; i++){
				PlayerPrefs.SetInt(Constants.TOURNAMENT_DRAWN_ITEM_BASE_KEY+i, drawResults[i]);
				// A new draw saves every upgrade flag as 0. This matches the in-memory upgrades,
				// which are all false whenever a redraw is allowed.
				PlayerPrefs.SetInt(Constants.TOURNAMENT_UPGRADED_ITEM_BASE_KEY+i, 0);
			}
			
			
			SetDrawnItems(drawResults);
			hasDrawn = true;
			tournamentStore.ActivatePlayButton();
			
			globals.SendMessage("UpdateGoldUI");
		}

		UpdateDrawButton();
		UpdateItemCards();
		isDrawing = false;
	}
	
	/// <summary>
	/// Turns the four indexes into StoreItem components. Weapons, armors and consumables keep
	/// theirs on a Button_buy child under a named card object, while a skill carries it on the
	/// array element itself.
	/// </summary>
	void SetDrawnItems(int[] itemIndexes) {
		drawnWeapon = weapons[itemIndexes[0]].transform.FindChild("card_item_armor/Button_buy").GetComponent<StoreItem>();
		drawnArmor = armors[itemIndexes[1]].transform.FindChild("card_item_armor/Button_buy").GetComponent<StoreItem>();
		drawnConsumable = consumables[itemIndexes[2]].transform.FindChild("card_item_potion/Button_buy").GetComponent<StoreItem>();
		drawnSkill = skills[itemIndexes[3]].GetComponent<StoreItem>();
	}
	
	void UpgradeWeaponButton() {
		UpgradeItem(0);
	}
	
	void UpgradeArmorButton() {
		UpgradeItem(1);
	}
	
	void UpgradeConsumableButton() {
		UpgradeItem(2);
	}
	
	void UpgradeSkillButton() {
		UpgradeItem(3);
	}
	
	/// <summary>
	/// Shared by the four button handlers, whose index follows the slot order. An out-of-range or
	/// already upgraded slot returns without charging, and a failed charge changes nothing. On
	/// success the flag is saved at once, so Init restores it, and the draw button switches to its
	/// disabled state.
	/// </summary>
	void UpgradeItem(int itemIndex) {
		if (itemIndex < 0 || itemIndex > 3) return;
		if (upgrades[itemIndex]) return;
		if (Profile.Charge(Constants.TOURNAMENT_UPGRADE_COST)) {
			upgrades[itemIndex] = true;
			hasUpgraded = true;
			PlayerPrefs.SetInt(Constants.TOURNAMENT_UPGRADED_ITEM_BASE_KEY+itemIndex, 1);
			UpdateDrawButton();
			UpdateItemCards();
			itemCards[itemIndex].UpdateUpgradeButton(true);
			globals.SendMessage("UpdateGoldUI");
		}
	}
	
	/// <summary>
	/// Needs a finished or restored draw, because EquipTournamentItems dereferences all four items.
	/// </summary>
	public void EquipDrawnItems() {
		EquipTournamentItems(drawnWeapon, drawnArmor, drawnConsumable, drawnSkill, upgrades);
	}
	
	int[] RandomizeDrawNumbers() {
		
		// In the tournament modes, and only while no draw is locked, the generator is reseeded
		// from the UTC day of the month plus the hour; for example, the 14th at 09:00 gives 23. A
		// redraw runs after the lock is set, so it continues the seeded sequence instead of
		// reseeding.
		if ((Constants.gameMode == Constants.GAME_MODE.TOURNAMENT_OFFLINE || Constants.gameMode == Constants.GAME_MODE.TOURNAMENT_NEXTPEER) && PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY, 0) != 1) { // Seed random with today's day and hour
			int seed = System.DateTime.UtcNow.Day + System.DateTime.UtcNow.Hour;
			Random.seed = seed;
		}
		
		// Random.Range with ints excludes its upper bound, so for 5 weapons it returns 0 to 4998,
		// and dividing by 1000 gives 0 to 4. The calls run weapon, armor, skill, consumable, so
		// reordering them changes what a given seed picks.
		int weaponIndex = Random.Range(0, weapons.Length*randomMultiplier-1) / randomMultiplier;
		int armorIndex = Random.Range(0, armors.Length*randomMultiplier-1) / randomMultiplier;
		int skillIndex = Random.Range(0, skills.Length*randomMultiplier-1) / randomMultiplier;
		int consumableIndex = Random.Range(0, consumables.Length*randomMultiplier-1) / randomMultiplier;
		
		// Returned in slot order, which differs from the order in which the values were drawn.
		return new int[] { weaponIndex, armorIndex, consumableIndex, skillIndex };
	}
	
	/// <summary>
	/// Each slot's upgrade flag sets its strength: stat mods are activated with 1 instead of 0, the
	/// consumable gets 3 uses instead of 1, and the skill is set to level 2 instead of 1.
	/// </summary>
	void EquipTournamentItems(StoreItem weapon, StoreItem armor, StoreItem consumable, StoreItem skill, bool[] upgrades) {
		// Activate Weapon
		ItemInfo weaponItemInfo = new ItemInfo();
		weaponItemInfo.itemIndex = weapon.itemIndex;
		// The current weapon's stat mods are turned off before the change and the new ones on
		// after it. ChangeWeapon uses RequireReceiver, so Unity logs an error if the player has no
		// handler.
		playerTarget.SendMessage("DeactivateWeaponStatMods", 0, SendMessageOptions.DontRequireReceiver);
		playerTarget.SendMessage("ChangeWeapon", weaponItemInfo, SendMessageOptions.RequireReceiver);
		playerTarget.SendMessage("ActivateWeaponStatMods", upgrades[0]?1:0, SendMessageOptions.DontRequireReceiver);
		
		// Activate Amor
		playerTarget.SendMessage("DeactivateArmorStatMods", 0, SendMessageOptions.DontRequireReceiver);
		// Armor is sent the bare itemIndex, whereas the weapon's index is wrapped in an ItemInfo.
		playerTarget.SendMessage("ChangeArmor", armor.itemIndex, SendMessageOptions.RequireReceiver);
		playerTarget.SendMessage("ActivateArmorStatMods", upgrades[1]?1:0, SendMessageOptions.DontRequireReceiver);
		
		// Set Consumable
		consumable.consumableCurrentQt = upgrades[2] ? 3 : 1;
		// The quantity is written onto the StoreItem before it goes into consumable slot 0.
		itemSlots.EquipConsumable(consumable, 0);
		
		// Set Skill
		Skill skillComponent = skill.itemObject.GetComponent<Skill>();
		playerTarget.GetComponent<SkillController>().EquipSkill(0, skillComponent);
		// The level is set after EquipSkill, on the same Skill component.
		skillComponent.SetSkillLevel(upgrades[3] ? 2 : 1);
	}
	
	void UpdateItemCards() {
		itemCards[0].UpdateCard(drawnWeapon, upgrades[0]);
		itemCards[1].UpdateCard(drawnArmor, upgrades[1]);
		itemCards[2].UpdateCard(drawnConsumable, upgrades[2]);
		itemCards[3].UpdateCard(drawnSkill, upgrades[3]);
	}
	
	/// <summary>
	/// Three states: a free Draw label before any draw, a disabled button after an upgrade, and
	/// otherwise Draw Again with the redraw cost and its currency. The label sits at y 10 when no
	/// cost is shown and moves up to 25 to make room for the cost.
	/// </summary>
	void UpdateDrawButton() {
		if (!hasDrawn) {
			// Draw
			drawButton.SetEnable(true);
			drawButton.GetComponent<UIButton>().isEnabled = true;
			drawButtonCost.alpha = 0f;
			drawButtonCurrency.alpha = 0f;
			drawButtonLabel.transform.localPosition = new Vector3(drawButtonLabel.transform.localPosition.x, 10, drawButtonLabel.transform.localPosition.z);
			drawButtonLabel.text = Localization.instance.Get("STR_DRAW");
		} else if (hasUpgraded) {
			// Draw - Disabled
			drawButton.SetEnable(false);
			drawButton.GetComponent<UIButton>().isEnabled = false;
			drawButtonCost.alpha = 0f;
			drawButtonCurrency.alpha = 0f;
			drawButtonLabel.transform.localPosition = new Vector3(drawButtonLabel.transform.localPosition.x, 10, drawButtonLabel.transform.localPosition.z);
			drawButtonLabel.text = Localization.instance.Get("STR_DRAW_DISABLED");
			// Scale is reset to one before the tween is disabled, so the button is not left at an
			// in-between size; PrepareDraw enables the tween again.
			drawButtonTween.transform.localScale = Vector3.one;
			drawButtonTween.enabled = false;
		} else {
			// Draw again
			if (drawButton != null) {
				drawButton.SetEnable(true);
			}
			drawButtonCost.text = Constants.TOURNAMENT_REDRAW_COST.cost.ToString();
			drawButton.GetComponent<UIButton>().isEnabled = true;
			drawButtonCost.alpha = 1f;
			drawButtonCurrency.spriteName = Constants.TOURNAMENT_REDRAW_COST.currency == ItemCost.CURRENCY_TYPE.GEM ? "icon_gem" : "icon_coin";
			drawButtonCurrency.alpha = 1f;
			drawButtonLabel.transform.localPosition = new Vector3(drawButtonLabel.transform.localPosition.x, 25, drawButtonLabel.transform.localPosition.z);
			drawButtonLabel.text = Localization.instance.Get("STR_DRAW_AGAIN");
		}
	}
}
