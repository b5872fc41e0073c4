/// <summary>
/// Plain value structs that carry player, tournament and display-setting data. Tournament start
/// data holds the current player and an array of opponents, each an NPTournamentPlayer. Status info
/// holds an array of per-player results, each wrapping the same player struct.
/// </summary>
public struct NPGamePlayerContainer
{
	public string PlayerId;
	public string PlayerName;
	public string ProfileImageURL;
}


public struct NPGameSettings
{
	/// <summary>
	/// Each setting is nullable, so any of them can be left without a value.
	/// </summary>
	public NPNotificationPosition? NotificationPosition;
	public NPRankingDisplayStyle? RankingDisplayStyle;
	public NPRankingDisplayAlignment? RankingDisplayAlignment;
}


public struct NPTournamentEndDataContainer
{
	public string TournamentUUID;
	public string PlayerName;
	public uint TournamentTotalPlayers;
}


public struct NPTournamentPlayer
{
	public string PlayerName;
	public string PlayerId;
	public string PlayerImageUrl;
	public bool PlayerIsBot;
	public bool IsCurrentUser;
}


public struct NPTournamentPlayerResults
{
	public NPTournamentPlayer Player;
	public bool IsStillPlaying;
	public bool DidForfeit;
	public uint Score;
}


public struct NPTournamentStartDataContainer
{
	public string TournamentUUID;
	public string TournamentName;
	public uint TournamentRandomSeed;
	public uint TournamentNumberOfPlayers;
	public NPTournamentPlayer CurrentPlayer;
	/// <summary>
	/// This is an array, so it is null until it is assigned.
	/// </summary>
	public NPTournamentPlayer[] Opponents;
}


public struct NPTournamentStatusInfo
{
	public NPTournamentPlayerResults[] SortedResults;
}
