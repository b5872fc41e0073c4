// Stand-in for the Nextpeer tournaments SDK: there is no tournament server. LaunchDashboard() opens
// the dashboard (DashboardWillAppear, DashboardDidAppear), which closes on the next frame
// (DashboardWillDisappear, DashboardDidDisappear); no tournament starts unless a test raises one. IsCurrentlyInTournament() is
// true from RaiseTournamentStart until ReportControlledTournamentOverWithScore,
// ReportForfeitForCurrentTournament or RaiseTournamentResults. The local player is "local". Calls
// other than the two queries are kept in Nextpeer.Requests and logged; the last score also in
// LastReportedScore.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Nextpeer {
	public static readonly List<string> Requests = new List<string>();
	public static uint LastReportedScore;
	static bool inTournament;

	public static event Action DashboardWillAppear;
	public static event Action DashboardDidAppear;
	public static event Action DashboardWillDisappear;
	public static event Action DashboardDidDisappear;
	public static event Action DashboardDidReturnToGame;
	public static event Action<NPTournamentStartDataContainer> WillTournamentStartWithDetails;
	public static event Action<NPTournamentStartDataContainer> DidTournamentStartWithDetails;
	public static event Action<NPTournamentCustomMessageContainer> DidReceiveTournamentCustomMessage;
	public static event Action<NPTournamentStatusInfo> DidReceiveTournamentStatus;
	public static event Action DidTournamentEnd;
	public static event Action<NPTournamentEndDataContainer> DidReceiveTournamentResults;

	public static void Init(string gameKey) { Record("Init"); }
	public static void Init(string gameKey, NPGameSettings settings) { Record("Init with settings"); }

	public static void LaunchDashboard() {
		Record("LaunchDashboard");
		DashboardWillAppear?.Invoke();
		DashboardDidAppear?.Invoke();
		new GameObject("NextpeerDashboard").AddComponent<Dashboard>();
	}

	/// <summary>The open dashboard, which closes on its first frame.</summary>
	class Dashboard : MonoBehaviour {
		void Update() {
			Destroy(gameObject);
			DashboardWillDisappear?.Invoke();
			DashboardDidDisappear?.Invoke();
		}
	}

	public static bool IsCurrentlyInTournament() { return inTournament; }

	public static NPGamePlayerContainer GetCurrentPlayerDetails() {
		return new NPGamePlayerContainer { PlayerId = "local", PlayerName = "Player", ProfileImageURL = string.Empty };
	}

	public static void ReportScoreForCurrentTournament(uint score) { ReportScore("ReportScoreForCurrentTournament", score); }

	public static void ReportControlledTournamentOverWithScore(uint score) {
		ReportScore("ReportControlledTournamentOverWithScore", score);
		inTournament = false;
	}

	public static void ReportForfeitForCurrentTournament() {
		Record("ReportForfeitForCurrentTournament");
		inTournament = false;
	}

	static void ReportScore(string call, uint score) {
		Record(call + " " + score);
		LastReportedScore = score;
	}

	static void Record(string call) {
		Requests.Add(call);
		Debug.Log("Nextpeer: " + call);
	}

	// Test hooks.
	public static void RaiseTournamentStart(NPTournamentStartDataContainer startInfo) {
		inTournament = true;
		WillTournamentStartWithDetails?.Invoke(startInfo);
		DidTournamentStartWithDetails?.Invoke(startInfo);
	}

	public static void RaiseTournamentStatus(NPTournamentStatusInfo status) { DidReceiveTournamentStatus?.Invoke(status); }

	// Ends the tournament: DidTournamentEnd, then the results.
	public static void RaiseTournamentResults(NPTournamentEndDataContainer endInfo) {
		inTournament = false;
		DidTournamentEnd?.Invoke();
		DidReceiveTournamentResults?.Invoke(endInfo);
	}
}

// A message another tournament player sent; the game reads none of its members.
public struct NPTournamentCustomMessageContainer { }
