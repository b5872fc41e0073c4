/*
 * Lets the player spend stat points on a fixed set of stats and applies the result to the player's
 * StatController. Clicks on the stat-up buttons add points to a pending per-slot array; the labels
 * preview the outcome, and Apply pushes it through baseBuffs and then records it. The points spent
 * per stat are saved in PlayerPrefs under "statPointSpent_" plus the stat name, and in Story mode
 * Awake replays those totals onto the StatController. Each stat takes pointsNeededToApply[i]
 * points per application of its buff, and leftover points carry forward through a modulo. Init
 * discards the pending points, and Cancel sends ResumeGame or NextLevel to "_Main Camera".
 */
using UnityEngine;

public class StatUpgrade : MonoBehaviour {
	
	public int avaiableStatPoints;
	public Transform statUpList;
	public UILabel statPointsLabel;
	public GameObject applyButton;
	public GameObject resetButton;
	/// <summary>
	/// These arrays run in parallel, indexed by stat slot; the slot order comes from the child
	/// order of statUpList in Awake.
	/// </summary>
	public StatModifier[] baseBuffs = new StatModifier[Constants.MAX_UPGRADABLE_STATS];
	public int[] pointsNeededToApply = new int[Constants.MAX_UPGRADABLE_STATS];
	public Transform[] statUpSlots = new Transform[Constants.MAX_UPGRADABLE_STATS];
	public UILabel[] statUpLabels = new UILabel[Constants.MAX_UPGRADABLE_STATS];
	/// <summary>
	/// Points assigned in the panel but not yet applied; Init clears them.
	/// </summary>
	public int[] toUpdatePoints = new int[Constants.MAX_UPGRADABLE_STATS];
	
	private string spentPointKey = "statPointSpent_";
	
	public StatController statController;
	public GameObject globalsTarget;
	public bool isEndLevel;
	
	
	void Awake () {
		statController = GameObject.FindWithTag("Player").GetComponent<StatController>();
		globalsTarget = GameObject.Find("_Main Camera");
		
		int counter = 0;
		// statUpList may have at most MAX_UPGRADABLE_STATS children; each child's position becomes
		// its slot index.
		foreach(Transform statUpSlot in statUpList){
			statUpSlots[counter] = statUpSlot;
			statUpLabels[counter] = statUpSlot.transform.FindChild("label_stat").GetComponent<UILabel>();
			counter++;
		}
		
		// Replays the whole saved totals with integer division: 7 saved points at 3 per
		// application gives 2 applications, and the leftover 1 is counted later by
		// CalculateTimesToApply.
		if(Constants.gameMode == Constants.GAME_MODE.Story)
		ApplyStatUpgrades(GetSpentStatPoints(), true);
	}
	
	public void Start () {
		Init();
	}
	
	public void Init(){
		// Restores the available points from Profile, which undoes any pending allocation.
		avaiableStatPoints = Profile.statPoints;
		toUpdatePoints = new int[Constants.MAX_UPGRADABLE_STATS];
		SetButtonActive(applyButton, false);
		SetButtonActive(resetButton, false);
		UpdateDraw();
	}
	
	/// <summary>
	/// Finds the slot by matching the button's parent against the cached slot transforms.
	/// </summary>
	void StatUpButton(GameObject button){
		for(int i = 0; i < statUpSlots.Length; i++){
			if(button.transform.parent == statUpSlots[i]){
				addStatToUpgrade(i);
			}
		}
	}

	void addStatToUpgrade(int slot){
		// With no points left the click is ignored.
		if(avaiableStatPoints > 0){
			toUpdatePoints[slot]++;
			avaiableStatPoints--;
			SetButtonActive(applyButton, true);
			SetButtonActive(resetButton, true);
			UpdateDraw();
		}
	}
	
	void ApplyButton(){
		if(applyButton.GetComponent<UIButtonState>().isEnabled){
			// Must run before SetSpentStatPoints, because CalculateTimesToApply reads the saved
			// totals. With 1 saved, 1 pending and 3 needed, (1+1)/3 gives 0 applications; saving
			// first would give (2+1)/3, which is 1.
			int removePoints = ApplyStatUpgrades(toUpdatePoints, false);
			SetSpentStatPoints(toUpdatePoints);
			Profile.RemoveStatPoints(removePoints);
			
			Init();
			
			// Once every point is spent the panel closes through CancelButton.
			if(avaiableStatPoints == 0){
				CancelButton();
			}
		}
	}
	
	/// <summary>
	/// Returns the total points consumed, including leftovers that did not reach a full
	/// application.
	/// </summary>
	int ApplyStatUpgrades(int[] points, bool firstApply){
		int usedPoints = 0;
		for(int i = 0; i < points.Length; i++){
			if(points[i] > 0){
				if(firstApply){
					AddStatValue(baseBuffs[i], points[i]/pointsNeededToApply[i]);
				}else{
					AddStatValue(baseBuffs[i], CalculateTimesToApply(points[i], i));
				}
				usedPoints += points[i];
			}
		}
		return usedPoints;
	}
	
