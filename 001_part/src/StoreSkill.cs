/*
 * Runs the skill store screen: it shows details, equip slots or upgrade info for one selected
 * StoreItem and keeps the equip slots in step with the player's SkillController. Start caches the
 * UI pieces under several grids, then starts a coroutine. The coroutine waits for the default
 * skill's item ID, restores equipped skills from PlayerPrefs, selects the default skill and buys
 * it if it is still in the Default state. Selecting a skill points the buy and upgrade buttons at
 * it. Every panel change goes through UpdateSkillStoreDraw, which refreshes the selected* fields
 * from the StoreItem before drawing. Four parallel arrays hold slot contents, and within this
 * class only UpdateEquippedSkill writes them.
 */
using UnityEngine;
using System.Collections;

public class StoreSkill : MonoBehaviour {
	public enum PanelStates { Details, Equip, Upgrade }
	public GameObject panelSkillDetails;
	public GameObject panelSkillEquip;
	public GameObject panelSkillUpgrade;
	/// <summary>
	/// Chooses which of the three panels UpdateSkillStoreDraw activates; the panels are mutually
	/// exclusive.
	/// </summary>
	public PanelStates StoreSkillState = PanelStates.Details;
	
	public GameObject playerTarget;
	public SkillController playerSkillCtrl;
	
	public UILabel detailsNameLabel;
	public UILabel detailsDescLabel;
	public GameObject buyButton;
	public GameObject goToUpgradeButton;
	private UILabel goToUpgradeButtonLabel;
	private UIButtonMessage messageBuyButton;
	public GameObject detailsSkillStatsGrid;

	public GameObject tableEquipSlots;
	/// <summary>
	/// When true, a skill pushed out of a slot moves to the first empty slot instead of staying
	/// unequipped.
	/// </summary>
	public bool tryToFindNewSpotOnOverEquip = false;
	
	public GameObject upgradeButton;
	private UIButtonMessage messageUpgradeButton;
	private UILabel upgradeButtonLabel;
	public UISprite upgradeButtonCoin;
	public GameObject upgradeSkillStatsGrid;
	
	private GameObject selectedSkillGO;
	
	public GameObject defaultSelectedSkill;
	public StoreItem selectedStoreItem;
	public Skill selectedSkill;
	public string selectedSkillID;
	public int selectedSkillLevel;
	public StoreItem.State selectedSkillState;
	
	private ItemUpgrade itemUpgrade;
	
	/// <summary>
	/// Static so the field initializers below can use it to size the slot arrays.
	/// </summary>
	private static int EquippableSkillsLimit = Constants.MAX_EQUIPPABLE_SKILLS;
	
	private UISprite[] detailsSkillStatsIcon = new UISprite[Constants.MAX_SKILL_STATS_TO_SHOW_ON_DETAIL];
	private UILabel[] detailsSkillStatsLabel = new UILabel[Constants.MAX_SKILL_STATS_TO_SHOW_ON_DETAIL];
	public Transform[] buttonEquipSlots = new Transform[EquippableSkillsLimit];
	public UISprite[] spriteEquipSlots = new UISprite[EquippableSkillsLimit];
	public UIButtonMessage[] messageEquipSlots = new UIButtonMessage[EquippableSkillsLimit];
	
	
	private Transform[] upgradeSkillStats = new Transform[Constants.MAX_SKILL_STATS_TO_SHOW_ON_UPGRADE];
	private UISprite[] upgradeSkillStatsIcon = new UISprite[Constants.MAX_SKILL_STATS_TO_SHOW_ON_UPGRADE];
	private UILabel[] upgradeSkillStatsLabel = new UILabel[Constants.MAX_SKILL_STATS_TO_SHOW_ON_UPGRADE];
	private UILabel[] upgradeSkillStatsUpgradeLabel = new UILabel[Constants.MAX_SKILL_STATS_TO_SHOW_ON_UPGRADE];
	
	
	/// <summary>
	/// Parallel by slot index; a null entry in equippedSkillsGO marks an empty slot.
	/// </summary>
	public GameObject[] equippedSkillsGO = new GameObject[Constants.MAX_EQUIPPABLE_SKILLS];
	public StoreItem[] equippedSkillsStoreItem = new StoreItem[Constants.MAX_EQUIPPABLE_SKILLS];
	public Skill[] equippedSkillsSkill = new Skill[Constants.MAX_EQUIPPABLE_SKILLS];
	public string[] equippedSkillsID = new string[Constants.MAX_EQUIPPABLE_SKILLS];
	
