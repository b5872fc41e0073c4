/// <summary>
/// Achievement contract: name, message, point value, and three lifecycle notifications.
/// </summary>
public interface IAchievementData
{
	string GetName();

	string GetMessage();

	int GetMpointValue();

	bool IsCustom();

	void NotifyPresented();

	void NotifyDismissed();

	void NotifyClaimed();
}
