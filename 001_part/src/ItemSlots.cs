using UnityEngine;

public class ItemSlots : MonoBehaviour {
	/// <summary>
	/// Field initializers run in textual order, so ITEM_MAX_SLOTS is still 0 here and every array
	/// below starts empty unless the serialized inspector data supplies its length.
	/// </summary>
	public StoreItem[] equippedItems = new StoreItem[ITEM_MAX_SLOTS];
	public static int ITEM_MAX_SLOTS = 3;
	
	[HideInInspector]
	public UISprite[] equippedItemsIcons = new UISprite[ITEM_MAX_SLOTS];
	[HideInInspector]
	public UILabel[] equippedItemsQtLabel = new UILabel[ITEM_MAX_SLOTS];
	[HideInInspector]
	public UISprite[] equippedItemsQtBg = new UISprite[ITEM_MAX_SLOTS];
	[HideInInspector]
	public GameObject[] equippedItemsBorder = new GameObject[ITEM_MAX_SLOTS];
	TweenColor[] equippedItemsBorderTween = new TweenColor[ITEM_MAX_SLOTS];
	GameObject[] instatiatedEffect = new GameObject[ITEM_MAX_SLOTS];
	bool[] itemInUse = new bool[ITEM_MAX_SLOTS];
	GameObject playerTarget, globalsTarget;
	StatController playerStatCtrl;
	[HideInInspector]
	public GameObject closeButton;
	[HideInInspector]
	public GameObject itemSlotsGrid;
	StoreItem selectedItem;
	string selectedItemID;
	Color colorActive = new Color(1,1,1), colorGreyed = new Color(0.2f, 0.2f, 0.2f), colorBlack = new Color(0,0,0);
	StoreItem[] consumableItems;
	bool inGame;
	public TweenPosition panelTween;
	GameObject freeGoldButton;
	 
