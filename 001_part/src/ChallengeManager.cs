using UnityEngine;
using Prime31;

/// <summary>
/// Counts progress toward the play services' challenges by kind (1 kills, 2 boss kills, 4 potions,
/// 5 scrolls and runes, 6 stars), kept in PlayerPrefs. Challenges are available only to a
/// signed-in player.
/// </summary>
public class ChallengeManager
{
	const string PREFS_KEY = "ChallengeCount_";
	static ChallengeManager m_instance;

	public static ChallengeManager instance
	{
		get
		{
			if (m_instance == null) {
				m_instance = new ChallengeManager();
			}
			return m_instance;
		}
	}

	public ChallengeState State
	{
		get { return PlayGameServices.isSignedIn() ? ChallengeState.available : ChallengeState.notAvailable; }
	}

	public int GetCount(int kind)
	{
		return PlayerPrefs.GetInt(PREFS_KEY + kind, 0);
	}

	public void AddCount(int amount, int kind)
	{
		PlayerPrefs.SetInt(PREFS_KEY + kind, GetCount(kind) + amount);
	}

	/// <summary>
	/// Saves the counts; while challenges are available it also logs them.
	/// </summary>
	public void CheckProgress()
	{
		PlayerPrefs.Save();
		if (State == ChallengeState.available) {
			Debug.Log("Challenge progress: kills " + GetCount(1) + ", bosses " + GetCount(2) + ", stars " + GetCount(6));
		}
	}
}
