/*
 * Runs the tournament round lifecycle on top of survival mode and keeps a persisted count of
 * completed games. Init resets the survival state and opens the store on its Rewards tab. Replay
 * switches to the equip-draw tab and runs its draw-and-play coroutine. TournamentStart revives and
 * positions the player and starts survival. TournamentEnd reports or pays the result, clears the
 * draw lock, counts the game and resets again.
 */
using UnityEngine;

public class TournamentManager : MonoBehaviour {
	
	public GameObject tournamentStore;
	TournamentStore tournamentStoreComponent;
	public int completedGames;
	public bool isTournamentReset;
	
	SurvivalManager survivalMgr;
	GameObject player;
	
	/// <summary>
	/// The completed count survives restarts through PlayerPrefs; the player is found by object
	/// name.
	/// </summary>
	void Awake() {
		player = GameObject.Find("warrior_opt");
		survivalMgr = GameObject.Find("Survival").GetComponent<SurvivalManager>();
		completedGames = PlayerPrefs.GetInt(Constants.TOURNAMENT_COMPLETED_GAMES_KEY, 0);
		isTournamentReset = false;
	}
	
	/// <summary>
	/// tournamentStoreComponent is cached only at the end, so the null check in Replay tells
	/// whether Init has run.
	/// </summary>
	void Init() {
		survivalMgr.PrepareSurvival();
		survivalMgr.UnloadEnemies();
		survivalMgr.UnloadBoss();
		
		tournamentStore.GetComponent<TournamentStore>().Init();
		
		tournamentStore.GetComponent<TournamentStore>().ShowTournamentStoreTab(TournamentStore.TOURNAMENT_STORE_TABS.Rewards);
		
		tournamentStoreComponent = tournamentStore.GetComponent<TournamentStore>();
	}
	
	public void Replay() {
		if (tournamentStoreComponent == null) Init();
		tournamentStoreComponent.ShowTournamentStoreTab(TournamentStore.TOURNAMENT_STORE_TABS.EquipDraw);
		StartCoroutine(tournamentStoreComponent.EquipDrawAndPlay());
	}

	/// <summary>
	/// tournamentStoreComponent is dereferenced before Replay, so Init must already have run, for
	/// example through TournamentReset or TournamentEnd.
	/// </summary>
	public void TournamentStart() {
		
		Time.timeScale = 1f;
		Debug.Log("TournamentStart 01");
		tournamentStoreComponent.loadingUI.SetActive(false);
		if (tournamentStore.gameObject.activeSelf) {
			Debug.Log ("TournamentStart 02");
			Replay();
			Debug.Log ("TournamentStart 03");
		}
		Debug.Log ("TournamentStart 04");
		player.SendMessage("Revive", new ItemCost(0,ItemCost.CURRENCY_TYPE.GOLD), SendMessageOptions.RequireReceiver);
		Debug.Log ("TournamentStart 05");
		EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_TOURNAMENT, Constants.ANALYTICS_ACT_TOURNAMENT_STARTED, null, 1, true);
		Debug.Log ("TournamentStart 06");
		survivalMgr.PositionPlayer();
		Debug.Log ("TournamentStart 07");
		survivalMgr.Init();
		Debug.Log ("TournamentStart 08");
	}
	
	public void TournamentReset() {
		Init();
	}
	
	public void TournamentEnd() {
		if (Constants.gameMode == Constants.GAME_MODE.TOURNAMENT_NEXTPEER) {
			// The Nextpeer score is the survival kill count, cast to uint.
			Nextpeer.ReportControlledTournamentOverWithScore((uint) survivalMgr.totalEnemiesKilled);
		} else if (Constants.gameMode == Constants.GAME_MODE.TOURNAMENT_OFFLINE) {
			// Offline games have no placing, so position 0 takes the no-position branch of
			// GiveRewards.
			GiveRewards(0);			
		}
		
		// Unlock Draw next time
		PlayerPrefs.SetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY,0);
		
		// Counts and persists the finished game; RewardsScreen compares this count against the
		// special-reward threshold.
		SetCompletedGames(completedGames + 1);
		
		EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_TOURNAMENT, Constants.ANALYTICS_ACT_TOURNAMENT_COMPLETED, null, survivalMgr.totalEnemiesKilled, true);
		
		isTournamentReset = true;
		
		Init();
	}
	
	/// <summary>
	/// A position below 1 means no placing and 1 is the winner. Higher positions appear in the
	/// popup; for example, 3 gets the others reward with 3 in the text. The currency of
	/// TOURNAMENT_OTHERS_REWARD decides gold or gems for every prize, the winner's included.
	/// </summary>
	public void GiveRewards(int finalPosition) {
		int prize = 0;
		
		if (finalPosition < 1) {
			PopUpManager.GetInstance().Show(
				Localization.instance.Get("STR_TOURNAMENT_RESULTS"),
				string.Format(Localization.instance.Get("STR_TOURNAMENT_OTHERS_NO_POS_POPUP"), Constants.TOURNAMENT_OTHERS_REWARD.cost.ToString()),
				PopUpManager.PopUpButtons.OK
			);
			prize = Constants.TOURNAMENT_OTHERS_REWARD.cost;
		} else if (finalPosition == 1) {
			PopUpManager.GetInstance().Show(
				Localization.instance.Get("STR_TOURNAMENT_RESULTS"),
				string.Format(Localization.instance.Get("STR_TOURNAMENT_WINNER_POPUP"), Constants.TOURNAMENT_WINNER_REWARD.cost.ToString()),
				PopUpManager.PopUpButtons.OK
			);
			prize = Constants.TOURNAMENT_WINNER_REWARD.cost;
		} else {
			PopUpManager.GetInstance().Show(
				Localization.instance.Get("STR_TOURNAMENT_RESULTS"),
				string.Format(Localization.instance.Get("STR_TOURNAMENT_OTHERS_POPUP"), finalPosition.ToString(), Constants.TOURNAMENT_OTHERS_REWARD.cost.ToString()),
				PopUpManager.PopUpButtons.OK
			);
			prize = Constants.TOURNAMENT_OTHERS_REWARD.cost;
		}
		
		if (Constants.TOURNAMENT_OTHERS_REWARD.currency == ItemCost.CURRENCY_TYPE.GOLD) {
			Profile.AddGold(prize, true);
		} else {
			Profile.AddGem(prize, true);
		}
		
		// The gold UI is refreshed only when _Main Camera exists, and RequireReceiver makes a
		// missing handler log an error.
		if (GameObject.Find("_Main Camera") != null) {
			GameObject globals = GameObject.Find("_Main Camera");
			globals.SendMessage("UpdateGoldUI", SendMessageOptions.RequireReceiver);
		}
	}
	
	/// <summary>
	/// Writes through to PlayerPrefs at once, so the count is kept across restarts.
	/// </summary>
	public void SetCompletedGames(int count) {
		completedGames = count;
		PlayerPrefs.SetInt(Constants.TOURNAMENT_COMPLETED_GAMES_KEY, completedGames);
	}
}
