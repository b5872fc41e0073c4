/*
 * Runs a tabbed screen shown before a game starts. One tab is shown at a time, and PlayButton
 * either moves to the draw tab or, from the draw tab, equips the drawn items and starts the
 * current game mode. BackButton refunds upgrade gold and returns to the main menu. Tab objects and
 * tab buttons are matched by the enum value used as an index.
 */
using UnityEngine;
using System.Collections;

public class TournamentStore : MonoBehaviour
{
	
	/// <summary>
	/// The order of these values is load-bearing: each value indexes both storeTabs and the child
	/// of tabButtonGrid at the same position.
	/// </summary>
	public enum TOURNAMENT_STORE_TABS
	{
		Rewards,
		EquipDraw,
		Gold,
		Gems
	}
	
	GameObject globals;
	TournamentManager tournamentMgr;
	
	public TOURNAMENT_STORE_TABS currentTab;
	public GameObject[] storeTabs;
	public Transform tabButtonGrid;
	public GameObject playButton;
	public GameObject loadingUI;
	public Transform drawButton;
	
	// Tabs
	RewardsScreen rewardsScreen;
	SurvivalManager survivalMgr;
	EquipDraw equipDraw;
	/// <summary>
	/// This array needs at least three entries, because Awake always disables indexes 1 and 2.
	/// </summary>
	public GameObject[] IAPButtons;
	public GameObject[] IAPCards;
	public GameObject[] IAPTabButtons;
	
	private void ShowRewardsTab ()
	{
		ShowTournamentStoreTab (TOURNAMENT_STORE_TABS.Rewards);
	}
	
	private void ShowDrawTab ()
	{
		ShowTournamentStoreTab (TOURNAMENT_STORE_TABS.EquipDraw);
	}
	
	private void ShowGoldTab ()
	{
		ShowTournamentStoreTab (TOURNAMENT_STORE_TABS.Gold);
	}
	
	private void ShowGemsTab ()
	{
		ShowTournamentStoreTab (TOURNAMENT_STORE_TABS.Gems);
	}
	
	void Awake ()
	{
		globals = GameObject.FindWithTag ("MainCamera");
		tournamentMgr = GameObject.Find ("Tournament").GetComponent<TournamentManager> ();
		rewardsScreen = storeTabs [(int)TOURNAMENT_STORE_TABS.Rewards].GetComponent<RewardsScreen> ();
		
		survivalMgr = GameObject.Find ("Survival").GetComponent<SurvivalManager> ();
		equipDraw = storeTabs [(int)TOURNAMENT_STORE_TABS.EquipDraw].GetComponent<EquipDraw> ();
		
		// With this flag set, every purchase button, card and tab button is hidden, and the draw
		// button is centred horizontally while keeping its height.
		if (Constants.OI_VERSION) {
			for (int i = 0; i < IAPButtons.Length; i++) {
				IAPButtons [i].SetActive (false);
			}
			for (int i = 0; i < IAPCards.Length; i++) {
				IAPCards [i].SetActive (false);
			}
			for (int i = 0; i < IAPTabButtons.Length; i++) {
				IAPTabButtons [i].SetActive (false);
			}
			// Move Play Button
			drawButton.localPosition = new Vector2 (0, drawButton.localPosition.y);
		} 
		// These two lines run whether or not the flag is set.
		IAPButtons[2].SetActive(false);//disable restore
		IAPButtons[1].SetActive(false);//disable terms
	}
	
	public void Init ()
	{
		// Reactivates the store when it is called while hidden, so re-entering from outside shows
		// it again before the draw is prepared.
		if (!gameObject.active) {
			gameObject.SetActive (true);
		}
		
		loadingUI.SetActive (false);
		equipDraw.PrepareDraw ();
		// Item slots stay hidden while the store is open. EquipDrawAndPlay and PlayButton show
		// them again.
		globals.SendMessage ("ShowItemSlots", false);
	}
	
	/// <summary>
	/// Waits for DrawItems to finish before equipping, so the items equipped are the finished draw.
	/// It must be started with StartCoroutine, and it hides the store at the end.
	/// </summary>
	public IEnumerator EquipDrawAndPlay ()
	{
		Debug.Log ("EquipDrawAndPlay  #1");
		yield return StartCoroutine (equipDraw.DrawItems ());
		Debug.Log ("EquipDrawAndPlay  #2");
		equipDraw.EquipDrawnItems ();
		Debug.Log ("EquipDrawAndPlay  #3");
		globals.SendMessage ("ShowItemSlots", true);
		Debug.Log ("EquipDrawAndPlay  #4");
		Debug.Log ("EquipDrawAndPlay  #5");
		gameObject.SetActive (false);
		Debug.Log ("EquipDrawAndPlay  #6");
	}

