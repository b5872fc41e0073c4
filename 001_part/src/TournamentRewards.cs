/*
 * Shows the tournament reward amounts and a special reward that can be collected once enough
 * tournament games are completed. Init picks either a progress view or a collect button by
 * comparing the completed game count with the threshold. SpecialButton pays the reward in its
 * configured currency, resets the count and calls Init again. Awake must run before either of
 * them, because both use the tournament manager it looks up by name.
 */
using UnityEngine;

public class TournamentRewards: MonoBehaviour {
	
	public UILabel winnerRewardLabel;
	public UILabel othersRewardLabel;
	public UILabel specialTitleLabel;
	public UILabel specialRewardLabel;
	
	
	public GameObject specialButton;
	public GameObject specialRewards;
	
	public UILabel specialButtonAmount;
	public UISprite specialButtonCurrency;
	
	TournamentManager tournamentMgr;
	
	GameObject globals;
	
	// Populate fields
	void Awake ()
	{
		tournamentMgr = GameObject.Find ("Tournament").GetComponent<TournamentManager> ();
		
		globals = GameObject.FindWithTag ("MainCamera");
	}
	
	public void Init ()
	{
		winnerRewardLabel.text = Constants.TOURNAMENT_WINNER_REWARD.cost.ToString ();
		othersRewardLabel.text = Constants.TOURNAMENT_OTHERS_REWARD.cost.ToString ();
		
		// Example: with a threshold of 10 and 7 completed games, the progress view is shown and
		// its title string gets "7" and "10" as its first and second format arguments.
		if (tournamentMgr.completedGames >= Constants.TOURNAMENT_GAMES_TO_SPECIAL_REWARD) {
			specialRewards.SetActive (false);
			specialButton.SetActive (true);
			specialTitleLabel.text = Localization.instance.Get ("STR_TOURNAMENT_SPECIAL_REWARD_COLLECT");
			specialButtonAmount.text = Constants.TOURNAMENT_SPECIAL_REWARD.cost.ToString ();
			specialButtonCurrency.spriteName = (Constants.TOURNAMENT_SPECIAL_REWARD.currency == ItemCost.CURRENCY_TYPE.GEM) ? "icon_gem" : "icon_gold";		
		} else {
			specialButton.SetActive (false);
			specialRewards.SetActive (true);
			specialTitleLabel.text = string.Format (Localization.instance.Get ("STR_TOURNAMENT_SPECIAL_REWARD"), tournamentMgr.completedGames.ToString (), Constants.TOURNAMENT_GAMES_TO_SPECIAL_REWARD.ToString ());
			specialRewardLabel.text = Constants.TOURNAMENT_SPECIAL_REWARD.cost.ToString ();
		}
	}
	
	void SpecialButton ()
	{
		// This repeats Init's check, so the handler pays nothing before the threshold is reached.
		if (tournamentMgr.completedGames < Constants.TOURNAMENT_GAMES_TO_SPECIAL_REWARD) {
			return;
		}
		if (Constants.TOURNAMENT_SPECIAL_REWARD.currency == ItemCost.CURRENCY_TYPE.GEM) {
			Profile.AddGem (Constants.TOURNAMENT_SPECIAL_REWARD.cost, true);
		} else {
			Profile.AddGold (Constants.TOURNAMENT_SPECIAL_REWARD.cost, true);
		}
		globals.SendMessage ("UpdateGoldUI");
		// The count is reset before Init runs, so Init falls back to the progress view with zero
		// games.
		tournamentMgr.SetCompletedGames (0);
		Init ();
	}
}