	void AddStatValue(StatModifier modifier, int times){
		// Value adds amount × times to the current value; MaxCap raises both the maximum and the
		// current value. Any other type changes nothing.
		if(modifier.ModifierType == StatModifierType.Value){
			statController.AddStatValue(modifier.StatName, modifier.Amount * times);
		}else if(modifier.ModifierType == StatModifierType.MaxCap){
			statController.AddStatMaxValue(modifier.StatName, modifier.Amount * times);
			statController.AddStatValue(modifier.StatName, modifier.Amount * times);
		}
	}
	
	/// <summary>
	/// Adds the new points to the totals already saved for each stat name.
	/// </summary>
	void SetSpentStatPoints(int[] spentPointsPerStat){
		int[] pointsSpent = GetSpentStatPoints();
		for(int i = 0; i < Constants.MAX_UPGRADABLE_STATS; i++){
			
			PlayerPrefs.SetInt(spentPointKey+baseBuffs[i].StatName, pointsSpent[i] + spentPointsPerStat[i]);
			PlayerPrefs.Save();
		}
	}
	
	int[] GetSpentStatPoints(){
		int[] savedSpentPoints = new int[Constants.MAX_UPGRADABLE_STATS];
		for(int i = 0; i < Constants.MAX_UPGRADABLE_STATS; i++){
			// A stat with no saved key reads as 0.
			savedSpentPoints[i] = PlayerPrefs.GetInt(spentPointKey+baseBuffs[i].StatName, 0);
		}
		return savedSpentPoints;
	}
	
	void ResetButton(){
		if(resetButton.GetComponent<UIButtonState>().isEnabled){
			Debug.Log("(StatUpgrade::Reset)");
			Init();
		}
	}
	
	void CancelButton(){
		Init();
		// Once IsEndLevel has run, isEndLevel stays true for this component, so every later cancel
		// sends NextLevel.
		if(!isEndLevel){
			globalsTarget.SendMessage("ResumeGame");
		}else{
			globalsTarget.SendMessage("NextLevel");
		}
	}
	
	void IsEndLevel(){
		isEndLevel = true;
		Init();
	}
	
	void UpdateDraw(){
		DrawStatUpButtons();
		DrawStatUpLabels();
		DrawRemainingPointsLabel();
	}
	
	void DrawStatUpButtons(){
		for(int i = 0; i < statUpSlots.Length; i++){
			// All stat-up buttons are enabled or disabled together, depending only on whether any
			// point remains.
			if(avaiableStatPoints > 0){
				SetButtonActive(statUpSlots[i], true, true);
			}else{
				SetButtonActive(statUpSlots[i], false, true);
			}
		}
	}
	
	void DrawStatUpLabels(){
		for(int i = 0; i < statUpLabels.Length; i++){
			string textColor = "[ffffff]";
			
			float startingStatValue = 0;
			if(baseBuffs[i].ModifierType == StatModifierType.Value){
				startingStatValue = statController.GetStatStartingValue(baseBuffs[i].StatName);
			}else if(baseBuffs[i].ModifierType == StatModifierType.MaxCap){
				startingStatValue = statController.GetStatStartingMaxValue(baseBuffs[i].StatName);
			}
			
			// Preview is the starting value plus applications × amount: starting 10, amount 5, 3
			// pending, 3 needed and 0 saved gives 15.
			string valueText = (startingStatValue + CalculateTimesToApply(toUpdatePoints[i], i) * baseBuffs[i].Amount).ToString();
			
			// NGUI colour tag: green marks a slot with pending points, white the rest.
			if(toUpdatePoints[i] > 0){textColor = "[00cc00]";}
			
			statUpLabels[i].text = textColor + valueText;
		}
	}
	
	void DrawRemainingPointsLabel(){
		statPointsLabel.text = avaiableStatPoints.ToString();
	}
	
	int CalculateTimesToApply(int points, int statSlot){
		int[] savedSpentPoints = GetSpentStatPoints();
		// The saved remainder combines with the new points: 5 saved, 3 needed and 1 pending gives
		// (2+1)/3 = 1.
		return ((savedSpentPoints[statSlot] % pointsNeededToApply[statSlot]) + points)/pointsNeededToApply[statSlot];
	}
	
	void SetButtonActive(GameObject button, bool active, bool includeChildren){
		if(includeChildren){
			// Uses the first UIButtonState found under the object, which is how the slot
			// transforms reach their buttons.
			button.GetComponentInChildren<UIButtonState>().SetEnable(active);
		}else{
			button.GetComponent<UIButtonState>().SetEnable(active);
		}
	}
	void SetButtonActive(GameObject button, bool active){
		SetButtonActive(button, active, false);
	}
	
	void SetButtonActive(Transform button, bool active, bool includeChildren){
		SetButtonActive(button.gameObject, active, includeChildren);
	}
	void SetButtonActive(Transform button, bool active){
		SetButtonActive(button.gameObject, active, false);
	}
}