	/// <summary>
	/// Awake assumes equippedItemsBorder already holds ITEM_MAX_SLOTS entries; a shorter array
	/// throws here.
	/// </summary>
	void Awake () {
		//optional properties
		panelTween = GetComponent<TweenPosition>();
		
		for(int i = 0; i < ITEM_MAX_SLOTS; i++) {
			equippedItemsBorderTween[i] = equippedItemsBorder[i].GetComponent<TweenColor>();
		}
	}
	// Use this for initialization
	void Start () {
		playerTarget = GameObject.FindWithTag("Player");
		globalsTarget = GameObject.Find("_Main Camera");
		playerStatCtrl = playerTarget.GetComponent<StatController>();
		
		// initialize each item in the list as empty
		for(int i = 0; i < itemInUse.Length; i++) {
			itemInUse[i] = false;
			equippedItemsBorderTween[i].enabled = false;
		}
		globalsTarget.SendMessage("ShowItemSlots", false);
	}
	public void NewGameStarted() {
		for(int i = 0; i < ITEM_MAX_SLOTS; i++) {
			if(itemInUse[i]) {
				RemoveModifier(i);
				itemInUse[i] = false;
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
		// A timeScale going from 0 to above 0 marks the start of play, so the slots are redrawn
		// once with in-game greying and the close button hidden.
		if(inGame == false && Time.timeScale > 0) {
			//starting to play a level
			inGame = true;
			UpdateSlotShow();
		} 
		// inGame simply mirrors the pause state; any pause, not only leaving a level, switches the
		// slot buttons back to equip mode.
		inGame = (Time.timeScale == 0) ? false : true;
		
		for(int i = 0; i < ITEM_MAX_SLOTS; i++) {
			if(itemInUse[i]) {
				//check only if it had fixed value
				if(equippedItems[i].consumableDuration > 0 && equippedItems[i].consumableModifier.Duration <= 0) {
					//this consumable was just used its time ran out
					itemInUse[i] = false;
					UpdateSlotShow();
				}
			}
		}
	}
	
	void Slot1Button(){
		SlotButtons(0);
	}
	void Slot2Button(){
		SlotButtons(1);
	}
	void Slot3Button(){
		SlotButtons(2);
	}
	/// <summary>
	/// Outside play a press equips the pending selection into this slot; during play it uses
	/// whatever the slot holds.
	/// </summary>
	void SlotButtons(int slot){
		if(!inGame) {
			if(selectedItem != null) {
				//cant auto equip if item is already in use
				if(itemInUse[slot]) { 
					return; 
				}
				EquipConsumable(selectedItem, slot);
				selectedItem = null;
				BorderGlow(false);
			}
		} else {
			if(equippedItems[slot] != null) {
				UseConsumable(slot);
			}
		}
	}
	void CloseButton(){
		globalsTarget.SendMessage("ShowItemSlots", false);
	}
	public void EquipConsumable(StoreItem item, int slot) {
		if(slot < 0 || slot >= ITEM_MAX_SLOTS) {
			Debug.Log("(ItemSlots) Error: Trying to equip an item in an unusable slot(" + slot + ")",this);
			return;
		}
		// An active item is never displaced from its slot; the call returns without equipping.
		if(equippedItems[slot] != null) { //if slot has item already remove item
			//cant auto equip if item is already in use
			if(itemInUse[slot]) { 
				return; 
			}
			UnequipConsumable(slot);
		}
		//if slot for item is occupied in another slot, remove it from that slot to prevent duplicates
		for(int i = 0; i < ITEM_MAX_SLOTS; i++) {
			if(equippedItems[i] == item) {
				UnequipConsumable(i);
				//an item in use keeps its in-use flag in its new slot
				itemInUse[slot] = itemInUse[i];
				itemInUse[i] = false;
			}
		}
		equippedItems[slot] = item;
		// Store-side equip state is only updated outside invasion, tutorial and survival modes, so
		// in those modes the store buttons are left as they were.
		if(Constants.gameMode != Constants.GAME_MODE.INVASION &&  Constants.gameMode != Constants.GAME_MODE.TUTORIAL &&  Constants.gameMode != Constants.GAME_MODE.SURVIVAL) {
			equippedItems[slot].EquipItem(slot);  //add item to potions menu equipped state
			equippedItems[slot].UpdateBuyButton();
		}
		
		if(item.type == StoreItem.ItemType.Accessory) { //activate modifier on item if its an accessory
			ActivateModifier(slot);
		}
	}
	/// <summary>
	/// The loop runs from the last slot down, so emptySlot ends as the lowest free index; with
	/// slots 1 and 2 free, slot 1 is used.
	/// </summary>
	public void AutoEquipConsumable(StoreItem item) {
		int emptySlot = ITEM_MAX_SLOTS;
		for(int i=(ITEM_MAX_SLOTS-1); i >= 0; i--) {
			if(equippedItems[i] == item) {
				//already equipped, nothing to do
				BorderGlow(false);
				return;
			}
			//check for first empty slot
			if(equippedItems[i] == null) {
				emptySlot = i;
			} 
		}
		// emptySlot still equal to ITEM_MAX_SLOTS means no slot was free.
		if(emptySlot < ITEM_MAX_SLOTS)	{
			EquipConsumable(item, emptySlot);
			BorderGlow(false);
		} else { //if tried to equip item but no space found show border light
			BorderGlow(true);
		}
	}
	public void UnequipConsumable(int slot) {
		if(equippedItems[slot] == null) {
			return;
		}
		if(equippedItems[slot].type == StoreItem.ItemType.Accessory) { //remove modifier on item if its an accessory
			RemoveModifier(slot);
		}
		equippedItems[slot].UnEquipItem();    	
		equippedItems[slot] = null;
		UpdateSlotShow();
	}
	//when a consumable is selected for equiping
	public void SelectConsumable(StoreItem item) {
		selectedItem = item;
		selectedItemID = selectedItem.itemID;
		globalsTarget.SendMessage("ShowItemSlots", true);
		AutoEquipConsumable(item);
	}
	public void UseConsumable(int slot) {
		StoreItem item = equippedItems[slot];
		// With no quantity left nothing is used, but prefs are still saved and the slots redrawn.
		if(item.consumableCurrentQt > 0) {
			// Instant consumables skip the in-use flag and can be used again at once while
			// quantity remains.
			if(item.consumableWholeLevel || item.consumableDuration > 0) { //need to check if this consumable is in use
				if(itemInUse[slot]) {
					return;
				} else {
					itemInUse[slot] = true;
				}
			}
			ActivateModifier(slot);
			item.consumableCurrentQt--;
			if (item.consumableIsPotion) {
				AchievementsManager.instance.AddToKey("PotionsUsedCount", 1, true, true);
				ChallengeManager.instance.AddCount(1, 4);
			} else {
				AchievementsManager.instance.AddToKey("ScrollRuneUsedCount", 1, true, true);
				ChallengeManager.instance.AddCount(1, 5);
			}
			// The new quantity is written under the item's own key so it survives restarts.
			PlayerPrefs.SetInt(item.itemQtKey, item.consumableCurrentQt);
		}
		PlayerPrefs.Save();
		UpdateSlotShow();
	}
	//also called by global, when potions are about to shop
	public void ShowSlots(bool show) {
		
		// The button lookup is skipped in invasion and survival modes, so there it is never
		// toggled.
		if(freeGoldButton == null && Constants.gameMode != Constants.GAME_MODE.INVASION &&  Constants.gameMode != Constants.GAME_MODE.SURVIVAL) {
			//find free gold button to know if it needs to be destroyed
			freeGoldButton = GameObject.Find("ButtonFreeGemsGold");
		}
		
		if(show) {
			
			if(freeGoldButton != null) {
				freeGoldButton.SetActive(false);
			}
			
			itemSlotsGrid.SetActive(true);
			closeButton.SetActive(true);
			panelTween.Play(true);
		} else {
			if(freeGoldButton != null) {
				freeGoldButton.SetActive(true);
			}
			panelTween.Play(false);
			BorderGlow(false);
		}
		UpdateSlotShow();
	}
	public void UpdateSlotShow() {
		
		
		for(int i = 0; i < ITEM_MAX_SLOTS; i++) {
			//reset buttons info and hide qt
			equippedItemsQtBg[i].alpha = 0;
			equippedItemsQtLabel[i].text = string.Empty;
			equippedItemsIcons[i].color = colorBlack;
			
			if(equippedItems[i] != null) {
				StoreItem item = equippedItems[i];
				// Throws if an item's ID has no icon entry.
				equippedItemsIcons[i].spriteName = IconDictionary.consumableID_IconsDct[item.itemID];
				
				//normal
				equippedItemsIcons[i].color = colorActive;
				if(item.type == StoreItem.ItemType.Consumable) {
					//potion qt
					equippedItemsQtBg[i].alpha = 0.7f;
					equippedItemsQtLabel[i].text = item.consumableCurrentQt.ToString();
				}
				if(inGame) {
					//grey out if used up or already active
					if(item.type == StoreItem.ItemType.Consumable) {
						if(item.consumableCurrentQt <= 0) {
							equippedItemsIcons[i].color = colorGreyed;
						}
						if(itemInUse[i]) {
							equippedItemsIcons[i].color = colorGreyed;
						}
					}
				} else {
					//show active state if is in use
					if(item.type == StoreItem.ItemType.Consumable) {
						if(itemInUse[i]) {
							equippedItemsIcons[i].color = colorGreyed;
						}
					}
				}
			}
		}
		if(inGame) {
			closeButton.SetActive(false);
			BorderGlow(false);
		}
	}
	/// <summary>
	/// Accessories build a fresh modifier from their level and duration; consumables reuse their
	/// stored modifier and only reset its Duration.
	/// </summary>
	public void ActivateModifier(int slot) {
		if(equippedItems[slot].type == StoreItem.ItemType.Accessory) {
			equippedItems[slot].consumableModifier = equippedItems[slot].accessoryModifier.TransformToStatModifier(equippedItems[slot].itemLevel, equippedItems[slot].consumableDuration);
		} else {
			equippedItems[slot].consumableModifier.Duration = equippedItems[slot].consumableDuration;
		}
		playerStatCtrl.AddModifier(equippedItems[slot].consumableModifier);
		ActivateEffect(slot);
	}
	public void RemoveModifier(int slot) {
		playerStatCtrl.RemoveModifier(equippedItems[slot].consumableModifier);
		RemoveEffect(slot);
	}
	void ActivateEffect(int slot) {
		//particle effect
		if(equippedItems[slot].consumableEffect != null) {				
			instatiatedEffect[slot] = (GameObject)Instantiate(equippedItems[slot].consumableEffect);
			instatiatedEffect[slot].transform.parent = playerTarget.transform;
			instatiatedEffect[slot].transform.localPosition = new Vector3(0, equippedItems[slot].consumableEffectOffsetY, 0);
			// Consumable effects are destroyed after the item's duration, or after one particle
			// cycle for instant items; accessory effects stay until RemoveModifier.
			if(equippedItems[slot].type == StoreItem.ItemType.Consumable) {
				if(equippedItems[slot].consumableDuration > 0) {
					RemoveEffect(slot, equippedItems[slot].consumableDuration);
				} else {
					RemoveEffect(slot, instatiatedEffect[slot].GetComponent<ParticleSystem>().duration);
				}
			}
		}
		//sound effect
		if(equippedItems[slot].consumableAudioEffect != null) {
			audio.PlayOneShot(equippedItems[slot].consumableAudioEffect);
		}
	}
	void RemoveEffect(int slot) {
		RemoveEffect(slot, 0);
	}
	void RemoveEffect(int slot, float timeToRemove) {
		if(instatiatedEffect[slot] != null) {
			Destroy(instatiatedEffect[slot], timeToRemove);    	
		}
	}
	
	public void BorderGlow(bool play) {
		for(int i = 0; i < ITEM_MAX_SLOTS; i++) {
			if(play) {
				//playing light border play yoyo tweens
	    		equippedItemsBorderTween[i].Play(true);
	    	} else {//opposite of playing light border default color
				equippedItemsBorder[i].GetComponent<UISprite>().color = colorActive;
				equippedItemsBorderTween[i].enabled = false;
	    	}
		}
	}
	
	/// <summary>
	/// Returns -1 when the item is in no slot.
	/// </summary>
	public int FindEquippedSlot(StoreItem item) {
		for(int i = 0; i < ITEM_MAX_SLOTS; i++) {
			if(equippedItems[i] == item) {
				//slot found return
				return i;
			}
		}
		return -1;
	}
}
