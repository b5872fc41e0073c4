/// <summary>
/// Enums for Android purchase outcomes, log verbosity, and in-app-purchase engagement types.
/// </summary>
public enum UpsightAndroidPurchaseResolution
{
	Unset,
	Bought,
	Cancelled,
	Invalid,
	Owned,
	Error
}


public enum UpsightLogLevel
{
	SUPPRESS,
	VERBOSE,
	DEBUG,
	INFO,
	WARN,
	ERROR,
	ASSERT
}


public enum IAPEngagementType
{
	NONE,
	OVERLAY,
	END_CARD,
	AUTOMATIC
}