	void Start () {
		playerTarget = GameObject.FindWithTag("Player");
		playerSkillCtrl = playerTarget.GetComponent<SkillController>();
		
		itemUpgrade = gameObject.GetComponent<ItemUpgrade>();
		
		messageBuyButton = buyButton.GetComponent<UIButtonMessage>();
		goToUpgradeButtonLabel = goToUpgradeButton.GetComponentInChildren<UILabel>();
		
		int counter = 0;
		// Stat icons and labels are paired by the order they are found under the grid; each kind
		// may number at most MAX_SKILL_STATS_TO_SHOW_ON_DETAIL.
		foreach(UISprite icon in detailsSkillStatsGrid.GetComponentsInChildren<UISprite>())
		{
			detailsSkillStatsIcon[counter] = icon;
			counter++;	
		}
		counter = 0;
		foreach(UILabel label in detailsSkillStatsGrid.GetComponentsInChildren<UILabel>())
		{
			detailsSkillStatsLabel[counter] = label;
			counter++;	
		}
		
		// Slot i is the i-th child of tableEquipSlots, and each child must have a
		// "sprite_skill_img" child.
		for(int i =0; i < tableEquipSlots.transform.GetChildCount(); i++)
		{
			buttonEquipSlots[i] = tableEquipSlots.transform.GetChild(i);
		}
		for(int i = 0; i<buttonEquipSlots.Length; i++)
		{
			spriteEquipSlots[i] = buttonEquipSlots[i].FindChild("sprite_skill_img").GetComponent<UISprite>();
		}
		
		// Replaces the array with the UIButtonMessage components found under the slot table.
		messageEquipSlots = tableEquipSlots.GetComponentsInChildren<UIButtonMessage>();
		messageUpgradeButton = upgradeButton.GetComponent<UIButtonMessage>();
		upgradeButtonLabel = upgradeButton.GetComponentInChildren<UILabel>();
		upgradeButtonCoin = upgradeButton.transform.FindChild("sprite_coin").GetComponent<UISprite>();
		// Each upgrade row needs "sprite_stat_icon", "label_value" and "label_value_upgrade"
		// children.
		for(int i =0; i < upgradeSkillStatsGrid.transform.GetChildCount(); i++)
		{
			upgradeSkillStats[i] = upgradeSkillStatsGrid.transform.GetChild(i);
			upgradeSkillStatsIcon[i] = upgradeSkillStats[i].FindChild("sprite_stat_icon").GetComponent<UISprite>();
			upgradeSkillStatsLabel[i] = upgradeSkillStats[i].FindChild("label_value").GetComponent<UILabel>();
			upgradeSkillStatsUpgradeLabel[i] = upgradeSkillStats[i].FindChild("label_value_upgrade").GetComponent<UILabel>();
		}
		
		StartCoroutine(WaitForSkillsStart());
	}
	
	IEnumerator WaitForSkillsStart(){
		// Yields a frame at a time until the default skill's itemID has been filled in, because
		// LoadEquippedSkills and the first selection read StoreItem data.
		while(defaultSelectedSkill.GetComponent<StoreItem>().itemID == string.Empty){
			yield return new WaitForSeconds(0f);
		}
		// Equipped skills are restored before selecting, so the first draw already reflects them.
		LoadEquippedSkills();
		
		SelectSkill(defaultSelectedSkill);
		// selectedSkillState was just refreshed by SelectSkill through UpdateSkillStoreDraw and
		// GetSkillInfo.
		if(selectedSkillState == StoreItem.State.Default){
			selectedStoreItem.BuyItem();
		}
	}
	
	void SelectSkill(GameObject skillGO){
		// Removes the glow from the previous selection; UpdateSkillStoreDraw lights the new one.
		if(selectedStoreItem != null){
			selectedStoreItem.SelectedGlowActive(false);
		}
		
		selectedSkillGO = skillGO;
		selectedStoreItem = skillGO.GetComponent<StoreItem>();

		// The buy and upgrade buttons send their messages to the selected skill's own object.
		messageBuyButton.target = skillGO;
		messageUpgradeButton.target = skillGO;

		ShowDetailSkillPanel();
	}
	
