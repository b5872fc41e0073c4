/// <summary>
/// Vungle ad orientation, and a gender value where None is -1.
/// </summary>
public enum VungleAdOrientation
{
	AutoRotate,
	MatchVideo
}


public enum VungleGender
{
	None = -1,
	Male = 0,
	Female = 1
}
