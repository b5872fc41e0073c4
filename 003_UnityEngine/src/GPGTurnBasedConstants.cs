/// <summary>
/// States for a turn-based match, its participants, their results and the local user's view of the
/// match.
/// </summary>
public enum GPGTurnBasedMatchStatus
{
	AutoMatching,
	Active,
	Complete,
	Canceled,
	Expired,
	Deleted
}


public enum GPGTurnBasedParticipantResultStatus
{
	Win,
	Loss,
	Tie,
	None,
	Disconnect,
	Disagreed
}


public enum GPGTurnBasedParticipantStatus
{
	/// <summary>
	/// Unknown is -1 and the known states run 0 to 6, so zero means NotInvited rather than unset.
	/// </summary>
	Unknown = -1,
	NotInvited = 0,
	Invited = 1,
	Joined = 2,
	Declined = 3,
	Left = 4,
	Finished = 5,
	Unresponsive = 6
}


public enum GPGTurnBasedUserMatchStatus
{
	Invited,
	AwaitingTurn,
	YourTurn,
	MatchCompleted
}
