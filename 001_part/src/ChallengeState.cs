/// <summary>
/// Whether the play services' challenges can be played: they need a signed-in player.
/// </summary>
public enum ChallengeState
{
	notAvailable,
	available
}
