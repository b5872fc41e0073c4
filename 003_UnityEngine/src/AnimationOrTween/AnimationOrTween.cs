/*
 * Enums for tween play direction and for enabling or disabling afterwards.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// The values are signed, so forward and reverse are +1 and -1.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}


	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}


	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}
}
