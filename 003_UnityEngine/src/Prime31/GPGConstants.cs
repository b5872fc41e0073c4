/*
 * Constants for quest, toast, leaderboard, snapshot-conflict and room-update states.
 */
namespace Prime31
{
	public enum GPGQuestMilestoneState
	{
		NotCompleted,
		CompletedNotClaimed,
		Claimed
	}


	public enum GPGQuestState
	{
		Upcoming = 0,
		Open = 1,
		Accepted = 2,
		Completed = 3,
		Expired = 4,
		Failed = 5
	}


	public enum GPGToastPlacement
	{
		Top,
		Bottom,
		Center
	}


	public enum GPGLeaderboardTimeScope
	{
		Unknown = -1,
		/// <summary>
		/// ThisWeek and AllTime follow on implicitly as 2 and 3, and no member has value 0.
		/// </summary>
		Today = 1,
		ThisWeek,
		AllTime
	}


	public enum GPGSnapshotConflictPolicy
	{
		LastKnownGood = 2,
		MostRecentlyModified = 3
	}


	public enum GPGRoomUpdateStatus
	{
		/// <summary>
		/// The codes are explicit and not in order, so compare by name rather than by position.
		/// </summary>
		STATUS_OK = 0,
		STATUS_CLIENT_RECONNECT_REQUIRED = 2,
		STATUS_REAL_TIME_CONNECTION_FAILED = 7000,
		STATUS_MULTIPLAYER_DISABLED = 6003,
		STATUS_INTERNAL_ERROR = 1,
		STATUS_IOS_DOESNT_HAVE_THIS = 666
	}
}
