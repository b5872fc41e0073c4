/*
 * Connects Nextpeer tournament and dashboard events to a scene object named "Tournament" through
 * Unity's SendMessage. Handlers are attached in OnEnable and detached in OnDisable. Status updates
 * record the winner's id, and the results callback compares that id with the current player to
 * send a rank of 1 or 2 with GiveRewards. Closing the dashboard outside a tournament sends
 * TournamentReset, and a starting tournament in tournament mode sends TournamentStart.
 */
using UnityEngine;

public class NextpeerGameManager : MonoBehaviour
{
    #region MonoBehaviour lifecycle.
    /// <summary>
    /// Each += here has a matching -= in OnDisable, so disabling the component stops every callback
    /// and re-enabling does not add the handlers twice.
    /// </summary>
    void OnEnable()
    {
        Nextpeer.DashboardWillAppear += DashboardWillAppear;
        Nextpeer.DashboardDidAppear += DashboardDidAppear;
        Nextpeer.DashboardWillDisappear += DashboardWillDisappear;
        Nextpeer.DashboardDidDisappear += DashboardDidDisappear;

        Nextpeer.WillTournamentStartWithDetails += WillTournamentStartWithDetails;
        Nextpeer.DidTournamentStartWithDetails += DidTournamentStartWithDetails;
        Nextpeer.DidReceiveTournamentCustomMessage += DidReceiveTournamentCustomMessage;
        Nextpeer.DidTournamentEnd += DidTournamentEnd;
        Nextpeer.DidReceiveTournamentResults += DidReceiveTournamentResults;

        Nextpeer.DidReceiveTournamentStatus += HandleNextpeerDidReceiveTournamentStatus;
    }
	
    void OnDisable()
    {
        Nextpeer.DashboardWillAppear -= DashboardWillAppear;
        Nextpeer.DashboardDidAppear -= DashboardDidAppear;
        Nextpeer.DashboardWillDisappear -= DashboardWillDisappear;
        Nextpeer.DashboardDidDisappear -= DashboardDidDisappear;

        Nextpeer.WillTournamentStartWithDetails -= WillTournamentStartWithDetails;
        Nextpeer.DidTournamentStartWithDetails -= DidTournamentStartWithDetails;
        Nextpeer.DidReceiveTournamentCustomMessage -= DidReceiveTournamentCustomMessage;
        Nextpeer.DidTournamentEnd -= DidTournamentEnd;
        Nextpeer.DidReceiveTournamentResults -= DidReceiveTournamentResults;

        Nextpeer.DidReceiveTournamentStatus -= HandleNextpeerDidReceiveTournamentStatus;
    }

    #endregion
    
    #region Callbacks

    private void DashboardWillAppear()
    {
    }
    
    private void DashboardDidAppear()
    {
    }
    
    private void DashboardWillDisappear()
    {
        // The reset is sent only when no tournament is running and a "Tournament" object exists in
        // the scene.
        if (!Nextpeer.IsCurrentlyInTournament() && GameObject.Find("Tournament") != null)
        {
            GameObject.Find("Tournament").SendMessage("TournamentReset");
        }
    }
    
    private void DashboardDidDisappear()
    {
    }

    void WillTournamentStartWithDetails(NPTournamentStartDataContainer startInfo)
    {
        // In any other game mode the tournament start is ignored.
        if (Constants.gameMode == Constants.GAME_MODE.TOURNAMENT)
        {
            GameObject.Find("Tournament").SendMessage("TournamentStart");
        }
        
    }

    void DidTournamentStartWithDetails(NPTournamentStartDataContainer startInfo)
    {
    }

    void DidReceiveTournamentCustomMessage(NPTournamentCustomMessageContainer Mess)
    {
    }

    /// <summary>
    /// Set from status updates and read once by DidReceiveTournamentResults, which then clears it.
    /// </summary>
    private string m_winnerId;
    void HandleNextpeerDidReceiveTournamentStatus (NPTournamentStatusInfo status)
    {
        NPTournamentPlayerResults[] results = status.SortedResults;
        // We loop through the results
        bool found = false;
        for(int i = 0; i < status.SortedResults.Length; i++) {
            NPTournamentPlayerResults result = results[i];
            // Only the first player in the sorted results who did not forfeit becomes the winner,
            // and found stops later entries from overwriting it. If every player forfeited,
            // m_winnerId keeps the value an earlier status of this tournament gave it.
            if(!found && !result.DidForfeit) {
                m_winnerId = result.Player.PlayerId;
                found = true;
            }
        }
    }

    void DidReceiveTournamentResults(NPTournamentEndDataContainer endInfo)
    {
        // If the winner is "p7" and the current player is "p7", rank is 1. Any other player gets
        // 2, as does everyone when no status arrived and m_winnerId is null.
        int playerRank = m_winnerId == Nextpeer.GetCurrentPlayerDetails().PlayerId ? 1 : 2;

		// The winner belongs to this tournament only.
		m_winnerId = null;

		// With no "Tournament" object the rewards are dropped, but m_winnerId has already been
		// cleared.
		if (GameObject.Find ("Tournament") != null) {
			GameObject.Find ("Tournament").SendMessage ("GiveRewards", playerRank);
		}
    }


    /// <summary>
    /// Only logs; rewards come from DidReceiveTournamentResults instead.
    /// </summary>
    void DidTournamentEnd()
    {
        Debug.Log("Tournament did end");
    }

    #endregion

    #region Nextpeer methods.

    /// <summary>
    /// Static, so any script can open the dashboard without holding this component.
    /// </summary>
    public static void LaunchNextpeerGame()
    {
        Debug.Log("###### Nextpeer.LaunchDashboard() #######");
        Nextpeer.LaunchDashboard();
    }
    #endregion
    
}
