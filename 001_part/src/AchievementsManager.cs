/*
 * Holds named integer counters in memory. They are loaded from a single PlayerPrefs string when
 * instance is first read, and Save rewrites that string whole. AddToKey reads through GetKey,
 * where an unknown key counts as 0, and stores the sum through SetKey. SetKey logs when notify is
 * set and saves when save is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Progress counters for achievements (kills, stars, potions...), loaded by Initialize and kept
/// in PlayerPrefs.
/// </summary>
public class AchievementsManager
{
	const string PREFS_KEY = "Achievements";
	static AchievementsManager m_instance;
	Dictionary<string, int> counters = new Dictionary<string, int>();

	public static AchievementsManager instance
	{
		get
		{
			if (m_instance == null) {
				m_instance = new AchievementsManager();
				m_instance.Initialize();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Reads the saved counters, stored as key=value pairs separated by ';'.
	/// </summary>
	public void Initialize()
	{
		// Clearing first means that calling Initialize again drops any change not yet saved.
		counters.Clear();
		// An empty save splits into one empty piece, which has no '=' and is skipped;
		// "kills=3;stars=7" gives two counters.
		foreach (string pair in PlayerPrefs.GetString(PREFS_KEY, string.Empty).Split(';')) {
			string[] kv = pair.Split('=');
			if (kv.Length == 2) {
				counters[kv[0]] = int.Parse(kv[1]);
			}
		}
	}

	public int GetKey(string key)
	{
		int value;
		return counters.TryGetValue(key, out value) ? value : 0;
	}

	public void AddToKey(string key, int amount, bool save, bool notify)
	{
		SetKey(key, GetKey(key) + amount, save, notify);
	}

	public void SetKey(string key, int value, bool save, bool notify)
	{
		counters[key] = value;
		if (notify) {
			Debug.Log("Achievement " + key + ": " + value);
		}
		if (save) {
			Save();
		}
	}

	public void Save()
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, int> counter in counters) {
			pairs.Add(counter.Key + "=" + counter.Value);
		}
		PlayerPrefs.SetString(PREFS_KEY, string.Join(";", pairs.ToArray()));
		PlayerPrefs.Save();
	}
}