	void GetSkillInfo(){
		if(selectedStoreItem != null){
			selectedSkill = selectedStoreItem.itemObject.GetComponent<Skill>();
			selectedSkillID = selectedStoreItem.itemID;
			selectedSkillLevel = selectedStoreItem.itemLevel;
			selectedSkillState = selectedStoreItem.currentState;
		}
	}
	
	/// <summary>
	/// Entry points for fixed slots 0 to 3, each equipping the currently selected skill.
	/// </summary>
	void EquipSkill01(){
		EquipSkill(0, selectedSkillGO);
	}
	void EquipSkill02(){
		EquipSkill(1, selectedSkillGO);
	}
	void EquipSkill03(){
		EquipSkill(2, selectedSkillGO);
	}
	void EquipSkill04(){
		EquipSkill(3, selectedSkillGO);
	}
	
	/// <summary>
	/// First empties the target slot, remembering its occupant, then empties any other slot holding
	/// this skill's ID so no skill sits in two slots, and finally places the skill. For example,
	/// with A in slot 0 and B in slot 2, equipping A into slot 2 with tryToFindNewSpotOnOverEquip
	/// moves B into slot 0, which swaps them.
	/// </summary>
	void EquipSkill(int slot, GameObject skillGO){
		StoreItem skillStoreItem = skillGO.GetComponent<StoreItem>();
		
		GameObject overEquippedSkill = null;
		
		if(equippedSkillsGO[slot] != null){
			overEquippedSkill = equippedSkillsGO[slot];
			UpdateEquippedSkill(slot, null);
		}
		
		for(int i = 0; i < Constants.MAX_EQUIPPABLE_SKILLS; i++){
			if(equippedSkillsID[i] == skillStoreItem.itemID){
				UpdateEquippedSkill(i, null);
			}
		}
		
		UpdateEquippedSkill(slot, skillGO);
		
		if(tryToFindNewSpotOnOverEquip){
			if(overEquippedSkill != null){
				// Re-equipping a skill into the slot it already holds does not move it anywhere
				// else.
				if(overEquippedSkill != skillGO){
					for(int i = 0; i < Constants.MAX_EQUIPPABLE_SKILLS; i++){
						if(equippedSkillsGO[i] == null){
							UpdateEquippedSkill(i, overEquippedSkill);
							overEquippedSkill = null;
							break;
						}
					}
				}
			}
		}
		
		ShowEquipSkillPanel();
	}
	
	/// <summary>
	/// Equips into the first empty slot; if every slot is full, nothing is equipped. Afterwards it
	/// returns to the details panel, which EquipSkill had switched away from.
	/// </summary>
	public void AutoEquipSkill(GameObject skillGO){
		for(int i = 0; i < Constants.MAX_EQUIPPABLE_SKILLS; i++){
		if(equippedSkillsGO[i] == null){
				EquipSkill(i, skillGO);
				break;
			}
		}
		ShowDetailSkillPanel();
	}
	
	/// <summary>
	/// A null skill clears the slot. This calls UnEquipItem on the stored StoreItem, so callers
	/// pass null only for occupied slots.
	/// </summary>
	void UpdateEquippedSkill(int slot, GameObject skillGO){
		if(skillGO == null){
			equippedSkillsStoreItem[slot].UnEquipItem();
			playerSkillCtrl.UnequipSkill(slot);
			
			equippedSkillsGO[slot] = null;
			equippedSkillsStoreItem[slot] = null;
			equippedSkillsSkill[slot] = null;
			equippedSkillsID[slot] = null;
		}
		else{
			equippedSkillsGO[slot] = skillGO;
			equippedSkillsStoreItem[slot] = equippedSkillsGO[slot].GetComponent<StoreItem>();
			equippedSkillsSkill[slot] = equippedSkillsStoreItem[slot].itemObject.GetComponent<Skill>();
			equippedSkillsID[slot] = equippedSkillsSkill[slot].skillID;
			
			equippedSkillsStoreItem[slot].EquipItem(slot);
			playerSkillCtrl.EquipSkill(slot, equippedSkillsSkill[slot]);
		}
	}

