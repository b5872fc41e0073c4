/// <summary>
/// Numbered activity kinds, starting at one, so zero matches no named kind.
/// </summary>
public enum ActivityType
{
	Achievement = 1,
	Portal = 2,
	Introduction = 3
}