	public void ShowTournamentStoreTab (TOURNAMENT_STORE_TABS tab)
	{
		currentTab = tab;
		
		// Example: for Gold (index 2), storeTabs[2] and its button are enabled and every other tab
		// is disabled. The grid needs at least storeTabs.Length children.
		for (int i = 0; i < storeTabs.Length; i++) {
			if (i == (int)tab) {
				storeTabs [i].SetActive (true);
				tabButtonGrid.GetChild (i).GetComponent<UIButtonState> ().SetEnable (true);
			} else {
				storeTabs [i].SetActive (false);
				tabButtonGrid.GetChild (i).GetComponent<UIButtonState> ().SetEnable (false);
			}
		}
		
		switch (tab) {
		case TOURNAMENT_STORE_TABS.Rewards:
			rewardsScreen.Init ();
			break;
		case TOURNAMENT_STORE_TABS.EquipDraw:
			equipDraw.Init ();
			// The play button appears on the draw tab only after a draw. ActivatePlayButton can
			// turn it on later.
			playButton.SetActive (equipDraw.hasDrawn);
			break;
		case TOURNAMENT_STORE_TABS.Gold:
			// The product list is requested again each time the Gold or Gems tab is opened.
			IAP.instance.RequestProducts(IAP.instance.productsGoldRegular);
			break;
		case TOURNAMENT_STORE_TABS.Gems:
			IAP.instance.RequestProducts(IAP.instance.productsGemRegular);
			break;
		}
	}
	
	public void ActivatePlayButton ()
	{
		playButton.SetActive (true);
	}
	
	private void PlayButton ()
	{
		switch (currentTab) {
		case TOURNAMENT_STORE_TABS.Rewards:
			ShowTournamentStoreTab (TOURNAMENT_STORE_TABS.EquipDraw);
			break;
		case TOURNAMENT_STORE_TABS.EquipDraw:
			// Force online before allowing start
			bool onlineerror = (Application.internetReachability == NetworkReachability.NotReachable);
			// Being offline blocks only DUEL and MULTIPLAYER. SURVIVAL and TOURNAMENT continue
			// without a connection.
			if (onlineerror) {
				if (Constants.gameMode == Constants.GAME_MODE.DUEL || Constants.gameMode == Constants.GAME_MODE.MULTIPLAYER) {
					PopUpManager.GetInstance ().Show (Localization.instance.Get ("STR_NO_INTERNET_TITLE"),Localization.instance.Get ("STR_NO_INTERNET"), PopUpManager.PopUpButtons.OK);
					return;
				}
			}
			
			equipDraw.EquipDrawnItems ();
			
			globals.SendMessage ("ShowItemSlots", true);
			
			switch (Constants.gameMode) {
			case Constants.GAME_MODE.SURVIVAL:
			case Constants.GAME_MODE.TOURNAMENT:
				survivalMgr.Init ();
				break;
			case Constants.GAME_MODE.DUEL:
				loadingUI.SetActive (true);
				NextpeerGameManager.LaunchNextpeerGame ();
				break;
			// MULTIPLAYER only shows the loading UI and starts nothing here.
			case Constants.GAME_MODE.MULTIPLAYER:
				loadingUI.SetActive (true);
				break;
			}
			
			// The store is hidden after the switch for every game mode.
			gameObject.SetActive (false);
			break;
		case TOURNAMENT_STORE_TABS.Gold:
			ShowTournamentStoreTab (TOURNAMENT_STORE_TABS.EquipDraw);
			break;
		case TOURNAMENT_STORE_TABS.Gems:
			ShowTournamentStoreTab (TOURNAMENT_STORE_TABS.EquipDraw);
			break;
		}
	}
	
	private void BackButton ()
	{
		// Return gold used on upgrades
		int goldUsed = 0;
		// Each true entry refunds one upgrade cost as gold, e.g. 2 upgrades at a cost of 50 return
		// 100. Only the cost field is read. A refunded upgrade is no longer saved with the draw.
		for (int i = 0; i < equipDraw.upgrades.Length; i++) {
			if (equipDraw.upgrades [i]) {
				goldUsed += Constants.TOURNAMENT_UPGRADE_COST.cost;
			}
			PlayerPrefs.SetInt(Constants.TOURNAMENT_UPGRADED_ITEM_BASE_KEY + i, 0);
		}
		if (goldUsed > 0) {
			Profile.AddGold (goldUsed, true); 
		}
		
		// Go Main Menu
		globals.SendMessage ("LoadMainMenu");
	}
}