	void LoadEquippedSkills(){
		// Only StoreItems under this object that are in the Equipped state are restored. The saved
		// slot must be below MAX_EQUIPPABLE_SKILLS, and negative slots are logged and skipped.
		foreach(StoreItem item in GetComponentsInChildren<StoreItem>()){
			if(item.currentState == StoreItem.State.Equipped){
				
				int slot = PlayerPrefs.GetInt(item.itemSlotKey);
				if( slot >= 0){
					UpdateEquippedSkill(slot, item.gameObject);
				}else{
					Debug.Log("(StoreSkill) Error loading equipped skill "+item.itemID+": Unusable slot ("+slot+")");
				}
				slot = -1;
			}
		}
	}
	
	public void ShowDetailSkillPanel(){
		StoreSkillState = PanelStates.Details;
		UpdateSkillStoreDraw();
	}
	public void ShowEquipSkillPanel(){
		StoreSkillState = PanelStates.Equip;
		UpdateSkillStoreDraw();
	}
	public void ShowUpgradeSkillPanel(){
		// Opens only for owned or equipped skills below the maximum level; otherwise the current
		// panel stays.
		if(selectedSkillState == StoreItem.State.Owned || selectedSkillState == StoreItem.State.Equipped){
			if(selectedSkillLevel < Constants.MAX_ITEM_LEVEL){
				StoreSkillState = PanelStates.Upgrade;
				UpdateSkillStoreDraw();
			}
		}
	}
	
	/// <summary>
	/// With nothing selected nothing is drawn; GetSkillInfo runs first so every drawing step uses
	/// the StoreItem's current values.
	/// </summary>
	void UpdateSkillStoreDraw(){
		if(selectedSkillGO != null){
			GetSkillInfo();
			switch(StoreSkillState){
			case PanelStates.Details:
				panelSkillDetails.SetActive(true);
				panelSkillEquip.SetActive(false);
				panelSkillUpgrade.SetActive(false);
				DrawSkillOnCard();
				selectedStoreItem.UpdateBuyButton();
				UpdateGoToUpgradeButton();
				break;
			
			case PanelStates.Equip:
				panelSkillDetails.SetActive(false);
				panelSkillEquip.SetActive(true);
				panelSkillUpgrade.SetActive(false);
				UpdateSkillImages();
				break;
				
			case PanelStates.Upgrade:
				panelSkillDetails.SetActive(false);
				panelSkillEquip.SetActive(false);
				panelSkillUpgrade.SetActive(true);
				DrawSkillUpgradeInfo();
				UpdateUpgradeButton();
				break;
			}
			selectedStoreItem.SelectedGlowActive(true);
		}
	}
	
	void DrawSkillOnCard(){
		detailsNameLabel.text = Localization.instance.Get(selectedSkillID+"_NAME");
		detailsDescLabel.text = Localization.instance.Get(selectedSkillID+"_DESC");
		
		// Items at level 0 show their level-1 stats.
		int skillLevel = selectedSkillLevel < 1? 1 : selectedSkillLevel;
		int statCounter = 0;
		// statsToShow may hold at most MAX_SKILL_STATS_TO_SHOW_ON_DETAIL entries.
		foreach(ItemUpgrade.UpgradeType statType in selectedStoreItem.statsToShow){
			string statText = itemUpgrade.GetAmountByType(selectedStoreItem.statsToShow[statCounter], selectedSkill, skillLevel).ToString();
			// A duration of 0 is shown as the localized "instant" text.
			if(statType == ItemUpgrade.UpgradeType.SkillDuration && statText == "0"){
				statText = Localization.instance.Get("STR_STAT_DURATION_INSTANT");
			}
			detailsSkillStatsLabel[statCounter].text = statText;
			detailsSkillStatsIcon[statCounter].alpha = 1f;
			detailsSkillStatsIcon[statCounter].spriteName = ItemUpgrade.statIconsDct[statType];
			statCounter++;
		}
		// Hides the rows this skill does not use.
		for(int i = statCounter; i<Constants.MAX_SKILL_STATS_TO_SHOW_ON_DETAIL; i++){
			detailsSkillStatsIcon[i].alpha = 0f;
			detailsSkillStatsLabel[i].text = string.Empty;
		}
	}
	
