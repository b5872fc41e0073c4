/// <summary>
/// Session is stopped, or started in online or offline mode.
/// </summary>
public enum SessionState
{
	Stopped,
	StartedOnline,
	StartedOffline
}
