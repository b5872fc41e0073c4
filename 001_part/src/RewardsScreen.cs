/*
 * Fills the rewards panel for the current game mode. Survival shows the gem prizes for three wave
 * milestones. Both tournament modes show the winner and other rewards, plus progress toward a
 * special reward. Once TournamentManager.completedGames reaches the threshold, a collect button
 * replaces the progress text. Collecting pays the reward, resets the counter to zero and runs Init
 * again, which switches the panel back.
 */
using UnityEngine;

public class RewardsScreen : MonoBehaviour {
	
	public GameObject survivalRewards;
	public GameObject tournamentRewards;
	
	public UILabel titleLabel;
	
	public UILabel wave8Label;
	public UILabel wave8Prize;
	
	public UILabel wave16Label;
	public UILabel wave16Prize;
	
	public UILabel wave24Label;
	public UILabel wave24Prize;
	
	public UILabel winnerRewardLabel;
	public UILabel othersRewardLabel;
	
	public UILabel specialTitleLabel;
	
	public UILabel specialRewardLabel;
	public GameObject specialButton;
	public GameObject specialRewards;
	public UILabel specialButtonAmount;
	public UISprite specialButtonCurrency;
	
	SurvivalManager survivalMgr;
	TournamentManager tournamentMgr;
	GameObject globals;
	
	/// <summary>
	/// The lookups go by object name and tag, so Survival, Tournament and a MainCamera-tagged
	/// object must exist at wake time.
	/// </summary>
	void Awake() {
		survivalMgr = GameObject.Find("Survival").GetComponent<SurvivalManager>();
		tournamentMgr = GameObject.Find("Tournament").GetComponent<TournamentManager>();
		globals = GameObject.FindWithTag("MainCamera");
	}
	
	public void Init() {
		// Both groups are hidden first, so a mode without a case leaves neither one showing.
		survivalRewards.SetActive(false);
		tournamentRewards.SetActive(false);
		
		switch(Constants.gameMode) {
			case (Constants.GAME_MODE.SURVIVAL) :
				survivalRewards.SetActive(true);
				titleLabel.text = Localization.instance.Get("STR_SURVIVAL_REWARDS");
				// Wave numbers are counted from the starting wave: with SURVIVAL_STARTING_WAVE 1
				// the first label reads 8, and with 3 it reads 6.
				wave8Label.text = Localization.instance.Get("STR_WAVE") + " " + (8 - Constants.SURVIVAL_STARTING_WAVE + 1).ToString();
				wave16Label.text = Localization.instance.Get("STR_WAVE") + " " + (16 - Constants.SURVIVAL_STARTING_WAVE + 1).ToString();
				wave24Label.text = Localization.instance.Get("STR_WAVE") + " " + (24 - Constants.SURVIVAL_STARTING_WAVE + 1).ToString();
				
				// waves is zero-based, so index 7 is the eighth wave, matching the 8 in the label;
				// waves needs at least 24 entries.
				wave8Prize.text = survivalMgr.waves[7].gemPrize.ToString();
				wave16Prize.text = survivalMgr.waves[15].gemPrize.ToString();
				wave24Prize.text = survivalMgr.waves[23].gemPrize.ToString();
				
				break;
			case (Constants.GAME_MODE.TOURNAMENT_NEXTPEER):
				tournamentRewards.SetActive(true);
				titleLabel.text = Localization.instance.Get("STR_TOURNAMENT_REWARDS");
				winnerRewardLabel.text = Constants.TOURNAMENT_WINNER_REWARD.cost.ToString();
				othersRewardLabel.text = Constants.TOURNAMENT_OTHERS_REWARD.cost.ToString();
				
				// At or past the threshold, the collect button replaces the progress view. Below
				// it, the localized text gets the completed games and the threshold as format
				// arguments 0 and 1.
				if (tournamentMgr.completedGames >= Constants.TOURNAMENT_GAMES_TO_SPECIAL_REWARD) {
					specialRewards.SetActive(false);
					specialButton.SetActive(true);
					specialTitleLabel.text = Localization.instance.Get("STR_TOURNAMENT_SPECIAL_REWARD_COLLECT");
					specialButtonAmount.text = Constants.TOURNAMENT_SPECIAL_REWARD.cost.ToString();
					specialButtonCurrency.spriteName = Constants.TOURNAMENT_SPECIAL_REWARD.currency == ItemCost.CURRENCY_TYPE.GEM ? "icon_gem" : "icon_gold";
				} else {
					specialButton.SetActive(false);
					specialRewards.SetActive(true);
					specialTitleLabel.text = string.Format(Localization.instance.Get("STR_TOURNAMENT_SPECIAL_REWARD"), tournamentMgr.completedGames.ToString(), Constants.TOURNAMENT_GAMES_TO_SPECIAL_REWARD.ToString());
					specialRewardLabel.text = Constants.TOURNAMENT_SPECIAL_REWARD.cost.ToString();
				}
				break;
			
			// Same layout as the Nextpeer case.
			case (Constants.GAME_MODE.TOURNAMENT_OFFLINE):
				tournamentRewards.SetActive(true);
				titleLabel.text = Localization.instance.Get("STR_TOURNAMENT_REWARDS");
				winnerRewardLabel.text = Constants.TOURNAMENT_WINNER_REWARD.cost.ToString();
				othersRewardLabel.text = Constants.TOURNAMENT_OTHERS_REWARD.cost.ToString();
				
				if (tournamentMgr.completedGames >= Constants.TOURNAMENT_GAMES_TO_SPECIAL_REWARD) {
					specialRewards.SetActive(false);
					specialButton.SetActive(true);
					specialTitleLabel.text = Localization.instance.Get("STR_TOURNAMENT_SPECIAL_REWARD_COLLECT");
					specialButtonAmount.text = Constants.TOURNAMENT_SPECIAL_REWARD.cost.ToString();
					specialButtonCurrency.spriteName = Constants.TOURNAMENT_SPECIAL_REWARD.currency == ItemCost.CURRENCY_TYPE.GEM ? "icon_gem" : "icon_gold";
				} else {
					specialButton.SetActive(false);
					specialRewards.SetActive(true);
					specialTitleLabel.text = string.Format(Localization.instance.Get("STR_TOURNAMENT_SPECIAL_REWARD"), tournamentMgr.completedGames.ToString(), Constants.TOURNAMENT_GAMES_TO_SPECIAL_REWARD.ToString());
					specialRewardLabel.text = Constants.TOURNAMENT_SPECIAL_REWARD.cost.ToString();
				}
				break;
		}
	}
	
	/// <summary>
	/// Handler for the collect button. It rechecks the threshold, so an early call pays nothing,
	/// and the reward's currency picks AddGem or AddGold. The reset to 0 is persisted through
	/// SetCompletedGames. Init then shows the progress view starting again from 0.
	/// </summary>
	void SpecialButton() {
		if (tournamentMgr.completedGames < Constants.TOURNAMENT_GAMES_TO_SPECIAL_REWARD) return;
		
		
		if (Constants.TOURNAMENT_SPECIAL_REWARD.currency == ItemCost.CURRENCY_TYPE.GEM) {
			Profile.AddGem(Constants.TOURNAMENT_SPECIAL_REWARD.cost, true);
		} else {
			Profile.AddGold(Constants.TOURNAMENT_SPECIAL_REWARD.cost, true);
		}
		globals.SendMessage("UpdateGoldUI");
		
		tournamentMgr.SetCompletedGames(0);
		
		Init();
	}
}