	void UpdateGoToUpgradeButton(){
		string buttonText = string.Empty;
		// At the maximum level the button is disabled and relabeled; below it, the button is
		// enabled only when the skill is not Locked or Default.
		if(selectedSkillLevel >= Constants.MAX_ITEM_LEVEL){
			SetButtonActive(goToUpgradeButton, false);
			buttonText = Localization.instance.Get("STR_MAX_LEVEL");
		}else{
			if(selectedSkillState == StoreItem.State.Locked || selectedSkillState == StoreItem.State.Default){
				SetButtonActive(goToUpgradeButton, false);
			}else{
				SetButtonActive(goToUpgradeButton, true);
			}
			buttonText = Localization.instance.Get("STR_UPGRADE");
		}
		
		goToUpgradeButtonLabel.text = buttonText;
	}
	
	void UpdateSkillImages(){
		for(int i = 0; i < Constants.MAX_EQUIPPABLE_SKILLS; i++){
			if(equippedSkillsGO[i] != null){
				// The slot sprite is named after the skill ID; an empty slot keeps its old sprite,
				// tinted black.
				spriteEquipSlots[i].spriteName = equippedSkillsID[i];
				spriteEquipSlots[i].color = new Color(1f,1f,1f);
			}else{
				spriteEquipSlots[i].color = new Color(0f,0f,0f);
			}
		}
	}
	
	void DrawSkillUpgradeInfo(){
		for(int i = 0; i< Constants.MAX_SKILL_STATS_TO_SHOW_ON_UPGRADE; i++){
			upgradeSkillStats[i].gameObject.SetActive(false);
		}
		
		int upgradeStatsCount = selectedStoreItem.statsToUpgrade.Count;
		int upgradeStatsSlotAdjust = 0;
		// Centres the rows: fewer than 3 stats start at row 2, 3–4 stats at row 1, otherwise row
		// 0. Two stats fill rows 2 and 3, so count plus offset must fit
		// MAX_SKILL_STATS_TO_SHOW_ON_UPGRADE.
		if(upgradeStatsCount < 3){
			upgradeStatsSlotAdjust = 2;
		}else if(upgradeStatsCount < 5){
			upgradeStatsSlotAdjust = 1;
		}
		
		for(int i = 0; i < upgradeStatsCount; i++){
			int slot = i + upgradeStatsSlotAdjust;
			upgradeSkillStats[slot].gameObject.SetActiveRecursively(true);
			upgradeSkillStatsLabel[slot].text = itemUpgrade.GetAmountByType(selectedStoreItem.statsToUpgrade[i], selectedSkill, selectedSkillLevel).ToString();
			// The right-hand column shows the next level's value, or the max-level text.
			if(selectedSkillLevel == Constants.MAX_ITEM_LEVEL){
				upgradeSkillStatsUpgradeLabel[slot].text = Localization.instance.Get("STR_MAX_LEVEL");
			}else{
				upgradeSkillStatsUpgradeLabel[slot].text = itemUpgrade.GetAmountByType(selectedStoreItem.statsToUpgrade[i], selectedSkill, selectedSkillLevel+1).ToString();
			}
			upgradeSkillStatsIcon[slot].alpha = 1f;
			upgradeSkillStatsIcon[slot].spriteName = ItemUpgrade.statIconsDct[selectedStoreItem.statsToUpgrade[i]];
		}
	}
	
	void UpdateUpgradeButton(){
		string buttonText = string.Empty;
		if(selectedSkillLevel < Constants.MAX_ITEM_LEVEL){
			// upgradeCost is indexed by the current level, so a level-2 skill shows the price in
			// upgradeCost[2]. Only Coin and Gem change the icon.
			buttonText = selectedStoreItem.upgradeCost[selectedSkillLevel].cost.ToString();
			if(selectedStoreItem.upgradeCost[selectedSkillLevel].currency == ItemCost.CURRENCY_TYPE.Coin)
			{
				upgradeButtonCoin.spriteName = "icon_coin";
			}else if(selectedStoreItem.upgradeCost[selectedSkillLevel].currency == ItemCost.CURRENCY_TYPE.Gem)
			{
				upgradeButtonCoin.spriteName = "icon_gem";
			}
			upgradeButtonCoin.alpha = 1f;
			SetButtonActive(upgradeButton, true);
		}else{
			buttonText = Localization.instance.Get("STR_MAX_LEVEL");
			upgradeButtonCoin.alpha = 0f;
			SetButtonActive(upgradeButton, false);
		}	
		
		upgradeButtonLabel.text = buttonText;
	}
	
	void SetButtonActive(GameObject button, bool active){
		// Enables or disables through the button's own UIButtonState.
		button.GetComponent<UIButtonState>().SetEnable(active);
	}
}
