/// <summary>
/// Enums for notification placement, ranking display, synchronized event outcomes and interface
/// orientation.
/// </summary>
public enum NPNotificationPosition
{
	NPNotificationPosition_TOP,
	NPNotificationPosition_BOTTOM,
	NPNotificationPosition_TOP_LEFT,
	NPNotificationPosition_BOTTOM_LEFT,
	NPNotificationPosition_TOP_RIGHT,
	NPNotificationPosition_BOTTOM_RIGHT,
	NPNotificationPosition_LEFT,
	NPNotificationPosition_RIGHT,
	/// <summary>
	/// This is an alias with the same value as BOTTOM, so converting that value to text may yield
	/// either name.
	/// </summary>
	BottomCenter = NPNotificationPosition_BOTTOM
}


public enum NPRankingDisplayAlignment
{
	Horizontal,
	Vertical,
	Bottom
}


public enum NPRankingDisplayAnimationStyle
{
	Optimised,
	Full,
	None
}


public enum NPRankingDisplayStyle
{
	List,
	Solo,
	Invisible
}


/// <summary>
/// Numbering starts at one, so default(0) is not a named reason.
/// </summary>
public enum NPSynchronizedEventFireReason
{
	AllReached = 1,
	Timeout = 2,
	AlreadyFired = 3
}


public enum NPUIInterfaceOrientation
{
	Portrait = 1,
	PortraitUpsideDown = 2,
	LandscapeLeft = 4,
	/// <summary>
	/// The values are explicit: LandscapeRight is 3, ahead of LandscapeLeft at 4.
	/// </summary>
	LandscapeRight = 3
}
