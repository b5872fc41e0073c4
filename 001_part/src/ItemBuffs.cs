/*
 * Applies and removes an item's level-scaled stat modifiers on the tagged player's StatController.
 * Activation adds each modifier for the given level. A percent max-hitpoint modifier also gets a
 * fixed max-hitpoint modifier of the same amount, but only before a level starts or in infinite
 * and tournament modes. Deactivation removes both, so it should get the same level used to
 * activate.
 */
using UnityEngine;

public class ItemBuffs : MonoBehaviour {
	public GameObject thePlayer;
	public StatModifier[] buffs;
	public StatModifierByLevel[] buffsByLevel;
	public StatController statController;
	public int currentLevel;
	
	void Awake() {
		thePlayer = GameObject.FindWithTag("Player");
		statController = thePlayer.GetComponent<StatController>();
	}
	
	/// <summary>
	/// Only stores the level; ActivateStatMods and DeactivateStatMods take their own level argument
	/// and never read currentLevel.
	/// </summary>
	public void SetItemLevel(int level) {
		currentLevel = level;
	}
	
	void OnEnable() {
	
	}
	
	void OnDisable() {

	}
	
	public void ActivateStatMods(int level) {
		
		foreach(StatModifierByLevel mod in buffsByLevel) {
			statController.AddModifier(mod.TransformToStatModifier(level).Clone() as StatModifier);
			
			if(!Profile.levelHasStarted || Constants.gameMode == Constants.GAME_MODE.infinite || Constants.gameMode == Constants.GAME_MODE.TOURNAMENT || Constants.gameMode == Constants.GAME_MODE.TOURNAMENT_DRAW){
				//DD-239 - load boosted max hitpoints when player doesnt level has not started (if it is a forge instantiation)
				if(mod.ModifierType == StatModifierType.Percent && mod.StatName == StatType.MaxHitpoints)
					statController.AddModifier(new StatModifier( StatType.MaxHitpoints, StatModifierType.Fixed, mod.TransformToStatModifier(level).Amount ,0));
			}
		}
	}
	
	public void DeactivateStatMods(int level) {
		foreach(StatModifierByLevel mod in buffsByLevel) {
			statController.RemoveModifier(mod.TransformToStatModifier(level).Clone() as StatModifier);
			// The extra fixed max-hitpoint modifier that activation may have added goes as well.
			if(mod.ModifierType == StatModifierType.Percent && mod.StatName == StatType.MaxHitpoints)
				statController.RemoveModifier(new StatModifier( StatType.MaxHitpoints, StatModifierType.Fixed, mod.TransformToStatModifier(level).Amount ,0));
		}
	}
}
